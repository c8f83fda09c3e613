/*
 * Creates game objects with a set local transform and attaches the components each scene needs, so
 * a scene builder can describe a screen in a few calls. Obj is the base that every other helper
 * goes through. Text, Sprite, Button, Bar and Back then build on Obj, and on each other, to make
 * widgets with named children.
 */
using UnityEngine;

/// <summary>Small helpers that the scene builders share: objects, texts, sprites, buttons, cameras.</summary>
public static class Build
{
    /// <summary>
    /// The parent is assigned before the local values are written, so x, y and z are offsets in the
    /// parent's space. With a null parent they are world coordinates.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }

    /// <summary>
    /// Commit is called right away because Program.ScreenText reads CommittedText. Without it, the
    /// initial text would not be seen there until something else commits it.
    /// </summary>
    public static tk2dTextMesh Text(string name, Transform parent, float x, float y, string text = "")
    {
        var mesh = Obj(name, parent, x, y).AddComponent<tk2dTextMesh>();
        mesh.text = text;
        mesh.Commit();
        return mesh;
    }

    /// <summary>
    /// The names become the sprite's frame list, and ScreenText indexes it by spriteId. Passing
    /// several names lets one sprite show any of them.
    /// </summary>
    public static tk2dSprite Sprite(string name, Transform parent, float x, float y, params string[] spriteNames)
    {
        var sprite = Obj(name, parent, x, y).AddComponent<tk2dSprite>();
        sprite.spriteNames = spriteNames;
        return sprite;
    }

    /// <summary>A button: collider, sprite and caption children, ButtonController and ButtonSpriteController.</summary>
    public static ButtonController Button(string name, Transform parent, float x, float y, GameObject target, string command,
        string parameters = "", string caption = "", float width = 160, float height = 48)
    {
        GameObject go = Obj(name, parent, x, y);
        // The collider is sized in the same units as the position, and Program.TapPoint aims taps
        // at this collider's centre. A zero width or height leaves a box that is hard to hit.
        go.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
        // The frame names "button" and "button_pressed" are repeated in ButtonSpriteController
        // below, so the two must stay in step.
        Sprite("sprite", go.transform, 0, 0, "button", "button_pressed");
        Text("caption", go.transform, 0, 0, caption);
        var button = go.AddComponent<ButtonController>();
        button.TargetObject = target;
        button.Command = command;
        button.Parameters = parameters;
        // The caption is kept on the controller as well as on the child text, because ScreenText
        // prints button.Caption and skips texts whose parent is a button.
        button.Caption = caption;
        var sprites = go.AddComponent<ButtonSpriteController>();
        sprites.defaultTexture = "button";
        sprites.pressedTexture = "button_pressed";
        return button;
    }

    /// <summary>An orthographic GUI camera: one pixel is one unit, the screen's lower left at the origin.</summary>
    public static Camera GuiCamera(string tag = "MainCamera", string name = "GUI Camera")
    {
        // z -100 puts the camera in front of objects built at z 0. The default tag makes it
        // Camera.main, which Program.CameraOf falls back to for objects without their own view
        // camera.
        GameObject go = Obj(name, null, 0, 0, -100);
        go.tag = tag;
        var cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        go.AddComponent<tk2dCamera>();
        return cam;
    }

    /// <summary>A progress bar: ProgressBarController with its ProgressBarSprite child.</summary>
    public static ProgressBarController Bar(string name, Transform parent, float x, float y, float max)
    {
        var bar = Obj(name, parent, x, y).AddComponent<ProgressBarController>();
        // ScreenText prints currentValue "of" maxValue, so callers pass 1 for fractional bars and
        // 100 for health.
        bar.maxValue = max;
        bar.fillColor = Color.green;
        Obj("fill", bar.transform).AddComponent<ProgressBarSprite>().direction = ProgressBarSprite.Direction.LeftToRight;
        return bar;
    }

    /// <summary>A SceneLoader with a back button; Escape goes to the same scene.</summary>
    public static void Back(string scene, float x = 100, float y = 60)
    {
        var loader = Obj("SceneLoader").AddComponent<SceneLoader>();
        loader.backButtonScene = scene;
        // The button has no parent, so x and y are world positions. The default 100, 60 puts it at
        // the lower left of the GUI camera's view.
        Button("Back", null, x, y, loader.gameObject, "ChangeScene", scene, "BACK");
    }

    /// <summary>
    /// A missing resource gives null rather than an exception, because casting a null reference
    /// succeeds.
    /// </summary>
    public static TextAsset Resource(string name) => (TextAsset)Resources.Load(name, typeof(TextAsset));
}
