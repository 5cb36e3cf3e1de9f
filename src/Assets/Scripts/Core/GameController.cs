/*
 * Runs the game scene. Awake registers the static instance, creates the camera, starts a JSON data
 * sync and subscribes through EventHandler to a set of named notifications, most of which match
 * method names below. The managers are built, wired, initialised and reset only when the version
 * sync first completes, even if it failed and the game starts offline, and the app then moves to
 * HOME. After that, each frame drives every manager's OnGameUpdate, and each fixed step passes the
 * shared _moveRate to each manager's OnMoveUpdate. iTween tweens set _moveRate: it drops to zero
 * to pause during popups and events, and it creeps up point by point while at normal speed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using PA.ParticleField.Samples;


public sealed class GameController : SceneControllerBase
{

	// PUBLIC VARS
	public static GameController instance;


	// GETTER/SETTERS
	public GameSceneState previousState
	{
		get { return __previousState; }
	}
	public GameSceneState currentState
	{
		get { return __currentState; }
	}
	/// <summary>
	/// Reset reads this to decide whether to replot or to repost a commodity selection.
	/// PlotTimeline throws while it is null.
	/// </summary>
	public Commodity activeCommodity
	{
		get { return __activeCommodity; }
		set { __activeCommodity = value; }
	}
	/// <summary>
	/// Delegates to _gameDataManager, so it can only be read after Awake has found that component.
	/// </summary>
	public SettingsManager settingsManager
	{
		get { return _gameDataManager.settingsManager;}
	}


	// PRIVATE VARS
	private GameSceneState __previousState;
	private GameSceneState __currentState;

	private iTween _moveTween;

	private GameDataManager _gameDataManager;
	private IntroManager _introManager;
	private GraphManager _graphManager;
	private TimelineEventManager _timelineEventManager;
	private OverlayEventManager _overlayEventManager;
	private PositionManager _positionManager;
	private HUDManager _HUDManager;
	private PopupManager _popupManager;
	private ResultsManager _resultsManager;
	private TimelineZoneManager _timelineZoneManager;
	private TutorialManager _tutorialManager;
	private TrackingManager _trackingManager;
    private TimelinePlotter _plotter;

    /// <summary>
    /// Reset restores _normalMoveRate to this start value at the beginning of each game.
    /// </summary>
    private float _startMoveRate = 1f;
	/// <summary>
	/// UpdateMoveRate adds this to both rates once per point. From 1.0 it takes about 500 points to
	/// reach the 1.3 cap, because 0.3 / 0.0006 = 500.
	/// </summary>
	private float _increaseMoveRatePerPoint  = 0.0006f;
	private float _normalMoveRate = 1f;

	/// <summary>
	/// The current speed passed to every OnMoveUpdate. At exactly zero, OnFixedUpdate skips
	/// movement altogether, which is how the timeline pauses.
	/// </summary>
	private float _moveRate;

	private float _maxMoveRate = 1.3f;

	private Commodity __activeCommodity;

	/// <summary>
	/// Set when the version sync fails and cleared after a successful sync. It is also cleared by
	/// whichever results callback triggers the CMS resync first.
	/// </summary>
	private bool _noConnectionOnStartup;

	/// <summary>
	/// Holds the running DoBulletTime coroutine so that SetMoveRate can cancel its pending
	/// speed-up.
	/// </summary>
	private Coroutine _bulletTimeCoroutine;

	/// <summary>
	/// The event block that is clicked or focused. The continue and hide handlers unfocus it, and
	/// UnFocusTimelineZone sets it back to null.
	/// </summary>
	private SupplyDemandBlock _focusedEventBlock;

    private float testies;
    private float diff;
	private float test;


	/// <summary>
	/// The manager fields stay null until VersionDataSyncComplete runs CreateManagers. Handlers
	/// that use them can only work after the sync finishes.
	/// </summary>
	protected override void Awake()
	{
		Console.LogClass("GameController");

		instance = this;

		__camera = new GameCamera("Game Camera");
		__appState = AppState.GAME;
		base.Awake();

		// Requires a scene object named exactly GameDataManager. GetComponent is called on the
		// result of Find without a null check.
		_gameDataManager = GameObject.Find("GameDataManager").GetComponent<GameDataManager>();

		_gameDataManager.SyncJSON();

		UIController.instance.ShowSync();

		// These observers are registered before any manager exists. The sync result arrives
		// through the first two notifications.
		EventHandler.AddObserver (this, "VersionDataSyncComplete");
		EventHandler.AddObserver (this, "VersionDataSyncError");
		EventHandler.AddObserver (this, "ShowNotificationPopup");
		EventHandler.AddObserver (this, "SelectCommodity");
		EventHandler.AddObserver (this, "MarketOpen");
		EventHandler.AddObserver (this, "EventBlockClick");
		EventHandler.AddObserver (this, "FlowContinuePress");
		EventHandler.AddObserver (this, "MacroContinuePress");
		EventHandler.AddObserver (this, "StatContinuePress");
		EventHandler.AddObserver (this, "SwitchToggleState");
		EventHandler.AddObserver (this, "HideStatUI");
		EventHandler.AddObserver (this, "AddTimelineZone");
		EventHandler.AddObserver (this, "TimelineZoneTouchedCentre");
		EventHandler.AddObserver (this, "TimelineZoneReachedCentre");
		EventHandler.AddObserver (this, "TimelineZoneCrossedCentre");
		EventHandler.AddObserver (this, "RemoveTimelineZone");
		EventHandler.AddObserver (this, "FocusTimelineZone");
		EventHandler.AddObserver (this, "UnFocusTimelineZone");
		EventHandler.AddObserver (this, "StartSupplyDemandPeriod");
		EventHandler.AddObserver (this, "EndSupplyDemandPeriod");
		EventHandler.AddObserver (this, "StartHighVolPeriod");
		EventHandler.AddObserver (this, "EndHighVolPeriod");
		EventHandler.AddObserver (this, "StartFlowPeriod");
		EventHandler.AddObserver (this, "EndFlowPeriod");
		EventHandler.AddObserver (this, "StartMacroPeriod");
		EventHandler.AddObserver (this, "EndMacroPeriod");
		EventHandler.AddObserver (this, "StartOpeningPeriod");
		EventHandler.AddObserver (this, "EndOpeningPeriod");
		EventHandler.AddObserver (this, "StartEndPeriod");
		EventHandler.AddObserver (this, "TimelineLineEvent");
		EventHandler.AddObserver (this, "ObjectiveContinePress");
		EventHandler.AddObserver (this, "ChangePositionValue");
		EventHandler.AddObserver (this, "LeverageApplied");
		EventHandler.AddObserver (this, "ShowCloseCountdown");
		EventHandler.AddObserver (this, "LeaderboardDataLoaded");
		EventHandler.AddObserver (this, "ReplaceLeaderboardDataLoaded");
		EventHandler.AddObserver (this, "ResultsScreenShowing");
		EventHandler.AddObserver (this, "ResultsContinuePress");
		EventHandler.AddObserver (this, "Replay");
		EventHandler.AddObserver (this, "TutorialSetPoints");
	}


	protected override void Start()
	{
		base.Start();
	}


	protected override void OnEnable()
	{
		base.OnEnable();
	}

		
	protected override void EnterScene()
	{
		Console.LogMethod("GameController EnterScene\t");
	}


	protected override void StartScene()
	{
		Console.LogMethod("GameController StartScene\t");
	}


	public override void OnAppUpdate()
	{
	}


	/// <summary>
	/// base.OnUpdate runs first, then the per-frame work of the managers.
	/// </summary>
	public override void OnUpdate()
	{
		base.OnUpdate();

		OnGameUpdate();
	}


	/// <summary>
	/// Float comparison with zero: any nonzero rate, even a tiny rate partway through a tween,
	/// still moves the timeline.
	/// </summary>
	public override void OnFixedUpdate()
	{
		if (_moveRate != 0)
		{
			OnMoveUpdate();
		}
	}
		

	/// <summary>
	/// Cancels any pending bullet-time speed-up and any earlier "moveRate" tween, so only one tween
	/// writes _moveRate at a time. It then eases from the current value to the target with
	/// easeOutQuad. For example, SetMoveRate(0, 1f, 0f) at a rate of 1.0 eases down to 0 over one
	/// second.
	/// </summary>
	public void SetMoveRate(float targetMoveRate, float time = 1f, float delay = 0f)
	{
		if (_bulletTimeCoroutine != null)
		{
			StopCoroutine(_bulletTimeCoroutine);
			_bulletTimeCoroutine = null;
		}
		iTween.StopByName (gameObject, "moveRate");

		iTween.ValueTo(gameObject, iTween.Hash("name", "moveRate", "from", _moveRate, 
			"to", targetMoveRate, 
			"time", time, 
			"easeType", iTween.EaseType.easeOutQuad, 
			"delay", delay,
			"onupdate", (System.Action<object>)((newMoveRate) =>
				{
					_moveRate = (float)newMoveRate;
					
				})
			));
	}
	/// <summary>
	/// Uses the current _normalMoveRate, which may have grown since the start through
	/// UpdateMoveRate.
	/// </summary>
	public void SetNormalMoveRate(float time = 1f, float delay = 0f)
	{
		SetMoveRate (_normalMoveRate, time, delay);
	}


	/// <summary>
	/// StartCoroutine runs DoBulletTime up to its first yield before the handle is stored. Inside
	/// that run, SetMoveRate still sees the previous handle and stops it. A second BulletTime
	/// therefore cancels the first.
	/// </summary>
	public void BulletTime(float targetMoveRate, float slowdownTime = 1f, float delay = 1f, float speedUpTime = 1f)
	{
		_bulletTimeCoroutine = StartCoroutine(DoBulletTime(targetMoveRate, slowdownTime, delay, speedUpTime));
	}

	/// <summary>
	/// BulletTime(0f, 0f, 1.6f, 1.5f) traces as: the rate snaps to 0 over zero time, holds for 1.6
	/// seconds, then eases back to normal over 1.5 seconds.
	/// </summary>
	public IEnumerator DoBulletTime(float targetMoveRate, float slowdownTime = 1f, float delay = 1f, float speedUpTime = 1f){
		SetMoveRate(targetMoveRate, slowdownTime, 0f);
		yield return new WaitForSeconds(delay);
		// Cleared before SetMoveRate is called, so that SetMoveRate does not try to stop the
		// coroutine that is calling it.
		_bulletTimeCoroutine = null;
		SetMoveRate(_normalMoveRate, speedUpTime, 0f);
	}
		

	/// <summary>
	/// Grows only while the rate is exactly at normal, so no increase happens during a pause or a
	/// tween. Both rates are raised together so they stay equal for the next check.
	/// </summary>
	void UpdateMoveRate()
	{
		if (_moveRate == _normalMoveRate && _moveRate < _maxMoveRate)
		{
			_moveRate = _moveRate + _increaseMoveRatePerPoint;
			_normalMoveRate = _normalMoveRate + _increaseMoveRatePerPoint;
		}
	}

		
	public void OnPositionOpened(PositionType type)
	{
		_graphManager.OnPositionOpened(type);
	}


	/// <summary>
	/// Case trace: a high loss gives 2.4 seconds at rate 0. A power trade gives 4 seconds at rate
	/// 0. Any other close sets moveRate to _normalMoveRate, so no bullet time runs.
	/// </summary>
	public void OnPositionClosed(PositionClosedUIParameters parameters)
	{
		float feedbackTime = Config.ALWAYS_SHOW_BIG_FEEDBACK || parameters.hasHighLoss ? 2.4f : 1.1f;
		float moveRate = Config.ALWAYS_SHOW_BIG_FEEDBACK || parameters.hasHighLoss ? 0f : 0.3f;

        // Overrides the ALWAYS_SHOW_BIG_FEEDBACK choice of rate 0. Without a high loss, only a
        // power trade still slows the timeline.
        if (!parameters.hasHighLoss){moveRate = _normalMoveRate;}

        if (parameters.isPowerTrade){
            feedbackTime = 4f;
            moveRate = 0f;
            // Zero profit takes the final branch and plays the profit sound.
            AudioController.instance.PlayAudio(SoundAudio.BONUS_MODE);
        }
        else if (parameters.profit < 0){AudioController.instance.PlayAudio(SoundAudio.SELL_LOSS_BIG);}
        else {AudioController.instance.PlayAudio(SoundAudio.SELL_PROFIT_BIG);}
        
        
    
		_graphManager.OnPositionClosed();
        // A high-loss close of -50 runs BulletTime(0, 0, 2.4, 1.5). A close with zero profit never
        // slows the timeline.
        if (parameters.profit != 0 && moveRate != _normalMoveRate){
		  BulletTime(moveRate, 0f, feedbackTime, 1.5f);
        }
		UIController.instance.ClosePosition(parameters);
	}


	/// <summary>
	/// UpdateMoveRate runs first, so the speed increase applies from this point on. The tutorial,
	/// value-tip and tracking checks use the real point index, while the event and data managers
	/// use pointIndex.
	/// </summary>
	public void OnNextPoint(TimelinePlotPoint point)
	{
		int pointIndex = _graphManager.GetPointIndex();
		int realPointIndex = _graphManager.GetRealPointIndex();

		float price = _graphManager.GetPrice(); 

		UpdateMoveRate();

		// With forceResultsQuickly set, reaching pointIndex 75 ends the market at once through the
		// same MARKET_CLOSE path as the timeline.
		if ( pointIndex == 75 && AppController.instance.forceResultsQuickly )
		{
			TimelineLineEvent result = new TimelineLineEvent();
			result.type = LineEventType.MARKET_CLOSE;
			TimelineLineEvent(result);
		}

		if (point.isNewDay)
		{
			// The HUD is updated only on a new day, and always with the UP direction.
			_HUDManager.OnNextPoint(price, PriceDirectionType.UP, _graphManager.GetDaysRemaining(), _graphManager.GetVolatility(), _graphManager.HighVolActive());

			_positionManager.OnDayUpdate();
		}

		_timelineEventManager.OnNextPoint(pointIndex);
		_gameDataManager.OnNextPoint(pointIndex, _positionManager.GetCash());


		if (_graphManager.closeCountdownActive)
		{
			string daysLeft = _graphManager.PointsToTimeLeft();
			UIController.instance.UpdateCountdownDays(daysLeft);
		}

		if (_tutorialManager.tutorialActive)
		{
			CheckTutorialPoints(realPointIndex);
		}

		// The value tip is only considered while the player has made no trade-value changes.
		if (_tutorialManager.valueTipActive && AppDataHandler.totalValueChanges == 0)
		{
			CheckValueTip(realPointIndex);
		}

		if (_trackingManager.trackingActive)
		{
			CheckTrackingPoints(realPointIndex);
		}
	}


	/// <summary>
	/// Each index is tested separately. If two Config indices were equal, both breakpoints would
	/// post for the same point.
	/// </summary>
	void CheckTutorialPoints(int realPointIndex)
	{
		if (realPointIndex == Config.TUTORIAL_HUD_INDEX)
		{
			EventHandler.PostNotification("TutorialBreakPoint", TutorialBreakpointType.HUD, true);
		}
		if (realPointIndex == Config.TUTORIAL_OPEN_INDEX)
		{
			EventHandler.PostNotification("TutorialBreakPoint", TutorialBreakpointType.OPEN_POSITION, true);
		}
		if (realPointIndex == Config.TUTORIAL_PROFIT_INDEX)
		{
			EventHandler.PostNotification("TutorialBreakPoint", TutorialBreakpointType.PROFIT, true);
		}
		if (realPointIndex == Config.TUTORIAL_BONUS_INDEX)
		{
			EventHandler.PostNotification("TutorialBreakPoint", TutorialBreakpointType.BONUS, true);
		}
		if (realPointIndex == Config.TUTORIAL_CLOSE_INDEX)
		{
			EventHandler.PostNotification("TutorialBreakPoint", TutorialBreakpointType.ClOSE_POSITION, true);
		}
		if (realPointIndex == Config.TUTORIAL_VOL_INDEX)
		{
			EventHandler.PostNotification("TutorialBreakPoint", TutorialBreakpointType.VOL_READOUT, true);
		}
		if (realPointIndex == Config.TUTORIAL_VALUE_INDEX)
		{
			EventHandler.PostNotification("TutorialBreakPoint", TutorialBreakpointType.TRADE_VALUE, true);
		}
	}


	/// <summary>
	/// All four conditions must hold. The value tip stays out of paused or slowed stretches,
	/// because then _moveRate differs from normal. The trigger is reset before posting, so one
	/// trigger yields one tip.
	/// </summary>
	void CheckValueTip(int realPointIndex)
	{
		if ( 
			_graphManager.HasValueTipTrigger(realPointIndex) && 
			_positionManager.AmountsAreVisible() && 
			_graphManager.IsNormalBlock(realPointIndex) && 
			_moveRate == _normalMoveRate)
		{
			_graphManager.ResetValueTipTrigger();
			EventHandler.PostNotification("TutorialValueTip", null, true);
		}
	}


	/// <summary>
	/// Fires when the real index equals 180 days' worth of points. If POINTS_PER_DAY were 10, that
	/// would be point 1800.
	/// </summary>
	void CheckTrackingPoints (int realPointIndex)
	{
		if (realPointIndex == Config.POINTS_PER_DAY * 180)
		{
			AnalyticsHandler.GameMid();
		}
	}


	/// <summary>
	/// When called from VersionDataSyncError with fromError true, _noConnectionOnStartup stays set.
	/// Full setup runs only in INITIAL_SYNC. Managers must exist before they are initialised, and
	/// Reset needs both. Later syncs only refresh CMS settings.
	/// </summary>
	private void VersionDataSyncComplete(bool fromError = false)
	{
		if (!fromError) {_noConnectionOnStartup = false;}  

		if (AppController.instance.currentAppState == AppState.INITIAL_SYNC)
		{
			SetCoreConfig();
			CreateManagers();
			InitManagers();
			SetupHandlers();
			Reset();

			AppController.instance.ChangeAppState(AppState.HOME);
		}
		else
		{
			_gameDataManager.updateCMSSetting();
		}

		Config.SetServerConfig();
	}

	/// <summary>
	/// Treats a failed sync as a completed one, so the game still starts with the flag marking the
	/// missing connection.
	/// </summary>
	private void VersionDataSyncError()
	{	

		Debug.Log("VERSION SYNC ERROR - Probably offline");
		_noConnectionOnStartup = true;
		VersionDataSyncComplete(true);
	}

	private void ShowNotificationPopup(NotificationUIConfig config)
	{
		UIController.instance.ShowNotificationPopup(config);
	}
		

	/// <summary>
	/// PlotTimeline throws unless activeCommodity is set by the time it runs.
	/// </summary>
	void SelectCommodity(CommodityType type)
	{
		_gameDataManager.SelectCommodity(type);
		_graphManager.SelectCommodity();
		PlotTimeline();
	}


	/// <summary>
	/// The normal rate starts ramping 0.4 seconds after the given delay, and the event line appears
	/// at delay + 0.8 seconds. The MoveTo tween below plays the game-loop music once its delay-long
	/// time has run.
	/// </summary>
	void MarketOpen(float delay)
	{
		AppController.instance.ChangeAppState(AppState.GAME);
		SetNormalMoveRate(1f, delay + 0.4f);

		_tutorialManager.MarketOpen();
		_overlayEventManager.MarketOpen();
		_HUDManager.MarketOpen(_gameDataManager.challengeActive);
		_graphManager.IntroPhase3(delay);
		_timelineEventManager.ShowEventLineAtStart(delay + 0.8f);

		UIController.instance.ShowOpenCountdown(delay);

		iTween.MoveTo(gameObject, iTween.Hash("time", delay, "oncomplete", (System.Action<object>)((newVal) => {
			AudioController.instance.PlayAudio(MusicAudio.GAME_LOOP);
		})));
	}


	/// <summary>
	/// Stores the clicked block so a later continue press can unfocus it, and eases the timeline to
	/// a stop over one second.
	/// </summary>
	public void EventBlockClick(TimelineEventConfig config)
	{
		_focusedEventBlock = config.targetBlock.gameObject.GetComponent<SupplyDemandBlock>();
		SetMoveRate(0, 1f, 0f);
		_overlayEventManager.ShowEvent(config);

		if (config.eventType == TimelineEventType.FLOW || config.eventType == TimelineEventType.MACRO)
		{
			AudioController.instance.PlayAudio(SoundAudio.FLOW_EVENT_FLY_IN);

			// A zero-time tween whose completion callback plays the second flow/macro sound.
			iTween.ScaleFrom(gameObject, iTween.Hash("time", 0f, "oncomplete", (System.Action<object>)((newMoveRate) => {
				AudioController.instance.PlayAudio(SoundAudio.TIMELINE_INSIGHT_ACTIVATED);
			})));
		}
		else 
		{
			AudioController.instance.PlayAudio(SoundAudio.TIMELINE_SYMBOL_LARGE);
		}

		if (config.increaseInsightViewedCount)
		{
			_gameDataManager.IncreaseInsightsCounter();
		}


	}


	/// <summary>
	/// Unfocuses the block saved by EventBlockClick or FocusTimelineZone. This handler does not
	/// change _moveRate itself.
	/// </summary>
	public void FlowContinuePress()
	{
		_overlayEventManager.FlowContinuePress();
		UnFocusTimelineZone(_focusedEventBlock);
		AudioController.instance.PlayAudio(SoundAudio.FLOW_EVENT_FLY_OUT);
	}


	public void MacroContinuePress()
	{
		_overlayEventManager.MacroContinuePress();
		UnFocusTimelineZone(_focusedEventBlock);
		AudioController.instance.PlayAudio(SoundAudio.FLOW_EVENT_FLY_OUT);
	}


	public void StatContinuePress()
	{
		UnFocusTimelineZone(_focusedEventBlock);
	}


	/// <summary>
	/// Macro leverage passes 3 and flow leverage passes 2 to SetLeverageState. The zone turns red
	/// for ON and grey for OFF, and any other state leaves its colour. For VIEW_TUTORIAL the
	/// meaning is inverted: OFF marks the tutorial as viewed.
	/// </summary>
	public void SwitchToggleState(ToggleEventData data)
	{
		if (data.id == ToggleIDS.LEVERAGE_MACRO) 
		{
			_positionManager.SetLeverageState(data.state, 3f);
			AudioController.instance.PlayAudio(UIAudio.UI_TRADE_VALUE_SELECT);

			if (data.state == ToggleState.ON)
			{
				_timelineZoneManager.ColourZoneRed(_timelineEventManager.macro);
			} else if (data.state == ToggleState.OFF)
			{
				_timelineZoneManager.ColourZoneGrey(_timelineEventManager.macro);
			}
		}

		if (data.id == ToggleIDS.LEVERAGE_FLOW) 
		{
			_positionManager.SetLeverageState(data.state, 2f);
			AudioController.instance.PlayAudio(UIAudio.UI_TRADE_VALUE_SELECT);

			if (data.state == ToggleState.ON)
			{
				_timelineZoneManager.ColourZoneRed(_timelineEventManager.flow);
			} else if (data.state == ToggleState.OFF)
			{
				_timelineZoneManager.ColourZoneGrey(_timelineEventManager.flow);
			}
		}

		if (data.id == ToggleIDS.VIEW_TUTORIAL)
		{
			bool val = data.state == ToggleState.OFF ? true : false;
			AppDataHandler.SetTutorialViewed(val, false, false);
		}
	}


	/// <summary>
	/// Resumes the timeline over two seconds, then clears the stat UI and the focused block.
	/// </summary>
	public void HideStatUI()
	{
		SetMoveRate(_normalMoveRate, 2f, 0f);
		UIController.instance.HideKeyFactorEventUI();
		UnFocusTimelineZone(_focusedEventBlock);
	}
		

	public void AddTimelineZone(SupplyDemandBlock eventBlock)
	{
		_timelineZoneManager.AddZone(eventBlock);
	}

	public void TimelineZoneTouchedCentre(SupplyDemandBlock eventBlock)
	{
		_timelineZoneManager.ZoneTouchedCentre(eventBlock);
	}

	public void TimelineZoneReachedCentre(SupplyDemandBlock eventBlock)
	{
		_timelineZoneManager.ZoneReachedCentre(eventBlock);
	}

	public void TimelineZoneCrossedCentre(SupplyDemandBlock eventBlock)
	{
		_timelineZoneManager.ZoneCrossedCentre(eventBlock);

		// The results-panel sound plays when this 0.2-second tween completes.
		iTween.ScaleBy(gameObject, iTween.Hash("time", 0.2f, "oncomplete", (System.Action<object>)((newMoveRate) => {
			AudioController.instance.PlayAudio(SoundAudio.TRANSITION_RESULTS_PANEL_IN);
		})));
	}

	public void RemoveTimelineZone(SupplyDemandBlock eventBlock)
	{
	}


	public void FocusTimelineZone(SupplyDemandBlock eventBlock)
	{
		_focusedEventBlock = eventBlock;
		_timelineZoneManager.FocusZone(eventBlock);
	}


	/// <summary>
	/// A null check makes repeated unfocus calls harmless, because the first call clears
	/// _focusedEventBlock.
	/// </summary>
	public void UnFocusTimelineZone(SupplyDemandBlock eventBlock)
	{
		if (eventBlock != null)
		{
			eventBlock.RenableInteraction();
			_timelineZoneManager.UnFocusZone(eventBlock);
			_focusedEventBlock = null;
		}
	}
		

	/// <summary>
	/// Stops the timeline at once, holds for 1.6 seconds, then ramps back over 1.5 seconds, while
	/// high-volatility visuals and music start.
	/// </summary>
	public void StartHighVolPeriod()
	{
		UIController.instance.StartHighVolPeriod();
		AudioController.instance.PlayAudio(SoundAudio.HIGH_VOLATILITY_PERIOD);

		BulletTime(0f, 0f, 1.6f, 1.5f);

		_timelineEventManager.HideHighVol();
		_graphManager.StartHighVolPeriod();
		_graphManager.PunchLight(0);
		AudioController.instance.PlayAudio(MusicAudio.HIGH_VOLATILITY);
	}
		

	public void EndHighVolPeriod()
	{
		UIController.instance.EndHighVolPeriod();
		_graphManager.EndHighVolPeriod();
		AudioController.instance.PlayAudio(MusicAudio.GAME_LOOP);
	}


	public void StartSupplyDemandPeriod()
	{
		_graphManager.PunchLight(0);
		_graphManager.StartFlickerLine ();
		AudioController.instance.PlayAudio(SoundAudio.TIMELINE_NUMBER_POPUP_02);
	}


	public void EndSupplyDemandPeriod()
	{
		_graphManager.StopFlickerLine ();
	}


	/// <summary>
	/// Flow and macro periods run the same steps, and each starts a leverage event on the position
	/// manager.
	/// </summary>
	public void StartFlowPeriod()
	{
		
		_graphManager.PunchLight(0);
		_positionManager.StartLeverageEvent();
		_graphManager.StartFlickerLine ();
		AudioController.instance.PlayAudio(SoundAudio.TIMELINE_NUMBER_POPUP_02);
	}


	/// <summary>
	/// Ending the period also strips leverage from the overlays.
	/// </summary>
	public void EndFlowPeriod()
	{
		_positionManager.EndLeverageEvent();
		_graphManager.StopFlickerLine ();
		UIController.instance.RemoveLeverageFromOverlays();
	}

	public void StartMacroPeriod()
	{
		
		_graphManager.PunchLight(0);
		_positionManager.StartLeverageEvent();
		_graphManager.StartFlickerLine ();
		AudioController.instance.PlayAudio(SoundAudio.TIMELINE_NUMBER_POPUP_02);
	}


	public void EndMacroPeriod()
	{
		_positionManager.EndLeverageEvent();
		_graphManager.StopFlickerLine ();
		UIController.instance.RemoveLeverageFromOverlays();
	}


	/// <summary>
	/// Eases to a stop over 0.4 seconds while the objective popup shows. ObjectiveContinePress
	/// ramps the rate back up.
	/// </summary>
	public void StartOpeningPeriod()
	{
		_popupManager.ShowObjectivePopup(ObjectivePopupType.OPENING);
		SetMoveRate(0f, 0.4f, 0f);
	}


	/// <summary>
	/// HideLine at the end runs for every event type, including types not handled here. OnNextPoint
	/// also calls this directly for the forced close.
	/// </summary>
	public void TimelineLineEvent(TimelineLineEvent config)
	{
		if (config.type == LineEventType.MARKET_OPEN)
		{
			AppController.instance.StartScene();

			_graphManager.ScaleUpLight(0);
			_popupManager.ShowObjectivePopup(ObjectivePopupType.OPENING);
			UIController.instance.MarketOpen();
            SetMoveRate(0f, 0.4f, 0f);
		}
		else if (config.type == LineEventType.OPENING_RESULTS)
		{
			_graphManager.ScaleUpLight(0);
			_popupManager.ShowObjectivePopup(ObjectivePopupType.OPENING_RESULTS);
			UIController.instance.End30DayPeriod();
            SetMoveRate(0f, 0.4f, 0f);
		}
		else if (config.type == LineEventType.LAST_DAYS)
		{
			BulletTime(0f, 0f, 1.6f, 1.5f);
			UIController.instance.StartMarketCloseDays(Config.MARKET_CLOSING_DAYS);
			AudioController.instance.PlayAudio(SoundAudio.ENDGAME_WARNING);
		}
		else if (config.type == LineEventType.MARKET_CLOSE)
		{
			EventHandler.PostNotification("ExitScene", AppState.RESULTS, true);

			AnalyticsHandler.GameEnd();

			// Cash is cast to int for the leaderboard request, which drops any fraction.
			_gameDataManager.GetLeaderboardData((int)_positionManager.GetCash());
			_resultsManager.MarketClosed();
			_graphManager.MarketClosed();
			// The timeline keeps moving for one second, then eases to zero over two seconds.
			SetMoveRate(0f, 2f, 1f);

			float disableInputCloseScreenTime = 0.5f;

			// Staggered completion callbacks: results music at 0.5 seconds, zone particles removed
			// at 1.5 seconds, particle cleanup at 2 seconds, and unused assets unloaded at 2.5
			// seconds.
			iTween.MoveTo(gameObject, iTween.Hash("time", disableInputCloseScreenTime, "oncomplete", (System.Action<object>)((newVal) => {
				AudioController.instance.PlayAudio(MusicAudio.RESULTS);
			})));

			iTween.ScaleTo(gameObject, iTween.Hash("time", 1.5f, "oncomplete", (System.Action<object>)((newVal) => {
				_timelineZoneManager.RemoveAllParticles();
			})));

			iTween.RotateBy(gameObject, iTween.Hash("time", 2f, "oncomplete", (System.Action<object>)((newVal) => {
				PartilclesCleanup.Destroy();
			})));

			iTween.RotateTo(gameObject, iTween.Hash("time", 2.5f, "oncomplete", (System.Action<object>)((newVal) => {
				Resources.UnloadUnusedAssets();
			})));

			AudioController.instance.PlayAudio(SoundAudio.TRANSITION_RESULTS_PANEL_IN);
		}

		_timelineEventManager.HideLine();
	}


	public void ObjectiveContinePress()
	{
		// Resumes to the current normal rate over 1.1 seconds. The popup's showing flag clears 0.5
		// seconds later.
		SetMoveRate(_normalMoveRate, 1.1f, 0f);
		_popupManager.ObjectiveContinue();
		_graphManager.ScaleDownLight(0.4f);
		AudioController.instance.PlayAudio(UIAudio.UI_CONTINUE_BUTTON);

		iTween.MoveTo(gameObject, iTween.Hash("time", 0.5f, "oncomplete", (System.Action<object>)((newVal) => {
			_popupManager.SetShowingFalse();
		})));
	}


	public void ChangePositionValue(int index)
	{
		_positionManager.SetPositionValue(index);
	}


	/// <summary>
	/// Each application adds one to the global count and triggers the same 1.6-second freeze as a
	/// high-volatility period.
	/// </summary>
	public void LeverageApplied(float amount)
	{
		AppDataHandler.totalLeverageApplied += 1;
		UIController.instance.ShowLeverageAppliedFeedback(amount);
		BulletTime(0f, 0f, 1.6f, 1.5f);
	}


	public void ShowCloseCountdown()
	{
		UIController.instance.ShowCloseCountdown();
	}
		

	/// <summary>
	/// The resync after an offline start happens once. Whichever of this handler or
	/// ResultsScreenShowing runs first clears the flag.
	/// </summary>
	public void LeaderboardDataLoaded(LeaderboardServerData leaderboardServerData)
	{
		_resultsManager.LeaderboardServerDataReady( leaderboardServerData  );
		UIController.instance.SetLeaderboardUI(leaderboardServerData);
		if (_noConnectionOnStartup) 
		{
			Debug.Log("RESYNC ON RESULTS SHOW");
			_noConnectionOnStartup = false;
			_gameDataManager.ResyncCMSData();
		}
	}

	/// <summary>
	/// Passes true to the results manager and never triggers the CMS resync.
	/// </summary>
	public void ReplaceLeaderboardDataLoaded(LeaderboardServerData leaderboardServerData)
	{
		_resultsManager.LeaderboardServerDataReady( leaderboardServerData , true );
		UIController.instance.SetLeaderboardUI(leaderboardServerData);
	}



	public void ResultsScreenShowing()
	{
		Debug.Log("GameController > ResultsScreenShowing() ");
		if (_noConnectionOnStartup) 
		{
			Debug.Log("RESYNC ON RESULTS SHOW");
			_noConnectionOnStartup = false;
			_gameDataManager.ResyncCMSData();
		}
	}

	public void ResultsContinuePress()
	{
		UIController.instance.HideResultsScreen();
		UIController.instance.ShowSaveUI(_gameDataManager.localSaveData);
	}


	/// <summary>
	/// After the 0.5-second transition, the app returns HOME and the game is reset before the
	/// opening popup test runs.
	/// </summary>
	public void Replay()
	{
		UIController.instance.SceneTransition(false, true);
		iTween.MoveTo(gameObject, iTween.Hash("time", 0.5f, "oncomplete", (System.Action<object>)((newVal) => {
			AppController.instance.ChangeAppState(AppState.HOME);
			Reset();
			_gameDataManager.testOpeningPopupShow();
		})));
	}


	private void UpdateState(GameSceneState newState)
	{
		__previousState = __currentState;
		__currentState = newState;
	}


	/// <summary>
	/// Leaves _moveRate at zero, so nothing moves until MarketOpen ramps it up.
	/// </summary>
	void SetCoreConfig()
	{
		_moveRate = _normalMoveRate;
		_moveRate = 0f;
	}


	/// <summary>
	/// Some managers are found in the scene by object name, others are created with new, and
	/// TimelineZoneManager is added to this object. Every instance exists before any
	/// SetDependencies call, because those calls pass the others in.
	/// </summary>
	void CreateManagers()
	{
		_introManager = GameObject.Find("IntroManager").GetComponent<IntroManager>();
		_graphManager = new GraphManager();
		_timelineEventManager = new TimelineEventManager();
		_overlayEventManager = new OverlayEventManager();
		_positionManager = new PositionManager(); 
		_HUDManager = new HUDManager();
		_popupManager = new PopupManager();
		_resultsManager = GameObject.Find("ResultsManager").GetComponent<ResultsManager>();
		_timelineZoneManager = gameObject.AddComponent<TimelineZoneManager>();
		_tutorialManager = GameObject.Find("TutorialManager").GetComponent<TutorialManager>();
		_trackingManager = GameObject.Find("TrackingManager").GetComponent<TrackingManager>();

		_gameDataManager.SetDependencies(this, _HUDManager);

		_introManager.SetDependencies(this, _gameDataManager, _graphManager);
		_graphManager.SetDependencies(this);
		_timelineEventManager.SetDependencies(this, _graphManager, _popupManager);
		_overlayEventManager.SetDependencies(this, _gameDataManager, _graphManager);
		_positionManager.SetDependencies(this, _graphManager, _HUDManager, _gameDataManager);
		_HUDManager.SetDependencies(_gameDataManager);
		_popupManager.SetDependencies(this, _positionManager);
		_resultsManager.SetDependencies(this, _gameDataManager, _positionManager);
		_tutorialManager.SetDependencies(this);

		_introManager.SetViews(UIController.instance.home, UIController.instance.code, UIController.instance.selection, UIController.instance.intro, UIController.instance.tools);
		_tutorialManager.SetViews(UIController.instance.toolTips);

	}


	/// <summary>
	/// Reset order matters for the commodity. Without a preset or challenge, the same commodity is
	/// replotted and only then cleared, because PlotTimeline throws on null. Otherwise a
	/// SelectCommodity notification is reposted for the same type.
	/// </summary>
	void Reset()
	{
		_normalMoveRate = _startMoveRate;
		_moveRate = 0f;

		_HUDManager.Reset();
		_introManager.Reset();
		_timelineEventManager.Reset();
		_positionManager.Reset();
		// HUDManager.Reset runs both before and after the other managers.
		_HUDManager.Reset();
		_resultsManager.Reset();
		_timelineZoneManager.Reset();
		_gameDataManager.Reset();
		_popupManager.Reset();
		_tutorialManager.Reset();
		_trackingManager.Reset();

		if (__activeCommodity != null)
		{
			if (_gameDataManager.preset == string.Empty && !_gameDataManager.challengeActive)
			{
				PlotTimeline();
				__activeCommodity = null;
			}
			else
			{
				EventHandler.PostNotification("SelectCommodity", __activeCommodity.data.type, true);
			}
		}

		ResetUIParams resetUIParams = new ResetUIParams();
		resetUIParams.hasChallengeCodeData = _gameDataManager.hasChallengeCodeData;
		resetUIParams.challengeCodeLabel = _gameDataManager.challengeButtonLabel;

		UIController.instance.Reset(resetUIParams);
		AppDataHandler.Reset();
	}


	void SetupHandlers()
	{
		UnitsHandler.SetDependencies(_graphManager);
	}


	/// <summary>
	/// Only these three managers have an Init step, and they run after CreateManagers has wired
	/// their dependencies.
	/// </summary>
	void InitManagers()
	{
		_gameDataManager.Init();
		_graphManager.Init();
		_positionManager.Init();	
	}


    /// <summary>
    /// A new plotter is built each time and kept in _plotter for TutorialSetPoints. The graph is
    /// reset before new point data is set, then moved by zero and advanced to its first point.
    /// </summary>
    void PlotTimeline()
    {
        if (instance.activeCommodity == null)
        {
            throw new System.Exception("Attempted to Plot timeline with no active Commodity selected");
        }

        _plotter = new TimelinePlotter();
		_plotter.SetDependencies(_gameDataManager);
		_graphManager.Reset();
		_graphManager.SetPointData(_plotter.Plot());
		_graphManager.OnMoveUpdate(0);
		_graphManager.NextPoint();
    }



	/// <summary>
	/// TimelineZoneManager takes part only in OnMoveUpdate, not in this per-frame pass.
	/// </summary>
	void OnGameUpdate()
	{
		_introManager.OnGameUpdate();
		_graphManager.OnGameUpdate();
		_timelineEventManager.OnGameUpdate();
		_positionManager.OnGameUpdate();
		_HUDManager.OnGameUpdate();
		_resultsManager.OnGameUpdate();
	}


	void OnMoveUpdate()
	{
		_introManager.OnMoveUpdate(_moveRate);
		_graphManager.OnMoveUpdate(_moveRate);
		_timelineEventManager.OnMoveUpdate(_moveRate);
		_positionManager.OnMoveUpdate(_moveRate);
		_HUDManager.OnMoveUpdate(_moveRate);
		_resultsManager.OnMoveUpdate(_moveRate);
		_timelineZoneManager.OnMoveUpdate(_moveRate);
	}



	/// <summary>
	/// Needs _plotter, which exists only after a PlotTimeline call. The merged points depend on the
	/// active position direction, and the second argument is true.
	/// </summary>
	void TutorialSetPoints()
	{
		_graphManager.SetPointData(_plotter.MergeTutorialPoints(_positionManager.activePositionDirection), true);
	}

}
