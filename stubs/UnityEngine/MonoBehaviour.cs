// Stand-in for Unity's MonoBehaviour (engine stand-in: messages, coroutines and Invoke run by EngineHost's frame loop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity also has RequireReceiver, which logs an error when no method takes the message; this
    /// stub has only DontRequireReceiver.
    /// </summary>
    public enum SendMessageOptions
    {
        DontRequireReceiver
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        // True between the OnEnable and the OnDisable the behaviour was sent.
        internal bool enableSent;
        bool tornDown;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public static void print(object message)
        {
            Debug.Log(message);
        }

        internal bool Running
        {
            get { return !destroyed && owner != null && owner.live && enabled && owner.activeInHierarchy; }
        }

        // Brings the behaviour in line with its object's state: Awake on first activation, then OnEnable/OnDisable.
        internal void Refresh()
        {
            if (destroyed || tornDown || owner == null || !owner.live)
            {
                return;
            }
            bool active = owner.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                Messages.Call(this, "Awake", false, null);
                if (destroyed)
                {
                    return;
                }
                active = owner.activeInHierarchy;
            }
            bool should = active && enabled && awoken;
            if (should != enableSent)
            {
                enableSent = should;
                if (!active)
                {
                    StopAllCoroutines();
                }
                Messages.Call(this, should ? "OnEnable" : "OnDisable", false, null);
            }
            else if (!active)
            {
                StopAllCoroutines();
            }
        }

        internal override void EnabledChanged()
        {
            Refresh();
        }

        // OnDisable and OnDestroy once, before the behaviour is marked destroyed.
        internal void Teardown()
        {
            if (destroyed || tornDown)
            {
                return;
            }
            tornDown = true;
            if (enableSent)
            {
                enableSent = false;
                Messages.Call(this, "OnDisable", false, null);
            }
            StopAllCoroutines();
            EngineHost.CancelInvokes(this);
            if (awoken)
            {
                Messages.Call(this, "OnDestroy", false, null);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartRoutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartNamed(methodName, false, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return StartNamed(methodName, true, value);
        }

        Coroutine StartNamed(string methodName, bool hasArg, object value)
        {
            if (!CanStart())
            {
                return null;
            }
            MethodInfo method = Messages.Pick(GetType(), methodName, hasArg, value, true);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = Messages.Invoke(this, method, value) as IEnumerator;
            return StartRoutine(routine, methodName);
        }

        bool CanStart()
        {
            if (destroyed || owner == null || !owner.live || !owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + (owner == null ? "" : owner.name) + "' is inactive!");
                return false;
            }
            return true;
        }

        internal Coroutine StartRoutine(IEnumerator routine, string methodName)
        {
            if (routine == null || !CanStart())
            {
                return null;
            }
            Coroutine co = new Coroutine(this, routine, methodName);
            routines.Add(co);
            EngineHost.coroutines.Add(co);
            co.Step();
            return co;
        }

        // The string form stops only coroutines started by that name.
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.methodName == methodName)
                {
                    co.Stop();
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in routines.ToArray())
            {
                co.Stop();
            }
        }

        public void Invoke(string methodName, float time)
        {
            EngineHost.AddInvoke(this, methodName, time);
        }
    }
}
