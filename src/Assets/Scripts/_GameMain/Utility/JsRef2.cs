/*
 * Wraps reflection behind chainable proxies so code can reach types and methods by name.
 * AssemblyProxy turns a type name into a ClassProxy, ClassProxy turns a method name and optional
 * parameter types into a MethodProxy, and MethodProxy.Call invokes that method on its caller. A
 * ClassProxy built from an object hands that object to each MethodProxy it returns as the caller.
 * One built from a Type leaves the caller null, which suits static methods unless Bind sets a
 * target.
 */
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// 在js中解析使用的，用于大范围效率不高的使用反射方式调用函数
/// 仅用于测试和方便开发者查询函数
/// </summary>
public class JsRef2
{
    /// <summary>
    /// Shared by all ClassProxy instances. Each GetLog method clears it first, so a returned string
    /// holds only that call's text.
    /// </summary>
    private static StringBuilder sb = new StringBuilder();
    /// <summary>
    /// Covers instance and static, public and non-public members.
    /// </summary>
    public const BindingFlags BF_SIBN = BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic;

    public static readonly System.Type[] EmptyTypes = new System.Type[0];

    public class AssemblyProxy
    {
        public Assembly assembly;

        public AssemblyProxy(Assembly assembly)
        {
            this.assembly = assembly;
        }

        /// <summary>
        /// Assembly.GetType returns null for an unknown name, so the failure shows only at the
        /// first lookup on the resulting proxy.
        /// </summary>
        public ClassProxy Class(string classFullName)
        {
            return new ClassProxy(assembly.GetType(classFullName));
        }
    }

    public static AssemblyProxy Assembly(System.Type type)
    {
        return new AssemblyProxy(System.Reflection.Assembly.GetAssembly(type));
    }

    public class ClassProxy
    {
        public System.Type type;
        public object instance;

        public ClassProxy(System.Type type)
        {
            this.type = type;
        }

        public ClassProxy(object obj)
        {
            this.type = obj.GetType();
            this.instance = obj;
        }

        public MethodProxy StaticMethod(string methodName, params System.Type[] argTypes)
        {
            return Method(methodName, argTypes);
        }

        /// <summary>
        /// Matches exact parameter types with no miss check. An unmatched signature yields a proxy
        /// with a null methodInfo and no caller, which fails only at Call.
        /// </summary>
        public MethodProxy StaticMethod_Overloaded(string methodName, params System.Type[] argTypes)
        {
            return new MethodProxy(type.GetMethod(methodName, BF_SIBN, null, argTypes, null));
        }

        public MethodProxy Method(string methodName, params System.Type[] argTypes)
        {
            MethodInfo method;
            // A bare name throws AmbiguousMatchException when it is overloaded. The catch retries
            // with an empty parameter list, so Add() and Add(int) resolve to Add(), and it
            // rethrows when no parameterless overload exists.
            if (argTypes == null || argTypes.Length == 0)
            {
                try
                {
                    method = type.GetMethod(methodName, BF_SIBN);
                }
                catch (System.Reflection.AmbiguousMatchException ex)
                {
                    argTypes = EmptyTypes;
                    method = type.GetMethod(methodName, BF_SIBN, null, argTypes, null);
                    if (null == method)
                    {
                        Log_OverloadedWithMethod(methodName);
                        throw ex;
                    }
                }
            }
            else
            {
                method = type.GetMethod(methodName, BF_SIBN, null, argTypes, null);
            }
            // When nothing matched, a NullReferenceException is thrown rather than returning a
            // proxy with no method.
            if (null == method)
            {
                throw new System.NullReferenceException();
            }
            return new MethodProxy(method, instance);
        }


