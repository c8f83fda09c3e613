using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine and an empty save folder for each test.</summary>
static class TestWorld
{
    /// <summary>A free loopback port for the game server that the event tests listen on.</summary>
    public static readonly int ServerPort = FreePort();

    static int FreePort()
    {
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void PointTheGameAtThisMachine() =>
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + ServerPort);

    public static string Fresh()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Engine.Reset();
        return dir;
    }

    /// <summary>A fresh engine with the host's scenes, on the splash screen; the save is in dir (or a new folder).</summary>
    public static void Host(string dir = null)
    {
        if (dir == null) Fresh();
        else
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
            Engine.Reset();
        }
        // The game's statics outlive a scene, as they would a run's scenes; a new run starts them afresh.
        LoadingScreen.IsTutorial = false;
        TournamentButton.TournamentActive = false;
        TutorialController.TutorialActive = false;
        GameController.RoundCount = 2;
        GameController.AIDifficulty = 0;
        GameController.EnableAI = new bool[2];
        Scenes.Register();
        Engine.LoadNow("splashScreen");
        Frames(2);
    }

    /// <summary>Taps the named object as the host's tap command does.</summary>
    public static void Tap(string name)
    {
        Vector3 p = Program.TapPoint(name);
        Click(p.x, p.y);
    }

    /// <summary>Presses, moves over six frames and releases, as the host's swipe command does.</summary>
    public static void Swipe(float x1, float y1, float x2, float y2)
    {
        for (int i = 0; i <= 6; i++)
        {
            Input.SetMouse(true, Vector3.Lerp(new Vector3(x1, y1, 0), new Vector3(x2, y2, 0), i / 6f));
            Engine.Frame();
        }
        Input.SetMouse(false, new Vector3(x2, y2, 0));
        Frames(3);
    }

    public static string Text(string name) => GameObject.Find(name).GetComponent<tk2dTextMesh>().CommittedText;

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Frame();
    }

    /// <summary>Presses the mouse at a screen point for one frame, then releases it for three.</summary>
    public static void Click(float x, float y)
    {
        Input.SetMouse(true, new Vector3(x, y, 0));
        Engine.Frame();
        Input.SetMouse(false, new Vector3(x, y, 0));
        Frames(3);
    }

    public static Camera GuiCamera()
    {
        var go = new GameObject("GUI camera") { tag = "MainCamera" };
        go.transform.position = new Vector3(0, 0, -10);
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        return cam;
    }

    /// <summary>Plays the match behind the loading screen to its end; the AI loses every round unless the player should.</summary>
    public static void PlayMatch(bool playerWins)
    {
        Input.PressKey(KeyCode.Space);
        Frames(1);
        while (!GameController.MatchHasEnded)
        {
            for (int i = 0; i < 300 && GameController.State != GameController.GameState.Fight; i++) Engine.Frame();
            GameController.RagDolls[playerWins ? 1 : 0].Health = 0;
            Frames(2);
            if (GameController.MatchHasEnded) break;
            Frames(100);
            Input.PressKey(KeyCode.Space);
            Frames(1);
        }
        Frames(100);
    }
}
