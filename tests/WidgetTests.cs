/*
 * Checks single widgets and arena decorations. The first class builds its objects by hand on a
 * Fresh engine with no scenes loaded, so only the component under test runs. The second class uses
 * a hosted arena or a LocalizationManager made in the test. Each check runs enough frames for the
 * component to react before its state is read.
 */
using UnityEngine;
using Xunit;

public class WidgetTests
{
    [Fact]
    public void ShortPressIsATapLongPressARelease()
    {
        TestWorld.Fresh();
        // One frame starts TouchManager before any input arrives.
        new GameObject("touch").AddComponent<TouchManager>();
        Engine.Frame();
        Input.SetMouse(true, new Vector3(10, 10, 0));
        Engine.Frame();
        // A press shows as Started on the next frame. Released one frame later, it counts as a
        // tap, and a frame after that the touch list is empty.
        Assert.Equal(TouchManager.TouchLocationState.Started, TouchManager.GetState()[0].State);
        Input.SetMouse(false, Vector3.zero);
        Engine.Frame();
        Assert.True(TouchManager.GetState()[0].Tap);
        Assert.Equal(1, TouchManager.TapCount);
        Engine.Frame();
        Assert.Empty(TouchManager.GetState());

        Input.SetMouse(true, new Vector3(10, 10, 0));
        // Held for 25 frames, the same press ends as a plain release with no tap, and TapCount
        // reads 0.
        TestWorld.Frames(25);
        Input.SetMouse(false, Vector3.zero);
        Engine.Frame();
        Assert.Equal(TouchManager.TouchLocationState.Released, TouchManager.GetState()[0].State);
        Assert.False(TouchManager.GetState()[0].Tap);
        Assert.Equal(0, TouchManager.TapCount);
    }

    [Fact]
    public void HealthBarIsClampedAndALivingPlayerShowsAtLeastOnePercent()
    {
        TestWorld.Fresh();
        // The view reads scores and the round count, so both are set before its first frame.
        GameController.Scores = new int[2];
        GameController.RoundCount = 1;
        var view = new GameObject("health").AddComponent<HealthViewController>();
        view.nameText = Build.Text("name", view.transform, 0, 0);
        view.scoreCountergemPrefab = Engine.Template(new GameObject("gem")).transform;
        view.scoreCountergemPrefab.gameObject.AddComponent<tk2dSprite>();
        view.healthBar = Build.Bar("bar", view.transform, 0, 0, 100);
        Engine.Frame();
        // Each pair is hp out of a max of 10 and the expected value on the 0–100 bar. For example,
        // 20 clamps to 100, -5 to 0 and 5 gives 50. 0.01 works out to 0.1 but shows as 1, so a
        // living player is never drawn at zero.
        foreach (var (hp, shown) in new[] { (20f, 100f), (0.01f, 1f), (-5f, 0f), (5f, 50f) })
        {
            view.SetText("A", hp, 10f);
            // 150 frames give the bar time to reach its new value; the check allows 0.5 either
            // way.
            TestWorld.Frames(150);
            Assert.Equal(shown, view.healthBar.currentValue, 0.5f);
        }
    }
}

public class SceneWidgetTests
{
    [Fact]
    public void ArenaDecorationFollowsItsRules()
    {
        TestWorld.Host();
        // Fog is switched on first, so the later check proves the arena turns it off.
        RenderSettings.fog = true;
        Application.LoadLevel("matchSetup");
        TestWorld.Frames(3);
        TestWorld.Tap("Start");
        // Space starts the match, and 40 frames let the decorations move.
        Input.PressKey(KeyCode.Space);
        TestWorld.Frames(40);
        Transform camera = Camera.main.transform;
        Assert.NotEqual(Quaternion.identity, GameObject.Find("Fan").transform.localRotation);
        Assert.NotEqual(Vector3.one, GameObject.Find("Sign").transform.localScale);
        Assert.Equal(camera.position, GameObject.Find("Backdrop").transform.position);
        Transform spot = GameObject.Find("Spotlight").transform;
        // The spotlight must point at the camera: a dot product above 0.99 is within about 8
        // degrees.
        Assert.True(Vector3.Dot(spot.forward, (camera.position - spot.position).normalized) > 0.99f);
        var wire = GameObject.Find("wire").GetComponent<Quad>();
        Assert.Equal(48f, wire.Width);
        // The wire's second texture coordinate x matches its width of 48.
        Assert.Equal(48f, wire.textureCoordinates[1].x);
        Assert.False(RenderSettings.fog);
        Assert.Equal(Color.white, RenderSettings.ambientLight);
        Assert.Equal(1f, ResolutionOverride.CurrentResolutionScale);
        var bar = GameObject.Find("HealthBar P1").GetComponent<ProgressBarController>();
        Mesh mesh = bar.GetComponentInChildren<ProgressBarSprite>().GetComponent<MeshFilter>().mesh;
        // The bar mesh's vertex 1 sits at 150 times current over max, so a full bar reaches 150
        // and a half bar 75.
        Assert.Equal(150f * bar.currentValue / bar.maxValue, mesh.vertices[1].x, 2);
    }

    [Fact]
    public void TranslationComesFromTheShippedFilesAndUnknownLinesStay()
    {
        TestWorld.Fresh();
        var loaded = typeof(LocalizationManager).GetField("isLoaded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        // Clears the private static isLoaded by reflection, so the new manager loads the files
        // given below.
        loaded.SetValue(null, false);
        var manager = new GameObject("translations").AddComponent<LocalizationManager>();
        manager.language = LocalizationManager.Language.Finnish;
        manager.Translations = new[] { Build.Resource("english"), Build.Resource("finnish") };
        Engine.Frame();
        Assert.Equal("TAISTELE!", LocalizationManager.Translate("FIGHT!"));
        // A line missing from the translations comes back unchanged.
        Assert.Equal("no such line", LocalizationManager.Translate("no such line"));
    }
}
