/*
 * A timeline block that moves left on each OnMoveUpdate call and posts notifications as it crosses
 * the x given by UnitsHandler.GetGraphWidth(). Show sizes and places it from a
 * TimelineEventConfig. As it moves, its left edge, centre and right edge pass that line in turn,
 * and each crossing posts its notification once. When its right edge passes x = -100 it posts
 * removal and deactivates. Clicks open its config only before its centre reaches the line.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SupplyDemandBlock : ObjectBase
{
  public TimelineEventType type;
  public SupplyDemandType supplyDemandType;
  public string id;
  public float scaleDifference;

  private float _hideAtX = 300;
  private PopupManager _popupManager;
  private bool _activeOnTimeline;
  private TimelineEventConfig _config;
  private bool _hidden;
  private float _removeAtX;
  private Renderer _render;
  private bool _leftEdgeReached;
  private bool _centerReached;
  private bool _rightCenterReached;
  private bool _endOfScreenReached;
  private bool _viewedOnce;
  private bool _clickable;

  private void Start()
  {
    // Cached because SetStartX and the edge checks read the renderer's bounds.
    _render = gameObject.GetComponent<Renderer>();
    // SetTypeDisplay ignores both arguments and disables the renderer, so the block starts
    // invisible.
    SetTypeDisplay(TimelineEventType.FLOW, SupplyDemandType.BOTH);
    AddEvents();
  }

  public void SetDependencies(PopupManager popupManager)
  {
    this._popupManager = popupManager;
  }

  #region command

  /// <summary>
  /// Clears every per-show flag and the config, then deactivates the object.
  /// </summary>
  public void Reset()
  {
    _hidden = false;
    _activeOnTimeline = false;
    _leftEdgeReached = false;
    _centerReached = false;
    _rightCenterReached = false;
    _endOfScreenReached = false;
    _viewedOnce = false;
    _clickable = false;
    _config = null;

    Deactivate();
  }

  public void Show(TimelineEventConfig config)
  {
    gameObject.SetActive(true);
    this._config = config;
    type = _config.eventType;
    supplyDemandType = _config.supplyDemandType;
    // Width must be set before SetStartX, which reads the scaled renderer bounds.
    SetBlockWidth();
    SetStartX(_config.x);
    _activeOnTimeline = true;
    _hidden = false;
    _leftEdgeReached = false;
    _centerReached = false;
    _rightCenterReached = false;
    _endOfScreenReached = false;
    _viewedOnce = false;
    // A zero-time fade restores full opacity at once.
    iTween.FadeTo(gameObject, iTween.Hash("alpha", 1f, "time", 0f));

    EventHandler.PostNotification("AddTimelineZone", this, true);

    _clickable = true;
  }

  public bool IsActiveOnTimeline()
  {
    return _activeOnTimeline;
  }

  /// <summary>
  /// Each check is latched by its flag, so every notification fires at most once per Show; as the
  /// block moves left, the conditions become true in the order listed.
  /// </summary>
  public void OnMoveUpdate(float moveRate)
  {
    Vector3 pos = gameObject.transform.position;
    pos.x -= moveRate;
    gameObject.transform.position = pos;

    if (_clickable && CheckForClickDisable())
    {
      _clickable = false;
    }

    if (!_leftEdgeReached && CheckLeftEdgeReached())
    {
      _leftEdgeReached = true;
      EventHandler.PostNotification("TimelineZoneTouchedCentre", this, true);
    }

    if (!_centerReached && CheckIfEventCentered())
    {
      _centerReached = true;
      EventHandler.PostNotification("TimelineZoneReachedCentre", this, true);
    }

    if (!_rightCenterReached && CheckIfEventRightCenter())
    {
      _rightCenterReached = true;
      EventHandler.PostNotification("TimelineZoneCrossedCentre", this, true);
      // Hide only sets _hidden; it changes nothing visible.
      Hide();
    }

    if (!_endOfScreenReached && CheckIfOffScreenRight())
    {
      _endOfScreenReached = true;
      EventHandler.PostNotification("RemoveTimelineZone", this, true);
      Deactivate();
    }
  }

  public void Hide()
  {
    if (_hidden) return;
    _hidden = true;
  }

  public void Deactivate()
  {
    gameObject.SetActive(false);
    _activeOnTimeline = false;
  }

  public void HideHighVolEarly()
  {
    // Marking the centre as reached blocks clicks and the later centre notification; this posts
    // that notification now and hides the renderer.
    _centerReached = true;
    EventHandler.PostNotification("TimelineZoneReachedCentre", this, true);
    GetComponent<Renderer>().enabled = false;
  }

  public void RenableInteraction()
  {
    _clickable = true;
  }

  #endregion

  #region public

  private void AddEvents()
  {
    Tools.AddClickListener(gameObject, OnObjectClick);
  }

  #endregion

  #region private

  private void OnObjectClick(BaseEventData eventData = null)
  {
    // Clicks are ignored after the centre passes, while not clickable, before the tutorial is
    // viewed, when the popup manager blocks zone clicks, or when the game is not ACTIVE.
    if (_centerReached || !_clickable) return;
    if (!AppDataHandler.tutorialViewed || !_popupManager.allowZoneClicks) return;
    Debug.Log("AppController.instance.currentGameState\t:\t" + AppController.instance.currentGameState);
    if (AppController.instance.currentGameState != GameState.ACTIVE)
    {
      Debug.Log("GAME NOT ACTIVE, RETURNING OUT OF PARTICLE ZONE CLICK!");
      return;
    }

    TimelineEventConfig config = this._config;
    config.targetBlock = gameObject;
    config.increaseInsightViewedCount = false;
    // Only the first click after Show flags the config to increase the insight-viewed count.
    if (!_viewedOnce)
    {
      _viewedOnce = true;
      config.increaseInsightViewedCount = true;
    }

    EventHandler.PostNotification("TutorialAction", TutorialActionType.CLICK_INSIGHT, true);
    EventHandler.PostNotification("EventBlockClick", config, true);
    EventHandler.PostNotification("FocusTimelineZone", this, true);
    // Clicks stay off until RenableInteraction is called.
    _clickable = false;
  }

  private void SetBlockWidth()
  {
    Vector3 scale = gameObject.transform.localScale;
    float previousX = gameObject.transform.localScale.x;
    scale.x = UnitsHandler.DaysToScale(_config.durationDays);
    gameObject.transform.localScale = scale;
    float newX = gameObject.transform.localScale.x;
    // Ratio of new width to old width; for example, going from 2 to 6 gives 3.
    scaleDifference = Mathf.Abs(newX / previousX); 
  }

  private void SetStartX(float x)
  {
    Vector3 pos = gameObject.transform.position;
    // Adds half the rendered width so the left edge sits at x; x = 100 with a width of 40 puts the
    // centre at 120.
    pos.x = x + _render.bounds.size.x / 2;
    gameObject.transform.position = pos;
  }

  private bool CheckForClickDisable()
  {
    // Clicks stop 20 units before the line. Volatility blocks test their left edge, and other
    // blocks test their centre.
    float bufferTime = 20;
    if (_config.eventType == TimelineEventType.VOLITILTY)
    {
      float start = gameObject.transform.position.x - _render.bounds.size.x / 2;
      return start < UnitsHandler.GetGraphWidth() + bufferTime;
    }
    else
    {
      return gameObject.transform.position.x < UnitsHandler.GetGraphWidth() + bufferTime;
    }
  }

  private bool CheckLeftEdgeReached()
  {
    float start = gameObject.transform.position.x - _render.bounds.size.x / 2;
    return start < UnitsHandler.GetGraphWidth();
  }

  private bool CheckIfEventCentered()
  {
    return gameObject.transform.position.x < UnitsHandler.GetGraphWidth();
  }

  private bool CheckIfEventRightCenter()
  {
    float end = gameObject.transform.position.x + _render.bounds.size.x / 2;
    return end < UnitsHandler.GetGraphWidth();
  }

  private bool CheckIfOffScreenRight()
  {
    float end = gameObject.transform.position.x + _render.bounds.size.x / 2;
    // The right edge must pass x = -100 before the block is removed.
    return end < -100;
  }

  private void SetTypeDisplay(TimelineEventType eventType, SupplyDemandType supplyDemandType)
  {
    GetComponent<Renderer>().enabled = false;
  }

  #endregion
}