        public void Log_AllMethods()
        {
        }
        public void Log_OverloadedWithMethod(string methodName)
        {
        }
        /// <summary>
        /// GetMethods() without flags lists public methods only, unlike the BF_SIBN lookups.
        /// </summary>
        public string GetLog_OverloadedWithMethod(string methodName)
        {
            sb.Clear();
            sb.Append("Overloaded with Method \"");
            sb.Append(methodName);
            sb.Append("\" :\n");
            MethodInfo[] methods = type.GetMethods();
            for (int i = 0; i < methods.Length; i++)
            {
                if (methods[i].Name == methodName)
                {
                    CollectMethod(methods[i], sb);
                }
            }
            return sb.ToString();
        }

        public string GetLog_AllMethods()
        {
            sb.Clear();
            sb.Append("AllMethods in \"");
            sb.Append(type.FullName);
            sb.Append("\" :\n");
            MethodInfo[] methods = type.GetMethods();
            for (int i = 0; i < methods.Length; i++)
            {
                CollectMethod(methods[i], sb);
            }
            return sb.ToString();
        }

        private void CollectMethod(System.Reflection.MethodInfo mi, System.Text.StringBuilder sb)
        {
            sb.Append(mi.Name);
            System.Reflection.ParameterInfo[] parameters = mi.GetParameters();
            if (parameters.Length == 0)
            {
                sb.Append("();\n");
                return;
            }
            sb.Append("(");
            for (int i = 0; i < parameters.Length; i++)
            {
                System.Reflection.ParameterInfo pi = parameters[i];
                if (pi.IsIn) sb.Append("in ");
                if (pi.IsOut) sb.Append("out ");
                if (pi.ParameterType.IsByRef && !pi.IsIn && !pi.IsOut) sb.Append("ref ");
                sb.Append(pi.ParameterType.Name);
                sb.Append(" ");
                sb.Append(pi.Name);
                if (pi.HasDefaultValue)
                {
                    sb.Append(" = ");
                    sb.Append(pi.DefaultValue);
                }
                sb.Append(", ");
            }
            // Each parameter leaves a trailing ", " that is cut here, giving lines such as
            // "Add(Int32 item);". By-ref types print with a trailing &.
            sb.Remove(sb.Length - 2, 2);
            sb.Append(");\n");
        }
    }

    public class MethodProxy
    {
        public System.Reflection.MethodInfo methodInfo;
        public object caller;

        public MethodProxy(System.Reflection.MethodInfo methodInfo)
        {
            this.methodInfo = methodInfo;
        }

        public MethodProxy(System.Reflection.MethodInfo methodInfo, object caller)
        {
            this.methodInfo = methodInfo;
            this.caller = caller;
        }

        public MethodProxy(object obj, string name)
        {
            System.Type type = obj.GetType();
            // Public lookup by name only. An overloaded name throws AmbiguousMatchException, and
            // an unknown one leaves methodInfo null.
            this.methodInfo = type.GetMethod(name);
            this.caller = obj;
        }

        /// <summary>
        /// For an instance method a null caller makes Invoke throw TargetException; static methods
        /// ignore the caller.
        /// </summary>
        public object Call(params object[] args)
        {
            return methodInfo.Invoke(caller, args);
        }

        /// <summary>
        /// Changes the caller of this same proxy and returns it for chaining.
        /// </summary>
        public MethodProxy Bind(object caller)
        {
            this.caller = caller;
            return this;
        }
    }

    public static ClassProxy Class(System.Type type)
    {
        return new ClassProxy(type);
    }

    public static ClassProxy Class(object obj)
    {
        return new ClassProxy(obj);
    }

    public static MethodProxy Method(object obj, string name)
    {
        return new MethodProxy(obj, name);
    }

    /// <summary>
    /// Sample chain that adds 1 to a new List&lt;int&gt; through ClassProxy, Method and Call.
    /// </summary>
    private static void Call()
    {
        Debug.Log("[start]");
        //获取类信息

        Class(new System.Collections.Generic.List<int>())//->ClassProxy
                //获取方法信息，重载方法也可通过指定参数类型，获取指定重载方法
                .Method("Add")//->MethodProxy
                //调用
                .Call(1);
    }

}
