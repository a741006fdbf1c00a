/*
 * Helpers that reload a scene with preset PlayerPrefs, step frames over a span of time, and find
 * main-camera components and active objects by path.
 */
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// starts each test from a fresh engine with the example's scenes
public static class Game
{
    public static void Load(string scene, params (string key, int value)[] prefs)
    {
        Engine.Reset();
        Scenes.Register();
        foreach (var (key, value) in prefs)
        {
            PlayerPrefs.SetInt(key, value);
        }
        // Prefs are set before the level loads, so its scripts can read them as it starts.
        Engine.LoadLevel(scene);
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        // Steps frames until the summed FrameTime reaches seconds: with a FrameTime of 0.1,
        // Wait(0.25) runs at t = 0, 0.1 and 0.2, three frames; zero or less runs none.
        for (float t = 0f; t < seconds; t += Engine.FrameTime)
        {
            Engine.Frame();
        }
    }

    public static T Cam<T>() => Camera.main.GetComponent<T>();

    public static bool Shown(string path) => GameObject.Find(path);
}
