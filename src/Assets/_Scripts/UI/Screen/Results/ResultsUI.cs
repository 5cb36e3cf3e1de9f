/*
 * ResultsUI runs an end-of-game results screen. Setup fills its texts and places the stat panels
 * from a ResultParameters. Show plays a timed cascade of fades, count-ups and sounds, and Hide
 * fades everything out. Leaderboard data may arrive before or after Show, so three flags decide
 * whether the leaderboard stats join the main cascade or appear later through
 * ShowLeaderboardElementsLate, which also unlocks the continue button. SaveFormData is a separate
 * plain holder of form fields.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ResultsUI : UIBase {

	private ResultsScreenType _screenType;

	/// <summary>
	/// Setup overwrites this with parameters.score, so this value only appears if Show runs before
	/// any Setup.
	/// </summary>
	private float _finalCashAmount = 2000000f;
	private float _finalInsightsCount;

	/// <summary>
	/// Added to every start time in Show so the whole cascade can be pushed back as one block.
	/// </summary>
	private float _showDelayTime;
	
	private bool _leaderboardDataLoaded;
	private bool _screenIsShowing;
	/// <summary>
	/// Set only when the late leaderboard reveal's 1.2 second timer completes, and OnContinePress
	/// ignores presses until then.
	/// </summary>
	private bool _leadboardElementsShown;
	/// <summary>
	/// Keeps the last nonzero position the server sent, and Reset does not clear it.
	/// </summary>
	private int _playerLeadboardPosition;
	private bool _hasPersonalBest;

	//ui elements
	private Image _bg;
	private TitleBlockUI _titleBlockUI;
	private Text _finalCashText;
	private Text _finalCashLabel;
	private PersonalBestUI _personalBestUI;
	private ResultsStatUI _longStat;
	private ResultsStatUI _stat1;
	private ResultsStatUI _stat2;
	private ChallengeStatUI _challengeStat;
	private Text _rightStatNumber;
	private Text _rightStatLabel;
	private Text _rightStatCopy;
	private Transform _readMoreButton;
	private Text _ctaCopy;
	private ButtonUI _ctaButton;
	private GameObject _replayButton;

	/// <summary>
	/// Finds each child by its exact name. If a name is missing, Find returns null and GetComponent
	/// throws, so the prefab hierarchy must match these strings.
	/// </summary>
	protected override void Start(){

		Console.LogMethod("ResultsUI Start");

		_bg = transform.Find("WhiteBackground").GetComponent<Image>();
		_titleBlockUI = transform.Find("TitleBlock").GetComponent<TitleBlockUI>();
		_finalCashText = transform.Find("FinalCash").GetComponent<Text>();
		_finalCashLabel = transform.Find("FinalCashLabel").GetComponent<Text>();
		_personalBestUI = transform.Find("PersonalBest").GetComponent<PersonalBestUI>();
		_longStat = transform.Find("LongStat").GetComponent<ResultsStatUI>();
		_stat1 = transform.Find("ResultsStat1").GetComponent<ResultsStatUI>();
		_stat2 = transform.Find("ResultsStat2").GetComponent<ResultsStatUI>();
		_challengeStat = transform.Find("ChallengeStat").GetComponent<ChallengeStatUI>();
		_rightStatNumber = transform.Find("RightStatNumber").GetComponent<Text>();
		_rightStatLabel = transform.Find("RightStatLabel").GetComponent<Text>();
		_rightStatCopy = transform.Find("RightStatCopy").GetComponent<Text>();
		_readMoreButton = transform.Find("ReadMoreButton");
		_ctaCopy = transform.Find("CtaCopy").GetComponent<Text>();
		_ctaButton = transform.Find("CtaButton").GetComponent<ButtonUI>();
		_replayButton = transform.Find("replayButton").gameObject;

		// Kept hidden until Show activates it and scales it in.
		_replayButton.SetActive(false);
		
		Tools.AddClickListener(_readMoreButton.gameObject, OnReadMoreClick);
		Tools.AddClickListener(_ctaButton.gameObject, OnContinePress);
		Tools.AddClickListener(_replayButton, OnReplayPress);

		// Deactivates the screen right after wiring, so it stays unseen until Show is called.
		Hidden();

	}

	public void Reset(){
		
		// Hide fades these two numbers to zero alpha, so their alpha is restored here before the
		// next Setup and Show.
		AnimationHandler.SetTextAlpha(_finalCashText, 1);
		AnimationHandler.SetTextAlpha(_rightStatNumber, 1);
		
		_leaderboardDataLoaded = false;
		_screenIsShowing = false;
		_leadboardElementsShown = false;
		_hasPersonalBest = false;

		// Clears every flag except the stored leaderboard position, then deactivates the object.
		gameObject.SetActive(false);
	}

	public void Setup(ResultParameters parameters, float showDelayTime=0.0f){

		_finalCashAmount = parameters.score;
		_finalInsightsCount = parameters.insightCountNumber;
		_finalCashLabel.text = parameters.scoreLabel;
		_screenType = parameters.screenType;
		_titleBlockUI.SetTitle(parameters.resultsTitle);
		_titleBlockUI.SetSubTitle(parameters.resultsSubTitle);
		_showDelayTime = showDelayTime;
		_hasPersonalBest = parameters.highScore;

		_stat2.Setup(parameters.stat2Number, parameters.stat2Label, false);
		
		// Must run before the layout switch. Both read _leaderboardDataLoaded at this moment, so
		// data that arrived before Setup gives the "online" layout.
		SetupSharedLayouts(parameters);

		switch(_screenType){
			case ResultsScreenType.NORMAL:
				SetupNormalLayout(parameters);
			break;
			case ResultsScreenType.CHALLENGE:
				SetupChallengeLayout(parameters);
			break;
		}
		
		// Cleared so the insights number can be counted up or faded in by Show.
		_rightStatNumber.text = string.Empty;
		_rightStatLabel.text = parameters.insightCountLabel;
		float xPosLabel = 449;
		// Moves the label left when the count has fewer digits: 7 insights puts it at x 365, and
		// 12 puts it at x 449.
		if(_finalInsightsCount < 10){
			xPosLabel = 365;
		}
		_rightStatLabel.transform.localPosition = new Vector3(xPosLabel, _rightStatLabel.transform.localPosition.y, _rightStatLabel.transform.localPosition.z);
		
		_rightStatCopy.text = parameters.insightCountCTA;

		_ctaCopy.text = parameters.continueCTA;

	}

	public void LeaderboardServerDataReady(LeaderboardServerData parameters){

		Debug.Log("LeaderboardServerDataReady\t:LeaderboardServerDataReady");

		_leaderboardDataLoaded = true;
		// A position of 0 leaves the previously stored position in place, and the ranking stat
		// shows that older value.
		if(parameters.player_position != 0){
			_playerLeadboardPosition = parameters.player_position;
		}
		UIController.instance.SetLeaderboardUI(parameters);

		// Challenge screens and empty leaderboards skip the percentile texts, although the
		// leaderboard UI above is still updated.
		if(_screenType == ResultsScreenType.NORMAL && parameters.total_scores != 0){

			// Measures distance from the last place as a share of all scores. For example,
			// position 10 of 100 gives ratio 0.9.
			float ratio = Mathf.Abs(parameters.player_position - parameters.total_scores) / (float)parameters.total_scores;
			// Last place, such as position 50 of 50, gives ratio 0. With more than 4 scores it
			// becomes 1/total, which is 0.02 and reads as "bottom 2%".
			if(ratio == 0 && parameters.total_scores > 4){
				ratio = 1 / (float)parameters.total_scores;
			}
			string xNumAppendage;
			int xNum;
			float playerPositionToScoresRatio = parameters.player_position / (float)parameters.total_scores;
			// Position 10 of 100 has a position ratio of 0.1, so it takes the top branch: (1 -
			// 0.9) * 100 gives "top 10%". Position 80 of 100 has a ratio of 0.8 and gives "bottom
			// 20%". With 4 or fewer scores, the top branch is always used.
			if(playerPositionToScoresRatio < 0.4f || parameters.total_scores <= 4){
				xNum = (int)((1 - ratio) * 100);
				xNumAppendage = "top";
			}else{
				xNum = (int)(ratio * 100);
				xNumAppendage = "bottom";
			}
			// Keeps the shown figure at least 1%. For example, position 0 gives ratio 1, so xNum 0
			// is raised to 1.
			if(xNum < 1){
				xNum = 1;
			}
			string xNumString = xNum.ToString("F0") + "%";
			string xCopy = "Your score has ranked in the " + xNumAppendage + " " + xNumString + " of all play sessions";
			_longStat.Setup(xNumString, xCopy, false);
			_stat1.Setup("#" + _playerLeadboardPosition.ToString(), "Session ranking", false);

			// If the main cascade has already finished, the reveal happens now. Otherwise Shown
			// triggers it when the cascade ends.
			if(_screenIsShowing && !_leadboardElementsShown){
				ShowLeaderboardElementsLate();
			}
		}
	}

	public void Show(bool instant = false, bool delay = false){
		
		gameObject.SetActive (true);
		// Cancels tweens left from an earlier Show or Hide, including pending sound timers and the
		// Shown callback.
		iTween.Stop (gameObject, true);

		// Shortens every step. The background, for example, fades over 0.65 seconds starting 0.715
		// seconds after the show delay.
		float timingScale = 0.65f;
		
		AnimationHandler.SetImageAlpha (_bg, 0);
		AnimationHandler.FadeImage (_bg, 1 * timingScale, 0, _showDelayTime + 1.1f * timingScale);

        _titleBlockUI.SetIntialState();
        _titleBlockUI.Show(_showDelayTime + (1.1f * timingScale));

		//cash
		AnimationHandler.MoveFromY (_finalCashText.transform, 10, 0.5f * timingScale, _showDelayTime + (1.5f * timingScale), iTween.EaseType.easeOutQuart);
		AnimationHandler.TweenText (_finalCashText, 0, _finalCashAmount, 0.8f, _showDelayTime + (1.5f * timingScale), iTween.EaseType.easeOutExpo, "$", "", true, "#,#", 3);
		// Only a time and an oncomplete are passed, so this tween serves as a timer that plays the
		// count-up sound when the cash counter starts.
		iTween.MoveFrom (gameObject, iTween.Hash ("time", _showDelayTime + (1.5f * timingScale), "oncomplete", (System.Action<System.Object>)((newVal) => {
			AudioController.instance.PlayAudio(SoundAudio.MONEY_COUNT_UP);
		})
		));
		AnimationHandler.SetTextAlpha(_finalCashLabel, 0);
		AnimationHandler.FadeText(_finalCashLabel, 1, 0.5f * timingScale, _showDelayTime + (2 * timingScale));
		
		_personalBestUI.SetIntialState();
		if(_hasPersonalBest){
			_personalBestUI.Show(_showDelayTime + (4.2f * timingScale));
			// Works as a timer too, so the high score sound lines up with the personal best panel.
			iTween.MoveBy (gameObject, iTween.Hash ("time", _showDelayTime + (4.2f * timingScale), "oncomplete", (System.Action<System.Object>)((newMoveRate) => {
				AudioController.instance.PlayAudio(SoundAudio.NEW_HIGHSCORE);
			})
			));
		}
		
		//leaderboard
		float subsequentDelayTime = _showDelayTime + (2.6f * timingScale);
		// Each shown stat starts a little after the previous one. In a normal layout with data
		// loaded, the long stat starts at 1.69 s, stat1 at 1.82 s and stat2 at 1.95 s, all after
		// the show delay.
		if(_screenType == ResultsScreenType.NORMAL && _leaderboardDataLoaded){
			_longStat.SetIntialState();
			_longStat.Show(subsequentDelayTime);
			subsequentDelayTime += (0.2f * timingScale);
		}else if(_screenType == ResultsScreenType.CHALLENGE){
			_challengeStat.SetIntialState();
			_challengeStat.Show(subsequentDelayTime);
			subsequentDelayTime += (0.7f * timingScale);
		}
		if(_leaderboardDataLoaded){
			_stat1.SetIntialState();
			_stat1.Show(subsequentDelayTime);
			subsequentDelayTime += (0.2f * timingScale);
		}

		_stat2.SetIntialState();
		_stat2.Show(subsequentDelayTime);

		//insights
		AnimationHandler.SetTextAlpha(_rightStatLabel, 0);
		AnimationHandler.SetTextAlpha(_rightStatCopy, 0);
		AnimationHandler.SetCanvasGroupAlpha(_readMoreButton.gameObject, 0);
		subsequentDelayTime += (0.2f * timingScale);
		AnimationHandler.MoveFromY(_rightStatNumber.transform, 10, 0.5f * timingScale, subsequentDelayTime, iTween.EaseType.easeOutQuart);
		// A zero count is written and faded in directly instead of being counted up.
		if(_finalInsightsCount == 0){
			_rightStatNumber.text = 0.ToString();
			AnimationHandler.SetTextAlpha(_rightStatNumber, 0);
			AnimationHandler.FadeText(_rightStatNumber, 1, 0.3f, subsequentDelayTime);
		}else{
			AnimationHandler.TweenText (_rightStatNumber, 0, _finalInsightsCount, 0.5f * timingScale, subsequentDelayTime, iTween.EaseType.easeInOutQuad, "", "", true, "#,#", 1);
		}
		
		// Two timer tweens: the first plays the insight count-up sound, and the second plays its
		// end sound 0.4 seconds later.
		iTween.RotateFrom (gameObject, iTween.Hash ("time", subsequentDelayTime, "oncomplete", (System.Action<System.Object>)((newVal) => {
			AudioController.instance.PlayAudio (SoundAudio.INSIGHTS_VIEWED_COUNT_UP);
		})
		));
		iTween.RotateBy (gameObject, iTween.Hash ("time", subsequentDelayTime + 0.4f, "oncomplete", (System.Action<System.Object>)((newVal) => {
			AudioController.instance.PlayAudio (SoundAudio.INSIGHTS_VIEWED_COUNT_UP_END);
		})
		));
		subsequentDelayTime += (0.2f * timingScale);
		AnimationHandler.ScaleFadeText(_rightStatLabel, 0.5f * timingScale, subsequentDelayTime);
		subsequentDelayTime += (0.2f * timingScale);
		AnimationHandler.FadeText(_rightStatCopy, 1, 0.5f * timingScale, subsequentDelayTime);
		subsequentDelayTime += (0.15f * timingScale);
		AnimationHandler.FadeCanvasGroup(_readMoreButton.gameObject, 1, 0.5f * timingScale, subsequentDelayTime);

		//CTA
		AnimationHandler.SetTextAlpha(_ctaCopy, 0);
		_readMoreButton.gameObject.SetActive(true);
		_ctaButton.SetIntialState();
		AnimationHandler.SetCanvasGroupAlpha(_ctaButton.gameObject, 0);
		_replayButton.gameObject.SetActive(true);
		subsequentDelayTime += (0.1f * timingScale);
		AnimationHandler.FadeText(_ctaCopy, 1, 0.5f * timingScale, subsequentDelayTime);
		subsequentDelayTime += (0.1f * timingScale);
		// A timer that plays the end sound again when the call-to-action copy appears.
		iTween.ScaleBy (gameObject, iTween.Hash ("time", subsequentDelayTime, "oncomplete", (System.Action<System.Object>)((newMoveRate) => {
			AudioController.instance.PlayAudio(SoundAudio.INSIGHTS_VIEWED_COUNT_UP_END);
		})
		));

		// Collapses the replay button at once, then scales it back in 0.65 seconds after the
		// call-to-action copy.
		HideButton(_replayButton);
		ShowButton(_replayButton, subsequentDelayTime + (1 * timingScale));

		// A fade from 1 to 1 changes nothing and only delays the call to Shown until the cascade
		// is over.
		iTween.FadeTo (gameObject, iTween.Hash("from", 1f, "to", 1f, "time", 1 * timingScale, "delay", subsequentDelayTime, "oncomplete", (System.Action<System.Object>)((newMoveRate) => {
			Shown();
		})));

	}

	public void Hide(bool instant = false, bool delay = false){
		
		// Stopping tweens here also cancels a pending Shown, so the late leaderboard reveal cannot
		// fire after Hide.
		iTween.Stop (gameObject, true);
		
		_stat1.Hide();
		_stat2.Hide();
		_longStat.Hide();
		_challengeStat.Hide();
		AnimationHandler.FadeText (_rightStatNumber, 0, 0.3f, 0);
		AnimationHandler.FadeText (_ctaCopy, 0, 0.3f, 0);
		AnimationHandler.FadeText (_rightStatLabel, 0, 0.3f, 0);
		AnimationHandler.FadeText (_rightStatCopy, 0, 0.3f, 0);
		AnimationHandler.FadeCanvasGroup (_readMoreButton.gameObject, 0, 0.3f, 0);
		AnimationHandler.FadeText (_finalCashLabel, 0, 0.3f, 0);
		
		// The panels fade over 0.3 seconds but the object stays active. Reset is what deactivates
		// it.
		HideButton (_replayButton);
		
		_personalBestUI.Hide();
		AnimationHandler.FadeText (_finalCashText, 0, 0.3f, 0);
		_titleBlockUI.Hide();
		_ctaButton.Hide(0.1f);
		
	}

	private void Shown(){
		_screenIsShowing = true;
		// The late reveal runs at most once per cycle, because _leadboardElementsShown is checked
		// before it.
		if(_leaderboardDataLoaded && !_leadboardElementsShown){
			ShowLeaderboardElementsLate();
		}
	}

	private void ShowLeaderboardElementsLate(){
		// Slides stat2 to x 470, the same place SetSharedStatPosition uses for the online layout,
		// to make room for stat1 at x 0.
		AnimationHandler.MoveToX(_stat2.transform, 470, 0.7f, 0, iTween.EaseType.easeOutQuart);
		_stat1.SetIntialState();
		_stat1.Show(0.4f);
		AudioController.instance.PlayAudio(UIAudio.UI_TIMELINE_SCROLL);
		if(_screenType == ResultsScreenType.NORMAL){
			_longStat.SetIntialState();
			_longStat.Show(0.6f);
		}
		
		AnimationHandler.FadeCanvasGroup (_ctaButton.gameObject, 1, 0.4f, 0);
		// Replaces the copy set in Setup with the RESULTS_CTA setting.
		_ctaCopy.text = GameController.instance.settingsManager.GetValue<string>("RESULTS_CTA");
		_ctaButton.gameObject.SetActive(true);
		_ctaButton.Show();
		// After 1.2 seconds the flag is set, and from then on continue presses are acted on.
		iTween.FadeTo (gameObject, iTween.Hash("from", 1f, "to", 1f, "time", 1.2f, "delay", 0, "oncomplete", (System.Action<System.Object>)((newMoveRate) => {
			_leadboardElementsShown = true;
		})));
	}

	private void Hidden(){
		gameObject.SetActive (false);
	}

	private void SetupNormalLayout(ResultParameters parameters){
		// The long stat is shown only if leaderboard data had already arrived when Setup ran.
		_longStat.gameObject.SetActive(_leaderboardDataLoaded);
		_challengeStat.gameObject.SetActive(false);
	}

	private void SetupChallengeLayout(ResultParameters parameters){
		// Both numbers are shown as dollar amounts with thousands separators, and the difference
		// is wrapped in parentheses.
		_challengeStat.Setup("$" + parameters.challengerScoreNumber.ToString("#,#"), parameters.challengerScoreLabel, "($" + parameters.challengerDifferenceNumber.ToString("#,#") + ")", parameters.challengerDifferenceLabel, parameters.challengeResultsType);
		_challengeStat.gameObject.SetActive(true);
		_longStat.gameObject.SetActive(false);
	}

	private void SetupSharedLayouts(ResultParameters parameters){
		if(_leaderboardDataLoaded){
			_stat1.gameObject.SetActive(true);
			SetSharedStatPosition("online");
		}else{
			_stat1.gameObject.SetActive(false);
			SetSharedStatPosition("offline");
		}
	}
	
	private void SetSharedStatPosition(string layout){
		float xPos = 0f;
		// Offline: stat2 sits at x 0, and at y -245 on challenge screens or y 0 on normal ones.
		// Online: stat2 sits at (470, -245) on both screen types.
		float yPos = _screenType == ResultsScreenType.CHALLENGE ? -245f : 0;
		if(layout == "online"){
			xPos = 470f;
			yPos = -245f;
		}
		Vector3 newPos = new Vector3(xPos, yPos, 0);
		_stat2.gameObject.transform.localPosition = newPos;
		// stat1 always stays at x 0 and shares stat2's height.
		newPos = new Vector3(0, yPos, 0);
		_stat1.gameObject.transform.localPosition = newPos;
	}

	private void OnReadMoreClick(BaseEventData e){
		AudioController.instance.PlayAudio(UIAudio.UI_CONTINUE_BUTTON);
		// Opens the address stored in the READMORE_URL setting.
		Application.OpenURL(GameController.instance.settingsManager.GetValue<string>("READMORE_URL"));
	}

	private void OnContinePress(BaseEventData e){
		// Until the late leaderboard reveal completes, presses do nothing, so no notification is
		// posted if leaderboard data never arrives.
		if(!_leadboardElementsShown){ return; }
		AudioController.instance.PlayAudio(UIAudio.UI_CONTINUE_BUTTON);
		EventHandler.PostNotification("ResultsContinuePress");
	}

	private void OnReplayPress(BaseEventData e){
		AudioController.instance.PlayAudio(SoundAudio.REPLAY_BUTTON);
		// Other code reacts by listening for the "Replay" notification name.
		EventHandler.PostNotification("Replay");
	}

	/// <summary>
	/// Starts the button at scale zero and grows both axes to 1 over 0.4 seconds after the delay.
	/// </summary>
	private void ShowButton(GameObject button, float delay){
	
		AnimationHandler.SetXScale(button.transform, 0);
		AnimationHandler.SetYScale(button.transform, 0);
		AnimationHandler.ScaleX(button.transform, 1, 0.4f, delay, iTween.EaseType.easeOutQuart);
		AnimationHandler.ScaleY(button.transform, 1, 0.4f, delay, iTween.EaseType.easeOutQuart);
	}

	/// <summary>
	/// Collapses the button to zero scale at once, with no tween.
	/// </summary>
	private void HideButton(GameObject button){
		AnimationHandler.SetXScale(button.transform, 0);
		AnimationHandler.SetYScale(button.transform, 0);
	}

}


/// <summary>
/// Plain field holder for form entries. Nothing in this file reads or writes it.
/// </summary>
public class SaveFormData {
	
	public string initials;
	public string email;
	public string firstname;
	public string secondname;
	public string company;
	public bool optIn;
	public bool optOut;
	
}
