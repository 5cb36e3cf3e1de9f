/*
 * Single scene-wide controller that starts the static handlers and then drives the app through
 * AppState values. The flow runs Start, then LOADING_SCENES, then ScenesLoaded attaching
 * GameController and GlobeController, then ScenesSetUpChecker, then ScenesSetup choosing the first
 * state. ChangeAppState is the central switch, and scene changes go through ExitScene,
 * SceneTransitionComplete, ChangeScene and back to ChangeAppState. iTween tweens on this
 * gameObject serve as timers whose oncomplete callbacks fire the next step. Per-frame calls, and a
 * paused-or-running one-second AppUpdate coroutine, are forwarded to whichever scene controller is
 * current, gated by the app and game states.
 */
using System;
using System.Collections;
using Edelweiss.Coroutine;
using PA.ParticleField.Samples;
using UnityEngine;

public sealed class AppController : MonoBehaviour {
    /// <summary>
    /// Cached by the instance getter on first access.
    /// </summary>
    private static AppController __instance;
    //****** BUILD SETTINGS *******
    [Space(30)]
    [Header("***** BUILD SETTINGS *****")]
    [Space(5)]
    public AppVersion appVersion;
    public float saveVersion;
    //****** TESTING *******
    [Space(30)]
    [Header("***** TESTING *****")]
    [Space(5)]
    public AppState localVersionStartState;
    public int startAtEventIndex = -1;
    [Space(10)]
    public bool SkipIntro;
    public bool skipTutorial;
    public bool skipOpeningChallenge;
    public TimelineEventType firstZoneEventType;
    public int firstZoneBlockGapMultiplier;
    [Space(10)]
    public bool forceResultsQuickly;
    //****** CONSOLE *******
    [Space(30)]
    [Header("***** CONSOLE *****")]
    [Space(5)]
    public bool consoleLogsActive = true;
    [Space(10)]
    public bool showEventLogs = true;
    public bool showConstructorLogs = true;
    public bool showMethodLogs = true;
    public bool showTraceLogs = true;

    /// <summary>
    /// Applied to Application.targetFrameRate in Awake.
    /// </summary>
    private const int TARGET_FRAMERATE = 60;
    /// <summary>
    /// Seconds each timer tween waits before a state change; it is also the extra delay between the
    /// particle size and speed tweens.
    /// </summary>
    private const float CHANGE_SCENE_DELAY_TIME = 0.1f;
    private AppState __previousAppState;
    private AppState __currentAppState;
    /// <summary>
    /// Kept in a field so delayed callbacks read the target state when they fire, not when they
    /// were scheduled.
    /// </summary>
    private AppState __nextAppState;
    /// <summary>
    /// Assigned only by the GAME and GLOBE cases of ChangeAppState; null until then, which the
    /// update loops check for.
    /// </summary>
    private SceneControllerBase __currentSceneController;
    private SceneControllerBase __gameController;
    private SceneControllerBase __globeController;
    private Camera __sceneCamera;
    private GameState __previousGameState;
    private GameState __currentGameState;
    private SafeCoroutine __scenesSetupCoroutine;
    private SafeCoroutine __appUpdateCoroutine;
    private PAParticleField __bgroundParticles;

	/// <summary>
	/// EventHandler.Init runs before AddObservers, so the event system exists before this object
	/// registers its observers.
	/// </summary>
	private void Awake() {
        Console.LogClass("AppController");
        Application.targetFrameRate = TARGET_FRAMERATE;
        AnimationHandler.SetGameobject(this.gameObject);
        IconHandler.Init();
        //Event handler
        EventHandler.Init();
        //Input regulator
        InputHandler.Init();
        //Data handling
		AppDataHandler.Init();
        //Settings handling
        SettingsHandler.Init();
        AddObservers();
	}

    /// <summary>
    /// The MoveTo tween carries no movement target here and is used only for its oncomplete, which
    /// starts scene loading CHANGE_SCENE_DELAY_TIME seconds later.
    /// </summary>
    private void Start() {
        Console.LogMethod("AppController Start");
        AppDataHandler.CheckPreviousSessionData();
		iTween.MoveTo(this.gameObject, iTween.Hash("time", CHANGE_SCENE_DELAY_TIME, "oncomplete",
        (System.Action<System.Object>)((newVal) => {
			ChangeAppState(AppState.LOADING_SCENES);
        })));
    }

