using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 消息中心：按名字注册监听、广播消息。
/// A listener added twice is kept twice and called twice; RemoveListener takes one of them away.
/// A broadcast reaches the listeners whose argument types match the broadcast's.
/// </summary>
public class NotificationManager : SingletonUnity<NotificationManager>
{
    private Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

    public void AddListener(string name, Action listener)
    {
        Add(name, listener);
    }

    public void AddListener<T>(string name, Action<T> listener)
    {
        Add(name, listener);
    }

    public void AddListener<T, U>(string name, Action<T, U> listener)
    {
        Add(name, listener);
    }

    public void RemoveListener(string name, Action listener)
    {
        Remove(name, listener);
    }

    public void RemoveListener<T>(string name, Action<T> listener)
    {
        Remove(name, listener);
    }

    public void RemoveListener<T, U>(string name, Action<T, U> listener)
    {
        Remove(name, listener);
    }

    public void Broadcast(string name)
    {
        foreach (Delegate d in Get(name))
        {
            Action action = d as Action;
            if (action != null)
            {
                action();
            }
        }
    }

    public void Broadcast<T>(string name, T arg)
    {
        foreach (Delegate d in Get(name))
        {
            Action<T> action = d as Action<T>;
            if (action != null)
            {
                action(arg);
            }
        }
    }

    public void Broadcast<T, U>(string name, T arg1, U arg2)
    {
        foreach (Delegate d in Get(name))
        {
            Action<T, U> action = d as Action<T, U>;
            if (action != null)
            {
                action(arg1, arg2);
            }
        }
    }

    private void Add(string name, Delegate listener)
    {
        if (!listeners.ContainsKey(name))
        {
            listeners[name] = new List<Delegate>();
        }
        listeners[name].Add(listener);
    }

    private void Remove(string name, Delegate listener)
    {
        if (listeners.ContainsKey(name))
        {
            listeners[name].Remove(listener);
        }
    }

    // A copy, so a listener may add or remove listeners while the broadcast runs.
    private List<Delegate> Get(string name)
    {
        if (!listeners.ContainsKey(name))
        {
            return new List<Delegate>();
        }
        return new List<Delegate>(listeners[name]);
    }
}
