using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game with a PlayerPrefs file of its own, feeds it typed commands and keeps what it printed.
public static class Start
{
    private static StringWriter _output;

    public static string Output => _output.ToString();

    public static void Begin(string prefs = "OpeningShowed=1")
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "shadow-game-test-prefs.txt");
        File.WriteAllText(PlayerPrefs.path, prefs);
        _output = new StringWriter();
        Console.SetOut(_output);
        Program.Begin();
    }

    public static void Do(string commands)
    {
        foreach (var line in commands.Split("; "))
        {
            Program.Do(line);
        }
    }

    // Starts the game and loads the level of that build index, as its door would.
    public static void Level(int index, string prefs = "OpeningShowed=1")
    {
        Begin(prefs);
        UnityEngine.SceneManagement.SceneManager.LoadScene(index);
        Do("wait 0.02");
    }

    public static Movement Ball(string surface) => GameObject.Find(surface + "/ball").GetComponent<Movement>();

    public static int Bullets => Engine.objects.Count(g => g.name == "Bullet" && g.activeInHierarchy);

    public static GameObject Find(string name) => GameObject.Find(name);

    public static Vector3 Position(string name) => GameObject.Find(name).transform.position;

    // Clicks the screen point where the main camera now sees the world point.
    public static void Click(Vector3 world)
    {
        var v = Camera.main.WorldToViewportPoint(world);
        Do($"click {v.x * 1920} {v.y * 1080}");
    }
}
