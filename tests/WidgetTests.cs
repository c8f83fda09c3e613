using UnityEngine;
using Xunit;

public class WidgetTests
{
    [Fact]
    public void ShortPressIsATapLongPressARelease()
    {
        TestWorld.Fresh();
        new GameObject("touch").AddComponent<TouchManager>();
        Engine.Frame();
        Input.SetMouse(true, new Vector3(10, 10, 0));
        Engine.Frame();
        Assert.Equal(TouchManager.TouchLocationState.Started, TouchManager.GetState()[0].State);
        Input.SetMouse(false, Vector3.zero);
        Engine.Frame();
        Assert.True(TouchManager.GetState()[0].Tap);
        Assert.Equal(1, TouchManager.TapCount);
        Engine.Frame();
        Assert.Empty(TouchManager.GetState());

        Input.SetMouse(true, new Vector3(10, 10, 0));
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
        GameController.Scores = new int[2];
        GameController.RoundCount = 1;
        var view = new GameObject("health").AddComponent<HealthViewController>();
        view.nameText = Build.Text("name", view.transform, 0, 0);
        view.scoreCountergemPrefab = Engine.Template(new GameObject("gem")).transform;
        view.scoreCountergemPrefab.gameObject.AddComponent<tk2dSprite>();
        view.healthBar = Build.Bar("bar", view.transform, 0, 0, 100);
        Engine.Frame();
        foreach (var (hp, shown) in new[] { (20f, 100f), (0.01f, 1f), (-5f, 0f) })
        {
            view.SetText("A", hp, 10f);
            TestWorld.Frames(150);
            Assert.Equal(shown, view.healthBar.currentValue, 0.5f);
        }
    }
}
