using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// JsonUtility cannot write a bare list or a dictionary, so GameData wraps them in these.
/// </summary>
[Serializable]
public class Serialization<T>
{
    [SerializeField]
    List<T> target;

    public List<T> ToList()
    {
        return target;
    }

    public Serialization(List<T> target)
    {
        this.target = target;
    }
}

[Serializable]
public class Serialization<TKey, TValue>
{
    [SerializeField]
    List<TKey> keys;
    [SerializeField]
    List<TValue> values;

    public Dictionary<TKey, TValue> ToDictionary()
    {
        Dictionary<TKey, TValue> target = new Dictionary<TKey, TValue>();
        for (int i = 0; i < Math.Min(keys.Count, values.Count); i++)
        {
            target[keys[i]] = values[i];
        }
        return target;
    }

    public Serialization(Dictionary<TKey, TValue> target)
    {
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
    }
}
