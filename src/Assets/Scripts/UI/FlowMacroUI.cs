/*
 * Runs one full-screen panel that shows either a macro or a flow timeline event, chosen by `type`.
 * Start looks up the child elements by name, picks the product icon and the type-specific parts,
 * wires the clicks and then deactivates the object. Show turns it on again, fills it from the
 * parameters, staggers each element's entrance from one base delay, pans the game camera to the
 * event's track block, and may queue the leverage tooltip. Hide animates everything out, pans the
 * camera back and deactivates the object when that tween finishes. `_showing` is true only between
 * Show and Hide, and click handlers ignore input outside that window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FlowMacroUI : UIBase
{
	public TimelineEventType type;
	public string title;
	public Sprite productSprite;
	private TitleBlockUI _titleBlockUI;
	private SliderUI _sliderUI;
	private InsightTitleBlockUI _insightTitleBlockUI;
	private Text _insight;
	private MacroStatsUI _macroStatsUI;
	private ProductTitleBlockUI _productTitleBlockUI;
	private Text _productTitle;
	private ButtonUI _continueButton;
	private GameObject _leverage;
	private GameObject _leverageTooltip;
	private bool _showing;
	private bool _showLeverageTooltip;
	private Text _subtitle;
	private Image _toolTipWhiteBG;
	private Text _tooltipTitle;
	private Text _tooltipTip;
	private ProductIconType _iconType;

	#region Inheritance
	protected override void Start()
	{
		Console.LogMethod("FlowMacroUI Start");
		_titleBlockUI = transform.Find("TitleBlock").GetComponent<TitleBlockUI>();
		_titleBlockUI.SetTitle(title);
		_subtitle = transform.Find("TitleBlock").transform.Find("Subtitle").GetComponent<Text>();

		_productTitleBlockUI = transform.Find("ProductTitleBlock").GetComponent<ProductTitleBlockUI>();
		_productTitle = transform.Find("ProductTitleBlock").transform.Find("ProductTitle").GetComponent<Text>();

		_sliderUI = transform.Find("Slider").GetComponent<SliderUI>();
		_insightTitleBlockUI = transform.Find("InsightTitleBlock").GetComponent<InsightTitleBlockUI>();
		_continueButton = transform.Find("UIButton").GetComponent<ButtonUI>();
		_leverage = transform.Find("LeverageUI").gameObject;
		_leverage.SetActive(false);

		// Only MACRO panels look up the stats block and the tooltip, and only other types look up
		// `_insight`, so each of those fields stays null for the other kind of panel.
		if(type == TimelineEventType.MACRO)
		{
			_iconType = ProductIconType.GLOBAL;
			_productTitleBlockUI.SetIcon(_iconType);
			_macroStatsUI = transform.Find("MacroStats").GetComponent<MacroStatsUI>();
			_leverageTooltip = transform.Find("tooltip").gameObject;
			_leverageTooltip.SetActive(false);

			_toolTipWhiteBG = _leverageTooltip.transform.Find("bg").GetComponent<Image>();
			_tooltipTitle = _leverageTooltip.transform.Find("title").GetComponent<Text>();
			_tooltipTip = _leverageTooltip.transform.Find("tip").GetComponent<Text>();
		}
		else
		{
			_iconType = ProductIconType.FLOW;
			_productTitleBlockUI.SetIcon(_iconType);
			_insight = transform.Find("Insight").GetComponent<Text>();
		}
		// This must run after the lookups above, because it attaches listeners to
		// `_continueButton`, `_sliderUI` and, for MACRO, `_leverageTooltip`.
		AddEventClicks();
		Hidden();
	}

	public void Reset()
	{
		gameObject.SetActive(false);
	}

	private void Shown()
	{

	}

	private void Hidden()
	{
		gameObject.SetActive(false);
	}
	#endregion

	/// <summary>
	/// The flag only takes effect if it is set before Show, which reads it once at its end. A
	/// continue press, the tooltip appearing or the tooltip being dismissed clears it again.
	/// </summary>
	public void SetleverageTooltipActive()
	{
		_showLeverageTooltip = true;
	}

	public void Show(MacroFlowUIParameters parameters)
	{
		// Each call adds one to the counter, so showing the same panel twice counts twice.
		AppDataHandler.totalLargeInsightViewed++;

		float animRate = 0.55f;
		float delay = parameters.delayTime;
		// Every entrance time below is this base delay plus a multiple of `animRate`. For
		// delayTime 1.0 the base is 0.5, so the title starts at 0.5 + 0.33 = 0.83 s and the slider
		// at 0.5 + 0.715 = 1.215 s.
		delay -= 0.5f;
		if(_iconType == ProductIconType.FLOW)
		{
			_productTitleBlockUI.SetIcon(ProductIconType.FLOW);
		}

		gameObject.SetActive(true);
		// Alpha is forced to 0 first so the panel always fades in from transparent, whatever alpha
		// a previous Hide left.
		AnimationHandler.SetCanvasGroupAlpha(gameObject, 0f);
		AnimationHandler.FadeCanvasGroup(gameObject, 1f, 0.6f * animRate, delay);
		_subtitle.text = parameters.headline;

		_titleBlockUI.SetIntialState();
		_sliderUI.SetFlowSlides(parameters.bullets);
		_sliderUI.SetIntialState();
		_insightTitleBlockUI.SetIntialState();
		_productTitleBlockUI.SetIntialState();

		_continueButton.SetIntialState();
		_productTitleBlockUI.SetTitle(parameters.productName.ToUpper());
		if(type == TimelineEventType.MACRO)
		{
			_titleBlockUI.SetTitle(GameController.instance.settingsManager.GetValue<string>("MACRO_TITLE"));
			_macroStatsUI.SetIntialState(parameters.insightStats);
		}
		else if(type == TimelineEventType.FLOW)
		{
			_titleBlockUI.SetTitle(GameController.instance.settingsManager.GetValue<string>("FLOW_TITLE"));
			// The insight is made invisible before its text changes, so the new copy only appears
			// through the fade in the FLOW branch further down.
			AnimationHandler.SetTextAlpha(_insight, 0f);
			_insight.text = parameters.insight;
		}

		_titleBlockUI.Show(delay + 0.6f * animRate);
		_insightTitleBlockUI.Show(delay + 1.4f * animRate);
		_productTitleBlockUI.Show(delay + 1.7f * animRate, false);
		_sliderUI.Show(delay + 1.3f * animRate);
		float contDelay = 2.2f * animRate;
		if (type == TimelineEventType.MACRO)
		{
			_macroStatsUI.Show(delay + 2.0f * animRate);
			// The continue button waits for the stats. With base 0.5 it appears at 0.5 + 1.65 =
			// 2.15 s for MACRO, against 0.5 + 1.21 = 1.71 s for FLOW.
			contDelay = 3.0f * animRate;
		}
		else if (type == TimelineEventType.FLOW)
		{
			AnimationHandler.FadeText(_insight, 1f, 0.55f * animRate, delay + 2.0f * animRate);
			AnimationHandler.MoveFromY(_insight.transform, 10f, 0.6f * animRate, delay + 2.0f * animRate, iTween.EaseType.easeOutQuart);
		}
		_continueButton.Show(delay + contDelay);
		// The 0.2 added here is not scaled by `animRate`, so the leverage block fades in 0.2 s
		// after the continue button (2.35 s in the MACRO example).
		contDelay += 0.2f;
		if (parameters.leverageActive)
		{
			_leverage.SetActive(true);
			_leverage.transform.Find("Label").GetComponent<Text>().text = parameters.leverageCopy;
			AnimationHandler.SetCanvasGroupAlpha(_leverage, 0f);
			AnimationHandler.FadeCanvasGroup(_leverage, 1f, 0.4f * animRate, delay + contDelay);
			contDelay += 0.2f * animRate;
		}
		// The camera is found by name on every call, keeps z at 100 and centres x on the event's
		// track block over 0.7 s.
		Camera gameCamera = GameObject.Find("Game Camera").GetComponent<Camera>();
		iTween.MoveTo(gameCamera.gameObject,iTween.Hash("z",100,"x", parameters.trackBlock.transform.position.x, "time",0.7f, "easeType", iTween.EaseType.easeOutQuad));

		_showing = true;

		// The ScaleTo is given only a time and a completion callback, so it acts as a timer. With
		// base 0.5 the tooltip check runs after 0.5 + 2.2 = 2.7 s, and ShowLeverageTooltip
		// re-reads the flag, so a continue press before then cancels it.
		if (_showLeverageTooltip)
			iTween.ScaleTo(gameObject, iTween.Hash("time", delay + 4.0f * animRate, "oncomplete", new Action<object>((newMoveRate) => ShowLeverageTooltip())));
	}

	public void SwitchLeverageOff()
	{
		_leverage.transform.Find("ToogleUI").GetComponent<ToggleUI>().SetState(ToggleState.OFF);

	}

	public void Hide()
	{
		_titleBlockUI.Hide(0f);
		_insightTitleBlockUI.Hide(0f);
		_productTitleBlockUI.Hide(0f);
		_sliderUI.Hide(0f);

		// `_insight` is only assigned for non-MACRO panels, hence the null check.
		if(_insight != null)
			AnimationHandler.FadeText(_insight, 0f, 0.3f);

		if(type == TimelineEventType.MACRO)
			_macroStatsUI.Hide(0f);

		if(_leverage != null)
		{
			AnimationHandler.FadeCanvasGroup(_leverage, 0f, 0.1f);
			_leverage.SetActive(false);
		}


		AnimationHandler.FadeCanvasGroup(gameObject, 0f, 0.3f, 0.3f);
		_continueButton.Hide(0f);

		// The camera returns to x 473 and z -1000 after 0.6 s. The object is only deactivated in
		// the completion callback, about 1.3 s later, so the fades above can finish.
		iTween.MoveTo(GameObject.Find("Game Camera"), iTween.Hash("z",-1000,"x", 473f, "time", 0.7f, "easeType", iTween.EaseType.easeOutQuad, "delay", 0.6f, "oncomplete", new Action<object>((newAlpha) => {
			Hidden();
		})));

		// Clearing this at once blocks continue and slider clicks while the panel is still fading
		// out.
		_showing = false;
	}

	#region Events
	private void AddEventClicks()
	{
		Tools.AddClickListener(_continueButton.gameObject, OnContinueClick);
		Tools.AddClickListener(_sliderUI.gameObject, OnSliderPress);
		if(type == TimelineEventType.MACRO)
			Tools.AddClickListener(_leverageTooltip, OnHideTooltip);
	}

	private void OnContinueClick(BaseEventData eventData = null)
	{
		// Clicks are ignored unless Show has run and Hide has not yet run.
		if(!_showing)
			return;
		_showLeverageTooltip = false;
		UIController.instance.PunchScaleButton(_continueButton.gameObject);
		AudioController.instance.PlayAudio(UIAudio.UI_CONTINUE_BUTTON);
		if(type == TimelineEventType.MACRO)
			EventHandler.PostNotification("MacroContinuePress");
		else if(type == TimelineEventType.FLOW)
			EventHandler.PostNotification("FlowContinuePress");
	}

	private void OnSliderPress(BaseEventData eventData = null)
	{
		if(!_showing)
			return;
		_sliderUI.OnClick();
	}

	private void ShowLeverageTooltip()
	{
		// This check cancels the delayed call from Show if the flag was cleared meanwhile.
		if (!_showLeverageTooltip)
			return;
		_leverageTooltip.SetActive(true);
		_showLeverageTooltip = false;
		AnimationHandler.SetTextAlpha(_tooltipTitle, 0f);
		AnimationHandler.SetTextAlpha(_tooltipTip, 0f);
		AnimationHandler.PopupBGShowPreset(_toolTipWhiteBG, 0f);
		AnimationHandler.MoveXFadeTextXPreset(_tooltipTitle, 0.5f);
		AnimationHandler.FadeText(_tooltipTip, 1f, 0.5f, 0.75f);
		AudioController.instance.PlayAudio(SoundAudio.TIME_EVENT_TRANSITION_IN);
	}

	private void OnHideTooltip(BaseEventData eventData = null)
	{
		_leverageTooltip.SetActive(false);
		_showLeverageTooltip = false;
	}

	#endregion
}
