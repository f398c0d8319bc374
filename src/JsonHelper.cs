using System;
using UnityEngine;

/// <summary>
/// JsonUtility cannot store a bare array, so the array goes inside a wrapper object.
/// </summary>
public static class JsonHelper
{
    public static string ToJson<T>(T[] array)
    {
        return JsonUtility.ToJson(new Wrapper<T> { Items = array });
    }

    public static T[] FromJson<T>(string json)
    {
        return JsonUtility.FromJson<Wrapper<T>>(json).Items;
    }

    [Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }
}
