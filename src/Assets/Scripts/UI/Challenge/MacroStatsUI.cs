/*
 * Shows up to three macro statistics, each in its own fixed child slot. SetIntialState must run
 * first because it stores the data list that Show and Hide loop over. It also fills the labels and
 * images, hides slots without data, and makes the used ones transparent.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MacroStatsUI : MonoBehaviour {

	/// <summary>
	/// Extra seconds added between slot reveals in Show.
	/// </summary>
	public float stagger = 0.2f;

	public float textTweenTime = 0.4f;
	public float textTweenStartValueRatio = 0.5f;
	public string textTweenPostFix = "<size ='65'>%</size>";
	public iTween.EaseType textTweenEase = iTween.EaseType.easeOutQuart;
	public bool textTweenRound = true;

	private List<Transform> _stats;
	private List<MacroInsightStat> _data;
 
	private void Awake () {
		_stats = new List<Transform>();
		_stats.Add(transform.Find("MacroStat1"));
		_stats.Add(transform.Find("MacroStat2"));
		_stats.Add(transform.Find("MacroStat3"));
	}

	public void SetIntialState (List<MacroInsightStat> statData) {
		_data = statData;

		int i;
		for(i = 0; i < _stats.Count; i++) {
			// Slots past the end of the data are deactivated; data entries beyond the third have
			// no slot and are ignored.
			if(i < _data.Count){
				_stats[i].gameObject.SetActive(true);
				_stats[i].Find("Label").gameObject.GetComponent<Text>().text = _data[i].label;
				_stats[i].Find("Image").gameObject.GetComponent<Image>().sprite = IconHandler.GetSpriteViaString(_data[i].image);
				AnimationHandler.SetCanvasGroupAlpha(_stats[i].gameObject, 0);
			} else {
				_stats[i].gameObject.SetActive(false);
			}
		}
	}

	public void Show (float delay = 0f) {
		int i;
		for(i = 0; i < _data.Count; i++) {
			// Guards against data lists longer than the three slots.
			if(i < 3) {
				AnimationHandler.FadeCanvasGroup(_stats[i].gameObject, 1, 0.25f, delay);
				
				Transform img = _stats[i].Find("Image").gameObject.GetComponent<Image>().gameObject.transform;
				
				AnimationHandler.SetXScale(img, 0);
				AnimationHandler.SetYScale(img, 0);
				
				AnimationHandler.ScaleX(img, 1, 0.4f, delay, iTween.EaseType.easeOutQuart);
				AnimationHandler.ScaleY(img, 1, 0.4f, delay, iTween.EaseType.easeOutQuart);
				
				// Staggers the reveal: with delay 0 and stagger 0.2, the slots start at 0, 0.2 and
				// 0.4 s.
				delay += stagger;
			}
		}
	}

	public void Hide(float delay = 0f) {
		int i;
		for(i = 0; i < _data.Count; i++) {
			if(i < 3) {
				// All slots fade out together, with no stagger.
				AnimationHandler.FadeCanvasGroup(_stats[i].gameObject, 0, 0.3f, delay);
			}
		}
	}
}
