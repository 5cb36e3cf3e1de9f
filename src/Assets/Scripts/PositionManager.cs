/*
 * Runs the player's single open trade: opening, closing, live profit and the cash balance. Button
 * clicks open or close an UP or DOWN position sized from the selected amount. While it is open,
 * OnMoveUpdate and OnDayUpdate recompute profit from the graph price and count down a hold-bonus
 * timer that awards up to five points. On close, the profit may be marked as a power trade (hold
 * bonus or high percentage) and raised by a bonus. The result is then added to cash and reported
 * to GameController and the UI. Leverage passes from the toggle (future) to an event (active) to
 * the position, and each step resets the one before it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PositionManager
{
	GameController _gameController;
	PositionUI _positionUI;
	GraphManager _graphManager;
	HUDManager _hudManager;
	GameDataManager _gameDataManager;

	float _cash;
	float _profit;
	float _bonus;
	bool _positionActive;
	float _positionCash;
	float _positionOpenPrice;
	PositionType _positionType;
	float _positionLeverage = 1f;
	float _activeLeverage = 1f;
	float _futureLeverage = 1f;
	/// <summary>
	/// The three position sizes match amount buttons 0 to 2. SetPositionValue indexes this list
	/// directly, so its index must be 0, 1 or 2.
	/// </summary>
	float _positionSelectedValue = 300000f;
	List<float> _positionValues = new List<float>{300000f, 500000f, 1000000f};
	int _positionValuesIndex = 0;
	int _bonusPoints;
	float _bonusLastProfit;
	int _bonusCountdown;
	int _bonusUpdateIntervalIndex = 0;
	/// <summary>
	/// Number of move updates between hold-bonus checks. Each hold bonus moves one step along the
	/// list, ending at 110.
	/// </summary>
	List<int> _bonusUpdateIntervalRanges = new List<int>{70, 80, 90, 100, 110};
	int _highProfitIndex = 0;
	/// <summary>
	/// Profit-to-stake ratio a trade needs for a percentage power trade. Each one raises the next
	/// requirement by a step, ending at 0.21.
	/// </summary>
	List<float> _highProfitRanges = new List<float>{0.13f, 0.15f, 0.17f, 0.19f, 0.21f};
	PowerTradeType _powerTradeType;
	/// <summary>
	/// Starts at 30 after Reset, but UpdateProfitDisplay reloads it with 25.
	/// </summary>
	int _updateProfitDisplayCountdown = 30;
	bool _hasHighLoss;


	PositionOpenedUIParameters _positionOpenedParams = new PositionOpenedUIParameters();
	PositionClosedUIParameters _positionClosedParams = new PositionClosedUIParameters();
	PositionUpdateUIParameters _positionUpdateParams = new PositionUpdateUIParameters();

	/// <summary>
	/// Reset runs here before SetDependencies, which is why Reset checks _hudManager for null.
	/// UIController.instance must already exist to provide positionUI.
	/// </summary>
	public PositionManager()
	{
		_positionUI = UIController.instance.positionUI;
		Reset();

		AddButtonClicks();
	}

	public float GetCash()
	{
		return _cash;
	}

	public PositionType activePositionDirection
	{
		get { return _positionType; }
	}
	
	public void Reset()
	{
		_cash = Config.START_CASH;
		_highProfitIndex = 0;
		_bonusUpdateIntervalIndex = 0;
		_positionSelectedValue = _positionValues[0];
		_positionActive = false;
		_hasHighLoss = false;
		_positionLeverage = 1f;
		_activeLeverage = 1f;
		_futureLeverage = 1f;
		_positionValuesIndex = 0;
		_bonusPoints = 0;
		_updateProfitDisplayCountdown = 30;
		_powerTradeType = PowerTradeType.NONE;
		
		if(_hudManager != null)
		{
			_hudManager.UpdateCashDisplay(_cash);
		}
	}

	void AddButtonClicks()
	{
		Tools.AddClickListener(_positionUI.GetUpButton(), OnUpClick);
		Tools.AddClickListener(_positionUI.GetDownButton(), OnDownClick);
		Tools.AddClickListener(_positionUI.GetAmountButton(0), OnAmountClick);
		Tools.AddClickListener(_positionUI.GetAmountButton(1), OnAmountClick);
		Tools.AddClickListener(_positionUI.GetAmountButton(2), OnAmountClick);
	}

	public void SetDependencies (GameController gameController, GraphManager graphManager, HUDManager hudManager, GameDataManager gameDataManager)
	{
		_gameController = gameController;
		_graphManager = graphManager;
		_hudManager = hudManager;
		_gameDataManager = gameDataManager;
	}

	public void Init()
	{
		_hudManager.UpdateCashDisplay(_cash);
	}

	public void OnGameUpdate ()
	{
		
	}

	public void OnMoveUpdate (float moveRate)
	{
		if(_positionActive)
		{
			UpdateProfit();
			UpdateProfitDisplay();
			CalculateBonus();
			UpdateBonusDisplay();
		}	
	}

	public void OnDayUpdate()
	{
		if(_positionActive)
		{
			UpdateProfit();
			UpdateProfitDisplay();
			CalculateBonus();
			UpdateBonusDisplay();
			UpdateProfitDisplay(true);
		}
	}

	/// <summary>
	/// One button both opens and closes in its own direction. When no position is open it opens UP;
	/// when an UP position is open it closes it. A click is ignored while a DOWN position is open.
	/// </summary>
	public void OnUpClick(BaseEventData eventData = null)
	{
		//dont allow direction changes!
		if(_positionActive && _positionType == PositionType.DOWN)
		{
			return;
		}
		
		if(_positionActive == false)
		{
			OpenPosition(PositionType.UP);
		} 
		else 
		{
			ClosePosition();
		}
	}

	public void OnDownClick(BaseEventData eventData = null)
	{
		//dont allow direction changes!
		if(_positionActive && _positionType == PositionType.UP)
		{
			return;
		}
		
		if(_positionActive == false)
		{
			OpenPosition(PositionType.DOWN);
		}
		else 
		{
			ClosePosition();
		}
	}

	public void OnAmountClick(BaseEventData eventData = null)
	{
		if(eventData.selectedObject == null)
		{
			return;
		}

		//tutorial test
		if(AppDataHandler.tutorialViewed == false)
		{
			EventHandler.PostNotification("TutorialAction", TutorialActionType.TRADE_VALUE, true);
		}

		//selected amount has been changed
		UIController.instance.PositionValueChanged(eventData.selectedObject);
	}

	/// <summary>
	/// Only stores the pending leverage. It reaches a position through StartLeverageEvent or, when
	/// no position is open, at the next OpenPosition.
	/// </summary>
	public void SetLeverageState (ToggleState state, float amount)
	{
		if(state == ToggleState.ON)
		{
			_futureLeverage = amount;
		} 
		else 
		{
			_futureLeverage = 1f;
		}

		//if not in a position, now apply visual
		if(_positionActive == false)
		{
			UIController.instance.ApplyLeverageToActivePosition(_futureLeverage);
		}
	}

	/// <summary>
	/// Changes only the size of the next opened position; an open position keeps the stake it
	/// opened with.
	/// </summary>
	public void SetPositionValue(int index)
	{
		//set index and update actual value
		_positionValuesIndex = index;
		_positionSelectedValue = _positionValues[_positionValuesIndex];
		AppDataHandler.totalValueChanges++;
	}

	
	/// <summary>
	/// Leverage applies to an open position only while the event is active. Without an open
	/// position it waits in _activeLeverage for the next OpenPosition.
	/// </summary>
	public void StartLeverageEvent ()
	{
		_activeLeverage = _futureLeverage;
		if(_positionActive && _activeLeverage != 1f)
		{
			ApplyLeverageToActivePosition();
		}
	}	

	public void EndLeverageEvent ()
	{
		RemoveActiveLeverage();
	}

	public bool AmountsAreVisible()
	{
		return _positionActive == false && _positionUI.AmountsShowing() == true;
	}

	/// <summary>
	/// Profit is measured against the graph price at this moment.
	/// </summary>
	void OpenPosition(PositionType type)
	{
		_profit = 0f;
		_positionActive = true;
		_positionType = type;
		_positionOpenedParams.leverageWasSet = false;

		//testing input for tutorial OPEN_POSITION
		if(AppDataHandler.tutorialViewed == false)
		{
			EventHandler.PostNotification("TutorialAction", TutorialActionType.OPEN_POSITION, true);
		}

		_positionOpenPrice = _graphManager.GetPrice();
		_positionCash = _positionSelectedValue;
		_powerTradeType = PowerTradeType.NONE;
		_hasHighLoss = false;

		//test leverage is active
		_positionLeverage = _activeLeverage;
		// Leverage is used once: the position takes it, then both active and future leverage
		// return to 1 and the toggle UI is cleared.
		if(_activeLeverage != 1f)
		{
			EventHandler.PostNotification("LeverageApplied", _positionLeverage, true);
			_positionOpenedParams.leverageWasSet = true;
			RemoveActiveLeverage();
		}

		//build post UI
		_positionOpenedParams.type = _positionType;
		// The cast drops any fraction of the leverage for display.
		_positionOpenedParams.leverage = (int)_positionLeverage;
		_positionOpenedParams.amount = "$" + Tools.CompressedNumber(_positionCash, 0);

		UIController.instance.OpenPosition(_positionOpenedParams);
		_gameController.OnPositionOpened(type);

		// Starts the hold-bonus timer at the current interval, with no points and a zero profit
		// baseline.
		_bonusCountdown = _bonusUpdateIntervalRanges[_bonusUpdateIntervalIndex];
		_bonusLastProfit = 0f;
		_bonusPoints = 0;

		// Runs a full update straight away, so the profit and bonus displays appear at open rather
		// than after the first move.
		OnDayUpdate();
		UpdateProfitDisplay(true);
	}

	/// <summary>
	/// Order matters. Profit is refreshed from the price first. The power-trade or high-loss test
	/// runs on that raw profit. CalculateFinalProfit then needs _powerTradeType to add the bonus,
	/// and only the boosted profit goes into cash, the close params, the counters and the personal
	/// best.
	/// </summary>
	void ClosePosition()
	{
		UpdateProfit();

		//test for powertrade status
		if(_profit > 0)
		{
			TestIfPowerTrade();
		} 
		else 
		{
			TestIfHighLossTrade();
		}

		_profit = CalculateFinalProfit();
		UpdateCashPot(_profit);

		_positionActive = false;
 
		_positionClosedParams.profit = (int)Mathf.Round(_profit);
		_positionClosedParams.bonus = (int)Mathf.Round(_bonus);
		_positionClosedParams.isPowerTrade = _powerTradeType != PowerTradeType.NONE;
		_positionClosedParams.powerTradeType = _powerTradeType;
		_positionClosedParams.hasHighLoss = _hasHighLoss;

		SetProfitFeedback();

		//tutorial test
		if(AppDataHandler.tutorialViewed == false)
		{
			EventHandler.PostNotification("TutorialAction", TutorialActionType.ClOSE_POSITION, true);
		}

		_gameController.OnPositionClosed(_positionClosedParams);
		AppDataHandler.totalPositionsClosed++;
		Counters();

		//test for prrsonal best
		if((int)_profit > AppDataHandler.highestProfitTrade)
		{
			AppDataHandler.highestProfitTrade = (int)_profit;
		}
	}

	/// <summary>
	/// The hold bonus is checked first and returns early, so one trade earns at most one
	/// power-trade type. The percentage check uses the leveraged profit. For example, a 300,000
	/// stake with 39,000 profit gives a ratio of 0.13, which meets the first threshold.
	/// </summary>
	void TestIfPowerTrade()
	{
		//if its during the tutorial then force no power trade
		if(AppController.instance.skipTutorial == false && AppDataHandler.tutorialViewed == false)
		{
			_powerTradeType = PowerTradeType.NONE;
			return;
		}

		//test for bonus
		if(Tools.ConstrainInt(_bonusPoints, 0, 5) == 5)
		{
			_powerTradeType = PowerTradeType.BONUS;

			//bump up hold challenge duration
			IncreaseBonusIntervalIndex();

			//analytics tracking
			AppDataHandler.totalHoldBonus++;

			return;
		}

		//test for percentage
		if(_profit / _positionCash >= _highProfitRanges[_highProfitIndex])
		{
			// A percentage power trade steps the threshold up, so the next one needs 0.15.
			_powerTradeType = PowerTradeType.PERCENTAGE;

			//analytics bonus
			AppDataHandler.totalHighBonus++;
			IncreaseHighProfitIndex();
			return;
		}

		_powerTradeType = PowerTradeType.NONE;
	}

	void IncreaseBonusIntervalIndex()
	{
		_bonusUpdateIntervalIndex++;
		_bonusUpdateIntervalIndex = Tools.ConstrainInt(_bonusUpdateIntervalIndex, 0, _bonusUpdateIntervalRanges.Count - 1);
	}

	void IncreaseHighProfitIndex()
	{
		_highProfitIndex++;
		_highProfitIndex = Tools.ConstrainInt(_highProfitIndex, 0, _highProfitRanges.Count - 1);
	}

	void TestIfHighLossTrade()
	{
		// A loss of at least 10% of the stake counts as high loss. For example, -30,000 on 300,000
		// qualifies, while -29,000 does not.
		_hasHighLoss = Mathf.Abs(_profit) / _positionCash >= 0.1f;
	}

	/// <summary>
	/// Moves the event's leverage onto the open position, replacing its current leverage, then
	/// resets active leverage to 1. Future leverage is left as it is.
	/// </summary>
	void ApplyLeverageToActivePosition()
	{
		_positionLeverage = _activeLeverage;
		_activeLeverage = 1f;
		UIController.instance.RemoveLeverage();
		EventHandler.PostNotification("LeverageApplied", _positionLeverage, true);
	}

	void RemoveActiveLeverage()
	{
		_activeLeverage = 1f;
		_futureLeverage = 1f;
		UIController.instance.RemoveLeverage();
	}

	/// <summary>
	/// Profit is computed on the unleveraged stake, and leverage is applied last. Stake 300,000
	/// with ratio 1.01 gives 3,000, and leverage 2 makes it 6,000. A raw result under 1,000 in size
	/// becomes 0. Any raw result below 1,000 also clears the bonus points before leverage is
	/// applied.
	/// </summary>
	void UpdateProfit()
	{
		float ratio = CalculateTradeGainRatio();
		_profit = (_positionCash * ratio) - _positionCash;
		if(Mathf.Abs(_profit) < 1000) _profit = 0; //filter < 1000s
		if(_profit < 1000) _bonusPoints = 0;
		_profit *= _positionLeverage;
	}

	/// <summary>
	/// A DOWN position mirrors the price move. With an open price of 100 and a current price of 98,
	/// d is 2 and the ratio is 102 / 100 = 1.02, the same gain an UP position gets from 100 to 102.
	/// </summary>
	float CalculateTradeGainRatio()
	{
		float currentPrice = _graphManager.GetPrice();
		float ratio = currentPrice / _positionOpenPrice;

		//for down position devide by other way
		if(_positionType == PositionType.DOWN)
		{
			float d = _positionOpenPrice - currentPrice;
			ratio = (_positionOpenPrice + d) / _positionOpenPrice;
		}
		
		return ratio;
	}

	/// <summary>
	/// The countdown ticks on every call, so an unforced refresh happens at most once per 25 calls
	/// after the first 30. A forced call also restarts it.
	/// </summary>
	void UpdateProfitDisplay(bool forceUpdate = false)
	{
		//update if countdown or forced
		_updateProfitDisplayCountdown--;
		if(_updateProfitDisplayCountdown <= 0 || forceUpdate == true)
		{
			
			if(_profit == 0f)
			{
				_positionUpdateParams.profit = "$0";
				_positionUpdateParams.direction = ProfitLossType.NONE;
				_positionUpdateParams.directionLabel = "TRADE PROFIT";
			}
			else
			{
				_positionUpdateParams.profit = Tools.NumberPrefx(_profit,true) + "$" + Tools.CompressedNumber(Mathf.Abs(_profit), 0);
				_positionUpdateParams.direction = _profit > 0 ? ProfitLossType.GAIN : ProfitLossType.LOSS;
				_positionUpdateParams.directionLabel = _positionUpdateParams.direction == ProfitLossType.LOSS ? "TRADE LOSS" : "TRADE PROFIT";
			}
			
			UIController.instance.UpdateProfitDisplay(_positionUpdateParams);
			_updateProfitDisplayCountdown = 25;
		}
	}

	/// <summary>
	/// A hold bonus adds 25% and a percentage bonus adds 15%. For example, 40,000 profit with a
	/// percentage bonus gives a 6,000 bonus and 46,000 final profit. The bonus is kept in _bonus
	/// for the close params.
	/// </summary>
	float CalculateFinalProfit () 
	{
		_bonus = 0f;

		//determine back type and calc
		if(_powerTradeType == PowerTradeType.BONUS)
		{
			_bonus = _profit * 0.25f;
		} 
		else if(_powerTradeType == PowerTradeType.PERCENTAGE)
		{	
			_bonus = _profit * 0.15f;
		}

		float finalProfit = _profit + _bonus;
		return finalProfit;
	}

	void UpdateCashPot(float amount)
	{
		_cash += amount;
		_hudManager.UpdateCashDisplay(_cash);
		AppDataHandler.cash = (int)_cash;
	}

	void SetProfitFeedback()
	{
		// Only a final profit above 1,000 in size gets gain or loss feedback. Smaller results show
		// as NONE with an empty label. This step also replaces the rounded bonus with a truncated
		// one.
		if(Mathf.Abs(_profit) > 1000)
		{
			_positionClosedParams.type = _profit > 0 ? ProfitLossType.GAIN : ProfitLossType.LOSS;
			_positionClosedParams.profitLabel = _positionClosedParams.type == ProfitLossType.GAIN ? "Trade profit" : "Big Loss!";
			_positionClosedParams.profitPrefix = _positionClosedParams.type == ProfitLossType.GAIN ? "+" : string.Empty;

			_positionClosedParams.bonus = (int)_bonus;
			if(_positionClosedParams.isPowerTrade)
			{
				_positionClosedParams.bonusLabel = _powerTradeType == PowerTradeType.BONUS ? "Hold bonus" : "Profit bonus" ;
			}
			
		}
		else
		{
			_positionClosedParams.type = ProfitLossType.NONE;
			_positionClosedParams.profitLabel = string.Empty;
		}
	}

	/// <summary>
	/// Any non-positive profit restarts the whole hold challenge. At each interval, a profit above
	/// the previous check adds a point and one below it removes a point. For example, checks at
	/// 5,000 then 8,000 then 7,000 go +1, +1, -1.
	/// </summary>
	void CalculateBonus()
	{
		//reset and if no profit dont handle anything
		if(_profit <= 0f)
		{
			_bonusPoints = 0;
			_bonusLastProfit = 0f;
			_bonusCountdown = _bonusUpdateIntervalRanges[_bonusUpdateIntervalIndex];
			return;
		}

		//countdown to hold reward
		_bonusCountdown--;
		if(_bonusCountdown <= 0)
		{
			//test for losing money this 'hour'
			int adjust = 0;
			SoundAudio sfx = SoundAudio.BONUS_DOWN;
			if(_profit > _bonusLastProfit)
			{
				adjust++;
				// Plays the louder sound when this step reaches the fifth point.
				sfx = _bonusPoints >= 4 ? SoundAudio.BONUS_UP_5 : SoundAudio.BONUS_UP;
			}
			else if(_profit < _bonusLastProfit)
			{
				adjust = -1;
			}

			//update points
			_bonusPoints += adjust;

			//constrain the points to max of 3 until part 1 of opening is complete
			if(AppController.instance.skipTutorial == false && AppDataHandler.tutorialViewed == false && _bonusPoints > 3)
			{
				_bonusPoints = 3;
			}

			//cap audio clips during tutorial, but still allow up to max 5
			if(_bonusPoints != 6 && _bonusPoints != -1)
			{
				// A score of 6 or -1 is out of range and is clamped below, so no sound plays for
				// it. Sounds play only once the tutorial is skipped or viewed.
				if(AppController.instance.skipTutorial == true || AppDataHandler.tutorialViewed == true)
				{
					AudioController.instance.PlayAudio(sfx);
				}
			}
			
			_bonusLastProfit = _profit;
			_bonusCountdown = _bonusUpdateIntervalRanges[_bonusUpdateIntervalIndex];
			// Clamped after the sound check, so points stay between 0 and 5 for TestIfPowerTrade
			// and the display.
			_bonusPoints = Tools.ConstrainInt(_bonusPoints, 0, 5);
		}
	}

	void UpdateBonusDisplay()
	{
		UIController.instance.UpdatePositionBonus(_bonusPoints, _profit);
	}

	/// <summary>
	/// Uses the rounded final profit, so a trade that rounds to 0 counts as neither a gain nor a
	/// loss.
	/// </summary>
	void Counters()
	{
		if(_positionClosedParams.profit > 0)
		{
			_gameDataManager.gainsCounter++;
		} 
		else if(_positionClosedParams.profit < 0)
		{
			_gameDataManager.loseCounter++;
		}

		if(_positionClosedParams.isPowerTrade == true)
		{
			_gameDataManager.powerTradeCounter++;
		}
	}
}
