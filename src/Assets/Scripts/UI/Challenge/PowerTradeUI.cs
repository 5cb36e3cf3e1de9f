/*
 * Plays a one-shot "power trade" banner: a flash element flies in and a title pops up, both
 * flicker, and then they clear away. SetIntialState deactivates the whole object, and Show
 * reactivates it before scheduling every tween at once with offsets from the given delay. The
 * inspector fields set the flash's start and end pose and how long the message stays up.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerTradeUI : MonoBehaviour {

	public float startFlashXScale = 0.2f;
	public float startFlashYScale = 0.2f;
	public float startFlashRotation = 0f;
	public float startFlashX = 100f;
	public float startFlashY = 500f;
	public float startFlashTweenTime = 0.7f;
	public iTween.EaseType startFlashEaseType = iTween.EaseType.easeOutBack;

	public float showMessageTime = 1f;

	public float endFlashXScale = 4f;
	public float endFlashYScale = 4f;
	public float endFlashRotation = 0f;
	public float endFlashX = 100f;
	public float endFlashY = 500f;
	public float endFlashTweenTime = 0.7f;
	public iTween.EaseType endFlashEaseType = iTween.EaseType.easeOutBack;


	private GameObject _flash;
	private Text _text;

	private void Awake () {
		_flash = transform.Find("Flash").gameObject;
		_text = transform.Find("Title").GetComponent<Text>();
	}

	public void SetIntialState () {
		gameObject.SetActive(false);
	}

	public void Show (float delay = 0f, string displayText = "XXXX") {
		gameObject.SetActive(true);
		RectTransform rect = _flash.GetComponent<RectTransform>();
		// Places the flash at its configured start scale, rotation and position so the tweens
		// below always begin from the same pose.
		rect.localScale = new Vector3(startFlashXScale, startFlashYScale, 1f);
		rect.rotation = Quaternion.Euler(0,0,startFlashRotation);
		rect.localPosition = new Vector3(startFlashX, startFlashY, 0);
		
		AnimationHandler.SetCanvasGroupAlpha(_flash, 0);
		iTween.ScaleTo(_flash, iTween.Hash("x",1f, "y", 1f,"time", startFlashTweenTime, "easeType", startFlashEaseType, "delay", delay, "islocal", true));
		iTween.RotateTo(_flash, iTween.Hash("z",0f,"time", startFlashTweenTime, "easeType", startFlashEaseType, "delay", delay, "islocal", true));
		// The flash settles at local position (0, 100) with scale 1 and zero rotation.
		iTween.MoveTo(_flash, iTween.Hash("x",0f, "y", 100f,"time", startFlashTweenTime, "easeType", startFlashEaseType, "delay", delay, "islocal", true));
		AnimationHandler.FadeCanvasGroup(_flash, 1, startFlashTweenTime, delay);
		
		AnimationHandler.SetTextAlpha(_text, 0f);
		AnimationHandler.SetYScale(_text.transform, 0f);
		AnimationHandler.SetXScale(_text.transform, 0f);
		// The title pops from zero scale, 0.1 s after the flash starts.
		iTween.ScaleTo(_text.gameObject, iTween.Hash("x",1f, "y", 1f,"time", 0.3f, "easeType", iTween.EaseType.easeOutQuad, "delay", delay + 0.1f, "islocal", true));
		AnimationHandler.FadeText(_text, 1, 0.4f, delay + 0.1f);
		// Both flickers begin 0.5 s after delay, when the title's 0.4 s fade-in has finished.
		AnimationHandler.FlickerCanvasGroup(_flash, 0.8f, 1, 0.05f, 5, delay + 0.1f + 0.4f);
		AnimationHandler.FlickerFadeText(_text, 0.6f, 1, 0.05f, 3, delay + 0.1f + 0.4f, true);

		//CleanUp
		delay += showMessageTime;
		AnimationHandler.FadeText(_text, 0f, 0.3f, delay);
		iTween.ScaleTo(_flash, iTween.Hash("x",endFlashXScale, "y", endFlashYScale,"time", endFlashTweenTime, "easeType", endFlashEaseType, "delay", delay, "islocal", true));
		AnimationHandler.FadeCanvasGroup(_flash, 0, endFlashTweenTime, delay);

		// The text is set after the tweens are scheduled, but the title is still transparent at
		// this point, so the new text is in place before it appears.
		_text.text = displayText;

	}
}
