using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine and an empty save folder for each test.</summary>
static class TestWorld
{
    public static string Fresh()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Engine.Reset();
        return dir;
    }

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
}
