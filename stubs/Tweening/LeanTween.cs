// Stand-in for LeanTween (LeanTween, LTDescr, LTSpline, LeanTweenType, TweenAction): tweens
// stepped by the engine stand-in's frame loop. After its delay a tween moves its value from the
// start (the object's current value, or setFrom) to the target over its time with the ease named,
// loops or ping-pongs as set, then runs its on-complete callback.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum TweenAction { MOVE, MOVE_X, MOVE_Y, MOVE_LOCAL_X, MOVE_LOCAL_Y, MOVE_SPLINE, SCALE, SCALE_X, SCALE_Y, SCALE_Z, ROTATE, ROTATE_Y, ROTATE_Z, ALPHA, VALUE, CALLBACK }

public enum LeanTweenType
{
    linear, easeInQuad, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeInOutExpo,
    easeInCirc, easeOutCirc, easeOutQuint, easeInBack, easeOutBack, easeInBounce, easeOutBounce, easeInOutBounce, easeShake
}

public class LTSpline
{
    public Vector3[] pts;
    public LTSpline(params Vector3[] pts) { this.pts = pts; }
    /// <summary>The point at ratio t along the path; the first and last points only steer the curve, as control points.</summary>
    public Vector3 point(float t)
    {
        // The path here is made of straight segments, each given an equal share of the time,
        // unlike LeanTween's LTSpline, which follows a smooth curve at even speed along its
        // length. For example, with five points n is 3, and t of 0.75 gives f 1.5 and i 1, which
        // is halfway between pts[2] and pts[3]. With fewer than four points the second point, or
        // the only one, is returned.
        int n = pts.Length - 2;
        if (n < 2) return pts[Math.Min(1, pts.Length - 1)];
        float f = Mathf.Clamp01(t) * (n - 1);
        int i = Math.Min((int)f, n - 2);
        return Vector3.Lerp(pts[1 + i], pts[2 + i], f - i);
    }
}

public class LTDescr
{
    public Transform trans;
    public TweenAction type;
    public Action<float> onUpdateFloat;
    internal Action<float, object> onUpdateFloatObject;
    internal object onUpdateParam;
    internal Action onComplete;
    internal Vector3 from, to;
    internal bool fromSet, started;
    internal float time, delay, passed;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal bool pingPong;
    internal int loopCount;
    internal bool forward = true;
    internal LTSpline spline;

    public LTDescr setEase(LeanTweenType e) { ease = e; return this; }
    public LTDescr setDelay(float d) { delay = d; return this; }
    public LTDescr setFrom(Vector3 f) { from = f; fromSet = true; return this; }
    public LTDescr setOnComplete(Action a) { onComplete = a; return this; }
    public LTDescr setOnUpdate(Action<float> a) { onUpdateFloat = a; return this; }
    public LTDescr setOnUpdate(Action<float, object> a, object param) { onUpdateFloatObject = a; onUpdateParam = param; return this; }
    public LTDescr setLoopPingPong() { pingPong = true; if (loopCount == 0) loopCount = -1; return this; }
    public LTDescr setRepeat(int count) { loopCount = count; return this; }
    public LTDescr setLoopCount(int count) { loopCount = count; return this; }

    Vector3 Current()
    {
        var t = trans;
        switch (type)
        {
            case TweenAction.MOVE: case TweenAction.MOVE_X: case TweenAction.MOVE_Y: case TweenAction.MOVE_SPLINE: return t.position;
            case TweenAction.MOVE_LOCAL_X: case TweenAction.MOVE_LOCAL_Y: return t.localPosition;
            case TweenAction.SCALE: case TweenAction.SCALE_X: case TweenAction.SCALE_Y: case TweenAction.SCALE_Z: return t.localScale;
            case TweenAction.ROTATE: case TweenAction.ROTATE_Y: case TweenAction.ROTATE_Z: return t.localEulerAngles;
            case TweenAction.ALPHA: return new Vector3(LeanTween.GetAlpha(t.gameObject), 0, 0);
            default: return from;
        }
    }

