using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine: no objects, time at 0, empty preferences in a folder of
/// its own, no ads shown, and the game's scenes registered.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected EngineTest()
    {
        Host.Reset();
        PlayerPrefs.Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        PlayerPrefs.DeleteAll();
        Debug.Quiet = true;
        Debug.Errors.Clear();
        ConsoliAds.Instance.shownPlacements.Clear();
        GameManager.isOpenWorld = false;
        GameManager.EnemyInWater = false;
        Scenes.Register();
    }

    public void Dispose()
    {
        Host.Reset();
        try { Directory.Delete(PlayerPrefs.Folder, true); } catch (IOException) { }
    }

    /// <summary>Loads a level scene and lets its intro run until the tutorial panel opens.</summary>
    protected static void StartLevel(int n)
    {
        Host.LoadScene(n);
        Host.Run(6);
    }

    protected static GameObject Find(string name) { return Host.FindAny(name); }
    protected static T Get<T>(string name) { return Host.FindAny(name).GetComponent<T>(); }
    protected static void Click(string name) { Host.Click(Host.FindAny(name)); }
}
