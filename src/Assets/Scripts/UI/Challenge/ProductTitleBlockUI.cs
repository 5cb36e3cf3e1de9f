/*
 * Shows a product title with an icon. SetTitle inserts line breaks into two specific titles, and
 * SetIcon picks a sprite from the active commodity's data according to the icon type. Awake starts
 * the block hidden, Show scales and fades the image in with the title trailing by 0.2 s, and Hide
 * reverses all of it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProductTitleBlockUI : MonoBehaviour {

	public iTween.EaseType imageEaseType = iTween.EaseType.easeOutSine;
	public float imageTweenTime = 0.5f;
	public float textTweenTime = 0.3f;

	private Text _title;
	private Image _image;

	private void Awake () {
		_title = transform.Find("ProductTitle").GetComponent<Text>();
		_image = transform.Find("Image").GetComponent<Image>();
		SetIntialState();
	}

    public void SetTitle (string titleStr) {
        Debug.Log("titleStr = " + titleStr);
        // The match is against uppercased text, so only an already uppercased title is split onto
        // two lines.
        if (titleStr == "LNG Daily".ToUpper()) {
            titleStr = "LNG\nDaily".ToUpper();
        }
        if (titleStr == "Selmeza Analytics".ToUpper()) {
            titleStr = "Selmeza\nAnalytics".ToUpper();
        }
        _title.text = titleStr;
    }
	
	public void SetIcon (ProductIconType type) {
		
		// Without a game controller or an active commodity, every icon type falls back to the
		// global tool icon.
		if((GameController.instance == null) || (GameController.instance.activeCommodity == null)) {
			_image.sprite = IconHandler.GetSpriteViaString("globalTool");
			return;
		}

		string icon;

		switch (type) {
			case ProductIconType.DEMAND:
				icon = GameController.instance.activeCommodity.data.demandIcon;
				break;
			case ProductIconType.SUPPLY:
				icon = GameController.instance.activeCommodity.data.supplyIcon;
				break;
			// Volatility uses a fixed sprite name rather than one from the commodity data.
			case ProductIconType.VOLITILTY:
				icon = "volitilyTool";
				break;
			case ProductIconType.FLOW:
				icon = GameController.instance.activeCommodity.data.flowIcon;
				break;
			default:
				icon = "globalTool";
				break;
		}

		_image.sprite = IconHandler.GetSpriteViaString(icon);
	}

	public void SetIntialState () {
		AnimationHandler.SetTextAlpha(_title, 0);
		AnimationHandler.SetXScale(_image.transform, 0);
		AnimationHandler.SetYScale(_image.transform, 0);
		AnimationHandler.SetImageAlpha(_image, 0);
	}

	public void Show (float delay = 0f, bool instant = false) {
		// instant removes the image tween time only; the title still fades over textTweenTime.
		float tweenTime = instant ? 0 : imageTweenTime;
		AnimationHandler.ScaleX(_image.transform, 1, tweenTime, delay, imageEaseType);
		AnimationHandler.ScaleY(_image.transform, 1, tweenTime, delay, imageEaseType);
		AnimationHandler.FadeImage(_image, 1, tweenTime, delay);
		AinimateText(_title, delay + 0.2f);
	}

	public void Hide(float delay = 0f) {
		AnimationHandler.FadeText(_title, 0, 0.3f, delay);
		AnimationHandler.ScaleX(_image.transform, 0, 0.3f, delay, imageEaseType);
		AnimationHandler.ScaleY(_image.transform, 0, 0.3f, delay, imageEaseType);
		AnimationHandler.FadeImage(_image, 0, 0.3f, delay);
	}

	private void AinimateText (Text text, float delay = 0) {
		AnimationHandler.FadeText(text, 1, textTweenTime, delay);
	}
}
