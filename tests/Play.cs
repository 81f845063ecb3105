using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads a scene of example/Scenes.cs and plays frames, as the example program does.
static class Play
{
    public static void Scene(int index)
    {
        Scenes.Register();
        Engine.PlayerPrefsFile = Path.Combine(Path.GetTempPath(), "momies-tests-prefs.txt");
        File.Delete(Engine.PlayerPrefsFile);
        Random.InitState(1);
        Engine.Load(index);
    }

    // The level, with the player put at (x, y) before its first frame.
    public static void Level(float x = -10, float y = -2)
    {
        Scene(1);
        GameObject.Find("Player").transform.position = new Vector3(x, y, 0);
    }

    public static void Frames(int count, params KeyCode[] held)
    {
        for (int i = 0; i < count; i++) Engine.Frame(held);
    }

    // One frame with the keys down, then one with them let go.
    public static void Press(params KeyCode[] keys)
    {
        Engine.Frame(keys);
        Engine.Frame();
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
