// Stand-in for iTween (the tweening plugin for Unity).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutSine,
        easeOutExpo
    }

    private string _kind;
    private Action<float> _apply;
    private float _time;
    private float _elapsed;
    private EaseType _ease;
    private string _onComplete;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 start = target.transform.position;
        Vector3 end = (Vector3)args["position"];
        Launch(target, "move", args, t => target.transform.position = start + (end - start) * t);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        float start = target.transform.eulerAngles.z;
        float end = start + ((Convert.ToSingle(args["z"]) - start) % 360f + 540f) % 360f - 180f;
        Launch(target, "rotate", args, t => target.transform.rotation = Quaternion.Euler(0f, 0f, start + (end - start) * t));
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        // from and to are read as floats only. iTween's ValueTo also tweens Vector2, Vector3,
        // Color and Rect values.
        float from = Convert.ToSingle(args["from"]);
        float to = Convert.ToSingle(args["to"]);
        string onUpdate = args["onupdate"] as string;
        Launch(target, "value", args, t =>
        {
            if (onUpdate != null)
            {
                target.SendMessage(onUpdate, from + (to - from) * t);
            }
        });
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        Vector3 start = target.transform.localPosition;
        Launch(target, "shakePosition", Hash("time", time, "easeType", EaseType.linear), t => target.transform.localPosition = start + Shake(amount, t));
    }

    public static void ShakeScale(GameObject target, Vector3 amount, float time)
    {
        Vector3 start = target.transform.localScale;
        Launch(target, "shakeScale", Hash("time", time, "easeType", EaseType.linear), t => target.transform.localScale = start + Shake(amount, t));
    }

    private static Vector3 Shake(Vector3 amount, float t)
    {
        float left = 1f - t;
        return new Vector3(UnityEngine.Random.Range(-amount.x, amount.x) * left, UnityEngine.Random.Range(-amount.y, amount.y) * left, UnityEngine.Random.Range(-amount.z, amount.z) * left);
    }

    private static void Launch(GameObject target, string kind, Hashtable args, Action<float> apply)
    {
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running._kind == kind)
            {
                running.enabled = false;
                Destroy(running);
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween._kind = kind;
        tween._apply = apply;
        // Only time, easetype and oncomplete are read from the table. Keys that iTween honors,
        // such as delay, looptype or oncompletetarget, are ignored here.
        tween._time = args["time"] != null ? Convert.ToSingle(args["time"]) : 1f;
        tween._ease = args["easetype"] != null ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
        tween._onComplete = args["oncomplete"] as string;
    }

    private void Update()
    {
        _elapsed += Time.deltaTime;
        float p = _time > 0f ? Math.Min(_elapsed / _time, 1f) : 1f;
        _apply(p >= 1f ? 1f : _ease == EaseType.linear ? p : _ease == EaseType.easeOutSine ? MathF.Sin(p * MathF.PI * 0.5f) : 1f - MathF.Pow(2f, -10f * p));
        if (p >= 1f)
        {
            if (_onComplete != null)
            {
                SendMessage(_onComplete);
            }
            Destroy(this);
        }
    }
}
