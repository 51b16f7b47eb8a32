/*
 * Plays house building and the end of the game through the player process, one scenario per test.
 * Each test builds a saved profile with Prepared, which sits on GameRun.WithProfile, runs a
 * command script through Play, and splits the output into `show` blocks with Shows. It then checks
 * object texts with Text and Offers, and reads the saved profile back with Profile. ToHouse is the
 * shared prefix that gets from the menu into HouseScene. Each GameRun has its own data folder, so
 * runs do not see each other's saves.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;
using static GameRun;

/// <summary>House building, game completion and the outro, played through the player from a saved profile.</summary>
public class HouseTests
{
    // The menu's fake loading bar, the cafe stats window, then Build and the loading of the house.
    static readonly string[] ToHouse = { "wait 1.2", "tap StartButton", "wait 0.1", "tap BuildButton", "wait 1.2" };

    [Fact]
    public void AnUpgradeBoughtInTheHouseIsSavedAndShownInTheMenu()
    {
        // 3000 money, mood 0.3, none of the six upgrades built, one machine, dialogues 0 to 7
        // done.
        var run = Prepared(3000, 0.3f, "000000", 1, Enumerable.Range(0, 8));
        // The first `tap` brings up the builder's offers, and BuildButton3 buys the third one, the
        // walls. A later `tap` closes the dialogue, ExitButton returns to the menu, and Build
        // re-enters the house so the saved state can be checked on the way back in.
        var shows = Shows(run.Play(Cmds(ToHouse, "show", "tap", "wait 0.6", "show", "tap BuildButton3", "wait 1.1", "show",
            "tap", "wait 0.6", "show", "tap ExitButton", "wait 1.2", "show", "tap", "tap BuildButton", "wait 1.2", "show")));

        Assert.StartsWith("scene HouseScene", shows[0]);
        Assert.Equal("I'm the builder. Choose what to build first.", Text(shows[0], "WorkerPhrase"));
        Assert.Contains("BuildButton1 [button_build] (transparent) (button, locked)", shows[0]);
        Assert.Equal("Here is what I can build. Pick one!", Text(shows[1], "WorkerPhrase"));
        // Before that tap, the build buttons are locked while the builder is still talking.
        Assert.Equal(new[] { "Put up a fence $250", "Plant a garden $400", "Mend the walls $600" }, Offers(shows[1]));
        Assert.Contains("BuildButton3 [button_build] (button)", shows[1]);
        Assert.Contains("ExitButton [button_back] (button, locked)", shows[1]);

        // 3000 minus the walls' 600 leaves 2400.
        Assert.Equal("$2400", Text(shows[2], "MoneyText"));
        Assert.Equal("Excellent", Text(shows[2], "MoodText"));
        Assert.Contains("MoodFill [mood_bar_fill]\n", shows[2].Replace("\r", ""));
        // With the walls built, the third slot moves on to the roof.
        Assert.Equal(new[] { "Put up a fence $250", "Plant a garden $400", "Lay a new roof $900" }, Offers(shows[3]));
        Assert.Contains("ExitButton [button_back] (button)", shows[3]);

        Assert.StartsWith("scene MainMenu", shows[4]);
        Assert.Equal("$2400", Text(shows[4], "MoneyValue"));
        Assert.Equal("Excellent", Text(shows[4], "MoodValue"));

        Assert.StartsWith("scene HouseScene", shows[5]);
        Assert.Equal("Want to build something else?", Text(shows[5], "WorkerPhrase"));
        Assert.Equal(new[] { "Put up a fence $250", "Plant a garden $400", "Lay a new roof $900" }, Offers(shows[5]));
        var profile = Profile(run);
        Assert.Equal(2400, (int)profile["money"]);
        // Index 2 is the walls, matching BuildButton3; the six flags come from the six characters
        // of `built`.
        Assert.Equal(new[] { false, false, true, false, false, false }, profile["upgrades"].ToObject<bool[]>());
        // The purchase raised the mood from 0.3 to 1, which is why MoodText reads Excellent above.
        Assert.Equal(1f, (float)profile["mainMood"]);

        // A copy of the program whose walls need the garden: the first pass offers two upgrades on three buttons.
        var two = Prepared(3000, 0.3f, "000000", 1, Enumerable.Range(0, 8));
        // The replacement makes the walls depend on the garden, so the walls are not offered until
        // the garden is built.
        two.ChangeProgramFile("Resources/upgrades.xml", "<Walls cost=\"600\"/>", "<Walls cost=\"600\"><Garden/></Walls>");
        // With no walls offer, BuildButton1 buys the fence, and 3000 - 250 = 2750.
        shows = Shows(two.Play(Cmds(ToHouse, "tap", "wait 0.6", "show", "tap BuildButton1", "wait 1.1", "show")));
        Assert.Equal(new[] { "Put up a fence $250", "Plant a garden $400" }, Offers(shows[0]));
        Assert.Contains("BuildButton1 [button_build] (button)", shows[0]);
        Assert.Equal("$2750", Text(shows[1], "MoneyText"));
        Assert.Equal(2750, (int)Profile(two)["money"]);
    }

    [Fact]
    public void WithoutTheMoneyTheButtonRefusesAndNothingIsBought()
    {
        // 300 is below every offer shown: 250 is the cheapest, but this test taps the $600 walls.
        var run = Prepared(300, 0.3f, "000000", 1, Enumerable.Range(0, 9));
        var output = run.Play(Cmds(ToHouse, "tap BuildButton3", "wait 1.1", "show"));

        Assert.Contains("NOT ENOUGH MONEY!", output);
        var show = GameRun.LastShow(output);
        Assert.Equal("$300", Text(show, "MoneyText"));
        Assert.Equal("Mend the walls $600", Offers(show)[2]);
        // Exit stays locked because nothing was bought.
        Assert.Contains("ExitButton [button_back] (button, locked)", show);
        Assert.Equal(300, (int)Profile(run)["money"]);
        Assert.DoesNotContain(true, Profile(run)["upgrades"].ToObject<bool[]>());
    }

    [Fact]
    public void TheLastUpgradeCompletesTheHouseAndTheBalloonsFly()
    {
        // Five upgrades are built, so only the chimney remains; dialogue 23 is also marked done.
        var run = Prepared(1000, 0.9f, "111110", 1, Enumerable.Range(0, 9).Append(23));
        var shows = Shows(run.Play(Cmds(ToHouse, "show", "tap BuildButton1", "wait 1.2", "show", "tap", "wait 0.6", "show")));

        Assert.Equal(new[] { "Build a chimney $350" }, Offers(shows[0]));
        Assert.DoesNotContain("Balloon", shows[0]);
        Assert.Contains("BalloonRed(Clone) [balloon_red]", shows[1]);
        Assert.Contains("BalloonYellow(Clone) [balloon_yellow]", shows[1]); // the last prefab can be chosen
        Assert.Equal(4, Regex.Matches(shows[1], @"Balloon\w+\(Clone\)").Count); // ballonsAmount 4
        Assert.Equal("The house is finished! It looks wonderful.", Text(shows[1], "WorkerPhrase"));
        Assert.DoesNotContain("BuildButton1", shows[2]);
        Assert.Contains("ExitButton [button_back] (button)", shows[2]);
        Assert.All(Profile(run)["upgrades"].ToObject<bool[]>(), Assert.True);
    }

    [Fact]
    public void CompletingTheGamePlaysTheOutroAndAddsAHighScore()
    {
        // Everything is built, the money exceeds the $5000 target and all dialogues but 25 are
        // done, so the start screen moves straight into the completion dialogue.
        var run = Prepared(6000, 1f, "111111", 15, Enumerable.Range(0, 29).Where(i => i != 25));
        var shows = Shows(run.Play("wait 1.2", "tap StartButton", "wait 0.1", "show", "tap", "tap", "wait 1.5", "show",
            "wait 5", "show", "key any", "wait 1.2", "show", "tap CloseButton", "wait 0.1", "show"));

        Assert.Equal("We did it! The cafe and the house are complete!", Text(shows[0], "GirlPhrase"));
        Assert.StartsWith("scene Outro", shows[1]);
        Assert.Equal("The End", Text(shows[1], "CreditsLine"));
        Assert.DoesNotContain("Blackout", shows[1]);
        Assert.DoesNotContain("TapToContinue", shows[1]);
        Assert.Contains("Blackout [blackout]", shows[2]);
        Assert.Equal("Tap to continue", Text(shows[2], "TapToContinue"));
        Assert.StartsWith("scene MainMenu", shows[3]);
        Assert.NotNull(Text(shows[3], "GameCompleteTitle"));
        // The 12 days come from Prepared, which always sets days to 12.
        Assert.Matches("ScoreLine\\(Clone\\) \".* 12 days\"", shows[4]);

        var profile = Profile(run);
        // After completion the profile is back to a fresh start, except that tutorials stay
        // complete and the score is kept.
        Assert.Equal(0, (int)profile["money"]);
        Assert.Equal(1, (int)profile["days"]);
        Assert.Empty(profile["upgrades"]);
        Assert.DoesNotContain(true, profile["dialogueComplete"].ToObject<bool[]>());
        Assert.All(profile["tutorialComplete"].ToObject<bool[]>(), Assert.True);
        Assert.Equal(12, (int)profile["Scores"].Single()["_daysCount"]);
    }

    [Fact]
    public void FinishingTheHouseLastCompletesTheGameAndTheNewProfileHasNoHouse()
    {
        // The chimney is the only upgrade missing, and dialogue 13 is left undone, so buying the
        // chimney is what completes the game.
        var run = Prepared(6000, 1f, "111110", 15, Enumerable.Range(0, 29).Where(i => i != 13 && i != 25));
        var output = run.Play(Cmds(ToHouse, "tap BuildButton1", "wait 1.2", "tap", "wait 1.5", "show"));

        Assert.StartsWith("scene Outro", GameRun.LastShow(output));
        var profile = Profile(run);
        Assert.Empty(profile["upgrades"]);
        // 0.5 is the mood of a new profile from NewProfile.
        Assert.Equal(0.5f, (float)profile["mainMood"]);
        Assert.Single(profile["Scores"]);
    }

    [Fact]
    public void ShortOfTheMoneyTargetTheGameGoesOn()
    {
        // Of 15/26 and 16/27 only one of each pair is ever done; here 15 and 16.
        var run = Prepared(4000, 1f, "111111", 15, Enumerable.Range(0, 29).Where(i => i != 25 && i != 26 && i != 27));
        // 4000 is short of the $5000 target, so the girl asks for more money instead of ending the
        // game.
        var output = run.Play("wait 1.2", "tap StartButton", "wait 0.1", "tap", "tap", "wait 1.5", "show");

        var show = GameRun.LastShow(output);
        Assert.StartsWith("scene MainMenu", show);
        Assert.Equal("We need $5000 to make our dream come true.", Text(show, "GirlPhrase"));
        Assert.Empty(Profile(run)["Scores"]);
    }

    // ---- helpers ----

    /// <summary>A run that starts from a saved profile with the intro played: money, mood, built upgrades as 0/1, owned machines, done dialogues.</summary>
    static GameRun Prepared(int money, float mood, string built, int machines, IEnumerable<int> done) => WithProfile(p =>
    {
        // The values below overwrite the defaults from NewProfile.
        p["money"] = money;
        p["mainMood"] = mood;
        p["days"] = 12;
        p["qualification"] = 1;
        // Owned machine ids 0 to machines-1; a value of 1 gives just machine 0.
        p["items"]["machines"] = new JArray(Enumerable.Range(0, machines));
        // Each character maps to one upgrade: '1' means built and anything else means not built.
        p["upgrades"] = new JArray(built.Select(c => c == '1'));
        p["tutorialComplete"] = new JArray(true, true, true);
        // 29 flags, where flag i is true when `done` contains i; a lazy `done` is enumerated again
        // for every flag.
        p["dialogueComplete"] = new JArray(Enumerable.Range(0, 29).Select(done.Contains));
    });

    /// <summary>The build buttons' labels, colour tags removed, e.g. "Mend the walls $600".</summary>
    static List<string> Offers(string show) =>
        Regex.Matches(show, "(?m)^  Label(#\\d)? \"(.*)\"").Select(m => Regex.Replace(m.Groups[2].Value, "<[^>]*>|[()]", "")).ToList();
}
