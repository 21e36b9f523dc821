// Stand-in for NGUI's EventDelegate (the NGUI UI plugin for Unity).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback _callback;

    public EventDelegate(Callback call)
    {
        _callback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        MethodInfo method = null;
        for (Type type = target.GetType(); method == null; type = type.BaseType)
        {
            method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
        }
        _callback = (Callback)Delegate.CreateDelegate(typeof(Callback), target, method);
    }

    /// <summary>
    /// Returns nothing; NGUI's EventDelegate.Execute returns a bool saying whether anything was
    /// invoked.
    /// </summary>
    public void Execute()
    {
        _callback();
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToArray())
        {
            del.Execute();
        }
    }
}
