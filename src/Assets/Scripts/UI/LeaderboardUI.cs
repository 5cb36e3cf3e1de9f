/*
 * Runs a leaderboard results panel. Start caches child widgets by name, wires the challenge and
 * replay buttons, and hides the panel. Setup fills the title block and table from server data, and
 * Reset loads the call-to-action text from settings and deactivates the object. Show activates the
 * panel, sets every element to its starting state, then starts staggered fades and scales whose
 * delays and durations are all scaled by one multiplier. Button presses are reported through
 * EventHandler notifications.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LeaderboardUI : UIBase {

	Image _background;
	TitleBlockUI _titleBlockUI;
	LeaderboardTableUI _table;

	Text _ctaTitle;
	Text _ctaCopy;

	ButtonUI _challengeButton;

	GameObject _replayButton;

	protected override void Start() {
		Console.LogMethod("LeaderboardUI Start");
		// Lookups use exact child names, so renaming a child in the hierarchy leaves GetComponent
		// with nothing to read and throws here. AddClickEvents must stay after these lines because
		// it reads the button fields.
		_table = transform.Find("leaderboardTable").GetComponent<LeaderboardTableUI>();
		_titleBlockUI = transform.Find("TitleBlock").GetComponent<TitleBlockUI>();
		_background = transform.Find("whiteBG").GetComponent<Image>();

		_ctaTitle = transform.Find("ctaTitle").GetComponent<Text>();
		_ctaCopy = transform.Find("ctaCopy").GetComponent<Text>();

		_challengeButton = transform.Find("challengeButton").GetComponent<ButtonUI>();

		_replayButton = transform.Find("replayButton").gameObject;

		AddClickEvents();
		Hide(true);
	}

	public void Setup(LeaderboardServerData leaderboardServerData) {
		_titleBlockUI.SetTitle(leaderboardServerData.title);
		_titleBlockUI.SetSubTitle(leaderboardServerData.subtitle);
		_table.Setup(leaderboardServerData);
	}

	public void Reset() {
		gameObject.SetActive(false);
		SettingsManager settingsManager = GameController.instance.settingsManager;
		_ctaTitle.text = settingsManager.GetValue<string>("LEADERBOARD_CTA_TITLE");
		_ctaCopy.text = settingsManager.GetValue<string>("LEADERBOARD_CTA_COPY");
	}

	public void Show(bool instant = false, bool delay = false) {
		gameObject.SetActive(true);
		// Every timing below is multiplied by this. For example, the table is passed
		// 0.9*0.65=0.585 and the replay button's scale gets 2*0.65=1.3.
		float multi = 0.65f;
		// Stopping tweens on this object and its children first keeps animations from an earlier
		// Show or Hide from running against the new ones.
		iTween.Stop(gameObject, true);

		AnimationHandler.SetImageAlpha(_background, 0f);

		_titleBlockUI.SetIntialState();

		AnimationHandler.SetTextAlpha(_ctaTitle, 0f);
		AnimationHandler.SetTextAlpha(_ctaCopy, 0f);

		_challengeButton.SetIntialState();

		AnimationHandler.SetXScale(_replayButton.transform, 0f);
		AnimationHandler.SetYScale(_replayButton.transform, 0f);

		AnimationHandler.FadeImage(_background, 1f, 0.3f*multi, 0.4f*multi);

		_titleBlockUI.Show(0.7f*multi);
		_table.Show(0.9f*multi);

		AnimationHandler.SlowFadeTextPreset(_ctaTitle, 1.5f*multi);
		AnimationHandler.FadeText(_ctaCopy, 1f, 0.5f*multi, 1.75f*multi);

		_challengeButton.Show(1.85f*multi);

		AnimationHandler.ScaleX(_replayButton.transform, 1f, 0.4f*multi, 2f*multi, iTween.EaseType.easeOutQuart);
		AnimationHandler.ScaleY(_replayButton.transform, 1f, 0.4f*multi, 2f*multi, iTween.EaseType.easeOutQuart);

		// A zero-length iTween on the root is used only for its completion callback, which plays
		// the transition sound.
		iTween.ScaleBy(gameObject, iTween.Hash("time", 0f, "oncomplete", new System.Action<object>((object newMoveRate) => { AudioController.instance.PlayAudio(SoundAudio.TRANSITION_RESULTS_PANEL_IN); })));


		Shown();
	}


	public void Hide(bool instant = false, bool delay = false) {

		iTween.Stop(gameObject, true);

		Hidden();
	}

	void Shown() {

	}

	void Hidden() {
		gameObject.SetActive(false);
	}

	#region Interaction

	void AddClickEvents() {

		Tools.AddClickListener(_challengeButton.gameObject, OnChallengePress);
		Tools.AddClickListener(_replayButton, OnReplayPress);

	}

	void OnChallengePress(BaseEventData e) {
		EventHandler.PostNotification("ResultsChallengePress");

		UIController.instance.PunchScaleButton(_challengeButton.gameObject, true);
		_challengeButton.Hide(0.1f);
		// Invoke looks the method up by its string name, so renaming ShowChallengeButton stops the
		// button from reappearing one second after the press.
		Invoke("ShowChallengeButton", 1f);
		AudioController.instance.PlayAudio(UIAudio.UI_CONTINUE_BUTTON);
	}

	void ShowChallengeButton() {
		_challengeButton.Show(0f);
	}

	void OnReplayPress(BaseEventData e) {
		EventHandler.PostNotification("Replay");
		AudioController.instance.PlayAudio(SoundAudio.REPLAY_BUTTON);
	}

	#endregion
}
