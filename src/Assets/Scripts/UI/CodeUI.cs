/*
 * Drives a pop-up form where the player types a five-character challenge code, then posts it as a
 * "CodeFormSubmit" notification for other code to check. Start caches the child components,
 * chooses between one text field and five single-character boxes, wires their events and hides the
 * panel; Show and Hide then animate it in and out. While the player types, CheckIfCompleteCode
 * reads the combined value through GetCodeValue and shows the submit button only when that value
 * is five characters long. ShowChecking, ShowWarning, ShowOfflineWarning and ShowSucess swap the
 * title and copy to report the result of a check.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CodeUI : UIBase
{
    private Image _bg;
    private Image _popupBG;
    private TitleBlockUI _titleBlockUI;
    private GameObject _form;
    private InputField _androidInput;
    private InputField _intial1;
    private InputField _intial2;
    private InputField _intial3;
    private InputField _intial4;
    private InputField _intial5;
    private Text _copy;
    private ButtonUI _ctaButton;
    private GameObject _closeButton;
    /// <summary>
    /// Filled from Config.SELMEZA_RED_HEX in Start and used as the title colour for both error
    /// messages.
    /// </summary>
    private Color _redColour;

    private bool _debug;
    private const string DEFAULT_TITLE = "Enter a challenge code";
    private const string DEFAULT_COPY = "With a 5-digit challenge code you can take up a friends challenge or see how you rank in a shared leaderboard.";
    private const string SERVER_ERROR_TITLE = "Connection error";
    private const string SERVER_ERROR_COPY =
        "Please make sure that you have an active internet connection.";
    private const string BAD_CODE_TITLE = "Code not valid";
    private const string BAD_CODE_COPY =
        "The code entered is not valid. Please check and try again.\n";
    private const string GOOD_CODE_TITLE = "Valid code";
    private const string GOOD_CODE_COPY = "Loading your play session.";

    private TouchScreenKeyboard _keyboard;
    /// <summary>
    /// Chooses the input mode for Start, AddFormEvents and GetCodeValue; all three must agree,
    /// since listeners are attached only to the fields that are left visible.
    /// </summary>
    private bool _isAndroid = false;

    /// <summary>
    /// Starts true so that the first incomplete check counts as a change and hides the submit
    /// button; CheckIfCompleteCode calls Show or Hide on the button only when this value flips.
    /// </summary>
    private bool _completeCode = true;

    protected override void Start()
    {
        // Set before any lookup, so the single "android" field is used and the five boxes are
        // deactivated below.
        _isAndroid = true;
        Console.LogMethod("SaveUI Start");
        _bg = transform.Find("bg").GetComponent<Image>();
        _popupBG = transform.Find("popupBG").GetComponent<Image>();
        _titleBlockUI = transform.Find("TitleBlock").GetComponent<TitleBlockUI>();
        _copy = transform.Find("copy").GetComponent<Text>();
        _form = transform.Find("form").gameObject;
        _intial1 = _form.transform.Find("intial1").GetComponent<InputField>();
        _intial2 = _form.transform.Find("intial2").GetComponent<InputField>();
        _intial3 = _form.transform.Find("intial3").GetComponent<InputField>();
        _intial4 = _form.transform.Find("intial4").GetComponent<InputField>();
        _intial5 = _form.transform.Find("intial5").GetComponent<InputField>();
        _androidInput = _form.transform.Find("android").GetComponent<InputField>();

        if (_isAndroid)
        {
            _intial1.gameObject.SetActive(false);
            _intial2.gameObject.SetActive(false);
            _intial3.gameObject.SetActive(false);
            _intial4.gameObject.SetActive(false);
            _intial5.gameObject.SetActive(false);
        }
        else {
            _androidInput.gameObject.SetActive(false);
        }

        ColorUtility.TryParseHtmlString(Config.SELMEZA_RED_HEX, out _redColour);
        _ctaButton = transform.Find("saveButton").GetComponent<ButtonUI>();
        _closeButton = transform.Find("closeButton").gameObject;

        // Must run after every field and button above has been found, because it attaches
        // listeners to them.
        AddFormEvents();

        if (_debug)
        {
            _intial1.text = "1";
            _intial2.text = "1";
            _intial3.text = "1";
            _intial4.text = "1";
            _intial5.text = "1";
        }

        // The panel starts hidden; Show reactivates it.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Deactivates the panel at once and restores the default title and copy, fading the title back
    /// in black.
    /// </summary>
    public void Reset()
    {
        gameObject.SetActive(false);
        _titleBlockUI.SetTitle(DEFAULT_TITLE);
        _copy.text = DEFAULT_COPY;
        _intial1.text = string.Empty;
        _intial2.text = string.Empty;
        _intial3.text = string.Empty;
        _intial4.text = string.Empty;
        _intial5.text = string.Empty;
        FadeInText(Color.black);
    }

    /// <summary>
    /// Clears every field, makes the visible parts transparent, then fades them in one after
    /// another from delay: background at delay, popup at +0.2 s, title at +0.6, form at +0.8, copy
    /// at +0.95 and close button at +1.0. The instant parameter is not read.
    /// </summary>
    public void Show(bool instant = false, float delay = 0f)
    {
        gameObject.SetActive(true);
        _titleBlockUI.SetTitle(DEFAULT_TITLE);
        _androidInput.text = string.Empty;
        _intial1.text = string.Empty;
        _intial2.text = string.Empty;
        _intial3.text = string.Empty;
        _intial4.text = string.Empty;
        _intial5.text = string.Empty;

        AnimationHandler.SetImageAlpha(_bg, 0f);
        AnimationHandler.SetImageAlpha(_popupBG, 0f);
        AnimationHandler.SetCanvasGroupAlpha(_form, 0f);
        AnimationHandler.SetTextAlpha(_copy, 0f);

        // The submit button is reset here rather than shown; it appears only once
        // CheckIfCompleteCode sees five characters.
        _ctaButton.SetIntialState();
        _titleBlockUI.SetIntialState();

        // Collapses the close button to zero scale so ShowButton can grow it back from nothing.
        HideButton(_closeButton);

        // BG
        AnimationHandler.FadeImage(_bg, 0.75f, 0.4f, delay);

        // Popup BG
        AnimationHandler.PopupBGShowPreset(_popupBG, delay + 0.2f);
        _titleBlockUI.Show(delay + 0.6f);

        // Form
        AnimationHandler.FadeCanvasGroup(_form, 1f, 0.4f, delay + 0.8f);

        // Copy
        AnimationHandler.FadeText(_copy, 1f, 0.4f, delay + 0.95f);

        ShowButton(_closeButton, delay + 1f);

        Shown();
    }

    /// <summary>
    /// Stops running tweens on the panel and its children, then fades the content out at delay and
    /// the backgrounds at delay + 0.2 s. A fade from 1 to 1 then acts purely as a timer of delay +
    /// 1 s, and its oncomplete calls Hidden to deactivate the panel. With delay 0 the panel turns
    /// off after 1 s, just as the 0.7 s popup fade that started at 0.2 s ends.
    /// </summary>
    public void Hide(bool instant = false, float delay = 0f)
    {
        iTween.Stop(gameObject, true);

        // Content
        _titleBlockUI.Hide(delay);
        AnimationHandler.FadeText(_copy, 0f, 0.3f, delay);
        AnimationHandler.FadeCanvasGroup(_form, 0f, 0.3f, delay);
        _ctaButton.Hide(delay);

        // BG
        AnimationHandler.FadeImage(_bg, 0f, 0.3f, delay + 0.2f);

        // Popup BG
        AnimationHandler.FadeImage(_popupBG, 0f, 0.7f, delay + 0.2f);
        AnimationHandler.ScaleX(_popupBG.transform, 1.5f, 0.7f, delay + 0.2f);
        AnimationHandler.ScaleY(_popupBG.transform, 1.5f, 0.7f, delay + 0.2f);

        // Zero-length scale tweens snap the close button away at delay.
        AnimationHandler.ScaleX(_closeButton.transform, 0f, 0f, delay);
        AnimationHandler.ScaleY(_closeButton.transform, 0f, 0f, delay);

        // Hide
        iTween.FadeTo(gameObject, iTween.Hash("from", 1f, "to", 1f, "time", delay + 1f, "oncomplete",
            (System.Action<object>)((newMoveRate) => { Hidden(); })));
    }

    public void ShowChecking()
    {
        _titleBlockUI.SetTitle("Checking code");
    }

    /// <summary>
    /// Called when a submitted code is rejected; the title fades back in red.
    /// </summary>
    public void ShowWarning()
    {
        _titleBlockUI.SetTitle(BAD_CODE_TITLE);
        _copy.text = BAD_CODE_COPY;
        FadeInText(_redColour);
    }

    public void ShowOfflineWarning()
    {
        _titleBlockUI.SetTitle(SERVER_ERROR_TITLE);
        _copy.text = SERVER_ERROR_COPY;
        FadeInText(_redColour);
    }

    /// <summary>
    /// Unlike the two warnings, this changes the text without any fade.
    /// </summary>
    public void ShowSucess()
    {
        _titleBlockUI.SetTitle(GOOD_CODE_TITLE);
        _copy.text = GOOD_CODE_COPY;
    }

    private void Shown()
    {
    }

    private void Hidden()
    {
        gameObject.SetActive(false);
    }

    private void AddFormEvents()
    {
        // The dimmed background and the close button both dismiss the panel.
        Tools.AddClickListener(_ctaButton.gameObject, OnSavePress);
        Tools.AddClickListener(_bg.gameObject, OnHidePress);
        Tools.AddClickListener(_closeButton, OnHidePress);

        // Each box passes its own index so IntialValueChange knows which box to focus next; the
        // single field only needs the completeness check.
        if (!_isAndroid)
        {
            _intial1.onValueChange.AddListener((a) => { IntialValueChange(_intial1, 1); });
            _intial2.onValueChange.AddListener((a) => { IntialValueChange(_intial2, 2); });
            _intial3.onValueChange.AddListener((a) => { IntialValueChange(_intial3, 3); });
            _intial4.onValueChange.AddListener((a) => { IntialValueChange(_intial4, 4); });
            _intial5.onValueChange.AddListener((a) => { IntialValueChange(_intial5, 5); });
        }
        else {
            _androidInput.onValueChange.AddListener((a) => { CheckIfCompleteCode(); });
        }
    }

    private void OnSavePress(BaseEventData e)
    {
        // Ignores presses while the code is incomplete.
        if (!_completeCode) { return; }

        string challengeCode = GetCodeValue();
        EventHandler.PostNotification("CodeFormSubmit", challengeCode);
    }

    private void OnHidePress(BaseEventData e)
    {
        Hide();
        AudioController.instance.PlayAudio(UIAudio.UI_TIMELINE_SCROLL);
    }

    private void InputValueFocus(InputField input)
    {
        Debug.Log("InputValueFocus\t:\t" + input);
    }

    /// <summary>
    /// Rechecks completeness on every change, then moves focus forward one box when the changed box
    /// now holds text, so typing "a" in box 2 focuses box 3. Clearing a box leaves focus where it
    /// is, and box 5 has no next box.
    /// </summary>
    private void IntialValueChange(InputField input, int number)
    {
        CheckIfCompleteCode();
        if (input.text == string.Empty) { return; }
        switch (number)
        {
            case 1:
                _intial2.ActivateInputField();
                break;
            case 2:
                _intial3.ActivateInputField();
                break;
            case 3:
                _intial4.ActivateInputField();
                break;
            case 4:
                _intial5.ActivateInputField();
                break;
            default:
                break;
        }
    }

    private void CheckIfCompleteCode()
    {
        string intials = GetCodeValue();
        bool oldState = _completeCode;
        // Counts characters after trimming, so " ab12c" becomes "ab12c" and counts as complete; an
        // empty box, or six characters in the single field, counts as incomplete.
        _completeCode = intials.Length == 5;

        // Toggling only on a change keeps the button's show or hide animation from restarting on
        // every keystroke.
        if (oldState != _completeCode)
        {
            if (_completeCode)
            {
                _ctaButton.Show();
            }
            else {
                _ctaButton.Hide();
            }
        }



    }

    /// <summary>
    /// Sets the copy back to transparent before the 0.3 s fade, so each new message fades in from
    /// nothing.
    /// </summary>
    private void FadeInText(Color titleColor)
    {
        _titleBlockUI.FadeInTitle(titleColor);
        AnimationHandler.SetTextAlpha(_copy, 0f);
        AnimationHandler.FadeText(_copy, 1f, 0.3f, 0f);
    }





    // GENERAL HELPERS

    private void ShowButton(GameObject button, float delay)
    {
        AnimationHandler.SetXScale(button.transform, 0f);
        AnimationHandler.SetYScale(button.transform, 0f);
        AnimationHandler.ScaleX(button.transform, 1f, 0.4f, delay);
        AnimationHandler.ScaleY(button.transform, 1f, 0.4f, delay);
    }

    /// <summary>
    /// Snaps the scale to zero with no animation.
    /// </summary>
    private void HideButton(GameObject button)
    {
        AnimationHandler.SetXScale(button.transform, 0f);
        AnimationHandler.SetYScale(button.transform, 0f);
    }

    /// <summary>
    /// Trims and lower-cases the input, so "AB12C" and "ab12c" submit the same code; in box mode
    /// the five trimmed boxes are joined in order.
    /// </summary>
    private string GetCodeValue()
    {
        if (_isAndroid)
        {
            return _androidInput.text.Trim().ToLower();
        }
        else {
            return _intial1.text.Trim().ToLower() + _intial2.text.Trim().ToLower() + _intial3.text.Trim().ToLower() + _intial4.text.Trim().ToLower() + _intial5.text.Trim().ToLower();
        }
    }

}
