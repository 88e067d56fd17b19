using UnityEngine;

/// <summary>Starts each test from a clean engine, and plays a level as the example builds it.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        Screen.width = 800;
        Screen.height = 480;
    }

    protected static Car Car => Level.car;

    protected static void StartLevel(int number = 1, string levelType = "race", bool play = true)
    {
        Level.Data();
        Level.Build(number, levelType);
        Engine.Frame();
        if (!play) return;
        Engine.Press("play");
        Engine.Frame();
    }

    protected static GameObject Thing(string tag)
    {
        var thing = new GameObject(tag) { tag = tag };
        thing.AddComponent<Collider>();
        return thing;
    }

    /// <summary>What the engine reports when other's trigger meets target's.</summary>
    protected static void Enter(Component target, GameObject other) =>
        target.gameObject.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
}
