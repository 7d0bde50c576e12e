// Shared by the tests: a fresh run of the host with its own PlayerPrefs file and a fixed seed,
// driven by the host's own commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string prefsFile = Path.GetTempFileName();
    protected Host host;
    protected string started;

    protected GameTest()
    {
        Restart();
    }

    // A new run of the program on the same PlayerPrefs file.
    protected void Restart()
    {
        host = new Host(prefsFile, 7);
        started = host.Begin();
    }

    public void Dispose()
    {
        File.Delete(prefsFile);
    }

    protected string Do(params string[] commands)
    {
        string output = string.Concat(commands.Select(host.Run));
        Assert.DoesNotContain("error", output);
        Assert.DoesNotContain("[exception]", output);
        return output;
    }

    // Into the game; the first client orders on its way in.
    protected string Play()
    {
        return Do("call LoadingManager LoadSceneAsync Game", "wait 5");
    }

    protected static GameObject Find(string name)
    {
        return EngineHost.SceneObjects.First(o => o.name == name);
    }

    protected static string TextOf(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    protected static int Money
    {
        get { return PlayerPrefs.GetInt("money"); }
    }

    // What the hand holds, or null.
    protected static IngraCtrl Held
    {
        get { return Find("Hand").GetComponentInChildren<IngraCtrl>(); }
    }

    protected string Buy(string buyer, string item)
    {
        return Do("look " + buyer, "take", "look " + item, "take");
    }
}
