/*
 * Adds JavaScript-like lookups on top of Dictionary and List. String-keyed dictionaries can also
 * be indexed by int or enum through their text form, and variant getters return default(T) for
 * missing entries. A read-only config array repeats its last value past the end, and the enum
 * helpers fill a dictionary with one entry per enum member name.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// JS 常规 数据结构
/// </summary>
public class JsDict<T> : Dictionary<string, T>
{
    /// <summary>
    /// Calls onCreate once for each enum member name and stores the result under that name,
    /// overwriting any entry already there.
    /// </summary>
    public static void AddFormEnum<TEnum>(JsDict<T> dict, Func<string, T> onCreate) where TEnum : Enum
    {
        string[] strings = Enum.GetNames(typeof(TEnum));
        for (int i = 0; i < strings.Length; i++)
        {
            string typeName = strings[i];
            dict[typeName] = onCreate.Invoke(typeName);
        }
    }

    public static JsDict<T> CreateFormEnum<TEnum>(Func<string, T> onCreate) where TEnum : Enum
    {
        JsDict<T> jsDict = new JsDict<T>();
        AddFormEnum<TEnum>(jsDict, onCreate);
        return jsDict;
    }


    /// <summary>
    /// The int is turned into its decimal text, so dict[3] and dict["3"] reach the same entry; the
    /// enum indexer likewise uses the member name.
    /// </summary>
    public T this[int i]
    {
        get { return this[i.ToString()]; }
        set { this[i.ToString()] = value; }
    }

    public T this[Enum e]
    {
        get { return this[e.ToString()]; }
        set { this[e.ToString()] = value; }
    }
}

public class JsDictP<T> : JsDict<T> //Safety
{
    /// <summary>
    /// These indexers hide the base ones rather than override them, so the default-on-missing
    /// getters apply only when the variable's static type is JsDictP. The setters still add or
    /// overwrite.
    /// </summary>
    public new T this[int i]
    {
        get
        {
            T value;
            if (!TryGetValue(i.ToString(), out value))
            {
                return default(T);
            }

            return value;
        }
        set { base[i.ToString()] = value; }
    }

    public new T this[Enum e]
    {
        get
        {
            T value;
            if (!TryGetValue(e.ToString(), out value))
            {
                return default(T);
            }

            return value;
        }
        set { base[e.ToString()] = value; }
    }

    public new T this[string s]
    {
        get
        {
            T value;
            if (!TryGetValue(s, out value))
            {
                return default(T);
            }

            return value;
        }
        set { base[s] = value; }
    }
}

public class JsArray<T> : List<T> //Safety
{
    public new T this[int i]
    {
        get
        {
            // Only indexes at or past Count return default(T); negative indexes and the setter go
            // through List's own range check.
            if (i < Count)
            {
                return base[i];
            }

            return default(T);
        }
        set { base[i] = value; }
    }
}

/// <summary>
/// 配置数组 提供 读取数据 当超过时 返回末值 而不会 越界异常 （复制配置首次快速配置 然后修改合理配置）
/// </summary>
/// <typeparam name="T"></typeparam>
public class ConfigArray<T>
{
    T[] _datas;
    T _last;

    public T last => _last;

    public int Length => _datas.Length;

    public T this[int i]
    {
        get
        {
            // Example: new ConfigArray<int>(10, 20, 30)[5] returns 30. Negative indexes still
            // reach the array's own check.
            if (i < _datas.Length)
            {
                return _datas[i];
            }

            return _last;
        }
    }

    /// <summary>
    /// 数组 如为空 调用者需要预赋值 不然越界异常
    /// </summary>
    /// <param name="datas"></param>
    public ConfigArray(params T[] datas)
    {
        // The passed array is stored, not copied, and its last element is cached once. Later
        // writes to that array's final slot are therefore not seen by last or by out-of-range
        // reads.
        _datas = datas;
        _last = datas[datas.Length - 1];
    }
}
