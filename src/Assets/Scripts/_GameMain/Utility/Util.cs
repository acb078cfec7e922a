/*
 * Static helpers for a Unity game. They reparent transforms with a reset local pose, set layers
 * recursively, destroy children, build hierarchy paths, lay out RectTransforms and parse hex
 * colours. They also place points around a circle in the XZ plane, format numbers in other bases
 * and floats, join collections into comma text, and group arrays or lists into dictionaries by
 * caller-supplied keys. No helper keeps state. The dictionary builders share private generic loops
 * that take an indexer delegate, so the array and List overloads run the same code.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using System;
using System.Globalization;

public static class Util
{
    #region Parent

    /// <summary>
    /// SetParent keeps world position by default, and then local position and rotation are zeroed,
    /// so the child lands on the parent's origin with aligned axes. localScale keeps whatever
    /// SetParent computed to preserve world scale, so a unit-scale child under a parent scaled 2
    /// ends with localScale 0.5.
    /// </summary>
    public static void SetParent01(GameObject child, GameObject root)
    {
        Transform childTsf = child.transform;
        Transform rootTsf = root.transform;
        childTsf.SetParent(rootTsf);
        childTsf.localRotation = Quaternion.identity;
        childTsf.localPosition = Vector3.zero;
    }

    public static void SetParent01(GameObject child, Component root)
    {
        Transform childTsf = child.transform;
        Transform rootTsf = root.transform;
        childTsf.SetParent(rootTsf);
        childTsf.localRotation = Quaternion.identity;
        childTsf.localPosition = Vector3.zero;
    }

    public static void SetParent01(Component child, GameObject root)
    {
        Transform childTsf = child.transform;
        Transform rootTsf = root.transform;
        childTsf.SetParent(rootTsf);
        childTsf.localRotation = Quaternion.identity;
        childTsf.localPosition = Vector3.zero;
    }


    public static void SetParent01(Component child, Component root)
    {
        Transform childTsf = child.transform;
        Transform rootTsf = root.transform;
        childTsf.SetParent(rootTsf);
        childTsf.localRotation = Quaternion.identity;
        childTsf.localPosition = Vector3.zero;
    }

    public static void SetParent01(Transform child, Transform root)
    {
        child.SetParent(root);
        child.localRotation = Quaternion.identity;
        child.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Extension form that also sets localScale to one, so the child takes on the parent's scale
    /// instead of keeping its world scale. Under a parent scaled 2 the child appears twice as
    /// large.
    /// </summary>
    public static void SetParent001(this GameObject child, GameObject root)
    {
        Transform childTsf = child.transform;
        Transform rootTsf = root.transform;
        childTsf.SetParent(rootTsf);
        childTsf.localRotation = Quaternion.identity;
        childTsf.localPosition = Vector3.zero;
        childTsf.localScale = Vector3.one;
    }

    public static void SetParent001(this Component child, GameObject root)
    {
        Transform childTsf = child.transform;
        Transform rootTsf = root.transform;
        childTsf.SetParent(rootTsf);
        childTsf.localRotation = Quaternion.identity;
        childTsf.localPosition = Vector3.zero;
        childTsf.localScale = Vector3.one;
    }

    public static void SetParent001(this GameObject child, Component root)
    {
        Transform childTsf = child.transform;
        Transform rootTsf = root.transform;
        childTsf.SetParent(rootTsf);
        childTsf.localRotation = Quaternion.identity;
        childTsf.localPosition = Vector3.zero;
        childTsf.localScale = Vector3.one;
    }

    public static void SetParent001(this Component child, Component root)
    {
        Transform childTsf = child.transform;
        Transform rootTsf = root.transform;
        childTsf.SetParent(rootTsf);
        childTsf.localRotation = Quaternion.identity;
        childTsf.localPosition = Vector3.zero;
        childTsf.localScale = Vector3.one;
    }

    public static void SetParent001(this Transform child, Transform root)
    {
        child.SetParent(root);
        child.localRotation = Quaternion.identity;
        child.localPosition = Vector3.zero;
        child.localScale = Vector3.one;
    }
    #endregion

    /// <summary>
    /// 销毁所有子对象
    /// </summary>
    public static void DestoryAllChild(Transform tsf)
    {
        // Object.Destroy is deferred until after the current update loop, so the children stay
        // attached while the loop runs and childCount does not shrink under the index.
        for (int i = 0; i < tsf.childCount; i++)
        {
            UnityEngine.Object.Destroy(tsf.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 递归设置所有子对象层级
    /// </summary>
    public static void SetLayerAllChild(GameObject go, int layer)
    {
        SetLayerAllChild(go.transform, layer);
    }

    /// <summary>
    /// 递归设置所有子对象层级
    /// </summary>
    public static void SetLayerAllChild(Component cpm, int layer)
    {
        SetLayerAllChild(cpm.transform, layer);
    }

    /// <summary>
    /// 递归设置所有子对象层级
    /// </summary>
    public static void SetLayerAllChild(Transform tsf, int layer)
    {
        // Sets the node first and then recurses depth-first into each child, so the whole subtree,
        // including the starting object, ends up on the layer. Recursion depth equals hierarchy
        // depth.
        tsf.gameObject.layer = layer;

        for (int i = 0; i < tsf.childCount; i++)
        {
            SetLayerAllChild(tsf.GetChild(i), layer);
        }
    }

    /// <summary>
    /// 面向对象接口备用功能
    /// </summary>
    public static void Copy(object from, object to)
    {
        // Matches public fields by name, as returned by GetFields() with no flags. Each one on the
        // target is filled from a same-named public field on the source, fields the source lacks
        // are left as they are, and properties are not copied.
        FieldInfo[] fields = to.GetType().GetFields();
        foreach (var field in fields)
        {
            var fromField = from.GetType().GetField(field.Name);
            if (fromField != null) field.SetValue(to, fromField.GetValue(from));
        }
    }

    /// <summary>
    /// 获取GameObject的路径
    /// </summary>
    /// <param name="go">指定的GameObject</param>
    /// <returns>GameObject的路径</returns>
    public static string GetFullPath(GameObject go)
    {
        // Walks up the parent chain prepending each ancestor's name, so a Button under Panel under
        // Canvas gives "Canvas/Panel/Button". There is no leading slash, and a parentless object
        // returns just its own name.
        string result = go.name;
        Transform parentTransform = go.transform.parent;
        while (parentTransform != null)
        {
            result = parentTransform.gameObject.name + "/" + result;
            parentTransform = parentTransform.parent;
        }
        return result;
    }

    #region RT

    /// <summary>
    /// 设置RectTransform
    /// </summary>
    public static class RT
    {
        /// <summary>
        /// 设置
        /// </summary>
        public static void Set(GameObject go,
            float aix = 0, float aiy = 0,
            float aax = 0, float aay = 0,
            float apx = 0, float apy = 0,
            float sdx = 0, float sdy = 0,
            float px = 0, float py = 1)
        {
            // Every argument is optional. With all defaults both anchors sit at (0,0), size and
            // anchored position are zero, and the pivot is at the top-left (0,1). The argument
            // pairs map in order to anchorMin, anchorMax, anchoredPosition, sizeDelta and pivot.
            var rt = go.GetComponent<RectTransform>();

            rt.anchorMin = new Vector2(aix, aiy);
            rt.anchorMax = new Vector2(aax, aay);
            rt.anchoredPosition = new Vector2(apx, apy);
            rt.sizeDelta = new Vector2(sdx, sdy);
            rt.pivot = new Vector2(px, py);
        }

        /// <summary>
        /// 设置
        /// </summary>
        public static void Set(Component cpm,
            float aix = 0, float aiy = 0,
            float aax = 0, float aay = 0,
            float apx = 0, float apy = 0,
            float sdx = 0, float sdy = 0,
            float px = 0, float py = 1)
        {
            // The component's GameObject must hold a RectTransform, otherwise the first assignment
            // below fails.
            var rt = cpm.GetComponent<RectTransform>();

            rt.anchorMin = new Vector2(aix, aiy);
            rt.anchorMax = new Vector2(aax, aay);
            rt.anchoredPosition = new Vector2(apx, apy);
            rt.sizeDelta = new Vector2(sdx, sdy);
            rt.pivot = new Vector2(px, py);
        }

        /// <summary>
        /// 设置
        /// </summary>
        public static void Set(RectTransform rt,
            float aix = 0, float aiy = 0,
            float aax = 0, float aay = 0,
            float apx = 0, float apy = 0,
            float sdx = 0, float sdy = 0,
            float px = 0, float py = 1)
        {
            rt.anchorMin = new Vector2(aix, aiy);
            rt.anchorMax = new Vector2(aax, aay);
            rt.anchoredPosition = new Vector2(apx, apy);
            rt.sizeDelta = new Vector2(sdx, sdy);
            rt.pivot = new Vector2(px, py);
        }
    }
    #endregion

    #region Color

    public static class Color
    {
        /// <summary>
        /// 解析颜色
        /// </summary>
        public static UnityEngine.Color Parse(string hex)
        {
            // Accepts "#RRGGBB" or "RRGGBB". Only six hex digits are read, so any further pair is
            // ignored and alpha is 1. For example "#FF8000" gives r 255/255 = 1, g 128/255 ≈ 0.502
            // and b 0. An empty string fails at hex[0], and fewer than six digits fail in
            // Substring.
            if (hex[0] == '#')
            {
                return new UnityEngine.Color(
                    int.Parse(hex.Substring(1, 2), NumberStyles.HexNumber) / 255f,
                    int.Parse(hex.Substring(3, 2), NumberStyles.HexNumber) / 255f,
                    int.Parse(hex.Substring(5, 2), NumberStyles.HexNumber) / 255f);
            }

            return new UnityEngine.Color(
                int.Parse(hex.Substring(0, 2), NumberStyles.HexNumber) / 255f,
                int.Parse(hex.Substring(2, 2), NumberStyles.HexNumber) / 255f,
                int.Parse(hex.Substring(4, 2), NumberStyles.HexNumber) / 255f);
        }

        /// <summary>
        /// 解析颜色
        /// </summary>
        public static UnityEngine.Color Parse(int hex)
        {
            // Reads the low 24 bits as 0xRRGGBB. For example 0xFF8000 masks to 0xFF, 0x80 and
            // 0x00, giving (1, ≈0.502, 0) with alpha 1. Any higher bits are dropped by the masks.
            float n = 255f;
            return new UnityEngine.Color(
                ((0xFF0000 & hex) >> 16) / n,
                ((0x00FF00 & hex) >> 8) / n,
                ((0x0000FF & hex) >> 0) / n);
        }
    }
    #endregion

    #region Math

    public static class Math
    {
        /// <summary>
        /// 调用onC回调c次，每次得到的坐标用自定义算法均匀分布在半径为r的圆圈周围
        /// </summary>
        public static void CircleXZ(int c, float r, Action<int, Vector3, Vector3> onC)
        {
            // Splits a full turn into c equal steps. With c = 4 the angles are 0, 90, 180 and 270
            // degrees and the points are (r,0,0), (0,0,r), (-r,0,0) and (0,0,-r). For c of zero or
            // less the loop never runs, so the division result is unused.
            float per = 2 * Mathf.PI / c;

            for (int i = 0; i < c; i++)
            {
                float angle = i * per;

                //参数方程
                float x = Mathf.Cos(angle) * r;
                float z = Mathf.Sin(angle) * r;

                // The third argument is a Vector3 whose Y is minus the angle in degrees, for
                // example -90 for the point at (0,0,r).
                onC(i, new Vector3(x, 0, z), new Vector3(0, -angle * Mathf.Rad2Deg, 0));
            }
        }

        /// <summary>
        /// 调用onC回调c次，每次得到的坐标用自定义算法均匀分布在半径为r的圆圈周围
        /// </summary>
        public static void CircleXZ(int c, float r, Action<int, Vector3> onC)
        {
            float per = 2 * Mathf.PI / c;

            for (int i = 0; i < c; i++)
            {
                float angle = i * per;

                //参数方程
                float x = Mathf.Cos(angle) * r;
                float z = Mathf.Sin(angle) * r;

                onC(i, new Vector3(x, 0, z));
            }
        }
    }

    #endregion

    #region String

    /// <summary>
    /// 扩展各种对字符串的操作
    /// </summary>
    public static class String
    {
        #region 字符串转进制

        /// <summary>
        /// 将十进制整数转换为二进制表示的字符串
        /// </summary>
        public static string To2X(int i)
        {
            // Hex digits come out lowercase, so To16X(255) is "ff". Negative numbers come out in
            // two's complement, so To2X(-1) is 32 ones and To16X(-1) is "ffffffff".
            return System.Convert.ToString(i, 2);
        }

        /// <summary>
        /// 将十进制整数转换为8进制表示的字符串
        /// </summary>
        public static string To8X(int i)
        {
            return System.Convert.ToString(i, 8);
        }

        /// <summary>
        /// 将十进制整数转换为16进制表示的字符串
        /// </summary>
        public static string To16X(int i)
        {
            return System.Convert.ToString(i, 16);
        }

        /// <summary>
        /// 将十进制整数转换为n进制表示的字符串
        /// </summary>
        public static string ToNX(int i, int n)
        {
            // n must be 2, 8, 10 or 16, otherwise Convert.ToString throws ArgumentException.
            return System.Convert.ToString(i, n);
        }

        /// <summary>
        /// 将十进制整数转换为二进制表示的字符串
        /// </summary>
        public static string To2X(int i, int b)
        {
            // PadLeft only widens. To2X(5, 8) gives "00000101", while a result already longer than
            // b is returned whole, not cut.
            return System.Convert.ToString(i, 2).PadLeft(b, '0');
        }

        /// <summary>
        /// 将十进制整数转换为8进制表示的字符串
        /// </summary>
        public static string To8X(int i, int b)
        {
            return System.Convert.ToString(i, 8).PadLeft(b, '0');
        }

        /// <summary>
        /// 将十进制整数转换为16进制表示的字符串
        /// </summary>
        public static string To16X(int i, int b)
        {
            return System.Convert.ToString(i, 16).PadLeft(b, '0');
        }

        /// <summary>
        /// 将十进制整数转换为n进制表示的字符串
        /// </summary>
        public static string ToNX(int i, int n, int b)
        {
            return System.Convert.ToString(i, n).PadLeft(b, '0');
        }

        #endregion

        #region Float转换

        /// <summary>
        /// 将float转换为整数
        /// </summary>
        public static string ToFix(float f)
        {
            // F0 rounds rather than truncates, so 1.7f gives "2". The output follows the current
            // culture.
            return string.Format("{0:F0}", f);
        }

        /// <summary>
        /// 将float转换为指定精度小数
        /// </summary>
        public static string ToFix(float f, int p)
        {
            // The precision is spliced into the format string, so p = 2 builds "{0:F2}" and
            // 3.14159f becomes "3.14".
            return string.Format("{0:F" + p + "}", f);
        }

        #endregion

        #region 字符串切割

        /// <summary>
        /// 切割字符串
        /// </summary>
        /// <param name="s">待切割字符串</param>
        /// <param name="count">指定字符个数</param>
        /// <returns>切割后的字符串</returns>
        public static string Cutter(string s, int count)
        {
            // Returns s unchanged when it already fits. A negative count reaches Substring and
            // throws ArgumentOutOfRangeException.
            if (s.Length <= count)
            {
                return s;
            }

            return s.Substring(0, count);
        }

        #endregion

        #region 字符串拼接

        /// <summary>
        /// 扩展转字符串方法
        /// </summary>
        private static string Conver<T>(T t) { return "" + t; }

        /// <summary>
        /// 将列表转换为字符串
        /// </summary>
        public static string ToString<T>(IEnumerable<T> list)
        {
            // string.Join calls ToString on each element and writes null elements as empty, so an
            // int? sequence 1, null, 3 gives "1,,3".
            return string.Join(",", list);
        }

        /// <summary>
        /// 将列表转换为字符串
        /// </summary>
        public static string ToString<T>(List<T> list)
        {
            // Used for List<T> arguments in place of the IEnumerable overload. Each element first
            // goes through Conver, where "" + t turns null into an empty string, so [1,2,3] gives
            // "1,2,3".
            return string.Join(",", list.ConvertAll(Conver));
        }

        /// <summary>
        /// 将数组转换为字符串
        /// </summary>
        public static string ToString<T>(T[] array)
        {
            return string.Join(",", Array.ConvertAll(array, Conver));
        }

        /// <summary>
        /// 将列表转换为字符串
        /// </summary>
        public static string ToString<T>(List<T> list, Converter<T, string> conver)
        {
            // The caller's converter decides each element's text, and a null result is joined as
            // empty.
            return string.Join(",", list.ConvertAll(conver));
        }

        /// <summary>
        /// 将数组转换为字符串
        /// </summary>
        public static string ToString<T>(T[] array, Converter<T, string> conver)
        {
            return string.Join(",", Array.ConvertAll(array, conver));
        }

        #endregion
    }
    #endregion

    #region List

    public static class List
    {
        /// <summary>
        /// 根据索引获取列表，索引超出范围则返回最后一个对象
        /// </summary>
        public static T GetIndexOrLast<T>(List<T> list, int i)
        {
            // An index at or past the end is clamped to the last element, so i = 5 on a 3-item
            // list returns list[2]. The clamp covers only the high side, so an empty list or a
            // negative i still throws.
            if (list.Count <= i)
            {
                return list[list.Count - 1];
            }

            return list[i];
        }

        /// <summary>
        /// 根据索引获取列表，索引超出范围则返回最后一个对象
        /// </summary>
        public static T GetIndexOrLast<T>(T[] list, int i)
        {
            if (list.Length <= i)
            {
                return list[list.Length - 1];
            }

            return list[i];
        }

        /// <summary>
        /// 将第二个列表的内容全部添加到第一个列表中
        /// </summary>
        public static void Link<T>(List<T> list, List<T> list2)
        {
            // Appends list2's items in order, duplicates included; list2 itself is not changed.
            for (int i = 0; i < list2.Count; i++)
            {
                list.Add(list2[i]);
            }
        }

        /// <summary>
        /// 将字典的值全部添加到列表中
        /// </summary>
        public static void Link<T>(List<T> list, Dictionary<string, T> dict)
        {
            // Values are appended in the dictionary's enumeration order, and the keys are dropped.
            foreach (var kv in dict)
            {
                list.Add(kv.Value);
            }
        }

        #region ToDict

        /// <summary>
        /// mainList列表 转字典，Key通过onGetKey获取，value为mainList内元素
        /// </summary>
        public static Dictionary<TKey, TValue> ToDict<TKey, TValue>(TValue[] mainList, Func<TValue, TKey> onGetKey)
        {
            // Passes the GetItem method group as the indexer, so one generic loop serves both
            // arrays and lists. The count comes from Length here and from Count in the List
            // overloads.
            return ToDict(mainList, onGetKey, GetItem, mainList.Length);
        }

        /// <summary>
        /// mainList列表 转字典，Key通过onGetKey获取，value为mainList内元素
        /// </summary>
        public static Dictionary<TKey, TValue> ToDict<TKey, TValue>(List<TValue> mainList, Func<TValue, TKey> onGetKey)
        {
            return ToDict(mainList, onGetKey, GetItem, mainList.Count);
        }

        /// <summary>
        /// mainList列表 转字典每个值都是一个列表，Key通过onGetKey获取，value为mainList内元素
        /// </summary>
        public static Dictionary<TKey, List<TValue>> ToDictList<TKey, TValue>(TValue[] mainList, Func<TValue, TKey> onGetKey)
        {
            return ToDictList(mainList, onGetKey, GetItem, mainList.Length);
        }

        /// <summary>
        /// mainList列表 转字典每个值都是一个列表，Key通过onGetKey获取，value为mainList内元素
        /// </summary>
        public static Dictionary<TKey, List<TValue>> ToDictList<TKey, TValue>(List<TValue> mainList, Func<TValue, TKey> onGetKey)
        {
            return ToDictList(mainList, onGetKey, GetItem, mainList.Count);
        }

        /// <summary>
        /// mainList列表 转字典每个值都是一个字典，Key通过onGetKey获取，value为mainList内元素
        /// </summary>
        public static Dictionary<TKey1, Dictionary<TKey2, TValue>> ToDictDict<TKey1, TKey2, TValue>(TValue[] mainList, Func<TValue, TKey1> onGetKey1, Func<TValue, TKey2> onGetKey2)
        {
            return ToDictDict(mainList, onGetKey1, onGetKey2, GetItem, mainList.Length);
        }

        /// <summary>
        /// mainList列表 转字典每个值都是一个字典，Key通过onGetKey获取，value为mainList内元素
        /// </summary>
        public static Dictionary<TKey1, Dictionary<TKey2, TValue>> ToDictDict<TKey1, TKey2, TValue>(List<TValue> mainList, Func<TValue, TKey1> onGetKey1, Func<TValue, TKey2> onGetKey2)
        {
            return ToDictDict(mainList, onGetKey1, onGetKey2, GetItem, mainList.Count);
        }

        /// <summary>
        /// 获取列表中索引为i的数据
        /// </summary>
        private static T GetItem<T>(List<T> list, int i)
        {
            return list[i];
        }

        /// <summary>
        /// 获取列表中索引为i的数据
        /// </summary>
        private static T GetItem<T>(T[] list, int i)
        {
            return list[i];
        }

        /// <summary>
        /// mainList列表 转字典，Key通过onGetKey获取，value为mainList内元素
        /// </summary>
        private static Dictionary<TKey, TValue> ToDict<TKey, TValue, TValues>(
            TValues list,
            Func<TValue, TKey> onGetKey,
            Func<TValues, int, TValue> onIndex,
            int count)
        {
            var dict = new Dictionary<TKey, TValue>();

            for (int i = 0; i < count; i++)
            {
                TValue v = onIndex(list, i);

                TKey key = onGetKey(v);

                // Later elements win on duplicate keys. For items with keys a, b, a the result
                // holds two entries, and a maps to the third item. A null key makes the indexer
                // throw ArgumentNullException.
                dict[key] = v;//覆盖掉
            }

            return dict;
        }

        /// <summary>
        /// mainList列表 转字典每个值都是一个列表，Key通过onGetKey获取，value为mainList内元素
        /// </summary>
        private static Dictionary<TKey, List<TValue>> ToDictList<TKey, TValue, TValues>(
            TValues list,
            Func<TValue, TKey> onGetKey,
            Func<TValues, int, TValue> onIndex,
            int count)
        {
            var dict = new Dictionary<TKey, List<TValue>>();

            for (int i = 0; i < count; i++)
            {
                TValue v = onIndex(list, i);

                TKey key = onGetKey(v);

                // A group's list is created on the key's first occurrence and stored before the
                // add, so items keep their input order within each group. For example keys a, b, a
                // give a → [item0, item2] and b → [item1].
                if (!dict.TryGetValue(key, out var vs))
                {
                    dict[key] = vs = new List<TValue>();
                }

                vs.Add(v);
            }

            return dict;
        }

        /// <summary>
        /// mainList列表 转字典每个值都是一个字典，Key通过onGetKey获取，value为mainList内元素
        /// </summary>
        private static Dictionary<TKey1, Dictionary<TKey2, TValue>> ToDictDict<TKey1, TKey2, TValue, TValues>(
            TValues list,
            Func<TValue, TKey1> onGetKey1,
            Func<TValue, TKey2> onGetKey2,
            Func<TValues, int, TValue> onIndex,
            int count)
        {
            var dict = new Dictionary<TKey1, Dictionary<TKey2, TValue>>();

            for (int i = 0; i < count; i++)
            {
                TValue v = onIndex(list, i);

                TKey1 key1 = onGetKey1(v);

                // Groups by the first key, then indexes each group by the second. A repeated pair
                // of keys keeps the later item, while a repeated first key alone only adds to its
                // inner dictionary.
                if (!dict.TryGetValue(key1, out var vs))
                {
                    dict[key1] = vs = new Dictionary<TKey2, TValue>();
                }

                vs[onGetKey2(v)] = v;
            }

            return dict;
        }

        /// <summary>
        /// Same grouping as ToDictList, but it walks any IEnumerable with foreach instead of taking
        /// an indexer and a count.
        /// </summary>
        private static Dictionary<TKey, List<TValue>> SplitList<TKey, TValue>(IEnumerable<TValue> list, Func<TValue, TKey> onGetKey)
        {
            var dict = new Dictionary<TKey, List<TValue>>();

            foreach (var item in list)
            {
                TKey key = onGetKey(item);

                if (!dict.TryGetValue(key, out var vs))
                {
                    dict[key] = vs = new List<TValue>();
                }

                vs.Add(item);
            }

            return dict;
        }
        #endregion
    }

    #endregion
}
