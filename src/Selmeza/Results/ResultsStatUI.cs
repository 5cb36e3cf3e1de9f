using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Represents a score item and provides useful methods to manage display.
/// </summary>
public class ResultsStatUI : MonoBehaviour
{
    private Text _value;
    private Text _label;

    private List<Text> _textGroup;

    public void Awake()
    {
        // Needs children named "Number" and "Label".
        _value = transform.Find("Number").GetComponent<Text>();
        _label = transform.Find("Label").GetComponent<Text>();

        _textGroup = new List<Text>() { _value, _label };
    }

    /// <summary>
    /// Setup the item with the given value and label, optionally offset the
    /// label depending on content length.
    /// </summary>
    /// <param name="value">Value.</param>
    /// <param name="label">Label.</param>
    public void Setup(string value, string label, bool fixSpacing = false, float correction = 0f)
    {
        _value.text = value;
        _label.text = label;

        // set dynamic X pos based on value length
        if (fixSpacing)
        {
            Vector3 newpos = _label.transform.localPosition;
            // Moves the label 45 units per character of the value. "1234" gives -400 + 4 * 45 =
            // -220, plus the correction.
            newpos.x = -400f + value.Length * 45f + correction;
            _label.transform.localPosition = newpos;
        }
    }

    public void SetIntialState()
    {
        // The list is built in Awake; before that there is nothing to fade.
        if (_textGroup == null) return;

        AnimationHandler.SetTextListAlpha(_textGroup, 0);
    }
    public void Show(float delay = 0)
    {
        gameObject.SetActive(true);
        AnimationHandler.ScaleFadeText(_value, 0.5f, delay);
        AnimationHandler.FadeText(_label, 1f, 0.5f, delay + 0.2f);
    }

    public void Hide(float delay = 0)
    {
        AnimationHandler.FadeTextGroup(_textGroup, 0f, 0.3f, delay);
    }
}
