using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tutorial of a new save's first round, from the start.
public class TutorialTests
{
    private static readonly string[] Zones =
        { "SupplyDemandOverlayBlock1", "SupplyDemandOverlayBlock2", "PriceForecastingOverlayBlock", "FlowOverlayBlock", "MacroOverlayBlock" };

    // The tips that wait for an action rather than a tap on the tip: open, close, the trade value.
    private static readonly Dictionary<int, string> Actions = new Dictionary<int, string>
    {
        { 2, "Position/Panel/button (rise)" }, { 5, "Position/Panel/button (rise)" }, { 7, "Position/Panel/details/amount/text-position-2" }
    };

    private static string Hud(string name)
    {
        return Program.Find("Canvas-Screen/HUD/" + name).GetComponent<Text>().text;
    }

    // True when the days stand still over a few seconds.
    private static bool Stopped()
    {
        string days = Hud("days");
        // Each check costs three seconds, so every tip spends part of the 300 s budget.
        Program.Wait(3f);
        return Hud("days") == days;
    }

    // Plays the market as a new user until the last tip: each tip must stop the timeline, and is answered
    // by its tap, its action, or (the insight tip) a tap on the zone in view. Returns the tips' numbers.
    private static List<int> WalkTutorial()
    {
        List<int> tips = new List<int>();
        GameScene.ToMarketOpen();
        GameScene.WaitFor(() =>
        {
            // The objective button is dismissed whenever it appears, ahead of any tip.
            if (Program.Find("Canvas-Screen/Objective/UIButton").activeInHierarchy)
            {
                GameScene.Click("Objective/UIButton");
            }
            // The pattern takes a single digit, so "3 / 8" yields 3; while no tip shows, the wait
            // keeps polling.
            Match count = Regex.Match(GameScene.Show("ToolTips"), "count: \"(\\d) / 8\"");
            if (!count.Success)
            {
                return false;
            }
            int tip = int.Parse(count.Groups[1].Value);
            // A tip that leaves the days running is stored as its negative, so one tip that fails
            // to pause breaks the 1..8 comparison, as does a skipped or repeated tip.
            tips.Add(Stopped() ? tip : -tip);
            if (tip == 8)
            {
                // The insight tip is answered by tapping the zone whose x is above zero, the one
                // in view.
                Program.Click(Array.Find(Zones, zone => Program.Find(zone).transform.position.x > 0f));
                return true;
            }
            GameScene.Click(Actions.ContainsKey(tip) ? Actions[tip] : "ToolTips/button");
            return false;
        }, 300f);
        return tips;
    }

    [Fact]
    public void TutorialStopsAtEachTipUntilCompleteWhichPersistsAndHomeReplaysIt()
    {
        GameScene.Start();
        CanvasGroup tutorialButton = Program.Find("Canvas-Screen/Home/tutorialButton").GetComponent<CanvasGroup>();
        // On a fresh save the home tutorial button is dimmed and cannot be pressed.
        Assert.False(tutorialButton.interactable);
        Assert.True(tutorialButton.alpha < 1f);

        Assert.Equal(new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 }, WalkTutorial());
        // "$1,234,567" parses as 1234567, which must exceed the starting cash.
        Assert.True(long.Parse(Hud("cash").Trim('$').Replace(",", "")) > Config.START_CASH);
        Assert.True(AppDataHandler.tutorialViewed);

        // A non-fresh start keeps the saved flag, which unlocks the button.
        GameScene.Start(freshSave: false);
        Assert.True(AppDataHandler.tutorialViewed);
        tutorialButton = Program.Find("Canvas-Screen/Home/tutorialButton").GetComponent<CanvasGroup>();
        Assert.True(tutorialButton.interactable);
        Assert.Equal(1f, tutorialButton.alpha);
        GameScene.Click("Home/tutorialButton", 2f);
        GameScene.Click("Selection/oilButton", 2f);
        GameScene.Click("Intro/skipButton", 10f);
        GameScene.Click("Objective/UIButton", 2f);
        Assert.True(GameScene.WaitFor(() => GameScene.Show("ToolTips").Contains("count: \"1 / 8\""), 30f));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ValueTipPausesTheGameUntilItsTap()
    {
        AppController app = GameScene.Start();
        WalkTutorial();
        Program.Wait(2f);
        foreach (string overlay in new[] { "Stat", "Flow/UIButton", "Macro/UIButton" })
        {
            if (Program.Find("Canvas-Screen/" + overlay).activeInHierarchy)
            {
                GameScene.Click(overlay);
            }
        }

        Assert.True(GameScene.WaitFor(() => app.currentGameState == GameState.PAUSED, 200f));
        Assert.True(Stopped());
        Assert.True(GameScene.WaitFor(() => Program.Find("Canvas-Screen/ToolTips/button").activeInHierarchy, 5f));
        GameScene.Click("ToolTips/button");
        Assert.Equal(GameState.ACTIVE, app.currentGameState);
        Assert.False(Stopped());
        Assert.Empty(EngineLoop.errors);
    }
}
