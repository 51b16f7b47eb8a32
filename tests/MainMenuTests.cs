/*
 * Plays the game's main menu, intro, shop, dialogues, options, scores and exit through the player
 * program, feeding each run a list of commands and checking the printed output. Each test builds
 * its commands with the prefixes below, either on a fresh GameRun or on one whose saved profile
 * was edited first with WithProfile. It then picks apart the printed snapshots with Shows, Text
 * and LastShow. Profile reads back what the run saved. PurchaseTests runs the player inside the
 * test process instead, so it can complete a purchase between frames.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;
using static GameRun;

/// <summary>The start, the intro and everything the main menu does, each played through the player as a program.</summary>
public class MainMenuTests
{
    // A first start: the fake loading bar (1 s) leads to the intro, Escape skips it to the main menu.
    static readonly string[] ToMenu = { "wait 1.1", "key escape", "wait 0.1" };
    // A later start: the fake loading bar leads straight to the main menu.
    static readonly string[] Restart = { "wait 1.2" };

    /// <summary>
    /// Each show command adds one snapshot, and the asserts index them in command order. Here the
    /// intro page is partly typed at 2 s and fully typed with its prompt at 5 s; a tap then turns
    /// to the next page, and the last tap ends on the main menu.
    /// </summary>
    [Fact]
    public void FirstStartPlaysTheIntroAndASecondStartGoesThroughTheLoadingBar()
    {
        var run = new GameRun();
        var output = run.Play("wait 2", "show", "wait 3", "show", "tap", "wait 4", "show", "tap", "wait 1", "show");
        var shows = Shows(output);

        // A first start writes exactly one profile file, which is what turns the next Play into a
        // later start.
        Assert.Single(Directory.GetFiles(Path.Combine(run.DataPath, "Configs/UserProfiles"), "*.json"));
        Assert.DoesNotContain("Sound not found!", output);
        var story = Text(shows[1], "Story1");
        Assert.StartsWith("scene Intro", shows[0]);
        Assert.NotEmpty(Text(shows[0], "Story1"));
        Assert.StartsWith(Text(shows[0], "Story1"), story);
        Assert.True(Text(shows[0], "Story1").Length < story.Length, "the page is typed word by word");
        Assert.Equal("Tap to continue", Text(shows[1], "TapToContinue"));
        Assert.Null(Text(shows[2], "Story1"));
        Assert.NotNull(Text(shows[2], "Story2"));
        Assert.StartsWith("scene MainMenu", shows[3]);

        // Playing again on the same GameRun sees the profile from the first Play, so it goes to
        // the loader instead of the intro.
        var second = Shows(run.Play("wait 0.5", "show", "wait 0.7", "show"));
        Assert.StartsWith("scene Loader", second[0]);
        // At 0.5 s into the bar of about 1 s, any fill from 0.3 to 0.7 passes, which leaves room
        // for frame timing.
        Assert.Matches(@"LoadingFill \[loading_bar_fill\] fill 0\.[3-7]", second[0]);
        Assert.StartsWith("scene MainMenu", second[1]);
    }

    [Fact]
    public void MainMenuButtonsOpenTheirWindows()
    {
        // Snapshots in order: menu, options, scores, exit question, menu again after declining,
        // and the cafe stats after Start. With no wait before the fifth show, declining exit has
        // to close the window on the same frame.
        var shows = Shows(new GameRun().Play(Cmds(ToMenu, "show", "tap OptionsButton", "wait 0.1", "show", "tap BackButton",
            "tap ScoresButton", "wait 0.1", "show", "tap BackButton", "tap ExitButton", "wait 0.1", "show", "tap ExitNoButton", "show",
            "tap StartButton", "show")));

        Assert.Contains("StartButtonText \"Start\"", shows[0]);
        Assert.Contains("VersionText \"Version 1.0\"", shows[1]);
        Assert.Contains("  Dim [dim]", shows[1]);
        // The options window hides the menu's buttons instead of drawing over them.
        Assert.DoesNotContain("StartButton", shows[1]);
        Assert.Contains("ScoreLine(Clone) \"No records yet\"", shows[2]);
        Assert.Contains("ExitQuestion \"Leave the game?\"", shows[3]);
        Assert.Contains("StartButton", shows[4]);
        Assert.DoesNotContain("  Dim", shows[4]);
        Assert.Contains("DayLabel", shows[5]);
    }

    [Fact]
    public void LogoAdsAndRemoveAdsGoThroughTheirStandIns()
    {
        // Declining the purchase and going back keeps the remove-ads button, which LastShow checks
        // at the end.
        var output = new GameRun().Play(Cmds(ToMenu, "tap LogoButton", "tap AdsButton", "tap RemoveAdsButton", "wait 0.1", "show",
            "tap BuyNoAdsButton", "tap BackButton", "wait 0.5", "show"));

        Assert.Contains("OpenURL: market://search?q=pub:", output);
        Assert.Contains("Interstitial ad", output);
        Assert.Contains("DevToDev: event 'Ads Shown'", output);
        Assert.Contains("DevToDev: event 'No Ads Button Clicked'", output);
        Assert.Contains("IAPTitle \"Remove ads\"", Shows(output)[0]);
        Assert.Contains("click buy", output);
        Assert.Contains("RemoveAdsButton", GameRun.LastShow(output));
    }

    [Fact]
    public void CafeStatsShowTheProfileAndPlayShowsTheLoadingWindow()
    {
        // Dialogues 1 to 3 are marked done, so no dialogue blocks the stats screen and the Play
        // and Shop buttons are open. Machine id 2 is added next to whatever machines the profile
        // already holds.
        var run = WithProfile(p =>
        {
            Done(p, 1, 2, 3);
            p["days"] = 4;
            p["money"] = 2000;
            p["tip"] = 500;
            p["qualification"] = 5;
            p["mainMood"] = 0.3;
            ((JArray)p["items"]["machines"]).Add(2);
        });
        // Restart is used because the edited profile already exists, so there is no intro to skip.
        var shows = Shows(run.Play(Cmds(Restart, "tap StartButton", "wait 0.1", "show", "tap PlayButton", "wait 0.02", "show")));

        var stats = shows[0];
        Assert.Equal("4", Text(stats, "DayValue"));
        Assert.Equal("$2000", Text(stats, "MoneyValue"));
        Assert.Matches(@"Star1 \[star\] fill 0\.67", stats);
        Assert.Matches(@"Star2 \[star\] fill 0\.00", stats);
        Assert.Equal("4 / 14", Text(stats, "QualificationValue"));
        Assert.Equal("40 / 250", Text(stats, "TipsValue"));
        Assert.Equal("Normal", Text(stats, "MoodValue"));
        Assert.Matches(@"MoodBarFill \[bar_fill\] fill 0\.30", stats);
        Assert.Equal("Let's buy a new machine for the cafe!", Text(stats, "GirlPhrase"));
        Assert.Contains("PlayButton [button] (button)", stats);
        Assert.Contains("ShopButton [button] (button)", stats);
        // Build stays locked even with this much money and qualification.
        Assert.Contains("BuildButton [button] (button, locked)", stats);

        Assert.Contains("LoadingTitle \"Loading...\"", shows[1]);
        Assert.Matches(@"LoadingFill \[loading_bar_fill\] fill 0\.", shows[1]);
    }

    [Fact]
    public void Dialogue1IsShownOverTheCafeStatsAdvancedByTapsAndSaved()
    {
        var run = new GameRun();
        // A fresh profile has dialogue 1 pending, so it opens over the stats on the first visit
        // and keeps Play locked. Two taps take it through its three phrases.
        var shows = Shows(run.Play(Cmds(ToMenu, "tap StartButton", "wait 0.1", "show", "tap", "show", "tap", "wait 0.1", "show")));

        Assert.Equal("Welcome to our little cafe!", Text(shows[0], "GirlPhrase"));
        Assert.Contains("PlayButton [button] (button, locked)", shows[0]);
        Assert.Equal("Customers love cakes. Let's bake some!", Text(shows[1], "GirlPhrase"));
        Assert.Equal("Press Play to open the cafe.", Text(shows[2], "GirlPhrase"));
        Assert.Contains("PlayButton [button] (button)", shows[2]);
        // dialogueComplete is indexed by dialogue id. Ending dialogue 1 sets only its own flag,
        // and dialogue 3 stays open.
        var done = Profile(run)["dialogueComplete"].Select(x => (bool)x).ToList();
        Assert.True(done[1]);
        Assert.False(done[3]);
    }

    [Fact]
    public void LaterDialoguesAppearWhenTheirConditionsComeTrue()
    {
        // Dialogue 3 needs a machine that can be bought; dialogue 4 follows it in the shop.
        var run = WithProfile(p => { Done(p, 1, 2); p["money"] = 150; });
        // With 150 money dialogue 3 starts on the stats screen. Two taps end it, and opening the
        // shop brings dialogue 4 from the mechanic, which the profile records as done under index
        // 3.
        var shows = Shows(run.Play(Cmds(Restart, "tap StartButton", "wait 0.1", "show", "tap", "tap", "wait 0.1",
            "tap ShopButton", "wait 0.1", "show")));

        Assert.Equal("We've earned enough for a new machine!", Text(shows[0], "GirlPhrase"));
        Assert.Equal("Hi, I'm the mechanic. Pick a machine and I'll install it.", Text(shows[1], "MechanicPhrase"));
        Assert.True((bool)Profile(run)["dialogueComplete"][3]);

        // Dialogues 2 and 3 come true in the same frame: 3, shown last, is not static, so taps advance and end it.
        var both = WithProfile(p => { Done(p, 1); p["money"] = 150; });
        // Here only dialogue 1 is done, so the stats screen keeps Shop locked until the taps
        // finish the dialogue.
        shows = Shows(both.Play(Cmds(Restart, "tap StartButton", "wait 0.1", "show", "tap", "show", "tap", "wait 0.1", "show")));
        Assert.Equal("We've earned enough for a new machine!", Text(shows[0], "GirlPhrase"));
        Assert.Contains("ShopButton [button] (button, locked)", shows[0]);
        Assert.Equal("Let's visit the shop.", Text(shows[1], "GirlPhrase"));
        Assert.Contains("ShopButton [button] (button)", shows[2]);
        Assert.True((bool)Profile(both)["dialogueComplete"][3]);
    }

    [Fact]
    public void ShopPagesHintsAndPurchase()
    {
        // With 350 money, qualification 2 and tip 10, the first machine can be bought, the next is
        // too expensive, and the one after needs more skill. Each of these gives its own mechanic
        // phrase.
        var run = WithProfile(p => { Done(p, 1, 2, 3, 4); p["money"] = 350; p["qualification"] = 2; p["tip"] = 10; });
        // Snapshots in order: stats, shop, after escape, after buying, three pages forward, three
        // back, one more back that wraps to the last page, and the stats after escaping the shop.
        var shows = Shows(run.Play(Cmds(Restart, "tap StartButton", "wait 0.1", "show", "tap ShopButton", "wait 0.1", "show",
            "key escape", "show", "tap BuyButton", "show", "tap NextButton", "show", "tap NextButton", "show", "tap NextButton", "show",
            "tap PrevButton", "tap PrevButton", "tap PrevButton", "show", "tap PrevButton", "show", "key escape", "show")));

        Assert.Contains("PlayButton [button] (button, locked)", shows[0]); // after dialogue 3, until the black coffee machine is owned
        Assert.Equal("Coffee machine", Text(shows[1], "MachineName"));
        Assert.Contains("MachinePreview [machine_CoffeeMachineBlack]", shows[1]);
        Assert.Equal("Good choice! Shall I install it?", Text(shows[1], "MechanicPhrase"));
        // Back is locked on this first visit until a machine is bought, and there is no Next
        // button before that either.
        Assert.Contains("BackButton [button_back] (button, locked)", shows[1]);
        Assert.DoesNotContain("NextButton", shows[1]);
        // Escape in the shop with Back locked leaves the shop open.
        Assert.Contains("MachineName", shows[2]);
        Assert.Equal("Done! Your new machine is ready.", Text(shows[3], "MechanicPhrase"));
        Assert.Equal("Purchased", Text(shows[3], "PurchasedText"));
        Assert.Contains("BackButton [button_back] (button)", shows[3]);
        Assert.Equal("Strawberry cream machine", Text(shows[4], "MachineName"));
        Assert.Equal("Good choice! Shall I install it?", Text(shows[4], "MechanicPhrase"));
        Assert.Equal("You need more money for this one.", Text(shows[5], "MechanicPhrase"));
        Assert.Equal("Your skill is too low for this machine yet.", Text(shows[6], "MechanicPhrase"));
        Assert.Equal("Coffee machine", Text(shows[7], "MachineName"));
        // Back on the owned first page, the mechanic says nothing.
        Assert.Null(Text(shows[7], "MechanicPhrase"));
        Assert.Equal("Chocolate ice cream machine", Text(shows[8], "MachineName"));
        Assert.Contains("PlayButton [button] (button)", shows[9]);

        var profile = Profile(run);
        // 350 before and 250 after one purchase puts the price of the first machine at 100.
        Assert.Equal(250, (int)profile["money"]);
        Assert.Equal(1, (int)profile["cafeClass"]);
        Assert.Contains(2, profile["items"]["machines"].Select(x => (int)x));
    }

    [Fact]
    public void TheIntroMusicFadesInToTheMusicVolume()
    {
        // At 1.5 s the intro music is still fading in, at a level of 0.29 or less, and by 3.5 s it
        // has reached 0.35.
        var shows = Shows(new GameRun().Play("wait 1.5", "show", "wait 2", "show"));

        Assert.Matches(@"SoundManager\(Clone\) \(playing intro at 0\.[0-2]\d\)", shows[0]);
        Assert.Contains("SoundManager(Clone) (playing intro at 0.35)", shows[1]);
    }

    [Fact]
    public void OptionsSaveTheVolumesOnClose()
    {
        var run = new GameRun();
        // The first snapshot has both sliders at their 0.50 start; the second is taken after they
        // moved, while options is still open.
        var shows = Shows(run.Play(Cmds(ToMenu, "tap OptionsButton", "show", "slide MusicSlider 0.2", "slide SoundSlider 0.8",
            "show", "tap BackButton")));

        Assert.Contains("MusicSlider (slider 0.50)", shows[0]);
        Assert.Contains("SoundSlider (slider 0.50)", shows[0]);
        // A slider at 0.2 plays the music at 0.14. The profile stores that played level, not the
        // slider's position.
        Assert.Contains("SoundManager(Clone) (playing intro at 0.14)", shows[1]);
        var volumes = Profile(run)["volumeOptions"];
        Assert.Equal(0.14, (double)volumes["musicVolume"], 3);
        Assert.Equal(0.8, (double)volumes["soundVolume"], 3);
    }

    [Fact]
    public void ResetKeepsScoresAndTutorialsAndStartsTheRestAnew()
    {
        // Dialogues, money, days, one finished tutorial and one score are set, so the reset can be
        // checked against each kind of field.
        var run = WithProfile(p =>
        {
            Done(p, 1, 2, 3);
            p["money"] = 700;
            p["days"] = 9;
            p["tutorialComplete"][0] = true;
            p["Scores"] = JArray.Parse("[{\"_binaryDate\": 638000000000000000, \"_daysCount\": 20}]");
        });
        // The reset asks first, then takes the game back to the main menu within a second.
        var output = run.Play(Cmds(Restart, "tap OptionsButton", "tap ResetButton", "show", "tap ResetYesButton", "wait 1", "show"));

        Assert.Contains("ResetQuestion", Shows(output)[0]);
        Assert.StartsWith("scene MainMenu", GameRun.LastShow(output));
        var profile = Profile(run);
        Assert.Equal(0, (int)profile["money"]);
        Assert.Equal(1, (int)profile["days"]);
        Assert.True((bool)profile["tutorialComplete"][0]);
        Assert.Equal(20, (int)profile["Scores"][0]["_daysCount"]);
        // Every dialogue flag is cleared, including the three set above.
        Assert.DoesNotContain(true, profile["dialogueComplete"].Select(x => (bool)x));
    }

    [Fact]
    public void HighScoresListOneLinePerScoreFewestDaysFirst()
    {
        // Two scores are saved with the slower one first, so passing depends on the list sorting
        // them.
        var run = WithProfile(p => p["Scores"] = JArray.FromObject(new[]
        {
            new { _binaryDate = new DateTime(2025, 3, 1).ToBinary(), _daysCount = 30 },
            new { _binaryDate = new DateTime(2025, 6, 2).ToBinary(), _daysCount = 12 },
        }));
        var show = GameRun.LastShow(run.Play(Cmds(Restart, "tap ScoresButton", "show")));

        // Repeated clones may carry a #n suffix. Group 2 is the quoted text of each line, in the
        // order drawn.
        var lines = Regex.Matches(show, "ScoreLine\\(Clone\\)(#\\d)? \"(.*)\"").Select(m => m.Groups[2].Value).ToList();
        Assert.Equal(new[] { "6/2/2025 — 12 days", "3/1/2025 — 30 days" }, lines);
    }

    [Fact]
    public void ConfirmingExitEndsTheProgram()
    {
        // No show command comes before quitting, so any scene line would have to come from the
        // final show. Its absence means nothing was drawn after the quit.
        var output = new GameRun().Play(Cmds(ToMenu, "tap ExitButton", "tap ExitYesButton", "show"));
        Assert.Contains("Application.Quit();", output);
        Assert.DoesNotContain("scene ", output);
    }

    [Fact]
    public void BackKeyClosesTheWindowOrOpensTheExitWindow()
    {
        // The first escape opens the exit window and the second closes it. Escape on the stats
        // screen while dialogue 1 runs leaves the stats open. Once two taps end the dialogue,
        // escape returns to the menu.
        var shows = Shows(new GameRun().Play(Cmds(ToMenu, "key escape", "show", "key escape", "show",
            "tap StartButton", "wait 0.1", "key escape", "show", "tap", "tap", "wait 0.1", "key escape", "show")));

        Assert.Contains("ExitQuestion", shows[0]);
        Assert.Contains("StartButton", shows[1]);
        Assert.Contains("DayLabel", shows[2]);
        Assert.Contains("StartButton", shows[3]);
    }

    [Fact]
    public void RussianTextsUnderUkrainian()
    {
        // Ukrainian goes through the game's language mapping to the Russian texts.
        var show = GameRun.LastShow(new GameRun { Culture = "uk_UA.UTF-8" }.Play(Cmds(ToMenu, "show")));
        Assert.Contains("StartButtonText \"Начать\"", show);
    }

    [Fact]
    public void AMissingTextNodeShowsItsNotFoundLine()
    {
        // A copy of the program whose English texts lack the start button's node.
        var run = new GameRun();
        // Removing the start node turns its text into the not-found line with the node's path.
        run.ChangeProgramFile("Resources/Texts/English.xml", "<start text=\"Start\"/>", "");
        var output = run.Play(Cmds(ToMenu, "show"));

        Assert.Contains("StartButtonText \"Node: 'texts/main_menu/start' not found!\"", output);
    }

    [Fact]
    public void ServicesRunAtBootAndEachSavePrintsDayStats()
    {
        var output = new GameRun().Play(Cmds(ToMenu, "tap OptionsButton", "tap BackButton"));
        Assert.Contains("Firebase Success", output);
        Assert.Contains("Facebook: app activated", output);
        // Exactly two saves happen in this run, closing options being one of them. Adding or
        // dropping a save on these paths changes the count.
        Assert.Equal(2, Regex.Matches(output, "DevToDev: event 'DayStats'").Count);
    }

    // ---- helpers ----

    static void Done(JObject profile, params int[] dialogues)
    {
        // Each id is an index into dialogueComplete and has to lie within that array.
        foreach (var id in dialogues)
            profile["dialogueComplete"][id] = true;
    }
}

/// <summary>The one run inside the test process: a purchase completed by the test's own call to the store stand-in.</summary>
[Collection("InProcess")]
public class PurchaseTests
{
    /// <summary>Feeds commands; on a line `#buy` it completes a purchase and gives the player `wait 0` (no frame).</summary>
    sealed class Commands : TextReader
    {
        /// <summary>
        /// The commands are handed out in order and are not refilled.
        /// </summary>
        readonly Queue<string> lines;
        public Commands(params string[] lines) { this.lines = new Queue<string>(lines); }
        /// <summary>
        /// Returning null once the queue is empty is how the player is told the commands are over.
        /// </summary>
        public override string ReadLine()
        {
            if (lines.Count == 0)
                return null;
            var line = lines.Dequeue();
            if (line != "#buy")
                return line;
            // The purchase completes between two command reads. The wait 0 that follows lets the
            // player go on without moving time.
            UnityEngine.Purchasing.Store.CompletePurchaseForTest("remove_ads");
            return "wait 0";
        }
    }

    [Fact]
    public void ACompletedPurchaseHidesRemoveAdsAndTurnsAdsOff()
    {
        // These settings are for the whole process; a fresh data folder gives this run a first
        // start with no old profile.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "cafe-iap-" + Guid.NewGuid().ToString("N")));
        Environment.SetEnvironmentVariable("RANDOM_SEED", "7");
        // Texts and score dates follow the UI culture, so it is fixed to English.
        CultureInfo.CurrentUICulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
        var console = Console.Out;
        var output = new StringWriter();
        // The player writes to the console, so it is redirected into a buffer for the checks.
        Console.SetOut(output);
        try
        {
            Player.Program.Run(new Commands("wait 1.1", "key escape", "wait 0.5", "show", "#buy", "wait 0.5", "show"));
        }
        finally
        {
            // Restored in finally so a failing run does not leave later tests writing into this
            // buffer.
            Console.SetOut(console);
        }

        var text = output.ToString();
        // The button is still shown in the output printed before the store's purchase line.
        Assert.Contains("RemoveAdsButton", text.Substring(0, text.IndexOf("Store: purchase", StringComparison.Ordinal)));
        Assert.DoesNotContain("RemoveAdsButton", GameRun.LastShow(text));
        // The game's global controller is still live in this process after Run, so the ads state
        // can be read directly.
        Assert.False(GlobalGameController.instance.GetAdsEnabled());
    }
}
