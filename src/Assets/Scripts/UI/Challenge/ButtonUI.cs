/*
 * Animates a button made of a shape image, a hidden "Pulse" child and a "Text" child.
 * SetIntialState shrinks the shape to 40% and makes it transparent, Show grows and fades it back
 * in, and Reset jumps straight to the fully visible state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonUI : MonoBehaviour {

	private Image _shape;
	private Image _pulse;
	private Text _text;

	private void Awake () {
		_shape = gameObject.GetComponent<Image>();
		// Both children must exist under the button, or Awake throws when it reads their
		// components.
		_pulse = transform.Find("Pulse").GetComponent<Image>();
		_text = transform.Find("Text").GetComponent<Text>();

		_pulse.gameObject.SetActive(false);
	}

	public void Reset () {
		AnimationHandler.SetTextAlpha(_text, 1);
		AnimationHandler.SetImageAlpha(_shape, 1);
		AnimationHandler.SetXScale(_shape.transform, 1);
		AnimationHandler.SetYScale(_shape.transform, 1);
	}

	public void SetIntialState () {
		AnimationHandler.SetTextAlpha(_text, 0);
		AnimationHandler.SetImageAlpha(_shape, 0);
		AnimationHandler.SetXScale(_shape.transform, 0.4f);
		AnimationHandler.SetYScale(_shape.transform, 0.4f);
	}

	public void Show (float delay = 0) {
		AnimationHandler.ScaleX(_shape.transform, 1, 0.4f, delay, iTween.EaseType.easeOutQuart);
		AnimationHandler.ScaleY(_shape.transform, 1, 0.4f, delay, iTween.EaseType.easeOutQuart);
		AnimationHandler.FadeImage(_shape, 1, 0.4f, delay);
		// The text fades in 0.2 s after the shape starts, so the label appears once the button has
		// mostly grown.
		AnimationHandler.FadeText(_text, 1, 0.3f, delay + 0.2f);
	}

	public void Hide (float delay = 0) {
		// Stops any tweens on the button's own GameObject before scheduling the shrink. Hide fades
		// the text but not the shape image, which only scales to zero.
		iTween.Stop(gameObject);
		AnimationHandler.ScaleX(_shape.transform, 0, 0.3f, delay, iTween.EaseType.easeOutQuart);
		AnimationHandler.ScaleY(_shape.transform, 0, 0.3f, delay, iTween.EaseType.easeOutQuart);
		AnimationHandler.FadeText(_text, 0, 0.3f, delay + 0.2f);
	}

	public void StartPulse () {
	}
	
	public void EndPulse () {
	}
}
