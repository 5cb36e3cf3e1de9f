/*
 * Shows and hides a loading overlay by fading its canvas group. Start hides it instantly. Show
 * fades it in over 0.3 seconds after a 0.5-second delay. Hide fades it out and deactivates it
 * either at once or after the fade, using a tween's completion callback as the timer.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SyncLoadingUI
/// </summary>
public class SyncLoadingUI : MonoBehaviour
{

    private bool _cleared = false;

    /// <summary>
    /// Start
    /// </summary>
    void Start()
    {
        Hide(true, false);
    }

    #region calls

    public void Show(bool instant = false, bool delay = false)
    {
        gameObject.SetActive(true);
        // Stopping running tweens first keeps a pending Hide callback from deactivating the
        // overlay after it has been shown.
        iTween.Stop(gameObject, true);

        AnimationHandler.FadeCanvasGroup(gameObject, 1, 0.3f, 0.5f);
    }

    public void Hide(bool instant = false, bool delay = false)
    {
        iTween.Stop(gameObject, true);
        float fadeTime = 0.3f;
        if (instant)
        {
            fadeTime = 0;
        }
        AnimationHandler.FadeCanvasGroup(gameObject, 0, fadeTime, 0);

        if (instant)
        {
            Hidden();
        }
        else
        {
            // The tween only serves as a fadeTime-long timer whose completion callback deactivates
            // the object once the fade is done.
            iTween.ScaleTo(gameObject, iTween.Hash("time", fadeTime,
                "oncomplete", new System.Action<object>((object newVal) =>
                            {
                                Hidden();
                            })
            ));
        }
    }

    void Hidden()
    {
        gameObject.SetActive(false);
    }

    #endregion

}
