// Stand-in for DOTween (DG.Tweening): the few tweens the scripts start, run on the LeanTween
// stand-in's frame-stepped runner.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// An unset ease stays linear here, unlike DOTween's default OutQuad, and To reads its start
    /// color at the call, not when the tween starts.
    /// </summary>
    public enum Ease { Linear, InBounce, OutBounce, OutBack }
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
    public delegate void TweenCallback();

    public class Tweener
    {
        internal readonly LTDescr descr;
        internal Tweener(LTDescr d) { descr = d; }
        public Tweener SetEase(Ease e)
        {
            descr.setEase(e == Ease.InBounce ? LeanTweenType.easeInBounce : e == Ease.OutBounce ? LeanTweenType.easeOutBounce : e == Ease.OutBack ? LeanTweenType.easeOutBack : LeanTweenType.linear);
            return this;
        }
        public Tweener SetDelay(float d) { descr.setDelay(d); return this; }
        public Tweener OnComplete(TweenCallback a) { descr.setOnComplete(() => a()); return this; }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color end, float duration)
        {
            Color start = getter();
            return new Tweener(LeanTween.value(null, v => setter(Color.Lerp(start, end, v)), 0, 1, duration));
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, Vector3 end, float duration) => new Tweener(LeanTween.scale(t.gameObject, end, duration));
        public static Tweener DOMoveX(this Transform t, float end, float duration) => new Tweener(LeanTween.moveX(t.gameObject, end, duration));
    }
}
