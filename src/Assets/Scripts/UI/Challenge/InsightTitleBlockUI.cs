/*
 * Animates an insight title block with a line break, a title and two logo texts. Awake puts
 * everything in the hidden state, with the line collapsed to zero width and the texts transparent.
 * Show fades the texts in while the line widens, and Hide reverses both.
 */
using UnityEngine;
using UnityEngine.UI;

public class InsightTitleBlockUI : MonoBehaviour {

	public iTween.EaseType lineTweenType = iTween.EaseType.easeOutSine;
	public float lineTweenTime = 0.4f;
	public float tweenTweenTime = 0.3f;

	private Transform _lineBreak;
	private Text _title;
	private Text _logoBold;
	private Text _logoLight;

	private void Awake () {
		_lineBreak = transform.Find("Linebreak");
		_title = transform.Find("InsightLabel").GetComponent<Text>();
		_logoBold = transform.Find("SPTitleBold").GetComponent<Text>();
		_logoLight = transform.Find("SPTitleLight").GetComponent<Text>();
		SetIntialState();
	}

	public void SetIntialState () {
		// Scaling only x to 0 collapses the line horizontally so it can grow out to full width in
		// Show.
		_lineBreak.transform.localScale = new Vector3(0, 1, 1);
		AnimationHandler.SetTextAlpha(_title, 0);
		AnimationHandler.SetTextAlpha(_logoBold, 0);
		AnimationHandler.SetTextAlpha(_logoLight, 0);
	}

	public void Show (float delay = 0f) {
		AinimateText(_title, delay);
		// The two logo texts start 0.2 s after the title and together with each other.
		AinimateText(_logoBold, delay + 0.2f);
		AinimateText(_logoLight, delay + 0.2f);
		AinimateLineIn(delay);
	}

	public void Hide(float delay = 0f) {
		AnimationHandler.FadeText(_title, 0, 0.3f, delay);
		AnimationHandler.FadeText(_logoBold, 0, 0.3f, delay);
		AnimationHandler.FadeText(_logoLight, 0, 0.3f, delay);
		AnimationHandler.ScaleX(_lineBreak.transform, 0, 0.3f, delay, lineTweenType);
	}

	private void AinimateLineIn (float delay = 0) {
		AnimationHandler.ScaleX(_lineBreak.transform, 1, lineTweenTime, delay, lineTweenType);
	}
	
	private void AinimateText (Text text, float delay = 0) {
		AnimationHandler.FadeText(text, 1, tweenTweenTime, delay);
		// Each text passes -10 to MoveFromX alongside its fade, using the same duration and delay.
		AnimationHandler.MoveFromX(text.transform, -10, tweenTweenTime, delay, iTween.EaseType.easeOutQuart);
	}
}
