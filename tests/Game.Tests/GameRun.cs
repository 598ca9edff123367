using System;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json.Linq;

/// <summary>Runs the start program with typed commands and a save folder of its own, as a user would.</summary>
sealed class GameRun
{
    public readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public string Output = "";

    public GameRun() { Directory.CreateDirectory(SaveDir); }

    /// <summary>A run whose save already holds player Ann, past the intro, with this much gold and level.</summary>
    public static GameRun WithPlayer(int gold = 0, int level = 1)
    {
        var run = new GameRun();
        run.Play("type Ann", "key Return", "click btOk", "click btPlay", "click btSkip");
        run.Edit(save => { var p = save["playerList"][0]; p["Gold"] = gold; p["Level"] = level; });
        return run;
    }

    public string Play(params string[] commands)
    {
        var dll = Path.Combine(AppContext.BaseDirectory, "Game.dll");
        var info = new ProcessStartInfo("dotnet", $"\"{dll}\" \"{SaveDir}\"") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false, WorkingDirectory = AppContext.BaseDirectory, Environment = { ["GAME_SEED"] = "1" } };
        using var process = Process.Start(info);
        var read = process.StandardOutput.ReadToEndAsync();
        foreach (var command in commands) process.StandardInput.WriteLine(command);
        process.StandardInput.WriteLine("quit");
        process.StandardInput.Close();
        if (!process.WaitForExit(120000)) { process.Kill(); throw new TimeoutException(read.IsCompleted ? read.Result : ""); }
        // One kind of line end, so tests can match across lines.
        return Output = read.Result.Replace("\r", "");
    }

    public string SaveFile => Directory.GetFiles(SaveDir)[0];
    public JObject Save => JObject.Parse(File.ReadAllText(SaveFile));

    public void Edit(Action<JObject> change)
    {
        var save = Save;
        change(save);
        File.WriteAllText(SaveFile, save.ToString());
    }
}
