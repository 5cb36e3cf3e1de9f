/*
 * Runs the home screen. Start looks up the child elements by name, records their start positions,
 * wires the code, tutorial and link clicks, and hides the screen. Reset restores copy text, alphas
 * and positions so the screen can be reused after Hide. Show pops the play button in and, once
 * that finishes, plays menu music and enables UI input. A start press or a tutorial-replay press
 * clears `_allowStartClick`, which blocks every gated press until Reset, and posts
 * "StartGamePress" after a short delay. Hide animates elements off and deactivates the screen
 * after one second, moving the app to GAME if it is currently at HOME.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HomeUI : UIBase 
{
	private Image 	__logo;
	private GameObject __playButton;
	private ButtonUI __tempButton;
	private Text __titleBold;
	private Text __titleLight;
	private Text __intro1;
	private Text __intro2;
	private GameObject __codeButton;
	private GameObject __resetCodeButton;
	private GameObject __tutorialButton;
	private GameObject __links;
	private ToggleUI __toogle;

	private Vector3 _logoStartPosition;
	private Vector3 _intro1StartPosition;
	private Vector3 _intro2StartPosition;
	private Vector3 _titleBoldStartPosition;
	private Vector3 _titleLightStartPosition;
	private Vector3 _tempButtonStartPosition;
	private Vector3 _codeButtonStartPosition;
	private Vector3 _replayCodePosition;
	private Vector3 _tutorialButtonStartPosition;
	private Vector3 _toogleStartPosition;
	private Vector3 _linksStartPosition;

	private bool _allowStartClick = true;

	#region Inheritance
	protected override void Start() 
	{
		Console.LogMethod("HomeUI Start");

		__logo = transform.Find("logo").GetComponent<Image>();
		__titleBold = transform.Find("titleBold").GetComponent<Text>();
		__titleLight = transform.Find("titleLight").GetComponent<Text>();
		__intro1 = transform.Find("intro (1)").GetComponent<Text>();
		__intro2 = transform.Find("intro (2)").GetComponent<Text>();
		__playButton = transform.Find("button-play").gameObject;
		__tempButton = transform.Find("UIButton").GetComponent<ButtonUI>();
		__codeButton = transform.Find("codeButton").gameObject;
		__resetCodeButton = transform.Find("resetCodeButton").gameObject;
		__resetCodeButton.SetActive(false);
		__tutorialButton = transform.Find("tutorialButton").gameObject;
		__links = transform.Find("links").gameObject;
		// This runs before SetStartPositions and the listeners, so the tutorial button is already
		// dimmed and non-interactive if the tutorial has not been viewed.
		CheckTutorialButtonState();
		SetStartPositions();
		Tools.AddClickListener(__codeButton, OnCodeButtonPress);
		Tools.AddClickListener(__resetCodeButton, OnReplayCodePress);
		Tools.AddClickListener(__tutorialButton, OnTutorialButtonPress);
		Tools.AddClickListener(__links.transform.Find("privacy").gameObject, OnPrivacyLinkClick);
		Tools.AddClickListener(__links.transform.Find("terms").gameObject, OnTermsLinkClick);

		Hidden();
	}

	/// <summary>
	/// The label is only written when a code is active. Otherwise the button is just hidden and
	/// keeps its old text.
	/// </summary>
	public void SetCodeState(bool hasActiveChallengeCode, string challengeButtonLabel)
	{
		__resetCodeButton.SetActive(hasActiveChallengeCode);
		if (hasActiveChallengeCode)
			__resetCodeButton.transform.Find("label").GetComponent<Text>().text = challengeButtonLabel;
	}

	public void Reset()
	{
		__intro1.text = GameController.instance.settingsManager.GetValue<string>("HOME_COPY_1");
		__intro2.text = GameController.instance.settingsManager.GetValue<string>("HOME_COPY_2");
		// This re-enables presses that a start or tutorial press disabled. It also refreshes the
		// tutorial button, which may have become available since the last check.
		_allowStartClick =  true; 
		InputHandler.SetAllowUIInteraction(true);
		InputHandler.SetUIHit(false);
		ShowAllElements();
		RepositionAllElements();
		CheckTutorialButtonState();
	}

	public void Show(bool instant = false, bool delay = false)
	{
		gameObject.SetActive(true);
		iTween.Stop(gameObject, true);

		float anim = 0.5f;
		// `instant` removes the pop duration and `delay` adds a 0.4 s wait. Music and input start
		// only in the completion callback, not when Show returns.
		if(instant)
			anim = 0f;
		float shownDelay = 0f;
		if(delay)
			shownDelay = 0.4f;

		iTween.ScaleTo(__playButton,iTween.Hash("scale", Vector3.one, "time", anim * 1f,"easetype","easeOutBack", "delay", shownDelay * 1f, "islocal", false, "oncomplete", new Action<object>((newVal) =>{
			AudioController.instance.PlayAudio(MusicAudio.MENU);
			Shown();
		})));

		__tempButton.transform.localScale = Vector3.one * 2f;
		__tempButton.transform.localScale = Vector3.one * 1f;
	}

	public void Hide(bool instant = false, float delay =0)
	{
		iTween.Stop(gameObject, true);

		AnimationHandler.FadeImage(__logo, 0f, 0.3f);
		AnimateTextOff(__intro1);
		AnimateTextOff(__intro2);
		AnimateTextOff(__titleBold);
		AnimateTextOff(__titleLight);
		AnimateGameObjectOff(__logo.gameObject);
		AnimateGameObjectOff(__codeButton.gameObject);
		AnimateGameObjectOff(__resetCodeButton.gameObject);
		AnimateGameObjectOff(__tutorialButton.gameObject);
		AnimateGameObjectOff(__links);
		AnimateGameObjectOff(__tempButton.gameObject);

		float anim = 0.6f;
		if(instant)
			anim = 0f;
		float shownDelay = delay;

		
		// MoveTo is given only a time, delay and callback, so it acts as a timer. Hidden runs
		// `delay` + 1 s after the call, whatever `instant` is.
		iTween.MoveTo(gameObject, iTween.Hash("time", 1f, "delay", shownDelay,"oncomplete", new Action<object>((newVal) =>{ Hidden(); })));
	}
	#endregion

	public void ButtonPress(GameObject button)
	{
		if(!AllowButtonPress())
			return;
		UIController.instance.PunchScaleButton(button);
		UIController.instance.PunchScaleButton(__tempButton.gameObject);
		__tempButton.Hide(0.1f);
		// Only the play button clears `_allowStartClick`. Other buttons passed here still post the
		// start notification but leave presses enabled.
		if(button == __playButton)
			_allowStartClick = false;
        AnalyticsHandler.GameStart("normal");

		AudioController.instance.PlayAudio(UIAudio.UI_CONTINUE_BUTTON);
		// The 0.15 s timer lets the punch-scale and sound start before "StartGamePress" is posted.
		iTween.MoveTo(gameObject, iTween.Hash("time", 0.15f, "oncomplete", new Action<object>((newVal) =>{ EventHandler.PostNotification("StartGamePress"); })));
		
	}


	public void ResetCode()
	{
		__resetCodeButton.transform.Find("label").GetComponent<Text>().text = "Code reset.";
		// The label changes at once, and the button then fades to alpha 0 over 1 s after a 3 s
		// wait.
		AnimationHandler.FadeCanvasGroup(__resetCodeButton.gameObject, 0f, 1f, 3f);
	}

	#region Visuals
	private void Shown()
	{
		InputHandler.SetAllowUIInteraction(true);

	}

	private void CheckTutorialButtonState()
	{
		// The button shows at 0.2 alpha and cannot be used until the tutorial has been viewed
		// once. Start and Reset both call this to keep it in step with that flag.
		if (!AppDataHandler.tutorialViewed)
		{
			__tutorialButton.GetComponent<CanvasGroup>().interactable = false;
			__tutorialButton.GetComponent<CanvasGroup>().alpha = 0.2f;
		}
		else
		{
			__tutorialButton.GetComponent<CanvasGroup>().interactable = true;
			__tutorialButton.GetComponent<CanvasGroup>().alpha = 1f;
		}
	}

	private void ShowAllElements()
	{
		AnimationHandler.SetTextAlpha(__intro1, 1f);
		AnimationHandler.SetTextAlpha(__intro2, 1f);
		AnimationHandler.SetTextAlpha(__titleBold, 1f);
		AnimationHandler.SetTextAlpha(__titleLight, 1f);
		AnimationHandler.SetTextAlpha(__titleLight, 1f);
		AnimationHandler.SetImageAlpha(__logo, 1f);
		AnimationHandler.SetCanvasGroupAlpha(__logo.gameObject, 1f);
		__tempButton.Reset();
		AnimationHandler.SetCanvasGroupAlpha(__codeButton.gameObject, 1f);
		AnimationHandler.SetCanvasGroupAlpha(__resetCodeButton.gameObject, 1f);
		AnimationHandler.SetCanvasGroupAlpha(__tempButton.gameObject, 1f);
		AnimationHandler.SetCanvasGroupAlpha(__tutorialButton.gameObject, 1f);
		AnimationHandler.SetCanvasGroupAlpha(__links.gameObject, 1f);
	}

	private void SetStartPositions()
	{
		// These are world positions captured once in Start, before any animation.
		// RepositionAllElements puts each element back to them on Reset.
		_logoStartPosition = __logo.transform.position;
		_intro1StartPosition = __intro1.transform.position;
		_intro2StartPosition = __intro2.transform.position;
		_titleBoldStartPosition = __titleBold.transform.position;
		_titleLightStartPosition = __titleLight.transform.position;
		_tempButtonStartPosition = __tempButton.transform.position;
		_codeButtonStartPosition = __codeButton.transform.position;
		_replayCodePosition = __resetCodeButton.transform.position;
		_tutorialButtonStartPosition = __tutorialButton.transform.position;
		_linksStartPosition = __links.transform.position;
	}

	private void RepositionAllElements()
	{
		__logo.transform.position = _logoStartPosition;
		__intro1.transform.position = _intro1StartPosition;
		__intro2.transform.position = _intro2StartPosition;
		__titleBold.transform.position = _titleBoldStartPosition;
		__titleLight.transform.position = _titleLightStartPosition;
		__tempButton.transform.position = _tempButtonStartPosition;
		__codeButton.transform.position = _codeButtonStartPosition;
		__resetCodeButton.transform.position = _replayCodePosition;
		__tutorialButton.transform.position = _tutorialButtonStartPosition;
		__links.transform.position = _linksStartPosition;
	}

	private void Hidden()
	{
		gameObject.SetActive(false);
		// Deactivation alone leaves the app state alone. Only when the app is currently at HOME
		// does hiding request a move to GAME.
		if(AppController.instance.currentAppState == AppState.HOME)
		{
			AppController.instance.nextAppState = AppState.GAME;
			
		}
		else
			gameObject.SetActive(false);
	}

	private void OnCodeButtonPress(BaseEventData eventData = null)
	{
		if(!AllowButtonPress())
			return;
		EventHandler.PostNotification("CodeButtonPress");
	}

	private void OnTutorialButtonPress(BaseEventData eventData = null)
	{
		if(!AllowButtonPress())
			return;
		// Clearing the viewed flag makes the next game run the tutorial again, and posts the same
		// "StartGamePress" as the play button after 0.3 s.
		AppDataHandler.SetTutorialViewed(false, false, false);
		UIController.instance.PunchScaleButton(__tutorialButton);
        AnalyticsHandler.GameStart("replay_tutorial");
		_allowStartClick =  false; 
		AudioController.instance.PlayAudio(UIAudio.UI_CONTINUE_BUTTON);
		iTween.MoveTo(gameObject, iTween.Hash("time", 0.3f, "oncomplete", new Action<object>((newVal) =>{ EventHandler.PostNotification("StartGamePress"); })));
	}

	private void OnReplayCodePress(BaseEventData eventData = null)
	{
		if (!AllowButtonPress())
			return;
		UIController.instance.PunchScaleButton(__resetCodeButton);
		AudioController.instance.PlayAudio(UIAudio.UI_CONTINUE_BUTTON);
		EventHandler.PostNotification("ResetCodePress");
	}

	private void AnimateTextOff(Text text)
	{
		AnimationHandler.IntroAnimateTextOff(text, 0f);
	}

	private void AnimateGameObjectOff(GameObject go)
	{
		AnimationHandler.IntroAnimateGameObjectOff(go, 0f);
	}
	#endregion

	#region events
	private void OnPrivacyLinkClick(BaseEventData e)
	{
		if(!AllowButtonPress())
			return;
		Application.OpenURL(Config.PRIVACY_URL);
	}

	private void OnTermsLinkClick(BaseEventData e)
	{
		if(!AllowButtonPress())
			return;
		Application.OpenURL(Config.TERMS_URL);
	}
	#endregion

	#region private
	private bool AllowButtonPress()
	{
		bool rtn = true;
		// A press is refused if the tutorial has been viewed but the button is still
		// non-interactive, meaning the flag changed after the last CheckTutorialButtonState. It is
		// also refused while a start is pending (`_allowStartClick` false).
		if (AppDataHandler.tutorialViewed)
			if (!__tutorialButton.GetComponent<CanvasGroup>().interactable)
				rtn = false;
		if (!_allowStartClick)
			rtn = false;
		return rtn;
	}
	#endregion
}
