using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;
using static GameRun;

/// <summary>The cafe day and each part of it, played through the player as a program from a saved profile.</summary>
public class CafeTests
{
    // From a later start: the loading bar, the cafe stats window, Play, and the cafe scene's first frames.
    static readonly string[] ToCafe = { "wait 1.2", "tap StartButton", "wait 0.1", "tap PlayButton", "wait 0.5" };
    const int AllMachines = -1;

    [Fact]
    public void DayBringsCustomersToFreeSeatsAndEndsWithTheDayStatsThenTheMainMenu()
    {
        // dayTime 10 × the class-1 multiplier 1.2 = 12 s: customers come at 5 s and 10 s, not at 15 s.
        var run = Prepared(p => { p["dayTime"] = 10; p["cafeClass"] = 1; });
        var first = run.Play(Cmds(ToCafe, "wait 4.3", "show", "wait 0.4", "show", "wait 5", "show", "wait 6", "show"));
        var shows = Shows(first);
        Assert.StartsWith("scene CafeScene", shows[0]);
        Assert.Equal(0, Clouds(shows[0]));
        Assert.Equal(1, Clouds(shows[1]));
        Assert.Equal(2, Clouds(shows[2]));
        Assert.Matches(@"Customer\(Clone\) \[customer_\w+\]", shows[1]);
        Assert.Equal(2, Clouds(shows[3]));
        Assert.All(new[] { 1, 2 }, n => Assert.Equal(3, Order(shows[3], n).Count(x => x.StartsWith("cracker") || x.StartsWith("jelly"))));

        // The first customer is served, the second one waits until their mood runs out; then the day ends.
        var order = Order(shows[3], 1);
        var output = run.Play(Cmds(ToCafe, "wait 15.5", Bake(order), "tap Cloud", "wait 1", "show", "wait 70", "show",
            "tap ContinueButton", "wait 1.5", "show"));
        var day = Shows(output);
        Assert.DoesNotContain("Ad placement", output); // no ad before day 3
        var pay = Money(Text(day[0], "OrderMoneyText"));
        Assert.Equal("$" + pay, Text(day[0], "MoneyText"));
        var tip = Money(Text(day[0], "TipText"));
        Assert.Equal(10 + tip, pay); // (int)(10 × 1.07) + tip
        Assert.Equal("Day complete!", Text(day[1], "Title"));
        Assert.Equal("$10", Text(day[1], "SalesValue"));
        Assert.Equal("$" + tip, Text(day[1], "TipsValue"));
        Assert.Equal("$" + pay, Text(day[1], "TotalValue"));
        Assert.Equal("1 of 2", Text(day[1], "CustomersValue"));
        Assert.Matches("service", Text(day[1], "ServiceValue"));
        Assert.StartsWith("scene MainMenu", day[2]);
        Assert.Equal("3", Text(day[2], "DayValue"));
        Assert.Equal("$" + pay, Text(day[2], "MoneyValue"));
        var profile = Profile(run);
        Assert.Equal(3, (int)profile["days"]);
        Assert.Equal(pay, (int)profile["money"]);

        // This seed's third customer first draws the mirror of the first one's cake; that cake is drawn again and the
        // refused one does not stay in the cloud.
        var mirrored = LastShow(Prepared(p => { p["dayTime"] = 400; p["mainMood"] = 0.1; }).Play(Cmds(ToCafe, "wait 140", "show")));
        Assert.Equal(3, Clouds(mirrored));
        Assert.Equal(3, Regex.Matches(mirrored, @"(?m)^  Cake\(Clone\)").Count);
    }

    [Fact]
    public void LayerTapsBuildACakeAndAMirroredCakeIsReversedToMatchItsOrder()
    {
        var run = Prepared(p => { });
        var order = Order(Shows(run.Play(Cmds(ToCafe, "wait 5", "show")))[0], 1);
        Assert.NotEqual(order[0], order[2]); // this seed's first order has two different crackers

        // A jelly first, then the top cracker: the cracker goes below it; a second jelly is refused.
        var shows = Shows(run.Play(Cmds(ToCafe, "wait 5", "tap " + Stack(order[1]), "show", "tap " + Stack(order[1]), "show",
            "tap " + Stack(order[2]), "tap " + Stack(order[0]), "show", "tap Cloud", "wait 1", "show")));
        Assert.Equal(new[] { order[1] }, TableCake(shows[0]));
        Assert.Equal(new[] { order[1] }, TableCake(shows[1]));
        Assert.Equal(new[] { order[1], order[2], order[0] }, TableCake(shows[2]));
        Assert.Empty(TableCake(shows[3]));
        Assert.Equal("Excellent!", Text(shows[3], "ServiceText"));
        Assert.Equal("$13", Text(shows[3], "MoneyText")); // served as soon as they came, in Excellent mood: the full $3 tip
    }

