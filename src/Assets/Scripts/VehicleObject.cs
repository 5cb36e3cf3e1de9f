/*
 * Drives a NavMeshAgent vehicle through a delivery cycle: HUB, then OUTBOUND toward a target, then
 * FACTORY (hidden on arrival), then INBOUND back to its start position, and HUB again. LeaveHub
 * and LeaveFactory start each leg through NewDestination. That call advances the location, resets
 * path attempts, starts the rocking animation and, after a 2 s delay, arms arrival checking.
 * OnUpdate and OnAppUpdate retry paths during a leg, and OnUpdate detects arrival. SendToHub cuts
 * the cycle short so the vehicle ends hidden at the factory or the hub.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using Edelweiss.Coroutine;


public class VehicleObject : ObjectBase
{
    private NavMeshAgent __agent;
    private GameObject __vehicle;
    private GameObject __shadow;
    private GameObject __structure;
    private Transform __crate;

    private Vector3 __startPos;
    private Vector3 __targetPos;

    /// <summary>
    /// Current leg of the cycle; it defaults to HUB, the first enum member.
    /// </summary>
    private Location __location;
    /// <summary>
    /// Arrival is tested only while this is true; FlagCheckArrived sets it after a delay, and each
    /// arrival clears it.
    /// </summary>
    private bool __checkArrived;
    private bool __forceSendToHub;
    /// <summary>
    /// Counts CalculatePath calls on the current leg; OnUpdate stops retrying at 20 and OnAppUpdate
    /// resets at 22.
    /// </summary>
    private float __calculatePathAttempts;
    SafeCoroutine __flagCheckArrivedCoroutine;

    public bool doTraces;

    private enum Location
    {
        HUB,
        OUTBOUND,
        FACTORY,
        INBOUND,
    }

    public string location
    {
        // Returns the enum name, for example "OUTBOUND".
        get { return __location.ToString(); }
    }

    // ======================================================================== //
    // MONOBEHAVIOUR MESSAGES //

    private void Awake()
    {
        // Expects children named vehicle and shadow, a structure under vehicle and a crate under
        // structure. The crate may be absent, but the others are dereferenced at once.
        Console.LogClass("VehicleObject Awake");
        __agent = GetComponent<NavMeshAgent>();
        // The spawn position becomes the INBOUND target.
        __startPos = transform.position;
        __vehicle = transform.Find("vehicle").gameObject;
        __shadow = transform.Find("shadow").gameObject;
        __structure = __vehicle.transform.Find("structure").gameObject;
        __crate = __structure.transform.Find("crate");
    }

    private void OnEnable()
    {
        AddListeners();
    }

    private void OnDisable()
    {
        RemoveListeners();
    }

    // ======================================================================== //
    // OVERRIDE //

    protected override void WasHit()
    {
        Console.Log("VEHICLE HIT");
    }

    protected override void EnterScene()
    {

    }

    protected override void StartScene()
    {
        __agent.SetDestination(__targetPos);
    }

    protected override void ExitScene()
    {
        __agent.ResetPath();
    }

    protected override void Pause()
    {
        // Also pauses the arrival-delay coroutine if it is still waiting, so the delay does not
        // run down while paused.
        __agent.isStopped = true;
        if (__flagCheckArrivedCoroutine != null && __flagCheckArrivedCoroutine.IsRunning)
        {
            __flagCheckArrivedCoroutine.Pause();
        }
    }

    protected override void Resume()
    {
        __agent.isStopped = false;
        if (__flagCheckArrivedCoroutine != null)
        {
            __flagCheckArrivedCoroutine.Resume();
        }
    }

    // ======================================================================== //
    // PUBLIC //

    public void OnAppUpdate()
    {
        // ALWAYS UPDATE REGARDLESS OF FORCED SCENE
        if (__agent)
        {
            // Unlike OnUpdate, this ignores __forceSendToHub and allows two more attempts, up to
            // 22.
            if (__location == Location.OUTBOUND || __location == Location.INBOUND)
            {
                if(__calculatePathAttempts < 22)
                {
                    // An invalid path is retried only once arrival checking is armed; otherwise, a
                    // missing path triggers a retry.
                    if (__checkArrived && __agent.pathStatus == NavMeshPathStatus.PathInvalid)
                    {
                        CalculatePath(true, "INVALID PATH OnAppUpdate");
                    }
                    else if (!__agent.hasPath)
                    {
                        CalculatePath(true, "!__agent.hasPath OnAppUpdate");
                    }
                }
                else
                {
                    // After 22 attempts, this clears the agent's path, sets the destination to the
                    // target again and zeroes the counter, so retries start over.
                    Console.Log(string.Empty, "MAKER STUCK!, FORCE RESETTING PATH !!!!!");
                    __agent.ResetPath();
                    __agent.SetDestination(__targetPos);
                    __calculatePathAttempts = 0;
                }
            }
        }
    }


    public void OnUpdate()
    {
        // A forced return to the hub skips path retries and arrival detection.
        if (__forceSendToHub) return;
        
        if (__agent)
        {
            if(__location == Location.OUTBOUND || __location == Location.INBOUND)
            {
                // Retries stop at 20 attempts here; beyond that, only OnAppUpdate acts.
                if(__calculatePathAttempts < 20)
                {
                    if (__checkArrived && __agent.pathStatus == NavMeshPathStatus.PathInvalid)
                    {
                        CalculatePath(true, "INVALID PATH OnUpdate");
                    }
                    else if (!__agent.hasPath)
                    {
                        CalculatePath(true, "!__agent.hasPath OnUpdate");
                    }
                }
            }

            if (doTraces)
            {
                Console.Log("*****");
                Console.Log("__agent.pathStatus\t", __agent.pathStatus);
                Console.Log("__agent.pathPending\t", __agent.pathPending);
                Console.Log("__agent.hasPath\t\t", __agent.hasPath);
                if (__location == Location.OUTBOUND || __location == Location.INBOUND) Console.Log("__agent.remainingDistance", __agent.remainingDistance);
                Console.Log("__checkArrived\t\t", __checkArrived);
                Console.Log("__location\t\t", __location);
            }

            // NAV ARRIVE

            if (__checkArrived // SET TO TRUE BY FlagCheckArrived COROUTINE
                && __agent.pathStatus == NavMeshPathStatus.PathComplete // PATH CALCULATED
                && __agent.remainingDistance != Mathf.Infinity // NO INFINITE DISTANCE REMAINING
                && __agent.remainingDistance < 1.0f // ALMOST ARRIVED
                )
            {
                // Besides the agent's remaining distance, arrival needs the straight-line distance
                // to the target to be under bufferDistance.
                if (doTraces)
                {
                    Console.Log(string.Empty, "Vector3.Distance(transform.position, __targetPos)\t:\t" + Vector3.Distance(transform.position, __targetPos));
                    Console.Log(string.Empty, "Vector3.Distance(transform.localPosition, __targetPos)\t:\t" + Vector3.Distance(transform.localPosition, __targetPos));
                }

                int bufferDistance = 5; // WE USE 5 BECAUSE OF A VERY HARD TO TRACK ERROR WHERE THE OBJECT
                                        // WILL GET STUCK 1.4 UNITS AWAY FROM THE TARGET AND THEN NOT DESPAWN FOREVER / UNTIL RESPAWN
                if (Vector3.Distance(transform.position, __targetPos) < bufferDistance)
                {
                    // OUTBOUND arrival means the factory; any other location is treated as
                    // reaching the hub.
                    if (__location == Location.OUTBOUND)
                    {
                        ArrivedDestination();
                    }
                    else
                    {
                        ArrivedHub();
                    }
                }
            }
        }
        else
        {
            Console.Log(string.Empty, "no __agent!");
        }
    }

    public void LeaveHub(Vector3 targetPos)
    {
        // Sets the outbound target; NewDestination, called from HUB, heads there.
        this.__targetPos = targetPos;

        NewDestination();
    }

    public void LeaveFactory()
    {
        // Shows the vehicle that ArrivedDestination hid. A forced return goes straight to hub
        // state without a trip.
        __vehicle.SetActive(true);
        __shadow.SetActive(true);

        if (!__forceSendToHub)
        {
            NewDestination();
        }
        else
        {
            ArrivedHub();
        }
    }

    public void DestroyObject()
    {
        RemoveListeners();
        SceneTools.DestroyObject(gameObject);
    }

    public void SendToHub()
    {
        // The force flag is set first, so FlagCheckArrived will not re-arm checks and a later
        // LeaveFactory skips the return trip. An OUTBOUND vehicle stops at the factory; any other
        // leg ends at the hub.
        __forceSendToHub = true;
        __checkArrived = false;
        if (__location == Location.OUTBOUND)
        {
            ArrivedDestination();
        }
        else
        {
            ArrivedHub();
        }
    }

    // ======================================================================== //
    // PRIVATE //

    // ======================================================================== //

    private void NewDestination()
    {
        // The arrival-check handle is dropped and checking is disarmed until the new leg's delay
        // elapses.
        Console.LogMethod("NewDestination\t", __targetPos);
        __flagCheckArrivedCoroutine = null;
        __checkArrived = false;

        // From HUB, the vehicle goes OUTBOUND without its crate. From any other location, it turns
        // 180 degrees about its up axis and heads INBOUND to its start position with the crate
        // shown.
        if (__location == Location.HUB)
        {
            __location = Location.OUTBOUND;

            if (__crate)
            {
                __crate.gameObject.SetActive(false);
            }
        }
        else
        {
            __location = Location.INBOUND;
            __targetPos = __startPos;
            transform.RotateAround(transform.position, transform.up, 180);

            if (__crate)
            {
                __crate.gameObject.SetActive(true);
            }
        }

        // AGENT SETTINGS
        __calculatePathAttempts = 0;
        // With the counter zeroed first, each leg starts at one attempt.
        CalculatePath(false, "INITIAL SETUP");

        // STRUCTURE ANIM
        LeftRotate();

        // CHECK ARRIVED FLAG
        __flagCheckArrivedCoroutine = this.StartSafeCoroutine(FlagCheckArrived(2f)); // DELAY UNTIL NEW DESTINATION IS ASSIGNED!
    }

    private void CalculatePath(bool checkPreviousTime = true, string reason = "INITIAL SETUP")
    {
        // Increments the attempt counter and calculates a path to the target into a local
        // NavMeshPath that only feeds the trace logs; that path is not handed to the agent here.
        Console.Log("CalculatePath\t\t\t\t:\t" + reason, isClass: true);

        __calculatePathAttempts++;

        NavMeshPath path = new NavMeshPath();
        __agent.CalculatePath(__targetPos, path);
        if (doTraces) Console.Log(string.Empty, "hasPath\t1\t:\t" + __agent.hasPath);

        if (doTraces) Console.Log(string.Empty, "path.status\t1\t:\t" + path.status);
    }

    private IEnumerator FlagCheckArrived(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Clears its own handle when done, so Pause and Resume stop touching it; a forced hub
        // return leaves checks disarmed.
        __flagCheckArrivedCoroutine = null;
        if (!__forceSendToHub)
        {
            __checkArrived = true;
        }
    }

    // ======================================================================== //

    private void LeftRotate()
    {
        // Tilts the structure to +5 degrees on z over 0.3 s while moving it to y = -0.3 and then
        // +0.3 in two 0.15 s halves. On completion it calls RightRotate, which mirrors the tilt
        // and calls back here, so rocking loops until iTween.Stop.
        float time = 0.3f;
        float rot = 5f;
        float hor = -0.3f;
        iTween.RotateTo(__structure, iTween.Hash("z", rot, "time", time, "easeType", "linear", "islocal", true, "oncomplete", (System.Action<object>)((object newVal) => RightRotate())));
        iTween.MoveTo(__structure, iTween.Hash("y", hor, "time", time * 0.5f, "easeType", "linear", "islocal", true));
        iTween.MoveTo(__structure, iTween.Hash("y", -hor, "time", time * 0.5f, "easeType", "linear", "islocal", true, "delay", time * 0.5f));
    }

    private void RightRotate()
    {
        float time = 0.3f;
        float rot = 5f;
        float hor = -0.3f;
        iTween.RotateTo(__structure, iTween.Hash("z", -rot, "time", time, "easeType", "linear", "islocal", true, "oncomplete", (System.Action<object>)((object newVal) => LeftRotate())));
        iTween.MoveTo(__structure, iTween.Hash("y", hor, "time", time * 0.5f, "easeType", "linear", "islocal", true));
        iTween.MoveTo(__structure, iTween.Hash("y", -hor, "time", time * 0.5f, "easeType", "linear", "islocal", true, "delay", time * 0.5f));
    }

    private void ArrivedDestination()
    {
        Console.LogMethod("ArrivedDestination");
        // Stops the rocking, disarms checks and hides the vehicle and shadow until LeaveFactory.
        __location = Location.FACTORY;
        __agent.ResetPath();
        iTween.Stop(__structure);
        __checkArrived = false;
        __vehicle.SetActive(false);
        __shadow.SetActive(false);
    }

    private void ArrivedHub()
    {
        Console.LogMethod("ArrivedHub");
        // Same cleanup as ArrivedDestination, ending the cycle in HUB, ready for LeaveHub.
        __location = Location.HUB;
        __agent.ResetPath();
        iTween.Stop(__structure);
        __checkArrived = false;
        __vehicle.SetActive(false);
        __shadow.SetActive(false);
    }
}
