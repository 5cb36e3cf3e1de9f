/*
 * Wraps a camera GameObject and adds a decaying positional shake to it. Init caches the transform
 * and turns its AudioListener off, and Reset turns the listener back on. SetShakeAmount arms the
 * shake, and OnUpdate then applies it whenever the intensity is positive or the shake is constant.
 */
using UnityEngine;

public class CameraBase
{
    // General,
    protected GameObject __gameObject;
    protected Transform __transform;

    // Helpers
    private bool __constantShake = false;
    private float __shakeIntensity = 0;
    private float __shakeReduceMultiplier = 0;

    public CameraBase ()
    {}
    
    /// <summary>
    /// Looks the Camera component up again on every access instead of caching it.
    /// </summary>
    public Camera cameraRef
    {
        get
        {
            return __gameObject.GetComponent<Camera>();
        }
    }

    public virtual void Init ()
    {
        __transform = __gameObject.transform;
        __gameObject.GetComponent<AudioListener>().enabled = false;
    }

    public virtual void Reset ()
    {
        __gameObject.GetComponent<AudioListener>().enabled = true;
    }

    public virtual void OnUpdate ()
    {
        // Shake runs once per OnUpdate call, so the decay rate depends on how often the owner
        // calls OnUpdate.
        if (__shakeIntensity > 0 || __constantShake) Shake();
    }

    public void MoveToPosition (Vector3 position, bool snap = false, bool zoomIn = true, bool savePreviousPosition = true)
    {
        if (snap)
        {
        }
        else
        {
        }
    }

    public void ZoomIn ()
    {}

    public void ZoomOut ()
    {}

    public void ResetToPreviousPosition (bool snap = false)
    {}

    public void SetShakeAmount (float startShakeIntensity, float shakeReduceMultiplier = 4, bool constantShake = false)
    {
        __shakeIntensity = startShakeIntensity;
        __shakeReduceMultiplier = shakeReduceMultiplier;
        __constantShake = constantShake;
    }

    private void Shake ()
    {
        // Only x and z are offset, each by a random amount within plus or minus the current
        // intensity, and the offset is added to the current position.
        __transform.position += new Vector3(Random.Range(-__shakeIntensity, __shakeIntensity), 0, Random.Range(-__shakeIntensity, __shakeIntensity));
        if (!__constantShake)
        {
            // Decay is proportional. With intensity 1, multiplier 4 and deltaTime 0.02, the
            // intensity becomes 1 - 0.08 = 0.92. Once it falls below 0.01 it is zeroed and
            // OnUpdate stops calling Shake.
            __shakeIntensity -= Time.deltaTime * __shakeIntensity * __shakeReduceMultiplier;
            if (__shakeIntensity < 0.01f) __shakeIntensity = 0;
        }
    }
}
