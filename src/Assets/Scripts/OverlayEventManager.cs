/*
 * Turns a timeline event config into the parameters for one of three overlay UIs and hands them to
 * UIController. ShowEvent stores the config in _activeConfig, and every Setup method reads that
 * field. Supply/demand and volatility events fill a two-slot key-factor panel. Flow and macro
 * events fill a shared bullet-list panel; macro events also get summary insight stats derived from
 * their bullets. The _macroEventShown flag ties the two panels together: it decides whether a flow
 * overlay offers leverage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class OverlayEventManager 
{
	GameController _gameController;
	GameDataManager _gameDataManger;
	GraphManager _graphManger;
	TimelineEventConfig _activeConfig;
        /// <summary>
        /// Starts true, so flow overlays offer leverage by default. MarketOpen clears it when the
        /// tutorial has not been viewed, and only SetupMacroOverlay sets it back, so in that case
        /// leverage stays off on flow overlays until a macro event has appeared.
        /// </summary>
        bool _macroEventShown = true;	

	public OverlayEventManager()
	{

	}

	public void MarketOpen()
	{
		// Runs per market open, so an earlier macro event does not carry the flag over while the
		// tutorial is still unviewed.
		if(!AppDataHandler.tutorialViewed)
		{
			_macroEventShown = false;
		}
	}

	public void SetDependencies (GameController gameController, GameDataManager gameDataManager, GraphManager graphManager)
	{
		_gameController = gameController;
		_gameDataManger = gameDataManager;
		_graphManger = graphManager;
	}

	public void OnGameUpdate ()
	{
		
	}

	public void OnMoveUpdate (float moveRate)
	{
		
	}

	/// <summary>
	/// Must run before any Setup method, because they all read _activeConfig rather than taking the
	/// config as an argument. A type outside these four stores the config but shows nothing.
	/// </summary>
	public void ShowEvent(TimelineEventConfig config)
	{
		_activeConfig = config;
		if(config.eventType == TimelineEventType.SUPPLYDEMAND)
		{
			SetupSuppyDemandEvent();
		}
		else if(config.eventType == TimelineEventType.VOLITILTY)
		{
			SetupVolitilyEvent();
		}
		else if(config.eventType == TimelineEventType.FLOW)
		{
			SetupFlowOverlay();
		}
		else if(config.eventType == TimelineEventType.MACRO)
		{
			SetupMacroOverlay();
		}
	}

	public void FlowContinuePress()
	{
		// Both continue handlers pass the same arguments to SetNormalMoveRate before hiding their
		// panel.
		_gameController.SetNormalMoveRate(2f, 0.6f);
		UIController.instance.HideFlowEventUI();
	}

	public void MacroContinuePress()
	{
		_gameController.SetNormalMoveRate(2f, 0.6f);
		UIController.instance.HideMacroEventUI();
	}

	void SetupSuppyDemandEvent()
	{
		KeyFactorEventUIParameters uiParams = new KeyFactorEventUIParameters();
		uiParams.eventType = TimelineEventType.SUPPLYDEMAND;
		uiParams.slot2Active = false;
		// trackBlock is copied through unchanged from the config's targetBlock.
		uiParams.trackBlock = _activeConfig.targetBlock;

		//test to see if more than one factor
		if(_activeConfig.eventType == TimelineEventType.SUPPLYDEMAND && _activeConfig.supplyDemandType == SupplyDemandType.BOTH)
		{
			// A BOTH event uses two slots. Slot 1 is then always supply and slot 2 demand, and the
			// single-slot supporting copy is skipped.
			uiParams.slot2Active = true;
		}

		string productName = string.Empty;
		float percentage = 0f;
		string label = string.Empty;
		ProductIconType productIcon = ProductIconType.SUPPLY;

		//first slot supply, if of only one type or if both, first is always supply
		if(_activeConfig.supplyDemandType == SupplyDemandType.SUPPLY || _activeConfig.supplyDemandType == SupplyDemandType.BOTH)
		{
			productName = GameController.instance.activeCommodity.data.supplyProduct.ToUpper();
			percentage = _activeConfig.supplyLevel;
			label = "SUPPLY ";
			productIcon = ProductIconType.SUPPLY;
		}
		else //otherwise grab demand props
		{
			productName = GameController.instance.activeCommodity.data.demandProduct.ToUpper();
			percentage = _activeConfig.demandLevel;
			label = "DEMAND ";
			productIcon = ProductIconType.DEMAND;
		}
		
		uiParams.slot1ProductName = productName;
		uiParams.slot1ProductIcon = productIcon;
		uiParams.slot1Percentage = percentage;
		uiParams.slot1Symbol = Tools.NumberPrefx(percentage, false);
		// Zero counts as a decrease, so a level of 0 is labelled "SUPPLY DECREASE" or "DEMAND
		// DECREASE".
		string direction = uiParams.slot1Percentage > 0 ? "INCREASE" : "DECREASE";
		uiParams.slot1Label = label + direction;

		//if we are doing both, grab demand props and apply to slot two
		if(uiParams.slot2Active == true)
		{
			// Mirrors the slot 1 demand branch but always reads demandLevel, because supply
			// already went into slot 1.
			productName = GameController.instance.activeCommodity.data.demandProduct.ToUpper();
			uiParams.slot2ProductName = productName;
			uiParams.slot2ProductIcon = ProductIconType.DEMAND;
			uiParams.slot2Percentage = _activeConfig.demandLevel;
			uiParams.slot2Symbol = Tools.NumberPrefx(_activeConfig.demandLevel, false);
			direction = uiParams.slot2Percentage > 0 ? "INCREASE" : "DECREASE";
			uiParams.slot2Label = "DEMAND " + direction;
		} 
		else 
		{	
			//single slot, get supporting copy and append to slot 1 for summary
			uiParams.slot1ExtraCopy = GameController.instance.activeCommodity.GetSupplyDemandSupporting(uiParams.slot1Percentage, _activeConfig.supplyDemandType, direction);
		}

		//send to ui manager
		UIController.instance.ShowKeyFactorEventUI(uiParams);
	}

	void SetupVolitilyEvent()
	{
		KeyFactorEventUIParameters uiParams = new KeyFactorEventUIParameters();
		uiParams.eventType = TimelineEventType.VOLITILTY;
		uiParams.slot2Active = false;
		uiParams.trackBlock = _activeConfig.targetBlock;
		
		// Volatility events always use one slot with fixed "EXTREME" text. The title and copy come
		// from the settings keys rather than from the config's levels.
		uiParams.slot1ProductName = GameController.instance.activeCommodity.data.volProduct;
		uiParams.slot1ProductIcon = ProductIconType.VOLITILTY;
		uiParams.slot1PercentageLabel = "EXTREME";
		uiParams.slot1Symbol = string.Empty;
		uiParams.slot1Label = GameController.instance.settingsManager.GetValue<string>("HIGH_VOLATILITY_TITLE");
		uiParams.slot1ExtraCopy = GameController.instance.settingsManager.GetValue<string>("HIGH_VOLATILITY_COPY");

		//send to ui manager
		UIController.instance.ShowKeyFactorEventUI(uiParams);
	}

	void SetupFlowOverlay()
	{
		// Dates for the three story points are taken at fixed offsets from the event's graph
		// point: pointIndex, pointIndex + 6 and pointIndex + 10. For example, pointIndex 40 reads
		// the dates of points 40, 46 and 50.
		FlowDataObject data = _gameDataManger.GetFlowEvent(_activeConfig.id);
		data.story_point_1_date = _graphManger.GetPointDate(_activeConfig.pointIndex);
		data.story_point_2_date = _graphManger.GetPointDate(_activeConfig.pointIndex + 6);
		data.story_point_3_date = _graphManger.GetPointDate(_activeConfig.pointIndex + 10);

		MacroFlowUIParameters uiParams = new MacroFlowUIParameters();
		uiParams.trackBlock = _activeConfig.targetBlock;
		uiParams.leverageCopy = "Leverage x2";
		// Offered only while _macroEventShown is set (see the field).
		uiParams.leverageActive = _macroEventShown;
		uiParams.headline = data.headline;
		uiParams.productName = GameController.instance.activeCommodity.data.flowProduct.ToUpper();
		uiParams.insight = data.product_insight;
		uiParams.bullets = CreateFlowBullets(data);
		

		//send to ui manager
		UIController.instance.ShowFlowEventUI(uiParams);
	}

	/// <summary>
	/// Builds up to three bullets, one per story point whose trimmed text is non-empty, keeping the
	/// order 1, 2, 3. With only story 2 filled, the list holds one bullet carrying story 2's image
	/// and date.
	/// </summary>
	List<MacroFlowBulletPoint> CreateFlowBullets(FlowDataObject data)
	{
		MacroFlowBulletPoint bulletData;
		List<MacroFlowBulletPoint> bullets = new List<MacroFlowBulletPoint>();

		//first copy content bullet
		if(data.story_point_1.Trim() != string.Empty)
		{
			bulletData = new MacroFlowBulletPoint();
			bulletData.copy = data.story_point_1.Trim();
			bulletData.image = data.story_point_1_image;
			bulletData.date = data.story_point_1_date;
			bulletData.type = TimelineEventType.FLOW;
			bullets.Add(bulletData);
		}

		//optional flow story 2
		if(data.story_point_2.Trim() != string.Empty)
		{
			bulletData = new MacroFlowBulletPoint();
			bulletData.copy = data.story_point_2.Trim();
			bulletData.image = data.story_point_2_image;
			bulletData.date = data.story_point_2_date;
			bulletData.type = TimelineEventType.FLOW;
			bullets.Add(bulletData);
		}

		//optional flow story 3
		if(data.story_point_3.Trim() != string.Empty)
		{
			bulletData = new MacroFlowBulletPoint();
			bulletData.copy = data.story_point_3.Trim();
			bulletData.image = data.story_point_3_image;
			bulletData.date = data.story_point_3_date;
			bulletData.type = TimelineEventType.FLOW;
			bullets.Add(bulletData);
		}

		return bullets;
	}

	void SetupMacroOverlay()
	{
                // Sets the flag before anything else, so any later flow overlay offers leverage.
                _macroEventShown = true;
		MacroDataObject data = _gameDataManger.GetMacroEvent(_activeConfig.id);

		MacroFlowUIParameters uiParams = new MacroFlowUIParameters();
		uiParams.trackBlock = _activeConfig.targetBlock;
		uiParams.headline = data.popup_subtitle;
		uiParams.productName = Config.GENRIC_PRODUCT_SUITE_NAME;
		uiParams.leverageCopy = "Leverage x3";
		uiParams.leverageActive = true;
		uiParams.bullets = CreateMacroBullets(data);
		// Must follow CreateMacroBullets, since the insight stats are read back out of the
		// finished bullet list.
		uiParams.insightStats = CreateMacroInsightStats(uiParams.bullets);
		
		//send to ui manager
		UIController.instance.ShowMacroEventUI(uiParams);
	}

	/// <summary>
	/// The opening bullet is always added first with the full summary, even when empty. Each stat
	/// bullet after it appears only if its product name is non-empty after trimming. Their order is
	/// supply, demand, then volatility, and CreateMacroInsightStats relies on that.
	/// </summary>
	List<MacroFlowBulletPoint> CreateMacroBullets(MacroDataObject data)
	{
		MacroFlowBulletPoint bulletData;
		List<MacroFlowBulletPoint> bullets = new List<MacroFlowBulletPoint>();

		//first copy content bullet
		bulletData = new MacroFlowBulletPoint();
		bulletData.bulletType = MacroBulletType.OPENING;
		bulletData.copy = data.full_summary;
		bulletData.image = data.image;
		bulletData.type = TimelineEventType.MACRO;
		bullets.Add(bulletData);

		//optinoal supply stat
		if(data.product_supply.Trim() != string.Empty)
		{
			bulletData = new MacroFlowBulletPoint();
			bulletData.bulletType = MacroBulletType.STAT;
			bulletData.statType = MacroBulletStatType.SUPPLY;
			bulletData.copy = data.product_supply_copy.Trim();
			bulletData.statProduct = data.product_supply.Trim();
			// The icon is stored as the enum's name string, not as the enum value used by the
			// key-factor panel.
			bulletData.statProductIcon = ProductIconType.SUPPLY.ToString();
			bulletData.statPercentage = data.supply_effect;
			bulletData.statLabel = GetStatLabel(bulletData);
			bulletData.image = GetStatImage(bulletData);
			bullets.Add(bulletData);
		}
		
		//optinoal demand stat
		if(data.product_demand.Trim() != string.Empty)
		{
			bulletData = new MacroFlowBulletPoint();
			bulletData.bulletType = MacroBulletType.STAT;
			bulletData.statType = MacroBulletStatType.DEMAND;
			bulletData.copy = data.product_demand_copy.Trim();
			bulletData.statProduct = data.product_demand.Trim();
			bulletData.statProductIcon = ProductIconType.DEMAND.ToString();
			bulletData.statPercentage = data.demand_effect;
			bulletData.statLabel = GetStatLabel(bulletData);
			bulletData.image = GetStatImage(bulletData);
			bullets.Add(bulletData);
		}
		
		//optinoal volitilty stat
		if(data.product_vol.Trim() != string.Empty)
		{
			bulletData = new MacroFlowBulletPoint();
			bulletData.bulletType = MacroBulletType.STAT;
			bulletData.statType = MacroBulletStatType.VOLITILTY;
			bulletData.copy = data.product_vol_copy.Trim();
			bulletData.statProduct = data.product_vol.Trim();
			bulletData.statProductIcon = ProductIconType.VOLITILTY.ToString();
			bulletData.statPercentage = data.vol_effect;
			bulletData.statLabel = GetStatLabel(bulletData);
			bulletData.image = GetStatImage(bulletData);
			bullets.Add(bulletData);
		}

		return bullets;
	}

	/// <summary>
	/// Starts at index 1 to skip the opening bullet, which CreateMacroBullets always puts at index
	/// 0. Only STAT bullets that are not FLOW become stats, each keeping the bullet's percentage.
	/// </summary>
	List<MacroInsightStat> CreateMacroInsightStats (List<MacroFlowBulletPoint> bulletsData)
	{
		MacroInsightStat stat;
		List<MacroInsightStat> stats = new List<MacroInsightStat>();
		
		//run through bullets and pull stat info
		for(int i = 1; i < bulletsData.Count; i++)
		{
			bool isRelevant = bulletsData[i].bulletType == MacroBulletType.STAT;
			bool isValidType = bulletsData[i].statType != MacroBulletStatType.FLOW; //dont show flow type
			if(isRelevant && isValidType)
			{
				stat = new MacroInsightStat();
				stat.percent = bulletsData[i].statPercentage;

				// For volatility, the label comes from the active config's volLevel, not from the
				// bullet's percentage, and the image name is fixed.
				if(bulletsData[i].statType == MacroBulletStatType.VOLITILTY)
				{
					stat.label = GetVolStatLabel();
					stat.image = "volitilyTool";
				}
				else
				{
					stat.label = GetStatLabel(bulletsData[i]);
					stat.image = GetStatImage(bulletsData[i]);
				}
				
				stats.Add(stat);
			}
		}

		return stats;
	}

	/// <summary>
	/// Splits volLevel into three bands: below 0.33 is Low, below 0.66 is Medium, anything else is
	/// High. For example, 0.5 gives "MEDIUM VOLATILITY" and 0.66 gives "HIGH VOLATILITY".
	/// </summary>
	string GetVolStatLabel()
	{
		string vol = "High";

		if(_activeConfig.volLevel < 0.33f)
		{
			vol = "Low";
		} 
		else if(_activeConfig.volLevel < 0.66f)
		{
			vol = "Medium";
		}

		return (vol + " Volatility").ToUpper();
	}

	/// <summary>
	/// Anything that is neither DEMAND nor VOLITILTY is named "Supply". A percentage within ±2,
	/// inclusive, counts as stable. For example, -5 on a supply bullet gives "SUPPLY DECREASE" and
	/// 2 gives "STABLE SUPPLY".
	/// </summary>
	string GetStatLabel (MacroFlowBulletPoint bullet)
	{
		string type = bullet.statType == MacroBulletStatType.DEMAND ? "Demand" : "Supply";
		if(bullet.statType == MacroBulletStatType.VOLITILTY)
		{
			type = "Volatility";
		}

		string output;

		if(bullet.statPercentage < -2)
		{
			output = type + " decrease";
		} 
		else if(bullet.statPercentage > 2)
		{
			output = type + " increase";
		}
		else
		{
			output = "Stable " + type;
		}

		return output.ToUpper();
	}

	/// <summary>
	/// Uses the same ±2 bands as GetStatLabel, so the image always agrees with the label. For
	/// example, 3 gives "up", -2 gives "stable" and -2.5 gives "down".
	/// </summary>
	string GetStatImage (MacroFlowBulletPoint bullet)
	{
		string type;

		if(bullet.statPercentage < -2)
		{
			type = "down";
		} 
		else if(bullet.statPercentage > 2)
		{
			type = "up";
		}
		else
		{
			type = "stable";
		}

		return type;
	}
}
