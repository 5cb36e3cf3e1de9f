/*
 * Builds a rough ease curve: points start on the diagonal y = x and each y is shifted by up to
 * half a variance that the taper shapes along x. Randomize is forced on, so every shift is random,
 * and the list ends in ascending x.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CustomRoughEase
{
  public List<CustomEasePoint> GetEase(CustomEaseConfig config)
  {
    string _taper = config.taper; // out / in / none
    List<CustomEasePoint> _easePoints = new List<CustomEasePoint>();

    float len = 0;

    int pointCount = config.points;
    int _pnt = pointCount;
    bool _randomize = config.randomize;
    bool _clamp = config.clamp;

    #region TEMP SET CONFIG VALUES

    _randomize = true;
    // Exactly 0.4 is kept; other values are scaled by 0.4, so 1 gives 0.4 and 0.5 gives 0.2.
    float _strength = config.strength != 0.4f ? config.strength * 0.4f : 0.4f; // 0.4 = 20% on each side

    #endregion
    // _pnt runs from points - 1 down to 0, so with 20 points x goes from 0.95 down to 0.
    while (--_pnt > -1)
    {
      float x = 1 / (float)pointCount * _pnt;
      float y = x;

      // Figure out the point, factoring in the taper, if there is one.
      float variance;
      if (_taper == "none")
      {
        variance = _strength;
      }
      else
      {
        if (_taper == "out")
        {
          float alpha = 1 - x;
          variance = alpha * alpha * _strength;
        }
        else if (_taper == "in")
        {
          variance = x * x * _strength;
        }
        else
        {
          // Any other taper value tapers both ends: the variance is 0 at x = 0 and peaks at 0.5 *
          // strength at x = 0.5.
          if (x < .5f)
          {
            float alpha = x * 2;
            variance = alpha * alpha * .5f * _strength;
          }
          else
          {
            float alpha = (1 - x) * 2;
            variance = alpha * alpha * .5f * _strength;
          }
        }
      }
      if (_randomize)
      {
        float ran = Tools.RandomFloat(0f, 1f) * variance - variance * .5f;
        y += ran;
      }
      else if (_pnt % 2 != 0)
      {
        y += variance * .5f;
      }
      else
      {
        y -= variance * .5f;
      }

      if (_clamp)
      {
        if (y > 1) y = 1;
        else if (y < 0) y = 0;
      }

      CustomEasePoint pnt = new CustomEasePoint(x, y);

      _easePoints.Add(pnt);
      len += 1f;
    }

    // Reversed so x ascends.
    _easePoints.Reverse();

    return _easePoints;
  }
}

public class CustomEaseConfig
{
  public bool clamp;
  public string taper = "none";
  public int points = 20;
  public bool randomize = true;
  public float strength = 0.4f;
}
