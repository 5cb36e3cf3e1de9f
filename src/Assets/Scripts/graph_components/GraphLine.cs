/*
 * Draws the graph's line with a LineRenderer and animates its length and colour. SetPositions
 * stores a point array and draws only its first _lengthOfLineRenderer points, and
 * AnimateLineRenderIn tweens that count from 0 to 54. The flicker and high-volatility colour
 * tweens share the name line_flicker, so stopping by that name ends either one, and each colour
 * update rebuilds the gradient. Range tweens report back to GraphManager through UpdateMinRange
 * and UpdateMaxRange.
 */
using System;
using System.Linq;
using UnityEngine;

public class GraphLine : ObjectBase
{
  public Color lineColourTip = Color.yellow;
  public Color lineColourBase = Color.red;
  private GraphManager _graphManager;
  public Color _lineColour;
  public Color _lineColourFaded;
  private LineRenderer _lineRenderer;
  /// <summary>
  /// Number of stored points drawn; Reset sets it to 0.
  /// </summary>
  private int _lengthOfLineRenderer;
  public int lengthOfLineRenderer = 54;
  private float _positionOpeningPrice;
  private Vector3[] _graphPoints;
  private ValueTweener _minRangeValueTweener;
  private ValueTweener _maxRangeValueTweener;
  private Color _highVolColor;

  public float tipLength = 0.25f;

  private void Start()
  {
    // Start must run before any colour or range call, because the tweeners and line renderer are
    // set up here.
    ColorUtility.TryParseHtmlString("#b3b3b3", out _lineColour);
    ColorUtility.TryParseHtmlString("#2B2B2B", out _lineColourFaded);
    _minRangeValueTweener = new ValueTweener();
    _minRangeValueTweener.SetValue(38f);
    _maxRangeValueTweener = new ValueTweener();
    _maxRangeValueTweener.SetValue(62f);
    SetLineRenderer();
    ColorUtility.TryParseHtmlString(Config.SELMEZA_RED_HEX, out _highVolColor);
  }

  #region command

  public void Reset()
  {
    _lengthOfLineRenderer = 0;
  }

  public void SetDependencies(GraphManager graphManager)
  {
    this._graphManager = graphManager;
  }

  public void SetX(float x)
  {
    Vector3 pos = gameObject.transform.position;
    pos.x = x;
    gameObject.transform.position = pos;
  }

  public void SetPositions(Vector3[] graphPoints = null)
  {
    if (graphPoints != null)
    {
      _graphPoints = graphPoints;
    }

    // Take caps at the array length, so with 54 stored points and a length of 20, only 20 are
    // drawn; a null argument redraws the stored array.
    Vector3[] points = _graphPoints.Skip(0).Take(_lengthOfLineRenderer).ToArray();
    _lineRenderer.positionCount = points.Length;
    _lineRenderer.SetPositions(points);
  }

  public void SetRangeValues(float minValue, float maxValue)
  {
    // Ignored until Start has created the tweeners.
    if (_minRangeValueTweener == null) return;
    _minRangeValueTweener.SetValue(minValue);
    _maxRangeValueTweener.SetValue(maxValue);
  }

  public void TweenRangeValues(float newMinValue, float newMaxValue, float time = 1)
  {
    // The tweeners are given these method names as strings, so renaming UpdateMinRange or
    // UpdateMaxRange must be matched here.
    _minRangeValueTweener.TweenValue(gameObject, gameObject, "UpdateMinRange", newMinValue, time);
    _maxRangeValueTweener.TweenValue(gameObject, gameObject, "UpdateMaxRange", newMaxValue, time);
  }

  public void UpdateMinRange(float newValue)
  {
    Debug.Log("UpdateMinRange() newValue " + newValue);
    _graphManager.OnUpdateMinRange(newValue);
  }

  public void UpdateMaxRange(float newValue)
  {
    _graphManager.OnUpdateMaxRange(newValue);
    Debug.Log("UpdateMaxRange() newValue " + newValue);
  }

  public void StartHighVolPeriod()
  {
    // Stops every iTween on this object, including a running line-in animation. It then ping-pongs
    // the tip colour between the faded colour and the high-volatility colour every 0.4 s.
    iTween.Stop(gameObject);
    iTween.ValueTo(gameObject, iTween.Hash(
      "name", "line_flicker",
      "from", _lineColourFaded,
      "to", _highVolColor,
      "time", 0.4f,
      "easeType", iTween.EaseType.linear,
      "looptype", iTween.LoopType.pingPong,
      "onupdate", (Action<object>)((object newColour) =>
      {
        lineColourTip = (Color) newColour;
        SetLineColour();
      }))
    );
  }

