/*
 * Runs a tutorial of tooltip breakpoints driven by EventHandler notifications whose names match
 * the private handlers below. A breakpoint fills one shared TooltipUIParams with its title and
 * copy and shows it. HUD, PROFIT, BONUS and VOL_READOUT clear on any panel click. Open position,
 * close position, trade value and insight clear only on the player action of the same type.
 * Clearing INSIGHT turns the tutorial off. Start creates the shared params, SetDependencies
 * supplies the GameController used whenever a tooltip hides, and MarketOpen decides whether the
 * tutorial runs at all.
 */
using UnityEngine;

/// <summary>
/// One instance is reused for every tooltip, so any field a breakpoint leaves unset keeps its last
/// value when shown again.
/// </summary>
public class TooltipUIParams {
	public TutorialBreakpointType breakpointType;
	public TutorialTooltipType tooltipType;
	public TutorialTooltipPositionType position;
	public string title;
	public string copy;
	public int tipCount;
	public int tipTotal;
}

public class TutorialManager : MonoBehaviour {

	GameController _gameController;
	ToolTipsUI _tooltipsUI;

	private bool _tutorialActive = true;
	public bool tutorialActive {
		get{ return  _tutorialActive;}
	}

	private bool _valueTipActive = false;
	public bool valueTipActive {
		get{ return  _valueTipActive;}
	}


	/// <summary>
	/// Clearing a breakpoint of this type ends the tutorial in BreakPointCleared.
	/// </summary>
	TutorialBreakpointType _lastBreakpointType = TutorialBreakpointType.INSIGHT;

	/// <summary>
	/// The count starts at 1 and rises after each breakpoint shown; the total is copied into the
	/// params once, in Start.
	/// </summary>
	int _tipCount = 1;
	int _tipTotal = 8;
	bool _breakpointPausedTimeline = false;

	TutorialBreakpointType _activeBreakpointType;
	TooltipUIParams _tooltipUIParams;

	void Start () {
		EventHandler.AddObserver(this, "TutorialBreakPoint");
		EventHandler.AddObserver(this, "TutorialAction");
		EventHandler.AddObserver(this, "TutorialPanelClick");
		EventHandler.AddObserver(this, "TutorialValueTip");
		EventHandler.AddObserver(this, "FirstTimelinePointVisible");

		// Reset writes into this object, so Reset must not run before Start.
		_tooltipUIParams = new TooltipUIParams();
		_tooltipUIParams.tipTotal = _tipTotal;
	}

	public void SetDependencies (GameController gameController) {
		_gameController = gameController;
	}

	public void SetViews (ToolTipsUI tooltipsUI) {
		_tooltipsUI = tooltipsUI;
	}


	public void OnMoveUpdate (float moveRate) {
		
	}

	public void MarketOpen () {
		
		// The tutorial runs only when it has not been viewed and skipTutorial is off.
		_tutorialActive = AppDataHandler.tutorialViewed ? false : true; //SET AS DEFAULT
		if (AppController.instance.skipTutorial) {
			_tutorialActive = false; //SHORTCUT TO SKIP WORK STUFF
		}

		// The extra value tip is offered on the same terms and is switched off once
		// TutorialValueTip runs.
		_valueTipActive = _tutorialActive;
	}

	public void Reset () {
		_tipCount = 1;
		_tutorialActive = false; //SET AS DEFAULT
		_breakpointPausedTimeline = false;

		_activeBreakpointType = TutorialBreakpointType.NONE;

		_tooltipUIParams.tooltipType = TutorialTooltipType.LARGE;
		_tooltipUIParams.position = TutorialTooltipPositionType.CENTER_MIDDLE;
	}


