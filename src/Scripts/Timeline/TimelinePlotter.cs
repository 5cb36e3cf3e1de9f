/*
 * Builds a simulated price timeline for one trading session as a list of TimelinePlotPoint
 * records, together with a fixed intro curve and alternative up and down tutorial paths. Plot
 * resets the shared state and then works block by block. For each block it updates sentiment,
 * chooses a block type from countdown buffers, clear zones and the event pattern, adjusts
 * volatility, tweens the block's prices, and emits one point per price with line events, day
 * countdown and event metadata. Price, sentiment, volatility and the buffers live in fields that
 * every step reads and writes. SetDependencies must run before Plot, because macro and flow blocks
 * query the GameDataManager, and Plot must run before the tutorial accessors.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class TimelinePlotter
{
    /// <summary>
    /// Playable session length in points (TOTAL_DAYS times POINTS_PER_DAY). Plot keeps generating
    /// until 600 points past this.
    /// </summary>
    private int _totalSessionPoints; // current market
    private GameDataManager _gameDataManager;
    private List<TimelinePlotPoint> _points;

    /// <summary>
    /// Alternative price paths for the tutorial trade, one rising and one falling. They stay empty
    /// until Plot calls GenerateTutorialPoints.
    /// </summary>
    private List<TimelinePlotPoint> _tutorialPointsUp, _tutorialPointsDown;
    /// <summary>
    /// Number of intro points prepended to _points. MergeTutorialPoints adds it to the tutorial
    /// index so that it writes at the shifted positions.
    /// </summary>
    private int _introPointsCount;


    private float _price;// current market calulations
    private float _minPrice, _maxPrice;
    private float _volatility;
    private int _sentiment;
    private int _blockCount; // market is divided into blocks for all event types.
    /// <summary>
    /// Blocks that must pass before a supply/demand or pattern event block can be chosen. EndBlock
    /// counts it down, and each event block sets it back to 3.
    /// </summary>
    private int _blockBuffer;
    /// <summary>
    /// Blocks that must pass before the next pattern event (flow, volatility or macro).
    /// GetBlockEventBuffer refills it with alternating values.
    /// </summary>
    private int _blockEventBuffer;
    private int _pointCounter;
    private int _lastDayRecord;

    private List<TimelineEventType> _eventPattern1;
    private List<TimelineEventType> _eventPattern2;
    /// <summary>
    /// Pattern that CheckForSpecialEventBlock walks through in order. _patternEventIndex wraps back
    /// to 0 after the last entry.
    /// </summary>
    private List<TimelineEventType> _activeEventPattern;
    private int _patternEventIndex;

    private bool _startWithEvent;

    private TimelineBlockType _blockType = TimelineBlockType.NORMAL;

    /// <summary>
    /// Point indices derived from config day counts, offset by the start day. The constructor moves
    /// them earlier when the opening challenge is skipped.
    /// </summary>
    private int _unlockVolAtPoint;
    private int _unlockFlowsAtPoint;
    private int _unlockSupplyDemandAtPoint;
    private int _unlockMacroAtPoint;
    private bool _volUnlocked;
    private bool _flowsUnlocked;
    private bool _supplyDemandUnlocked;
    private bool _macroUnlocked;

    /// <summary>
    /// Event state for the current block. SetupNextBlock clears it, the Start*Block methods set it,
    /// and AddPoint copies it onto the block's first point only.
    /// </summary>
    private bool _hasTimelineEvent;
    private TimelineEventType _timelineEventType;
    private LineEventType _lineEventType;
    private int _timelineEventDuration;

    private string _flowMacroToggle = "flow"; // flow macro toggle for random events

    private int _macroEventId = -1;  // active events ids
    private int _flowEventId = -1;
    private MacroDataObject _macroEventData;
    private FlowDataObject _flowEventData;

    /// <summary>
    /// Index across the whole generated session, never reset inside Plot. _blockPointIndex counts
    /// within the current block and indexes _blockPriceValues.
    /// </summary>
    private int _pointIndex; // current point index
    private int _blockPointIndex;
    private int _blockPointCount;
    private List<float> _blockPriceValues;
    /// <summary>
    /// Blocks left before sentiment flips on its own. UpdateSentiment decrements it once per block.
    /// </summary>
    private int _sentimentSwitchCounter;

    private SupplyDemandType _supplyDemandEventType = SupplyDemandType.SUPPLY;
    /// <summary>
    /// Signed fractions of the supply/demand block's total percentage move.
    /// SetSupplyDemandShareAmounts computes them, and AddPoint attaches them to the block's first
    /// point.
    /// </summary>
    private float _supplyEventShare;
    private float _demandEventShare;
    private bool _hasFirstSupplyDemandEvent;

    /// <summary>
    /// Pattern and supply/demand blocks are not chosen before this point index. It is zero when the
    /// challenge is skipped or in debug mode.
    /// </summary>
    private int _createEventsAtPoint;
    private bool _debugEvents;

    private bool _skipChallenge;
    private bool _skipOverrideEnforced;


    private bool _openingTestPassed;
    private bool _lastSafeDayPassed;

    /// <summary>
    /// Anchor points around which only normal blocks are generated. InClearZone treats
    /// _clearZoneBufferDays on either side as part of the zone.
    /// </summary>
    private List<int> _clearZoneIndexes;
    private int _clearZoneBufferDays = 5;
    /// <summary>
    /// Makes GetBlockEventBuffer alternate between a long gap and a short gap.
    /// </summary>
    private bool _shortEventPeriodFlag = false;

    /// <summary>
    /// Displayed calendar date, starting from now and advanced by one day on every new-day point.
    /// </summary>
    DateTime _date;
    int _dayCount = 365;
    
    /// <summary>
    /// Counters for the day countdown correction in AddPoint, which runs _dayCount down slightly
    /// faster than real days.
    /// </summary>
    int _2dayUpdateCount;
    int _updateDayCount;
    int _correctPointCount;

    /// <summary>
    /// Indexed by DateTime.Month, which runs 1 to 12, so entry 0 is a blank placeholder.
    /// </summary>
    List<string> _datesShort = new List<string>() {
            "",
            "January",
            "February",
            "March",
            "April",
            "May",
            "June",
            "July",
            "August",
            "September",
            "October",
            "November",
            "December"
        };

    bool _firstEventBlockShown;

    bool _triggerValueFlagged;
    /// <summary>
    /// Reads AppController and GameController singletons, so both must exist before construction.
    /// It builds both event patterns, fixes the unlock and event-start points in point units, and
    /// caches the commodity's price bounds.
    /// </summary>
    public TimelinePlotter()
    {
        _points = new List<TimelinePlotPoint>();
        _tutorialPointsUp = new List<TimelinePlotPoint>();
        _tutorialPointsDown = new List<TimelinePlotPoint>();

        List<TimelineEventType> eventPattern1 = new List<TimelineEventType>();
        eventPattern1.Add(TimelineEventType.FLOW);
        eventPattern1.Add(TimelineEventType.VOLITILTY);
        eventPattern1.Add(TimelineEventType.MACRO);
        _eventPattern1 = eventPattern1;

        List<TimelineEventType> eventPattern2 = new List<TimelineEventType>();
        eventPattern2.Add(TimelineEventType.FLOW);
        eventPattern2.Add(TimelineEventType.MACRO);
        eventPattern2.Add(TimelineEventType.VOLITILTY);
        _eventPattern2 = eventPattern2;

        _dayCount = 365;

        // Each new day in AddPoint adds one day to this date, so point dates start from tomorrow's
        // date.
        _date = DateTime.Now;
        _dayCount = 365;
        _skipChallenge = AppController.instance.skipOpeningChallenge;

        _totalSessionPoints = GetTotalPoints();

        _unlockVolAtPoint = DaysToPoints(Config.START_VOL_AT_DAY) + DaysToPoints(Config.START_DAY);
        _unlockFlowsAtPoint = DaysToPoints(Config.START_FLOW_AT_DAY) + DaysToPoints(Config.START_DAY);
        _unlockSupplyDemandAtPoint = DaysToPoints(Config.START_SUPPLY_DEMAND_AT_DAY) + DaysToPoints(Config.START_DAY);
        _unlockMacroAtPoint = DaysToPoints(Config.START_MACRO_AT_DAY) + DaysToPoints(Config.START_DAY);

        // Events are held back until eight days past the opening challenge period, converted to
        // points.
        _createEventsAtPoint = DaysToPoints(Config.OPENING_CHALLENGE_DAYS + 8);
    

        // With the challenge skipped, every unlock point moves earlier by the same event-start
        // offset, and events may begin at point 0.
        if(_skipChallenge)
        {
            _unlockVolAtPoint -= _createEventsAtPoint;
            _unlockFlowsAtPoint -= _createEventsAtPoint;
            _unlockSupplyDemandAtPoint -= _createEventsAtPoint;
            _unlockMacroAtPoint -= _createEventsAtPoint;
            _createEventsAtPoint = 0;
        }

        if (_debugEvents)
        {
            _createEventsAtPoint = 0;
        }

        // Price bounds for the whole run. UpdateSentiment and the block starters use them to
        // reverse moves that would leave the range.
        _minPrice = GameController.instance.activeCommodity.data.minPrice;
        _maxPrice = GameController.instance.activeCommodity.data.maxPrice;
    }

    /// <summary>
    /// Returns the English ordinal suffix for the day of the month. For example, 1 and 21 give
    /// "st", 22 gives "nd", 3 gives "rd", and 11, 12 and 13 give "th" despite their last digit.
    /// </summary>
    string DatePostFix(DateTime dt)
    {
        string dtPostfix;
        int[] teenths = {  11, 12, 13 };
        if (teenths.Contains(dt.Day))
        {
            dtPostfix = "th";
            return dtPostfix;
        }

        if (dt.Day % 10 == 1)
        {
            dtPostfix = "st";
        }
        else if (dt.Day % 10 == 2)
        {
            dtPostfix = "nd";
        }
        else if (dt.Day % 10 == 3)
        {
            dtPostfix = "rd";
        }
        else
        {
            dtPostfix = "th";
        }

        return dtPostfix;
    }

	public void SetDependencies(GameDataManager gameDataManager)
	{
        _gameDataManager = gameDataManager;
	}

    /// <summary>
    /// Reinitialises all per-run state so that Plot can be called again. It must run before
    /// CreateClearZones and the block loop, because both read the values set here.
    /// </summary>
    void Reset()
    {
        _price = GameController.instance.activeCommodity.data.startPrice;
        _lastDayRecord = 0;
        _volUnlocked = false;
        _flowsUnlocked = false;
        _supplyDemandUnlocked = false;
        _macroUnlocked = false;

        _pointCounter = 0;
        _blockCount = -1;
        _shortEventPeriodFlag = false;

        _firstEventBlockShown = false;
        _triggerValueFlagged = false;
        _lastSafeDayPassed = false;
       
        _blockBuffer = 4;
        _blockEventBuffer = 5;

        _pointIndex = 0;

        // Sentiment is +1 (rising) only when the draw exceeds 0.6. Otherwise it is -1.
        _sentiment = Tools.RandomFloat(0,1) > 0.6f ? 1 : -1;
        _volatility = 0.1f;
        _sentimentSwitchCounter = 4;

        _hasFirstSupplyDemandEvent = false;

        _patternEventIndex = 0;

        _openingTestPassed = false;

        // Starting values for the countdown correction traced in AddPoint: the first corrected day
        // comes after 3 points, and at most 110 days are shortened.
        _2dayUpdateCount = 3;
        _updateDayCount = 3;
        _correctPointCount = 110;

        if (_debugEvents)
        {
            _blockBuffer = 1;
        }

        // When skipping, the first-zone gap comes from AppController. Marking the opening test as
        // passed lets EndBlock count down from the first block.
        if(_skipChallenge)
        {
            _blockBuffer = AppController.instance.firstZoneBlockGapMultiplier;
            _openingTestPassed = true;
        }

        int ev_index = MathsTools.RandomInt(1, 2);

        switch (ev_index)
        {
            case 1:
                _activeEventPattern = _eventPattern1;
                break;
            case 2:
                _activeEventPattern = _eventPattern2;
                break;
        }

        _startWithEvent = MathsTools.RandomInt(1,2) == 1;
        _startWithEvent = true;

        _activeEventPattern = _eventPattern1;

        // Starting with an event shortens both buffers, so the first pattern event arrives sooner.
        if (_startWithEvent)
        {
            _blockEventBuffer = 2;
            _blockBuffer = 3;
        }
    }

    /// <summary>
    /// PositionType.LONG returns the rising path, and any other direction returns the falling one.
    /// Both are the lists built by the last Plot.
    /// </summary>
    public List<TimelinePlotPoint> GetTutorialPoints(PositionType direction)
    {
        if(direction == PositionType.LONG)
        {
            return _tutorialPointsUp;
        }
        else
        {
            return _tutorialPointsDown;
        }

    }

    /// <summary>
    /// Regenerates the whole timeline and returns it with intro points at the front. Tutorial paths
    /// are rebuilt as a side effect.
    /// </summary>
    public List<TimelinePlotPoint> Plot()
    {
        Reset();     

        CreateClearZones();

        _points = new List<TimelinePlotPoint>();

        // The loop only checks between whole blocks, so the final list can overshoot the 600-point
        // tail by part of a block.
        while (_pointIndex < _totalSessionPoints + 600)
        {
            // The order matters. Sentiment is updated from the price where the previous block
            // ended, the block type is chosen next, and then volatility, so StartBlock prices the
            // block with both fresh values.
            UpdateSentiment();
            SetupNextBlock();
            UpdateVol();
            StartBlock();

            while (_blockPointIndex < _blockPointCount)
            {
                // AddLineEvent and AddPoint both read _price, so it must be set from the block's
                // tween before either runs.
                _price = _blockPriceValues[_blockPointIndex];

                AddLineEvent();
                AddPoint();

                _pointIndex++;
                _blockPointIndex++;
            }

            // After the first event block, SetMacroFlowPricing and GetRandomDuration stop using
            // their fixed first-event lengths.
            if(_blockType != TimelineBlockType.NORMAL)
            {
                _firstEventBlockShown = true;
            }

            EndBlock();
        }
		
		// Tutorial paths index _points before the intro is prepended. GenerateIntroPoints then
		// shifts every index by _introPointsCount.
		GenerateTutorialPoints();
        GenerateIntroPoints();

        return _points;
    }

    /// <summary>
    /// Three anchors: the end of the opening challenge, the start of the closing days, and the
    /// session end.
    /// </summary>
    void CreateClearZones()
    {
        _clearZoneIndexes = new List<int>();
        _clearZoneIndexes.Add(DaysToPoints(Config.OPENING_CHALLENGE_DAYS));
        _clearZoneIndexes.Add(_totalSessionPoints - DaysToPoints(Config.MARKET_CLOSING_DAYS));
        _clearZoneIndexes.Add(_totalSessionPoints);
    }

    /// <summary>
    /// The window is inclusive. With anchor A and buffer B points, every index from A-B through A+B
    /// counts as clear.
    /// </summary>
    bool InClearZone()
    {
        int buffer = DaysToPoints(_clearZoneBufferDays);
        foreach(int index in _clearZoneIndexes)
        {
            int start = index - buffer;
            int end   = index + buffer;

            if(_pointIndex >= start && _pointIndex <= end)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Runs once per block. Hitting a price bound forces the direction away from it and delays the
    /// next flip for 3 blocks. Otherwise the direction flips when the counter reaches zero.
    /// Starting from 4 and with no bound hit, the first flip comes on the fourth block.
    /// </summary>
    void UpdateSentiment()
    {
        _sentimentSwitchCounter--;

        if(_price >= _maxPrice || _price <= _minPrice)
        {
            if(_price >= _maxPrice)
            {
                _sentiment = -1;
            }else if(_price <= _minPrice)
            {
                _sentiment = 1;
            }

            _sentimentSwitchCounter = 3;

        }else
        {
            if(_sentimentSwitchCounter <= 0)
            {
                _sentiment *= -1;
                _sentimentSwitchCounter = MathsTools.RandomInt(2,3);
            }   
        }
    }

    /// <summary>
    /// Random walk on volatility, clamped to 0..1. For example, 0.7 is first cut by 0.38 to 0.79.
    /// Below 0.33 the direction is drawn between 0 and 1, so this step never lowers it. At or above
    /// 0.33 it can go either way by 0.26 to 0.38.
    /// </summary>
    void UpdateVol()
    {
        if(_volatility > 0.66f)
        {
            _volatility -= MathsTools.RandomFloat(0.38f, 0.79f, true);
        }

        float dir = 0f;

        if(_volatility < 0.33f)
        {
            dir = MathsTools.RandomInt(0,1);
        }else if(_volatility >= 0.33f)
        {
            dir = MathsTools.RandomInt(-1, 1);
        }
        
        float amount = MathsTools.RandomFloat(0.26f, 0.38f, true);
        _volatility += amount * dir;

        _volatility = Tools.ConstrainFloat(_volatility, 0f, 1f);
    }

    /// <summary>
    /// Clears the event ids and flags before SetBlockType runs, so a normal block never carries the
    /// previous block's event metadata.
    /// </summary>
    void SetupNextBlock()
    {
        _blockCount++;
        _blockPointIndex = 0;

        _macroEventId = -1;
        _flowEventId  =  -1;

        _hasTimelineEvent = false;
        _timelineEventType = TimelineEventType.NONE;
        _timelineEventDuration = 0;

        SetBlockType();
    }

    void StartBlock()
    {
        switch (_blockType)
        {
            case TimelineBlockType.MACRO:
                StartMacroBlock();
                break;
            case TimelineBlockType.FLOW:
                StartFlowBlock();
                break;
            case TimelineBlockType.VOLITILTY:
                StartVolitilyBlock();
                break;
            case TimelineBlockType.SUPPLYDEMAND:
                StartSupplyDemandBlock();
                break;
            default:
                StartNormalBlock();
                break;
        }
    }

    /// <summary>
    /// Buffers only count down once the opening test has passed. Blocks inside the opening
    /// challenge therefore do not bring events closer.
    /// </summary>
    public void EndBlock()
    {
        if(!_openingTestPassed)
        {
            return;
        }

        _blockBuffer--;
        _blockEventBuffer--;
    }


    void SetBlockTargetPrice()
    {

    }

    /// <summary>
    /// Defaults to NORMAL and returns early unless all of these hold: events have started, the
    /// point is still inside the session, the opening test has passed, the point is outside every
    /// clear zone, and the last safe day has not passed. Only then are the forced first zone, the
    /// pattern events and supply/demand considered, in that order.
    /// </summary>
    void SetBlockType()
    {
        _blockType = TimelineBlockType.NORMAL;

        if (_pointIndex < _createEventsAtPoint)
        {
            return;
        }

        if(_pointIndex >= _totalSessionPoints)
        {
            return;
        }

        if(!_openingTestPassed)
        {
            return;
        }

        if (InClearZone() || _lastSafeDayPassed)
        {
            return;
        }
        
        // A first-zone type of NONE or LINE means no block is forced.
        bool showStartEvent = AppController.instance.firstZoneEventType != TimelineEventType.NONE &&
                              AppController.instance.firstZoneEventType != TimelineEventType.LINE;

        if(_skipChallenge && showStartEvent)
        {
            // _skipOverrideEnforced is not cleared by Reset, so the forced first zone happens at
            // most once per TimelinePlotter instance.
            if(_blockBuffer <= 0 && !_skipOverrideEnforced)
            {
                _skipOverrideEnforced = true;
                ForceFirstZoneType(AppController.instance.firstZoneEventType);
                return;
            }
        }

        CheckForSpecialEventBlock();

        if (_blockType == TimelineBlockType.NORMAL)
        {
            CheckForSupplyDemandBlock();
        }

    }

    /// <summary>
    /// Macro and flow use AppController's start index to pick the event. Supply/demand only sets
    /// the type and block buffer. Any other type leaves the block NORMAL.
    /// </summary>
    void ForceFirstZoneType(TimelineEventType type)
    {
        switch (type)
        {
            case TimelineEventType.MACRO:
                SetFlowMacrosBlock(TimelineEventType.MACRO, AppController.instance.startAtEventIndex);
                break;
            case TimelineEventType.FLOW:
                SetFlowMacrosBlock(TimelineEventType.FLOW, AppController.instance.startAtEventIndex);
                break;
            case TimelineEventType.VOLITILTY:
                SetVolitilyBlock();
                break;
            case TimelineEventType.SUPPLYDEMAND:
                _blockType = TimelineBlockType.SUPPLYDEMAND;
                _blockBuffer = 3;
                break;
        }
    }


    /// <summary>
    /// Both buffers must have reached zero. The pattern entry then picks the block, and the index
    /// wraps. With pattern 1 this gives FLOW, VOLITILTY, MACRO, then FLOW again.
    /// </summary>
    void CheckForSpecialEventBlock()
    {
        if(_blockBuffer > 0 || _blockEventBuffer > 0)
        {
            return;
        }

        switch (_activeEventPattern[_patternEventIndex])
        {
            case TimelineEventType.MACRO:
                SetFlowMacrosBlock(TimelineEventType.MACRO, -1);
                break;
            case TimelineEventType.FLOW:
                SetFlowMacrosBlock(TimelineEventType.FLOW, -1);
                break;
            case TimelineEventType.VOLITILTY:
                SetVolitilyBlock();
                break;
        }

        _patternEventIndex++;

        if( _patternEventIndex >= _activeEventPattern.Count)
        {
            _patternEventIndex = 0;
        }
    }

    /// <summary>
    /// Fetches an id from GameDataManager (forceIndex -1 is passed through as given) and loads that
    /// event's data for StartBlock. It then restarts both buffers, so the next event is at least
    /// several blocks away.
    /// </summary>
    void SetFlowMacrosBlock(TimelineEventType type, int forceIndex = -1)
    {
        if(type == TimelineEventType.MACRO)
        {
            _macroEventId = _gameDataManager.GetMacroID(forceIndex);
            _macroEventData = _gameDataManager.GetMacroEvent(_macroEventId);

            _timelineEventType = TimelineEventType.MACRO;
            _blockType = TimelineBlockType.MACRO;
            _blockBuffer = 3;
            _blockEventBuffer = GetBlockEventBuffer();
        }else if(type == TimelineEventType.FLOW)
        {
            _flowEventId = _gameDataManager.GetFlowID(forceIndex);
            _flowEventData = _gameDataManager.GetFlowEvent(_flowEventId);

            _timelineEventType = TimelineEventType.FLOW;
            _blockType = TimelineBlockType.FLOW;
            _blockBuffer = 3;
            _blockEventBuffer = GetBlockEventBuffer();
        }
    }

    private void SetVolitilyBlock()
    {
        _blockType = TimelineBlockType.VOLITILTY;
        _blockBuffer = 3;
        _blockEventBuffer = GetBlockEventBuffer();
    }

    /// <summary>
    /// Alternates results. The first call after Reset returns 7, then 4, then 7, and so on, because
    /// Reset clears the flag.
    /// </summary>
    int GetBlockEventBuffer()
    {
        if(!_shortEventPeriodFlag)
        {
            _shortEventPeriodFlag = true;
            return 7;
        }

        _shortEventPeriodFlag = false;
        return 4;
    }

    /// <summary>
    /// Runs only when no pattern event was chosen. Once the block buffer is spent, a supply/demand
    /// block follows and the buffer restarts at 3.
    /// </summary>
    void CheckForSupplyDemandBlock()
    {
        if(_blockBuffer > 0)
        {
            return;
        }

        _blockType = TimelineBlockType.SUPPLYDEMAND;
        _blockBuffer = 3;

    }

    /// <summary>
    /// The macro's volatility effect is added in sevenths and clamped. The impact label maps to 3,
    /// 6 or 10 days, and any other label keeps 3. That value then acts as the peak fraction in
    /// SetMacroFlowPricing.
    /// </summary>
    public void StartMacroBlock()
    {
        _volatility += _macroEventData.vol_effect / 7f;
        _volatility = Tools.ConstrainFloat(_volatility, 0f, 1f);

        int impactDays = 3;
        if(_macroEventData.impact == "Medium")
        {
            impactDays = 6;
        }else if(_macroEventData.impact == "Long")
        {
            impactDays = 10;
        }

        SetMacroFlowPricing(_macroEventData.price_effect, impactDays, TimelineEventType.MACRO);

        _hasTimelineEvent = true;
        _timelineEventType = TimelineEventType.MACRO;
    }

    /// <summary>
    /// Same pattern as the macro block, but the flow data supplies its impact duration directly.
    /// </summary>
    public void StartFlowBlock()
    {
        _volatility += _flowEventData.volatility_effect / 7f;
        _volatility = Tools.ConstrainFloat(_volatility, 0f, 1f);

        SetMacroFlowPricing(_flowEventData.price_effect, _flowEventData.impact_duration, TimelineEventType.FLOW);

        _hasTimelineEvent = true;
        _timelineEventType = TimelineEventType.FLOW;
    }

    /// <summary>
    /// Worked example for a flow with price effect 3.5 at price 100: drift is 3.5/7*0.41 = 0.205,
    /// giving a target of 120.5. With impact 6 and volatility 0.7, the peak fraction is 0.6*0.6 =
    /// 0.36. Over 100 points the peak falls at point 36, and the last 64 points ease to 120.5 -
    /// 20.5*0.2 = 116.4. With impact 10 and low volatility, the fraction of 1.4 is clamped, so no
    /// correction leg is made.
    /// </summary>
    void SetMacroFlowPricing(float priceEffect, int impactDuration, TimelineEventType type)
    {
        float driftDivider  = type == TimelineEventType.FLOW ? 0.41f : 0.45f;
        int   minDuration   = type == TimelineEventType.FLOW ? 10    : 10;
        int   maxDuration   = type == TimelineEventType.FLOW ? 13    : 13;

        // The first event block always lasts exactly nine days.
        if(!_firstEventBlockShown)
        {
            minDuration = 9;
            maxDuration = 9;
        }

        float drift = priceEffect / 7f * driftDivider;

        float duration_buff = 1f;
        if (_volatility < 0.33f)
        {
            duration_buff = 1.4f;
        }
        else if (_volatility > 0.66f)
        {
            duration_buff = 0.6f;
        }


        float duration_percent = (impactDuration / 10f) * duration_buff;

        
        int minDays = minDuration;
        int maxDays = maxDuration;

        int minPoints = DaysToPoints(minDays);
        int maxPoints = DaysToPoints(maxDays);

        _timelineEventDuration = MathsTools.RandomInt(minPoints, maxPoints);

        int peakIndex = (int)Mathf.Round(_timelineEventDuration * duration_percent);
        peakIndex = Tools.ConstrainInt(peakIndex, 0, _timelineEventDuration);

        float targetMedPrice = _price + ScalePriceMovementWithVol(drift * _price);
        int targetIndex = peakIndex;
        float correctionTargetPrice = targetMedPrice - (targetMedPrice - _price) * 0.2f;

        _blockPointCount = _timelineEventDuration;
        SetBlockPriceValues(targetMedPrice, targetIndex, _timelineEventDuration, correctionTargetPrice);
    }

    
    /// <summary>
    /// Picks a random length from the config range and 2 to 4 peaks. The move is 25 to 32 percent
    /// of price with a random sign, and it is reversed if it would cross a bound. For example, at
    /// price 100 a -30 move with minPrice 80 becomes +30, giving a target of 130.
    /// </summary>
    void StartVolitilyBlock()
    {
        _timelineEventDuration = MathsTools.RandomInt(DaysToPoints(Config.HIGH_VOL_DAYS_MIN), DaysToPoints(Config.HIGH_VOL_DAYS_MAX));
        int peaks = MathsTools.RandomInt(2, 4);

        float priceMovement = _price * MathsTools.RandomFloat(0.25f, 0.32f, true);

        float sentiment = MathsTools.RandomInt(0, 1) == 1 ? -1 : 1;
        priceMovement *= sentiment;

        if (_price + priceMovement > _maxPrice)
        {
            priceMovement *= -1;
        } else if (_price + priceMovement < _minPrice)
        {
            priceMovement *= -1;
        }

        float targetPrice = _price + priceMovement;

        _hasTimelineEvent = true;
        _timelineEventType = TimelineEventType.VOLITILTY;

        if (peaks == 1)
        {
            CustomEaseConfig customEase = new CustomEaseConfig();
            customEase.strength = 2f;
            _blockPriceValues = Tools.TweenValues(_price, targetPrice, _timelineEventDuration, "rough", customEase);
            _blockPointCount = _blockPriceValues.Count;
        } else
        {
            SetMultiPeak(peaks, targetPrice, _timelineEventDuration, priceMovement);
        }
    }

    /// <summary>
    /// Alternates legs between a middle price on the opposite side of the start and the target.
    /// With price 100 and movement +30, middle is 70 times 0.6 to 1. Three peaks run
    /// 100→130→middle→130. Two peaks run 100→middle→130. Four peaks run 100→middle→130→middle→130.
    /// Every count ends at the target.
    /// </summary>
    void SetMultiPeak(int peaks, float targetPrice, int duration, float priceMovement)
    {
        _blockPriceValues = new List<float>();

        float middlePrice = (_price - priceMovement) * MathsTools.RandomFloat(0.6f, 1f, true);
        float endPrice = targetPrice;
        float startPrice = _price;
        // Integer division, so for example 50 points over 3 peaks gives 16 each. The block length
        // is therefore taken from the combined list, not from duration.
        int peakDuration = duration / peaks;

        if(peaks == 2 || peaks == 4)
        {
            endPrice = middlePrice;
        }

        CustomEaseConfig customEase = new CustomEaseConfig();
        customEase.strength = 2f;

        for (int i = 0; i < peaks; i++)
        {
            List<float> tween = Tools.TweenValues(startPrice, endPrice, peakDuration, "rough", customEase);
            _blockPriceValues = Tools.CombineList(_blockPriceValues, tween);
            startPrice = endPrice;

            endPrice = endPrice == middlePrice ? targetPrice : middlePrice;
        }

        _blockPointCount = _blockPriceValues.Count;
    }

    /// <summary>
    /// The move is 2 to 3 percent per day times the block's days. For example, 9 days at 0.025 is
    /// 0.225. At price 100 with sentiment +1 that is 22.5, and with volatility 0.5 it becomes 24.5.
    /// A move that would cross a bound reverses and also flips the stored _sentiment.
    /// </summary>
    void StartSupplyDemandBlock()
    {

        _timelineEventDuration = GetRandomDuration();
        float priceMovement = MathsTools.RandomFloat(0.02f, 0.03f, false);

        float totalPercentageMove = priceMovement * _timelineEventDuration / Config.POINTS_PER_DAY;
        float movement = _price * totalPercentageMove * _sentiment;

        if(_volatility > 0.66f)
        {
            movement *= 1.15f;
        } else if (_volatility > 0.33f)
        {
            movement *= 1.09f;
        }

        if(_sentiment == -1 && _price + movement <= _minPrice)
        {
            _sentiment = 1;
            movement *= -1;
        } else if (_sentiment == 1 && _price + movement >= _maxPrice)
        {
            _sentiment = -1;
            movement *= -1;
        }

        float targetPrice = _price + movement;

        _hasTimelineEvent = true;
        _timelineEventType = TimelineEventType.SUPPLYDEMAND;
        _supplyDemandEventType = RandomiseBlockSupplyDemandType();
        SetSupplyDemandShareAmounts(totalPercentageMove, movement);

        int peakIndex = GetPeakIndexFromVol(_timelineEventDuration);
        float correctionTargetPrice = GetCorrectionPriceFromVol(targetPrice);

        SetBlockPriceValues(targetPrice, peakIndex, _timelineEventDuration, correctionTargetPrice);

        _hasFirstSupplyDemandEvent = true;
        
    }

    int GetRandomDuration()
    {
        int d = MathsTools.RandomInt(1, 3);
        d = 1;
        // Before the first event block has been shown, supply/demand blocks last a fixed nine
        // days. The result is always in points.
        if(!_firstEventBlockShown) 
        {
            d = DaysToPoints(9);
            return d;
        }

        switch (d)
        {
            case 1:
                d = 9;
                break;
            case 2:
                d = 9;
                break;
            case 3:
                d = 10;
                break;
            case 4:
                d = 12;
                break;
            case 5:
                d = 13;
                break;
            default:
                d = 10;
                break;
        }
        return DaysToPoints(d);
    }

    /// <summary>
    /// The first supply/demand event draws from 0 to 10, so it is only SUPPLY (below 5) or DEMAND.
    /// Later draws cover 0 to 20, so values above 10 give BOTH.
    /// </summary>
    SupplyDemandType RandomiseBlockSupplyDemandType()
    {
        float rand = _hasFirstSupplyDemandEvent ? Tools.RandomFloat(0f, 20) : Tools.RandomFloat(0f, 10f);

        if (rand < 5f)
        {
            return SupplyDemandType.SUPPLY;
        }
        else if (rand >= 5f && rand <= 10f)
        {
            return SupplyDemandType.DEMAND;
        }
        else
        {
            return SupplyDemandType.BOTH;
        }
    }

    /// <summary>
    /// Supply shares are negative and demand shares positive, scaled by the total percentage move.
    /// For example, BOTH with demand 0.6 and a total of 0.225 gives supply -0.09 and demand 0.135.
    /// A falling block flips both signs to +0.09 and -0.135.
    /// </summary>
    void SetSupplyDemandShareAmounts(float totalPercentageMove, float movement)
    {
        float supplyRatio = 0f;
        float demandRatio = 0f;

        if(_supplyDemandEventType == SupplyDemandType.SUPPLY)
        {
            supplyRatio = 1f;
        }else if(_supplyDemandEventType == SupplyDemandType.DEMAND)
        {
            demandRatio = 1f;
        }else if(_supplyDemandEventType == SupplyDemandType.BOTH)
        {
            demandRatio = Tools.RandomFloat(0.2f, 0.9f);
            supplyRatio = 1f - demandRatio;
        }

        _supplyEventShare = -1f * (supplyRatio * totalPercentageMove);
        _demandEventShare = 1f * (demandRatio * totalPercentageMove);

        if(movement < 0f)
        {
            _supplyEventShare *= -1f;
            _demandEventShare *= -1f;
        }
    }

    /// <summary>
    /// Lasts 4 to 5 days after day 100, or 5 to 6 days before it. During the opening or a clear
    /// zone it lasts 1 to 3 days with a smaller 5 to 8 percent move. Low volatility peaks at the
    /// end, so there is no correction leg.
    /// </summary>
    void StartNormalBlock()
    {
        float targetPrice = GetBlockTargetPrice();

        int min;

        if (_pointIndex > DaysToPoints(100))
        {
            min = MathsTools.RandomInt(4, 5);
        }
        else
        {
            min = MathsTools.RandomInt(5, 6);
        }

        float priceMovement = MathsTools.RandomFloat(0.06f, 0.12f, true);

        if(!_openingTestPassed || InClearZone())
        {
            min = MathsTools.RandomInt(1, 3);
            priceMovement = MathsTools.RandomFloat(0.05f, 0.08f, true);
        }

        int duration = DaysToPoints(min);
        int peakIndex = DaysToPoints(min);

        float movement;
        float correctionTargetPrice = 0f;

        movement = _price * priceMovement;

        //Adjustments for vol
        if (_volatility > 0.66f)
        {
            movement *= 1.35f;
            if(_openingTestPassed && !InClearZone())
            {
                // For example, min 5 at volatility 0.7 puts the peak after 1 day. Price 100 with a
                // 10 percent move gives 13.5, and falling sentiment peaks at 86.5, then eases over
                // 4 days to 100 - 10.125 = 89.875.
                peakIndex = DaysToPoints(min - 4);
            }
        }
        else if (_volatility > 0.33f)
        {
            movement *= 1.2f;
            if (_openingTestPassed && !InClearZone())
            {
                peakIndex = DaysToPoints(min - 2);
            }
        } 
        else
        {
            // low vol keep distances same
        }

        float sentiment = movement * _sentiment;

        //Adjust correction targetprice
        if (_volatility > 0.66f)
        {
            correctionTargetPrice = _price + sentiment * 0.75f;
        } else if (_volatility > 0.33f)
        {
            correctionTargetPrice = _price + sentiment * 0.85f;
        }
        else
        {
            // low vol keep correoction same
        }
        

        SetBlockPriceValues(_price + sentiment, peakIndex, duration, correctionTargetPrice);
    }

    /// <summary>
    /// Returns the current price moved by a block-type-dependent percentage in the sentiment's
    /// direction.
    /// </summary>
    float GetBlockTargetPrice()
    {
        float priceMovement;
        float sentiment;
        switch (_blockType)
        {
            case TimelineBlockType.VOLITILTY:
                priceMovement = Tools.RandomFloat(0.22f, 0.33f);
                break;
            case TimelineBlockType.SUPPLYDEMAND:
                priceMovement = Tools.RandomFloat(0.2f, 0.3f) * GetVolitilyScaleFactor();
                break;
            default:
                priceMovement = Tools.RandomFloat(0.06f, 0.15f) * GetVolitilyScaleFactor();
                break;
        }

        sentiment = (_price * (priceMovement * _sentiment));

        return _price + sentiment;
    }

    float GetVolitilyScaleFactor()
    {
        return 1f;
    }

    /// <summary>
    /// Returns the peak point within the block. For a 90-point block: high volatility gives 19,
    /// medium gives 56, and low gives 90. A peak at the full duration means SetBlockPriceValues
    /// makes no correction leg.
    /// </summary>
    int GetPeakIndexFromVol(int duration)
    {
        if(_volatility >= 0.66f)
        {
            // High vol
            return (int)(duration * 0.22f);
        }
        else if(_volatility >= 0.33f)
        {
            //Med vol
            return (int)(duration * 0.63f);
        }

        // Low vol
        return duration;
    }

    /// <summary>
    /// Keeps 60 percent of the move at high volatility and 70 percent otherwise. For example, price
    /// 100 and target 120 give 112 or 114.
    /// </summary>
    float GetCorrectionPriceFromVol(float targetPrice)
    {
        float priceDifference = targetPrice - _price;

        if(_volatility >= 0.66f)
        {
            // High vol
            return _price + (priceDifference * 0.6f);
        }
        else if(_volatility >= 0.33f)
        {
            //Med vol
            return _price + (priceDifference * 0.7f);
        }

        // Low vol
        return _price + (priceDifference * 0.7f);
    }

    /// <summary>
    /// Higher volatility gives a stronger ease: 1, 1.2 or 1.4. The first leg runs from the current
    /// price to the target over peakIndex points, and the second runs from the target to the
    /// correction price over the rest. The block length is the combined count.
    /// </summary>
    void SetBlockPriceValues(float targetPrice, int peakIndex, int duration, float correctionTargetPrice = 0f)
    {
        CustomEaseConfig customEase = new CustomEaseConfig();
        customEase.strength = 1f;

        if (_volatility > 0.33f)
        {
            customEase.strength = 1.2f;
        }

        if (_volatility > 0.66f)
        {
            customEase.strength = 1.4f;
        }


        List<float> tween1 = Tools.TweenValues(_price, targetPrice, peakIndex, "rough", customEase);
        List<float> tween2 = new List<float>();

        if (peakIndex != duration)
        {
            int remainDuration = duration - peakIndex;
            tween2 = Tools.TweenValues(targetPrice, correctionTargetPrice, remainDuration, "rough", customEase);
        }

        _blockPriceValues = Tools.CombineList(tween1, tween2);
        _blockPointCount = _blockPriceValues.Count;
    }

    float ScalePriceMovementWithVol(float priceMovement)
    {
        return priceMovement;
    }

    int ScaleDurationWithVol(int duration)
    {
        return duration;
    }


    /// <summary>
    /// Marks special points: market open at point 1, opening results at the end of the opening
    /// challenge, then last days and market close. Later branches overwrite MARKET_OPEN only if
    /// their index is also 1.
    /// </summary>
    void AddLineEvent()
    {
        _lineEventType = LineEventType.NONE;

        if (_pointIndex == 1)
        {
            _lineEventType = LineEventType.MARKET_OPEN;
        }

        if(AppController.instance.skipOpeningChallenge && _pointIndex == DaysToPoints(Config.OPENING_CHALLENGE_DAYS))
        {
            return;
        }

        if (_pointIndex == DaysToPoints(Config.OPENING_CHALLENGE_DAYS) && !_skipChallenge)
        {
            // This is where the opening gate lifts. From the next block on, EndBlock counts down
            // and SetBlockType may choose event blocks.
            _openingTestPassed = true;
            _lineEventType = LineEventType.OPENING_RESULTS;
        
        }
        else if (_pointIndex == _totalSessionPoints - DaysToPoints(Config.MARKET_CLOSING_DAYS))
        {
            _lineEventType = LineEventType.LAST_DAYS;
            
        }
        else if (_pointIndex == _totalSessionPoints + 1)
        {
            _lineEventType = LineEventType.MARKET_CLOSE;
        }
    }

    /// <summary>
    /// Builds one point from the current fields. Day number is the integer quotient of points since
    /// the start day. A point is a new day when that quotient differs from the previous point's.
    /// Event metadata is attached only on a block's first point.
    /// </summary>
    void AddPoint()
    {
        TimelinePlotPoint point = new TimelinePlotPoint();
        point.isNewBlock = _blockPointIndex == 0;
        point.index = _points.Count;

        point.day = (_pointIndex - DaysToPoints(Config.START_DAY)) / Config.POINTS_PER_DAY;
        point.isNewDay = _lastDayRecord == point.day ? false : true;

        // For the first 100 points, or after the correction runs out, one day is counted per new
        // day. Otherwise a point counter counts down a day every POINTS_PER_DAY points. Every
        // second counted day restarts it at POINTS_PER_DAY-1, so two days take one point fewer, up
        // to 110 times.
        if(point.index <= 100 || _correctPointCount <= 0)
        {
            if(point.isNewDay)
            {
                _dayCount--;
            }
        }
        else
        {
            _updateDayCount--;

            if (_updateDayCount == 0)
            {
                _2dayUpdateCount--;
                _updateDayCount = Config.POINTS_PER_DAY;
                _dayCount--;

                if (_2dayUpdateCount == 0)
                {
                    _2dayUpdateCount = 2;
                    _updateDayCount = Config.POINTS_PER_DAY - 1;
                    _correctPointCount--;
                }
            }
        }

        point.daysRemain = _dayCount;
        
        // Once fewer than 14 days remain, SetBlockType keeps every later block normal for the rest
        // of the run.
        if(point.daysRemain < 14)
        {
            _lastSafeDayPassed = true;
        }

        _lastDayRecord = point.day;
        point.price = _price;
        point.sentiment = _sentiment;
        point.volatility = _volatility;
        point.isClearZone = InClearZone();

        if(point.isNewDay)
        {
            _date = _date.AddDays(1);
        }

        // Produces text such as "21st March": day number, ordinal suffix and month name.
        point.date = _date.Day.ToString() + DatePostFix(_date) + " " + _datesShort[_date.Month];

        if(point.isNewBlock && _hasTimelineEvent)
        {
            point.macroEventId = _macroEventId;
            point.flowEventId = _flowEventId;
            point.hasTimelineEvent = _hasTimelineEvent;
            point.eventDuration = _timelineEventDuration;
            point.eventType = _timelineEventType;

            if(point.hasTimelineEvent && _timelineEventType == TimelineEventType.SUPPLYDEMAND) // only for supplydemand events
            {
                point.supplyEventShare = _supplyEventShare;
                point.demandEventShare = _demandEventShare;
                point.suppyDemandType = _supplyDemandEventType;
            }
        }

        point.periodEventType = _timelineEventType;
        point.lineEventType = _lineEventType;

        // Flags only the first point in a normal block at or beyond the configured index, once per
        // run.
        if(!_triggerValueFlagged && _blockType == TimelineBlockType.NORMAL && point.index >= Config.VALUE_FLAG_INDEX)
        {
            point.triggerValueTip = true;
            _triggerValueFlagged = true;
        }

        _points.Add(point);

        if(point.isNewBlock)
        {
            _blockCount++;
        }
    }

    /// <summary>
    /// Six legs, each ending at the start price offset by a multiple of introLineMultipler. The
    /// cumulative ends 10, 21, 33, 43, 49 and 52 give legs of 10, 11, 12, 10, 6 and 3 points. With
    /// start 100 and multiplier 2 the legs end at 101, 104, 96, 100, 106 and 100. The curve
    /// finishes at the start price that Reset uses for the session.
    /// </summary>
    void GenerateIntroPoints()
    {
        List<TimelinePlotPoint> introPoints = new List<TimelinePlotPoint>();
        List<float> priceValues = null;
        float currentPrice = GameController.instance.activeCommodity.data.startPrice;

        float e = GameController.instance.activeCommodity.data.introLineMultipler;

        priceValues = new List<float>() {
            currentPrice + (0.5f * e),
            currentPrice + (2f * e),
            currentPrice - (2f * e),
            currentPrice,
            currentPrice + (3.0f * e),
            currentPrice
        };

        List<int> durations = new List<int>() {
            10, 21, 33, 43, 49, 52
        };

        int lastIndex = 0;
        CustomEaseConfig customEase = new CustomEaseConfig();
        customEase.strength = 0.7f;

        for(int i = 0; i < durations.Count; i++)
        {
            int index = durations[i];
            int duration = index - lastIndex;
            List<float> moves = Tools.TweenValues(currentPrice, priceValues[i], duration, "rough", customEase);

            for(int j = 0; j < moves.Count; j++)
            {
                TimelinePlotPoint point = new TimelinePlotPoint();
                // Index -1 and daysRemain -1 mark these as intro points rather than session
                // points.
                point.index = -1;
                point.price = moves[j];
                point.daysRemain = -1;
                introPoints.Add(point);
            }


            lastIndex = durations[i];
            currentPrice = priceValues[i];
        }

        _introPointsCount = introPoints.Count;

        // Prepending shifts every session point's position by _introPointsCount without changing
        // its stored index.
        _points = introPoints.Concat(_points).ToList();
    }



    /// <summary>
    /// Builds each path from TUTORIAL_OPEN_INDEX+1 to 5 price units above or below the open price
    /// by TUTORIAL_CLOSE_INDEX. It then rejoins the original price at 20 points past the close. It
    /// must run before the intro prepend, because it indexes session positions directly and needs
    /// at least TUTORIAL_CLOSE_INDEX+21 points.
    /// </summary>
    public void GenerateTutorialPoints()
    {
        int startIndex = Config.TUTORIAL_OPEN_INDEX + 1;
        int endIndex = Config.TUTORIAL_CLOSE_INDEX;
        int endIndex2 = Config.TUTORIAL_CLOSE_INDEX + 20;

        float linMod = 5f;

        float upPrice = _points[startIndex].price + linMod;
        float downPrice = _points[startIndex].price - linMod;

        CustomEaseConfig customEase = new CustomEaseConfig();
        customEase.strength = 0.7f;

        List<float> tweenA = Tools.TweenValues(_points[startIndex].price, upPrice, endIndex - startIndex, "rough", customEase);
        List<float> tweens = Tools.CombineList(tweenA, Tools.TweenValues(upPrice, _points[endIndex2].price, endIndex2 - endIndex, "rough", customEase));
    
        _tutorialPointsUp = new List<TimelinePlotPoint>();
        
        for (int i=0; i < tweens.Count; i++)
		{
            TimelinePlotPoint newPoint = new TimelinePlotPoint();

            newPoint.index = startIndex + i;
            newPoint.price = tweens[i];
            // The day countdown is copied from the original point at the same index, so the
            // tutorial path shows the same days remaining.
            newPoint.daysRemain = _points[newPoint.index].daysRemain;
            _tutorialPointsUp.Add(newPoint);
        }

        tweenA = Tools.TweenValues(_points[startIndex].price, downPrice, endIndex - startIndex, "rough", customEase);
        tweens = Tools.CombineList(tweenA, Tools.TweenValues(downPrice, _points[endIndex2].price, endIndex2 - endIndex, "rough", customEase));
    
        _tutorialPointsDown = new List<TimelinePlotPoint>();
        
        for (int i=0; i < tweens.Count; i++)
		{
            TimelinePlotPoint newPoint = new TimelinePlotPoint();

            newPoint.index = startIndex + i;
            newPoint.price = tweens[i];
            newPoint.daysRemain = _points[newPoint.index].daysRemain;
            _tutorialPointsDown.Add(newPoint);
        }
    }

    /// <summary>
    /// Overwrites the prices of the shared _points list in place, offset past the intro points, and
    /// returns that same list. Merging one direction after the other leaves the second direction's
    /// prices.
    /// </summary>
    public List<TimelinePlotPoint> MergeTutorialPoints(PositionType direction)
    {
        List<TimelinePlotPoint> tutorialPoints = direction == PositionType.LONG ? _tutorialPointsUp : _tutorialPointsDown;
        int mergePositionIndex = _introPointsCount + Config.TUTORIAL_OPEN_INDEX + 1;

        for (int i = 0; i < tutorialPoints.Count; i++)
        {
             _points[mergePositionIndex + i].price = tutorialPoints[i].price;
        }

        return _points;
    }

    int GetTotalPoints()
    {
        return (Config.TOTAL_DAYS) * Config.POINTS_PER_DAY;
    }

    int GetPhasePointCount()
	{
        return (Config.POINTS_PER_DAY * Config.PHASE_DAY);
    }

    float GetMaxPhaseMove(float currentPrice)
	{
        return currentPrice * Config.MAX_PHASE_PRICE_SHIFT;
	}

    /// <summary>
    /// Converts a day count to points by multiplying by POINTS_PER_DAY, so the result is always a
    /// whole multiple of that value.
    /// </summary>
    int DaysToPoints(int days)
	{
        int val = days * Config.POINTS_PER_DAY;
         val = (int)Mathf.Round(val * 1f);
        return val;
    }

}
