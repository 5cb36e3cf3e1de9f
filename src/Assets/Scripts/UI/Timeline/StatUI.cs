/*
 * Shows a timed pop-up over a timeline block with one or two product stats. Show fills either the
 * single layout or the two-item layout, fades the panel in and colours its background. It also
 * widens the panel to fit the block and may pan the scene camera so the block is in view. It then
 * schedules an automatic Hide. Hide fades everything out, pans the camera back if Show moved it,
 * and one second later Hidden deactivates the panel. While a block is tracked, Update keeps the
 * panel's x on the block's left edge in screen space.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using Edelweiss.Coroutine;

/// <summary>
/// StatUI
/// </summary>
public class StatUI : UIBase
{

    /// <summary>
    /// Black backdrop image: fully transparent for volatility events and 95% opaque otherwise.
    /// </summary>
    private GameObject _background;
    /// <summary>
    /// Layout for one product; SetupItem gives it an insight title and an extra-copy text.
    /// </summary>
    private StatItemUI _single;
    /// <summary>
    /// Parent of the two-product layout; it is toggled opposite to the single container.
    /// </summary>
    private GameObject _double;
    private StatItemUI _doubleItem1;
    private StatItemUI _doubleItem2;
    private GameObject _trackBlock;
    private Camera _camera;
    /// <summary>
    /// Kept from the last Show so that Hide knows which layout to fade out; Hide reads it without a
    /// null check, so Show must run first.
    /// </summary>
    private KeyFactorEventUIParameters _dataParameters;
    /// <summary>
    /// The pending AutoHide run; a new Show stops it so an earlier timer cannot close the new
    /// content.
    /// </summary>
    private SafeCoroutine _hideCoroutine;
    /// <summary>
    /// The pending one-second Deactivate run started by Hide; a new Show stops it so Hidden does
    /// not switch the fresh panel off.
    /// </summary>
    private SafeCoroutine _deactivateCoroutine;
    /// <summary>
    /// Set only when MoveCameraIfPanelHidden pans the camera; Hide pans back only if it is set.
    /// </summary>
    private bool _cameraMoved = false;
    /// <summary>
    /// Camera x before the pan, written only when a pan happens and read by MoveCameraBack.
    /// </summary>
    private float _orgCameraX = 0;
    /// <summary>
    /// Goes true when the 1.5-second opening tween in Show completes, and false in Hide and Reset;
    /// OnClick ignores clicks while it is false.
    /// </summary>
    private bool _showing = false;
    protected override void Awake()
    {
        // Child lookups by name below give null-reference errors if the prefab lacks "Panel",
        // "Single", "Double", "Item1" or "Item2".
        Console.LogClass("StatUI");

        _background = transform.Find("Panel").gameObject;

        // Single shown if only one product has been shown
        _single = new StatItemUI();
        _single.container = transform.Find("Single").gameObject;
        // The single item has both the insight title and the extra copy.
        SetupItem(_single, true, true);

        // Double shown if two products have been shown
        _double = transform.Find("Double").gameObject;

        _doubleItem1 = new StatItemUI();
        _doubleItem1.container = _double.transform.Find("Item1").gameObject;
        // The first double item has an insight title but no extra copy.
        SetupItem(_doubleItem1, false, true);

        _doubleItem2 = new StatItemUI();
        _doubleItem2.container = _double.transform.Find("Item2").gameObject;
        // The second double item has neither, so ShowItem and HideItem skip those parts for it.
        SetupItem(_doubleItem2);

        Tools.AddClickListener(gameObject, OnClick);
    }
    protected override void Start()
    {
        Console.LogMethod("StatUI Start");

        // The panel starts inactive, so it only appears through Show.
        Hidden();
    }

    private void Update()
    {
        // _trackBlock is set by Show and cleared by Hidden, so tracking runs only while a pop-up
        // is active.
        if (_trackBlock != null)
        {
            // Left edge of the block in world x, the centre minus half the renderer width.
            float blockX = _trackBlock.transform.position.x - _trackBlock.GetComponent<Renderer>().bounds.size.x / 2;
            Vector3 trackPosition = _camera.WorldToScreenPoint(new Vector3(blockX, 0, 0));
            Vector3 newAnchor = gameObject.transform.position;
            newAnchor.x = trackPosition.x;
            // Only x follows the block; the panel keeps its own y and z.
            gameObject.transform.position = newAnchor;
        }
    }

    public void Hidden()
    {
        // Clearing the block stops Update from repositioning the inactive panel.
        _trackBlock = null;

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the block's on-screen width converted to a 1920-pixel reference width, with a floor
    /// of 710. For example, on a 960-pixel screen a block spanning 200 screen pixels gives
    /// (1920/960)*200 = 400, which is raised to 710.
    /// </summary>
    public float GetBackgroundWidth(GameObject trackBlock)
    {
        // Fetched lazily so callers can measure a block before the first Show has set the camera.
        if (_camera == null)
        {
            _camera = AppController.instance.sceneCamera;
        }

        float blockX = trackBlock.transform.position.x - trackBlock.GetComponent<Renderer>().bounds.size.x / 2;
        Vector3 trackPosition = _camera.WorldToScreenPoint(new Vector3(blockX, 0, 0));
        float blockEndX = blockX + trackBlock.GetComponent<Renderer>().bounds.size.x;
        Vector3 newBlockPosition = _camera.WorldToScreenPoint(new Vector3(blockEndX, 0, 0));
        float backgroundWidth = (1920f / Screen.width) * (newBlockPosition.x - trackPosition.x);
        if (backgroundWidth < 710)
        {
            backgroundWidth = 710;
        }

        return backgroundWidth;
    }

    /// <summary>
    /// Clearing _cameraMoved means a later Hide will not pan the camera back to a stale position.
    /// </summary>
    public void Reset()
    {
        gameObject.SetActive(false);
        _cameraMoved = false;
        _showing = false;
    }

    public void Show(KeyFactorEventUIParameters parameters)
    {
        _dataParameters = parameters;

        // Counted once per Show, including a Show that replaces a pop-up already on screen.
        AppDataHandler.totalSmallInsightViewed++;

        // Single pop-ups stay 6 seconds; two-product pop-ups get 7 seconds because their items
        // animate in later.
        float autoHideTime = 6f;

        // Set content into UI and show the right panel
        if (parameters.slot2Active)
        {
            ShowDouble(parameters);
            autoHideTime = 7f;
        }
        else
        {
            ShowSingle(parameters);
        }

        gameObject.SetActive(true);

        // Fade in
        AnimationHandler.SetCanvasGroupAlpha(gameObject, 0);
        AnimationHandler.FadeCanvasGroup(gameObject, 1f, 0.25f, 0);

        // Set background color
        if (parameters.eventType == TimelineEventType.VOLITILTY)
        {
            _background.GetComponent<Image>().color = new Color(0, 0, 0, 0f);
        }
        else
        {
            _background.GetComponent<Image>().color = new Color(0, 0, 0, 0.95f);
        }

        // Background scaling
        _trackBlock = parameters.trackBlock;
        // The camera must be set here, before MoveCameraIfPanelHidden and ScaleBackground, since
        // both project the block through it.
        _camera = AppController.instance.sceneCamera;

        // Position or move camera
        _cameraMoved = false;

        // Runs after _dataParameters and _trackBlock are set, because it reads both.
        MoveCameraIfPanelHidden();

        ScaleBackground();

        // Regsiter for deactivation after autoHideTime
        if (_hideCoroutine != null)
        {
            _hideCoroutine.Stop();
        }
        if (_deactivateCoroutine != null)
        {
            _deactivateCoroutine.Stop();
        }
        _hideCoroutine = this.StartSafeCoroutine(AutoHide(autoHideTime));

        // The tween's completion callback fires after 1.5 seconds and marks the panel as shown, so
        // clicks during the intro do not close it.
        iTween.RotateTo(gameObject, iTween.Hash(
            "time", 1.5f, "easeType", iTween.EaseType.easeOutQuad,
            "oncomplete", new Action<object>((object newMoveRate) => {
                Shown();
            })
        ));
    }

    /// <summary>
    /// Hide Call
    /// </summary>
    public void Hide()
    {
        if (_hideCoroutine != null)
        {
            _hideCoroutine.Stop();
        }
        // Nulling the field lets a later Show skip stopping a timer that already finished.
        _hideCoroutine = null;

        // Hides whichever layout the last Show picked.
        if (_dataParameters.slot2Active)
        {
            HideDouble();
        }
        else
        {
            HideSingle();
        }

        AnimationHandler.FadeCanvasGroup(gameObject, 0, 0.25f, 0);

        if (_cameraMoved)
        {
            MoveCameraBack();
        }

        EventHandler.PostNotification("HideStatUI");
        AudioController.instance.PlayAudio(SoundAudio.TIMELINE_CLEAR_POPUP);

        // Hidden runs one second later, after the 0.25-second fade has finished.
        _deactivateCoroutine = this.StartSafeCoroutine(Deactivate());
        _showing = false;
    }

    void Shown()
    {
        _showing = true;
    }

    /// <summary>
    /// Runs after the delay chosen in Show unless a new Show or a Hide stops it first.
    /// </summary>
    IEnumerator AutoHide(float delay)
    {
        yield return new WaitForSeconds(delay);
        Hide();
    }

    IEnumerator Deactivate(float delay = 1.0f)
    {
        yield return new WaitForSeconds(delay);
        Hidden();
    }

    #region background

    /// <summary>
    /// Sets the background width relative to track block width
    /// </summary>
    private void ScaleBackground()
    {
        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        rectTransform.SetWidth(GetBackgroundWidth(_trackBlock));
    }

    #endregion

    #region ui setups

    /// <summary>
    /// Setups a stat item refs
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="isSingle">Is single.</param>
    private void SetupItem(StatItemUI item, bool isSingle = false, bool hasInsightTitle = false)
    {
        // Only items set up with an insight title get one; otherwise item.insight stays null and
        // ShowItem and HideItem skip it.
        if (hasInsightTitle)
        {
            item.insight = item.container.transform.Find("InsightTitle").GetComponent<InsightTitleBlockUI>();
        }

        item.productTitle = item.container.transform.Find("ProductTitleBlock").GetComponent<ProductTitleBlockUI>();
        item.statNumber = item.container.transform.Find("StatNumber").GetComponent<Text>();
        item.statLabel = item.container.transform.Find("StatLabel").GetComponent<Text>();

        // Extra copy is only looked up for the single layout, which is why ShowItem always fills
        // it from slot 1.
        if (isSingle)
        {
            item.extraText = item.container.transform.Find("ExtraCopy").GetComponent<Text>();
        }
    }

    #endregion

    #region show methods

    /// <summary>
    /// Single Shown
    /// </summary>
    /// <param name="parameters">Parameters.</param>
    private void ShowSingle(KeyFactorEventUIParameters parameters)
    {
        _single.container.SetActive(true);
        _double.SetActive(false);

        // Content
        ShowItem(_single, parameters, parameters.slot1Percentage, 0.3f);

        _single.productTitle.SetTitle(parameters.slot1ProductName);
        _single.productTitle.SetIcon(parameters.slot1ProductIcon);
        _single.statLabel.text = parameters.slot1Label;

        // The 0.6-second tween's completion callback plays the number pop-up sound as the first
        // number starts appearing.
        iTween.MoveBy(gameObject, iTween.Hash("time", 0.6f,
            "oncomplete", new Action<object>((object newVal) =>
                        {
                            AudioController.instance.PlayAudio(SoundAudio.TIMELINE_NUMBER_POPUP_01);
                        })
        ));
    }

    /// <summary>
    /// Double Shown
    /// </summary>
    /// <param name="parameters">Parameters.</param>
    private void ShowDouble(KeyFactorEventUIParameters parameters)
    {
        // Content
        _single.container.SetActive(false);
        _double.SetActive(true);

        _doubleItem1.productTitle.SetTitle(parameters.slot1ProductName);
        _doubleItem1.productTitle.SetIcon(parameters.slot1ProductIcon);
        _doubleItem1.statLabel.text = parameters.slot1Label;

        _doubleItem2.productTitle.SetTitle(parameters.slot2ProductName);
        _doubleItem2.productTitle.SetIcon(parameters.slot2ProductIcon);
        _doubleItem2.statLabel.text = parameters.slot2Label;

        // The second item starts 0.4 seconds after the first (delay 0.7 against 0.3), so the two
        // animate in one after the other.
        ShowItem(_doubleItem1, parameters, parameters.slot1Percentage, 0.3f);
        ShowItem(_doubleItem2, parameters, parameters.slot2Percentage, 0.7f);

        // Two chained tweens of 0.6 and 0.4 seconds act as timers, playing one sound at about 0.6
        // seconds and a second at about 1.0 second.
        iTween.ScaleBy(gameObject, iTween.Hash("time", 0.6f,
            "oncomplete", new Action<object>((object newVal) =>
                                  {
                                      Debug.Log ("SHOW NUMBER POPUP 1");
                                      AudioController.instance.PlayAudio(SoundAudio.TIMELINE_NUMBER_POPUP_01);
                                      iTween.ScaleBy(gameObject, iTween.Hash("time", 0.4f,
                "oncomplete", new Action<object>((object newVal2) =>
                                    {
                                        Debug.Log ("SHOW NUMBER POPUP 2");
                                        AudioController.instance.PlayAudio(SoundAudio.MAP_TEXT_POPUP_01);
                                  })
            ));
                                  })
        ));
    }

    /// <summary>
    /// Shows an item.
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="parameters">Parameters.</param>
    private void ShowItem(StatItemUI item, KeyFactorEventUIParameters parameters, float numberValue, float delay)
    {
        // UI content - if insight title payload exists
        if (item.insight != null)
        {
            item.insight.Show(delay);
        }

        // UI content
        item.productTitle.Show(delay + 0.3f, false);

        // UI content
        string numberPrefix = Tools.NumberPrefx(numberValue);

        AnimationHandler.SetTextAlpha(item.statNumber, 0f);
        AnimationHandler.FadeText(item.statNumber, 1f, 0.25f, delay + 0.6f);

        if (parameters.eventType == TimelineEventType.VOLITILTY)
        {
            // Volatility events show the preformatted label text instead of a count-up; the item's
            // identity picks the slot-2 or slot-1 label.
            item.statNumber.text = item == _doubleItem2 ? parameters.slot2PercentageLabel : parameters.slot1PercentageLabel;
        }
        else
        {
            // Counts the number up from 0 to numberValue over 0.5 seconds, with the computed
            // prefix and a larger "%" suffix.
            AnimationHandler.TweenText(item.statNumber, 0, numberValue, 0.5f, delay + 0.6f, iTween.EaseType.easeOutQuart, numberPrefix, "<size=100>%</size>", false, "F2", 1);
        }

        // Fade in
        AnimationHandler.SetTextAlpha(item.statLabel, 0f);
        AnimationHandler.FadeText(item.statLabel, 1f, 0.25f, delay + 0.6f);


        // UI content
        if (item.extraText != null)
        {
            // UI content
            item.extraText.text = parameters.slot1ExtraCopy;
            // Fade in
            AnimationHandler.SetTextAlpha(item.extraText, 0f);
            AnimationHandler.FadeText(item.extraText, 1, 0.55f, delay + 0.9f);
            // The extra copy slides in from a 10-unit y offset while it fades in.
            AnimationHandler.MoveFromY(item.extraText.transform, 10f, 0.6f, delay + 0.9f, iTween.EaseType.easeOutQuart);
        }
    }
    #endregion

    #region hide methods

    /// <summary>
    /// Hides the single.
    /// </summary>
    private void HideSingle()
    {
        HideItem(_single);
    }

    /// <summary>
    /// Hides the double.
    /// </summary>
    private void HideDouble()
    {
        HideItem(_doubleItem1);
        HideItem(_doubleItem2);
    }

    /// <summary>
    /// Hides an item.
    /// </summary>
    /// <param name="item">Item.</param>
    private void HideItem(StatItemUI item)
    {
        if (item.insight != null)
        {
            item.insight.Hide();
        }

        item.productTitle.Hide();

        // The texts fade to zero over 0.3 seconds; Hide's one-second Deactivate lets this finish
        // before the panel switches off.
        AnimationHandler.FadeText(item.statLabel, 0, 0.3f);
        AnimationHandler.FadeText(item.statNumber, 0, 0.3f);

        if (item.extraText != null)
        {
            AnimationHandler.FadeText(item.extraText, 0, 0.3f);
        }
    }

    #endregion

    private void OnClick(UnityEngine.EventSystems.BaseEventData eventData = null)
    {
        // Clicks before Shown or after Hide do nothing, which also stops Hide from running twice.
        if (!_showing)
        {
            return;
        }
        Hide();
    }

    #region camera methods

    /// <summary>
    /// Moves the camera if panel hidden.
    /// </summary>
    private void MoveCameraIfPanelHidden()
    {
        Debug.Log("_trackBlock\t:\t" + _trackBlock);
        // Unlike Update, this uses the block's right edge (centre plus half width), since what
        // matters is whether the block's end is past the screen.
        float blockX = _trackBlock.transform.position.x + _trackBlock.GetComponent<Renderer>().bounds.size.x / 2;

        Vector3 trackPosition = _camera.WorldToScreenPoint(new Vector3(blockX, 0, 0));

        // Ratio of the screen x to the world x, used to turn the screen overshoot back into world
        // units.
        float screenUnit = trackPosition.x / blockX;

        float offsetX;
        string aspect;

        // Uses Camera.main's aspect, not _camera's; only the "16:9" case changes the offset below.
        if (Camera.main.aspect >= 1.7)
        {
            aspect = "16:9";
        }
        else if (Camera.main.aspect >= 1.5)
        {
            aspect = "3:2";
        }
        else
        {
            aspect = "4:3";
        }

        // The camera only moves when the block's right edge projects at or beyond the screen
        // width.
        if (trackPosition.x >= Screen.width)
        {
            if (aspect == "16:9")
            {
                offsetX = (_dataParameters.eventType == TimelineEventType.VOLITILTY) ? 40 : -30;
            }
            else
            {
                offsetX = (_dataParameters.eventType == TimelineEventType.VOLITILTY) ? 70 : 50;
            }

            // Example: Screen.width 1920, trackPosition.x 2120 and blockX 10 give screenUnit 212
            // and an overshoot of -200/212 ≈ -0.94. With the 16:9 non-volatility offset of -30,
            // distanceX ≈ -30.94, so the camera target x rises by about 30.94.
            float distanceX = ((Screen.width - trackPosition.x) / screenUnit) + offsetX;
            _cameraMoved = true;
            // Saved before the tween starts so MoveCameraBack returns to the exact pre-pan x.
            _orgCameraX = _camera.gameObject.transform.position.x;
            iTween.MoveTo(_camera.gameObject, iTween.Hash("x", _camera.gameObject.transform.position.x - distanceX,
                "time", 0.7f, "easeType", iTween.EaseType.easeOutQuad));
        }
    }

    /// <summary>
    /// Moves the camera back.
    /// </summary>
    private void MoveCameraBack()
    {
        // Uses the same 0.7-second easeOutQuad as the outward pan.
        iTween.MoveTo(_camera.gameObject, iTween.Hash("x", _orgCameraX, "time", 0.7f, "easeType", iTween.EaseType.easeOutQuad));
    }

    #endregion

}
