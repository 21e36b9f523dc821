// Stand-in for the Singular SDK (attribution service): keeps what was logged.
using System.Collections.Generic;

public static class SingularSDK
{
    public static readonly List<string> Events = new List<string>();

    public static void Event(string name)
    {
        Events.Add(name);
        UnityEngine.Debug.Log("[Singular] " + name);
    }
}
