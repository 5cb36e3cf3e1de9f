/*
 * Drives the two opening-challenge objective popups: the welcome popup and the results popup that
 * follows it. Three flags track which popups have been shown and whether one is open.
 * allowZoneClicks reads these flags to block zone clicks until both popups have been seen and
 * dismissed, unless the opening challenge is skipped. The results popup reads the current cash
 * from PositionManager, so SetDependencies must run first.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PopupManager 
{
	GameController _gameController;
	PositionManager _positionManager;

	ObjectivePopupType _objectivePopupType;
	/// <summary>
	/// Cleared only by Reset. _showing is also cleared by SetShowingFalse, but not by
	/// ObjectiveContinue.
	/// </summary>
	bool _firstShown = false;
	bool _secondShown = false;
	bool _showing = false;

	public PopupManager()
	{
		
	}

	public ObjectivePopupType objectivePopupType
	{
		get { return _objectivePopupType; }
	}

	/// <summary>
	/// Skipping the opening challenge bypasses the popup flags entirely.
	/// </summary>
	public bool allowZoneClicks
	{
		get
		{
			if(AppController.instance.skipOpeningChallenge)
			{
				return true;
			}


			return _firstShown && _secondShown && !_showing;
		}
	} 

	public void SetDependencies (GameController gameController, PositionManager positionManager)
	{
		_gameController = gameController;
		_positionManager = positionManager;
	}

	public void Reset()
	{
		_firstShown = false;
		_secondShown = false;
		_showing = false;
	}

	public void SetShowingFalse()
	{
		_showing = false;
	}

	public void OnGameUpdate()
	{

	}

	public void OnMoveUpdate (float moveRate)
	{

	}

	/// <summary>
	/// Any other popup type shows nothing, yet still marks a popup as showing and plays the sound.
	/// </summary>
	public void ShowObjectivePopup(ObjectivePopupType type)
	{
		switch(type)
		{
			case ObjectivePopupType.OPENING:
				ShowOpening();
				_firstShown = true;
				break;
			case ObjectivePopupType.OPENING_RESULTS:
				ShowOpeningResults();
				_secondShown = true;
				break;
		}

		_showing = true;
		AudioController.instance.PlayAudio(SoundAudio.TIMELINE_SYMBOL_SMALL);
	}

	public void ObjectiveContinue()
	{
		
		UIController.instance.HideObjectivePopup();
	}

	void ShowOpening()
	{
		ObjectiveUIParameters uiParams = new ObjectiveUIParameters();
		uiParams.title = "Welcome Trader.";

		uiParams.stat1Title = "$1m";
		uiParams.stat1Label = "YOUR ACCOUNT BALANCE";

		uiParams.stat2Title = Config.OPENING_CHALLENGE_DAYS.ToString();
		uiParams.stat2Label = "DAYS INITIAL\nTRADING PERIOD";

		uiParams.intro = "Initial objective:\nLearn the market\nand make a profit.";
		uiParams.tip = "The aim of the game is to generate profit over a limited trading period. React quickly to price movement in this period to make a profit."; 

		UIController.instance.ShowObjectivePopup(uiParams);

		_objectivePopupType = ObjectivePopupType.OPENING;
	}

	void ShowOpeningResults()
	{
		ObjectiveUIParameters uiParams = new ObjectiveUIParameters();
		

		// Balances above one million use two decimals in millions, so 1,234,567 becomes "$1.23m".
		// Exactly 1,000,000 or less goes through CompressedNumber instead.
		if(_positionManager.GetCash() > 1000000)
		{
			uiParams.stat1Title = "$" +(_positionManager.GetCash()/1000000f).ToString("F2") + "m";
		}
		else
		{
			uiParams.stat1Title = "$" + Tools.CompressedNumber(_positionManager.GetCash(),0);
		}
		

		uiParams.stat1Label = "NEW ACCOUNT BALANCE";

		// Profit is measured against the configured starting cash, and the stat shows its absolute
		// value, with the sign carried only by the label.
		float profit = _positionManager.GetCash() - Config.START_CASH;
		string label = profit >= 0 ? "PROFIT MADE" : "LOSSES INCURRED";

		uiParams.stat2Title = "$" + Tools.CompressedNumber(Mathf.Abs(profit),0);
		uiParams.stat2Label = label;

		// Picks the message from four tiers: a loss, exactly zero, a gain up to 10,000 inclusive,
		// or a larger gain. For example, 10,000 gives the small-gain message and 10,001 gives the
		// well-done message.
		if(profit < 0)
		{
			uiParams.title = "You made a loss.";
			uiParams.intro = "Insights are now active. \nFollow their guidance and turn your trading around.";
		} 
		else if(profit == 0)
		{
			uiParams.title = "You made no profit.";
			uiParams.intro = "Insights are now active. \nFollow their guidance and turn your trading around.";
		} 
		else if(profit <= 10000)
		{
			uiParams.title = "Not bad. You made a small gain.";
			uiParams.intro = "Insights are now active. \nFollow their guidance to maximize return. ";
		}
		else
		{
			uiParams.title = "You made a profit. Well done.";
			uiParams.intro = "Insights are now active. \nFollow their guidance to maximize return.";
		}
		
		uiParams.tip = "Insights will now appear on the timeline.\nClick on these events to gain essential information about the effect on price during that period.";

		UIController.instance.ShowObjectivePopup(uiParams);

		_objectivePopupType = ObjectivePopupType.OPENING_RESULTS; 
	}

}