  public void EndHighVolPeriod()
  {
    iTween.StopByName(gameObject, "line_flicker");
    // Starts from the colour the flicker left in the gradient's first key, so the fade back to the
    // normal colour does not jump.
    Color from = _lineRenderer.colorGradient.colorKeys[0].color;
     iTween.ValueTo(gameObject, iTween.Hash(
      "name", "line_flicker",
      "from", from,
      "to", _lineColour,
      "time", 0.4f,
      "easeType", iTween.EaseType.linear,
      "looptype", iTween.LoopType.none,
      "onupdate", (Action<object>)((object newColour) =>
      {
        lineColourTip = (Color) newColour;
        SetLineColour();
      }),
      "oncomplete", (Action<object>)((object newColour) =>
      {
        iTween.StopByName(gameObject, "line_flicker");
      }))
    );
  }
  
  /// <summary>
  /// Moves the line left by twice the given amount.
  /// </summary>
  /// <param name="moveX"></param>
  public void MoveX(float moveX)
  {
    Vector3 pos = gameObject.transform.position;
    pos.x -= (moveX * 2);
    gameObject.transform.position = pos;
  }

  public void AnimateLineRenderIn(float delay = 0)
  {
    // Stops other tweens on this object, including flicker, then grows the drawn length from 0 to
    // 54 over 0.7 s. It rounds to whole points and redraws on every update.
    iTween.Stop(gameObject);
    lengthOfLineRenderer = 54;
    iTween.ValueTo(gameObject, iTween.Hash(
      "from", 0f,
      "to", (float)lengthOfLineRenderer,
      "time", 0.7f,
      "easeType", iTween.EaseType.linear,
      "delay", delay,
      "onupdate", (Action<object>)((object newLineLengh) =>
      {
        _lengthOfLineRenderer = (int)Mathf.Round((float)newLineLengh);
        Debug.Log("_lengthOfLineRenderer = " + _lengthOfLineRenderer);
        SetPositions();
      }))
    );
  }

  #endregion

  #region private

  public void StartFlicker()
  {
    // Same as StartHighVolPeriod, but it pulses between the normal and faded colours.
    iTween.Stop(gameObject);
    iTween.ValueTo(gameObject, iTween.Hash(
      "name", "line_flicker",
      "from", _lineColour,
      "to", _lineColourFaded,
      "time", 0.4f,
      "easeType", iTween.EaseType.linear,
      "looptype", iTween.LoopType.pingPong,
      "onupdate", (Action<object>)((object newColour) =>
      {
        lineColourTip = (Color) newColour;
        SetLineColour();
      }))
    );
  }

  public void StopFlicker()
  {
    iTween.StopByName(gameObject, "line_flicker");
    // Like EndHighVolPeriod, it fades from the current first-key colour back to the normal colour
    // over 0.4 s.
    Color from = _lineRenderer.colorGradient.colorKeys[0].color;

    iTween.ValueTo(gameObject, iTween.Hash(
      "name", "line_flicker",
      "from", from,
      "to", _lineColour,
      "time", 0.4f,
      "easeType", iTween.EaseType.linear,
      "looptype", iTween.LoopType.none,
      "onupdate", (Action<object>)((object newColour) =>
      {
        lineColourTip = (Color) newColour;
        SetLineColour();
      }),
      "oncomplete", (Action<object>)((object newColour) =>
      {
        iTween.StopByName(gameObject, "line_flicker");
      }))
    );
  }

  private void SetLineRenderer()
  {
    _lineRenderer = gameObject.GetComponent<LineRenderer>();
    _lineRenderer.material = new Material(Shader.Find("Particles/Additive"));
    _lineRenderer.widthMultiplier = 6.5f;
    // 54 matches the full length that AnimateLineRenderIn draws.
    _lineRenderer.positionCount = 54;
    lineColourTip = _lineColour;
    SetLineColour();
  }

  private void SetLineColour()
  {
    float alpha = 1.0f;
    Gradient gradient = new Gradient();
    // Both colour keys hold the tip colour, so the whole line is one colour; tipLength only moves
    // the second key, and alpha is 1 along the line.
    gradient.SetKeys(
      new GradientColorKey[] { new GradientColorKey(lineColourTip, 0.0f), new GradientColorKey(lineColourTip, tipLength) },
      new GradientAlphaKey[] { new GradientAlphaKey(alpha, 0.0f), new GradientAlphaKey(alpha, 1.0f) }
    );
    _lineRenderer.colorGradient = gradient;
  }

  #endregion
}