	//PUBLIC
	void TutorialBreakPoint (TutorialBreakpointType type) {
		if (!_tutorialActive) { return; }

		_activeBreakpointType = type;
		_tooltipUIParams.breakpointType = _activeBreakpointType;
		// The count is copied before the increment at the end, so the first tip shown reads 1 of
		// 8.
		_tooltipUIParams.tipCount = _tipCount;

		// NONE and EXTRA_VALUE have no case here, so for them the tooltip shows with whatever
		// title and copy were set last.
		switch (type) {
			case TutorialBreakpointType.HUD:
				HUDBreakpoint();
				break;
			case TutorialBreakpointType.OPEN_POSITION:
				OpenPositionBreakpoint();
				break;
			case TutorialBreakpointType.ClOSE_POSITION:
				ClosePositionBreakpoint();
				break;
			case TutorialBreakpointType.PROFIT:
				ProfitBreakpoint();
				break;
			case TutorialBreakpointType.BONUS:
				BonusBreakpoint();
				break;
			case TutorialBreakpointType.VOL_READOUT:
				VolReadoutBreakpoint();
				break;
			case TutorialBreakpointType.TRADE_VALUE:
				TradeValueBreakpoint();
				break;
			case TutorialBreakpointType.INSIGHT:
				InsightBreakpoint();
				break;
		}

		ShowToolTip();
		_tipCount ++;
	}

	void TutorialAction (TutorialActionType type) {
		// Actions still get through after the tutorial has ended as long as a breakpoint is
		// active. Each action clears only a breakpoint of its own type.
		if (!_tutorialActive && _activeBreakpointType == TutorialBreakpointType.NONE) { return; }

		switch (type) {
			case TutorialActionType.OPEN_POSITION:
				OpenPostionAction();
				break;
			case TutorialActionType.ClOSE_POSITION:
				ClosePositionAction();
				break;
			case TutorialActionType.TRADE_VALUE:
				ChangeValueAction();
				break;
			case TutorialActionType.CLICK_INSIGHT:
				InsightAction();
				break;
		}
	}

	void TutorialPanelClick () {
		switch (_activeBreakpointType) {
			case TutorialBreakpointType.HUD:
				HUDAction();
				break;
			case TutorialBreakpointType.PROFIT:
				ProfitAction();
				break;
			case TutorialBreakpointType.BONUS:
				BonusAction();
				break;
			case TutorialBreakpointType.VOL_READOUT:
				VolReadoutAction();
				break;
			// Undoes the pause from TutorialValueTip, since TogglePause flips the paused state on
			// each call.
			case TutorialBreakpointType.EXTRA_VALUE:
				AppController.instance.TogglePause();
				UIController.instance.HideExtraValueTooltip();
				HideTooltip();
				break;
		}
	}

	void FirstTimelinePointVisible () {
		// This still passes the _tutorialActive guard in TutorialBreakPoint, so it does nothing
		// once the tutorial is off.
		TutorialBreakPoint (TutorialBreakpointType.INSIGHT);
	}

	void TutorialValueTip () {

		// No tutorialActive or valueTipActive check happens here. Marking EXTRA_VALUE below lets
		// the next panel click unpause and hide this tip.
		AppController.instance.TogglePause();
		UIController.instance.ShowExtraValueTooltip();

		_activeBreakpointType = TutorialBreakpointType.EXTRA_VALUE;
		_valueTipActive = false;

		_tooltipUIParams.breakpointType = TutorialBreakpointType.EXTRA_VALUE;
		_tooltipUIParams.title = "Feeling lucky?\nSwitch trade value and\ntry for a high score.";
		_tooltipUIParams.copy =	"\nUse the amount buttons below to increase your trade value and make a play for top spot on the leaderboard.";

		
		// tipCount is not advanced for this tip.
		UIController.instance.ShowTutorialTooltip(_tooltipUIParams);
	}

	//INTERNAL
	void BreakPointCleared () {
		// Ends the tutorial when the cleared type is _lastBreakpointType, then returns to NONE so
		// later actions and panel clicks find nothing to clear.
		HideTooltip();

		if (_activeBreakpointType == _lastBreakpointType) {
			_tutorialActive = false;
		}

		_activeBreakpointType = TutorialBreakpointType.NONE;
	}

	void ShowToolTip () {
		UIController.instance.ShowTutorialTooltip(_tooltipUIParams);
	}

	void HideTooltip () {
		UIController.instance.HideTutorialTooltip();
		// SetDependencies must have run first, because every hide goes through the GameController.
		_gameController.SetNormalMoveRate(0.6f, 0.0f);
	}