    private void Update() {
        // Runs before the pause check, so input keeps being processed while paused; UI and scene
        // updates stop.
        InputHandler.OnUpdate();
        if (__currentGameState == GameState.PAUSED) { return; }
        UIController.instance.OnUpdate();
        if (!__currentSceneController) { return; }
        // Forwards only to the controller owning the current state, or to the outgoing one during
        // a transition. Going from GAME to CHANGING_SCENE, for example, leaves previous as GAME,
        // so GameController keeps updating until the new state is set.
        if (__currentAppState == __currentSceneController.appState || (__currentAppState == AppState.CHANGING_SCENE && __previousAppState == __currentSceneController.appState)) {
            __currentSceneController.OnUpdate();
        }
    }

    private void FixedUpdate() {
        if (__currentGameState == GameState.PAUSED) { return; }
        if (!__currentSceneController) { return; }
        // Same gating as Update.
        if (__currentAppState == __currentSceneController.appState || (__currentAppState == AppState.CHANGING_SCENE && __previousAppState == __currentSceneController.appState)) {
            __currentSceneController.OnFixedUpdate();
        }
    }

    private void LateUpdate() {
        if (__currentGameState == GameState.PAUSED) { return; }
        if (!__currentSceneController) { return; }
        // Same gating as Update.
        if (__currentAppState == __currentSceneController.appState || (__currentAppState == AppState.CHANGING_SCENE && __previousAppState == __currentSceneController.appState)) {
            __currentSceneController.OnLateUpdate();
        }
    }
	
	void OnApplicationFocus(bool hasFocus) {
		// Lifecycle logging is limited to device builds.
		if(!Application.isEditor) {
			Console.Log("SS TRACE : OnApplicationFocus\t:\t" + hasFocus);
		}
    }

    void OnApplicationPause(bool pauseStatus) {
		if(!Application.isEditor) {
			Console.Log("SS TRACE : OnApplicationPause\t:\t" + pauseStatus);
		}
    }

	void OnApplicationQuit()
	{
        Console.Log("SS TRACE : Application ending after\t:\t" + Time.time + " seconds");
        AnalyticsHandler.AppQuit("AppQuit");
    }

	/// <summary>
	/// Each exit path reports its own reason string to AnalyticsHandler.AppQuit.
	/// </summary>
	private void ApplicationWillTerminate() {
		Console.Log("SS TRACE : Application terminated after\t:\t" + Time.time + " seconds");
        AnalyticsHandler.AppQuit("AppTerminated");
    }

	private void ApplicationWillSuspend() {
		Console.Log("SS TRACE : Application suspended after\t:\t" + Time.time + " seconds");
        AnalyticsHandler.AppQuit("AppSuspended");
    }

    //GETTERS/SETTERS
    public static AppController instance {
        get {
            // Finds the component in the scene on first use; this returns null if none exists.
            if (__instance == null) {
                __instance = (AppController)FindObjectOfType(typeof(AppController));
            }
            return __instance;
        }
    }

    public AppState previousAppState {
        get {
            return __previousAppState;
        }
    }

    public AppState currentAppState {
        get {
            return __currentAppState;
        }
    }

    public AppState nextAppState {
        // Write-only; lets other code choose the state that ChangeScene switches to once its delay
        // ends.
        set {
            __nextAppState = value;
        }
    }

    public Camera sceneCamera {
        get {
            return __sceneCamera;
        }
    }

    public GameState previousGameState {
        get {
            return __previousGameState;
        }
    }

    public GameState currentGameState {
        get {
            return __currentGameState;
        }
    }

    //EVENT HANDLING
    private void AddObservers() {
        // Handlers are registered by name; EnterScene is posted by ChangeAppState for GAME and
        // GLOBE.
        EventHandler.AddObserver(this, "EnterScene");
        EventHandler.AddObserver(this, "ExitScene");
        EventHandler.AddObserver(this, "TutorialComplete");
    }

    /// <summary>
    /// Needs __currentSceneController set, which ChangeAppState does before posting. Interaction is
    /// re-enabled here because ChangeAppState turned it off.
    /// </summary>
    private void EnterScene() {
        Console.LogMethod("AppController EnterScene");
        __sceneCamera = __currentSceneController.sceneCamera;
        UpdateGameState(GameState.STARTING);
        InputHandler.SetAllowAppInteraction(true);
    }

    /// <summary>
    /// Marks the game COMPLETE and pauses AppUpdate, then switches state after the delay. The
    /// callback reads __nextAppState when it fires, so a later write to nextAppState changes the
    /// destination.
    /// </summary>
    private void ExitScene(AppState nextScene) {
        Console.LogMethod("AppController ExitScene", __currentGameState);
        DisableSceneInteraction();
        UpdateGameState(GameState.COMPLETE);
        __appUpdateCoroutine.Pause();
        __nextAppState = nextScene;
        iTween.RotateBy(this.gameObject, iTween.Hash("time", CHANGE_SCENE_DELAY_TIME, "oncomplete",
        (System.Action<System.Object>)((newVal) => {
            ChangeAppState(__nextAppState);
        })));
    }

