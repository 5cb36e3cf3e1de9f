/*
 * Drives a popup form that collects a player's initials, email, names, company and marketing
 * choice, then posts them as a "SaveFormSubmit" notification. Start finds the child objects, picks
 * the initials layout from _isAndroid, hooks click and value listeners, and hides the object.
 * Reset fills the copy from settings, Setup prefills fields from saved data, and Show and Hide run
 * staggered fade timelines. While the object is active, Update watches which field has focus and
 * slides the form to a matching height from _formSlidePositions. ShowWarning tints the field named
 * by a validation result and shows its message in the call-to-action title.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SaveUI : UIBase {

	// GameObjects
	private Image _bg;
	private Image _popupBG;
	private TitleBlockUI _titleBlockUI;
	private Text _subtitle;
	private GameObject _form;
	private GameObject _links;
    private InputField _intial1;
    private InputField _intial2;
    private InputField _intial3;
    private InputField _androidInput;
    private InputField _email;
	private InputField _firstname;
	private InputField _secondname;
	private InputField _company;
	private GameObject _privacy;
	private Toggle _optInToggle;
	private Toggle _optOutToggle;
	private Text _disclaimerText;
	/// <summary>
	/// Becomes true when the opt-in toggle is chosen. Every toggle change clears it first and then
	/// sets it again from the toggles.
	/// </summary>
	private bool _optInState;
	private Text _ctaTitle;
	private ButtonUI _ctaButton;
	

	// Properties
	private bool _debug;
	/// <summary>
	/// This is the background tint that ShowWarning applies to an input in error. Start parses it
	/// from a hex string.
	/// </summary>
	private Color _warningColour;
	/// <summary>
	/// Index into _formSlidePositions: 0 means nothing is focused, 1 initials, 2 email, 3 first
	/// name, 4 second name and 5 company.
	/// </summary>
	private int _formFocusLevel;
	/// <summary>
	/// Local y targets for the form, one per focus level. For example, level 2 (email) moves the
	/// form to y = 320.
	/// </summary>
	private List<float> _formSlidePositions;
	private TouchScreenKeyboard _keyboard;
	/// <summary>
	/// Chooses between the single combined initials field and the three one-letter fields.
	/// _AddFormEvents, Setup and OnSavePress all read it.
	/// </summary>
	private bool _isAndroid;

	// Constructor
	public SaveUI() {
		_formSlidePositions = new List<float>();
		_formSlidePositions.Add(0);
		_formSlidePositions.Add(180f);
		_formSlidePositions.Add(320f);
		_formSlidePositions.Add(420f);
		_formSlidePositions.Add(520f);
		_formSlidePositions.Add(620f);
	}

	// init
	protected override void Start () {

		Console.LogMethod("SaveUI Start");

		ColorUtility.TryParseHtmlString("#FBD6D6",out _warningColour);
		
		// Order matters here. References must exist before _SetOS shows or hides fields, and
		// _SetOS must set _isAndroid before _AddFormEvents decides which initials listeners to
		// add.
		_SetRefs();
		_SetOS();
		_AddLinkEvents();
		_AddFormEvents();
		_AddToggleEvents();
		_SetPrivacyState();
		_SetDebugState();

		// Hidden
		gameObject.SetActive(false);
	}

	// update
	void Update() {

		if (gameObject.activeSelf == true) {
			CheckForFocusChange();
		}

	}
    
    // reset
    public void Reset() {

        // Hidden
        gameObject.SetActive(false);

        // With the level back at 0, the next focus that CheckForFocusChange sees goes through its
        // unfocused branch and slides the form again.
        _formFocusLevel = 0;
        ResetForm();

        // All visible copy below is read from settings by key on every Reset.
        SettingsManager settingsManager = GameController.instance.settingsManager;

        _titleBlockUI.SetTitle(settingsManager.GetValue<string>("SAVE_TITLE"));
        _subtitle.text = settingsManager.GetValue<string>("SAVE_SUB_TITLE");
		_ctaTitle.text = settingsManager.GetValue<string>("SAVE_CTA_TITLE");
		_disclaimerText.text = settingsManager.GetValue<string>("SAVE_PRIVACY_DISCLAIMER");
		_privacy.transform.Find("optInText").GetComponent<Text>().text = settingsManager.GetValue<string>("SAVE_YES_TEXT");
		_privacy.transform.Find("optOutText").GetComponent<Text>().text = settingsManager.GetValue<string>("SAVE_NO_TEXT");
    }

    public void Setup(PlayerSaveData localSaveData) {

		// Fields are prefilled only when the saved email is not blank. Otherwise they keep
		// whatever they already hold.
		if (localSaveData.email.Trim() != string.Empty) {

			// Initials
			if (_isAndroid == true) {
				_androidInput.text = localSaveData.initials;
			} else {
				// This branch expects at least two initials. The third is copied only when it
				// exists.
				_intial1.text = localSaveData.initials[0].ToString();
				_intial2.text = localSaveData.initials[1].ToString();
				if (localSaveData.initials.Length > 2) {
					_intial3.text = localSaveData.initials[2].ToString();
				}
			}

			// Text
			_email.text = localSaveData.email;
			_firstname.text = localSaveData.firstname;
			_secondname.text = localSaveData.secondname;
			_company.text = localSaveData.company;
			
			// Privacy
			_optInToggle.isOn = false;
			_optOutToggle.isOn = false;

			if (localSaveData.optIn == true) {
				_optInState = true;
				_optInToggle.isOn = true;
			}
			
			if (localSaveData.optOut == true) {
				_optOutToggle.isOn = true;
			}
		}
    }

    // show
	public void Show(bool instant=false, float delay=0f) {

		// Scales every stagger offset. With delay 0, the title starts at 0.39 s, the form at 0.52
		// s, the CTA button at 0.715 s and the links at 0.78 s.
		float speedFactor = 0.65f;

		// Show gameObject
		gameObject.SetActive(true);
			
		// Set page state
		AnimationHandler.SetImageAlpha(_bg, 0);
		AnimationHandler.SetImageAlpha(_popupBG, 0);

		AnimationHandler.SetCanvasGroupAlpha(_form, 0);
		AnimationHandler.SetCanvasGroupAlpha(_privacy, 0);
		AnimationHandler.SetTextAlpha(_ctaTitle, 0);
		AnimationHandler.SetTextAlpha(_subtitle, 0);
		AnimationHandler.SetCanvasGroupAlpha(_links, 0);

		_ctaButton.SetIntialState();
		_titleBlockUI.SetIntialState();

		// Opening
		AnimationHandler.FadeImage(_bg, 0.3f, 0.4f, delay);
		AnimationHandler.PopupBGShowPreset(_popupBG, delay+0.2f);
		_titleBlockUI.Show(delay+(0.6f*speedFactor));
		AnimationHandler.FadeText(_subtitle, 1f, 0.4f*speedFactor, delay+(0.7f*speedFactor));
		AnimationHandler.FadeCanvasGroup(_form, 1f, 0.4f*speedFactor, delay+(0.8f*speedFactor));
		AnimationHandler.SlowFadeTextPreset(_ctaTitle, delay+(1f*speedFactor));
		AnimationHandler.FadeCanvasGroup(_privacy, 1f, 0.4f*speedFactor, delay+(1.05f*speedFactor));
		_ctaButton.Show(delay+(1.1f*speedFactor));
		AnimationHandler.FadeCanvasGroup(_links, 1f, 0.4f*speedFactor, delay+(1.2f*speedFactor));
		Shown();

		// Animate Popup in
		iTween.ScaleBy(gameObject, iTween.Hash("time", delay, "oncomplete", (System.Action<System.Object>)((newMoveRate)=> {
			AudioController.instance.PlayAudio(SoundAudio.TRANSITION_RESULTS_PANEL_IN);			
		})));

		iTween.ScaleTo(gameObject, iTween.Hash("time", delay+(0.8f*speedFactor), "oncomplete", (System.Action<System.Object>)((newMoveRate)=> {			
			AudioController.instance.PlayAudio(SoundAudio.INSIGHTS_VIEWED_COUNT_UP_END);
		})));
	}

    // hide
    public void Hide(bool instant=false, float delay=0f) {

		// Stop Animation
		iTween.Stop(gameObject, true);
		
		// close
		_titleBlockUI.Hide(delay);
		AnimationHandler.FadeText(_subtitle, 0f, 0.3f, delay);
		AnimationHandler.FadeCanvasGroup(_form, 0f, 0.3f, delay);
		AnimationHandler.FadeCanvasGroup(_links, 0f, 0.3f, delay);
		AnimationHandler.FadeCanvasGroup(_privacy, 0f, 0.3f, delay);
		AnimationHandler.FadeText(_ctaTitle, 0f, 0.3f, delay);
		_ctaButton.Hide(delay);
		AnimationHandler.FadeImage(_bg, 0f, 0.3f, delay+0.2f);
		AnimationHandler.PopupBGHidePreset(_popupBG, delay+0.3f);
		// Hidden deactivates the object when this tween of delay + 1 s completes, which is after
		// the fades above have run.
		iTween.ScaleTo(gameObject, iTween.Hash("time", delay+1f, "oncomplete", (System.Action<System.Object>)((newMoveRate)=> {
			Hidden();
		})));

		// audio

		AudioController.instance.PlayAudio(UIAudio.UI_CONTINUE_BUTTON);
	}

	// Warning
	public void ShowWarning(FormErrorUIParameters validateParams) {

		// Reset
		ResetForm();

		// Subtitle
		_ctaTitle.text = validateParams.warning;
		AnimationHandler.SetTextAlpha(_ctaTitle, 0);
		AnimationHandler.FadeText(_ctaTitle, 1f, 0.3f, 0f);

		// Validate
		if (validateParams.type == FormInputTypes.INITIALS) {
            SetInputColour(_intial1, _warningColour);
            SetInputColour(_intial2, _warningColour);
            SetInputColour(_intial3, _warningColour);
            SetInputColour(_androidInput, _warningColour);
		}
		
		if (validateParams.type == FormInputTypes.EMAIL) {
			SetInputColour(_email, _warningColour);
		}
		
		if (validateParams.type == FormInputTypes.FIRST_NAME) {
			SetInputColour(_firstname, _warningColour);
		}
		
		if (validateParams.type == FormInputTypes.SECOND_NAME) {
			SetInputColour(_secondname, _warningColour);
		}
	}

    #region Private

    // shown
    private void Shown() {
	}

    // Hidden
    private void Hidden() {

		// Disable
		gameObject.SetActive(false);
    }

    // OS
    private void _SetOS() {

		// Because _isAndroid is set to true just above, the three one-letter initial fields are
		// hidden and the combined field stays visible.
		_isAndroid = true;
        if (_isAndroid == true) {

			// Fields
			_intial1.gameObject.SetActive(false);
			_intial2.gameObject.SetActive(false);
			_intial3.gameObject.SetActive(false);

		} else {
			_androidInput.gameObject.SetActive(false);
		}
	}

	// Refs
	private void _SetRefs() {
		_bg = transform.Find("bg").GetComponent<Image>();
		_popupBG = transform.Find("popupBG").GetComponent<Image>();
		_titleBlockUI = transform.Find("TitleBlock").GetComponent<TitleBlockUI>();
		_subtitle = transform.Find("subTitle").GetComponent<Text>();
		_form = transform.Find("form").gameObject;
		_links = transform.Find("links").gameObject;
		_intial1 = _form.transform.Find("intial1").GetComponent<InputField>();
        _intial2 = _form.transform.Find("intial2").GetComponent<InputField>();
        _intial3 = _form.transform.Find("intial3").GetComponent<InputField>();
        _androidInput = _form.transform.Find("android").GetComponent<InputField>();
        _email = _form.transform.Find("email").GetComponent<InputField>();
		_firstname = _form.transform.Find("firstname").GetComponent<InputField>();
		_secondname = _form.transform.Find("secondname").GetComponent<InputField>();
		_company = _form.transform.Find("company").GetComponent<InputField>();
		_ctaTitle = transform.Find("ctaTitle").GetComponent<Text>();
		_ctaButton = transform.Find("saveButton").GetComponent<ButtonUI>();		
		_privacy = transform.Find("privacy").gameObject;
		_optInToggle = _privacy.transform.Find("optInToggle").GetComponent<Toggle>();
		_optOutToggle = _privacy.transform.Find("optOutToggle").GetComponent<Toggle>();
		_disclaimerText = _privacy.transform.Find("disclaimerText").GetComponent<Text>();
	}

	private void _AddLinkEvents() {

        // Each link object opens its URL from Config when clicked.
        Tools.AddClickListener(_links.transform.Find("privacy").gameObject, OnPrivacyLinkClick);
        Tools.AddClickListener(_links.transform.Find("terms").gameObject, OnTermsLinkClick);
        Tools.AddClickListener(_links.transform.Find("about").gameObject, OnAboutLinkClick);
	}

	// Toggle Events
	private void _AddToggleEvents() {
		// The 0.2 s wait means _ToggleValueChanged reads isOn only after the click has finished
		// being handled.
		Tools.AddClickListener(this._optInToggle.gameObject, (BaseEventData a) => {			
			StartCoroutine(_Delay(0.2f, ()=> {
				_ToggleValueChanged("on");
			}));
		});

		Tools.AddClickListener(this._optOutToggle.gameObject, (BaseEventData a) => {			
			StartCoroutine(_Delay(0.2f, ()=> {
				_ToggleValueChanged("off");
			}));
		});
	}

	/// <summary>
	/// Runs task once, after time seconds of scaled game time.
	/// </summary>
	private IEnumerator _Delay(float time, System.Action task) {
		yield return new WaitForSeconds(time);
		task();
	}

    // Form Events
    private void _AddFormEvents() {

        Tools.AddClickListener(this._ctaButton.gameObject, OnSavePress);

        // Only the visible layout gets listeners. The one-letter fields move focus forward, and
        // the combined field forces upper case.
        if (_isAndroid == false) {
            _intial1.onValueChange.AddListener((string a) => {
                this.IntialValueChange(this._intial1, 1);
            });

            _intial2.onValueChange.AddListener((string a) => {
                this.IntialValueChange(this._intial2, 2);
            });

            _intial3.onValueChange.AddListener((string a) => {
                this.IntialValueChange(this._intial3, 3);
            });
        } else {


            _androidInput.onValueChange.AddListener((string a) => {
                this.ValueChangeAndroid();
            });
        }
    }

    // Privacy State
    private void _SetPrivacyState() {
		// Zeroes the alpha of the two button images inside the disclaimer text. The objects
		// themselves stay active.
		AnimationHandler.SetImageAlpha(_disclaimerText.transform.Find("privacyButton").gameObject.GetComponent<Image>(), 0);
		AnimationHandler.SetImageAlpha(_disclaimerText.transform.Find("termsButton").gameObject.GetComponent<Image>(), 0);
	}

    // debug
    private void _SetDebugState() {
		
		// If debugging pre-populate forms
		if (_debug == true) {
            _intial1.text = "T";
            _intial2.text = "J";
            _intial3.text = "A";
            _email.text = "tester@mail.example";
			_firstname.text = "T";
			_secondname.text = "T";
			_company.text = "T";
		}
    }

    // check focus
    private void CheckForFocusChange() {

        // Level 0 branch: finds the first field to gain focus. Focusing an initial sets level 1
        // and clears that letter so a new one replaces it. Focusing email sets 2, and so on up to
        // company at 5.
        if (this._formFocusLevel == 0) {

            if (_intial1.isFocused == true || _intial2.isFocused == true || _intial3.isFocused == true || _androidInput.isFocused == true) {
                _formFocusLevel = 1;
            }

            if (this._intial1.isFocused == true) {
                _intial1.text = string.Empty;
            } else if (this._intial2.isFocused == true) {
                _intial2.text = string.Empty;
            } else if (this._intial3.isFocused == true) {
                _intial3.text = string.Empty;
            } else if (this._email.isFocused == true) {
                this._formFocusLevel = 2;
            } else if (this._firstname.isFocused == true) {
                this._formFocusLevel = 3;
            } else if (this._secondname.isFocused == true) {
                this._formFocusLevel = 4;
            } else if (this._company.isFocused == true) {
                this._formFocusLevel = 5;
            }

            // The form slides only when some field took focus. For example, focusing first name
            // moves it to y = 420.
            if (this._formFocusLevel != 0) {
                this.SlideToFormInput();
            }
        } else {

            // Once raised, the level stays put while focus moves between fields. It drops to 0,
            // and the form slides back to y = 0, only when no field is focused.
            bool initialsFocused = (this._intial1.isFocused == true || this._intial2.isFocused == true || this._intial3.isFocused == true || _androidInput.isFocused == true); 
            bool infoFocued = (this._email.isFocused == true || this._firstname.isFocused == true || this._secondname.isFocused == true || this._company.isFocused == true);

            if (initialsFocused == false && infoFocued == false) {
                this._formFocusLevel = 0;
                this.SlideToFormInput();
            }

        }
    }

    // Toggle value
	private void _ToggleValueChanged(string type) {

		_optInState = false;

		// Choosing opt-in sets the state and unchecks opt-out. Choosing opt-out unchecks opt-in.
		// Unchecking either one leaves the state false.
		if (type == "on") {
			if (_optInToggle.isOn == true) {
				_optInState = true;
				_optOutToggle.isOn = false;
			}
		} else if (type == "off") {
			if (_optOutToggle.isOn == true) {
				_optInToggle.isOn = false;
			}
		}
	}

    // Slide to focused input
    private void SlideToFormInput() {
        
        // Slide form up
        iTween.MoveTo(this._form.gameObject, iTween.Hash("time", 1f, "y", this._formSlidePositions[this._formFocusLevel], "isLocal", true));
    }

    // Save Press
    private void OnSavePress(BaseEventData e) {

        // Reads every field into one SaveFormData. All text is trimmed and the initials are
        // upper-cased.
        SaveFormData data = new SaveFormData();

        if (_isAndroid == true) {
            data.initials = _androidInput.text.Trim().ToUpper();
        } else {
            // Joins the three letters. For example, " t", "j" and "a " become "TJA".
            data.initials = _intial1.text.Trim().ToUpper() + this._intial2.text.Trim().ToUpper() + this._intial3.text.Trim().ToUpper();
        }

        data.email = this._email.text.Trim();
        data.firstname = this._firstname.text.Trim();
        data.secondname = this._secondname.text.Trim();
        data.company = this._company.text.Trim();
		data.optIn = this._optInToggle.isOn;
		data.optOut = this._optOutToggle.isOn;

		// Any listeners for this notification receive the data. This method does no validation
		// itself.
		EventHandler.PostNotification("SaveFormSubmit", data);
    }

    // Intial Value Change
    private void IntialValueChange(InputField input, int number) {

        // Back
        if (input.text == string.Empty) {
            return;
        } 

        // switch
        switch (number) {
            case 1:
                _intial2.ActivateInputField();
                _intial2.text = string.Empty;
                break;
            case 2:
                _intial3.ActivateInputField();
                _intial3.text = string.Empty;
                break;
            case 3:
                _email.ActivateInputField();

                // slide form up
                _formFocusLevel = 2;
                SlideToFormInput();
                
                break;
        }
    }

    // Reset
    private void ResetForm() {

		// Restores the default prompt, replacing any warning shown in the CTA title.
		this._ctaTitle.text = "Enter your details for the leaderboard";

        SetInputColour(_intial1, Color.white);
        SetInputColour(_intial2, Color.white);
        SetInputColour(_intial3, Color.white);
        SetInputColour(_androidInput, Color.white);
        SetInputColour(_email, Color.white);
        SetInputColour(_firstname, Color.white);
        SetInputColour(_secondname, Color.white);
	}

    // Android value changed
    private void ValueChangeAndroid() {
        
        string text = _androidInput.text;

        // Setting text raises onValueChange again. On that second pass the text is already upper
        // case, so the check stops the loop.
        if (text != _androidInput.text.ToUpper()) {
            _androidInput.text = _androidInput.text.ToUpper();
        }
    }

    // input colour
    private void SetInputColour(InputField input, Color colour) {
        // Tints the Image on the input's own object, which acts as its background.
        input.gameObject.GetComponent<Image>().color = colour;
    }

	// Button Events
	private void OnAboutLinkClick(BaseEventData e) {
		Application.OpenURL(Config.ABOUT_URL);
	}

	private void OnPrivacyLinkClick(BaseEventData e) {
		Application.OpenURL(Config.PRIVACY_URL);
	}

	private void OnTermsLinkClick(BaseEventData e) {
		Application.OpenURL(Config.TERMS_URL);
	}
    #endregion
}
