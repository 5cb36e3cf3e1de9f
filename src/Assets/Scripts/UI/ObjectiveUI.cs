/*
 * Drives an objective briefing panel of eight texts and one button. Awake caches the children,
 * groups the texts for bulk alpha changes and wires the button, and Start hides the panel. Show
 * makes all texts transparent and fades them in one after another, with sounds timed by tweens on
 * the root. The CanvasGroup stays non-interactive until Shown runs. Hide blocks input again,
 * animates the button out and deactivates the panel after 0.3 s.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class ObjectiveUI : UIBase {

	/// <summary>
	/// The root CanvasGroup. Its interactable and blocksRaycasts flags are cleared during
	/// transitions so clicks are ignored mid-animation.
	/// </summary>
	CanvasGroup __canvasGroup;

	Text _title;
	Text _stat1Title;
	Text _stat1Label;
	Text _stat2Title;
	Text _stat2Label;
	Text _intro;
	Text _tip;
	Text _tipTitle;
	List<Text> _textGroup;

	ButtonUI _button;


	protected override void Awake() {
		Console.LogMethod("ObjectiveUI Awake");

		_title = transform.Find("Title").GetComponent<Text>();
		_stat1Title = transform.Find("Stat1").GetComponent<Text>();
		_stat1Label = transform.Find("Label1").GetComponent<Text>();
		_stat2Title = transform.Find("Stat2").GetComponent<Text>();
		_stat2Label = transform.Find("Label2").GetComponent<Text>();
		_intro = transform.Find("Intro").GetComponent<Text>();
		_tip = transform.Find("Tip").GetComponent<Text>();
		_tipTitle = transform.Find("TipTitle").GetComponent<Text>();
		_button = transform.Find("UIButton").GetComponent<ButtonUI>();
		// Holds all eight texts so Show can zero their alpha in one call before the individual
		// fade-ins.
		_textGroup = new List<Text>() { _title, _stat1Title, _stat1Label, _stat2Title, _stat2Label, _intro, _tip, _tipTitle };

		__canvasGroup = gameObject.GetComponent<CanvasGroup>();

		AddEvents();
	}

	protected override void Start() {
		Hidden();
	}


	public void Reset () {
		gameObject.SetActive(false);
	}


	/// <summary>
	/// _tipTitle is not written here and keeps whatever text it already has.
	/// </summary>
	public void Setup (ObjectiveUIParameters parameters) {
		_title.text = parameters.title;
		_stat1Title.text = parameters.stat1Title;
		_stat1Label.text = parameters.stat1Label;
		_stat2Title.text = parameters.stat2Title;
		_stat2Label.text = parameters.stat2Label;
		_intro.text = parameters.intro;
		_tip.text = parameters.tip;
	}

	public void Show (bool instant = false, float delay = 0f) {
		gameObject.SetActive(true);

		DisableCanvasInteraction();
		iTween.Stop (gameObject, true);
		// Delays below are scaled by this. For example, the button appears at delay+2.05*0.5,
		// which is delay+1.025 s.
		float multi = 0.5f;

		AnimationHandler.SetCanvasGroupAlpha(gameObject, 1f);
		AnimationHandler.SetTextListAlpha(_textGroup, 0f);
		_button.SetIntialState();

		AnimationHandler.MoveXFadeTextXPreset(_title, delay+0.5f*multi);
		AnimationHandler.ScaleFadeText(_stat1Title, 0.5f, delay+0.65f*multi);
		// This tween and the ScaleTo and MoveBy calls on the root are used only for their
		// completion callbacks. They play a sound at delay+0.3, delay+0.45 and delay+0.75 s as the
		// stats and tip appear.
		iTween.RotateTo(gameObject, iTween.Hash("time", delay+0.6f*multi, "oncomplete", new System.Action<object>((object newMoveRate) => { AudioController.instance.PlayAudio(SoundAudio.INSIGHTS_VIEWED_COUNT_UP_END); })));
		AnimationHandler.SetTextAlpha(_stat1Label, 0f);
		AnimationHandler.FadeText(_stat1Label, 1f, 0.5f, delay+0.75f*multi);
		AnimationHandler.ScaleFadeText(_stat2Title, 0.5f, delay+0.9f*multi);
		iTween.ScaleTo(gameObject, iTween.Hash("time", delay+0.9f*multi, "oncomplete", new System.Action<object>((object newMoveRate) => { AudioController.instance.PlayAudio(SoundAudio.INSIGHTS_VIEWED_COUNT_UP_END); })));
		AnimationHandler.SetTextAlpha(_stat2Label, 0f);
		AnimationHandler.FadeText(_stat2Label, 1f, 0.5f, delay+1f*multi);

		AnimationHandler.SetTextAlpha(_tipTitle, 0f);
		AnimationHandler.FadeText(_tipTitle, 1f, 0.5f, delay+1.2f*multi);
		AnimationHandler.FadeText(_intro, 1f, 0.5f, delay+1.45f*multi);
		AnimationHandler.FadeText(_tip, 1f, 0.5f, delay+1.85f*multi);

		_button.Show(delay+2.05f*multi);

		iTween.MoveBy(gameObject, iTween.Hash("time", delay+1.5f*multi, "oncomplete", new System.Action<object>((object newMoveRate) => { AudioController.instance.PlayAudio(SoundAudio.INSIGHTS_VIEWED_COUNT_UP_END); })));

		// The fixed 0.5 s ignores delay, so input returns 0.5 s after the call even when a large
		// delay means the fade-in has not begun. Invoke finds Shown by its string name.
		Invoke("Shown", 0.5f);
	}

	public void Hide (bool instant = false, bool delay = false) {
		iTween.Stop (gameObject, true);
		DisableCanvasInteraction();
		UIController.instance.PunchScaleButton(_button.gameObject, true);

		_button.Hide(0.1f);

		iTween.ScaleTo(gameObject, iTween.Hash("time", 0f, "oncomplete", new System.Action<object>((object newMoveRate) => { AudioController.instance.PlayAudio(SoundAudio.TIMELINE_CLEAR_POPUP); })));

		// Deactivation waits 0.3 s so the button's hide animation and the punch scale started
		// above can play.
		Invoke("Hidden", 0.3f);
	}

	void EnableCanvasInteraction() {
		__canvasGroup.interactable = true;
		__canvasGroup.blocksRaycasts = true;
	}

	void DisableCanvasInteraction() {
		__canvasGroup.interactable = false;
		__canvasGroup.blocksRaycasts = false;
	}

	void Shown() {
		EnableCanvasInteraction();
	}

	void Hidden () {
		gameObject.SetActive(false);
	}

	void AddEvents() {
		Tools.AddClickListener(_button.gameObject, OnButtonClick);
	}

	void OnButtonClick (BaseEventData eventData = null) {
		// The press only posts this notification; the panel does not hide itself here.
		EventHandler.PostNotification("ObjectiveContinePress");
	}
}
