using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in engine is one global scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the real scenes through the stand-in, as the example host does.
/// </summary>
static class Play
{
    public static void Load(string scene)
    {
        Scenes.Start(scene);
    }

    public static void Wait(float seconds)
    {
        int frames = (int)Math.Round(seconds / Time.deltaTime);
        for (int i = 0; i < frames; i++)
            Engine.Frame();
    }

    // The active object of that name, else any.
    public static GameObject Find(string name)
    {
        return Engine.objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).First();
    }

    public static T Get<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    public static void Click(string name)
    {
        Engine.objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<Button>()).First(b => b != null).onClick.Invoke();
        Engine.Flush();
    }

    // Pressed for one frame, released the next.
    public static void Tap(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Frame();
        Input.SetKey(key, false);
        Engine.Frame();
    }

    // A click of mouse button 0 at a screen point (y from the bottom).
    public static void Touch(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Tap(KeyCode.Mouse0);
    }

    public static void Walk(float horizontal, float vertical, float seconds)
    {
        Input.SetAxis("Horizontal", horizontal);
        Input.SetAxis("Vertical", vertical);
        Wait(seconds);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
    }

    // What the game writes to standard output meanwhile.
    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}
