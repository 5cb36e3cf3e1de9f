/*
 * Central UI controller for the scene, reached through a lazily found singleton. On Awake it finds
 * a fixed set of named panel children under the main 2D canvas, caches their components, forces
 * each panel active and turns UI interaction off. Game code then calls its public methods, which
 * forward to one or more panels and coordinate them, such as moving the HUD and position panels
 * aside while an event, objective or results panel is up and bringing them back after a delay.
 * Several delayed actions use iTween tweens only for their oncomplete callbacks, as timers. Reset
 * puts every panel back to its starting state, and OnUpdate must be driven by other code.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Shared show options for panel parameter objects: show instantly (off by default), whether to
/// delay, and the delay amount.
/// </summary>
public class UIParametersBase
{
    public bool instantShow = false;
    public bool delayShow;
    public float delayTime;
}

public class UIController : MonoBehaviour
{
    //Singleton reference
    static UIController _instance;
    /// <summary>
    /// Finds the instance with FindObjectOfType on first access and caches it. Unity's overloaded
    /// null check also treats a destroyed instance as null, so it is looked up again. Returns null
    /// if no UIController is loaded.
    /// </summary>
    public static UIController instance
    {
        get
        {
            if(_instance == null)
                _instance = GameObject.FindObjectOfType(typeof(UIController)) as UIController;
            return _instance;
        }
    }

    /// <summary>
    /// Shared 0.3 delay; in this class it is passed to the HUD days colouring and to hiding
    /// timeline icons.
    /// </summary>
    public const float BUTTON_PRESS_ACTION_DELAY = 0.3f;
    /// <summary>
    /// The main 2D canvas, found by name in Awake. Each panel below is looked up as a direct child
    /// of it by child name.
    /// </summary>
    Canvas __canvas2D;
    Camera __UICamera;
    Color __gameBGColour;

    /// <summary>
    /// Panel components cached in Awake, one per named canvas child. If a child is missing, Find
    /// returns null and the GetComponent call on it throws, so Awake stops there.
    /// </summary>
    TransitionUI __transition;
    SyncLoadingUI __syncLoading;
    NotificationUI __notificationPopup;
    HomeUI __home;
    CodeUI __code;
    SelectionUI __selection;
    IntroUI __intro;
    ToolsUI __tools;
    CountdownUI __countdown;
    ToolTipsUI __toolTips;
    ObjectiveUI __objective;
    HUDUI __hud;
    PositionUI __position;
    StatUI __stat;
    FlowMacroUI __flow;
    /// <summary>
    /// Flow and macro overlays share the FlowMacroUI type but are separate children, Flow and
    /// Macro.
    /// </summary>
    FlowMacroUI __macro;
    ResultsUI __results;
    SaveUI __save;
    LeaderboardUI __leaderboard;
    ChallengeUI __challenge;
    TimelineIconsUI __timelineIcons;
    GraphPriceLineUI __graphPriceLineUI;
    TimelineEventLineUI __timelineEventLineUI;

    //--------------------------------------------------------------------------
    //  LIFE CYCLE
    //--------------------------------------------------------------------------
    void Awake()
    {
        Console.LogClass ("UIController");

        // The canvas name comes from UIData.uiCanvasName. If no GameObject has that name, Find
        // returns null and Awake fails on this line.
        __canvas2D = GameObject.Find(UIData.uiCanvasName).GetComponent<Canvas>();

        __transition = this.__canvas2D.transform.Find("Transition").GetComponent<TransitionUI>();
        __syncLoading = this.__canvas2D.transform.Find("SyncLoading").GetComponent<SyncLoadingUI>();
        __notificationPopup = this.__canvas2D.transform.Find("NotificationPopup").GetComponent<NotificationUI>();
        __home = this.__canvas2D.transform.Find("Home").GetComponent<HomeUI>();
        __code = this.__canvas2D.transform.Find("Code").GetComponent<CodeUI>();
		__selection = this.__canvas2D.transform.Find("Selection").GetComponent<SelectionUI>();
        __intro = this.__canvas2D.transform.Find("Intro").GetComponent<IntroUI>();
        __tools = this.__canvas2D.transform.Find("Tools").GetComponent<ToolsUI>();
        __countdown = this.__canvas2D.transform.Find("Countdown").GetComponent<CountdownUI>();
        __toolTips = this.__canvas2D.transform.Find("ToolTips").GetComponent<ToolTipsUI>();
        __objective = this.__canvas2D.transform.Find("Objective").GetComponent<ObjectiveUI>();
        __hud = this.__canvas2D.transform.Find("HUD").GetComponent<HUDUI>();
        __position = this.__canvas2D.transform.Find("Position").GetComponent<PositionUI>();
        __stat = this.__canvas2D.transform.Find("Stat").GetComponent<StatUI>();
        __flow = this.__canvas2D.transform.Find("Flow").GetComponent<FlowMacroUI>();
        __macro = this.__canvas2D.transform.Find("Macro").GetComponent<FlowMacroUI>();
        __results = this.__canvas2D.transform.Find("Results").GetComponent<ResultsUI>();
        __save = this.__canvas2D.transform.Find("Save").GetComponent<SaveUI>();
        __leaderboard = this.__canvas2D.transform.Find("Leaderboard").GetComponent<LeaderboardUI>();
        __challenge = this.__canvas2D.transform.Find("Challenge").GetComponent<ChallengeUI>();
        __timelineIcons = this.__canvas2D.transform.Find("TimelineIcons").GetComponent<TimelineIconsUI>();
        __graphPriceLineUI = this.__canvas2D.transform.Find("GraphPriceLine").GetComponent<GraphPriceLineUI>();
        __timelineEventLineUI = this.__canvas2D.transform.Find("TimelineEventLine").GetComponent<TimelineEventLineUI>();

        // Every panel GameObject is forced active, even if the scene saved it inactive. Unity only
        // runs Awake on a component of an inactive object once that object is activated, so
        // activating it here sets those panels up during this Awake.
        if (!__transition.gameObject.activeSelf)
            __transition.gameObject.SetActive(true);
        if (!__syncLoading.gameObject.activeSelf)
            __syncLoading.gameObject.SetActive(true);
        if (!__notificationPopup.gameObject.activeSelf)
            __notificationPopup.gameObject.SetActive(true);
        if (!__home.gameObject.activeSelf)
            __home.gameObject.SetActive(true);
        if (!__code.gameObject.activeSelf)
            __code.gameObject.SetActive(true);
        if (!__selection.gameObject.activeSelf)
            __selection.gameObject.SetActive(true);
        if (!__intro.gameObject.activeSelf)
            __intro.gameObject.SetActive(true);
        if (!__tools.gameObject.activeSelf)
            __tools.gameObject.SetActive(true);
        if (!__countdown.gameObject.activeSelf)
            __countdown.gameObject.SetActive(true);
        if (!__toolTips.gameObject.activeSelf)
            __toolTips.gameObject.SetActive(true);
        if (!__objective.gameObject.activeSelf)
            __objective.gameObject.SetActive(true);
        if (!__hud.gameObject.activeSelf)
            __hud.gameObject.SetActive(true);
        if (!__position.gameObject.activeSelf)
            __position.gameObject.SetActive(true);
        if (!__stat.gameObject.activeSelf)
            __stat.gameObject.SetActive(true);
        if (!__flow.gameObject.activeSelf)
            __flow.gameObject.SetActive(true);
        if (!__macro.gameObject.activeSelf)
            __macro.gameObject.SetActive(true);
        if (!__results.gameObject.activeSelf)
            __results.gameObject.SetActive(true);
        if (!__save.gameObject.activeSelf)
            __save.gameObject.SetActive(true);
        if (!__leaderboard.gameObject.activeSelf)
            __leaderboard.gameObject.SetActive(true);
        if (!__challenge.gameObject.activeSelf)
            __challenge.gameObject.SetActive(true);
        if (!__timelineIcons.gameObject.activeSelf)
            __timelineIcons.gameObject.SetActive(true);
        if (!__graphPriceLineUI.gameObject.activeSelf)
            __graphPriceLineUI.gameObject.SetActive(true);
        if (!__timelineEventLineUI.gameObject.activeSelf)
            __timelineEventLineUI.gameObject.SetActive(true);

        // Looks up the UI camera and background colour, then turns UI interaction off at startup.
        SetupUICamera();
        InputHandler.SetAllowUIInteraction(false);
    }

    /// <summary>
    /// Unity runs OnEnable after this object's Awake, so the panels are already cached when the
    /// EnterScene and ExitScene observers are registered. The event names are the same as the
    /// private handler names below.
    /// </summary>
    void OnEnable ()
    {
        AddObservers();
    }

    //--------------------------------------------------------------------------
    //  IO
    //--------------------------------------------------------------------------

    public float canvasScaleFactor
    {
        // Read live from the cached canvas's scaleFactor on each access.
        get { return this.__canvas2D.scaleFactor; }
    }

    /// <summary>
    /// Returns a screen-to-reference ratio whose direction depends only on the height test. A null
    /// or destroyed scaler fails the Unity bool check and yields (1,1).
    /// </summary>
    public Vector2 GetCanvasScale (CanvasScaler canvasScaler)
    {
        if (canvasScaler)
        {
            // Screen taller than the reference: the ratio is screen over reference, so 3840x2160
            // against 1920x1080 gives (2,2). The int screen sizes are divided by float references,
            // so the division is float.
            if (Screen.height > canvasScaler.referenceResolution.y)
            {
                return new Vector2 (
                    Screen.width / canvasScaler.referenceResolution.x,
                    Screen.height / canvasScaler.referenceResolution.y);
            }
            else
            {
                // Same height or shorter: the inverse, reference over screen, so 1280x720 against
                // 1920x1080 gives (1.5,1.5), not (0.667,0.667).
                return new Vector2 (
                    canvasScaler.referenceResolution.x / Screen.width,
                    canvasScaler.referenceResolution.y / (Screen.height));
            }
        }
        else
        {
            return Vector2.one;
        }  
    }

    public HUDUI hudUI
    {
        get { return this.__hud;}
    }

    public PositionUI positionUI
    {
        get { return this.__position;}
    }

    public HomeUI home
    {
        get { return this.__home; }
    }

    public CodeUI code
    {
        get { return this.__code; }
    }

    public SelectionUI selection
    {
        get { return this.__selection; }
    }

    public IntroUI intro
    {
        get { return this.__intro; }
    }

    public ToolsUI tools
    {
        get { return this.__tools; }
    }

    public ToolTipsUI toolTips
    {
        get { return this.__toolTips; }
    }


    //--------------------------------------------------------------------------
    //  LISTENERS
    //--------------------------------------------------------------------------
    private void AddObservers ()
    {
        EventHandler.AddObserver(this, "EnterScene");
        EventHandler.AddObserver(this, "ExitScene");
    }

    private void EnterScene ()
    {
        Console.LogMethod ("UIController EnterScene\t");
    }

    private void ExitScene ()
    {
        Console.LogMethod ("UIController ExitScene\t");
    }

    /// <summary>
    /// Not a Unity Update message, so other code must call it each tick. It forwards to the code
    /// panel only while that panel is active and enabled.
    /// </summary>
    public void OnUpdate()
    {
        if(this.__code.isActiveAndEnabled)
        {
            __code.OnUpdate();
        }

    }

    //--------------------------------------------------------------------------
    //  UI METHODS
    //--------------------------------------------------------------------------
    public void Reset(ResetUIParams parameters)
    {
        // Sync loading is hidden only when its GameObject is active. The transition and
        // notification popup panels are not reset by this method.
        if(this.__syncLoading.gameObject.activeSelf)
            __syncLoading.Hide();
        this.__home.Reset();
        // Home is reset first and then given the challenge code state, so its own Reset cannot
        // clear the state set here.
        this.__home.SetCodeState(parameters.hasChallengeCodeData, parameters.challengeCodeLabel);

        this.__code.Reset();
        this.__selection.Reset();
        this.__intro.Reset();
        this.__tools.Reset();
        this.__countdown.Reset();
        this.__toolTips.Reset();
        this.__objective.Reset();
        this.__hud.Reset();
        this.__position.Reset();
        this.__stat.Reset();
        this.__flow.Reset();
        this.__macro.Reset();
        this.__results.Reset();
        this.__save.Reset();
        this.__leaderboard.Reset();
        // Challenge is the only panel reset with an argument, false.
        this.__challenge.Reset(false);
        this.__timelineIcons.Reset();
        this.__graphPriceLineUI.Reset();
        this.__timelineEventLineUI.Reset();

        // Finally switches leverage off on both the flow and macro overlays.
        RemoveLeverageFromOverlays();
    }

    /// <summary>
    /// Optionally blocks UI input, then starts the press effect from a short timer. Neither this
    /// method nor the animation turns interaction back on.
    /// </summary>
    public void PunchScaleButton(GameObject button, bool disableUIInteraction = true, bool instant = false, bool quick = false)
    {
        if(disableUIInteraction)
            InputHandler.SetAllowUIInteraction(false);
        // MoveTo with only a time and no target position acts as a timer: the punch animation
        // starts from its oncomplete callback about 0.01 after this call.
        iTween.MoveTo(button, iTween.Hash(
            "time", 0.01f,
            "oncomplete", (System.Action<object>)((newVal) => { this.PunchScaleButtonAnim(button, instant, quick); })
        ));
    }

    public void SceneTransition(bool transitionIn = true, bool instant = false)
    {
        this.__transition.Show(transitionIn, instant, false);
    }

    public void ShowSync()
    {
        this.__syncLoading.Show();
    }

    public void ShowNotificationPopup(NotificationUIConfig config)
    {
        // Setup runs before Show so the popup displays the new config; it is shown with no delay.
        this.__notificationPopup.Setup(config);
        this.__notificationPopup.Show(false, 0f);
    }

    public void ShowHome(bool instant = false, bool delay = true)
    {
        this.__home.Show(instant, delay);
    }

    public void UpdateHUD(HUDUpdateUIParameters parameters)
    {
        this.__hud.UpdateHUD(parameters);
    }

    public void UpdateHUDCashDisplay(string displayText)
    {
        this.__hud.UpdateCashDisplay(displayText);
    }

    public void UpdateHUDPlayerHistoricCash(string displayText)
    {
        this.__hud.UpdatePlayerHistoryCashDisplay(displayText);
    }

    public void ShowLeverageAppliedFeedback(float amount)
    {
        this.__hud.ShowLeverageFeedback(amount, 0f);
    }

    public void RemoveLeverageFromOverlays()
    {
        this.__flow.SwitchLeverageOff();
        this.__macro.SwitchLeverageOff();
    }

    public void End30DayPeriod()
    {
        this.__hud.End30DayPeriod();
    }

    public void MarketOpen()
    {
        this.HideCountdown();
    }

    public void StartMarketCloseDays(int days)
    {
        this.__hud.ShowLastDaysFeedback(days, 0f);
        // The last-days feedback is shown with 0, while the days text is coloured red with
        // BUTTON_PRESS_ACTION_DELAY (0.3) passed.
        this.__hud.ColourDaysText(HudColourType.RED, BUTTON_PRESS_ACTION_DELAY);
    }

    public void ShowOpenCountdown(float delay)
    {
        // One countdown panel serves both phases. Setup with open or close selects the mode before
        // Show, and only the open countdown takes a caller delay.
        this.__countdown.Setup("open");
        this.__countdown.Show(false, delay);
    }

    public void ShowCloseCountdown()
    {
        this.__countdown.Setup("close");
        this.__countdown.Show(false, 0f);
    }

    public void HideCountdown()
    {
        this.__countdown.Hide();
    }

    public void UpdateCountdownDays(string time)
    {
        this.__countdown.UpdateCountdownDays(time);
    }

    public void OpenPosition(PositionOpenedUIParameters parameters)
    {
        this.__position.OpenPosition(parameters);
    }

    /// <summary>
    /// Closing updates the position panel and also shows profit or loss feedback on the HUD from
    /// the same parameters.
    /// </summary>
    public void ClosePosition(PositionClosedUIParameters parameters)
    {
        this.__position.ClosePosition(parameters);
        this.__hud.ShowProfitLossFeedback(parameters);
    }

    public void UpdateProfitDisplay(PositionUpdateUIParameters parameters)
    {
        this.__position.UpdateProfitDisplay(parameters);
    }

    public void UpdatePositionBonus(int count, float profit)
    {
        this.__position.UpdateBonus(count, profit);
    }

    public void PositionValueChanged(GameObject amountObj)
    {
        this.__position.PositionValueChanged(amountObj, -1);
    }

    public void AddOptionsToPositionDropdown(int total, List<string> dropDoptions)
    {
        this.__position.AddOptionsToDropdown(total, dropDoptions);
    }

    public void ApplyLeverageToActivePosition(float leverage)
    {
        this.__position.ApplyLeverageToActivePosition(leverage);
    }

    public void RemoveLeverage()
    {
        this.__position.RemoveLeverage();
    }

    public void AddTimelineIcon(SupplyDemandBlock eventBlock)
    {
        // The icon width is the stat panel's background width for the block's GameObject, passed
        // on to the timeline icons.
        float width = this.__stat.GetBackgroundWidth(eventBlock.gameObject);
        this.__timelineIcons.AddIcon(eventBlock, width);
    }

    public void MoveTimelineIcon(GameObject target)
    {
        this.__timelineIcons.MoveIcon(target);
    }

    public void RemoveTimelineIcon(SupplyDemandBlock eventBlock)
    {
        this.__timelineIcons.RemoveIcon(eventBlock);
        // If the stat panel is active and enabled when an icon is removed, three things happen.
        // The panel is hidden at once through Hidden, HUD and position return after 0.4 via
        // HideKeyFactorEventUI, and the volatility readout is coloured red.
        if (this.__stat.isActiveAndEnabled)
        {
            Debug.Log ("<color=red>SS INSTANT HIDING STATS!!!</color>");
            Debug.Log ("<color=red>SS INSTANT HIDING STATS!!!</color>");
            Debug.Log ("<color=red>SS INSTANT HIDING STATS!!!</color>");
            Debug.Log ("<color=red>SS INSTANT HIDING STATS!!!</color>");
            Debug.Log ("<color=red>SS INSTANT HIDING STATS!!!</color>");
            this.__stat.Hidden();
            this.HideKeyFactorEventUI();
            this.__hud.ColourVolToRed();
        }
    }

    public void FocusTimelineIcon(SupplyDemandBlock eventBlock)
    {
        this.__timelineIcons.FocusIcon(eventBlock);
    }

    public void UnFocusTimelineIcon(SupplyDemandBlock eventBlock)
    {
        this.__timelineIcons.UnFocusIcon(eventBlock);
    }

    /// <summary>
    /// Shows the stat panel and moves the HUD and position panels aside.
    /// </summary>
    public void ShowKeyFactorEventUI(KeyFactorEventUIParameters parameters)
    {
        this.__stat.Show(parameters);
        this.__hud.HideForEvent();
        this.__position.HideForEvent();
    }

    /// <summary>
    /// Only restores HUD and position after 0.4; it does not hide the stat panel, which
    /// RemoveTimelineIcon does separately through Hidden.
    /// </summary>
    public void HideKeyFactorEventUI()
    {
        this.__hud.ShowAfterEvent(0.4f);
        this.__position.ShowAfterEvent(0.4f);
    }

    public void ShowFlowEventUI(MacroFlowUIParameters parameters)
    {
        this.__hud.HideForEvent();
        this.__position.HideForEvent();

        // Any delayTime the caller set is replaced with 0.6 before the flow overlay is shown.
        parameters.delayTime = 0.6f;
        this.__flow.Show(parameters);
    }

    public void HideFlowEventUI()
    {
        // HUD and position return after 1.4, later than the 0.4 used after key factor events,
        // while the flow overlay's Hide is called now.
        this.__hud.ShowAfterEvent(1.4f);
        this.__position.ShowAfterEvent(1.4f);
        this.__flow.Hide();
    }

    public void ShowMacroEventUI(MacroFlowUIParameters parameters)
    {
        this.__hud.HideForEvent();
        this.__position.HideForEvent();

        // Same sequence as the flow overlay, applied to the macro panel.
        parameters.delayTime = 0.6f;
        this.__macro.Show(parameters);
    }

    public void HideMacroEventUI()
    {
        this.__hud.ShowAfterEvent(1.4f);
        this.__position.ShowAfterEvent(1.4f);
        this.__macro.Hide();
    }

    /// <summary>
    /// Same effect as HideKeyFactorEventUI: HUD and position return after 0.4.
    /// </summary>
    public void HideEventOverlay()
    {
        this.__hud.ShowAfterEvent(0.4f);
        this.__position.ShowAfterEvent(0.4f);
    }

    public void TutorialComplete()
    {
        // Only the macro overlay gets its leverage tooltip set active; flow is untouched.
        this.__macro.SetleverageTooltipActive();
    }

    public void ShowObjectivePopup(ObjectiveUIParameters parameters)
    {
        this.__objective.Setup(parameters);
        // The objective is set up now but shown only when a 1.3 tween on this controller's
        // GameObject completes, used as a timer. HUD, position and icons start hiding immediately,
        // the icons with 0.3 passed.
        iTween.MoveTo(this.gameObject, iTween.Hash(
            "time", 1.3f,
            "oncomplete", (System.Action<object>)((newVal) => {
                this.__objective.Show(false, 0f);
            })
        ));

        const bool INSTANT = false;
        this.__hud.HideForObjective(INSTANT);
        this.__position.HideForObjective(INSTANT);
        this.__timelineIcons.HideAllIcons(BUTTON_PRESS_ACTION_DELAY);
    }

    public void HideObjectivePopup()
    {
        const bool INSTANT = false;
        // Reverses ShowObjectivePopup with no timer: the objective hides, and HUD, position and
        // all timeline icons come back.
        this.__objective.Hide(INSTANT);
        this.__hud.ShowAfterObjective(INSTANT);
        this.__position.ShowAfterObjective(INSTANT);
        this.__timelineIcons.ShowAllIcons();
    }

    public void StartHighVolPeriod()
    {
        this.__hud.ShowFeedback(FeedbackMessageType.HIGH_VOL_START, 0f);
        this.__hud.ColourVolToRed();
    }

    public void EndHighVolPeriod()
    {
    }

    public void MarketHasClosed(ResultParameters resultsParameters)
    {
        // Market close hides HUD and position with true passed and shows results set up with 0.6.
        // It also switches the countdown to its closed state and removes every timeline icon
        // rather than hiding them.
        this.__hud.HideForEvent( true );
        this.__position.HideForEvent( true );
        this.__results.Setup(resultsParameters, 0.6f);
        this.__results.Show(false);
        this.__countdown.ShowClosed();
        this.__timelineIcons.RemoveAllIcons();
    }

    public void LeaderboardServerDataReady(LeaderboardServerData leaderboardServerData)
    {
        this.__results.LeaderboardServerDataReady (leaderboardServerData);
    }

    public void SetupChallengeScreen(ShareParameters parameters)
    {
        this.__challenge.Setup(parameters);
    }

    public void HideResultsScreen()
    {
        this.__results.Hide();
    }

    public void ShowFormValidationError(FormErrorUIParameters parameters)
    {
        this.__save.ShowWarning(parameters);
        // A validation error also plays the challenge loss sound through the AudioController
        // singleton.
        AudioController.instance.PlayAudio (SoundAudio.CHALLENGE_LOSS);
    }

    public void SetLeaderboardUI(LeaderboardServerData leaderboardServerData)
    {
        this.__leaderboard.Setup(leaderboardServerData);
    }

    public void ShowSaveUI(PlayerSaveData localSaveData)
    {
        this.__save.Setup(localSaveData);
        // Shown after setup with a 0.2 delay argument.
        this.__save.Show(false, 0.2f);
    }

    public void ShowLeaderboardUI()
    {
        // Save hides and the leaderboard shows in this call. The leaderboard music is started from
        // a zero-time tween's oncomplete callback, not called directly here.
        this.__save.Hide(false,0f);

        this.__leaderboard.Show();
        const float DELAY_FOR_HIDE_SAVE_UI = 0.0f;
        iTween.MoveTo(this.gameObject, iTween.Hash(
            "time", DELAY_FOR_HIDE_SAVE_UI,
            "oncomplete", (System.Action<object>)((newVal) => {
                AudioController.instance.PlayAudio (MusicAudio.LEADERBOARD);
            })
        ));
    }

    public void ShowChallengePanel()
    {
        this.__challenge.Show(false, 0f);
    }

    /// <summary>
    /// Each tutorial breakpoint case picks the tooltip delay and shows or hides the HUD and
    /// position pieces it points at. Those pieces are passed the tooltip delay plus 0.5.
    /// </summary>
    public void ShowTutorialTooltip(TooltipUIParams parameters)
    {
        this.__toolTips.Setup(parameters);
        
        float delayTime = 0f;
        
        // For example, OPEN_POSITION sets delay 0.5, hides the HUD and shows the position buttons
        // with 1.0, while HUD uses delay 0 and shows the HUD with 0.5. A type with no case keeps
        // delay 0 and changes no panels.
        switch (parameters.breakpointType)
        {
            case TutorialBreakpointType.HUD:
                Debug.Log ("SS\tTUTORIAL\tBREAK - HUD");
                const float DELAY_BEFORE_HUD_BREAKPOINT_TIP = 0f;
                delayTime = DELAY_BEFORE_HUD_BREAKPOINT_TIP;
                
                this.__hud.TutorialShow(delayTime + 0.5f);
                break;
            
            case TutorialBreakpointType.OPEN_POSITION:
                Debug.Log ("SS\tTUTORIAL\tBREAK - OPEN POSITION");
                const float DELAY_BEFORE_POSITION_BREAKPOINT_TIP = 0.5f;
                delayTime = DELAY_BEFORE_POSITION_BREAKPOINT_TIP;
                
                this.__hud.TutorialHide();
                this.__position.TutorialSetup();
                this.__position.TutorialShowPositionButtons(delayTime + 0.5f);
                break;
            
            case TutorialBreakpointType.PROFIT:
                Debug.Log ("SS\tTUTORIAL\tBREAK - PROFIT");
                const float DELAY_BEFORE_PROFIT_BREAKPOINT_TIP = 0.5f;
                delayTime = DELAY_BEFORE_PROFIT_BREAKPOINT_TIP;
                
                this.__position.TutorialHidePositionButtons();
                this.__position.TutorialShowProfit(delayTime + 0.5f);
                break;
            
            case TutorialBreakpointType.BONUS:
                Debug.Log ("SS\tTUTORIAL\tBREAK - BONUS");
                const float DELAY_BEFORE_BONUS_BREAKPOINT_TIP = 0.5f;
                delayTime = DELAY_BEFORE_BONUS_BREAKPOINT_TIP;
                
                this.__position.TutorialHideProfit();
                this.__position.TutorialShowBonus(delayTime +0.5f);
                break;
            
            case TutorialBreakpointType.ClOSE_POSITION:
                Debug.Log ("SS\tTUTORIAL\tBREAK - CLOSE POSITION");
                const float DELAY_BEFORE_CLOSE_POSITION_BREAKPOINT_TIP = 0.5f;
                delayTime = DELAY_BEFORE_CLOSE_POSITION_BREAKPOINT_TIP;
                
                this.__position.TutorialHideBonus();
                // Brings the HUD back with 0 and true passed, then shows the position buttons
                // again with 1.0.
                this.__hud.ShowAfterEvent (0f, true);
                this.__position.TutorialShowPositionButtons(delayTime + 0.5f);
                break;
            
            case TutorialBreakpointType.TRADE_VALUE:
                Debug.Log ("TA\tTUTORIAL\tBREAK -TRADE VALUE");
                const float DELAY_BEFORE_TRADE_VALUE_BREAKPOINT_TIP = 0.5f;
                delayTime = DELAY_BEFORE_TRADE_VALUE_BREAKPOINT_TIP;

                this.__hud.ShowAfterEvent (0f, true);
                this.__position.TutorialShowValue(delayTime + 0.5f);
                break;
            
            // Hides the HUD, then swaps the trade value readout for the volatility readout.
            case TutorialBreakpointType.VOL_READOUT:
                Debug.Log ("SS\tTUTORIAL\tBREAK - VOL READOUT");
                this.__hud.TutorialHide();
                const float DELAY_BEFORE_VOL_READOUT_BREAKPOINT_TIP = 0.5f;
                delayTime = DELAY_BEFORE_VOL_READOUT_BREAKPOINT_TIP;
                
                this.__position.TutorialHideValue();
                this.__hud.TutorialShowVolatility(delayTime + 0.5f);
                break;
            
            // Only sets a zero delay; no HUD or position pieces change.
            case TutorialBreakpointType.INSIGHT:
                Debug.Log ("SS\tTUTORIAL\tBREAK - INSIGHT");
                const float DELAY_BEFORE_INSIGHT_BREAKPOINT_TIP = 0f;
                delayTime = DELAY_BEFORE_INSIGHT_BREAKPOINT_TIP;
                break;
        }

        // The tooltip is shown with delayTime, and SetMoveRate gets zero for its first two
        // arguments plus the same delay.
        this.__toolTips.Show(false, delayTime);

        GameController.instance.SetMoveRate(0f, 0f, delayTime);
    }

    public void HideTutorialTooltip()
    {
        this.__toolTips.Hide(false);
    }

    public void ShowExtraValueTooltip()
    {
        // Blocks input on the position canvas and hides timeline icons with 0 passed;
        // HideExtraValueTooltip undoes both.
        this.__position.DisableCanvasInteraction();
        this.__timelineIcons.HideAllIcons(0f);
    }

    public void HideExtraValueTooltip()
    {
        this.__position.EnableCanvasInteraction();
        this.__timelineIcons.ShowAllIcons();
    }

    //--------------------------------------------------------------------------
    //  INTERNAL METHODS
    //--------------------------------------------------------------------------
    private void SetupUICamera()
    {
        // Finds the camera by the GameObject name UI Camera, and parses
        // Config.BACKGROUND_DARKGREY_HEX into __gameBGColour.
        __UICamera = GameObject.Find("UI Camera").GetComponent<Camera>();
        ColorUtility.TryParseHtmlString(Config.BACKGROUND_DARKGREY_HEX, out this.__gameBGColour);
    }

    /// <summary>
    /// Runs from PunchScaleButton's timer callback. Stopping the button's tweens and resetting its
    /// scale first lets repeated presses restart the effect from scale one instead of stacking.
    /// </summary>
    private void PunchScaleButtonAnim(GameObject button, bool instant = false, bool quick = false)
    {
        //Stop the scale anim (not the pressed anim) from playing
        iTween.Stop(button);

        //Reset the scale back if it was already applied
        button.transform.localScale = Vector3.one;

        //Available scale effect speeds
        float effectPlayTime = 1f;

        // When both flags are set, quick wins because it is checked last: the effect plays for
        // 0.5, not 0.
        if(instant)
            effectPlayTime = 0f;

        if(quick)
            effectPlayTime = 0.5f;

        // Punches x and y by -0.5 so the button briefly shrinks. On completion the scale is forced
        // back to one so it always ends at rest.
        iTween.PunchScale(button, iTween.Hash(
            "name", "PunchPress",
            "amount", new Vector3(-0.5f, -0.5f, 0f),
            "time", effectPlayTime,
            "delay", 0f,
            "oncomplete", (System.Action<object>)((newVal) => { button.transform.localScale = Vector3.one; })
        ));
    }
}
