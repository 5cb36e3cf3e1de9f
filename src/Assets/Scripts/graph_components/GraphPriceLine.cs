/*
 * A horizontal price marker that stays hidden until shown, then follows its stored price's y
 * position on each move update.
 */
using UnityEngine;

public class GraphPriceLine : ObjectBase
{
  private float _positionOpeningPrice;
  private bool _active;

  private void Start()
  {
    Reset();
  }

  #region command

  public void Reset()
  {
    Tools.SetVisible(gameObject, false);
  }

  public void OnMoveUpdate(float moveRate)
  {
    if (!_active) return;
    Vector3 pos = gameObject.transform.position;
    pos.y = UnitsHandler.GetYFromPrice(_positionOpeningPrice);
    gameObject.transform.position = pos;
  }

  public void Show(float price = -1, float showDelay = 0.1f)
  {
    // Passing -1 keeps the previously stored price.
    if (price != -1)
    {
      _positionOpeningPrice = price;
    }
    _active = true;
    // Showing is delayed, and SetVisibleTrue checks _active, so a Hide within the delay keeps the
    // marker hidden.
    Invoke("SetVisibleTrue", showDelay);
  }

  public void Hide()
  {
    _active = false;
    Tools.SetVisible(gameObject, false);
  }

  private void SetVisibleTrue()
  {
    if (_active)
    {
      Tools.SetVisible(gameObject, true);
    }
  }

  #endregion
}
