/*
 * Formats the price, direction, days left and volatility into one reused HUDUpdateUIParameters
 * object and sends it through UIController, and formats the cash labels the same way. The
 * constructor reads hudUI from UIController.instance, so that instance must already exist.
 * SetDependencies must come before Reset or MarketOpen.
 */
using UnityEngine;

public class HUDManager 
{
	private GameDataManager			_gameDataManager;
	private GameObject				_gameObject;
	private HUDUI					_hudUI;
	
	/// <summary>
	/// The same object is reused, and every OnNextPoint call overwrites each of its fields.
	/// </summary>
	private HUDUpdateUIParameters	_updateHUDParams = new HUDUpdateUIParameters();

	
	public HUDManager()
	{
		_hudUI = UIController.instance.hudUI;
	}

	public void SetDependencies(GameDataManager gameDataManager)
	{
		_gameDataManager = gameDataManager;
	}

	public void Reset()
	{
		// With a challenge active, the label shows the challenger's initials and the starting
		// cash. The HUD then shows the commodity's start price, DOWN, the full day count and mid
		// volatility.
		string playerName = string.Empty;
		if(_gameDataManager.challengeActive)
			playerName = "(" + _gameDataManager.challengerIntials + " $" + Config.START_CASH.ToString("#,#") + ")";

		UIController.instance.UpdateHUDPlayerHistoricCash(playerName);
		if(GameController.instance.activeCommodity != null)
			OnNextPoint(GameController.instance.activeCommodity.data.startPrice, PriceDirectionType.DOWN,Config.TOTAL_DAYS, 0.5f);
	}

	public void MarketOpen(bool hasChallenge = false)
	{
		if(hasChallenge)
		{
			_hudUI.ActivateChallengeDisplay(_gameDataManager.challengerIntials);
		}
	}

	public void OnNextPoint(float price, PriceDirectionType priceDirection, int daysRemaining, float volitilty, bool highVolModeActive = false)
	{
		// For example, a price of 3.456 becomes "$3.46". Volatility of 0.33 or less is low, 0.66
		// or less is mid, and above that is high, so 0.5 shows "mid".
		_updateHUDParams.price = "$" + price.ToString("F2");
		_updateHUDParams.direction = priceDirection;
		_updateHUDParams.days = daysRemaining.ToString() + "d";
		_updateHUDParams.lastDays = daysRemaining <= Config.LAST_DAYS_AT;

		if(volitilty <= .33f)
			_updateHUDParams.volitilty = "low";
		else if(volitilty <= .66f)
			_updateHUDParams.volitilty = "mid";
		else
			_updateHUDParams.volitilty = "high";

		_updateHUDParams.highVolModeActive = highVolModeActive;

		UIController.instance.UpdateHUD(_updateHUDParams);
	}
	
	public void UpdateCashDisplay(float cash)
	{
		UIController.instance.UpdateHUDCashDisplay("$" + cash.ToString("n0"));
	}

	public void UpdatePlayerHistoricCash(float cash, string playerName)
	{
		UIController.instance.UpdateHUDPlayerHistoricCash("(" + playerName + " $" + cash.ToString("n0") + ")");
	}

	public void OnGameUpdate()
	{
	}
	
	public void OnMoveUpdate(float moveRate)
	{
	}
}