    private void TutorialComplete() {
        AppDataHandler.SetTutorialViewed(true);
        // Resets the change counter once the tutorial ends, then moves the game to ACTIVE.
        AppDataHandler.totalValueChanges = 0;
        UpdateGameState(GameState.ACTIVE);
    }

    //SCENE HANDLING
    public void ScenesLoaded() {
        Console.LogMethod("AppController ScenesLoaded");
        GameObject gameScene = SceneLoader.GetScene(AppState.GAME);
        __gameController = gameScene.AddComponent<GameController>();
        GameObject globeScene = SceneLoader.GetScene(AppState.GLOBE);
        __globeController = globeScene.AddComponent<GlobeController>();
        __scenesSetupCoroutine = this.StartSafeCoroutine(ScenesSetUpChecker());
    }

    public void ChangeAppState(AppState command) {
        Debug.Log("SS\t\t:\tAppController ChangeAppState     :     " + command);
        // Input and UI hit flags are cleared before every transition; EnterScene or the scene
        // start re-enables them.
        InputHandler.SetAllowAppInteraction(false);
        InputHandler.SetUIHit(false);
        // Recorded before the switch, so a command with no case still overwrites previous. From
        // HOME with an unhandled command, previous becomes HOME and current stays HOME.
        __previousAppState = __currentAppState;
        switch (command) {
            case AppState.LOADING_SCENES:
                __currentAppState = command;
                AnalyticsHandler.AppLoad();
                var scenes = new AppState[] { AppState.GAME, AppState.GLOBE };
                SceneLoader.instance.LoadScenes(scenes);
                break;
            case AppState.CHANGING_SCENE:
                __currentAppState = command;
                break;
            case AppState.INITIAL_SYNC:
                __currentAppState = command;
                SceneLoader.ActivateScene(AppState.GAME);
                break;
            case AppState.HOME:
                __currentAppState = command;
                // Zeroing the size makes ScaleBgroundParticles, which reads particleSize.x as its
                // start, grow from 0 to 10 over 1 s.
                __bgroundParticles.particleSize = (Vector2.one * 0f);
                UpdateBgroundParticles();
                UIController.instance.SceneTransition(true, false);
                UIController.instance.ShowHome(false, true);
                SceneLoader.ActivateScene(AppState.GAME);
                break;
            case AppState.SELECTION_MENU:
                __currentAppState = command;
                UpdateBgroundParticles();
                break;
            case AppState.INTRO_TITLE:
                __currentAppState = command;
                UpdateBgroundParticles();
                break;
            case AppState.INTRO_TOOLS:
                __currentAppState = command;
                UpdateBgroundParticles();
                break;
            case AppState.GAME:
                __currentAppState = command;
                UpdateBgroundParticles();
                SceneLoader.ActivateScene(command);
                // The controller must be assigned before posting EnterScene, because that handler
                // reads its sceneCamera.
                __currentSceneController = __gameController;
                EventHandler.PostNotification("EnterScene");
                break;
            case AppState.GLOBE:
                __currentAppState = command;
                // Unlike GAME, GLOBE leaves the background particles unchanged.
                SceneLoader.ActivateScene(command);
                __currentSceneController = __globeController;
                EventHandler.PostNotification("EnterScene");
                break;
            case AppState.RESULTS:
                __currentAppState = command;
                break;
        }
    }

    public void SceneTransitionComplete() {
        Console.LogMethod("SceneTransitionComplete\t:\t" + __currentAppState);
        // During a transition it waits the delay and then swaps scenes; in GAME or GLOBE it starts
        // the scene; in any other state it does nothing.
        if (__currentAppState == AppState.CHANGING_SCENE) {
            iTween.MoveTo(this.gameObject, iTween.Hash("time", CHANGE_SCENE_DELAY_TIME, "oncomplete",
            (System.Action<System.Object>)((newVal) => {
                ChangeScene();
            })));
        }else if (__currentAppState == AppState.GAME || __currentAppState == AppState.GLOBE) {
            StartScene();
        }
    }

