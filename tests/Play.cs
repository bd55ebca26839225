using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>Starts the example host as the README does and runs typed commands, returning what it printed.</summary>
static class Play
{
    public static string Start(string mode, bool dev = false, string prefs = null, string firebase = null, string playfab = null)
    {
        Environment.SetEnvironmentVariable("GAME_PREFS", prefs);
        Environment.SetEnvironmentVariable("FIREBASE_REMOTE_CONFIG", firebase);
        Environment.SetEnvironmentVariable("PLAYFAB_TITLE_DATA", playfab);
        return Capture(() => Host.Start(mode, dev));
    }

    public static string Run(params string[] lines) => Capture(() =>
    {
        foreach (var line in lines)
        {
            Host.Run(line);
        }
    });

    public static string State() => Run("state").Split('\n').First(l => l.StartsWith("state"));

    /// <summary>One value of the state line, such as "level" or "avatar".</summary>
    public static string Get(string name) => Regex.Match(State(), " " + name + @"=(\([^)]*\)|""[^""]*""|\S+)").Groups[1].Value;

    public static float Y(string name) => float.Parse(Get(name).Trim('(', ')').Split(", ")[1]);

    /// <summary>
    /// The input of example/level1.txt, which finishes level 1; a level started by a command needs
    /// 31 frames of fall where the program's start needs 40.
    /// </summary>
    public static string[] FinishLevel1(bool startedByCommand = false) =>
        File.ReadAllLines(Repo("example/level1.txt")).Select(l => startedByCommand && l == "wait 40" ? "wait 31" : l).ToArray();

    public static string Repo(string path)
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "Game.sln")))
        {
            dir = dir.Parent;
        }
        return Path.Combine(dir.FullName, path);
    }

    public static string TempFile() => Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-tests")).FullName, Guid.NewGuid().ToString("N"));

    /// <summary>A PlayFab title folder holding a copy of the bundled levels.</summary>
    public static string PlayFabCopy()
    {
        var dir = Directory.CreateDirectory(TempFile()).FullName;
        foreach (var file in Directory.GetFiles(Repo("src/StreamingAssets/Levels")))
        {
            File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
        }
        return dir;
    }

    private static string Capture(Action action)
    {
        var writer = new StringWriter();
        var old = Console.Out;
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return writer.ToString();
    }
}