    [Fact]
    public void OwnedMachinesMakeTheirFoodWhenTheirWorkClipEnds()
    {
        var machines = new Dictionary<string, string>
        {
            ["CandyflossMachine"] = "candyfloss_pink", ["CoffeeMachineBlack"] = "coffee_black", ["CoffeeMachineMilk"] = "coffee_milk",
            ["SodaMachineCoke"] = "soda_coke", ["FantaMachineCoke"] = "soda_orange", ["SpriteMachineCoke"] = "soda_lemon",
            ["PopcornMachineYellow"] = "popcorn_yellow", ["PopcornPink"] = "popcorn_pink", ["IceCreamMachineChocolate"] = "ice_cream_chocolate",
            ["IceCreamMachinePink"] = "ice_cream_pink", ["IceCreamMachineWhite"] = "ice_cream_white",
        };
        var shows = Shows(Prepared(p => Own(p, AllMachines)).Play(Cmds(ToCafe,
            machines.Keys.Select(m => "tap " + m).ToArray(), "wait 1", "show", "wait 0.6", "show",
            "tap Coffee(Clone)", "tap Bin", "wait 0.5", "tap CoffeeMachineBlack", "wait 0.6", "show")));
        foreach (var (machine, sprite) in machines)
        {
            Assert.Equal("", Food(shows[0], machine));
            Assert.Equal(sprite, Food(shows[1], machine));
        }
        Assert.Contains("shelve_cups", shows[1]);
        Assert.DoesNotContain("palm", shows[1]);
        // Each use of a machine fades one item on its shelf; the third use refills the shelf.
        Assert.Contains("  cup3 [cup] (transparent)", shows[1]);
        Assert.Contains("  cup2 [cup] (transparent)", shows[1]);
        Assert.Contains("  cup1 [cup]\n", shows[1]);
        Assert.Contains("  popcorn_cup2 [popcorn_cup] (transparent)", shows[1]);
        Assert.Contains("  glass1 [glass]\n", shows[1]); // three soda machines: the glasses are already refilled
        Assert.DoesNotContain("  stick1 ", shows[1]); // the candyfloss machine's use takes a stick
        Assert.Contains("  stick2 [stick]", shows[1]);
        Assert.All(new[] { 1, 2, 3 }, n => Assert.Contains("  cup" + n + " [cup]\n", shows[2]));

        // A cafe with only the cake bar: no other machine, and the palm stands where the ice cream shelf would.
        var cakeOnly = Shows(Prepared(p => { }).Play(Cmds(ToCafe, "show")))[0];
        Assert.DoesNotContain("CoffeeMachineBlack", cakeOnly);
        Assert.Contains("  palm [palm]", cakeOnly);
        Assert.DoesNotContain("shelve_cups", cakeOnly);
        Assert.Contains("  picture1 [picture1]", cakeOnly);
    }

    [Fact]
    public void ASelectedCakeOrIceCreamTappedOntoACreamMachineComesBackCreamed()
    {
        var shows = Shows(Prepared(p => Own(p, 0, 11, 9, 14)).Play(Cmds(ToCafe, "tap WaffleCrackers", "tap RedJelly", "tap FancyCrackers",
            "tap Cake(Clone)", "tap CreamMachinePink", "wait 0.5", "show", "wait 1.2", "tap IceCreamMachineWhite", "wait 1.6",
            "tap IceCream(Clone)", "tap CreamMachineYellow", "wait 1.6", "show")));
        Assert.DoesNotContain("CakeCreamPink", shows[0]);
        Assert.Matches(@"CreamMachinePink \[.*\n(  \S+ \[machine_silhouette\]\n)?  Cake\(Clone\) \(tappable\)\n(  \S+ \[\S+\][^\n]*\n){3}  CakeCreamPink\(Clone\) \[cream_cake_pink\]", shows[1]);
        Assert.Matches(@"CreamMachineYellow \[.*\n  IceCream\(Clone\) \(tappable\)\n  Sprite\S* \[ice_cream_white\]\n  IceCreamCreamYellow\(Clone\) \[cream_ice_cream_yellow\]", shows[1]);
    }