    public void StartScene() {
        Console.LogMethod("AppController StartScene", __currentAppState);
        // Requires ScenesSetup to have run, since that creates __appUpdateCoroutine. Resuming
        // tweens on the current scene reverses the pause ChangeScene applied to the outgoing one.
        __appUpdateCoroutine.Resume();
        if (SceneLoader.currentScene) {
            iTween.Resume(SceneLoader.currentScene, true);
        }
        if (__currentAppState == AppState.GAME) {
            //Tutorial
            if (!AppDataHandler.tutorialViewed && Application.isEditor && skipTutorial) {   //FORCE TUT COMP
                AppDataHandler.SetTutorialViewed(true, false);
            }
            if (!AppDataHandler.tutorialViewed) {
                StartTutorial();
            } else {
                StartPlaying();
            }
        } else if (__currentAppState == AppState.GLOBE) {
            StartPlaying();
        }
        EventHandler.PostNotification("StartScene");
    }

    public void TogglePause() {
        Console.LogMethod("AppController TogglePause", __currentGameState);
        bool pause = false;
        // Any state other than PAUSED pauses; unpausing restores __previousGameState. ACTIVE then
        // toggle gives PAUSED with previous ACTIVE; toggling again gives ACTIVE with previous
        // PAUSED.
        if (__currentGameState != GameState.PAUSED) {
            pause = true;
        }
        if (pause) {
            UpdateGameState(GameState.PAUSED);
            DisableSceneInteraction();
            iTween.Pause();
            EventHandler.PostNotification("Pause");
        } else {
            UpdateGameState(__previousGameState);
            EnableSceneInteraction();
            iTween.Resume();
            EventHandler.PostNotification("Resume");
        }
    }

    //CO-ROUTINES
    private IEnumerator ScenesSetUpChecker() {
        // The body runs at most once: it waits one fixed step, stops its own coroutine and runs
        // ScenesSetup. If either controller object is inactive at the first check, ScenesSetup is
        // not called from here.
        while (__gameController.gameObject.activeSelf && __globeController.gameObject.activeSelf) {
            yield return new WaitForFixedUpdate();
            __scenesSetupCoroutine.Stop();
            ScenesSetup();
        }
    }

    /// <summary>
    /// Ticks once per second but forwards OnAppUpdate only in TUTORIAL or ACTIVE. It is created
    /// paused in ScenesSetup, paused by ExitScene and resumed by StartScene.
    /// </summary>
    private IEnumerator AppUpdate() {
        while (true) {
            yield return new WaitForSeconds(1f);
            if (__currentGameState == GameState.TUTORIAL || __currentGameState == GameState.ACTIVE) {
                __currentSceneController.OnAppUpdate();
            }
        }
    }

    //OTHERS
    private void UpdateBgroundParticles() {
        // HOME only scales, INTRO_TOOLS only moves; SELECTION_MENU, INTRO_TITLE and GAME do both.
        if (__currentAppState == AppState.HOME || __currentAppState == AppState.SELECTION_MENU || __currentAppState == AppState.INTRO_TITLE || __currentAppState == AppState.GAME) {
            ScaleBgroundParticles();
        }
        if (__currentAppState == AppState.SELECTION_MENU || __currentAppState == AppState.INTRO_TITLE || __currentAppState == AppState.INTRO_TOOLS || __currentAppState == AppState.GAME) {
            MoveBgroundParticles();
        }
    }

    /// <summary>
    /// Defaults tween size to 10 and speed to 2.5 over 2 s after 0.5 s. In GAME, size goes to 4
    /// over 5 s starting at 0.5 s and speed goes to 1 starting at 0.6 s. HOME uses 1 s with no
    /// delay.
    /// </summary>
    private void ScaleBgroundParticles() {
        var from = __bgroundParticles.particleSize.x;
        var to = 10f;
        var fromSpeed = __bgroundParticles.speed;
        var toSpeed = 2.5f;
        var time = 2f;
        var delay = 0.5f;
        if (__currentAppState == AppState.HOME) {
            time = 1f;
            delay = 0f;
            toSpeed = 1f;
        } else if (__currentAppState == AppState.GAME) {
            to = 4f;
            time = 5f;
            delay = 0.5f;
            toSpeed = 1f;
        }
        iTween.ValueTo(__bgroundParticles.gameObject, iTween.Hash("from", from,
        "to", to, "time", time, "delay", delay, "easeType", iTween.EaseType.easeInQuad,
        "onupdate", (System.Action<System.Object>)((newVal) => {
            __bgroundParticles.particleSize = Vector2.one * (float)newVal;
        }), "oncomplete", (System.Action<System.Object>)((newVal) => {
        })));
        // HOME tweens only the size, so particle speed keeps its current value.
        if (__currentAppState != AppState.HOME) {
            iTween.ValueTo(__bgroundParticles.gameObject, iTween.Hash("from", fromSpeed,
            "to", toSpeed, "time", time, "delay", delay + CHANGE_SCENE_DELAY_TIME, "easeType", iTween.EaseType.easeInQuad,
            "onupdate", (System.Action<System.Object>)((newVal) => {
                __bgroundParticles.speed = (float)newVal;
            }), "oncomplete", (System.Action<System.Object>)((newVal) => {
            })));
        }
    }

