// Shared by the tests: a fresh run of the host with its own PlayerPrefs file and a fixed seed,
// driven by the host's own commands.
using System;
using System.Collections.Generic;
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
        host = new Host(prefsFile, 2);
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

    protected static IngraCtrl Item(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<IngraCtrl>().First(i => i.name == name);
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

    protected static bool Shown(string name)
    {
        return Find(name).activeSelf;
    }

    protected static string Jar(GM.ObjectType type)
    {
        switch (type)
        {
            case GM.ObjectType.pozzy: return "Pozzy";
            case GM.ObjectType.milk: return "Milk";
            case GM.ObjectType.jam: return "Jam";
            case GM.ObjectType.chocolate_top: return "ChocolateTop";
            case GM.ObjectType.glaze_top: return "GlazeTop";
            case GM.ObjectType.jam_top: return "JamTop";
            case GM.ObjectType.cunjut: return "CunjutJar";
            case GM.ObjectType.candy: return "CandyJar";
            default: return "NutsJar";
        }
    }

    // Names, not ToString: some values have an alias.
    protected static string Size(GM.ObjectType donut)
    {
        return "SML".Substring(donut - GM.ObjectType.donutS_raw, 1);
    }

    protected static string Name(GM.ObjectType drinkOrDonut)
    {
        return drinkOrDonut < GM.ObjectType.donutS_raw ? "drink" + (drinkOrDonut - GM.ObjectType.drink1 + 1) : "donut" + Size(drinkOrDonut) + "_raw";
    }

    // Dough on the work tray, cut, pressed by the form of that size: a raw donut on the tray.
    protected void DonutOnTray(GM.ObjectType size, List<int> stages = null)
    {
        Buy("BuyDough", "dough");
        Step(stages, "look WorkTray", "take");
        Step(stages, "look dough", "cut", "wait 1");
        Step(stages, "look Form" + Size(size), "take", "look dough_quad", "take", "wait 1");
    }

    // The whole donut line for the open order; returns the help stage after each step.
    protected int[] MakeDonut()
    {
        var order = GM.Inst.BurgerOrder;
        string donut = Name(order[0]);
        var stages = new List<int>();
        DonutOnTray(order[0], stages);
        Step(stages, "look WorkTray", "take", "look Stove", "take");
        Step(stages, "wait 10.5", "look Injector", "take", "look " + Jar(order[1]), "take", "look " + donut, "take");
        Step(stages, "look " + donut, "take", "look " + Jar(order[2]), "take");
        Step(stages, "look " + donut, "take", "look WorkTray", "take");
        Step(stages, "look " + Jar(order[3]), "take", "look " + donut, "take");
        return stages.ToArray();
    }

    private void Step(List<int> stages, params string[] commands)
    {
        Do(commands);
        stages?.Add(GM.Inst.currentStage);
    }

    // A glass filled at the machine of that drink, carried in the hand.
    protected void Drink(GM.ObjectType drink)
    {
        Buy("BuyGlass", "glass");
        Do("look D" + Name(drink).Substring(1), "take", "wait 5.5", "look " + Name(drink), "take");
    }
}
