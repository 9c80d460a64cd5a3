// The start: stands in for the Unity player. `--data DIR [FILE]`: the save files live in DIR, the
// three scenes and the prefabs are registered, PreLoad is loaded, and commands are read from FILE
// or standard input (see Commands.cs) until `quit`, the end of input or Application.Quit.
using System;
using System.IO;
using UnityEngine;

public static class GameHost
{
    static bool quitting;

    /// <summary>Starts the game afresh with its save files in dataDir: the player loading PreLoad.</summary>
    public static void Boot(string dataDir)
    {
        EngineHost.Reset();
        Host.Reset();
        quitting = false;
        Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = Path.GetFullPath(dataDir);
        Prefabs.Register();
        Scenes.Register();
        EngineHost.LoadFirstScene("PreLoad");
    }

    /// <summary>Runs one command line, writing what it prints to output.</summary>
    public static void Run(string commandLine, TextWriter output)
    {
        if (quitting)
            return;
        if (!Commands.Run(commandLine, output) || EngineHost.QuitRequested)
            Quit();
    }

    /// <summary>True once `quit` or Application.Quit ended the game.</summary>
    public static bool Ended
    {
        get { return quitting; }
    }

    /// <summary>The player closing: OnApplicationQuit reaches every active script once.</summary>
    public static void Quit()
    {
        if (quitting)
            return;
        quitting = true;
        EngineHost.SendToAll("OnApplicationQuit");
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        string data = null, file = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length)
                data = args[++i];
            else
                file = args[i];
        }
        if (data == null)
        {
            Console.Error.WriteLine("usage: dotnet run --project host -- --data DIR [FILE]");
            return 2;
        }

        GameHost.Boot(data);
        TextReader input = file != null ? new StreamReader(file) : Console.In;
        string line;
        while (!GameHost.Ended && (line = input.ReadLine()) != null)
            GameHost.Run(line, Console.Out);
        GameHost.Quit();
        return 0;
    }
}
