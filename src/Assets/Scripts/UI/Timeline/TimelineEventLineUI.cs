/*
 * Controls a timeline event line that is only switched on or off without animation: Start hides
 * it, Show activates it and Hide stops its tweens and deactivates it.
 */
using UnityEngine;
using System;

/// <summary>
/// TimelineEventLineUI
/// </summary>
public class TimelineEventLineUI : UIBase
{

    /// <summary>
    /// Start
    /// </summary>
    protected override void Start()
    {
        Console.LogMethod("TimelineEventLineUI Start");

        Hide(true, false);
    }

    public void Reset()
    {
        gameObject.SetActive(false);
    }

    #region public methods

    /// <summary>
    /// Show this instance.
    /// </summary>
    public void Show(bool instant = false, bool delay = false)
    {
        gameObject.SetActive(true);

        Shown();
    }

    /// <summary>
    /// Hide this instance.
    /// </summary>
    public void Hide(bool instant = false, bool delay = false)
    {
        // Any running tweens are stopped before the object is deactivated.
        iTween.Stop(gameObject , true);

        Hidden();
    }

    void Shown()
    {

    }

    void Hidden()
    {
        gameObject.SetActive(false);
    }

    #endregion


}