    [Fact]
    public void ServingTakesMatchingItemsAndPaysPriceTimesTheMultiplierPlusATip()
    {
        var run = Prepared(p => { Own(p, AllMachines); p["cafeClass"] = 3; });
        var order = Order(Shows(run.Play(Cmds(ToCafe, "wait 5", "show")))[0], 1);
        Assert.Equal(new[] { "soda_lemon", "coffee_black", "popcorn_yellow" }, order); // this seed's first order
        var shows = Shows(run.Play(Cmds(ToCafe, "wait 5", "tap SpriteMachineCoke", "tap CoffeeMachineBlack", "tap PopcornMachineYellow",
            "wait 1.6", "tap Soda(Clone)", "tap Cloud", "wait 1", "show", "tap Cloud", "wait 1", "show")));
        Assert.Contains("  Cell1 [order_done]", shows[0]);
        Assert.Null(Text(shows[0], "OrderMoneyText"));
        Assert.Equal("$0", Text(shows[0], "MoneyText"));
        var tip = Money(Text(shows[1], "TipText"));
        Assert.Equal("$" + (16 + tip), Text(shows[1], "OrderMoneyText")); // (int)((4 + 5 + 6) × 1.13) + tip
        Assert.Equal("$" + (16 + tip), Text(shows[1], "MoneyText"));
        Assert.DoesNotContain("(Clone)", shows[1].Substring(0, shows[1].IndexOf("  Customer(Clone)", StringComparison.Ordinal)));
    }

    [Fact]
    public void ThrownItemsAreChargedAndTheMoneyNeverShowsBelowZero()
    {
        var run = Prepared(p => p["dayTime"] = 6);
        var order = Order(Shows(run.Play(Cmds(ToCafe, "wait 5", "show")))[0], 1);
        // One layer of a $10 cake costs 10 / 3 × 1 = $3; the earnings show less that value, never below $0.
        var shows = Shows(run.Play(Cmds(ToCafe, "wait 5", "tap RedJelly", "tap Cake(Clone)", "tap Bin", "wait 0.5", "show",
            Bake(order), "tap Cloud", "wait 1", "show", "wait 12", "show")));
        Assert.Equal("-$3", Text(shows[0], "ThrownMoneyText(Clone)"));
        Assert.Equal("$0", Text(shows[0], "MoneyText"));
        Assert.DoesNotContain("JellyRed(Clone)", shows[0]);
        var tip = Money(Text(shows[1], "TipText"));
        Assert.Equal("$" + (10 + tip - 3), Text(shows[1], "MoneyText"));
        Assert.Equal("$7", Text(shows[2], "SalesValue"));
        Assert.Equal("$" + (7 + tip), Text(shows[2], "TotalValue"));
        Assert.Equal(7 + tip, (int)Profile(run)["money"]);

        // A whole creamed cake costs its price and the cream: 10 + 3.
        var creamed = Shows(Prepared(p => Own(p, 0, 11)).Play(Cmds(ToCafe, "tap WaffleCrackers", "tap RedJelly", "tap FancyCrackers",
            "tap Cake(Clone)", "tap CreamMachinePink", "wait 1.6", "tap Cake(Clone)", "tap Bin", "wait 0.5", "show")))[0];
        Assert.Equal("-$13", Text(creamed, "ThrownMoneyText(Clone)"));
        Assert.Equal("$0", Text(creamed, "MoneyText"));
    }

    [Fact]
    public void AnUnservedCustomerStepsDownToAwfulAndLeavesUnpaid()
    {
        var commands = new List<string>(ToCafe);
        for (int i = 0; i < 46; i++)
            commands.AddRange(new[] { "wait 1.5", "show" });
        var shows = Shows(Prepared(p => p["dayTime"] = 6).Play(commands.ToArray()));
        var moods = shows.Select(s => Regex.Match(s, @"mood_icon \[(\w+)\]").Groups[1].Value).Where(m => m != "").Distinct().ToList();
        Assert.Equal(new[] { "mood_perfect", "mood_normal", "mood_angry" }, moods);
        var left = shows.First(s => Text(s, "ServiceText") != null);
        Assert.Equal("Awful", Text(left, "ServiceText"));
        Assert.Null(Text(left, "OrderMoneyText"));
        Assert.Null(Text(left, "TipText"));
        Assert.Equal("$0", Text(shows.Last(), "TotalValue"));
        Assert.Equal("0 of 1", Text(shows.Last(), "CustomersValue"));
        Assert.Equal("Awful service", Text(shows.Last(), "ServiceValue"));
    }

