// Stand-ins for the ad SDK (GBNHZinit, GBNHZshow) and the analytics wrapper (LANRIDORFlurry):
// no network and no real ads; they print what they are asked to do.
using System;

public static class GBNHZinit
{
    // With nothing to load, each listener hears at once that loading is done.
    public static void AddOnLoadListener(Action<bool> listener)
    {
        listener(true);
    }

    public static void RemoveOnLoadListener(Action<bool> listener)
    {
    }
}

public class GBNHZshow
{
    public static readonly GBNHZshow Instance = new GBNHZshow();

    public void Show(string place)
    {
        Console.WriteLine("[ad] " + place);
    }
}

public class LANRIDORFlurry
{
    public static readonly LANRIDORFlurry Instance = new LANRIDORFlurry();

    public void pSetEventStr(string eventName)
    {
        Console.WriteLine("[event] " + eventName);
    }

    public void pSetEventKeyVal(string key, string value)
    {
        Console.WriteLine("[event] " + key + ": " + value);
    }
}
