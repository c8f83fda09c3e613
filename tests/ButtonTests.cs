/*
 * Checks one click path: with a GUI camera and a touch manager in the scene, a click inside a
 * button's box collider sends the button's Command by name to its TargetObject, so the private
 * Pressed method runs and records the Parameters string "7" exactly once.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MessageReceiver : MonoBehaviour
{
    public List<object> received = new List<object>();
    void Pressed(object parameter) => received.Add(parameter);
}

public class ButtonTests
{
    [Fact]
    public void ClickOnButtonSendsItsCommandOnce()
    {
        TestWorld.Fresh();
        TestWorld.GuiCamera();
        new GameObject("touch").AddComponent<TouchManager>();
        var target = new GameObject("target").AddComponent<MessageReceiver>();
        var go = new GameObject("button");
        go.transform.position = new Vector3(200, 100, 0);
        go.AddComponent<BoxCollider>().size = new Vector3(80, 40, 1);
        var button = go.AddComponent<ButtonController>();
        button.TargetObject = target.gameObject;
        button.Command = "Pressed";
        button.Parameters = "7";
        Engine.Frame();

        TestWorld.Click(210, 95);

        Assert.Equal(new object[] { "7" }, target.received);
    }
}
