// The game started once for all tests, as the example starts it, with its save data in a fresh folder
// and no game server; the tests run one at a time on it.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
    static bool started;

    protected World()
    {
        if (!started)
        {
            started = true;
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:9/");
            Scenes.paced = false;
            Scenes.Register();
            Scenes.BuildPersistent();
            Host.Start("first_scene");
            // the start's sign-up finds no server
            RunUntil(() => SystemManagerSingleton.err != null);
        }
        Host.errors.Clear();
    }

    /// <summary>Runs frames at a phone's pace until the condition holds, for at most five seconds.</summary>
    protected static void RunUntil(Func<bool> condition)
    {
        for (int i = 0; i < 250 && !condition(); i++)
        {
            Scenes.Frame();
            System.Threading.Thread.Sleep(20);
        }
        Assert.True(condition());
    }

    /// <summary>Loads a scene with the select state back at its start.</summary>
    protected static void Load(string scene, int stageNo = 0)
    {
        SystemManagerSingleton.clearCount = 0;
        SystemManagerSingleton.stageNo = stageNo;
        SystemManagerSingleton.stageId = 0;
        SystemManagerSingleton.hardFlg = false;
        SystemManagerSingleton.pauseFlg = false;
        SystemManagerSingleton.lockButton = null;
        SystemManagerSingleton.isJustAfterClick = false;
        Application.LoadLevel(scene);
        Scenes.Run(0.1f);
        Assert.Equal(scene, Application.loadedLevelName);
    }

    protected static T Get<T>(string name) { return Scenes.Find(name).GetComponent<T>(); }

    public void Dispose()
    {
        Assert.Empty(Host.errors);
    }
}
