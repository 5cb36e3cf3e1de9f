/*
 * Runs the flow from the home screen, through commodity selection or challenge-code entry, into a
 * short intro (title, then tools) that ends by posting "MarketOpen". Start registers the object
 * for named notifications that match its handler method names. SetDependencies and SetViews must
 * be called before any handler runs, because the handlers use those references directly.
 * _screenPhase goes from 1 to 2 to 3 through NextScreen. A FixedUpdate countdown drives
 * NextScreen, and the IntroShown and ToolsShown notifications arm that countdown. Skipping the
 * intro sets _introSkipped, which stops the sequence from advancing until Reset.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class IntroManager : MonoBehaviour 
{
	private GameController			_gameController;
	private GameDataManager			_gameDataManager;
	private GraphManager			_graphManager;

	private HomeUI					_homeUI;
	private CodeUI					_codeUI;
	private SelectionUI				_selectionUI;
	private IntroUI					_introUI;
	private ToolsUI					_toolsUI;

	/// <summary>
	/// Number of physics steps left before the next automatic screen change. A value of -1 means no
	/// countdown is running.
	/// </summary>
	private int						_autoPlayCounter = -1;

	private int						_screenPhase = 1; // the phase the player is in

	/// <summary>
	/// Set while a challenge-code check is waiting for a reply. Either server callback clears it.
	/// </summary>
	private bool					_activeCodeCheck = false;

	/// <summary>
	/// Once true, NextScreen and both "Shown" handlers do nothing until Reset clears it.
	/// </summary>
	private bool					_introSkipped = false;

	private bool                    _redDotClicked = false;

	void Start()
	{
		EventHandler.AddObserver(this, "StartGamePress");
		
		EventHandler.AddObserver(this, "ResetCodePress");
		EventHandler.AddObserver(this, "CodeButtonPress");
		EventHandler.AddObserver(this, "CodeFormSubmit");

		EventHandler.AddObserver(this, "IntroInsightPress");

		EventHandler.AddObserver(this, "SkipIntro");

		EventHandler.AddObserver(this, "IntroShown");
		EventHandler.AddObserver(this, "ToolsShown");

		EventHandler.AddObserver(this, "CodeServerCheckComplete");
		EventHandler.AddObserver(this, "CodeServerCheckProblem");
	}

	public void SetDependencies(GameController gameController, GameDataManager gameDataManager, GraphManager graphManager)
	{
		_gameController = gameController;
		_gameDataManager = gameDataManager;
		_graphManager = graphManager;
	}

	public void SetViews(HomeUI homeUI, CodeUI codeUI, SelectionUI selectionUI, IntroUI introUI, ToolsUI toolsUI)
	{
		_homeUI = homeUI;
		_codeUI = codeUI;
		_selectionUI = selectionUI;
		_introUI = introUI;
		_toolsUI = toolsUI;
	}

	public void OnGameUpdate()
	{
	}


	private void FixedUpdate()
	{
		// The counter drops once per physics step, and NextScreen runs on the step where it
		// reaches 0. For example, an armed value of 200 fires on the 200th step. ShowTools and
		// ShowMarketOpen put the counter back to -1. If neither runs, the next step takes it from
		// 0 to -1, so each arming fires once.
		if(_autoPlayCounter > -1)
		{
			_autoPlayCounter -= 1;

			if(_autoPlayCounter == 0)
				NextScreen();
		}
	}

	public void OnMoveUpdate(float moveRate)
	{
	}
	
	//This clears the game
	public void Reset()
	{
		_screenPhase 		= 1;
		_autoPlayCounter 	= -1;

		_activeCodeCheck 	= false;

		_introSkipped = false;
		_redDotClicked = false;
	}

	void CommoditySelectionPress()
	{
		EventHandler.PostNotification("SelectCommodity", CommodityType.LNG, true);
	}

    /// <summary>
    /// With no commodity chosen yet, the player goes to the selection menu. Otherwise the game goes
    /// straight into the intro.
    /// </summary>
    void StartGamePress()
    {
        if (GameController.instance.activeCommodity == null)
        {
            ShowCommoditySelectionMenu();
        }
        else
        {
            ShowIntro();
        }

    }
	
	/// <summary>
	/// Clearing the active commodity here means the next StartGamePress shows the selection menu
	/// again.
	/// </summary>
	void ResetCodePress()
	{
		_gameDataManager.ClearChallengeData();
		_homeUI.ResetCode();
		GameController.instance.activeCommodity = null;
	}

	void CodeButtonPress()
	{
		_codeUI.Show();
		AudioController.instance.PlayAudio(UIAudio.UI_CONTINUE_BUTTON);
	}

	/// <summary>
	/// Repeated submits are ignored while a check is pending. The result comes back later as
	/// CodeServerCheckComplete or CodeServerCheckProblem.
	/// </summary>
	void CodeFormSubmit(string code)
	{
		if(_activeCodeCheck)
			return;

		_activeCodeCheck = true;

		_codeUI.ShowChecking();

		_gameDataManager.CheckChallengeCode(code);

		AudioController.instance.PlayAudio(UIAudio.UI_CONTINUE_BUTTON);
	}

	/// <summary>
	/// A CLOSED status keeps the player on the code screen with a warning. Any other status enters
	/// the intro through the code-screen path and records the game start.
	/// </summary>
	void CodeServerCheckComplete(ChallengeServerData data)
	{
		_activeCodeCheck = false;

		if(data.status == ChallengeCodeStatus.CLOSED)
		{
			AudioController.instance.PlayAudio(SoundAudio.CHALLENGE_LOSS);
			_codeUI.ShowWarning();
		}
		else
		{
			ShowIntro(true);
			AudioController.instance.PlayAudio(SoundAudio.CHALLENGE_CODE_RETURNED);

			AnalyticsHandler.GameStart(_gameDataManager.challengeCodeMode);
		}
	}

	void CodeServerCheckProblem()
	{
		_activeCodeCheck = false;

		_codeUI.ShowOfflineWarning();
	}

	void IntroInsightPress(MacroBulletStatType type)
	{
	}

	/// <summary>
	/// The tools hide is skipped in ShowMarketOpen because it is already done here, so the market
	/// opens with no delay.
	/// </summary>
	void SkipIntro()
	{
		AppDataHandler.introSkipped = true;

		_introSkipped = true;
		_introUI.HideForSkipIntro();
		_toolsUI.HideForSkipIntro();

		ShowMarketOpen(true);

		AudioController.instance.PlayAudio(UIAudio.UI_CONTINUE_BUTTON);
	}



	/// <summary>
	/// Phase 2 shows the tools screen and phase 3 opens the market. Any later phase changes
	/// nothing.
	/// </summary>
	private void NextScreen()
	{
		if(_introSkipped)
			return;

		_screenPhase += 1;
		switch(_screenPhase)
		{
			case 2:
			ShowTools();
			break;
			
			case 3:
			ShowMarketOpen();
			break;
		}
	}

	///
	/// NAVIGATION UPDATES
	/// 

	
	private void ShowCommoditySelectionMenu()
	{
		// Same timing as ShowIntro without the code screen: home hides at 0, the graph light
		// shrinks at 0.2 and the selection menu shows at 1.5.
		float delay = 0f;
		_homeUI.Hide(false, delay);
		_graphManager.IntroPhase1(delay + .2f);

		AppController.instance.ChangeAppState(AppState.SELECTION_MENU);
		_selectionUI.Show(false, delay+1.5f);
	}

	/// <summary>
	/// An app-wide skip setting jumps straight to market open. Coming from the code screen shifts
	/// every step by 1, so home hides at 1.0, the light shrinks at 1.2 and the intro UI shows at
	/// 2.5, instead of 0, 0.2 and 1.5.
	/// </summary>
	private void ShowIntro(bool fromCodeScreen = false)
	{
        if (AppController.instance.SkipIntro == true)
        {
            ShowMarketOpen();
            _homeUI.Hide(false, 0 );
            return;
        }

		AppDataHandler.introSkipped = false;

		AppController.instance.ChangeAppState(AppState.INTRO_TITLE);

		float delay = 0f;

		// backtrack for if they are coming from the code screen
		if(fromCodeScreen)
		{
			_codeUI.ShowSucess();
			_codeUI.Hide(false, .5f);
			delay += 1f;
		}

		_homeUI.Hide(false, delay);
		_graphManager.IntroPhase1(delay + .2f);

		_introUI.Show(false, delay+1.5f);
	}

	private void ShowTools()
	{
        Debug.Log("ShowTools\t:\t");
		AppController.instance.ChangeAppState(AppState.INTRO_TOOLS);

		// This stops the countdown until the ToolsShown notification arms it again.
		_autoPlayCounter = -1;

		_introUI.Hide();

		float delay = 1f;
		_graphManager.IntroPhase2(delay);

		_toolsUI.Show(false, delay+.5f);
	}

	//after the intro
	private void ShowMarketOpen(bool skipToolsHide = false)
	{
		// When the tools panel is hidden here, the market opens 1 unit later so the hide can play
		// out first. The skip path passes 0.
		_autoPlayCounter = -1;

		float delay = 0;
		if(!skipToolsHide)
		{
			_toolsUI.Hide();
			delay = 1f;
		}

		_introUI.DisableSkip();

		EventHandler.PostNotification("MarketOpen", delay, true);
	}


	void IntroShown()
	{
		if(_introSkipped == true)
			return;

		SetAutoPlayDelay();
	}

	void ToolsShown()
	{
		if(_introSkipped == true)
			return;

		SetAutoPlayDelay();
	}

	/// <summary>
	/// NextScreen raises the phase before ShowTools runs, so ToolsShown sees phase 2 and waits 500
	/// steps. The title screen waits 200.
	/// </summary>
	private void SetAutoPlayDelay()
	{
		_autoPlayCounter = 200;

        if (_screenPhase == 2)
		    _autoPlayCounter = 500;
    }
}
