/*
 * Runs the in-game HUD. Four corner buttons slide on and off screen, and the overview button opens
 * or closes a fan of three sub-buttons whose sprites toggle when pressed. Start captures each
 * button's layout position as its on-screen target and computes off-screen targets, then
 * Hide(true, false) snaps everything away. Show and Hide move the corner buttons together, and the
 * settings button's tween completion stands for the whole group: it enables UI input on show and
 * deactivates the HUD on hide. The makers button's active state doubles as the open flag for the
 * fan.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameHUDUI : UIBase
{
	GameObject __overviewButton;
	GameObject __makersButton;
	GameObject __mendersButton;
	GameObject __moversButton;
	GameObject __globeButton;
	GameObject __objectivesButton;
	GameObject __settingsButton;
	/// <summary>
	/// Visible positions are where buttons sit when Start runs, and hidden ones lie just past a
	/// screen corner. The sub-buttons have no hidden position because they collapse onto the
	/// overview button.
	/// </summary>
	Vector2 __overviewButtonVisiblePos;
	Vector2 __overviewButtonHiddenPos;
	Vector2 __makersButtonVisiblePos;
	Vector2 __mendersButtonVisiblePos;
	Vector2 __moversButtonVisiblePos;
	Vector2 __globeButtonVisiblePos;
	Vector2 __globeButtonHiddenPos;
	Vector2 __objectivesButtonVisiblePos;
	Vector2 __objectivesButtonHiddenPos;
	Vector2 __settingsButtonVisiblePos;
	Vector2 __settingsButtonHiddenPos;
	/// <summary>
	/// CheckReadoutButtonStates swaps each sub-button between one of these pairs, comparing against
	/// the field named Selected.
	/// </summary>
	Sprite __makersDeselectedSprite;
	Sprite __makersSelectedSprite;
	Sprite __mendersDeselectedSprite;
	Sprite __mendersSelectedSprite;
	Sprite __moversDeselectedSprite;
	Sprite __moversSelectedSprite;

	protected override void Start()
	{
		Console.LogMethod("GameHUDUI Start");

		__overviewButton = transform.Find("button-overview").gameObject;
		__makersButton = transform.Find("button-makers").gameObject;
		__mendersButton = transform.Find("button-menders").gameObject;
		__moversButton = transform.Find("button-movers").gameObject;
		__globeButton = transform.Find("button-globe").gameObject;
		__objectivesButton = transform.Find("button-objectives").gameObject;
		__settingsButton = transform.Find("button-settings").gameObject;

		// Visible targets are the world positions laid out in the scene when Start runs, so a
		// layout change after Start is not followed.
		__overviewButtonVisiblePos = new Vector2(__overviewButton.transform.position.x, __overviewButton.transform.position.y);
		// Hidden targets sit half a button beyond the screen edge, with the rect size converted to
		// screen pixels by the canvas scale factor. For example, a 100 by 80 button at scale
		// factor 1.5 gets x = -75 and y = Screen.height + 60, just off the top-left corner.
		__overviewButtonHiddenPos = new Vector2(0.0f - (__overviewButton.GetComponent<RectTransform>().rect.width *  UIController.instance.canvasScaleFactor) * 0.5f, Screen.height + (__overviewButton.GetComponent<RectTransform>().rect.height *  UIController.instance.canvasScaleFactor) * 0.5f);
		__makersButtonVisiblePos = new Vector2(__makersButton.transform.position.x, __makersButton.transform.position.y);
		__mendersButtonVisiblePos = new Vector2(__mendersButton.transform.position.x, __mendersButton.transform.position.y);
		__moversButtonVisiblePos = new Vector2(__moversButton.transform.position.x, __moversButton.transform.position.y);
		__globeButtonVisiblePos = new Vector2(__globeButton.transform.position.x, __globeButton.transform.position.y);
		// Globe hides past the top-right corner, objectives past the bottom-left and settings past
		// the bottom-right, by the same half-size rule.
		__globeButtonHiddenPos = new Vector2(Screen.width + (__globeButton.GetComponent<RectTransform>().rect.width *  UIController.instance.canvasScaleFactor) * 0.5f, Screen.height + (__globeButton.GetComponent<RectTransform>().rect.height *  UIController.instance.canvasScaleFactor) * 0.5f);
		__objectivesButtonVisiblePos = new Vector2(__objectivesButton.transform.position.x, __objectivesButton.transform.position.y);
		__objectivesButtonHiddenPos = new Vector2(0.0f - (__objectivesButton.GetComponent<RectTransform>().rect.width *  UIController.instance.canvasScaleFactor) * 0.5f, 0.0f - (__objectivesButton.GetComponent<RectTransform>().rect.height *  UIController.instance.canvasScaleFactor) * 0.5f);
		__settingsButtonVisiblePos = new Vector2(__settingsButton.transform.position.x, __settingsButton.transform.position.y);
		__settingsButtonHiddenPos = new Vector2(Screen.width + (__settingsButton.GetComponent<RectTransform>().rect.width *  UIController.instance.canvasScaleFactor) * 0.5f, 0.0f - (__settingsButton.GetComponent<RectTransform>().rect.height *  UIController.instance.canvasScaleFactor) * 0.5f);

		__makersDeselectedSprite = Resources.Load<Sprite>(UIData.hudMakerGraphicSelectedTexturePath);
		__makersSelectedSprite = Resources.Load<Sprite>(UIData.hudMakerGraphicDeselectedTexturePath);
		__mendersDeselectedSprite = Resources.Load<Sprite>(UIData.hudMenderGraphicSelectedTexturePath);
		__mendersSelectedSprite = Resources.Load<Sprite>(UIData.hudMenderGraphicDeselectedTexturePath);
		__moversDeselectedSprite = Resources.Load<Sprite>(UIData.hudMoverGraphicSelectedTexturePath);
		__moversSelectedSprite = Resources.Load<Sprite>(UIData.hudMoverGraphicDeselectedTexturePath);

		// With no argument this toggles all three sub-buttons, so any scene sprite other than the
		// Selected one becomes the Selected one.
		CheckReadoutButtonStates();
		// Instant hide: active sub-buttons collapse onto the overview button, corner buttons jump
		// off screen, and Hidden deactivates the HUD when the settings tween completes.
		Hide(true, false);
	}
	
	public void Show(bool instant = false, bool delay = false)
	{
		gameObject.SetActive(true);

		iTween.Stop(gameObject, true);

		float animTime = 0.3f;
		// instant zeroes the move time, and delay adds 0.4s before all four moves start.
		if (instant == true)
		{
			animTime = 0.0f;
		}

		float totalDelay = 0.0f;
		if (delay == true)
		{
			totalDelay = 0.4f;
		}

		//Animate in all the buttons.
		iTween.MoveTo(__overviewButton, iTween.Hash("x", __overviewButtonVisiblePos.x, "y", __overviewButtonVisiblePos.y, "time", animTime, "easetype", "easeOutBack", "delay", totalDelay));
		iTween.MoveTo(__globeButton, iTween.Hash("x", __globeButtonVisiblePos.x, "y", __globeButtonVisiblePos.y, "time", animTime, "easetype", "easeOutBack", "delay", totalDelay));
		iTween.MoveTo(__objectivesButton, iTween.Hash("x", __objectivesButtonVisiblePos.x, "y", __objectivesButtonVisiblePos.y, "time", animTime, "easetype", "easeOutBack", "delay", totalDelay));
		// All four moves share time and delay, so this one finishing means all are in place, and
		// Shown then turns UI interaction on.
		iTween.MoveTo(__settingsButton, iTween.Hash("x", __settingsButtonVisiblePos.x, "y", __settingsButtonVisiblePos.y, "time", animTime, "easetype", "easeOutBack", "delay", totalDelay, "oncomplete", (System.Action<object>)((newVal) => 
		{
			Shown();
		})));
	}
	
	public void Hide(bool instant = false, bool delay = false)
	{
		iTween.Stop(gameObject, true);

		//If the readout is already open, close it down.
		if (__makersButton.activeSelf == true)
		{
			// The fan is closed with the same instant flag, so an instant hide also collapses it
			// at once.
			HideCharacterOverviewSub(instant);
		}

		float animTime = 0.3f;
		if (instant == true)
		{
			animTime = 0.0f;
		}

		float totalDelay = 0.0f;
		if (delay == true)
		{
			// The hide delay is 0.3s, shorter than Show's 0.4s.
			totalDelay = 0.3f;
		}

		//Animate out all the buttons.
		iTween.MoveTo(__overviewButton, iTween.Hash("x", __overviewButtonHiddenPos.x, "y", __overviewButtonHiddenPos.y, "time", animTime, "easetype", "easeInBack", "delay", totalDelay));
		iTween.MoveTo(__globeButton, iTween.Hash("x", __globeButtonHiddenPos.x, "y", __globeButtonHiddenPos.y, "time", animTime, "easetype", "easeInBack", "delay", totalDelay));
		iTween.MoveTo(__objectivesButton, iTween.Hash("x", __objectivesButtonHiddenPos.x, "y", __objectivesButtonHiddenPos.y, "time", animTime, "easetype", "easeInBack", "delay", totalDelay));
		// Hidden deactivates the HUD once this move ends; a Show before then stops these tweens
		// through iTween.Stop with children.
		iTween.MoveTo(__settingsButton, iTween.Hash("x", __settingsButtonHiddenPos.x, "y", __settingsButtonHiddenPos.y, "time", animTime, "easetype", "easeInBack", "delay", totalDelay, "oncomplete", (System.Action<object>)((newVal) => 
		{
			Hidden();
		})));
	}
	
	public void ButtonPress(GameObject button)
	{
		Console.LogMethod("ButtonPress\t", button.name);			

		// Clicks are ignored until interaction is allowed, and every accepted press calls
		// SetUIHit(true).
		if (InputHandler.allowUIInteraction == false) return;
		
		InputHandler.SetUIHit(true);

		//Bring up/close the character overview sub buttons.
		if (button == __overviewButton)
		{
			UIController.instance.PunchScaleButton(button, false);
			
			if (__makersButton.activeSelf == false)
			{
				ShowCharacterOverviewSub(false);
			}
			else
			{
				HideCharacterOverviewSub(false);
			}
		}

		// Passing the pressed button toggles only that button's sprite.
		if (button == __makersButton)
		{
			UIController.instance.PunchScaleButton(button, false);
			CheckReadoutButtonStates(button);
		}

		if (button == __mendersButton)
		{
			UIController.instance.PunchScaleButton(button, false);
			CheckReadoutButtonStates(button);
		}

		if (button == __moversButton)
		{
			UIController.instance.PunchScaleButton(button, false);
			CheckReadoutButtonStates(button);
		}

		//Continue to the globe.
		if (button == __globeButton)
		{
			UIController.instance.PunchScaleButton(button, true);
			
			// A MoveTo on the HUD with only a time is a 0.3s timer, so the punch scale plays
			// before ExitScene is posted with the globe state. A Hide before then stops it.
			iTween.MoveTo(gameObject, iTween.Hash("time", 0.3f, "oncomplete", (System.Action<object>)((newVal) => 
			{
				EventHandler.PostNotification("ExitScene", AppState.GLOBE, true);
			})));
		}
		
		if (button == __objectivesButton)
		{
			// Objectives and settings only play the punch scale here.
			UIController.instance.PunchScaleButton(button, false);
		}
		
		if (button == __settingsButton)
		{
			UIController.instance.PunchScaleButton(button, false);
		}
	}

	void Shown()
	{
		InputHandler.SetAllowUIInteraction(true);
	}
	
	void Hidden()
	{		
		gameObject.SetActive(false);
	}

	void ShowCharacterOverviewSub(bool instant = false)
	{
		// The sub-buttons are activated first, so they are visible while they grow and move.
		__makersButton.SetActive(true);
		__mendersButton.SetActive(true);
		__moversButton.SetActive(true);

		float animTime = 0.3f;
		if (instant == true)
		{
			animTime = 0.0f;
		}

		float delay = 0.0f;

		// Scaling takes 70% of the move time. With animTime 0.3 the buttons reach full size at
		// 0.21s and finish moving at 0.3s, starting from the overview button where
		// HideCharacterOverviewSub left them.
		iTween.ScaleTo(__makersButton, iTween.Hash("scale", Vector3.one, "time", animTime * 0.7f, "delay", delay, "easetype", "linear"));
		iTween.ScaleTo(__mendersButton, iTween.Hash("scale", Vector3.one, "time", animTime * 0.7f, "delay", delay, "easetype", "linear"));
		iTween.ScaleTo(__moversButton, iTween.Hash("scale", Vector3.one, "time", animTime * 0.7f, "delay", delay, "easetype", "linear"));

		iTween.MoveTo(__makersButton, iTween.Hash("x", __makersButtonVisiblePos.x, "y", __makersButtonVisiblePos.y, "time", animTime, "easetype", "easeOutBack", "delay", delay));
		iTween.MoveTo(__mendersButton, iTween.Hash("x", __mendersButtonVisiblePos.x, "y", __mendersButtonVisiblePos.y, "time", animTime, "easetype", "easeOutBack", "delay", delay));
		iTween.MoveTo(__moversButton, iTween.Hash("x", __moversButtonVisiblePos.x, "y", __moversButtonVisiblePos.y, "time", animTime, "easetype", "easeOutBack", "delay", delay));
	}

	void HideCharacterOverviewSub(bool instant = false)
	{
		float animTime = 0.3f;
		if (instant == true)
		{
			animTime = 0.0f;
		}

		float delay = 0.0f;
		if (instant == true)
		{
			delay = 0.0f;
		}

		// delay is 0 whether or not instant is set, so shrinking and moving start immediately.
		iTween.ScaleTo(__makersButton, iTween.Hash("scale", Vector3.zero, "time", animTime, "delay", delay * 0.7f, "easetype", "linear"));
		iTween.ScaleTo(__mendersButton, iTween.Hash("scale", Vector3.zero, "time", animTime, "delay", delay * 0.7f, "easetype", "linear"));
		iTween.ScaleTo(__moversButton, iTween.Hash("scale", Vector3.zero, "time", animTime, "delay", delay * 0.7f, "easetype", "linear"));

		// Each sub-button slides onto the overview button's visible position and is deactivated
		// only when its own move completes. Until then, ButtonPress and Hide still treat the fan
		// as open.
		iTween.MoveTo(__makersButton, iTween.Hash("x", __overviewButtonVisiblePos.x, "y", __overviewButtonVisiblePos.y, "time", animTime, "easetype", "easeInBack", "delay", delay, "oncomplete", (System.Action<object>)((newVal) => 
		{
			__makersButton.SetActive(false);
		})));
		iTween.MoveTo(__mendersButton, iTween.Hash("x", __overviewButtonVisiblePos.x, "y", __overviewButtonVisiblePos.y, "time", animTime, "easetype", "easeInBack", "delay", delay, "oncomplete", (System.Action<object>)((newVal) => 
		{
			__mendersButton.SetActive(false);
		})));
		iTween.MoveTo(__moversButton, iTween.Hash("x", __overviewButtonVisiblePos.x, "y", __overviewButtonVisiblePos.y, "time", animTime, "easetype", "easeInBack", "delay", delay, "oncomplete", (System.Action<object>)((newVal) => 
		{
			__moversButton.SetActive(false);
		})));
	}

	/// <summary>
	/// Each button toggles between its two loaded sprites: if its sprite equals the Selected field
	/// it becomes the Deselected one, otherwise the Selected one. A null argument toggles all
	/// three, and any other button changes nothing.
	/// </summary>
	void CheckReadoutButtonStates(GameObject button = null)
	{
		//If we haven't passed through a specific button then reset them all.
		if (button == null)
		{
			//If the first is viewed, set it to deselected, otherwise reset it to selected.
			if (__makersButton.GetComponent<Image>().sprite == __makersSelectedSprite)
			{
				__makersButton.GetComponent<Image>().sprite = __makersDeselectedSprite;
			}
			else
			{
				__makersButton.GetComponent<Image>().sprite = __makersSelectedSprite;
			}

			//If the first is viewed, set it to deselected, otherwise reset it to selected.
			if (__mendersButton.GetComponent<Image>().sprite == __mendersSelectedSprite)
			{
				__mendersButton.GetComponent<Image>().sprite = __mendersDeselectedSprite;
			}
			else
			{
				__mendersButton.GetComponent<Image>().sprite = __mendersSelectedSprite;
			}

			//If the first is viewed, set it to deselected, otherwise reset it to selected.
			if (__moversButton.GetComponent<Image>().sprite == __moversSelectedSprite)
			{
				__moversButton.GetComponent<Image>().sprite = __moversDeselectedSprite;
			}
			else
			{
				__moversButton.GetComponent<Image>().sprite = __moversSelectedSprite;
			}
		}
		else
		{
			//Otherwise we are setting a specific button.
			if (button == __makersButton)
			{
				//If the first is viewed, set it to deselected, otherwise reset it to selected.
				if (__makersButton.GetComponent<Image>().sprite == __makersSelectedSprite)
				{
					__makersButton.GetComponent<Image>().sprite = __makersDeselectedSprite;
				}
				else
				{
					__makersButton.GetComponent<Image>().sprite = __makersSelectedSprite;
				}
			}
			else if (button == __mendersButton)
			{
				//If the first is viewed, set it to deselected, otherwise reset it to selected.
				if (__mendersButton.GetComponent<Image>().sprite == __mendersSelectedSprite)
				{
					__mendersButton.GetComponent<Image>().sprite = __mendersDeselectedSprite;
				}
				else
				{
					__mendersButton.GetComponent<Image>().sprite = __mendersSelectedSprite;
				}
			}
			else if (button == __moversButton)
			{
				//If the first is viewed, set it to deselected, otherwise reset it to selected.
				if (__moversButton.GetComponent<Image>().sprite == __moversSelectedSprite)
				{
					__moversButton.GetComponent<Image>().sprite = __moversDeselectedSprite;
				}
				else
				{
					__moversButton.GetComponent<Image>().sprite = __moversSelectedSprite;
				}
			}
		}
	}
}
