/*
 * Reads and writes instance members by name through reflection, exposed as indexers on shared
 * static objects so a call reads like JsRef.fp[obj, "name"]. Every lookup uses the object's
 * runtime type and the instance, public and non-public flags, so static members are never reached.
 * When no matching member exists, the Field, Property and FP accessors return null on get and do
 * nothing on set.
 */
using System;
using UnityEngine;
using System.Reflection;

public static class JsRef
{
    public class _
    {
        public class FP
        {
            public object this[object o, string key]
            {
                get
                {
                    // Fields are tried first, so when a field and a property share a name, the
                    // field wins.
                    Type type = o.GetType();
                    FieldInfo info = type.GetField(key, _instanceFlags);
                    if (info != null) return info.GetValue(o);
                    return type.GetProperty(key, _instanceFlags)?.GetValue(o);
                }
                set
                {
                    Type type = o.GetType();
                    FieldInfo info = type.GetField(key, _instanceFlags);
                    if (info != null)
                    {
                        info.SetValue(o, value);
                        return;
                    }

                    type.GetProperty(key, _instanceFlags)?.SetValue(o, value);
                }
            }
        }

        public class Property
        {
            public object this[object o, string key]
            {
                get { return o.GetType().GetProperty(key, _instanceFlags)?.GetValue(o); }
                set { o.GetType().GetProperty(key, _instanceFlags)?.SetValue(o, value); }
            }
        }

        public class Field
        {
            public object this[object o, string key]
            {
                get { return o.GetType().GetField(key, _instanceFlags)?.GetValue(o); }
                set { o.GetType().GetField(key, _instanceFlags)?.SetValue(o, value); }
            }
        }

        public class Method
        {
            /// 方法调用
            public object this[object o, string key, params object[] args]
            {
                // The getter calls the method and passes args as its parameter array. GetMethod
                // matches by name alone, so an overloaded name makes reflection throw
                // AmbiguousMatchException.
                get { return o.GetType().GetMethod(key, _instanceFlags).Invoke(o, args); }
            }

            // 获取方法
            public MethodInfo this[object o, string key]
            {
                // Returns the MethodInfo without calling it, or null when no instance method has
                // that name.
                get { return o.GetType().GetMethod(key, _instanceFlags); }
            }
        }
    }

    public static _.FP fp = new _.FP();
    public static _.Field field = new _.Field();
    public static _.Method method = new _.Method();
    public static _.Property property = new _.Property();

    /// <summary>
    /// 实例 公开 非公开 : 4+16+32 =52
    /// </summary>
    private static BindingFlags _instanceFlags =
        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static BindingFlags InstanceFlag
    {
        get { return _instanceFlags; }
    }

    /// <summary>
    /// Returns "null" for a null reference instead of throwing, and the short type name otherwise.
    /// </summary>
    public static string GetTypeName(object o)
    {
        return o == null ? "null" : o.GetType().Name;
    }

    /// <summary>
    /// Works on fields only, like field[o, key]; properties are not consulted.
    /// </summary>
    public static object Get(object o, string key)
    {
        return o.GetType().GetField(key, _instanceFlags)?.GetValue(o);
    }

    public static void Set(object o, string key, object value)
    {
        o.GetType().GetField(key, _instanceFlags)?.SetValue(o, value);
    }

    /// <summary>
    /// Passes each FieldInfo, not the field's value, in the order reflection returns them. With
    /// these flags, private fields declared on base classes are not in that list.
    /// </summary>
    public static void ForIn(object o, Action<FieldInfo> onForin)
    {
        FieldInfo[] fieldInfos = o.GetType().GetFields(_instanceFlags);
        for (int i = 0; i < fieldInfos.Length; i++)
        {
            onForin.Invoke(fieldInfos[i]);
        }
    }
}
