/*
 * Scrolls a price graph along a timeline of plot points. OnMoveUpdate adds up horizontal movement,
 * and each time the total passes one point's width, NextPoint advances the current index.
 * NextPoint also recomputes the target display range, posts line-event and close-countdown
 * notifications, and reports the new point to the game controller. Between points, SetPrice
 * interpolates the price from the current point to the next. Two GraphProcessedPoints hold the
 * points to the left and right of the current one; only the left set is drawn. The expected call
 * order is SetDependencies and Init, then SelectCommodity, Reset (which needs an active commodity)
 * and SetPointData, all before any move update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GraphManager 
{
	private GameController				_gameController;
	private GraphLine					_graphLine;
	private GraphLight					_graphLight;
	private GraphPriceLine				_graphPriceLine;
	private GraphHistoryPoint			_graphHistoryPoint;
	private GraphProcessedPoints		_leftGraphData;
	private GraphProcessedPoints		_rightGraphData;

	private List<TimelinePlotPoint>		_dataPoints;
	/// <summary>
	/// Position in _dataPoints of the point at the current graph x. SetPrice also reads the next
	/// entry, so at least one point must exist beyond this index.
	/// </summary>
	private int							_currentPointIndex = 0;
	private bool						_activePosition;
	private float						_price;
	private int							_day;
	private int							_daysRemaining;
	/// <summary>
	/// How far the graph has moved past the current point. After each update it stays below
	/// Config.UNITY_MEASURES_PER_POINT_X, and it doubles as the interpolation fraction.
	/// </summary>
	private float						_pointMoveTrack = 0;

	// config values
	private float 						_graphHeight;
	private float 						_graphWidth;
	private int 						_visibleGraphPoints;
	private int 						_visibleGraphPointsRight;
	private int							_totalPointsRight;
	
	private float						_minDisplayRange;				// display range scales with volatility, fed into each commodity
	private float						_displayRangeMaxUnusedSpace;	// movement up of the price range - scales with volatility, fed into each commodity
	private float						_displayRangePadding;			// how much buffer there is above & below the range

	private int							_sentiment = 1;
	private float						_supply = .5f;
	private float						_demand = .5f;
	private float						_volatility = .5f;

	/// <summary>
	/// Starting values for the visible price range. Reset replaces them for OIL and LNG, while
	/// other commodity types keep whatever range was there before.
	/// </summary>
	private float						_displayRangeMin = 38;
	private float						_displayRangeMax = 62;
	private float						_displayRangeMinTarget = 38;
	private float						_displayRangeMaxTarget = 62;
	/// <summary>
	/// Point index that maps to the left x origin. It rises by one with each NextPoint, and event x
	/// positions are measured relative to it.
	/// </summary>
	private int							_baseIndex;
	private int							_orginalBaseIndex;

	private HUDUpdateUIParameters		_hudUpdateParams = new HUDUpdateUIParameters();

	private bool						_highVolActive = false;
	private bool						_flowActive = false;
	private bool						_macroActive = false;
	private bool						_supplyActive = false;

	private bool						_closeCountdownActive = false;

	private bool 						_marketClosed = false;

	private bool 						_hasValueTipTrigger = false;

    // for position stats
    private float _totalMove = 0.0f;

    public GraphManager(){
	}

	public void SetDependencies(GameController gameController)
	{
		_gameController = gameController;
	}

	public void Init()
	{
		SetGraphConfig();
		CreateGraphElements();
	}

	public void SetPointData(List<TimelinePlotPoint> plotPoints, bool setPrice = false)
	{
		// Both point sets share the same list. With setPrice, the method computes the price,
		// advances one point, marks a position active and runs a zero move to redraw.
		_dataPoints = plotPoints;
		_leftGraphData.SetPointData(_dataPoints);
		_rightGraphData.SetPointData(_dataPoints);

		if(setPrice)
		{
			SetPrice();
			NextPoint();
			_activePosition = true;
			OnMoveUpdate(0);
		}
	}
	
	public void OnGameUpdate()
	{
	}
	

	//This clears the game
	public void Reset()
	{
		// Reads the active commodity, so one must be selected first. For example, an OIL start
		// price of 70 gives a 58..82 range, and an LNG start price of 10 gives 4..16. The index is
		// set to 40 before CreateGraphElements so that the left and right ranges are built around
		// it.
		_baseIndex = _orginalBaseIndex;
		_currentPointIndex 			= 40;
		_marketClosed				= false;
		_activePosition				= false;
		_closeCountdownActive		= false;

		_highVolActive				= false;
		_supplyActive				= false;
		_flowActive					= false;
		_macroActive				= false;

		_hasValueTipTrigger			= false;

		if(GameController.instance.activeCommodity.data.type == CommodityType.OIL)
		{
			float startPrice = GameController.instance.activeCommodity.data.startPrice;
			_displayRangeMin = startPrice - 12;
			_displayRangeMax = startPrice + 12;

			_displayRangeMinTarget = startPrice - 12;
			_displayRangeMaxTarget = startPrice + 12;
		}
		else if(GameController.instance.activeCommodity.data.type == CommodityType.LNG)
		{
			float startPrice = GameController.instance.activeCommodity.data.startPrice;
			_displayRangeMin 		= startPrice - 6;
			_displayRangeMax 		= startPrice + 6;

			_displayRangeMinTarget = startPrice - 6;
			_displayRangeMaxTarget = startPrice + 6;
		}

		_graphLine.Reset();
		_graphPriceLine.Reset();
		_graphLight.Reset();
		_graphHistoryPoint.Reset();

		_leftGraphData.Reset();
		_rightGraphData.Reset();

		CreateGraphElements();

		_graphLight.SetX(_graphWidth);

		_graphLine.SetX(0);
	}

	
	/*
	 * 
	 * Game update
	 * 
	 */
	public void OnMoveUpdate(float moveRate)
	{	
        // Worked example with a point width of 10: a track of 8 plus a move of 3 gives 11. That
        // crosses a point, so the track becomes 1, the graph advances one point, and the points
        // move by the leftover 1 rather than by 3.
        _pointMoveTrack += moveRate;

		if(_pointMoveTrack >= Config.UNITY_MEASURES_PER_POINT_X)
		{
			_pointMoveTrack = _pointMoveTrack - Config.UNITY_MEASURES_PER_POINT_X;
			NextPoint();

            // Continuing the example, a move of 3 with a leftover of 1 adds 2 here.
            float moveRateCount = moveRate - _pointMoveTrack; // ensure we only count proper movements - we are skipping some moves here

            _totalMove += moveRateCount;

            MoveGraphPoints(_pointMoveTrack);
			DrawGraph();

			if(_activePosition)
			{
				_graphHistoryPoint.OnMoveUpdate(moveRate);
				_graphPriceLine.OnMoveUpdate(moveRate);
			}

			// set colour of light after _baseIndex index has been adjusted in moveGraph
			SetPrice();
			// On a frame that crosses a point, this return skips the days-remaining update, the
			// light's Y update and the range easing.
			return;
		}
		else
		{
			MoveGraphPoints(moveRate);
			DrawGraph();
			SetPrice();
		}

		SetDaysRemaining();


		SetYPositions();

		if(_activePosition)
		{
			_graphHistoryPoint.OnMoveUpdate(moveRate);
			_graphPriceLine.OnMoveUpdate(moveRate);
		}

		// this smooths the transitions of the graph on position opens & closes
		SetDisplayRangeToTarget(moveRate);
	}
	
	/// <summary>
	/// Matches each point's own index field, not its position in the list. Returns an empty string
	/// when no point matches.
	/// </summary>
	public string GetPointDate(int pointIndex)
	{
		for(int i = 0; i < _dataPoints.Count; ++i)
		{
			if(_dataPoints[i].index == pointIndex)
			{
				return _dataPoints[i].date;
			}
		}

		return string.Empty;
	}

	public bool HasValueTipTrigger(int pointIndex)
	{
		// Once a trigger is found, the result stays true until ResetValueTipTrigger is called.
		if(_hasValueTipTrigger)
			return true;

		for(int i = 0; i < _dataPoints.Count; ++i)
		{
			if(_dataPoints[i].index == pointIndex && _dataPoints[i].triggerValueTip)
			{
				_hasValueTipTrigger = true;
				return true;
			}
		}

		return false;
	}

	public void ResetValueTipTrigger()
	{
		_hasValueTipTrigger = false;
	}

	public bool IsNormalBlock(int pointIndex)
	{
		for(int i = 0; i < _dataPoints.Count; ++i)
		{
			if(_dataPoints[i].index == pointIndex)
			{
				return _dataPoints[i].periodEventType == TimelineEventType.NONE;
			}
		}

		// An index with no matching point counts as a normal block.
		return true;
	}

	public TimelineEventConfig FindNextEventFromPoint(int pointIndex)
	{		
		// The search covers the points after pointIndex up to the end of the right-hand window,
		// limited by the list size. For example, with current 40, a right window of 30 and
		// pointIndex 45, it scans points 46 to 69. A timeline event takes precedence over a line
		// event on the same point.
		int max = _currentPointIndex + _totalPointsRight;
		max = Tools.ConstrainInt(max, pointIndex, _dataPoints.Count);
		for(int i = pointIndex+1; i < max; ++i)
		{
			if(_dataPoints[i].hasTimelineEvent)
			{
				TimelineEventConfig output = new TimelineEventConfig();
				output.pointIndex 	= i;
				output.x 			= UnitsHandler.GetXFromPointIndex(i-_baseIndex);
				output.eventType 	= _dataPoints[i].eventType;

				if(output.eventType == TimelineEventType.SUPPLYDEMAND)
				{
					output.id				= _dataPoints[i].flowEventId;
					output.supplyDemandType	= _dataPoints[i].suppyDemandType;
					output.supplyLevel		= _dataPoints[i].supplyEventShare;
					output.demandLevel		= _dataPoints[i].demandEventShare;
                    output.durationPoints   = _dataPoints[i].eventDuration;
                    output.durationDays     = _dataPoints[i].eventDuration / Config.POINTS_PER_DAY;
				}
				else if(output.eventType == TimelineEventType.VOLITILTY)
				{
					output.id		= _dataPoints[i].macroEventId;
					output.volLevel	= _dataPoints[i].volatility;
				}
				else if(output.eventType == TimelineEventType.FLOW)
				{
					output.id		= _dataPoints[i].flowEventId;
				}
				else if(output.eventType == TimelineEventType.MACRO)
				{
					output.id		= _dataPoints[i].macroEventId;
				}

                // These two fields are set for every event type, after the type-specific branches
                // above.
                output.durationPoints = _dataPoints[i].eventDuration;
                output.durationDays = _dataPoints[i].eventDuration / Config.POINTS_PER_DAY;

                // Uses the point data's real duration, which is read before the forced value below
                // replaces it.
                output.edgeX = UnitsHandler.GetXFromPointIndex(i + output.durationPoints - _baseIndex);

                // Only needed until the tutorial is viewed. The edge, pulled in by 50, is
                // converted to screen space to test whether it is still on screen.
                if (!AppDataHandler.tutorialViewed)
                {
                    Vector3 edgePoint = AppController.instance.sceneCamera.WorldToScreenPoint(new Vector3(output.edgeX-50, 0, 0));
                    output.isFullyVisible = edgePoint.x < Screen.width;
                }

                output.durationPoints = 40; // forcing this to be long enough to extend through on screen as we can't control speed

                return output;
			}
            else if (_dataPoints[i].lineEventType != LineEventType.NORMAL)
            {
                TimelineEventConfig output = new TimelineEventConfig();
                output.pointIndex = i;
                output.x = UnitsHandler.GetXFromPointIndex(i - _baseIndex);
                output.eventType = TimelineEventType.LINE;
                output.lineEventType = _dataPoints[i].lineEventType;
                return output;
            }
		}

		return null;
	}

	public TimelineCurrentEvent HasCurrentEvent()
	{
		// Returns at most one event per call, so a start event is reported before any end event on
		// the same point. An active period ends at the next point flagged isNewBlock. End events
		// are checked in a fixed order: high volatility, flow, macro, then supply/demand.
		if(_dataPoints[_currentPointIndex].hasTimelineEvent)
		{
			// check if point has current event
			if(_dataPoints[_currentPointIndex].eventType 		== TimelineEventType.VOLITILTY)
			{
				TimelineCurrentEvent output = new TimelineCurrentEvent();
				output.type = CurrentEventType.START_HIGH_VOL_PERIOD;
				_highVolActive = true;
				return output;
			}
			else if(_dataPoints[_currentPointIndex].eventType 	== TimelineEventType.FLOW)
			{
				TimelineCurrentEvent output = new TimelineCurrentEvent();
				output.type = CurrentEventType.START_FLOW_PERIOD;
				_flowActive = true;

				return output;
			}
			else if(_dataPoints[_currentPointIndex].eventType 	== TimelineEventType.MACRO)
			{
				TimelineCurrentEvent output = new TimelineCurrentEvent();
				output.type = CurrentEventType.START_MACRO_PERIOD;
				_macroActive = true;

				return output;
			}
			else if(_dataPoints[_currentPointIndex].eventType 	== TimelineEventType.SUPPLYDEMAND)
			{
				TimelineCurrentEvent output = new TimelineCurrentEvent();
				output.type = CurrentEventType.START_SUPPLY_DEMAND_PERIOD;
				_supplyActive = true;

				return output;
			}
		}

		if(_highVolActive && _dataPoints[_currentPointIndex].isNewBlock)
		{
			TimelineCurrentEvent output = new TimelineCurrentEvent();
			output.type = CurrentEventType.END_HIGH_VOL_PERIOD;
			_highVolActive = false;
			return output;
		}

		if(_flowActive && _dataPoints[_currentPointIndex].isNewBlock)
		{
			TimelineCurrentEvent output = new TimelineCurrentEvent();
			output.type = CurrentEventType.END_FLOW_PERIOD;
			_flowActive = false;
			return output;
		}

		if(_macroActive && _dataPoints[_currentPointIndex].isNewBlock)
		{
			TimelineCurrentEvent output = new TimelineCurrentEvent();
			output.type = CurrentEventType.END_MACRO_PERIOD;
			_macroActive = false;
			return output;
		}


		if(_supplyActive && _dataPoints[_currentPointIndex].isNewBlock)
		{
			TimelineCurrentEvent output = new TimelineCurrentEvent();
			output.type = CurrentEventType.END_SUPPLY_DEMAND_PERIOD;
			_supplyActive = false;
			return output;
		}

		return null;
	}

	public void StartHighVolPeriod()
	{
		_graphLine.StartHighVolPeriod();
	}

	public void EndHighVolPeriod()
	{
		_graphLine.EndHighVolPeriod();
	}

	public bool HighVolActive()
	{
		return _highVolActive;
	}

	public void MarketClosed()
	{
		_marketClosed = true;

		_graphPriceLine.Hide();
		_graphHistoryPoint.Hide();
		_graphLight.ScaleUp(0);
	}

	public string PointsToTimeLeft()
	{
		// For example, a daysRemain of 4 shows "5". The value is passed through Tools.ConstrainInt
		// with bounds 0 and 100.
		return Tools.ConstrainInt(_dataPoints[_currentPointIndex].daysRemain+1, 0, 100).ToString();
	}

	public bool closeCountdownActive
	{
		get{return _closeCountdownActive;}
	}

	private void SetDisplayRangeToTarget(float moveRate)
	{
		// Each call covers moveRate/20 of the gap. For example, a min of 38, a target of 34 and a
		// moveRate of 2 give 38 - 4/10 = 37.6. With a moveRate of 0, float division gives 20/0 =
		// infinity, so the range does not move.
		_displayRangeMin = _displayRangeMin + (_displayRangeMinTarget - _displayRangeMin) / (20/moveRate);
		_displayRangeMax = _displayRangeMax + (_displayRangeMaxTarget - _displayRangeMax) / (20/moveRate);
	}

	public void OnPositionOpened(PositionType positionType)
	{
        // init value of position for stats
        _totalMove = 0.0f;

        // The zero move at the end redraws at the current price without advancing the graph.
        _activePosition = true;
		_graphHistoryPoint.Show(_price, positionType, _graphWidth);
		_graphPriceLine.Show(_price, .1f);
		_graphLight.OnPositionOpened(positionType);

		SetYPositions();
		OnMoveUpdate(0);
	}
	
	public void OnPositionClosed()
	{
		_activePosition = false;
		_graphHistoryPoint.Hide();
		_graphPriceLine.Hide();
		_graphLight.OnPositionClosed();
	}
	
	public void OnUpdateMinRange(float newValue)
	{
		// Only the current value changes, not the target, so later move updates ease it back
		// toward the target.
		_displayRangeMin = newValue;
	}
	
	public void OnUpdateMaxRange(float newValue)
	{
		_displayRangeMax = newValue;
	}

	public int GetPointIndex()
	{
		return _currentPointIndex;
	}

	public int GetRealPointIndex()
	{
		// Returns the point's own index field, which can differ from its position in the list.
		return _dataPoints[_currentPointIndex].index;
	}

	public float GetPrice()
	{
		return _price;
	}
	
	public float GetSentiment()
	{
		return _sentiment;
	}

	public float GetSupply()
	{
		return _supply;
	}

	public float GetDemand()
	{
		return _demand;
	}

	public float GetVolatility()
	{
		return _dataPoints[_currentPointIndex].volatility;
	}

	public int GetDaysRemaining()
	{
		return _daysRemaining;
	}

	public float GetYFromPrice(float price)
	{
		// For example, with a range of 38..62, a height of 400 and a price of 50, the result is
		// 0.5 × 400 + 80 = 280.
		float bottomPad = 80;
		float percentage = (price - _displayRangeMin) / (_displayRangeMax - _displayRangeMin);
		return (_graphHeight * percentage) + bottomPad;
	}

	public float GetYFromCurrentPrice()
	{
		return GetYFromPrice(_price);
	}
	
	public void SetPrice()
	{
		// For example, a current price of 50, a next price of 52 and a track of half a point give
		// 51.
		float range = _dataPoints[_currentPointIndex+1].price - _dataPoints[_currentPointIndex].price;
		float mod = _pointMoveTrack / Config.UNITY_MEASURES_PER_POINT_X;
		_price = _dataPoints[_currentPointIndex].price + (range * mod);
	}
	

	/*
	 * Graph Events
	 */
	public void IntroPhase1(float delay = 0)
	{
		// Shrinks the graph light fully after the delay, with 1 as the duration argument.
		_graphLight.ScaleDownFully(delay, 1f);
	}

	public void IntroPhase2(float delay = 0)
	{
	}

	public void IntroPhase3(float delay = 0)
	{
		_graphLight.MarketIntroShow(delay);
		_graphLine.AnimateLineRenderIn(delay);
	}

	public void ScaleUpLight(float delay = 0)
	{
		// While a position is open, the price line and history point are hidden under the enlarged
		// light. ScaleDownLight brings them back after 1.5.
		_graphLight.ScaleUp(delay);
		
		if(_activePosition)
		{
			_graphPriceLine.Hide();
			_graphHistoryPoint.TempHide();
		}
	}

	public void ScaleDownLight(float delay = 0)
	{
		_graphLight.ScaleDown(delay);
		
		if(_activePosition)
		{
			float priceLineDelay = 1.5f;
			_graphPriceLine.Show(-1, priceLineDelay);
			_graphHistoryPoint.ShowDelay(priceLineDelay);
		}
	}

	public void PunchLight(float delay = 0)
	{
		_graphLight.ScaleUpAndDown(delay);
	}

	public void StartFlickerLine()
	{
		_graphLine.StartFlicker();
	}
	
	public void StopFlickerLine()
	{
		_graphLine.StopFlicker();
	}

	public void SelectCommodity()
	{
		// Must run before NextPoint, because SetPriceBoundaries reads these three values.
		_minDisplayRange 				= GameController.instance.activeCommodity.data.minDisplayRange;
		_displayRangeMaxUnusedSpace 	= GameController.instance.activeCommodity.data.displayRangeMaxUnusedSpace;
		_displayRangePadding 			= GameController.instance.activeCommodity.data.displayRangePadding;
	}


	/*
	 * 
	 * Private methods
	 * 
	 */
	private void SetGraphConfig()
	{
		_graphHeight 		= UnitsHandler.GetGraphHeight();
		_graphWidth 		= UnitsHandler.GetGraphWidth();
		_visibleGraphPoints = UnitsHandler.VisibleGraphPoints();
		_visibleGraphPointsRight = UnitsHandler.VisibleGraphPointsRight();
	}

	private void CreateGraphElements()
	{
		// external UI elements
		_graphLine 			= GameObject.Find("GraphLine"			).GetComponent<GraphLine>();
        _graphLight 		= GameObject.Find("GraphLight"			).GetComponent<GraphLight>();
        _graphPriceLine 	= GameObject.Find("GraphPriceLine"		).GetComponent<GraphPriceLine>();
        
        if(GameObject.Find("GraphHistoryPoint"))
            _graphHistoryPoint 	= GameObject.Find("GraphHistoryPoint"	).GetComponent<GraphHistoryPoint>();

        _graphHistoryPoint.Reset();
	
		_graphLine.SetDependencies(this);
		_graphLine.SetRangeValues(_displayRangeMin, _displayRangeMax);
		_graphLight.SetX(_graphWidth);
		_graphLight.ScaleDownFully(0, 0);
		_graphLight.HideShadow();

		// elements owned by graphManager
		_leftGraphData 	= new GraphProcessedPoints(GraphType.LEFT);
		_rightGraphData 	= new GraphProcessedPoints(GraphType.RIGHT);

		int leftRangeFrom 	= _currentPointIndex - _visibleGraphPoints;
		leftRangeFrom		= leftRangeFrom - UnitsHandler.ExtraLeftGraphPoints();

		int leftRangeTo		= _currentPointIndex;

		int rightRangeFrom	= _currentPointIndex + 1;
		
		_totalPointsRight = _visibleGraphPointsRight + UnitsHandler.ExtraRightGraphPoints();
		int rightRangeTo	= rightRangeFrom + _totalPointsRight;

		_leftGraphData.SetRange(leftRangeFrom, leftRangeTo);
		_rightGraphData.SetRange(rightRangeFrom, rightRangeTo);

		_baseIndex = leftRangeTo - _visibleGraphPoints;
		_orginalBaseIndex = _baseIndex;
		_leftGraphData.SetBaseIndex(_baseIndex);
		_rightGraphData.SetBaseIndex(_baseIndex);
	}

	private void SetDaysRemaining()
	{
		_daysRemaining = _dataPoints[_currentPointIndex].daysRemain;
	}

	private void SetYPositions()
	{
		_graphLight.SetY(UnitsHandler.GetYFromPrice(_price));
	}

	private void SetXPositions(float moveRate)
	{
		_graphLine.MoveX(moveRate);
		_graphLight.MoveX(moveRate);
	}

	public void NextPoint()
	{
        // The index and base index advance together, so relative x positions of events stay
        // consistent. Price boundaries use _price as last set, before OnMoveUpdate calls SetPrice
        // for the new point.
        _currentPointIndex++;
		_baseIndex++;
        _leftGraphData.NextPoint();

        SetPriceBoundaries();
		CheckForLineEvents();
		CheckForClosingDays();

		_gameController.OnNextPoint(_dataPoints[_currentPointIndex]);
	}

	private void SetPriceBoundaries()
	{
		// align new graph points to the graph view space
		
		float visibleLowestValue 	= GetLowestVisiblePrice();
		// For example, a price of 50 with a visible low of 45 and a high of 58 gives distances of
		// 5 and 8, so both buffers become the larger, 8. A minimum range of 10 would raise any
		// buffer below 5. Unused space is then 0 on top and 3 below. A maximum unused space of 2
		// cuts the lower buffer to 7. With padding of 1, the target becomes 42..59.
		float visibleHighestValue 	= GetHighestVisiblePrice();
		
		float lowestToPrice			= _price - visibleLowestValue;
		float priceToHighest		= visibleHighestValue - _price;

		
		// buffer the current price so it's not to one side of the graph
		float bufferLower 	= lowestToPrice;
		// bufferLower is later added above the price and bufferHigher is subtracted below it.
		float bufferHigher 	= lowestToPrice;

		if(priceToHighest > lowestToPrice)
		{
			bufferLower 	= priceToHighest;
			bufferHigher 	= priceToHighest;
		}


		// don't allow it to zoom in any closer than minDisplayRange
		if(bufferLower < _minDisplayRange/2)
			bufferLower = _minDisplayRange/2;
		
		if(bufferHigher < _minDisplayRange/2)
			bufferHigher = _minDisplayRange/2;
		

		float topPaddingSpace = bufferLower - priceToHighest;
		float bottomPaddingSpace = bufferHigher - lowestToPrice;
		
		if(topPaddingSpace > _displayRangeMaxUnusedSpace)
			bufferLower = bufferLower - (topPaddingSpace - _displayRangeMaxUnusedSpace);
		if(bottomPaddingSpace > _displayRangeMaxUnusedSpace)
			bufferHigher = bufferHigher - (bottomPaddingSpace - _displayRangeMaxUnusedSpace);
		
		
		float bufferMiddle 	= _price;
		float nowRangeMin 	= bufferMiddle - bufferHigher - _displayRangePadding;
		float nowRangeMax 	= bufferMiddle + bufferLower + _displayRangePadding;

		_displayRangeMinTarget = nowRangeMin;
		_displayRangeMaxTarget = nowRangeMax;
    }

	private float GetLowestVisiblePrice()
	{
        return _leftGraphData.GetLowestPrice();
	}
	
	private float GetHighestVisiblePrice()
	{
        return _leftGraphData.GetHighestPrice();
	}
	
	private void MoveGraphPoints(float moveRate)
	{
		_totalMove += moveRate;
		_leftGraphData.OnMoveUpdate(moveRate);
		_rightGraphData.OnMoveUpdate(moveRate);
	}
	
	private void DrawGraph()
	{
		Vector3[] vectors = _leftGraphData.GetVector3Array();
		_graphLine.SetPositions(vectors);
	}

    private void CheckForLineEvents()
    {
        // Posts a notification for each point whose line event is not NORMAL.
        if(_dataPoints[_currentPointIndex].lineEventType != LineEventType.NORMAL)
        {
            TimelineLineEvent lineEvent = new TimelineLineEvent();
            lineEvent.type = _dataPoints[_currentPointIndex].lineEventType;
            EventHandler.PostNotification("TimelineLineEvent", lineEvent, true);
        }
    }

	private void CheckForClosingDays()
	{
		// Fires once per game, on the point where daysRemain equals CLOSE_COUNTDOWN_DAYS - 1. For
		// example, with a countdown of 5 it fires when 4 days remain. Reset clears the flag.
		if(!_closeCountdownActive && _dataPoints[_currentPointIndex].daysRemain == Config.CLOSE_COUNTDOWN_DAYS - 1)
		{
			_closeCountdownActive = true;
            EventHandler.PostNotification("ShowCloseCountdown", null, true);
        }
	}
}