    /// <summary>
    /// Pushes the x force from -4 to -54, then starts a second tween exactly time seconds later
    /// that brings it back. That is 1.8 s each way (3.6 s total), or 2.5 s each way in GAME.
    /// </summary>
    private void MoveBgroundParticles() {
        var from = -4f;
        var to = -54f;
        var time = 1.8f;
        var delay = 0f;
        if (__currentAppState == AppState.GAME) {
            time = 2.5f;
        }
        iTween.ValueTo(__bgroundParticles.gameObject, iTween.Hash("from", from,
        "to", to, "time", time, "delay", delay, "easeType", iTween.EaseType.easeOutQuad,
        "onupdate", (System.Action<System.Object>)((newVal) => {
            __bgroundParticles.force = new Vector3((float)newVal, 0, 0);
        }), "oncomplete", (System.Action<System.Object>)((newVal) => {
        })));
        iTween.ValueTo(__bgroundParticles.gameObject, iTween.Hash("from", to,
        "to", from, "time", time, "delay", delay + (time * 1f), "easeType", iTween.EaseType.easeOutQuad,
        "onupdate", (System.Action<System.Object>)((newVal) => {
            __bgroundParticles.force = new Vector3((float)newVal, 0, 0);
        }), "oncomplete", (System.Action<System.Object>)((newVal) => {
        })));
    }

    private void ScenesSetup() {
        Console.LogMethod("AppController ScenesSetup / AppStart");
        AnalyticsHandler.AppStart();
        __appUpdateCoroutine = this.StartSafeCoroutine(AppUpdate());
        __appUpdateCoroutine.Pause();
        // Finds the particle field by a fixed child path under the GAME scene root; the chain
        // throws if that child is missing.
        __bgroundParticles = SceneLoader.GetScene(AppState.GAME).transform.Find("Objects/BgroundParticles").gameObject.GetComponent<PAParticleField>();
        __nextAppState = AppState.INITIAL_SYNC;
        // Only LOCAL builds may override the INITIAL_SYNC start, and never with NOT_SET or either
        // transitional state.
        if (appVersion == AppVersion.LOCAL && localVersionStartState != AppState.NOT_SET && localVersionStartState != AppState.LOADING_SCENES && localVersionStartState != AppState.CHANGING_SCENE) {
            __nextAppState = localVersionStartState;
        }
        ChangeAppState(__nextAppState);
    }

    private void ChangeScene() {
        Console.LogMethod("AppController ChangeScene", __nextAppState);
        if (SceneLoader.currentScene) {
            // The outgoing scene is hidden right away, while the state change waits for the timer
            // tween.
            SceneLoader.currentScene.SetActive(false);
        }
        iTween.RotateBy(this.gameObject, iTween.Hash("time", CHANGE_SCENE_DELAY_TIME, "oncomplete",
        (System.Action<System.Object>)((newVal) => {
            ChangeAppState(__nextAppState);
        })));
        if (SceneLoader.previousScene) {
            // This runs immediately after the tween is scheduled, not when it completes.
            iTween.Pause(SceneLoader.previousScene, true);
        }
    }

    private void UpdateGameState(GameState newgameState) {
        // Shifting current into previous is what lets TogglePause restore the pre-pause state.
        __previousGameState = __currentGameState;
        __currentGameState = newgameState;
    }

    private void StartTutorial() {
        UpdateGameState(GameState.TUTORIAL);
        EnableSceneInteraction();
    }

    private void StartPlaying() {
        UpdateGameState(GameState.ACTIVE);
        // The game becomes ACTIVE at once, but interaction is enabled only after a 0.5 s timer
        // tween.
        iTween.RotateBy(this.gameObject, iTween.Hash("time", 0.5f, "oncomplete",
        (System.Action<System.Object>)((newVal) => {
            EnableSceneInteraction();
        })));
    }

    private void EnableSceneInteraction() {
        // Requires a current scene controller; DisableSceneInteraction has the same requirement.
        __currentSceneController.EnableSceneInteraction();
    }

    private void DisableSceneInteraction() {
        __currentSceneController.DisableSceneInteraction();
    }
}