    [Fact]
    public void ACustomerServedJustBeforeTheirMoodStepsDownIsCountedAsServed()
    {
        // This seed's first customer wants waffle, pink and chocolate and would step down to Awful at about 54.5 s.
        var shows = Shows(Prepared(p => p["dayTime"] = 6).Play(Cmds(ToCafe, "wait 54.2", "tap WaffleCrackers", "tap PinkJelly",
            "tap ChocolateCrackers", "tap Cloud", "wait 1", "show", "wait 10", "show")));
        Assert.Equal("Bad", Text(shows[0], "ServiceText"));
        Assert.Equal("1 of 1", Text(shows[1], "CustomersValue"));
        Assert.Equal("Bad service", Text(shows[1], "ServiceValue"));
    }

    [Fact]
    public void APartialDeliveryRaisesTheMood()
    {
        // The first customer (soda, coffee and popcorn for this seed) drops from Excellent at about 18.5 s; the soda,
        // served at about 14.7 s, puts that off by a fifth of the state's time.
        var run = Prepared(p => Own(p, AllMachines));
        var waited = Shows(run.Play(Cmds(ToCafe, "wait 19.8", "show")))[0];
        var served = Shows(run.Play(Cmds(ToCafe, "wait 13", "tap SpriteMachineCoke", "wait 1.6", "tap Soda(Clone)", "tap Cloud", "wait 5.1",
            "show")))[0];
        Assert.Equal("soda_lemon", Order(waited, 1)[0]);
        Assert.Contains("mood_icon [mood_normal]", waited);
        Assert.Contains("mood_icon [mood_perfect]", served);
        Assert.Contains("Cell1 [order_done]", served);
    }

    [Fact]
    public void ANewProfilesFirstDayRunsTheCakeTutorialToItsEndAndThenTheDay()
    {
        // A first start makes the new profile; its day is then shortened to 6 s so that one customer comes.
        var run = new GameRun();
        run.Play("wait 1.1", "key escape", "wait 0.1");
        EditProfile(run, p => p["dayTime"] = 6);

        var tutorial = new[] { "wait 1.2", "tap StartButton", "wait 0.1", "tap", "tap", "wait 0.1", "tap PlayButton", "wait 0.5", "show",
            "tap", "wait 1", "tap GreenJelly", "show", "tap WaffleCrackers", "show", "tap GreenJelly", "tap ChocolateCrackers", "show",
            "tap Cloud", "wait 1", "show", "tap GreenJelly", "wait 0.1", "tap Cake(Clone)", "tap Bin", "wait 0.5", "show", "tap", "wait 0.1", "show",
            "wait 5.5", "show", "wait 60", "show" };
        var again = new GameRun(); // the same saved state, so that it replays the same draws
        CopyTree(run.DataPath, again.DataPath);
        var shows = Shows(run.Play(tutorial));
        Assert.Equal("Welcome to your cafe! Let's learn how to make a cake.", Text(shows[0], "StepText"));
        Assert.Equal("Tap to continue", Text(shows[0], "TapToContinue"));
        Assert.Equal(new[] { "cracker_waffle", "jelly_green", "cracker_chocolate" }, Order(shows[1], 1));
        Assert.Empty(TableCake(shows[1])); // a layer the step does not ask for is refused
        Assert.Equal("A customer wants a cake. Tap the waffle crackers for the bottom layer.", Text(shows[1], "StepText"));
        Assert.Equal("Now tap the green jelly to add the filling.", Text(shows[2], "StepText"));
        Assert.Equal("Tap the customer's order cloud to serve the cake.", Text(shows[3], "StepText"));
        Assert.Equal("$13", Text(shows[4], "MoneyText"));
        Assert.Equal("Sometimes a cake goes wrong. Tap the green jelly again.", Text(shows[4], "StepText"));
        Assert.Equal("-$3", Text(shows[5], "ThrownMoneyText(Clone)"));
        Assert.Equal("$10", Text(shows[5], "MoneyText"));
        Assert.Equal("Well done! Serve every customer before the day is over.", Text(shows[5], "StepText"));
        Assert.Null(Text(shows[6], "StepText"));
        Assert.Equal(1, Clouds(shows[7])); // the day has begun: its first customer came 5 s later

        // Day 1's customers have their mood off: a minute later the customer still waits; served, the day ends.
        Assert.Contains("mood_icon [mood_perfect]", shows[8]);
        var day = Shows(again.Play(Cmds(tutorial, Bake(Order(shows[7], 1)), "tap Cloud", "wait 8", "show")));
        Assert.Equal("$17", Text(day[9], "SalesValue"));
        Assert.Equal("2 of 2", Text(day[9], "CustomersValue"));
        Assert.Equal(new[] { true, false, false }, Profile(again)["tutorialComplete"].Select(x => (bool)x));
        Assert.Equal(2, (int)Profile(again)["days"]);
    }

