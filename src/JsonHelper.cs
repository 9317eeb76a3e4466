/*
 * Wraps arrays in an object with one Info field, because JsonUtility handles objects, not
 * top-level arrays, so input must look like {"Info":[...]}.
 */
using System;
using UnityEngine;
 
public static class JsonHelper
{
    public static T[] FromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Info;
    }
 
    public static string ToJson<T>(T[] array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Info = array;
        return JsonUtility.ToJson(wrapper);
    }
    [Serializable]
    private class Wrapper<T>
    {
        public T[] Info;
    }
}
