/*
 * Turns mouse input, or the first touch, into taps and swipes, reading it once per frame through
 * OnUpdate. A release while no swipe is registered counts as a tap, and it raycasts into
 * interactive scene objects. Otherwise the press goes through StartSwipe, MoveSwipe and EndSwipe,
 * which sample stroke points into a shared list and rebuild the public Swipe value each time a
 * point is added. Static allow flags gate each kind of interaction, and turning one off clears the
 * gesture flags that are in progress.
 */
using UnityEngine;
using System.Collections;

public static class InputHandler
{
	private static int __swipeRegisterMinimumLength = 2; // minimum points/vectors required in a stroke before decision to swipe is made/continued
	private static bool __debugDrawStroke = false;
	private static Material __debugMaterial;
	private static ArrayList __debugObjects;
	/// <summary>
	/// Holds the screen points of the current stroke. It is null between strokes and after swiping
	/// is turned off, and while it is null MoveSwipe, EndSwipe and CalculateSwipe return early.
	/// </summary>
	private static ArrayList __touchArray;
	/// <summary>
	/// The gesture start time and the time of the last Swipe rebuild, both read from Time.time,
	/// give the two durations passed to Swipe.
	/// </summary>
	private static float __swipeStartTime;
	private static float __swipePreviousTime;
	private static bool __disableDoubleTaps;
	private static bool __allowAppInteraction;
	private static bool __allowUIInteraction;
	private static bool __allowSceneInteraction;
	private static bool __allowTappingInteraction;
    private static bool __allowDroppingInteraction;
    private static bool __allowSwiping;
	private static bool __uiHit;
	private static bool __swiping;
	private static Swipe __swipe;
	/// <summary>
	/// This flag is set from outside, and the next MoveSwipe clears it and ends the stroke.
	/// </summary>
	private static bool __cancelSwipe;
	private static bool __pressing;
	private static Vector2 __previousPressPoint;
	private static Vector2 __currentPressPoint;
	private static bool __zooming;
	private static float __uiInteractionDisabledStartTime;
	
	#region Public Method: Properties
    public static bool allowAppInteraction { get { return __allowAppInteraction; } }
    public static bool allowUIInteraction { get { return __allowUIInteraction; } }
    public static bool allowSceneInteraction { get { return __allowSceneInteraction; } }
    public static bool allowTappingInteraction { get { return __allowTappingInteraction; } }
    public static bool allowDroppingInteraction { get { return __allowDroppingInteraction; } }
    public static bool allowSwiping { get { return __allowSwiping; } }
    public static bool uiHit { get { return __uiHit; } }
    public static bool swiping { get { return __swiping; } }
	public static Swipe swipe { get { return __swipe; } }
	public static bool pressing { get { return __pressing; } }
	public static bool zooming { get { return __zooming; } }
	public static Vector2 currentPressPoint { get { return __currentPressPoint; } }
	public static Vector2 previousPressPoint { get { return __previousPressPoint; } }
	/// <summary>
	/// Gives the seconds since SetAllowUIInteraction(false) last ran. Before any such call it
	/// counts from time zero.
	/// </summary>
	public static float uiInteractionDisabledTime { get { return Mathf.Abs(Time.time - __uiInteractionDisabledStartTime); } }
	#endregion
	
	#region Public Method: Enable/Disable
	public static void SetAllowAppInteraction(bool allow)
	{
		__allowAppInteraction = allow;
		if(!__allowAppInteraction)
		{
			__swiping = false;
			__pressing = false;
			__zooming = false;
		}
	}
    public static void SetAllowUIInteraction(bool allow)
	{
		__allowUIInteraction = allow;
		if(!__allowUIInteraction)
		{
            __uiInteractionDisabledStartTime = Time.time;
			__swiping = false;
			__pressing = false;
			__zooming = false;
		}
	}
    public static void SetAllowSceneInteraction(bool allow)
	{
		__allowSceneInteraction = allow;
		if(!__allowSceneInteraction)
		{
			__swiping = false;
			__pressing = false;
			__zooming = false;
		}
	}

    public static void SetAllowTappingInteraction(bool allow)
    {
        __allowTappingInteraction = allow;
    }

    public static void SetAllowDroppingInteraction(bool allow)
    {
        __allowDroppingInteraction = allow;
    }

    public static void SetAllowSwiping(bool allow)
    {
        __allowSwiping = allow;
        if (!__allowSwiping)
        {
            // Dropping the point list halts the stroke in progress, so later move and end events
            // return early until a new press starts a stroke.
            __touchArray = null;
            __swiping = false;
            __zooming = false;
        }

    }
    public static void SetUIHit(bool hit)
    {
        __uiHit = hit;
    }
    #endregion

