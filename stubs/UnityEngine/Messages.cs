// Engine stand-in internals: finds message methods by name (private ones too, cached per type) and calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        // Instance methods of that name with no or one parameter, most derived type first.
        internal static MethodInfo[] Find(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!cache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                cache[type] = byName;
            }
            MethodInfo[] found;
            if (byName.TryGetValue(name, out found))
            {
                return found;
            }
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                    {
                        list.Add(m);
                    }
                }
            }
            found = list.Count == 0 ? null : list.ToArray();
            byName[name] = found;
            return found;
        }

        // The method a message (or named coroutine) goes to: one taking the argument if given, else one without.
        internal static MethodInfo Pick(Type type, string name, bool hasArg, object arg, bool coroutine)
        {
            MethodInfo[] methods = Find(type, name);
            if (methods == null)
            {
                return null;
            }
            MethodInfo withArg = null;
            MethodInfo without = null;
            foreach (MethodInfo m in methods)
            {
                if (coroutine && !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                {
                    continue;
                }
                ParameterInfo[] parameters = m.GetParameters();
                if (parameters.Length == 0)
                {
                    if (without == null)
                    {
                        without = m;
                    }
                }
                else if (withArg == null)
                {
                    withArg = m;
                }
                else if (arg != null && !withArg.GetParameters()[0].ParameterType.IsInstanceOfType(arg) && parameters[0].ParameterType.IsInstanceOfType(arg))
                {
                    withArg = m;
                }
            }
            if (hasArg)
            {
                return withArg ?? without;
            }
            return without ?? withArg;
        }

        // Calls the method, passing the argument only if it takes one; exceptions are reported, not thrown.
        internal static object Invoke(MonoBehaviour target, MethodInfo method, object arg)
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = null;
            if (parameters.Length == 1)
            {
                args = new object[] { Convert(arg, parameters[0].ParameterType) };
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                EngineHost.ReportException(target.GetType().Name + "." + method.Name, e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                EngineHost.ReportException(target.GetType().Name + "." + method.Name, e);
            }
            return null;
        }

        static object Convert(object arg, Type type)
        {
            if (arg == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(arg))
            {
                return arg;
            }
            try
            {
                return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return arg;
            }
        }

        // Sends a message to one behaviour; a method returning IEnumerator is started as a coroutine.
        internal static bool Call(MonoBehaviour target, string name, bool hasArg, object arg)
        {
            MethodInfo method = Pick(target.GetType(), name, hasArg, arg, false);
            if (method == null)
            {
                return false;
            }
            IEnumerator routine = Invoke(target, method, arg) as IEnumerator;
            if (routine != null)
            {
                target.StartRoutine(routine, null);
            }
            return true;
        }

        internal static bool Has(Type type, string name)
        {
            return Find(type, name) != null;
        }

        // SendMessage: every behaviour on the object that has the method; nothing happens if none has.
        internal static void SendToObject(GameObject go, string name, bool hasArg, object arg)
        {
            // Unity's SendMessage reaches no inactive object, but here the object's active state
            // is not checked and only destroyed behaviours are skipped.
            if (Object.IsNull(go))
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed)
                {
                    Call(mb, name, hasArg, arg);
                }
            }
        }
    }
}
