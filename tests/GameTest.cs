using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays from a fresh world, with its own save folder and random seed, through the
/// example's host: its scenes, its commands, its keys and frames.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Log = new StringWriter();
    readonly string saveFolder = Path.Combine(Path.GetTempPath(), "forest-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Application.persistentDataPath = saveFolder;
        UnityEngine.Random.InitState(7);
        GameUtility.AllowUserInput = false;
        World.Out = Log;
        Commands.Start();
    }

    public void Dispose()
    {
        World.Reset();
        World.Out = Console.Out;
        if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
    }

    protected string SaveFile => Path.Combine(saveFolder, "savegame.json");

    protected void Play(string script)
    {
        foreach (string line in script.Split('\n')) Commands.Execute(line);
    }

    protected static GameObject Named(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static T The<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected int Count(string text) => Log.ToString().Split('\n').Count(l => l.Contains(text));

    /// <summary>Starts the forest at a map through the menu's puzzle-number field.</summary>
    protected void StartAtMap(int map) => Play($"type {map}\nclick Start\nwait 5");

    /// <summary>Walks onto the current map's place (its tile centre, 6 units short on z).</summary>
    protected void ArriveAtMap(int map) => Play($"goto 0 {Scenes.Tile * Scenes.Maps[map].z - 6}\nwait 1");

    protected void OpenDoors(params int[] ids)
    {
        foreach (int id in ids) Play($"goto Door{id}\npress Space\nwait 0.7");
    }

    protected static T[] Doors<T>() where T : OpenableObject =>
        The<GameState>().CurrentEventStage.Openables.Cast<T>().ToArray();
}
