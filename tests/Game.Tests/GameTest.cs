using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

// Every test starts from an empty engine and a new player, with its saved data in a folder of its own run.
public abstract class GameTest : IDisposable
{
    protected static readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    Servers.WebServer web;
    string translations;

    [ModuleInitializer]
    internal static void UseTemporaryDataFolder()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        // No web service unless a test starts one: a closed port on this machine.
        Environment.SetEnvironmentVariable("GAME_WEB_URL", "http://127.0.0.1:" + FreePort() + "/");
    }

    protected GameTest()
    {
        Engine.Reset();
        // The game's random choices (pickups, prizes, the AI) come out the same in every run.
        UnityEngine.Random.InitState(1);
        BuildList.Register();
        PlayerPrefs.DeleteAll();
        PlayerData.CheckPlayerPrefs();
        // No ad or store screen of an earlier test is still thought to be open (the app came back from none).
        MenuSceneScript.isInAdVideo = MenuSceneScript.isInDroneBattlesVideo = false;
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        if (web != null) web.Stop();
        Environment.SetEnvironmentVariable("GAME_TRANSLATIONS_DIR", null);
        if (translations != null) Directory.Delete(translations, true);
    }

    protected static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>Starts the web service stand-in on a free loopback port with an empty player table, and points the game at it.
    /// Called again, it starts a new one on the same table; with frenchFile it also serves that text as the French file.</summary>
    protected void StartWebService(string frenchFile = null)
    {
        int port = FreePort();
        if (web == null) Environment.SetEnvironmentVariable("GAME_SERVER_DATA", Path.Combine(DataDir, "web-" + port, "players.json"));
        else web.Stop();
        if (frenchFile != null)
        {
            translations = Path.Combine(DataDir, "translations-" + port);
            Directory.CreateDirectory(translations);
            File.WriteAllText(Path.Combine(translations, "fr.txt"), frenchFile);
        }
        Environment.SetEnvironmentVariable("GAME_TRANSLATIONS_DIR", translations);
        web = new Servers.WebServer(port);
        web.Start();
        Environment.SetEnvironmentVariable("GAME_WEB_URL", "http://127.0.0.1:" + port + "/");
    }

    /// <summary>Loads a scene of the start's build list and runs its first frame.</summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step(0.02f);
    }

    /// <summary>Runs frames of game time.</summary>
    protected static void Run(float seconds, float frame = 0.02f)
    {
        for (float t = 0; t < seconds; t += frame) Engine.Step(frame);
    }

    /// <summary>Runs frames for seconds of real time, so that web replies under way arrive.</summary>
    protected static void RunRealTime(double seconds)
    {
        var until = DateTime.UtcNow.AddSeconds(seconds);
        RunUntil(() => DateTime.UtcNow > until);
    }

    /// <summary>Runs frames until the condition holds (web replies arrive in real time), at most 10 s of real time.</summary>
    protected static bool RunUntil(Func<bool> condition, float frame = 0.02f)
    {
        var until = DateTime.UtcNow.AddSeconds(10);
        while (!condition())
        {
            if (DateTime.UtcNow > until) return false;
            Engine.Step(frame);
            Thread.Sleep(2);
        }
        return true;
    }
}
