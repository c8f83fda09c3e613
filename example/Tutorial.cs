/*
 * Builds the tutorial scene from a camera that follows the action, a GUI camera, four blocks
 * around the play area, a ragdoll for the player driven by an on-screen joypad, and a
 * TutorialController. The controller receives templates for the movement targets, the enemy marker
 * and the finished screen, plus the popup. The welcome screen and the thumbstick hint are linked
 * to the controller and the joypad. The steps of the tutorial then run inside those components.
 */
using UnityEngine;

/// <summary>The tutorial: welcome, thumbstick, movement targets, the enemy, the finished screen.</summary>
public static partial class Scenes
{
    static void RegisterTutorial() => Engine.RegisterScene(Tutorial, TutorialScene);

    /// <summary>
    /// Makes a template holding one text child; the caller finds that text again through
    /// GetComponentInChildren&lt;tk2dTextMesh&gt;.
    /// </summary>
    static Transform TutorialTemplate(string name, string text)
    {
        GameObject go = Engine.Template(Build.Obj(name));
        Build.Text(name + "Text", go.transform, 0, 0, text);
        return go.transform;
    }

    static void TutorialScene()
    {
        // Runs before anything below reads ragdolls or joypad.
        Prefabs();
        GameObject main = Build.Obj("Main Camera", null, 0, 8, -40);
        // The MainCamera tag is what lets Unity's Camera.main find this camera.
        main.tag = "MainCamera";
        main.AddComponent<Camera>().fov = 20f;
        main.AddComponent<CameraController>().MovementSmoothness = 0.05f;
        var tutorialCamera = main.AddComponent<TutorialCamera>();
        Camera gui = Build.GuiCamera("GUICamera");
        GameObject middle = Build.Obj("MiddleCenter", gui.transform, 512, 384, 100);
        GameObject anchor = Build.Obj("JOYPAD_ANCHOR_RIGHT", gui.transform, 874, 150, 100);
        // Floor and ceiling at y -2 and 30, and walls at x -25 and 25, frame the spawn point (0,
        // 2) and all three movement targets.
        Level("Floor", 0, -2, 60, 2);
        Level("Ceiling", 0, 30, 60, 2);
        Level("Left Wall", -25, 14, 2, 34);
        Level("Right Wall", 25, 14, 2, 34);

        // The Mahatma prefab is spawned at (0, 2, 0) and turned 180 degrees about y; the cast is
        // needed because the ragdolls array holds Transforms.
        var player = ((Transform)Object.Instantiate(ragdolls[(int)CharacterNames.Mahatma], new Vector3(0, 2, 0), Quaternion.Euler(0, 180, 0)))
            .GetComponentInChildren<RagdollController>();
        var pad = ((Transform)Object.Instantiate(joypad)).GetComponent<OnscreenJoypadController>();
        // Parenting the pad to the anchor and zeroing its local position puts it at the anchor's
        // (874, 150).
        pad.transform.parent = anchor.transform;
        pad.transform.localPosition = Vector3.zero;
        pad.TargetRagdoll = player;

        GameObject root = Build.Obj("Tutorial");
        var tutorial = root.AddComponent<TutorialController>();
        tutorialCamera.tutorialController = tutorial;
        tutorial.playerRagdoll = player;
        // The enemy prefab is handed over without being instantiated, for the controller to spawn.
        tutorial.enemyRagdollPrefab = ragdolls[(int)CharacterNames.Adolf];
        tutorial.dPad = pad;
        GameObject target = Engine.Template(Build.Obj("MovementTarget"));
        target.AddComponent<MeshRenderer>();
        target.AddComponent<MovementTutorial>();
        tutorial.movementTargetPrefab = target.transform;
        // The targets sit left, right and high above the spawn, in the order of this array.
        tutorial.movementTargets = new[] { new Vector3(-6, 8, 0), new Vector3(6, 8, 0), new Vector3(0, 14, 0) };
        GameObject marker = Engine.Template(Build.Obj("EnemyMarker"));
        marker.AddComponent<MeshRenderer>();
        marker.AddComponent<EnemyTutorial>();
        tutorial.enemyTutorialPrefab = marker.transform;
        Transform finished = TutorialTemplate("TutorialFinished", "WELL DONE!");
        finished.gameObject.AddComponent<TutorialFinished>().text = finished.GetComponentInChildren<tk2dTextMesh>();
        tutorial.tutorialFinishedScreen = finished;

        var popup = Build.Obj("TutorialPopup", middle.transform, 0, 100).AddComponent<TutorialPopup>();
        popup.textMesh = Build.Text("PopupText", popup.transform, 0, 0);
        tutorial.tutorialPopup = popup;

        var welcome = Build.Obj("WelcomeScreen", middle.transform).AddComponent<WelcomeScreen>();
        welcome.welcomeText = Build.Text("WelcomeText", welcome.transform, 0, 0, "WELCOME, RECRUIT!");
        // The welcome screen gets freezeTime 2 and references to the controller and pad, which it
        // needs to pass control on.
        welcome.freezeTime = 2f;
        welcome.tutorial = tutorial;
        welcome.joyPad = pad;
        Transform hint = TutorialTemplate("ThumbstickHint", "HOLD THE STICK");
        var highlight = hint.gameObject.AddComponent<HighlightThumbStick>();
        highlight.headText = hint.GetComponentInChildren<tk2dTextMesh>();
        highlight.highlightColor = Color.green;
        highlight.hideTimer = 1f;
        welcome.joypadTutorial = hint;

        GameObject arrow = Build.Obj("TutorialArrow", null, 0, 20);
        arrow.tag = "TutorialArrow";
        arrow.AddComponent<LookAt>();
        arrow.AddComponent<TutorialArrow>();
        Build.Obj("ArrowShape", arrow.transform).AddComponent<SinScaler>().baseSize = 0f;
    }
}
