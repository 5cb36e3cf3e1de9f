/*
 * Fills one story slide with text, an image and a date from a timeline bullet point. The slide
 * type selects the layout: MACRO hides the date and moves the image and copy, while FLOW shows the
 * date text.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlowSlideUI : MonoBehaviour {

	private Text _copy;
	private Text _date;
	private Image _image;

	private void Awake () {
		_copy = transform.Find("StoryPoint").GetComponent<Text>();
		_date = transform.Find("Date").GetComponent<Text>();
		_image = transform.Find("StoryImage").GetComponent<Image>();
	}

	public void SetContent (MacroFlowBulletPoint slideData) {
		_copy.text = slideData.copy;

		Sprite sprite = IconHandler.GetSpriteViaString(slideData.image);
		// A name with no matching sprite leaves whatever sprite the image already had.
		if(sprite != null) _image.sprite = sprite;


		if(slideData.type == TimelineEventType.MACRO) {
			_date.gameObject.SetActive(false);
			// These fixed local positions take up the space left by the hidden date.
			_image.transform.localPosition = new Vector3(30, 260, 0);
			_copy.transform.localPosition = new Vector3(20, 140, 0);
		} else if(slideData.type == TimelineEventType.FLOW) {
			_date.text = slideData.date;
		}
	}
}
