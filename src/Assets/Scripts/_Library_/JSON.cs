/*
 * Converts values to and from JSON with Unity's JsonUtility by wrapping them in a serializable
 * Packer whose one Datas field holds the value, so the text has the form {"Datas": ...}.
 * Dictionaries are first turned into arrays of key/value pair objects and then packed the same
 * way. Parse<Tk, Tv> rebuilds a dictionary from such an array.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// JSON 转换
/// </summary>
public class JSON
{
    /// <summary>
    /// JsonUtility serializes the fields of an object, not bare arrays or primitives, so the value
    /// is wrapped in this one-field class.
    /// </summary>
    [Serializable]
    public class Packer<T>
    {
        public T Datas;
    }

    [Serializable]
    public class DictConver<Tk, Tv>
    {
        public Tk key;
        public Tv value;
    }

    [Serializable]
    public class DictConverS<T>
    {
        public string key;
        public T value;
    }

    [Serializable]
    public class DictConverI<T>
    {
        public int key;
        public T value;
    }

#region parse

    public static string Stringify<T>(T obj)
    {
        Packer<T> packer = new Packer<T>();
        packer.Datas = obj;
        return JsonUtility.ToJson(packer);
    }

    public static string Stringify<T>(Packer<T> packer)
    {
        return JsonUtility.ToJson(packer);
    }


    /// <summary>
    /// Reads only the Datas field, so it expects text in the Packer form that Stringify writes.
    /// </summary>
    public static T Parse<T>(string json)
    {
        return JsonUtility.FromJson<Packer<T>>(json).Datas;
    }

#endregion


    /// <summary>
    /// Example: {1: "a"} becomes {"Datas":[{"key":1,"value":"a"}]}. The pairs follow the
    /// dictionary's enumeration order.
    /// </summary>
    public static string Stringify<T>(Dictionary<int, T> dict)
    {
        DictConver<int, T>[] datas = new DictConver<int, T>[dict.Keys.Count];
        int i = 0;
        foreach (var kv in dict)
        {
            datas[i++] = new DictConver<int, T>()
            {
                key = kv.Key,
                value = kv.Value
            };
        }

        return Stringify(datas);
    }

    public static string Stringify<T>(Dictionary<string, T> dict)
    {
        DictConver<string, T>[] datas = new DictConver<string, T>[dict.Keys.Count];
        int i = 0;
        foreach (var kv in dict)
        {
            datas[i++] = new DictConver<string, T>()
            {
                key = kv.Key,
                value = kv.Value
            };
        }

        return Stringify(datas);
    }

    private static string Stringify<Tk, Tv>(Dictionary<Tk, Tv> dict)
    {
        DictConver<Tk, Tv>[] datas = new DictConver<Tk, Tv>[dict.Keys.Count];
        int i = 0;
        foreach (var kv in dict)
        {
            datas[i++] = new DictConver<Tk, Tv>()
            {
                key = kv.Key,
                value = kv.Value
            };
        }

        return Stringify(datas);
    }


    public static Dictionary<Tk, Tv> Parse<Tk, Tv>(string json)
    {
        DictConver<Tk, Tv>[] datas = JsonUtility.FromJson<Packer<DictConver<Tk, Tv>[]>>(json).Datas;

        Dictionary<Tk, Tv> result = new Dictionary<Tk, Tv>();

        // Assigning by key means a key repeated in the array keeps its last value instead of
        // throwing.
        foreach (var data in datas)
        {
            result[data.key] = data.value;
        }

        return result;
    }
}
