// Stand-in for the LeanTween tweening asset (not its maker's code): tweens that change their value
// once a frame, driven by the stand-in engine's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { linear, easeInQuad, easeOutQuad, easeInOutSine, easeInOutExpo }

public class LTDescr
{
    internal GameObject target;
    internal float from, to, time, passed;
    internal Action<float> apply;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action onComplete;
    internal Action<float> onUpdate;
    internal bool pingPong;
    internal bool reversed;

    public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
    public LTDescr setOnComplete(Action action) { onComplete = action; return this; }
    public LTDescr setOnUpdate(Action<float> action) { onUpdate = action; return this; }
    /// <summary>Goes back and forth for ever: the scripts only pass 0, LeanTween's "for ever".</summary>
    public LTDescr setLoopPingPong(int loops) { pingPong = true; return this; }

    internal float Eased(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return -t * (t - 2f);
            case LeanTweenType.easeInOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
            case LeanTweenType.easeInOutExpo:
                if (t <= 0f || t >= 1f) return t;
                return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1f - 0.5f * (float)Math.Pow(2, -20 * t + 10);
            default: return t;
        }
    }

    // Returns false once the tween has finished.
    internal bool Step()
    {
        passed += Time.deltaTime;
        float t = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
        float value = Mathf.Lerp(from, to, Eased(reversed ? 1f - t : t));
        apply?.Invoke(value);
        onUpdate?.Invoke(value);
        if (t < 1f) return true;
        if (pingPong)
        {
            reversed = !reversed;
            passed = 0f;
            return true;
        }
        onComplete?.Invoke();
        return false;
    }
}

public static class LeanTween
{
    internal static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float from, float to, float time, Action<float> apply)
    {
        var d = new LTDescr { target = target, from = from, to = to, time = time, apply = apply };
        tweens.Add(d);
        return d;
    }

    public static LTDescr value(GameObject go, float from, float to, float time) => Add(go, from, to, time, null);

    /// <summary>The alpha of the object's renderer material colour and of its TextMesh colour.</summary>
    public static LTDescr alpha(GameObject go, float to, float time)
    {
        Renderer r = go.GetComponent<Renderer>();
        TextMesh text = go.GetComponent<TextMesh>();
        float from = r ? r.material.color.a : text ? text.color.a : 1f;
        return Add(go, from, to, time, a =>
        {
            if (r) { Material m = r.material; m.color = new Color(m.color.r, m.color.g, m.color.b, a); }
            if (text) text.color = new Color(text.color.r, text.color.g, text.color.b, a);
        });
    }

    public static LTDescr textAlpha(RectTransform rect, float to, float time)
    {
        Text text = rect.GetComponent<Text>();
        return Add(rect.gameObject, text.color.a, to, time, a => text.color = new Color(text.color.r, text.color.g, text.color.b, a));
    }

    /// <summary>Turns each local angle the short way round to the given angles.</summary>
    public static LTDescr rotateLocal(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        Vector3 from = t.localEulerAngles;
        Vector3 end = new Vector3(Closest(from.x, to.x), Closest(from.y, to.y), Closest(from.z, to.z));
        return Add(go, 0f, 1f, time, k => t.localRotation = Quaternion.Euler(from + (end - from) * k));
    }

    static float Closest(float from, float to)
    {
        float d = ((to - from) % 360f + 540f) % 360f - 180f;
        return from + d;
    }

    // Called once a frame by the engine; a tween whose object was destroyed ends with it.
    internal static void Tick()
    {
        foreach (LTDescr d in tweens.ToList())
            if (!d.target || !d.Step()) tweens.Remove(d);
    }
}
