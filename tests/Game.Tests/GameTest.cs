using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

// Every test starts from an empty engine and a new player, with its saved data in a folder of its own run.
public abstract class GameTest
{
    [ModuleInitializer]
    internal static void UseTemporaryDataFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
    }

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        PlayerData.CheckPlayerPrefs();
    }

    protected static void Run(float seconds, float frame = 0.02f)
    {
        for (float t = 0; t < seconds; t += frame) Engine.Step(frame);
    }
}
