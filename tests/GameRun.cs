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

    public string Play(params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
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
            process.Kill();
        return output.Result + error.Result;
    }

    /// <summary>A run whose intro was played before, starting from the given saved profile.</summary>
    public static GameRun WithProfile(JObject profile)
    {
        var run = new GameRun();
        var folder = Path.Combine(run.DataPath, "Configs/UserProfiles");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(run.DataPath, "PlayerPrefs.json"), "{\"IntroPlayed\":1,\"FirstLaunch\":1}");
        File.WriteAllText(Path.Combine(folder, "1.json"), profile.ToString());
        return run;
    }

    public static string ProfileFile(GameRun run) => Directory.GetFiles(Path.Combine(run.DataPath, "Configs/UserProfiles"), "*.json").Single();

    public static JObject Profile(GameRun run) => JObject.Parse(File.ReadAllText(ProfileFile(run)));

    /// <summary>The output of each `show`, in order.</summary>
    public static List<string> Shows(string output) => Regex.Split(output, "(?m)^(?=scene )").Skip(1).ToList();

    /// <summary>The text that `show` printed for the object NAME, or null when it is not shown with a text.</summary>
    public static string Text(string show, string name)
    {
        var match = Regex.Match(show, "(?m)^  " + Regex.Escape(name) + " \"(.*?)\"( \\[|$| \\(|\\r)");
        return match.Success ? match.Groups[1].Value : null;
    }

    /// <summary>The text after the last `show` in the output.</summary>
    public static string LastShow(string output)
    {
        var i = output.LastIndexOf("scene ", StringComparison.Ordinal);
        return i < 0 ? "" : output.Substring(i);
    }
}

/// <summary>
/// Tests that run the game's code inside the test process share its static state, so they run
/// one at a time and beside nothing else.
/// </summary>
[Xunit.CollectionDefinition("InProcess", DisableParallelization = true)]
public class InProcessCollection
{
}
