using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the host does: a fresh start with its own save folder, then host commands.
/// Everything the game and the stand-ins print while a command runs is returned.
/// </summary>
public static class Play
{
    public static string Dir;

    /// <summary>Starts the game with a new, empty save folder, or with the given one.</summary>
    public static string Boot(string dir = null)
    {
        Dir = dir ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        return Capture(() => { GameHost.Boot(Dir); UnityEngine.EngineHost.Run(1); });
    }

    /// <summary>Runs host commands, one a line, and returns all they printed.</summary>
    public static string Run(params string[] lines)
    {
        return Capture(() =>
        {
            foreach (string line in lines)
                GameHost.Run(line, Console.Out);
        });
    }

    /// <summary>Everything printed while a runs.</summary>
    public static string Capture(Action a)
    {
        TextWriter old = Console.Out;
        StringWriter w = new StringWriter();
        Console.SetOut(w);
        try { a(); }
        finally { Console.SetOut(old); }
        return w.ToString();
    }
}
