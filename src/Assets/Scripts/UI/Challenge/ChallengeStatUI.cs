/*
 * Shows one challenger result row: the cash amount, labels, the cash difference and an icon. Setup
 * fills the texts and records whether the result was a win. Show then reveals the parts in 0.2 s
 * steps and plays a sound that depends on the result. Awake gathers the four texts into a group so
 * SetIntialState and Hide can fade them together.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class ChallengeStatUI : UIBase {

	private Text _challengersCash;
	private Text _challengersCashLabel;
	private Image _icon;
	private Text _cashDifference;
	private Text _cashDifferenceLabel;
	private ChallengeResultsType _resultType;

	/// <summary>
	/// Holds all four texts, letting the group fade helpers treat them as one unit.
	/// </summary>
	private List<Text> _textGroup;

	private void Awake () {

		_icon = transform.Find("Icon").GetComponent<Image>();
		_challengersCash = transform.Find("ChallengersCash").GetComponent<Text>();
		_challengersCashLabel = transform.Find("ChallengersCashLabel").GetComponent<Text>();
		_cashDifference = transform.Find("CashDifference").GetComponent<Text>();
		_cashDifferenceLabel = transform.Find("CashDifferenceLabel").GetComponent<Text>();
	
		_textGroup = new List<Text>();
		_textGroup.Add(_challengersCash);
		_textGroup.Add(_challengersCashLabel);
		_textGroup.Add(_cashDifference);
		_textGroup.Add(_cashDifferenceLabel);
	}

	public void Setup (string cash, string label, string difference, string differenceLabel, ChallengeResultsType resultType) {
		_challengersCash.text = cash;
		_challengersCashLabel.text = label;
		_cashDifference.text = difference;
		_cashDifferenceLabel.text = differenceLabel;
		_resultType = resultType;
	}

	public void SetIntialState () {
		AnimationHandler.SetTextListAlpha(_textGroup, 0);
		AnimationHandler.SetImageAlpha(_icon, 0);
	}

	/// <summary>
	/// The reveal is staggered: the cash at delay, the icon and label at +0.2 s, the difference at
	/// +0.4 s and its label at +0.6 s.
	/// </summary>
	public void Show (float delay = 0f) {
		AnimationHandler.ScaleFadeText(_challengersCash,0.5f, delay);
		AnimationHandler.ScaleFadeImage(_icon, 0.5f, delay + 0.2f);
        AnimationHandler.FadeText(_challengersCashLabel, 1, 0.5f, delay + 0.2f);
        AnimationHandler.ScaleFadeText(_cashDifference, 0.5f, delay + 0.4f);

        AnimationHandler.FadeText(_cashDifferenceLabel, 1, 0.5f, delay + 0.6f);

        // This MoveTo carries no position values, so it serves only to fire oncomplete after delay
        // seconds, which times the sound to the start of the reveal.
        iTween.MoveTo(gameObject,iTween.Hash(
         	"time",delay,
         	"oncomplete", ((Action<object>)(newVal => {
         		// A WIN result plays one achievement sound; every other result type plays the
         		// other.
         		SoundAudio sound = _resultType == ChallengeResultsType.WIN ? SoundAudio.ACHIEVEMENT_TWO : SoundAudio.ACHIEVEMENT_FIVE;
         		AudioController.instance.PlayAudio(sound);
         	}))
         ));
	}

	public void Hide(float delay = 0f) {
		// The icon fades over 0.2 s while the texts take 0.3 s, both starting at the same delay.
		AnimationHandler.FadeTextGroup(_textGroup, 0, 0.3f, delay);

		AnimationHandler.FadeImage(_icon, 0, 0.20f, delay);
	}
}
