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
        int frames = (int)System.Math.Round(seconds / Time.deltaTime);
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
        Engine.objects.First(o => o.name == name && o.activeInHierarchy).GetComponent<Button>().onClick.Invoke();
        Engine.Flush();
    }
}
