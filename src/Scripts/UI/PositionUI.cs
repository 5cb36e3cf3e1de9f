/*
 * Drives the trading panel's on-screen controls: two direction buttons that open or close a trade,
 * a row of three trade amounts, and a profit readout with a five-step bonus bar. Start finds every
 * child by name, records each element's visible world position and an off-screen hidden one, then
 * deactivates the panel; the other methods slide elements between those two positions with iTween.
 * The shared flag __amountActive records whether the amount row or the profit and bonus group is
 * in place, and the event hide and show methods move only that group. Until
 * AppDataHandler.tutorialViewed is true, several paths skip their animations and leave the
 * tutorial methods to reveal pieces one at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class PositionUI : UIBase {
    // ================================================================================================================
    // PRIVATE VARIABLES ----------------------------------------------------------------------------------------------
    private CanvasGroup         _positionCanvas;

    private GameObject          __panel;
    private GameObject          __detailsHolder;

    private RawImage            _upIcon;
    private RawImage            _downIcon;
    
    private GameObject          _upButton;
    /// <summary>
    /// Visible positions are world positions captured in Start, and hidden positions are computed
    /// once there, so later layout changes are not picked up.
    /// </summary>
    private Vector2             __upButtonVisiblePos;
    private Vector2             __upButtonHiddenPos;
    private Image               _upButtonIcon, _upButtonKeyline;
    private Text                _upButtonLabel;
    
    private GameObject          _downButton;
    private Vector2             __downButtonVisiblePos;
    private Vector2             __downButtonHiddenPos;
    private Image               _downButtonIcon, _downButtonKeyline;
    private Text                _downButtonLabel;
    
    /// <summary>
    /// Parts of whichever direction button opened the current trade, so profit colouring and the
    /// close-time colour reset touch only that button.
    /// </summary>
    private Image               _selectedButtonIcon, _selectedButtonKeyline;
    private Text                _selectedButtonLabel;

    private Vector2             _leftAnchor;
    private Vector2             _rightAnchor;

    private GameObject          __amountHolder;
    private Vector2             __amountHolderVisiblePos;
    private Vector2             __amountHolderHiddenPos;
    private List<Text>          _amountTexts;
    private List<GameObject>    _amountBoxes;
    private Text                _leverageText;

    private GameObject          __profitHolder;
    private Vector2             __profitHolderVisiblePos;
    private Vector2             __profitHolderHiddenPos;
    private Text                _profitLabel;
    private Text                _profitText;

    private GameObject          __bonusHolder;
    private Vector2             __bonusHolderVisiblePos;
    private Vector2             __bonusHolderHiddenPos;
    private Text                __bonusLabel;
    private Text                __bonusLabelDash;
    private Image               __bonusKeyline;
    private Transform           __bonusFill;
    private List<GameObject>    _bonusPoints;
    
    /// <summary>
    /// True while the amount row is the group on screen; false while profit and bonus are shown
    /// instead.
    /// </summary>
    private bool                __amountActive;

    private bool                _isIPhoneX;


    // ================================================================================================================
    // INIT -----------------------------------------------------------------------------------------------------------
    protected override void Awake() {
        Console.LogClass("PositionUI");
    }

    protected override void Start() {
        Console.LogMethod("PositionUI Start");

        // Every Find below depends on these exact child names and paths; a renamed child makes the
        // lookup return null and Start throws.
        __panel = transform.Find("Panel").gameObject;
        __detailsHolder = __panel.transform.Find("details").gameObject;

        _leftAnchor = new Vector2(0f, 0f);
        _rightAnchor = new Vector2(1f, 0f);
        
        _positionCanvas = gameObject.GetComponent<CanvasGroup>();
        
        _upButton = __panel.transform.Find("button (rise)").gameObject;
        __upButtonVisiblePos = new Vector2(_upButton.transform.position.x, _upButton.transform.position.y);
        // Parks the rise button just past the bottom-left corner, half its scaled size off screen.
        // For example, a 200x100 rect at scale factor 2 gives (-200, -100).
        __upButtonHiddenPos = new Vector2(-1 * _upButton.GetComponent<RectTransform>().rect.width * UIController.instance.canvasScaleFactor * 0.5f, -1 * _upButton.GetComponent<RectTransform>().rect.height * UIController.instance.canvasScaleFactor * 0.5f);
        _upButtonIcon = _upButton.transform.Find("icon").GetComponent<Image>();
        _upButtonKeyline = _upButton.transform.Find("keyline").GetComponent<Image>();
        _upButtonLabel = _upButton.transform.Find("label").GetComponent<Text>();
        
        _downButton = __panel.transform.Find("button (fall)").gameObject;
        __downButtonVisiblePos = new Vector2(_downButton.transform.position.x, _downButton.transform.position.y);
        // Same offset as the rise button, but to the right of Screen.width, so the fall button
        // leaves by the bottom-right corner.
        __downButtonHiddenPos = new Vector2(Screen.width + _downButton.GetComponent<RectTransform>().rect.width * UIController.instance.canvasScaleFactor * 0.5f, -1 * _downButton.GetComponent<RectTransform>().rect.height * UIController.instance.canvasScaleFactor * 0.5f);
        _downButtonIcon = _downButton.transform.Find("icon").GetComponent<Image>();
        _downButtonKeyline = _downButton.transform.Find("keyline").GetComponent<Image>();
        _downButtonLabel = _downButton.transform.Find("label").GetComponent<Text>();
        
        __amountHolder = __detailsHolder.transform.Find("amount").gameObject;
        // When _isIPhoneX is true, the visible spot of each details group is raised by 40 units;
        // otherwise the positions stay as laid out.
        float vertOffset = _isIPhoneX ? 40f : 0f;
        __amountHolderVisiblePos = new Vector2(__amountHolder.transform.position.x, __amountHolder.transform.position.y + vertOffset);
        // Hidden spots keep the x position and drop to y = -200, so the details groups slide
        // straight down out of view.
        __amountHolderHiddenPos = new Vector2(__amountHolder.transform.position.x, -200f);
        _amountBoxes = new List<GameObject>();
        _amountBoxes.Add(__amountHolder.transform.Find("box-position-1").gameObject);
        _amountBoxes.Add(__amountHolder.transform.Find("box-position-2").gameObject);
        _amountBoxes.Add(__amountHolder.transform.Find("box-position-3").gameObject);
        _amountTexts = new List<Text>();
        _amountTexts.Add(__amountHolder.transform.Find("text-position-1").GetComponent<Text>());
        _amountTexts.Add(__amountHolder.transform.Find("text-position-2").GetComponent<Text>());
        _amountTexts.Add(__amountHolder.transform.Find("text-position-3").GetComponent<Text>());
        _leverageText = __amountHolder.transform.Find("text-leverage").GetComponent<Text>();
        // Positions are read before the holders are deactivated; the amount row stays hidden until
        // Reset or a show method turns it back on.
        __amountHolder.SetActive(false);
        _leverageText.gameObject.SetActive(false);
        
        __profitHolder = __detailsHolder.transform.Find("profit").gameObject;
        __profitHolderVisiblePos = new Vector2(__profitHolder.transform.position.x, __profitHolder.transform.position.y + vertOffset);
        __profitHolderHiddenPos = new Vector2(__profitHolder.transform.position.x, -200f);
        _profitLabel = __profitHolder.transform.Find("label").GetComponent<Text>();
        _profitText = __profitHolder.transform.Find("text-profit").GetComponent<Text>();
        __profitHolder.SetActive(false);

        __bonusHolder = __detailsHolder.transform.Find("bonus").gameObject;
        __bonusHolderVisiblePos = new Vector2(__bonusHolder.transform.position.x, __bonusHolder.transform.position.y + vertOffset);
        __bonusHolderHiddenPos = new Vector2(__bonusHolder.transform.position.x, -200f);
        __bonusLabel = __bonusHolder.transform.Find("label").GetComponent<Text>();
        __bonusLabelDash = __bonusHolder.transform.Find("dash").GetComponent<Text>();
        __bonusKeyline = __bonusHolder.transform.Find("bar/keyline").GetComponent<Image>();
        __bonusFill = __bonusHolder.transform.Find("bar/fill");
        _bonusPoints = new List<GameObject>();
        _bonusPoints.Add(__bonusHolder.transform.Find("bonus1").gameObject);
        _bonusPoints.Add(__bonusHolder.transform.Find("bonus2").gameObject);
        _bonusPoints.Add(__bonusHolder.transform.Find("bonus3").gameObject);
        _bonusPoints.Add(__bonusHolder.transform.Find("bonus4").gameObject);
        _bonusPoints.Add(__bonusHolder.transform.Find("bonus5").gameObject);
        __bonusHolder.SetActive(false);
        // Starts the bar empty and grey (0 of 5 points, zero profit) before anything is shown.
        UpdateBonus(0, 0f);

        // Deactivates the whole panel; ShowAfterEvent or a tutorial method must run before it is
        // seen.
        Hidden();
    }

    public bool AmountsShowing() {
        // Exact float comparison against the recorded visible y, so it is true only once a tween
        // has fully landed or the row was placed directly, not part-way through a slide.
        return (__amountHolderVisiblePos.y == __amountHolder.transform.position.y);
    }

    public void EnableCanvasInteraction() {
        // Setting both flags is needed: interactable alone would still let the group swallow
        // raycasts, and blocksRaycasts alone would still allow controls to take input.
        _positionCanvas.interactable = true;
        _positionCanvas.blocksRaycasts = true;
    }

    public void DisableCanvasInteraction() {
        _positionCanvas.interactable = false;
        _positionCanvas.blocksRaycasts = false;
    }

    /// <summary>
    /// Restores the no-trade state: both fades off, first amount selected, buttons relabelled, then
    /// the amount row placed directly at its visible spot with profit and bonus parked off screen.
    /// ClosePosition ignores its argument, so null is accepted here.
    /// </summary>
    public void Reset() {
        _upButton.transform.Find("fade").gameObject.SetActive(false);
        _downButton.transform.Find("fade").gameObject.SetActive(false);
        ToggleActiveAmount(0);
        ClosePosition(null);
        // Set after ClosePosition, which can skip ToggleDetails during the tutorial, so the flag
        // is correct either way.
        __amountActive = true;

        __amountHolder.SetActive(true);
        __profitHolder.SetActive(false);
        __bonusHolder.SetActive(false);
        __amountHolder.transform.position = __amountHolderVisiblePos;
        __profitHolder.transform.position = __profitHolderHiddenPos;
        __bonusHolder.transform.position = __bonusHolderHiddenPos;
    }


    // ================================================================================================================
    // TUTORIAL OBJECTIVES --------------------------------------------------------------------------------------------
    public void TutorialSetup() {

        // reset
        _upButton.transform.position = __upButtonHiddenPos;
        // Snaps everything off screen with no animation, so the following tutorial reveal calls
        // slide each piece in from its hidden spot.
        _downButton.transform.position = __downButtonHiddenPos;
        __amountHolder.transform.position = __amountHolderHiddenPos;
        __profitHolder.transform.position = __profitHolderHiddenPos;
        __bonusHolder.transform.position = __bonusHolderHiddenPos;

    }

    public void TutorialShowPositionButtons(float delay=0f) {

        // Activates the panel, which Start left inactive, so the buttons can be seen when their
        // tweens play.
        gameObject.SetActive(true);

        // Stops any tween still moving the buttons, so the new move does not fight an earlier one.
        iTween.Stop(_upButton);
        iTween.Stop(_downButton);

        EnableCanvasInteraction();

        float animTime = 0.4f;
        float animDelay = delay;
        // Slides in over 0.4 s after the caller's delay, easing out as it lands.
        iTween.MoveTo(_upButton, iTween.Hash("x", __upButtonVisiblePos.x, "y", __upButtonVisiblePos.y, "time", animTime, "easetype", "easeOutQuad", "delay", animDelay, "oncomplete", (System.Action<object>)(newVal => {  }) ));
        iTween.MoveTo(_downButton, iTween.Hash("x", __downButtonVisiblePos.x, "y", __downButtonVisiblePos.y, "time", animTime, "easetype", "easeOutQuad", "delay", animDelay, "oncomplete", (System.Action<object>)(newVal => {}) ));
    }

    public void TutorialHidePositionButtons() {

        iTween.Stop(_upButton);
        iTween.Stop(_downButton);

        float animTime = 0.4f;
        // Eases in as it leaves, the mirror of the show movement; no delay, and the panel stays
        // active.
        iTween.MoveTo(_upButton, iTween.Hash("x", __upButtonHiddenPos.x, "y", __upButtonHiddenPos.y, "time", animTime, "easetype", "easeInQuad", "delay", 0f, "oncomplete", (System.Action<object>)(newVal => {  }) ));
        iTween.MoveTo(_downButton, iTween.Hash("x", __downButtonHiddenPos.x, "y", __downButtonHiddenPos.y, "time", animTime, "easetype", "easeInQuad", "delay", 0f, "oncomplete", (System.Action<object>)(newVal => {}) ));
    }

    public void TutorialShowProfit(float delay=0f) {

        iTween.Stop(__profitHolder);
        float animTime = 0.4f;
        float animDelay = delay;

        // The holder is activated before moving, since Start and ToggleDetails may have left it
        // inactive.
        __profitHolder.SetActive(true);
        iTween.MoveTo(__profitHolder, iTween.Hash("x", __profitHolderVisiblePos.x, "y", __profitHolderVisiblePos.y, "time", animTime, "easetype", "easeOutQuad", "delay", animDelay, "oncomplete", (System.Action<object>)(newVal => {}) ));
    }

    public void TutorialHideProfit() {

        iTween.Stop(__profitHolder);

        float animTime = 0.4f;
        iTween.MoveTo(__profitHolder, iTween.Hash("x", __profitHolderHiddenPos.x, "y", __profitHolderHiddenPos.y, "time", animTime, "easetype", "easeInQuad", "delay", 0f, "oncomplete", (System.Action<object>)(newVal => {}) ));
    }

    public void TutorialShowBonus(float delay=0f) {

        iTween.Stop(__bonusHolder);
        float animTime = 0.4f;
        float animDelay = delay;

        // Activated first for the same reason as the profit holder above.
        __bonusHolder.SetActive(true);
        iTween.MoveTo(__bonusHolder, iTween.Hash("x", __bonusHolderVisiblePos.x, "y", __bonusHolderVisiblePos.y, "time", animTime, "easetype", "easeOutQuad", "delay", animDelay, "oncomplete", (System.Action<object>)(newVal => {}) ));
    }

    public void TutorialHideBonus() {

        iTween.Stop(__bonusHolder);

        float animTime = 0.4f;
        iTween.MoveTo(__bonusHolder, iTween.Hash("x", __bonusHolderHiddenPos.x, "y", __bonusHolderHiddenPos.y, "time", animTime, "easetype", "easeInQuad", "delay", 0f, "oncomplete", (System.Action<object>)(newVal => {}) ));
    }

    public void TutorialShowValue(float delay=0f) {

        iTween.Stop(__amountHolder);

        // The amount options need the canvas to take clicks, which the tutorial paths in
        // OpenPosition and ClosePosition switch off.
        EnableCanvasInteraction();

        float animTime = 0.4f;
        float animDelay = delay;

        __amountHolder.SetActive(true);
        iTween.MoveTo(__amountHolder, iTween.Hash("x", __amountHolderVisiblePos.x, "y", __amountHolderVisiblePos.y, "time", animTime, "easetype", "easeOutQuad", "delay", animDelay, "oncomplete", (System.Action<object>)(newVal => {}) ));
    }

    public void TutorialHideValue() {

        iTween.Stop(__amountHolder);

        float animTime = 0.4f;
        iTween.MoveTo(__amountHolder, iTween.Hash("x", __amountHolderHiddenPos.x, "y", __amountHolderHiddenPos.y, "time", animTime, "easetype", "easeInQuad", "delay", 0f, "oncomplete", (System.Action<object>)(newVal => {

            // Once off screen, resets the selection to the first amount through the usual path,
            // which also plays the select sound and posts the change notification.
            PositionValueChanged(null, 0);

        }) ));
    }

    public void HideForObjective(bool instant=false, bool delay=false) {
        // Hides after 0.85 s without the full hide, so the panel object stays active and
        // ShowAfterObjective can slide it back.
        HideForEvent(false, 0.85f);
    }

    public void ShowAfterObjective(bool instant=false, bool delay=false) {
        // Slides back in after a 1.5 s delay, subject to the tutorial check in ShowAfterEvent.
        ShowAfterEvent(1.5f);
    }


    // ================================================================================================================
    // VISIBILITY -----------------------------------------------------------------------------------------------------
    // EVENTS, OBJECTIVES, ETC...
    public void HideForEvent(bool fullyHide=false, float delayTime=0f) {

        // Input is cut at once, before the slide-out starts, so nothing can be pressed while the
        // panel leaves.
        DisableCanvasInteraction();

        float animTime = 0.2f;

        // With fullyHide set, only the rise button's completion deactivates the panel; both
        // buttons share the same time and delay, so they finish together.
        iTween.MoveTo(_upButton, iTween.Hash("x", __upButtonHiddenPos.x, "y", __upButtonHiddenPos.y, "time", animTime, "easetype", "easeInQuad", "delay", delayTime, "oncomplete", (System.Action<object>)(newVal => { if(fullyHide) { Hidden(); } }) ));
        iTween.MoveTo(_downButton, iTween.Hash("x", __downButtonHiddenPos.x, "y", __downButtonHiddenPos.y, "time", animTime, "easetype", "easeInQuad", "delay", delayTime, "oncomplete", (System.Action<object>)(newVal => {}) ));

        // Only the group currently on screen is moved; the other group is already parked off
        // screen.
        if (__amountActive) {
            iTween.MoveTo(__amountHolder, iTween.Hash("x", __amountHolderHiddenPos.x, "y", __amountHolderHiddenPos.y, "time", animTime, "easetype", "easeInQuad", "delay", delayTime, "oncomplete", (System.Action<object>)(newVal => { }) ));
        }
        else {
            iTween.MoveTo(__profitHolder, iTween.Hash("x", __profitHolderHiddenPos.x, "y", __profitHolderHiddenPos.y, "time", animTime, "easetype", "easeInQuad", "delay", delayTime, "oncomplete", (System.Action<object>)(newVal => {}) ));
            iTween.MoveTo(__bonusHolder, iTween.Hash("x", __bonusHolderHiddenPos.x, "y", __bonusHolderHiddenPos.y, "time", animTime, "easetype", "easeInQuad", "delay", delayTime, "oncomplete", (System.Action<object>)(newVal => {}) ));
        }
    }

    public void ShowAfterEvent(float delay = 0.4f) {

        // During the tutorial the panel is revealed only by the tutorial methods, so this returns
        // without changing anything.
        if (!AppDataHandler.tutorialViewed) {
            return;
        }

        // Stops tweens on this object and its children, so a slide-out still running from
        // HideForEvent cannot finish after the slide-in and deactivate the panel.
        iTween.Stop(gameObject, true);
        EnableCanvasInteraction();

        gameObject.SetActive(true);
        // Snapping to hidden first makes every show start off screen, even if a hide was stopped
        // part-way.
        _upButton.transform.position = __upButtonHiddenPos;
        _downButton.transform.position = __downButtonHiddenPos;

        if (__amountActive) {
            __amountHolder.transform.position = __amountHolderHiddenPos;
        }
        else {
            __profitHolder.transform.position = __profitHolderHiddenPos;
            __bonusHolder.transform.position = __bonusHolderHiddenPos;
        }

        float animTime = 0.2f;

        float delayTime = 0f;
        delayTime = delay;

        // All show tweens share the same 0.2 s time and delay, so the buttons and the active
        // details group arrive together.
        iTween.MoveTo(_upButton, iTween.Hash("x", __upButtonVisiblePos.x, "y", __upButtonVisiblePos.y, "time", animTime, "easetype", "easeOutQuad", "delay", delayTime, "oncomplete", (System.Action<object>)(newVal => {}) ));
        iTween.MoveTo(_downButton, iTween.Hash("x", __downButtonVisiblePos.x, "y", __downButtonVisiblePos.y, "time", animTime, "easetype", "easeOutQuad", "delay", delayTime, "oncomplete", (System.Action<object>)(newVal => {}) ));
        
        if (__amountActive) {
            iTween.MoveTo(__amountHolder, iTween.Hash("x", __amountHolderVisiblePos.x, "y", __amountHolderVisiblePos.y, "time", animTime, "easetype", "easeOutQuad", "delay", delayTime, "oncomplete", (System.Action<object>)(newVal => { }) ));
        }
        else {
            iTween.MoveTo(__profitHolder, iTween.Hash("x", __profitHolderVisiblePos.x, "y", __profitHolderVisiblePos.y, "time", animTime, "easetype", "easeOutQuad", "delay", delayTime, "oncomplete", (System.Action<object>)(newVal => {}) ));
            iTween.MoveTo(__bonusHolder, iTween.Hash("x", __bonusHolderVisiblePos.x, "y", __bonusHolderVisiblePos.y, "time", animTime, "easetype", "easeOutQuad", "delay", delayTime, "oncomplete", (System.Action<object>)(newVal => {}) ));
        }
    }


    // ================================================================================================================
    // POSITION BUTTONS -----------------------------------------------------------------------------------------------
    public void OpenPosition(PositionOpenedUIParameters parameters) {

        // During the tutorial, input is cut after a trade opens so the player cannot act ahead of
        // the tutorial steps.
        if (!AppDataHandler.tutorialViewed) {
            DisableCanvasInteraction();
        }

        // Swaps the amount row out for profit and bonus; this is skipped during the tutorial.
        ToggleDetails(true);

        // Leverage text is touched only when the caller set it; otherwise the earlier text and
        // visibility are kept.
        if (parameters.leverageWasSet) {
            CheckShowLeverage(parameters.leverage);
        }

        // Any type other than DOWN is treated as a rise trade.
        if (parameters.type == PositionType.DOWN) {
            AudioController.instance.PlayAudio(UIAudio.UI_FALL_BUTTON);

            // Fades the other button and relabels the pressed one, so the pressed button becomes
            // the way to close the trade.
            _upButton.transform.Find("fade").gameObject.SetActive(true);
            _downButtonLabel.text = "CLOSE TRADE";

            // Remembered so UpdateProfitDisplay can tint this button and ClosePosition can reset
            // it.
            _selectedButtonIcon = _downButtonIcon;
            _selectedButtonKeyline = _downButtonKeyline;
            _selectedButtonLabel = _downButtonLabel;
        }
        else {
            AudioController.instance.PlayAudio(UIAudio.UI_RISE_BUTTON);

            _downButton.transform.Find("fade").gameObject.SetActive(true);
            _upButtonLabel.text = "CLOSE TRADE";

            _selectedButtonIcon = _upButtonIcon;
            _selectedButtonKeyline = _upButtonKeyline;
            _selectedButtonLabel = _upButtonLabel;
        }
    }

    /// <summary>
    /// The parameters argument is not read, which lets Reset pass null.
    /// </summary>
    public void ClosePosition(PositionClosedUIParameters parameters) {

        if (!AppDataHandler.tutorialViewed) {
            DisableCanvasInteraction();

            // Invoke looks up the method by name, so renaming TutorialHidePositionButtons stops
            // this call from running.
            Invoke("TutorialHidePositionButtons", 1f); // invoke delay lets player see things
        }

        ToggleDetails(false);

        _upButton.transform.Find("fade").gameObject.SetActive(false);
        _downButton.transform.Find("fade").gameObject.SetActive(false);
        _upButtonLabel.text = "OPEN TRADE";
        _downButtonLabel.text = "OPEN TRADE";

        // Uses Unity's object truth test, which is false until a trade has been opened, so the
        // first close or a Reset skips the colour reset.
        if (_selectedButtonIcon) {
            _selectedButtonIcon.color = Color.white;
            // Grey keyline and label with a white icon put the button back to its idle look after
            // profit or loss tinting.
            _selectedButtonKeyline.color = new Color32(153, 153, 153, 255);
            _selectedButtonLabel.color = new Color32(153, 153, 153, 255);
        }
    }

    public GameObject GetUpButton() {
        return _upButton;
    }

    public GameObject GetDownButton() {
        return _downButton;
    }

    public GameObject GetAmountButton(int index) {
        // Index 0 to 2 matches the three amount texts from Start; any other index throws.
        return _amountTexts[index].gameObject;
    }

    public void UpdateProfitDisplay(PositionUpdateUIParameters parameters) {
        // Any direction other than LOSS uses the profit colour.
        var col = Config.PROFIT_COLOUR;
        if (parameters.direction == ProfitLossType.LOSS) {
            col = Config.LOSS_COLOUR;
        }

        _profitText.text = parameters.profit;
        _profitText.color = col;
        _profitLabel.text = parameters.directionLabel;

        // Before any trade has opened there is no selected button, and only the text and label are
        // updated.
        if (_selectedButtonIcon != null) {
            _selectedButtonIcon.color = col;
            _selectedButtonKeyline.color = col;
            _selectedButtonLabel.color = col;
        }
    }

    public void UpdateBonus(int activePoints, float profit) {
        
        // Fraction of the five bonus points that are active. For example, 3 points give 3 / 5 =
        // 0.6, so the fill is scaled to 60% of its width along x.
        float fillValue = (float)activePoints / (float)_bonusPoints.Count;
        __bonusFill.localScale = new Vector3(fillValue, 1f, 1f);

        Image fillImg = __bonusFill.GetComponent<Image>();

        // A full bar turns the fill, keyline, label and dash to the profit colour, whatever the
        // profit value.
        if (fillValue >= 1f) {
            fillImg.color = Config.PROFIT_COLOUR;
            __bonusKeyline.color = Config.PROFIT_COLOUR;
            __bonusLabel.color = Config.PROFIT_COLOUR;
            __bonusLabelDash.color = Config.PROFIT_COLOUR;
        }
        else {
            fillImg.color = new Color32(105, 105, 105, 255);

            // Below full, the fill stays grey; zero or positive profit keeps the surround opaque
            // grey, and negative profit fades it to alpha 75 out of 255.
            if (profit >= 0f) {
                __bonusKeyline.color = new Color32(105, 105, 105, 255);
                __bonusLabel.color = new Color32(105, 105, 105, 255);
                __bonusLabelDash.color = new Color32(105, 105, 105, 255);
            }
            else {
                __bonusKeyline.color = new Color32(105, 105, 105, 75);
                __bonusLabel.color = new Color32(105, 105, 105, 75);
                __bonusLabelDash.color = new Color32(105, 105, 105, 75);
            }
        }
    }

    /// <summary>
    /// Finds the index of the tapped amount text unless a value is forced. If amountObj matches
    /// none of them, for example null with no forced value, the loop ends on the last index, 2.
    /// </summary>
    public void PositionValueChanged(GameObject amountObj, int forceValue=-1) {
        int selectedAmount = 0;

        if (forceValue == -1) {
            for (int i = 0; i < _amountTexts.Count; i++) {
                selectedAmount = i;
                if (_amountTexts[i].gameObject == amountObj) {
                    break;
                }
            }
        }
        else {
            selectedAmount = forceValue;
        }

        // Highlights the chosen amount before the notification goes out.
        ToggleActiveAmount(selectedAmount);

        AudioController.instance.PlayAudio(UIAudio.UI_TRADE_VALUE_SELECT);

        // Posts the chosen index (0 to 2), not an amount value, under the name
        // "ChangePositionValue".
        EventHandler.PostNotification("ChangePositionValue", selectedAmount, true);
    }

    public void AddOptionsToDropdown(int total, List<string> dropDoptions) {
    }

    public void ApplyLeverageToActivePosition(float leverage) {
        // The cast drops the fraction, so 2.9 shows as x2, and 1.5 becomes 1 and hides the text.
        CheckShowLeverage((int)leverage);
    }

    public void RemoveLeverage() {
        // A value of 1 is the no-leverage case in CheckShowLeverage.
        CheckShowLeverage(1);
    }

    
    // ================================================================================================================
    // PRIVATE METHODS ------------------------------------------------------------------------------------------------
    private void Shown() {
    }

    private void Hidden() {
        // Deactivates the whole panel, children included, so its tweens and clicks stop too.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The chosen amount is full white, shows its box and is made non-interactable so it cannot be
    /// picked again; the rest are half transparent (alpha 128) and clickable. An index outside 0 to
    /// 2 leaves every amount dimmed and clickable.
    /// </summary>
    private void ToggleActiveAmount(int activeAmount) {
        for (int i = 0; i < _amountTexts.Count; i++) {

            if (i == activeAmount) {
                _amountTexts[i].color = new Color32(255, 255, 255, 255);
                _amountTexts[i].GetComponent<Selectable>().interactable = false;
                _amountBoxes[i].SetActive(true);
            }
            else {
                _amountTexts[i].color = new Color32(255, 255, 255, 128);
                _amountTexts[i].GetComponent<Selectable>().interactable = true;
                _amountBoxes[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// hideAmount true swaps the amount row out for profit and bonus; false swaps it back. During
    /// the tutorial this returns before __amountActive changes, so the flag keeps its old value.
    /// </summary>
    private void ToggleDetails(bool hideAmount, float animTime = 0.4f) {

        if (!AppDataHandler.tutorialViewed) {
            return;
        }

        float maxDelay = 0.1f;
        
        // Stops any tween on the three groups so a half-finished swap cannot finish after this one
        // and deactivate the wrong holder.
        iTween.Stop(__amountHolder);
        iTween.Stop(__profitHolder);
        iTween.Stop(__bonusHolder);
        // With the default 0.4 s each tween lasts 0.3 s. The outgoing group leaves after 0.1 s,
        // and the incoming group starts at 0.3 * 0.5 + 0.1 = 0.25 s, part-way through the outgoing
        // move.
        animTime -= maxDelay;

        if (hideAmount) {
            __amountActive = false;

            // The amount row is deactivated only once it is off screen, so its options take no
            // clicks while hidden.
            iTween.MoveTo(__amountHolder, iTween.Hash("x", __amountHolderHiddenPos.x, "y", __amountHolderHiddenPos.y, "time", animTime, "easetype", "easeInQuad", "delay", maxDelay, "oncomplete", (System.Action<object>)(newVal => { __amountHolder.SetActive(false); }) ));
            __profitHolder.SetActive(true);
            iTween.MoveTo(__profitHolder, iTween.Hash("x", __profitHolderVisiblePos.x, "y", __profitHolderVisiblePos.y, "time", animTime, "easetype", "easeOutQuad", "delay", animTime * 0.5f + maxDelay, "oncomplete", (System.Action<object>)(newVal => {}) ));
            __bonusHolder.SetActive(true);
            iTween.MoveTo(__bonusHolder, iTween.Hash("x", __bonusHolderVisiblePos.x, "y", __bonusHolderVisiblePos.y, "time", animTime, "easetype", "easeOutQuad", "delay", animTime * 0.5f + maxDelay, "oncomplete", (System.Action<object>)(newVal => {}) ));
        }
        else {
            __amountActive = true;

            __amountHolder.SetActive(true);
            iTween.MoveTo(__amountHolder, iTween.Hash("x", __amountHolderVisiblePos.x, "y", __amountHolderVisiblePos.y, "time", animTime, "easetype", "easeOutQuad", "delay", animTime * 0.5f + maxDelay, "oncomplete", (System.Action<object>)(newVal => { }) ));
            // Profit and bonus leave at once and are deactivated when off screen, while the amount
            // row is activated before it moves so it is visible as it slides in.
            iTween.MoveTo(__profitHolder, iTween.Hash("x", __profitHolderHiddenPos.x, "y", __profitHolderHiddenPos.y, "time", animTime, "easetype", "easeInQuad", "delay", 0f + maxDelay, "oncomplete", (System.Action<object>)(newVal => { __profitHolder.SetActive(false); }) ));
            iTween.MoveTo(__bonusHolder, iTween.Hash("x", __bonusHolderHiddenPos.x, "y", __bonusHolderHiddenPos.y, "time", animTime, "easetype", "easeInQuad", "delay", 0f + maxDelay, "oncomplete", (System.Action<object>)(newVal => { __bonusHolder.SetActive(false); }) ));
        }
    }

    private void CheckShowLeverage(int amount) {
        // x1 means no leverage and hides the text; any other value, zero or negative included,
        // shows it, for example 3 gives "x3 leverage during insight zone".
        if (amount == 1) {
            _leverageText.gameObject.SetActive(false);
        }
        else {
            _leverageText.gameObject.SetActive(true);
            _leverageText.text = "x" + amount.ToString() + " leverage during insight zone";
        }
    }
}