    [Fact]
    public void TheCoffeeAndCreamTutorialsRunWithTheirMachinesAndAreSavedAsDone()
    {
        var coffee = Prepared(p => { Own(p, 0, 2); p["dayTime"] = 4; });
        var shows = Shows(coffee.Play(Cmds(ToCafe, "show", "tap", "wait 1", "tap CoffeeMachineBlack", "wait 1.6", "show",
            "tap Coffee(Clone)", "tap Cloud", "show", "tap", "wait 7", "show")));
        Assert.Equal("You have a coffee machine now! Let's make some coffee.", Text(shows[0], "StepText"));
        Assert.Equal(new[] { "coffee_black" }, Order(shows[1], 1));
        Assert.Equal("The coffee is ready. Tap the cup to pick it up.", Text(shows[1], "StepText"));
        Assert.Equal("Great! Coffee lovers will come to you now.", Text(shows[2], "StepText"));
        Assert.Equal("$8", Text(shows[3], "TotalValue"));
        Assert.Equal(new[] { true, true, false }, Profile(coffee)["tutorialComplete"].Select(x => (bool)x));

        var cream = Prepared(p => { Own(p, 0, 2, 11); p["tutorialComplete"][1] = true; p["dayTime"] = 4; });
        shows = Shows(cream.Play(Cmds(ToCafe, "show", "tap", "wait 1", "tap ChocolateCrackers", "tap GreenJelly", "tap ChocolateCrackers",
            "tap Cake(Clone)", "tap CreamMachinePink", "wait 1.6", "show", "tap Cake(Clone)", "tap Cloud", "wait 1", "show", "wait 7", "show")));
        Assert.Equal("Your new cream machine tops cakes with cream.", Text(shows[0], "StepText"));
        Assert.Equal(new[] { "cracker_chocolate", "jelly_green", "cracker_chocolate", "cream_cake_pink" }, Order(shows[1], 1));
        Assert.Equal("The cream is on! Tap the cake to pick it up.", Text(shows[1], "StepText"));
        Assert.Null(Text(shows[2], "StepText"));
        Assert.Equal("$13", Text(shows[3], "TotalValue"));
        Assert.Equal(new[] { true, true, true }, Profile(cream)["tutorialComplete"].Select(x => (bool)x));
    }

    [Fact]
    public void FromDay3WithAdsOnTheDayEndShowsTheAdAndThenTheDayStats()
    {
        // A 4 s day ends before its first customer comes; the stats open half a second after the ad.
        var commands = new List<string>(ToCafe) { "wait 3" };
        for (int i = 0; i < 20; i++)
            commands.AddRange(new[] { "wait 0.1", "show" });
        var day3 = Prepared(p => { p["days"] = 3; p["dayTime"] = 4; }).Play(commands.ToArray());
        var afterAd = Shows(day3.Substring(day3.IndexOf("Show ad", StringComparison.Ordinal)));
        Assert.Contains("DevToDev: event 'Ads Shown'", day3);
        Assert.Contains("Ad placement 'video' shown", day3);
        Assert.Null(Text(afterAd[0], "Title"));
        Assert.Null(Text(afterAd[3], "Title"));
        Assert.Equal("Day complete!", Text(afterAd[6], "Title"));
        Assert.Equal("0 of 0", Text(afterAd.Last(), "CustomersValue"));
    }

    // ---- helpers ----

    static int Money(string text) => int.Parse(Regex.Match(text, @"\$(\d+)").Groups[1].Value);

