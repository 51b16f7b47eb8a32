using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

/// <summary>
/// Starts the player as its own process, as `dotnet run --project player` does, feeds it commands
/// and returns what it printed.
/// </summary>
public sealed class GameRun
{
    public string DataPath { get; } = Path.Combine(Path.GetTempPath(), "cafe-test-" + Guid.NewGuid().ToString("N"));

    public string Culture { get; set; } = "en_US.UTF-8";

    /// <summary>The folder of the program to start; ChangeProgramFile points it at a changed copy.</summary>
    public string ProgramFolder { get; private set; } = AppContext.BaseDirectory;

    public string Play(params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(ProgramFolder, "Player.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        start.Environment["PERSISTENT_DATA_PATH"] = DataPath;
        start.Environment["RANDOM_SEED"] = "7";
        start.Environment["LANG"] = Culture;
        start.Environment["LC_ALL"] = Culture;
        using var process = Process.Start(start);
        var error = process.StandardError.ReadToEndAsync();
        var output = process.StandardOutput.ReadToEndAsync();
        foreach (var command in commands)
            process.StandardInput.WriteLine(command);
        process.StandardInput.Close();
        if (!process.WaitForExit(120000))
        {
            process.Kill(true);
            throw new TimeoutException("the player did not end: " + string.Join(" / ", commands));
        }
        return output.Result + error.Result;
    }

    /// <summary>Commands from single commands and arrays of them.</summary>
    public static string[] Cmds(params object[] parts) => parts.SelectMany(x => x as string[] ?? new[] { (string)x }).ToArray();

    /// <summary>The profile the game saves on a first start (with id 1).</summary>
    public static JObject NewProfile() => new JObject
    {
        ["userName"] = "Player", ["id"] = 1, ["mainMood"] = 0.5,
        ["items"] = new JObject
        {
            ["food"] = new JArray(1), ["cream"] = new JArray(), ["coffee"] = new JArray(), ["iceCream"] = new JArray(),
            ["soda"] = new JArray(), ["popcorn"] = new JArray(), ["machines"] = new JArray(0),
        },
        ["upgrades"] = new JArray(), ["minCost"] = 0, ["money"] = 0, ["tip"] = 0, ["days"] = 1, ["cafeClass"] = 0, ["qualification"] = 0,
        ["dayTime"] = 60, ["tutorialComplete"] = new JArray(false, false, false), ["dialogueComplete"] = new JArray(new bool[29]),
        ["lastBoughtAutomats"] = new JArray(), ["gameVersion"] = 1.0, ["Scores"] = new JArray(),
        ["volumeOptions"] = new JObject { ["soundVolume"] = 0.5, ["musicVolume"] = 0.35 },
    };

    /// <summary>A run whose intro was played before, starting from a new profile that `change` adjusts.</summary>
    public static GameRun WithProfile(Action<JObject> change)
    {
        var run = new GameRun();
        var profile = NewProfile();
        change(profile);
        Directory.CreateDirectory(Path.Combine(run.DataPath, "Configs/UserProfiles"));
        File.WriteAllText(Path.Combine(run.DataPath, "PlayerPrefs.json"), "{\"IntroPlayed\":1,\"FirstLaunch\":1}");
        File.WriteAllText(Path.Combine(run.DataPath, "Configs/UserProfiles/1.json"), profile.ToString());
        return run;
    }

    static string ProfileFile(GameRun run) => Directory.GetFiles(Path.Combine(run.DataPath, "Configs/UserProfiles"), "*.json").Single();

    public static JObject Profile(GameRun run) => JObject.Parse(File.ReadAllText(ProfileFile(run)));

    /// <summary>Changes the run's saved profile in place.</summary>
    public static void EditProfile(GameRun run, Action<JObject> change)
    {
        var profile = Profile(run);
        change(profile);
        File.WriteAllText(ProfileFile(run), profile.ToString());
    }

    /// <summary>Points the run at a copy of the program in which `file` has `from` replaced with `to`.</summary>
    public void ChangeProgramFile(string file, string from, string to)
    {
        ProgramFolder = Path.Combine(Path.GetTempPath(), "cafe-program-" + Guid.NewGuid().ToString("N"));
        CopyTree(AppContext.BaseDirectory, ProgramFolder);
        var path = Path.Combine(ProgramFolder, file);
        File.WriteAllText(path, File.ReadAllText(path).Replace(from, to));
    }

    public static void CopyTree(string from, string to)
    {
        foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            var target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
    }

    /// <summary>The output of each `show`, in order.</summary>
    public static List<string> Shows(string output) => Regex.Split(output, "(?m)^(?=scene )").Skip(1).ToList();

    /// <summary>The text that `show` printed for the object NAME, or null when it is not shown with a text.</summary>
    public static string Text(string show, string name)
    {
        var match = Regex.Match(show, "(?m)^  " + Regex.Escape(name) + " \"(.*?)\"( \\[|$| \\(|\\r)");
        return match.Success ? match.Groups[1].Value : null;
    }

    /// <summary>The text after the last `show` in the output.</summary>
    public static string LastShow(string output) => Shows(output).LastOrDefault() ?? "";
}

/// <summary>
/// Tests that run the game's code inside the test process share its static state, so they run
/// one at a time and beside nothing else.
/// </summary>
[Xunit.CollectionDefinition("InProcess", DisableParallelization = true)]
public class InProcessCollection
{
}
