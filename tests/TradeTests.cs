/*
 * Plays the game scene offline as a new user through trading, leverage, the objective popups and
 * the market close. Each test fixes the round's prices with a seed and checks on-screen texts,
 * cash and days. Each test also checks that the engine logged no errors.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Trading, leverage, objective popups and closing, from the start as a new
// user plays them, offline. A seed makes a round's prices repeat.
public class TradeTests
{
    /// <summary>
    /// A single button per direction both opens and closes that direction's trade; its label shows
    /// which of the two a tap will do.
    /// </summary>
    private const string Rise = "Position/Panel/button (rise)";
    private const string Fall = "Position/Panel/button (fall)";

    private static string Text(string path)
    {
        return Program.Find("Canvas-Screen/" + path).GetComponent<Text>().text;
    }

    private static int Cash()
    {
        // Reads HUD cash in US currency format, so "$1,000,000" parses to 1000000.
        return int.Parse(Text("HUD/cash"), NumberStyles.Currency, CultureInfo.GetCultureInfo("en-US"));
    }

    private static int Days()
    {
        // The days text ends in "d", so "27d" gives 27.
        return int.Parse(Text("HUD/days").TrimEnd('d'));
    }

    // Runs the frames in short steps until the condition holds, at most the given simulated seconds.
    private static bool Within(float seconds, Func<bool> condition)
    {
        // The condition is tested before each 0.1-second step, so a condition that already holds
        // costs no frames; 3 seconds allows about thirty steps.
        for (float t = 0f; t < seconds && !condition(); t += 0.1f)
        {
            Program.Wait(0.1f);
        }
        // Checked once more so a condition met on the last step still counts.
        return condition();
    }

    private static AppController OpenMarket(int seed, Action<AppController> inspector = null)
    {
        // skipTutorial is set before the inspector runs, so a test's inspector adds its own
        // settings to a round that has no tutorial.
        AppController app = GameScene.Start(controller => { controller.skipTutorial = true; inspector?.Invoke(controller); }, seed: seed);
        GameScene.ToMarketOpen();
        // Dismisses the welcome popup so that trading can start.
        GameScene.Click("Objective/UIButton", 3f);
        return app;
    }

    // One round's first trade on the chosen amount: the change of cash it makes.
    private static int TradeOn(string amount)
    {
        // Each call starts a new round with seed 5, so all three amounts meet the same prices and
        // only the stake differs.
        OpenMarket(5);
        GameScene.Click("Position/Panel/details/amount/" + amount, 0f);
        // The first tap opens a fall trade, six seconds pass, and the second tap closes it.
        GameScene.Click(Fall, 6f);
        GameScene.Click(Fall, 0f);
        return Cash() - Config.START_CASH;
    }

    [Fact]
    public void RiseOpensAtTheCurrentPriceTheOtherDirectionWaitsAndTappingAgainClosesIntoTheCash()
    {
        OpenMarket(23);

        GameScene.Click(Rise, 0f);
        Assert.Equal("CLOSE TRADE", Text(Rise + "/label"));
        // A trade that has just opened at the current price shows no profit yet.
        Assert.Equal("$0", Text("Position/Panel/details/profit/text-profit"));
        // Tapping the other direction while the rise trade is open leaves it unopened.
        GameScene.Click(Fall, 10f);
        Assert.Equal("OPEN TRADE", Text(Fall + "/label"));
        Assert.Equal("CLOSE TRADE", Text(Rise + "/label"));

        GameScene.Click(Rise, 0f);
        int change = Cash() - Config.START_CASH;
        Assert.Equal("OPEN TRADE", Text(Rise + "/label"));
        Assert.NotEqual(0, change);
        // Formats like the HUD, so 12345 becomes "12,345"; the trailing quote anchors the match to
        // the end of the shown value.
        Assert.True(Within(3f, () => GameScene.Show("HUD").Contains("$" + Math.Abs(change).ToString("#,#") + "\"")));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void TradeAmountsStakeThreeFiveAndTenHundredThousand()
    {
        float small = TradeOn("text-position-1");
        float middle = TradeOn("text-position-2");
        float large = TradeOn("text-position-3");

        Assert.NotEqual(0f, small);
        // Ratios are compared to two decimals: a stake of 300,000 against 500,000 gives 5/3.
        Assert.Equal(5f / 3f, middle / small, 2);
        Assert.Equal(10f / 3f, large / small, 2);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void MacroLeverageToggleSetsTimesThreeOnThePositionAndTheHudShowsIt()
    {
        // The inspector configures the first zone as a macro event, so the macro overlay appears
        // early.
        OpenMarket(3, controller =>
        {
            controller.skipOpeningChallenge = true;
            controller.firstZoneEventType = TimelineEventType.MACRO;
            controller.firstZoneBlockGapMultiplier = 1;
        });
        Assert.True(GameScene.WaitFor(() => GameScene.Show("TimelineIcons").Contains("macro"), 60f));
        Program.Click("MacroOverlayBlock");
        Program.Wait(4f);

        // The path keeps the scene's own spelling.
        GameScene.Click("Macro/LeverageUI/ToogleUI");
        Assert.Equal("x3 leverage during insight zone", Text("Position/Panel/details/amount/text-leverage"));
        GameScene.Click("Macro/UIButton", 2f);
        GameScene.Click(Rise, 0f);

        Assert.True(Within(60f, () => GameScene.Show("HUD").Contains("3X LEVERAGE APPLIED")));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void WelcomeAtMarketOpenAndThe30DayResultComparesCashWithTheStartAndContinueResumes()
    {
        // Started without OpenMarket so that the welcome popup can be checked before it is
        // dismissed.
        AppController app = GameScene.Start(inspector => inspector.skipTutorial = true, seed: 5);
        GameScene.ToMarketOpen();
        Assert.Equal("Welcome Trader.", Text("Objective/Title"));
        Assert.Equal("$1m", Text("Objective/Stat1"));
        GameScene.Click("Objective/UIButton", 3f);
        GameScene.Click(Fall, 6f);
        GameScene.Click(Fall, 0f);
        int profit = Cash() - Config.START_CASH;

        // The objective button shows again when the 30-day result appears.
        Assert.True(GameScene.WaitFor(() => Program.Find("Canvas-Screen/Objective/UIButton").activeInHierarchy, 60f));
        Program.Wait(2f);
        Assert.Equal(profit < 0 ? "LOSSES INCURRED" : "PROFIT MADE", Text("Objective/Label2"));
        Assert.Equal(profit < 0 ? "You made a loss." : "You made a profit. Well done.", Text("Objective/Title"));
        int days = Days();
        Program.Wait(2f);
        // Days that stay unchanged for two seconds show that the result popup holds the timeline.
        Assert.Equal(days, Days());

        GameScene.Click("Objective/UIButton", 3f);
        // Days count down, so a lower number shows that play has resumed.
        Assert.True(Days() < days);
        Assert.Equal(AppState.GAME, app.currentAppState);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ClosingCountdownShowsInTheLastDaysAndEndsClosed()
    {
        AppController app = OpenMarket(1);

        Assert.True(GameScene.WaitFor(() =>
        {
            // Any objective popup that appears on the way is dismissed so that the timeline keeps
            // running toward the close.
            if (Program.Find("Canvas-Screen/Objective/UIButton").activeInHierarchy)
            {
                GameScene.Click("Objective/UIButton");
            }
            return Program.Find("Canvas-Screen/Countdown").activeInHierarchy;
        }, 1200f));
        Assert.Equal("Market closing in", Text("Countdown/title"));
        Assert.True(int.Parse(Text("Countdown/countdown")) <= Config.CLOSE_COUNTDOWN_DAYS);
        Assert.True(Days() <= Config.CLOSE_COUNTDOWN_DAYS);

        Assert.True(GameScene.WaitFor(() => app.currentAppState == AppState.RESULTS, 60f));
        Assert.Equal("CLOSED", Text("Countdown/countdown"));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void AMessageShownOverAnotherStaysItsOwnTimeAndThePowerTradeFlashStartsUpright()
    {
        OpenMarket(1);
        HUDUI hud = Program.Find("Canvas-Screen/HUD").GetComponent<HUDUI>();

        hud.ShowLeverageFeedback(3f);
        Program.Wait(1f);
        // Shown one second into the three-second leverage message, then checked 1.2 seconds later,
        // after the first message's time has run out.
        hud.ShowLastDaysFeedback(5);
        Program.Wait(1.2f);
        Assert.True(Program.Find("Canvas-Screen/HUD/FeedbackUI").activeInHierarchy);
        Assert.Equal("LAST 5 DAYS TRADING", Text("HUD/FeedbackUI/MessageContainer/MessageText"));

        Program.Find("Canvas-Screen/HUD/FeedbackUI/PowerTradeUI").GetComponent<PowerTradeUI>().Show(0f, "HIGH PROFIT SKILLED TRADE");
        // A rotation w of 1 is the identity quaternion, meaning the flash is not turned.
        Assert.Equal(1f, Program.Find("Canvas-Screen/HUD/FeedbackUI/PowerTradeUI/Flash").transform.rotation.w);
        Assert.Empty(EngineLoop.errors);
    }
}
