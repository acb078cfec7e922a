/*
 * Adds random helpers on top of UnityEngine.Random: coin flips, a random sign and magnitude, and a
 * random element picked from an array or list.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomEx {
    public static bool Bool { get { return Random.Range(0f, 1f) > 0.5f; } }
    public static float Signum1 { get { return Random.Range(0f,1f) > 0.5f ? -1 : 1; } }
    public static float Signum(float value) {
        var a = Random.Range(0f, value);
        return Random.Range(0f, 1f) > 0.5f ? -a : a;
    }

    public static float Signum(float from, float to) {
        var a = Random.Range(from, to);
        return Random.Range(0f, 1f) > 0.5f ? -a : a;
    }

    public static float Split(float value, float split) {
        // The magnitude lies between split * value and value; for example, Split(10, 0.3) returns
        // 3 to 10 or -10 to -3.
        return Signum(split * value, value);
    }

    /// <summary>
    /// Null or empty input returns default(T). The int Random.Range excludes its maximum, so every
    /// index it returns is valid.
    /// </summary>
    public static T Range<T>(T[] array) {
        if(array == null)
            return default(T);

        if(array.Length == 0)
            return default(T);

        return array[Random.Range(0, array.Length)];
    }

    public static T Range<T>(List<T> list) {
        if(list == null)
            return default(T);

        if(list.Count == 0)
            return default(T); 

        return list[Random.Range(0, list.Count)];
    }
}
