/*
 * Holds one x, y sample of a generated ease curve.
 */
using UnityEngine;

public class CustomEasePoint
{
  public CustomEasePoint(float _x, float _y)
  {
    x = _x;
    y = _y;
  }

  public float x { get; set; }
  public float y { get; set; }
}
