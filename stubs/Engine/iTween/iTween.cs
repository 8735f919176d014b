// Stand-in for iTween (Bob Berkebile's Hashtable-driven tweening, global namespace). As in iTween, each call adds an
// iTween component to the target GameObject; the component waits its delay, then in its own Update moves the
// position/scale/rotation or value with the ease curve and sends the "onstart"/"onupdate"/"oncomplete" callbacks by
// method name (SendMessage on the callback target, default the tweened object). Supported: ValueTo (float, Vector3),
// MoveTo/MoveFrom/MoveBy, ScaleTo/ScaleFrom/ScaleBy, RotateTo/RotateAdd/RotateBy, Stop, Count, Hash; keys time,
// delay, easetype, looptype (none/loop/pingPong), islocal, space, ignoretimescale, name, position/scale/rotation/
// amount/x/y/z, from/to, on*/on*target/on*params.
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad,
        easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart,
        easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine,
        easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc,
        linear, spring,
        easeInBounce, easeOutBounce, easeInOutBounce,
        easeInBack, easeOutBack, easeInOutBack,
        easeInElastic, easeOutElastic, easeInOutElastic,
        punch
    }

    public enum LoopType { none, loop, pingPong }

    public static class Defaults
    {
        public static float time = 1f;
        public static float delay = 0f;
        public static LoopType loopType = LoopType.none;
        public static EaseType easeType = EaseType.easeOutExpo;
        public static bool isLocal = false;
        public static Space space = Space.Self;
        public static bool useRealTime = false;
    }

    public string type, method;
    public EaseType easeType;
    public float time, delay;
    public LoopType loopType;
    public bool isRunning, isPaused;

    private Hashtable tweenArguments;
    private Vector3[] vector3s;
    private float[] floats;
    private float runningTime, percentage, delayLeft;
    private bool reverse, loop, useRealTime, isLocal, disposed;
    private Space space;

    // ---- Static API ----

    public static Hashtable Hash(params object[] args)
    {
        var hashTable = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        for (int i = 0; i < args.Length - 1; i += 2)
            hashTable.Add(args[i] as string, args[i + 1]);
        return hashTable;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        if (!args.Contains("onupdate") || !args.Contains("from") || !args.Contains("to"))
        {
            Debug.LogError("iTween Error: ValueTo() requires an 'onupdate' callback function and a 'from' and 'to' property.  The supplied 'onupdate' callback must accept a single argument that is the same type as the supplied 'from' and 'to' properties!");
            return;
        }
        args["type"] = "value";
        // A Vector2 takes the Vector3 path here, so onupdate gets a Vector3 with z 0; iTween
        // itself tweens Vector2, Color and Rect as their own types.
        if (args["from"] is Vector3 || args["from"] is Vector2) args["method"] = "vector3";
        else if (args["from"] is float) args["method"] = "float";
        else
        {
            Debug.LogError("iTween Error: ValueTo() only works with interpolating float or Vector3 values here.");
            return;
        }
        if (!args.Contains("easetype")) args["easetype"] = EaseType.linear;
        Launch(target, args);
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        // Keys such as path, orienttopath and looktarget, which iTween's MoveTo uses to follow a
        // path or turn the object, are not read here.
        args["type"] = "move";
        args["method"] = "to";
        Launch(target, args);
    }

    // Puts the object at the given position at once and tweens it back to where it was.
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        bool tempIsLocal = args.Contains("islocal") ? (bool)args["islocal"] : Defaults.isLocal;
        Transform tr = target.transform;
        Vector3 tempPosition = tempIsLocal ? tr.localPosition : tr.position;
        Vector3 fromPosition = FromArg(args, "position", tempPosition, t => t.position);
        if (tempIsLocal) tr.localPosition = fromPosition; else tr.position = fromPosition;
        args["position"] = tempPosition;
        args["type"] = "move";
        args["method"] = "to";
        Launch(target, args);
    }

    // Where a From tween starts: args[key] (a Vector3, or that of a Transform), else current with x/y/z replaced.
    private static Vector3 FromArg(Hashtable args, string key, Vector3 current, Func<Transform, Vector3> fromTransform)
    {
        if (args.Contains(key))
        {
            if (args[key] is Transform) return fromTransform((Transform)args[key]);
            return (Vector3)args[key];
        }
        if (args.Contains("x")) current.x = (float)args["x"];
        if (args.Contains("y")) current.y = (float)args["y"];
        if (args.Contains("z")) current.z = (float)args["z"];
        return current;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        args["type"] = "scale";
        args["method"] = "to";
        Launch(target, args);
    }

    // Puts the object at the given scale at once and tweens it back to its scale.
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        Transform tr = target.transform;
        Vector3 tempScale = tr.localScale;
        Vector3 fromScale = FromArg(args, "scale", tempScale, t => t.localScale);
        tr.localScale = fromScale;
        args["scale"] = tempScale;
        args["type"] = "scale";
        args["method"] = "to";
        Launch(target, args);
    }

    // Multiplies the scale by amount (or x/y/z).
    public static void ScaleBy(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        args["type"] = "scale";
        args["method"] = "by";
        Launch(target, args);
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        RotateTo(target, Hash("rotation", rotation, "time", time));
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        args["type"] = "rotate";
        args["method"] = "to";
        Launch(target, args);
    }

    // Adds amount (or x/y/z) degrees of rotation in the given space.
    public static void RotateAdd(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        args["type"] = "rotate";
        args["method"] = "add";
        Launch(target, args);
    }

    // Number of iTweens on target.
    public static int Count(GameObject target)
    {
        int n = 0;
        foreach (var item in target.GetComponents<iTween>())
            if (!item.disposed) n++;
        return n;
    }

    // Stops and removes every iTween on target.
    public static void Stop(GameObject target)
    {
        foreach (var item in target.GetComponents<iTween>()) item.Dispose();
    }

    private static void Launch(GameObject target, Hashtable args)
    {
        if (target == null) return;
        var tween = target.AddComponent<iTween>();
        tween.RetrieveArgs(args);
    }

    // Keys in lower case; ints and doubles become floats, as iTween does.
    private static Hashtable CleanArgs(Hashtable args)
    {
        var argsCopy = new Hashtable(args.Count);
        foreach (DictionaryEntry item in args)
        {
            object value = item.Value;
            if (value is int) value = (float)(int)value;
            else if (value is double) value = (float)(double)value;
            argsCopy[item.Key.ToString().ToLowerInvariant()] = value;
        }
        return argsCopy;
    }

    // ---- The component ----

    private void RetrieveArgs(Hashtable args)
    {
        tweenArguments = args;
        type = (string)args["type"];
        method = (string)args["method"];
        // Only time sets the length here; iTween also takes a speed key and works the time out
        // from the distance, which this stub ignores.
        time = args.Contains("time") ? (float)args["time"] : Defaults.time;
        delay = args.Contains("delay") ? (float)args["delay"] : Defaults.delay;
        delayLeft = delay;
        isLocal = args.Contains("islocal") ? (bool)args["islocal"] : Defaults.isLocal;
        useRealTime = args.Contains("ignoretimescale") ? (bool)args["ignoretimescale"] : Defaults.useRealTime;
        space = args.Contains("space") ? (Space)args["space"] : Defaults.space;

        loopType = Defaults.loopType;
        if (args.Contains("looptype"))
        {
            object v = args["looptype"];
            if (v is LoopType) loopType = (LoopType)v;
            else
            {
                try { loopType = (LoopType)Enum.Parse(typeof(LoopType), v.ToString(), true); }
                catch { Debug.LogWarning("iTween: Unsupported loopType supplied! Default will be used."); }
            }
        }

        easeType = Defaults.easeType;
        if (args.Contains("easetype"))
        {
            object v = args["easetype"];
            if (v is EaseType) easeType = (EaseType)v;
            else
            {
                try { easeType = (EaseType)Enum.Parse(typeof(EaseType), v.ToString(), true); }
                catch { Debug.LogWarning("iTween: Unsupported easeType supplied! Default will be used."); }
            }
        }
    }

    private void Update()
    {
        if (disposed || isPaused) return;
        // A copy made by Instantiate has no arguments: it ends, as iTween's own does.
        if (tweenArguments == null) { Dispose(); return; }
        if (!isRunning)
        {
            // Waiting for the (re)start after the delay.
            if (delayLeft > 0f)
            {
                delayLeft -= useRealTime ? Time.unscaledDeltaTime : Time.deltaTime;
                if (delayLeft > 0f) return;
            }
            TweenStart();
            if (disposed) return;
        }
        if (!reverse)
        {
            if (percentage < 1f) TweenUpdate(); else TweenComplete();
        }
        else
        {
            if (percentage > 0f) TweenUpdate(); else TweenComplete();
        }
    }

    private void TweenStart()
    {
        CallBack("onstart");
        if (disposed) return;
        if (!loop)
        {
            ConflictCheck();
            if (disposed) return;
            GenerateTargets();
        }
        isRunning = true;
    }

    private void TweenUpdate()
    {
        Apply();
        CallBack("onupdate");
        UpdatePercentage();
    }

    private void TweenComplete()
    {
        isRunning = false;
        percentage = percentage > 0.5f ? 1f : 0f;
        Apply();
        if (type == "value") CallBack("onupdate");
        if (loopType == LoopType.none) Dispose(); else TweenLoop();
        CallBack("oncomplete");
    }

    private void TweenLoop()
    {
        switch (loopType)
        {
            case LoopType.loop:
                percentage = 0f;
                runningTime = 0f;
                Apply();
                break;
            case LoopType.pingPong:
                reverse = !reverse;
                runningTime = 0f;
                break;
        }
        // Restarts after the delay, keeping the targets.
        loop = true;
        delayLeft = delay;
    }

    private void UpdatePercentage()
    {
        runningTime += useRealTime ? Time.unscaledDeltaTime : Time.deltaTime;
        float p = time > 0f ? runningTime / time : 1f;
        percentage = reverse ? 1f - p : p;
    }

    private void Dispose()
    {
        if (disposed) return;
        disposed = true;
        isRunning = false;
        Destroy(this);
    }

    // A new move/scale/rotate of the same kind replaces a running one with other arguments; an exact
    // duplicate gives way to the running one.
    private void ConflictCheck()
    {
        if (type == "value") return;
        foreach (var item in GetComponents<iTween>())
        {
            if (item == this || item.disposed || !item.isRunning) continue;
            if (item.type != type || item.method != method) continue;
            bool same = item.tweenArguments.Count == tweenArguments.Count;
            if (same)
            {
                foreach (DictionaryEntry e in tweenArguments)
                {
                    if (!item.tweenArguments.Contains(e.Key) || !Equals(item.tweenArguments[e.Key], e.Value))
                    {
                        same = false;
                        break;
                    }
                }
            }
            if (same)
            {
                Dispose();
                return;
            }
            item.Dispose();
        }
    }

    private void CallBack(string callbackType)
    {
        if (!tweenArguments.Contains(callbackType)) return;
        object callback = tweenArguments[callbackType];
        object param = tweenArguments[callbackType + "params"];
        if (callback is string)
        {
            GameObject target = tweenArguments.Contains(callbackType + "target")
                ? (GameObject)tweenArguments[callbackType + "target"]
                : gameObject;
            if (target == null) return;
            target.SendMessage((string)callback, param, SendMessageOptions.DontRequireReceiver);
        }
        else if (callback is Action<object>)
        {
            ((Action<object>)callback)(param);
        }
        else
        {
            Debug.LogError("iTween Error: Callback method references must be passed as a String!");
            Destroy(this);
        }
    }

    // ---- Targets and application ----

    private Vector3 ArgVector(string key, Vector3 current, Func<Transform, Vector3> fromTransform)
    {
        if (tweenArguments.Contains(key))
        {
            object v = tweenArguments[key];
            if (v is Transform) return fromTransform((Transform)v);
            if (v is Vector2) { var v2 = (Vector2)v; return new Vector3(v2.x, v2.y, current.z); }
            return (Vector3)v;
        }
        return current;
    }

    // x/y/z keys replace (or, with add, are added to) the matching components.
    private Vector3 ArgXYZ(Vector3 v, bool add, float factor)
    {
        if (tweenArguments.Contains("x")) v.x = (add ? v.x : 0f) + (float)tweenArguments["x"] * factor;
        if (tweenArguments.Contains("y")) v.y = (add ? v.y : 0f) + (float)tweenArguments["y"] * factor;
        if (tweenArguments.Contains("z")) v.z = (add ? v.z : 0f) + (float)tweenArguments["z"] * factor;
        return v;
    }

    private void GenerateTargets()
    {
        Transform tr = transform;
        vector3s = new Vector3[4];
        floats = new float[3];
        switch (type)
        {
            case "value":
                if (method == "float")
                {
                    floats[0] = (float)tweenArguments["from"];
                    floats[1] = (float)tweenArguments["to"];
                }
                else
                {
                    vector3s[0] = ToVector3(tweenArguments["from"]);
                    vector3s[1] = ToVector3(tweenArguments["to"]);
                }
                break;
            case "move":
                if (method == "to")
                {
                    vector3s[0] = vector3s[1] = isLocal ? tr.localPosition : tr.position;
                    if (tweenArguments.Contains("position")) vector3s[1] = ArgVector("position", vector3s[1], t => isLocal ? t.localPosition : t.position);
                    else vector3s[1] = ArgXYZ(vector3s[1], false, 1f);
                }
                else
                {
                    vector3s[0] = vector3s[3] = Vector3.zero;
                    vector3s[1] = tweenArguments.Contains("amount") ? (Vector3)tweenArguments["amount"] : ArgXYZ(Vector3.zero, true, 1f);
                }
                break;
            case "scale":
                vector3s[0] = vector3s[1] = tr.localScale;
                if (method == "to")
                {
                    if (tweenArguments.Contains("scale")) vector3s[1] = ArgVector("scale", vector3s[1], t => t.localScale);
                    else vector3s[1] = ArgXYZ(vector3s[1], false, 1f);
                }
                else if (method == "by")
                {
                    Vector3 m = tweenArguments.Contains("amount") ? (Vector3)tweenArguments["amount"] : new Vector3(
                        tweenArguments.Contains("x") ? (float)tweenArguments["x"] : 1f,
                        tweenArguments.Contains("y") ? (float)tweenArguments["y"] : 1f,
                        tweenArguments.Contains("z") ? (float)tweenArguments["z"] : 1f);
                    vector3s[1] = new Vector3(vector3s[0].x * m.x, vector3s[0].y * m.y, vector3s[0].z * m.z);
                }
                else
                {
                    vector3s[1] = tweenArguments.Contains("amount") ? vector3s[0] + (Vector3)tweenArguments["amount"] : ArgXYZ(vector3s[0], true, 1f);
                }
                break;
            case "rotate":
                if (method == "to")
                {
                    vector3s[0] = vector3s[1] = isLocal ? tr.localEulerAngles : tr.eulerAngles;
                    if (tweenArguments.Contains("rotation")) vector3s[1] = ArgVector("rotation", vector3s[1], t => isLocal ? t.localEulerAngles : t.eulerAngles);
                    else vector3s[1] = ArgXYZ(vector3s[1], false, 1f);
                    // Shortest way round.
                    vector3s[1] = new Vector3(Clerp(vector3s[0].x, vector3s[1].x, 1f), Clerp(vector3s[0].y, vector3s[1].y, 1f), Clerp(vector3s[0].z, vector3s[1].z, 1f));
                }
                else
                {
                    float factor = method == "by" ? 360f : 1f;
                    vector3s[0] = vector3s[3] = Vector3.zero;
                    vector3s[1] = tweenArguments.Contains("amount") ? (Vector3)tweenArguments["amount"] * factor : ArgXYZ(Vector3.zero, true, factor);
                }
                break;
        }
    }

    private static Vector3 ToVector3(object v)
    {
        if (v is Vector2) { var v2 = (Vector2)v; return new Vector3(v2.x, v2.y, 0f); }
        return (Vector3)v;
    }

    private Vector3 EaseVector(Vector3 from, Vector3 to)
    {
        float f = Ease(percentage);
        return new Vector3(from.x + (to.x - from.x) * f, from.y + (to.y - from.y) * f, from.z + (to.z - from.z) * f);
    }

    private void Apply()
    {
        Transform tr = transform;
        switch (type)
        {
            case "value":
                if (method == "float")
                {
                    float f = Ease(percentage);
                    floats[2] = floats[0] + (floats[1] - floats[0]) * f;
                    tweenArguments["onupdateparams"] = percentage == 1f ? floats[1] : floats[2];
                }
                else
                {
                    vector3s[2] = EaseVector(vector3s[0], vector3s[1]);
                    tweenArguments["onupdateparams"] = percentage == 1f ? vector3s[1] : vector3s[2];
                }
                break;
            case "move":
                if (method == "to")
                {
                    vector3s[2] = percentage == 1f ? vector3s[1] : EaseVector(vector3s[0], vector3s[1]);
                    if (isLocal) tr.localPosition = vector3s[2]; else tr.position = vector3s[2];
                }
                else
                {
                    vector3s[2] = EaseVector(vector3s[0], vector3s[1]);
                    tr.Translate(vector3s[2] - vector3s[3], space);
                    vector3s[3] = vector3s[2];
                }
                break;
            case "scale":
                tr.localScale = percentage == 1f ? vector3s[1] : EaseVector(vector3s[0], vector3s[1]);
                break;
            case "rotate":
                if (method == "to")
                {
                    vector3s[2] = percentage == 1f ? vector3s[1] : EaseVector(vector3s[0], vector3s[1]);
                    if (isLocal) tr.localEulerAngles = vector3s[2]; else tr.eulerAngles = vector3s[2];
                }
                else
                {
                    vector3s[2] = EaseVector(vector3s[0], vector3s[1]);
                    tr.Rotate(vector3s[2] - vector3s[3], space);
                    vector3s[3] = vector3s[2];
                }
                break;
        }
    }

    private static float Clerp(float start, float end, float value)
    {
        const float min = 0f, max = 360f;
        float half = Mathf.Abs((max - min) * 0.5f);
        if ((end - start) < -half) return start + ((max - start) + end) * value;
        if ((end - start) > half) return start - ((max - end) + start) * value;
        return start + (end - start) * value;
    }

    private static float Spring(float t)
    {
        t = Mathf.Clamp01(t);
        return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + (1.2f * (1f - t)));
    }

    // Eased fraction for the percentage of the tween.
    private float Ease(float t)
    {
        switch (easeType)
        {
            case EaseType.easeInQuad: return EaseCurves.InQuad(t);
            case EaseType.easeOutQuad: return EaseCurves.OutQuad(t);
            case EaseType.easeInOutQuad: return EaseCurves.InOutQuad(t);
            case EaseType.easeInCubic: return EaseCurves.InCubic(t);
            case EaseType.easeOutCubic: return EaseCurves.OutCubic(t);
            case EaseType.easeInOutCubic: return EaseCurves.InOutCubic(t);
            case EaseType.easeInQuart: return EaseCurves.InQuart(t);
            case EaseType.easeOutQuart: return EaseCurves.OutQuart(t);
            case EaseType.easeInOutQuart: return EaseCurves.InOutQuart(t);
            case EaseType.easeInQuint: return EaseCurves.InQuint(t);
            case EaseType.easeOutQuint: return EaseCurves.OutQuint(t);
            case EaseType.easeInOutQuint: return EaseCurves.InOutQuint(t);
            case EaseType.easeInSine: return EaseCurves.InSine(t);
            case EaseType.easeOutSine: return EaseCurves.OutSine(t);
            case EaseType.easeInOutSine: return EaseCurves.InOutSine(t);
            case EaseType.easeInExpo: return EaseCurves.InExpo(t);
            case EaseType.easeOutExpo: return EaseCurves.OutExpo(t);
            case EaseType.easeInOutExpo: return EaseCurves.InOutExpo(t);
            case EaseType.easeInCirc: return EaseCurves.InCirc(t);
            case EaseType.easeOutCirc: return EaseCurves.OutCirc(t);
            case EaseType.easeInOutCirc: return EaseCurves.InOutCirc(t);
            case EaseType.spring: return Spring(t);
            case EaseType.easeInBounce: return EaseCurves.InBounce(t);
            case EaseType.easeOutBounce: return EaseCurves.OutBounce(t);
            case EaseType.easeInOutBounce: return EaseCurves.InOutBounce(t);
            case EaseType.easeInBack: return EaseCurves.InBack(t);
            case EaseType.easeOutBack: return EaseCurves.OutBack(t);
            case EaseType.easeInOutBack: return EaseCurves.InOutBack(t);
            case EaseType.easeInElastic: return EaseCurves.InElastic(t);
            case EaseType.easeOutElastic: return EaseCurves.OutElastic(t);
            case EaseType.easeInOutElastic: return EaseCurves.InOutElastic(t, 0.3f);
            default: return t;
        }
    }
}
