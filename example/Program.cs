/*
 * Runs the game from console commands. Main registers the scenes, loads the splash scene, then
 * reads lines and turns each into simulated input or a query. Frames advances the engine at the
 * engine's frame time against a stopwatch. A tap presses the mouse for one frame and then releases
 * it, and a swipe walks seven points between two positions. ScreenText lists what the current
 * scene shows. TapPoint uses the same projection as ScreenText, so a point printed for a button
 * can be tapped back by name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The host: registers the scene builders, loads "splashScreen", then runs typed commands, one a
/// line, stepping frames at a fixed 1/30 s.
/// </summary>
public static class Program
{
    const string Help = "commands: frames N | tap X Y | tap NAME | swipe X1 Y1 X2 Y2 | key NAME | axis NAME VALUE | pause | resume | screen | quit";

    public static int Main()
    {
        // Invariant culture makes the parsing of numbers and the printing of positions use "." on
        // every machine, for this thread and for new threads.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The game server stand-in on this machine, unless the setting names another.
        if (Environment.GetEnvironmentVariable("GAME_SERVER_URL") == null)
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:65065");
        Scenes.Register();
        // Two frames run before the prompt so the splash scene can update before the first command
        // is read.
        Engine.LoadNow("splashScreen");
        Frames(2);
        Console.WriteLine(Help);
        string line;
        // The loop ends when the game asks to quit, when input ends, or on the word "quit".
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            List<string> words = Split(line);
            if (words.Count == 0) continue;
            if (words[0] == "quit") break;
            // Only the listed exception types are caught. For example, "frames x" gives a
            // FormatException and reprints the help, while any other type of exception ends Main.
            try { Run(words); }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is InvalidOperationException)
            {
                Console.WriteLine("? " + e.Message + "\n" + Help);
            }
        }
        // OnApplicationQuit is broadcast whichever way the loop ended.
        Engine.Broadcast("OnApplicationQuit");
        return 0;
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Run(List<string> w)
    {
        switch (w[0])
        {
            case "frames": Frames(int.Parse(w[1])); break;
            case "tap":
                // Two numeric words give a point, as in "tap 512 300". Otherwise the second word
                // is an object name, as in "tap Start", resolved by TapPoint. The press lasts one
                // frame, and three more frames let the release take effect.
                Vector3 p = w.Count == 3 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? new Vector3(F(w[1]), F(w[2]), 0) : TapPoint(w[1]);
                Input.SetMouse(true, p);
                Frames(1);
                Input.SetMouse(false, p);
                Frames(3);
                break;
            case "swipe":
                Vector3 a = new Vector3(F(w[1]), F(w[2]), 0), b = new Vector3(F(w[3]), F(w[4]), 0);
                // i runs from 0 to 6, so seven positions are each held for one frame. A swipe from
                // x 0 to x 600 moves 100 per step.
                for (int i = 0; i <= 6; i++)
                {
                    Input.SetMouse(true, Vector3.Lerp(a, b, i / 6f));
                    Frames(1);
                }
                Input.SetMouse(false, b);
                Frames(3);
                break;
            case "key":
                // The key name is matched ignoring case, so "key escape" works. An unknown name
                // throws an ArgumentException, which Main catches.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                Frames(1);
                break;
            // Setting an axis advances no frame; a later command such as frames lets the game see
            // it.
            case "axis": Input.SetAxis(w[1], F(w[2])); break;
            case "pause": Engine.Broadcast("OnApplicationPause", true); break;
            case "resume": Engine.Broadcast("OnApplicationPause", false); break;
            case "screen": Console.Write(ScreenText()); break;
            default: throw new ArgumentException("unknown command " + w[0]);
        }
    }

    static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
    static double nextFrame;

    /// <summary>Runs frames in real time, one each 1/30 s, as the engine does (the game also reads the wall clock).</summary>
    public static void Frames(int n)
    {
        // If the loop fell behind, or sat waiting for input, the schedule restarts from now
        // instead of running frames back to back to catch up.
        nextFrame = Math.Max(nextFrame, clock.Elapsed.TotalSeconds);
        for (int i = 0; i < n && !Engine.QuitRequested; i++)
        {
            Engine.Frame();
            nextFrame += Engine.FrameTime;
            double wait = nextFrame - clock.Elapsed.TotalSeconds;
            // It sleeps only when ahead of schedule. A slow frame makes the next one start at
            // once.
            if (wait > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(wait));
        }
    }

    /// <summary>Words split at spaces; a quoted word may hold spaces.</summary>
    static List<string> Split(string line)
    {
        // A quote toggles quoted mode and is dropped, so `tap "Player1 Next"` gives the words tap
        // and Player1 Next. Several spaces in a row give no empty words, but "" alone gives one
        // empty word.
        var words = new List<string>();
        var word = new StringBuilder();
        bool quoted = false, any = false;
        foreach (char c in line.Trim())
        {
            if (c == '"') { quoted = !quoted; any = true; }
            else if (c == ' ' && !quoted) { if (any) words.Add(word.ToString()); word.Clear(); any = false; }
            else { word.Append(c); any = true; }
        }
        if (any) words.Add(word.ToString());
        return words;
    }

    /// <summary>Shown unless its renderer (a button: its first child's) is switched off.</summary>
    static bool Visible(GameObject g)
    {
        // A button's own object has no renderer, so the first renderer among its children decides.
        // An object with no renderer at all counts as visible.
        Renderer r = g.GetComponent<ButtonController>() != null ? g.GetComponentInChildren<Renderer>() : g.renderer;
        return r == null || r.enabled;
    }

    /// <summary>
    /// The button's own view camera is used when set. Every other object, and a button without one,
    /// falls back to Camera.main.
    /// </summary>
    static Camera CameraOf(GameObject g) => g.GetComponent<ButtonController>()?.viewCamera ?? Camera.main;

    /// <summary>The screen point of the centre of the named object's collider, as its camera sees it.</summary>
    public static Vector3 TapPoint(string name)
    {
        // Only objects with an existing, enabled collider qualify. When names repeat, the first
        // one in SceneObjects order wins.
        GameObject g = Engine.SceneObjects().FirstOrDefault(o => o.name == name && o.collider != null && o.collider.enabled)
            ?? throw new ArgumentException("no visible object named " + name);
        return PointOf(g);
    }

    static Vector3 PointOf(GameObject g)
    {
        // The collider's local centre is moved to world space and then projected. Coordinates are
        // rounded to whole pixels with banker's rounding, so 511.6 becomes 512 and 512.5 becomes
        // 512.
        Vector3 s = CameraOf(g).WorldToScreenPoint(g.transform.TransformPoint(g.collider.center));
        return new Vector3((float)Math.Round(s.x), (float)Math.Round(s.y), 0);
    }

    /// <summary>
    /// Newlines are replaced so each entry stays on one output line.
    /// </summary>
    static string Quote(string s) => "\"" + s.Replace("\n", " / ") + "\"";

    /// <summary>The loaded scene and what is visible: texts, buttons, bars, sprites, fighters' heads and targets.</summary>
    public static string ScreenText()
    {
        var o = new StringBuilder("scene " + Application.loadedLevelName + "\n");
        // GUI objects lie in the pixel space of the orthographic camera; those off the screen are not shown.
        Camera gui = Engine.SceneObjects().Select(g => g.camera).FirstOrDefault(c => c != null && c.orthographic);
        string Pixel(Camera c, GameObject g)
        {
            Vector3 p = c.WorldToScreenPoint(g.transform.position);
            return Math.Round(p.x) + " " + Math.Round(p.y);
        }
        bool OnScreen(GameObject g)
        {
            if (gui == null) return true;
            Vector3 p = gui.WorldToScreenPoint(g.transform.position);
            // The bounds are inclusive, so an object exactly on the screen's edge is still listed.
            return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
        }
        var shown = Engine.SceneObjects().Where(g => Visible(g) && OnScreen(g)).ToList();
        bool InButton(GameObject g) => g.transform.parent != null && g.transform.parent.GetComponent<ButtonController>() != null;
        foreach (GameObject g in shown)
        {
            var text = g.GetComponent<tk2dTextMesh>();
            // Button captions and texts that are blank after trimming are skipped, because each
            // button already prints its own caption.
            if (text != null && !InButton(g) && text.CommittedText.Trim().Length > 0)
                o.AppendLine("  text   " + g.name + " " + Quote(text.CommittedText) + (gui == null ? "" : " at " + Pixel(gui, g)));
            var button = g.GetComponent<ButtonController>();
            // A button is listed only when it has a collider and a camera to project it, the same
            // inputs that TapPoint needs.
            if (button != null && g.collider != null && CameraOf(g) != null)
            {
                Vector3 t = PointOf(g);
                o.AppendLine("  button " + g.name + " " + Quote(button.Caption ?? "") + " " + button.State + " at " + t.x + " " + t.y);
            }
            var bar = g.GetComponent<ProgressBarController>();
            if (bar != null)
                o.AppendLine("  bar    " + g.name + " " + bar.currentValue.ToString("0.##") + " of " + bar.maxValue.ToString("0.##"));
            var sprite = g.GetComponent<tk2dSprite>();
            // A sprite whose alpha is 0.01 or less counts as hidden. Its frame name is printed
            // only when spriteId is a valid index.
            if (sprite != null && !InButton(g) && sprite.color.a > 0.01f)
            {
                string spriteName = sprite.spriteId >= 0 && sprite.spriteId < sprite.spriteNames.Length ? " " + sprite.spriteNames[sprite.spriteId] : "";
                o.AppendLine("  sprite " + g.name + " id " + sprite.spriteId + spriteName + " " + sprite.color);
            }
        }
        // Heads are listed for every ragdoll controller in the scene that has a head, with
        // playerID shown counted from 1.
        foreach (RagdollController r in Engine.SceneObjects().Select(g => g.GetComponent<RagdollController>()).Where(r => r != null))
            if (r.head != null)
                o.AppendLine("  head   player " + (r.playerID + 1) + " " + r.CharacterName + " at " + r.head.position + " health " + r.Health.ToString("0.##"));
        // Each movement tutorial in the scene adds a line with its current target position.
        foreach (MovementTutorial m in Engine.SceneObjects().Select(g => g.GetComponent<MovementTutorial>()).Where(m => m != null))
            o.AppendLine("  target at " + m.targetPosition);
        return o.ToString();
    }
}