    #region Public Method: Swipe
    public static void SetSwipe(Swipe data) { __swipe = data; }
	public static void SetCancelSwipe(bool cancel = true) { __cancelSwipe = cancel; }
	#endregion

	#region Public Method: Zoom
	public static void SetZooming(bool zooming) { __zooming = zooming; }
	#endregion
	
	public static void Init()
	{
		Console.LogClass("InputHandler");
		__debugDrawStroke = false;
		if(__debugDrawStroke)
		{ 
			__debugObjects = new ArrayList();
			__debugMaterial = new Material(Shader.Find("Diffuse"));
			__debugMaterial.color = Color.red;
		}
		__disableDoubleTaps = false;
	}
	
	public static void OnUpdate()
	{
        if (__allowAppInteraction)
        {
            // MouseUsed is true on the press frame, on held frames and on the release frame, so
            // the release still reaches HitTest.
            if (MouseUsed() || Input.touches.Length > 0)
            {
                if (__allowTappingInteraction)
                {
                    HitTest();
                }
            }
            else
            {
                __pressing = false;
                // While nothing is pressed, the previous point is kept equal to the current one.
                // During a press only the current point moves, so previousPressPoint holds where
                // the last press ended.
                __previousPressPoint = __currentPressPoint;
            }
        }
	}
	#region Private Method: Debug
	private static GameObject DebugDrawPoint(Vector2 v)
	{
		// Places a sphere 100 units along the camera ray on the UI layer. It is kept in
		// __debugObjects so RemoveDebugSwipe can destroy it.
		GameObject jackBauer = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		jackBauer.transform.position = ScreenToWorld(v);
		jackBauer.GetComponent<Renderer>().material = __debugMaterial;
        jackBauer.layer = LayerMask.NameToLayer("UI");
		__debugObjects.Add(jackBauer);

        return jackBauer;
    }
	
	private static Vector3 ScreenToWorld(Vector2 v)
	{
		Ray testRay = AppController.instance.sceneCamera.ScreenPointToRay(v);
		return (testRay.origin + (testRay.direction * 100));
	}
	
	private static void RemoveDebugSwipe()
	{
		foreach(GameObject go in __debugObjects)
		{
			Object.Destroy(go);
		}
		// A new list replaces the references to the destroyed objects.
		__debugObjects = new ArrayList();
	}
	#endregion
	
	#region Private Method: Mouse input usage
	private static bool MouseUsed()
	{
		return Input.GetMouseButton(0) || Input.GetMouseButtonUp(0) || Input.GetMouseButtonDown(0);
	}
	#endregion
	
	#region Private Method: 3D Detection
	private static void HitTest()
	{
		// Since && binds tighter than ||, each side reads "released and not swiping". A release
		// during a swipe goes to the else branch instead, where DetectMouse or DetectTouch ends
		// the swipe.
		if (Input.GetMouseButtonUp(0) && !__swiping || 
            (TestSingleTap() && !__swiping))
		{
			if(!__disableDoubleTaps)
			{
                if (__allowSceneInteraction && !__uiHit && AppController.instance.sceneCamera) { Touched3DObject(); }

                // Resetting the flag after each tap means a UI hit suppresses the scene raycast
                // for this one tap only.
                __uiHit = false;
				
			// Only register taps when stroke doesn't register as swipe. 
			// WARNING!: could conflict with making swipes and taps are very short. 
			}
		}
		else 
		{
			if (!__pressing)
			{
				__pressing = true;
			}
			
			// On desktop the mouse is read, and on mobile the first touch is read.
			if (!Application.isMobilePlatform) DetectMouse();
			else DetectTouch();
		}
	}
	
	private static bool TestSingleTap()
	{
		// Only one finger lifting this frame counts, so a release with several touches is not a
		// tap.
		if (Input.touches.Length == 1 && Input.touches[0].phase == TouchPhase.Ended) 
		{ 
			return true; 
		}
		return false;
	}
	
	private static bool Touched3DObject()
	{
		Vector2 touchPosition;
		if(!Application.isMobilePlatform)
		{
			touchPosition = Input.mousePosition;
		}
		else
		{
			touchPosition = Input.touches[0].position;
		}

		Ray ray = AppController.instance.sceneCamera.ScreenPointToRay(touchPosition);
		RaycastHit hitInfo;
		// Rays reach at most 1024 units and only hit the "Scene Objects (Interactive)" layer. The
		// object hit receives a Hit message that carries the RaycastHit.
		if(Physics.Raycast(ray.origin, ray.direction, out hitInfo, 1024, 1 << LayerMask.NameToLayer("Scene Objects (Interactive)")))
        { 
			hitInfo.transform.gameObject.SendMessage("Hit", hitInfo, SendMessageOptions.DontRequireReceiver);
            return true;
        }
        return false;
	}
	#endregion
	
