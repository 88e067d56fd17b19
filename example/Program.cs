/*
 * The start: plays the game through the engine stand-in, doing the engine's part and no more. It
 * makes the first level, runs frames, reports the player's presses and what the car meets, and
 * prints what each screen shows, from the start-up screen to a finished and a crashed level.
 */
using System;
using UnityEngine;

static class Program
{
    static string last;

    // Runs frames, then prints what the last one drew, under the level that drew it, if it changed.
    static void Frames(int count = 1)
    {
        string level = null;
        for (int n = 0; n < count; n++)
        {
            level = Application.loadedLevelName;
            Engine.Frame();
        }
        string screen = $"[{level}] " + string.Join(" | ", Engine.Drawn);
        if (screen != last) Console.WriteLine(screen);
        last = screen;
    }

    static void RunUntil(string level)
    {
        do Frames(); while (Application.loadedLevelName != level);
        Frames();
    }

    static void Main()
    {
        Screen.width = 800;
        Screen.height = 480;
        Level.StartUp();
        RunUntil("menu");

        // No menu script is in the code: pick level 1 the way MainControl's buttons load a level.
        DATA.levelToLoad = "level1";
        Application.LoadLevel("levelload");
        RunUntil("level1");

        Engine.Press("play");
        Frames();
        Input.SetAxis("Gas", 1);
        Frames(50);
        Input.SetAxis("Gas", 0);
        Console.WriteLine($"motor torque while holding Gas: {Level.car.wrl.motorTorque}");

        Level.car.gameObject.SendMessage("OnTriggerEnter", Level.pickup.GetComponent<Collider>());
        Level.car.gameObject.SendMessage("OnTriggerEnter", Level.resetPoints[1].GetComponent<Collider>());
        Console.WriteLine($"extraSpeed: {Level.car.extraSpeed}, resetCnt: {Level.car.resetCnt}");
        Level.finish.SendMessage("OnTriggerEnter", Level.carCollider);
        Frames();
        Console.WriteLine($"stage record: {PlayerPrefs.GetFloat("timeL1"):F2} s, lastLvl {PlayerPrefs.GetInt("lastLvl")}");

        Engine.Press("replay");
        RunUntil("level1");
        Engine.Press("play");
        Frames(10);
        Level.car.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = Level.fail });
        Frames();
        Console.WriteLine($"ads asked for: Leadbolt {Leadbolt.InterstitialsShown}, AppLovin {AppLovin.InterstitialsShown}, " +
                          $"DirectTap {DirectTapPluginAndroid.FullScreen.Shown}");
    }
}
