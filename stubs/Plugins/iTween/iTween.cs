// Stand-in for the iTween tweening library: each tween is a plain iTween component on its target, stepped every frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only these six ease names exist here; other names real iTween accepts, such as easeOutQuad
    /// or spring, make Enum.Parse in ToEnum throw.
    /// </summary>
    public enum EaseType
    {
        linear,
        easeInSine,
        easeInOutSine,
        easeInQuart,
        easeInBack,
        easeOutBack
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong
    }

    // Kind of tween, e.g. "move" + "to"; a new tween of the same kind replaces a running one.
    string type;
    string method;
    Hashtable args;

    float time;
    float delay;
    float runningTime;
    EaseType easeType;
    LoopType loopType;
    bool ignoreTimeScale;
    bool isLocal;
    float lastRealTime;

    bool tweenStarted;
    bool reverse;
    bool stopped;

    // Which of x, y, z the tween drives, and the start/end (or amount) per axis.
    bool[] axes = new bool[3];
    float[] from;
    float[] to;
    float[] applied = new float[3];
    float fromValue;
    float toValue;

    public static Hashtable Hash(params object[] args)
    {
        // An odd trailing argument is silently dropped here, whereas real iTween logs an error and
        // returns null when the count is odd.
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "move", "to");
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Launch(target, args, "move", "from");
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, args, "move", "by");
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "scale", "to");
    }

    public static void PunchScale(GameObject target, Hashtable args)
    {
        Launch(target, args, "punch", "scale");
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "rotate", "to");
    }

    public static void RotateBy(GameObject target, Hashtable args)
    {
        Launch(target, args, "rotate", "by");
    }

    public static void RotateAdd(GameObject target, Hashtable args)
    {
        Launch(target, args, "rotate", "add");
    }

    public static void FadeTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "color", "fade");
    }

    public static void FadeTo(GameObject target, float alpha, float time)
    {
        FadeTo(target, Hash("alpha", alpha, "time", time));
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "value", "to");
    }

    // Real iTween warms itself up here; nothing is needed in the stand-in.
    public static void Init(GameObject target)
    {
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.Dispose();
        }
    }

    public static void Stop(GameObject target, bool includeChildren)
    {
        Stop(target);
        if (includeChildren)
        {
            for (int i = 0; i < target.transform.childCount; i++)
            {
                Stop(target.transform.GetChild(i).gameObject, true);
            }
        }
    }

    static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry entry in args)
        {
            table[entry.Key] = entry.Value;
        }
        iTween tween = target.AddComponent<iTween>();
        tween.Setup(type, method, table);
    }

    void Setup(string type, string method, Hashtable args)
    {
        this.type = type;
        this.method = method;
        this.args = args;
        time = args.Contains("time") ? ToFloat(args["time"]) : 1f;
        delay = args.Contains("delay") ? ToFloat(args["delay"]) : 0f;
        easeType = args.Contains("easetype") ? (EaseType)ToEnum(typeof(EaseType), args["easetype"]) : EaseType.linear;
        loopType = args.Contains("looptype") ? (LoopType)ToEnum(typeof(LoopType), args["looptype"]) : LoopType.none;
        ignoreTimeScale = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
        isLocal = args.Contains("islocal") && (bool)args["islocal"];
        lastRealTime = Time.realtimeSinceStartup;
    }

    static float ToFloat(object value)
    {
        return Convert.ToSingle(value);
    }

    static object ToEnum(Type enumType, object value)
    {
        if (value is string)
        {
            return Enum.Parse(enumType, (string)value, true);
        }
        return value;
    }

    void Update()
    {
        if (stopped)
        {
            return;
        }
        float dt = Time.deltaTime;
        if (ignoreTimeScale)
        {
            dt = Time.realtimeSinceStartup - lastRealTime;
        }
        lastRealTime = Time.realtimeSinceStartup;

        if (!tweenStarted)
        {
            delay -= dt;
            if (delay > 0f)
            {
                return;
            }
            dt = -delay;
            TweenStart();
            if (stopped)
            {
                return;
            }
        }

        runningTime += dt;
        if (runningTime < time)
        {
            Apply(Ease(runningTime / time));
            return;
        }

        Apply(reverse ? 0f : 1f);
        SendCallback("oncomplete", "oncompletetarget", args["oncompleteparams"]);
        if (stopped)
        {
            return;
        }
        if (loopType == LoopType.none)
        {
            Dispose();
        }
        else
        {
            runningTime = 0f;
            if (loopType == LoopType.pingPong)
            {
                reverse = !reverse;
            }
            else
            {
                applied = new float[3];
                Apply(0f);
            }
        }
    }

    void TweenStart()
    {
        tweenStarted = true;
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other != this && other.tweenStarted && !other.stopped && other.type == type && other.method == method)
            {
                if (SameArgs(other.args))
                {
                    Dispose();
                    return;
                }
                other.Dispose();
            }
        }

        // Only the x, y and z keys are read; the position, amount, rotation or scale vectors real
        // iTween also accepts are ignored here, so with only those given, no axis is driven.
        string[] keys = { "x", "y", "z" };
        float[] amount = new float[3];
        for (int i = 0; i < 3; i++)
        {
            axes[i] = args.Contains(keys[i]);
            if (axes[i])
            {
                amount[i] = ToFloat(args[keys[i]]);
            }
        }

        from = ToArray(GetVector());
        if (method == "to" || method == "from")
        {
            to = (float[])from.Clone();
            for (int i = 0; i < 3; i++)
            {
                if (axes[i])
                {
                    to[i] = amount[i];
                }
            }
        }
        else
        {
            to = amount;
            if (method == "by" && type == "rotate")
            {
                for (int i = 0; i < 3; i++)
                {
                    to[i] *= 360f;
                }
            }
        }

        if (method == "from")
        {
            float[] swap = from;
            from = to;
            to = swap;
            SetAxes(from);
        }

        if (type == "color")
        {
            // Only this object's own Renderer is faded, and an object without one is left as it
            // is; real iTween also fades the renderers of children by default.
            Renderer r = GetComponent<Renderer>();
            fromValue = r != null ? r.material.color.a : 1f;
            toValue = ToFloat(args["alpha"]);
        }
        else if (type == "value")
        {
            // from and to must be numbers here, since Convert.ToSingle throws on anything else;
            // real iTween's ValueTo also tweens Vector2, Vector3, Color and Rect values.
            fromValue = ToFloat(args["from"]);
            toValue = ToFloat(args["to"]);
        }
    }

    bool SameArgs(Hashtable other)
    {
        if (other.Count != args.Count)
        {
            return false;
        }
        foreach (DictionaryEntry entry in args)
        {
            if (!other.Contains(entry.Key) || !Equals(other[entry.Key], entry.Value))
            {
                return false;
            }
        }
        return true;
    }

    // percent: eased progress, 0 = start, 1 = end.
    void Apply(float percent)
    {
        object update = null;
        if (type == "color")
        {
            Renderer r = GetComponent<Renderer>();
            if (r != null)
            {
                Color c = r.material.color;
                r.material.color = new Color(c.r, c.g, c.b, fromValue + (toValue - fromValue) * percent);
            }
        }
        else if (type == "value")
        {
            update = fromValue + (toValue - fromValue) * percent;
        }
        else
        {
            float[] value = new float[3];
            if (type == "punch")
            {
                float wave = Mathf.Sin(percent * Mathf.PI * 3f) * (1f - percent);
                for (int i = 0; i < 3; i++)
                {
                    value[i] = from[i] + to[i] * wave;
                }
            }
            else if (method == "by" || method == "add")
            {
                // Relative tweens add the change since the last step, so they combine with other movement.
                float[] current = ToArray(GetVector());
                for (int i = 0; i < 3; i++)
                {
                    value[i] = current[i] + to[i] * percent - applied[i];
                    applied[i] = to[i] * percent;
                }
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    value[i] = from[i] + (to[i] - from[i]) * percent;
                }
            }
            SetAxes(value);
        }
        if (args.Contains("onupdate"))
        {
            SendCallback("onupdate", "onupdatetarget", update);
        }
    }

    // The vector a tween drives: position (world, or local with islocal), local scale or local euler angles.
    Vector3 GetVector()
    {
        if (type == "move")
        {
            return isLocal ? transform.localPosition : transform.position;
        }
        if (type == "rotate")
        {
            return transform.localEulerAngles;
        }
        return transform.localScale;
    }

    static float[] ToArray(Vector3 v)
    {
        return new float[] { v.x, v.y, v.z };
    }

    // Sets only the axes the tween drives.
    void SetAxes(float[] value)
    {
        float[] current = ToArray(GetVector());
        for (int i = 0; i < 3; i++)
        {
            if (axes[i])
            {
                current[i] = value[i];
            }
        }
        Vector3 v = new Vector3(current[0], current[1], current[2]);
        if (type == "move")
        {
            if (isLocal)
            {
                transform.localPosition = v;
            }
            else
            {
                transform.position = v;
            }
        }
        else if (type == "rotate")
        {
            transform.localEulerAngles = v;
        }
        else
        {
            transform.localScale = v;
        }
    }

    float Ease(float t)
    {
        if (reverse)
        {
            t = 1f - t;
        }
        const float s = 1.70158f;
        switch (easeType)
        {
            case EaseType.linear:
                return t;
            case EaseType.easeInSine:
                return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case EaseType.easeInOutSine:
                return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
            case EaseType.easeInQuart:
                return t * t * t * t;
            case EaseType.easeInBack:
                return t * t * ((s + 1f) * t - s);
            default:
                // easeOutBack
                float u = t - 1f;
                return u * u * ((s + 1f) * u + s) + 1f;
        }
    }

    // Callbacks go out as messages, so private methods receive them and a missing receiver is harmless.
    void SendCallback(string methodKey, string targetKey, object value)
    {
        if (!args.Contains(methodKey))
        {
            return;
        }
        GameObject receiver = args.Contains(targetKey) ? (GameObject)args[targetKey] : gameObject;
        if (receiver != null)
        {
            receiver.SendMessage((string)args[methodKey], value, SendMessageOptions.DontRequireReceiver);
        }
    }

    void Dispose()
    {
        stopped = true;
        Destroy(this);
    }
}