    static int Clouds(string show) => Regex.Matches(show, @"(?m)^  Cloud(#\d+)? \[cloud\]").Count;

    /// <summary>The sprites of customer N's order: a cake's layers bottom to top (and its cream), or each item's sprite.</summary>
    static string[] Order(string show, int customer)
    {
        var clouds = Regex.Split(show, @"(?m)^  Cloud(?:#\d+)? \[cloud\].*$").Skip(1).ToList();
        var cloud = clouds[customer - 1];
        cloud = cloud.Substring(0, cloud.IndexOf("  mood_icon", StringComparison.Ordinal));
        return Regex.Matches(cloud, @"(?m)^  \S+ \[(\w+)\]").Select(m => m.Groups[1].Value).Where(s => s != "order_done").ToArray();
    }

    /// <summary>The layers of the cake on the table, in the order they were added.</summary>
    static string[] TableCake(string show)
    {
        var match = Regex.Match(show, @"(?m)^  Table \[table\].*\n(  Cake\(Clone\) \(tappable\)\n(?<l>(  \S+ \[\w+\][^\n]*\n)*))?");
        return Regex.Matches(match.Groups["l"].Value, @"\[(\w+)\]").Select(m => m.Groups[1].Value).Where(s => !s.EndsWith("silhouette")).ToArray();
    }

    static string Food(string show, string machine)
    {
        var match = Regex.Match(show, @"(?m)^" + MachineLine(machine) + @"\n(  \S+ \[\S+\][^\n]*\n)?  \S+\(Clone\)\S* \(tappable\)\n  Sprite\S* \[(?<s>\w+)\]");
        return match.Success ? match.Groups["s"].Value : "";
    }

    static string MachineLine(string machine) => "  " + machine + @" \[machine_" + machine + @"\] \(tappable\)";

    static string Stack(string layer) => layer switch
    {
        "cracker_waffle" => "WaffleCrackers", "cracker_fancy" => "FancyCrackers", "cracker_chocolate" => "ChocolateCrackers",
        "jelly_green" => "GreenJelly", "jelly_pink" => "PinkJelly", _ => "RedJelly",
    };

    static string[] Bake(string[] cake) => cake.Take(3).Select(l => "tap " + Stack(l)).ToArray();

    // Machine (by MachineType number) -> the food it adds and the sub-type list it extends, as a purchase would.
    static readonly (int food, string list, int type)[] MachineFood =
    {
        (1, null, 0), (6, null, 0), (3, "coffee", 1), (3, "coffee", 2), (4, "soda", 0), (4, "soda", 1), (4, "soda", 2),
        (5, "popcorn", 0), (5, "popcorn", 1), (7, "cream", 2), (7, "cream", 3), (7, "cream", 1),
        (2, "iceCream", 2), (2, "iceCream", 0), (2, "iceCream", 1),
    };

    static void Own(JObject profile, params int[] machines)
    {
        if (machines.Length == 1 && machines[0] == AllMachines)
        {
            machines = Enumerable.Range(0, MachineFood.Length).ToArray();
            profile["tutorialComplete"] = new JArray(true, true, true);
        }
        var items = new JObject { ["food"] = new JArray(), ["machines"] = new JArray() };
        foreach (var list in new[] { "cream", "coffee", "iceCream", "soda", "popcorn" })
            items[list] = new JArray();
        foreach (var m in machines)
        {
            var (food, list, type) = MachineFood[m];
            ((JArray)items["machines"]).Add(m);
            if (!items["food"].Any(x => (int)x == food))
                ((JArray)items["food"]).Add(food);
            if (list != null)
                ((JArray)items[list]).Add(type);
        }
        profile["items"] = items;
        profile["dialogueComplete"][3] = machines.Contains(2);
    }

    /// <summary>
    /// A run that starts at the main menu with a saved profile: day 2, the cake tutorial done, the story dialogues
    /// that would cover the cafe stats done, only the cake bar owned; `change` adjusts it.
    /// </summary>
    static GameRun Prepared(Action<JObject> change) => WithProfile(p =>
    {
        p["days"] = 2;
        p["qualification"] = 1;
        p["tutorialComplete"][0] = true;
        p["dialogueComplete"] = new JArray(Enumerable.Range(0, 29).Select(i => i != 3 && i != 7));
        change(p);
    });
}
