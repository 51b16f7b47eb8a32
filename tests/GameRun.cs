using System;
using System.Diagnostics;
using System.IO;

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
