/*
 * Drives a popup that shows a loading message while a challenge share link is created, then
 * reveals the session score, ranking, share buttons and link once both its intro animation and its
 * data are ready. Show resets every element to invisible, fades in the backdrop and loading text,
 * and arms a timer that calls BaseShown. Setup stores the data. Whichever of those two runs second
 * calls ShowMainPanel, using the _baseShowing and _dataLoaded flags. Hide and Reset clear the
 * flags and deactivate the object, and tweens on the panel itself act as timers for sounds and
 * callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChallengeUI : UIBase
{
	private Image _bg;
	private Image _popupBG;
	private TitleBlockUI _titleBlockUI;
	private Text _challengeTitle;
	private Text _challengeCopy;
	private Text _copyText;
	private Text _urlTitle;
	private Text _urlText;
	private Image _urlBG;
	
	private ResultsStatUI _resultsStat;
	private ResultsStatUI _rankingStat;

	private GameObject _closeButton;
	private GameObject _emailButton;
	private GameObject _facebuttonButton;
	private GameObject _twitterButton;
	private GameObject _linkedinButton;
	private GameObject _copyButton;

	private Text _loadingText;
	private string _loadingDots = string.Empty;
	/// <summary>
	/// Counts frames between dot updates, so the dot rate depends on frame rate; Reset does not
	/// clear it.
	/// </summary>
	private int _loadingCounter;

	private List<Text> _textGroup;

	/// <summary>
	/// _preloadingCode gates the dot animation in Update; the other two flags record which of the
	/// intro and the data have arrived.
	/// </summary>
	private bool _preloadingCode;
	private bool _baseShowing;
	private bool _dataLoaded;

	protected override void Start()
	{
		Console.LogMethod("ChallengeUI Start");
		
		_bg = transform.Find("bg").GetComponent<Image>();
		_popupBG = transform.Find("popupBG").GetComponent<Image>();
		_titleBlockUI = transform.Find("TitleBlock").GetComponent<TitleBlockUI>();
		_challengeTitle = transform.Find("challengeTitle").GetComponent<Text>();
		_challengeCopy = transform.Find("challengeCopy").GetComponent<Text>();
		_urlTitle = transform.Find("copyText").GetComponent<Text>();
		_urlText = transform.Find("url").GetComponent<Text>();
		_urlBG = transform.Find("urlBG").GetComponent<Image>();

		_resultsStat = transform.Find("resultsStat").GetComponent<ResultsStatUI>();
		_rankingStat = transform.Find("rankingStat").GetComponent<ResultsStatUI>();

		_closeButton = transform.Find("closeButton").gameObject;
		_emailButton = transform.Find("emailButton").gameObject;
		_facebuttonButton = transform.Find("facebookButton").gameObject;
		_twitterButton = transform.Find("twitterButton").gameObject;
		_linkedinButton = transform.Find("linkedinButton").gameObject;
		_copyButton = transform.Find("copyButton").gameObject;

		// These texts are zeroed together in Show and faded in one by one by ShowMainPanel.
		_textGroup = new List<Text> {_challengeTitle, _challengeCopy, _urlTitle, _urlText};
		
		_loadingText = transform.Find("loading").GetComponent<Text>();

		AddEvents();
		// Hide(true) runs Reset(true), so the panel starts inactive with all flags cleared and the
		// settings texts not yet loaded.
		Hide(true);
	}

	public void Setup(ShareParameters parameters)
	{
		// Because the flag is set here, a BaseShown that runs later still opens the main panel.
		_dataLoaded = true;
		
		_resultsStat.Setup(parameters.score, "This session score", true, 0f);
		_rankingStat.Setup(parameters.rank, "This session ranking", true, 45f);
		_urlText.text = parameters.shareLink;
		
		if (_baseShowing)
		{
			ShowMainPanel();
		}
	}

	public void Show(bool instant = false, float delay = 0.0f)
	{
        gameObject.SetActive(true);

		iTween.Stop(gameObject, true);

		// mult scales every intro timing. With delay 0 the backdrop fades over 0.26s, the popup
		// starts at 0.13s, and the loading text and close button start at 0.39s.
		float mult = 0.65f;
		
		//Clear the overlay to start off with.
		AnimationHandler.SetImageAlpha(_bg, 0.0f);
		AnimationHandler.SetImageAlpha(_popupBG, 0.0f);
		AnimationHandler.SetImageAlpha(_urlBG, 0.0f);
		
		Debug.Log("SHOW----------");

		_titleBlockUI.SetIntialState();

		_rankingStat.SetIntialState();
		_resultsStat.SetIntialState();
		
		AnimationHandler.SetTextListAlpha(_textGroup, 0.0f);
		AnimationHandler.SetTextAlpha(_loadingText, 0.0f);

		HideButton(_closeButton);
		HideButton(_emailButton);
		HideButton(_twitterButton);
		HideButton(_linkedinButton);
		HideButton(_facebuttonButton);
		HideButton(_copyButton);

		AnimationHandler.FadeImage(_bg, 0.3f, 0.4f * mult, delay, iTween.LoopType.none, false);
		AnimationHandler.PopupBGShowPreset(_popupBG, delay + 0.2f * mult);

		AnimationHandler.FadeText(_loadingText, 1.0f, 0.5f * mult, delay + 0.6f * mult);
		ShowButton(_closeButton, delay + 0.6f * mult);
		
		// A tween on the panel with only a time acts as a timer whose oncomplete plays a sound
		// after that delay; iTween.Stop on this object cancels it.
		iTween.ScaleBy(gameObject, iTween.Hash("time", delay, "oncomplete", (System.Action<object>)((newMoveRate) =>
		{
			AudioController.instance.PlayAudio(SoundAudio.TRANSITION_RESULTS_PANEL_IN);
		})));
		
		iTween.ScaleTo(gameObject, iTween.Hash("time", delay + 0.2f * mult, "oncomplete", (System.Action<object>)((newMoveRate) =>
		{
			AudioController.instance.PlayAudio(SoundAudio.EVENT_COMING_SOON);
		})));
		
		// Fading from 1 to 1 changes nothing visible and only schedules BaseShown; with delay 0 it
		// starts at 1.3s and completes about 1.95s after Show.
		iTween.FadeTo(gameObject, iTween.Hash("from", 1.0f, "to", 1.0f, "time", 1.0f * mult, "delay", delay + 2.0f * mult, "oncomplete", (System.Action<object>)((newMoveRate) => 
		{
			BaseShown();
		})));
		
		// Starts the loading dots in Update; they run until ShowMainPanel clears this.
		_preloadingCode = true;
		Shown();
	}
	
	/// <summary>
	/// fromHide skips reloading the settings texts. Hide passes true, so the titles and copy are
	/// set only when a caller passes false.
	/// </summary>
	public void Reset(bool fromHide = false)
	{
		if (!fromHide)
		{
			_titleBlockUI.SetTitle(GameController.instance.settingsManager.GetValue<string>("CHALLENGE_TITLE"));
			_titleBlockUI.SetSubTitle(GameController.instance.settingsManager.GetValue<string>("CHALLENGE_SUBTITLE"));
			
			_challengeTitle.text = GameController.instance.settingsManager.GetValue<string>("CHALLENGE_SOCIAL_TITLE");
			_challengeCopy.text = GameController.instance.settingsManager.GetValue<string>("CHALLENGE_COPY");
		}
		
		_loadingDots = string.Empty;
		
		_preloadingCode = false;
		_baseShowing = false;
		_dataLoaded = false;
		
		gameObject.SetActive(false);
	}
	
	public void BaseShown()
	{
		_baseShowing = true;

		if (_dataLoaded)
		{
			ShowMainPanel();
		}
	}
	
	void Update()
	{
		if (_preloadingCode)
		{
			_loadingCounter++;
			// One dot is added every 35 frames, and reaching four wraps to none, so the text
			// cycles through one, two, three and zero dots.
			if (_loadingCounter >= 35)
			{
				_loadingCounter = 0;
				_loadingDots += ".";
				if (_loadingDots == "....") _loadingDots = string.Empty;
				_loadingText.text = "Creating challenge code" + _loadingDots;
			}
		}
	}

	/// <summary>
	/// Stopping tweens with children cancels pending timers such as the BaseShown callback, so they
	/// cannot reopen a closed panel.
	/// </summary>
	public void Hide(bool instant = false, bool delay = false)
	{
		iTween.Stop(gameObject, true);

		Reset(true);
		
		Hidden();
	}

	void ShowMainPanel(float delay = 0f)
	{
		float mult = 0.65f;
		
		// Stops Update from rewriting the loading text while it fades out.
		_preloadingCode = false;
		
		AnimationHandler.FadeText(_loadingText, 0.0f, 0.3f * mult, delay);
		
		_titleBlockUI.Show(delay);

		_resultsStat.Show(delay + 0.2f * mult);
		_rankingStat.Show(delay + 0.4f * mult);

		AnimationHandler.FadeText(_challengeTitle, 1.0f, 0.5f, delay + 0.6f * mult);
		AnimationHandler.FadeText(_challengeCopy, 1.0f, 0.5f, delay + 0.7f * mult);

		ShowButton(_emailButton, delay + 0.7f * mult);
		ShowButton(_twitterButton, delay + 0.74f * mult);
		ShowButton(_linkedinButton, delay + 0.78f * mult);
		ShowButton(_facebuttonButton, delay + 0.82f * mult);

		AnimationHandler.FadeText(_urlTitle, 1.0f, 0.5f * mult, delay + 0.8f * mult);
		
		AnimationHandler.FadeImage(_urlBG, 1.0f, 0.5f * mult, delay + 0.7f * mult, iTween.LoopType.none, false);
		AnimationHandler.FadeText(_urlText, 1.0f, 0.5f * mult, delay + 0.7f * mult);

		ShowButton(_copyButton, delay + 0.7f * mult);
		
		iTween.RotateBy(gameObject, iTween.Hash("time", delay, "oncomplete", (System.Action<object>)((newMoveRate) =>
		{
			AudioController.instance.PlayAudio(SoundAudio.CHALLENGE_CODE_RETURNED);
		})));
	}

	void Shown()
	{
		
	}
	
	void Hidden()
	{		
		gameObject.SetActive(false);
	}

	void AddEvents()
	{
		Tools.AddClickListener(_closeButton, Close);
		
		Tools.AddClickListenerWithEvent(_emailButton, "SocialSharePress", SocialType.MAIL);
		Tools.AddClickListenerWithEvent(_facebuttonButton, "SocialSharePress", SocialType.FACEBOOK);
		Tools.AddClickListenerWithEvent(_twitterButton, "SocialSharePress", SocialType.TWITTER);
		Tools.AddClickListenerWithEvent(_linkedinButton, "SocialSharePress", SocialType.LINKEDIN);
		Tools.AddClickListener(_copyButton, CopyCode);
	}

	/// <summary>
	/// Posts CopyCodePress for listeners and swaps the link text for a confirmation; only the next
	/// Setup writes the link back.
	/// </summary>
	void CopyCode(BaseEventData e)
	{
		UIController.instance.PunchScaleButton(_copyButton, true, false, false);
		EventHandler.PostNotification("CopyCodePress", null, true);
		_urlText.text = "Share link copied";

		AudioController.instance.PlayAudio(UIAudio.UI_TRADE_VALUE_SELECT);
	}
	
	void Close(BaseEventData e)
	{
		Hide();

		AudioController.instance.PlayAudio(UIAudio.UI_TRADE_VALUE_SELECT);
	}

	/// <summary>
	/// Grows the button from zero to full size over 0.4s starting after delay, and plays a sound
	/// when the growth starts, using a timer on the panel.
	/// </summary>
	void ShowButton(GameObject button, float delay)
	{
		AnimationHandler.SetXScale(button.transform, 0.0f);
		AnimationHandler.SetYScale(button.transform, 0.0f);
		AnimationHandler.ScaleX(button.transform, 1.0f, 0.4f, delay, iTween.EaseType.easeOutQuart);
		AnimationHandler.ScaleY(button.transform, 1.0f, 0.4f, delay , iTween.EaseType.easeOutQuart);
		
		iTween.ScaleBy(gameObject, iTween.Hash("time", delay, "oncomplete", (System.Action<object>)((newMoveRate) => 
		{
			AudioController.instance.PlayAudio(SoundAudio.INSIGHTS_VIEWED_COUNT_UP_END);
		})));
	}
	
	/// <summary>
	/// Collapses the button instantly so a later ShowButton grows it from nothing.
	/// </summary>
	void HideButton(GameObject button)
	{
		AnimationHandler.SetXScale(button.transform, 0.0f);
		AnimationHandler.SetYScale(button.transform, 0.0f);
	}
}
