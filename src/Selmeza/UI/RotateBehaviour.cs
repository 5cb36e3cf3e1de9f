/*
 * Spins the object about its Z axis at rotateSpeed degrees per second, independent of frame rate.
 */
using UnityEngine;

public class RotateBehaviour : MonoBehaviour {

    public int rotateSpeed = 15;

    void Update ()
    {
        this.transform.Rotate(0.0f, 0.0f, Time.deltaTime * rotateSpeed);
    }
}
