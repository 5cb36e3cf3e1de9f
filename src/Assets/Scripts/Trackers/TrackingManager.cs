/*
 * Registers for the Track notification in Start and defines TrackingData as a type and value pair;
 * every handler and setup method here has an empty body.
 */
using UnityEngine;

public class TrackingData {
    public string type;
	public int value;

    public TrackingData (string _type, int _value) {
        type = _type;
		value = _value;
    }
}

public class TrackingManager : MonoBehaviour {

	public bool trackingActive = true;

    void Start () {
        EventHandler.AddObserver(this, "Track");
    }

    public void SetDependencies () {
		
	}

    public void Reset () {
		
	}
	
	void Track (string type) {
		
	}

    void Track (TrackingData data) {
		
    }
}