	//BREAKPOINTS
	void HUDBreakpoint () {
		_tooltipUIParams.title = "Your core objective: \nIncrease account balance";
		_tooltipUIParams.copy = "•  Account balance displays in the top-middle\n\n•  Assessed oil price per barrel is top-left\n\n•  Trading days remaining are top-right";
	}

	void HUDAction () {
		BreakPointCleared();
	}

	void OpenPositionBreakpoint () {
		_tooltipUIParams.title = "Will the price rise or fall?\nTap to open a position to begin trading.\n";
		_tooltipUIParams.copy = "•  Tap up button\nIf you think the price will rise then go 'long' - buy while the price is low and sell for a profit when the price peaks.\n\n•  Tap down button\nIf you think it will fall, go 'short' - sell now and increase your profit by buying back at a lower price.";
	}

	void OpenPostionAction () {
		if (_activeBreakpointType == TutorialBreakpointType.OPEN_POSITION) {
			BreakPointCleared();
			// Of all the actions, only opening a position posts TutorialSetPoints after its
			// breakpoint clears.
			EventHandler.PostNotification("TutorialSetPoints", null, true);
		}
	}

	void ProfitBreakpoint () {
		_tooltipUIParams.tooltipType = TutorialTooltipType.LARGE;
		_tooltipUIParams.title = "Keep track of your\ntrade profit or loss";
		_tooltipUIParams.copy = "•  The readout displays green when in profit\n\n•  The readout displays pink when in loss";
	}

	void ProfitAction () {
		BreakPointCleared();
	}

	void BonusBreakpoint () {
		_tooltipUIParams.title = "Benefit from a\n'Skilled Trade' bonus \nand increase your gains";
		_tooltipUIParams.copy = "•  The 'HOLD' meter fluctuates with trade profit\n\n•  Bonuses trigger at trade close when the bar is full\n\n•  OR when a position is closed with a high profit";
	}

	void BonusAction () {
		BreakPointCleared();
	}

	void ClosePositionBreakpoint () {
		_tooltipUIParams.tooltipType = TutorialTooltipType.LARGE;
		_tooltipUIParams.title = "Close out your position to bank the current profit to your account.";
		_tooltipUIParams.copy = "•  Sometimes it is prudent to a take small loss\n    and move on to more profitable trades.";
	}

	void ClosePositionAction () {
		if (_activeBreakpointType == TutorialBreakpointType.ClOSE_POSITION) {
			BreakPointCleared();
		}
	}

	void ChangeValueAction () {
		if (_activeBreakpointType == TutorialBreakpointType.TRADE_VALUE) {
			BreakPointCleared();
		}
	}

	void TradeValueBreakpoint () {
		_tooltipUIParams.title = "Your current\ntrade amount";
		_tooltipUIParams.copy = "•  Here is the amount you will leverage each\n    time you open a trading position. ";
	}


	void VolReadoutBreakpoint () {
		_tooltipUIParams.title = "Make use of our volatility analytics and use the insight to aid decision making";
		_tooltipUIParams.copy =  "•  Always check the volatility insight\n\n•  Judge how the price will react based on the insight";
	}

	void VolReadoutAction () {
		BreakPointCleared();
	}

	void InsightBreakpoint () {
		// Completion is announced as soon as this last tip appears, before the player clears it.
		EventHandler.PostNotification("TutorialComplete", null, true);
		AnalyticsHandler.TutorialEnd();
		UIController.instance.TutorialComplete();
		_tooltipUIParams.title = "Turn insight into action and navigate the market";
		_tooltipUIParams.copy = "•  Valuable insights and real-time news \n    will come in from the right\n\n•  Get ahead of the curve and tap on each\n    to see the essential intelligence, news \n    and leverage opportunities on offer\n\n•  Price impact felt when insight zone \n    reaches your position";
	}

	void InsightAction () {
		if (_activeBreakpointType == TutorialBreakpointType.INSIGHT) {
			BreakPointCleared();
		}
	}
}