	#region Private Method: 2D Detection
	private static void DetectMouse()
	{
		__currentPressPoint = Input.mousePosition;
		if(Input.GetMouseButtonDown(0))
		{
			StartSwipe(__currentPressPoint);
		}
		else if(Input.GetMouseButton(0))
		{
			MoveSwipe(__currentPressPoint);
		}
		else if(Input.GetMouseButtonUp(0))
		{
			EndSwipe(__currentPressPoint);
		}
	}
	
	private static void DetectTouch()
	{
		Touch touch = Input.touches[0];
		__currentPressPoint = touch.position;
		
		// The Stationary and Canceled phases have no case here, so a finger held still adds no
		// points.
		switch(touch.phase)
		{
			case TouchPhase.Began:
				StartSwipe(__currentPressPoint);
				break;
			case TouchPhase.Moved:
				MoveSwipe(__currentPressPoint);
				break;
			case TouchPhase.Ended:
				EndSwipe(__currentPressPoint);
				break;
		}
	}
	
	private static void StartSwipe(Vector2 p)
	{
		if(__debugDrawStroke) RemoveDebugSwipe();

        // With swiping off, no point list is created, so the move and end events of this press are
        // ignored. Clearing the debug stroke above still happens.
        if (!__allowSwiping) return;

        __touchArray = new ArrayList();
		__swipeStartTime = __swipePreviousTime = Time.time;
		// Passing the press point through MoveSwipe records it as the stroke's first point.
		MoveSwipe(p);
	}
	
	private static void MoveSwipe(Vector2 p)
	{
        if (__touchArray == null) return;
		// Cancelling a swipe halfway through, could be useful for at least two situations...
		// 1. Cancelling transition preparations, e.g. swipe enough to prepare, then lift mouse/finger before swiping enough to register
		// 2. Setting up for a number more complex swipe transitions...
        if (__cancelSwipe)
		{
            // The flag must be cleared before EndSwipe, because EndSwipe calls MoveSwipe again. If
            // the flag stayed set, the two methods would keep calling each other until the stack
            // overflowed.
            __cancelSwipe = false;
			EndSwipe(p);
			return;
		}
	
        // A point is kept only if it is more than 10 screen units from the last kept point.
        // Example: a press at (100,100) is kept. A move to (105,100), 5 units away, is ignored. A
        // move to (112,100), 12 units away, is kept, which makes the count 2 and registers the
        // swipe.
        if ((__touchArray.Count == 0) || Vector2.Distance(p, (Vector2)__touchArray[__touchArray.Count -1]) > 10)
		{
			__touchArray.Add(p);
			if(__debugDrawStroke) DebugDrawPoint(p);
			
			// Register as swipe
			if(__touchArray.Count >= __swipeRegisterMinimumLength)
			{
                __swiping = true;
			}
	
			if(__swiping)
			{
                // While swiping, each new point also raycasts the scene, so objects under the
                // stroke get Hit messages whether or not the UI was hit.
                if (__allowSceneInteraction && AppController.instance.sceneCamera) { Touched3DObject(); }
            
                CalculateSwipe();
			}
		}
	}
	
	private static void EndSwipe(Vector2 p) 
	{
        if ((__touchArray == null) || (__touchArray.Count == 0)) return;

		// The release point is recorded first. The final CalculateSwipe then leaves __swipe
		// describing the whole stroke before the list is set to null.
		MoveSwipe(p);
		__swiping = false;
		
		// debug:
		if(__debugDrawStroke) RemoveDebugSwipe();

        CalculateSwipe();
        __touchArray = null;
	}

    private static void CalculateSwipe()
    {
        if (__touchArray == null) return;

        int count = 0;
		Vector2[] touches = new Vector2[__touchArray.Count];
		foreach(Vector2 v in __touchArray)
		{
			touches[count] = v;
			count++;
		}
		
		if(touches.Length == 0) return;
		
		// Example: a stroke that starts at 1.00 s, was last updated at 1.20 s and is updated again
		// at 1.25 s gives a progress time of 0.05 and a gesture time of 0.25.
		float swipeProgressTime = Time.time - __swipePreviousTime; // get the amount of time since last swipe updated, used to track speed.
		__swipePreviousTime = Time.time;
		
		float swipeGestureTime = Time.time - __swipeStartTime;
		__swipe = new Swipe(touches, swipeGestureTime, swipeProgressTime);
    }
	#endregion
}
