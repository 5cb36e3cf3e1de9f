/*
 * Provides static helpers used across the game: random numbers, clamping, number formatting,
 * building eased value sequences, and attaching pointer-click handlers to UI objects. TweenValues
 * builds an ease curve and passes it to EaseValues, which maps each curve point onto the
 * start-to-end range. The click helpers reuse an object's EventTrigger, or add one if none exists,
 * and then append an entry through AddEventTriggerListener. UpdateVector3 writes into one shared
 * private vector before returning it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.EventSystems;

public static class Tools {

	/// <summary>
	/// Only CreateRandom assigns this field; the random helpers below call the static
	/// UnityEngine.Random methods directly.
	/// </summary>
	public static UnityEngine.Random random = null;
	private static Vector3 _vector3Ref;

	public static void CreateRandom () {
		if(random == null) random = new UnityEngine.Random();
	}

	/// <summary>
	/// Uses the float overload and casts the result, which truncates toward zero: with min 0 and
	/// max 3, a draw of 2.7 gives 2.
	/// </summary>
	public static int RandomInt(int min, int max) {
		return (int)UnityEngine.Random.Range((float)min, (float)max);
	}
	public static float RandomFloat(float min, float max) {
		return UnityEngine.Random.Range(min, max);
	}

	/// <summary>
	/// Disperses the amount provided among a list with set size using a specific distribution
	/// </summary>
	public static List<float> Disperse (float value, int amount, string type = "linear") {
		List<float> newList = new List<float>();

		if(type == "linear") {
			float dispursedAmount = value / amount;
			for(int i = 0; i < amount; i++) {
				newList.Add(dispursedAmount);
			}
		}

		return newList;
	}

	public static int RangeInt(int min, int max) {
		return max - min;
	}
	public static float RangeFloat(float min, float max) {
		return max - min;
	}

	public static float CountFloat(List<float> array) {
		float count = 0;
		for(int i = 0; i < array.Count; i++) {
			count += array[i];
		}
		return count;
	}

	/// <summary>
	/// Values outside the range are pinned to the nearer bound. The max check runs first, so if min
	/// is greater than max, every value above max returns max.
	/// </summary>
	public static float ConstrainFloat (float value, float min, float max) {
		if(value > max) value = max;
		else if(value < min) value = min;
		return value;
	}

	public static int ConstrainInt (int value, int min, int max) {
		if(value > max) value = max;
		else if(value < min) value = min;
		return value;
	}

	/// <summary>
	/// Zero counts as positive and gets "+". With returnNeg false, negative numbers get an empty
	/// prefix instead of "-".
	/// </summary>
	public static string NumberPrefx (float number, bool returnNeg = false) {
		if(!returnNeg) {
			return (number < 0) ? string.Empty : "+";
		} else {
			return (number < 0) ? "-" : "+";
		}
	}

	/// <summary>
	/// Scales the number to millions ("m") or thousands ("k") based on its absolute size and
	/// formats it with the "n" format, which adds group separators. For example, 1500 gives "1.50k"
	/// and -2500000 gives "-2.50m". Any roundTo other than 0 or 1 uses two decimals.
	/// </summary>
	public static string CompressedNumber (float number, int roundTo = 2) {
		string returnString;
		string stringType = "n2";

		if(roundTo == 1) {
			stringType = "n1";
		} else if(roundTo == 0) {
			stringType = "n0";
		}

		if(number >= 1000000 || number <= -1000000) {
			returnString = ((number/1000f)/1000f).ToString(stringType)+"m";
		} else if(number >= 1000 || number <= -1000) {
			returnString = (number/1000f).ToString(stringType)+"k";
		} else {
			returnString = number.ToString(stringType);
		}

		return returnString;
	}

	/// <summary>
	/// Draws a uniformly random element. The int overload of Range excludes its max, so the index
	/// stays below list.Count.
	/// </summary>
	public static int RandomListInt (List<int> list) {
		return list[UnityEngine.Random.Range(0, list.Count)];
	} 

	public static List<float> CombineList (List<float> listA, List<float> listB) {
		return listA.Concat(listB).ToList();
	} 
    
    //HANDLE TWEEN
	public static List<float> TweenValues (float start, float end, int points, string easeType, CustomEaseConfig config) {
		List<CustomEasePoint> ease = null;
		List<float> ret = new List<float>();
		config.points = points-1;

		if(easeType == "rough") {
			CustomRoughEase roughEase = new CustomRoughEase();
			ease = roughEase.GetEase(config);
		}

		ret = EaseValues(start, end, ease);

		return ret;
	}

	/// <summary>
	/// Each point's y is treated as a fraction of the distance: start 10, end 20 and y 0.5 give 15.
	/// The exact end value is appended after the loop, so the result has one more entry than the
	/// ease list and always finishes on end.
	/// </summary>
	public static List<float> EaseValues (float start, float end,  List<CustomEasePoint> ease) {
		float distance = end - start;
		List<float> returnEase = new List<float>();

		for(int i = 0; i < ease.Count; i++) {

			returnEase.Add(start + (distance * ease[i].y));

		}

		returnEase.Add(end);
		return returnEase;
	}

	/// <summary>
	/// A NaN argument keeps the matching component of the original vector. Vector3 is a struct, so
	/// the caller receives a copy of the shared field, not a reference to it.
	/// </summary>
	public static Vector3 UpdateVector3 (Vector3 orignal, float x, float y, float z) {
		if(float.IsNaN(x)) x = orignal.x;
		if(float.IsNaN(y)) y = orignal.y;
		if(float.IsNaN(z)) z = orignal.z;

		Debug.Log("x + "+x+"y + "+y+"z "+z);
		_vector3Ref.x = x;
		_vector3Ref.y = y;
		_vector3Ref.z = z;
		return _vector3Ref;
	}

    //UI TOOLS
	public static void SetVisible (GameObject gameObject, bool visible) {
		// Requires a Renderer component on the object; the object stays active and only stops
		// drawing.
		gameObject.GetComponent<Renderer>().enabled = visible;
	}

	//Unity UI button tools

	public static void AddEventTriggerListener(EventTrigger trigger, EventTriggerType eventType, Action<BaseEventData> callback ) {
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = eventType;
		entry.callback = new EventTrigger.TriggerEvent();
		entry.callback.AddListener(callback.Invoke);
		trigger.triggers.Add(entry);
	}

	public static void AddClickListener (GameObject gameObject, Action<BaseEventData> callback) {
		EventTrigger trigger = gameObject.GetComponent<EventTrigger>();

		if (trigger == null) trigger = gameObject.AddComponent<EventTrigger>();

		EventTriggerType ett = EventTriggerType.PointerClick;

		AddEventTriggerListener(trigger, ett, callback);
	} 
	//Unity UI button tools

	public static void AddClickListenerWithEvent (GameObject gameObject, string e, object aData = null) {
		EventTrigger trigger = gameObject.GetComponent<EventTrigger>();

		if (trigger == null) trigger = gameObject.AddComponent<EventTrigger>();

		EventTriggerType ett = EventTriggerType.PointerClick;
		// The lambda captures e and aData as they are when the listener is registered and posts
		// them on every click.
		AddEventTriggerListener(trigger, ett, ( BaseEventData  x ) => {
			EventHandler.PostNotification(e, aData,true);
		});
	} 
}
