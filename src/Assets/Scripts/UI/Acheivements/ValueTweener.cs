/*
 * Tweens a stored float toward a target using iTween. The tween always starts from value, which
 * only SetValue changes. The per-frame callback is named by string and invoked on updateScope, so
 * writing the tweened number back through SetValue lets the next tween continue from where this
 * one stopped.
 */
using UnityEngine;

public class ValueTweener {

	public float value;

	public ValueTweener () {
	}

	public void SetValue (float newvalue) {
        value = newvalue;
    }

	public void TweenValue (GameObject gameObject, GameObject updateScope, string updateFunction, float target, float time = 1f) {
		// Stops every iTween running on gameObject first, so a new target interrupts a previous
		// tween instead of running alongside it.
		iTween.Stop (gameObject);
		iTween.ValueTo(gameObject, iTween.Hash("from", value,
		                                       "to", target, 
		                                       "time", time, 
		                                       "onupdatetarget",updateScope,
		                                       "onupdate", updateFunction,
		                                       "easetype",iTween.EaseType.easeOutQuad));
	}
}