    void Apply(float e)
    {
        var v = from + (to - from) * e;
        var t = trans;
        switch (type)
        {
            case TweenAction.MOVE: t.position = v; break;
            case TweenAction.MOVE_X: t.position = new Vector3(v.x, t.position.y, t.position.z); break;
            case TweenAction.MOVE_Y: t.position = new Vector3(t.position.x, v.y, t.position.z); break;
            case TweenAction.MOVE_LOCAL_X: t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z); break;
            case TweenAction.MOVE_LOCAL_Y: t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z); break;
            case TweenAction.MOVE_SPLINE: t.position = spline.point(e); break;
            case TweenAction.SCALE: t.localScale = v; break;
            case TweenAction.ROTATE: t.localEulerAngles = v; break;
            case TweenAction.ROTATE_Y: t.localEulerAngles = new Vector3(t.localEulerAngles.x, v.y, t.localEulerAngles.z); break;
            case TweenAction.ROTATE_Z: t.localEulerAngles = new Vector3(t.localEulerAngles.x, t.localEulerAngles.y, v.z); break;
            case TweenAction.ALPHA: LeanTween.SetAlpha(t.gameObject, v.x); break;
        }
        onUpdateFloat?.Invoke(v.x);
        onUpdateFloatObject?.Invoke(v.x, onUpdateParam);
    }

    /// <summary>One frame; true when the tween has ended.</summary>
    internal bool Step(float dt)
    {
        // A tween whose object was destroyed ends here, so its on-complete callback still runs;
        // LeanTween itself drops such a tween without calling it.
        if (trans != null && !trans) return true;
        if (delay > 0) { delay -= dt; if (delay > 0) return false; dt = -delay; }
        if (!started)
        {
            started = true;
            if (!fromSet) from = Current();
        }
        passed += dt;
        float ratio = time <= 0 ? 1 : Mathf.Clamp01(passed / time);
        Apply(LeanTween.Ease(ease, forward ? ratio : 1 - ratio));
        if (ratio < 1) return false;
        if (loopCount == 0) return true;
        if (loopCount > 0) loopCount--;
        passed = 0;
        if (pingPong) forward = !forward;
        return loopCount == 0 && (!pingPong || forward);
    }

    internal void Complete() => onComplete?.Invoke();
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTween() { Engine.OnFrame += Update; }

    static void Update()
    {
        foreach (var t in tweens.ToList())
        {
            if (!tweens.Contains(t)) continue;
            bool done;
            // A tween that throws is reported and ended, and its callback is still tried, where
            // LeanTween has no such guard.
            try { done = t.Step(Time.deltaTime); }
            catch (Exception ex) { Engine.Report(ex); done = true; }
            if (!done) continue;
            tweens.Remove(t);
            try { t.Complete(); } catch (Exception ex) { Engine.Report(ex); }
        }
    }

    static LTDescr Add(GameObject go, TweenAction type, Vector3 to, float time)
    {
        var d = new LTDescr { trans = go != null ? go.transform : null, type = type, to = to, time = time };
        tweens.Add(d);
        return d;
    }

    public static LTDescr move(GameObject go, Vector3 to, float time) => Add(go, TweenAction.MOVE, to, time);
    public static LTDescr moveX(GameObject go, float to, float time) => Add(go, TweenAction.MOVE_X, new Vector3(to, 0, 0), time);
    public static LTDescr moveY(GameObject go, float to, float time) => Add(go, TweenAction.MOVE_Y, new Vector3(0, to, 0), time);
    public static LTDescr moveLocalX(GameObject go, float to, float time) => Add(go, TweenAction.MOVE_LOCAL_X, new Vector3(to, 0, 0), time);
    public static LTDescr moveLocalY(GameObject go, float to, float time) => Add(go, TweenAction.MOVE_LOCAL_Y, new Vector3(0, to, 0), time);
    public static LTDescr moveSpline(GameObject go, Vector3[] pts, float time)
    {
        var d = Add(go, TweenAction.MOVE_SPLINE, Vector3.zero, time);
        d.spline = new LTSpline(pts);
        return d;
    }
    public static LTDescr scale(GameObject go, Vector3 to, float time) => Add(go, TweenAction.SCALE, to, time);
    public static LTDescr rotate(GameObject go, Vector3 to, float time) => Add(go, TweenAction.ROTATE, to, time);
    public static LTDescr rotateY(GameObject go, float to, float time) => Add(go, TweenAction.ROTATE_Y, new Vector3(0, to, 0), time);
    public static LTDescr rotateZ(GameObject go, float to, float time) => Add(go, TweenAction.ROTATE_Z, new Vector3(0, 0, to), time);
    public static LTDescr alpha(GameObject go, float to, float time) => Add(go, TweenAction.ALPHA, new Vector3(to, 0, 0), time);
    public static LTDescr value(GameObject go, Action<float> callOnUpdate, float from, float to, float time)
    {
        var d = Add(go, TweenAction.VALUE, new Vector3(to, 0, 0), time).setFrom(new Vector3(from, 0, 0));
        d.onUpdateFloat = callOnUpdate;
        return d;
    }
    public static void cancel(GameObject go) => tweens.RemoveAll(t => t.trans != null && t.trans.gameObject == go);
    public static bool isTweening(GameObject go) => tweens.Any(t => t.trans != null && t.trans.gameObject == go);

    /// <summary>
    /// Alpha is read from a tk2d sprite, a TextMeshPro label or a SpriteRenderer, in that order, or
    /// is 1 if there is none of them; LeanTween itself handles neither of the first two.
    /// </summary>
    internal static float GetAlpha(GameObject go)
    {
        var s = go.GetComponent<tk2dBaseSprite>(); if (s != null) return s.color.a;
        var tm = go.GetComponent<TMPro.TextMeshPro>(); if (tm != null) return tm.color.a;
        var sr = go.GetComponent<SpriteRenderer>(); return sr != null ? sr.color.a : 1;
    }
    internal static void SetAlpha(GameObject go, float a)
    {
        var s = go.GetComponent<tk2dBaseSprite>(); if (s != null) { var c = s.color; c.a = a; s.color = c; }
        var tm = go.GetComponent<TMPro.TextMeshPro>(); if (tm != null) { var c = tm.color; c.a = a; tm.color = c; }
        var sr = go.GetComponent<SpriteRenderer>(); if (sr != null) { var c = sr.color; c.a = a; sr.color = c; }
    }

    internal static float Ease(LeanTweenType e, float t)
    {
        const float s = 1.70158f;
        switch (e)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeInSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
            case LeanTweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2);
            case LeanTweenType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
            case LeanTweenType.easeInExpo: return t == 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
            case LeanTweenType.easeInOutExpo: return t == 0 || t == 1 ? t : t < .5f ? Mathf.Pow(2, 20 * t - 10) / 2 : (2 - Mathf.Pow(2, -20 * t + 10)) / 2;
            case LeanTweenType.easeInCirc: return 1 - Mathf.Sqrt(1 - t * t);
            case LeanTweenType.easeOutCirc: return Mathf.Sqrt(1 - (t - 1) * (t - 1));
            case LeanTweenType.easeOutQuint: return 1 - Mathf.Pow(1 - t, 5);
            case LeanTweenType.easeInBack: return t * t * ((s + 1) * t - s);
            case LeanTweenType.easeOutBack: { float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
            case LeanTweenType.easeOutBounce: return Bounce(t);
            case LeanTweenType.easeInBounce: return 1 - Bounce(1 - t);
            case LeanTweenType.easeInOutBounce: return t < .5f ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2;
            case LeanTweenType.easeShake: return t >= 1 ? 0 : Mathf.Sin(t * Mathf.PI * 6) * (1 - t);
            default: return t;
        }
    }
    static float Bounce(float t)
    {
        if (t < 1 / 2.75f) return 7.5625f * t * t;
        if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + .75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + .9375f; }
        t -= 2.625f / 2.75f; return 7.5625f * t * t + .984375f;
    }
}
