// Stand-in for the LeanTween tweening library: LeanTween.move on a RectTransform's
// anchoredPosition, advanced at the end of every engine frame, with linear or easeOutBack easing.
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutBack }

public class LTDescr
{
    internal RectTransform target;
    internal Vector3 from, to;
    internal float duration, elapsed;
    internal LeanTweenType ease = LeanTweenType.linear;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }

    /// <summary>Advances the tween; returns false once it has finished.</summary>
    internal bool Step(float deltaTime)
    {
        if (!target) return false;
        elapsed += deltaTime;
        float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
        if (ease == LeanTweenType.easeOutBack)
        {
            const float overshoot = 1.70158f;
            float u = t - 1;
            t = 1 + (overshoot + 1) * u * u * u + overshoot * u * u;
        }
        target.anchoredPosition = from + (to - from) * t;
        return elapsed < duration;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween()
    {
        Engine.FrameEnded += deltaTime => tweens.RemoveAll(tween => !tween.Step(deltaTime));
    }

    public static LTDescr move(RectTransform rectTransform, Vector3 to, float time)
    {
        tweens.RemoveAll(tween => tween.target == rectTransform);
        LTDescr tween = new LTDescr { target = rectTransform, from = rectTransform.anchoredPosition, to = to, duration = time };
        tweens.Add(tween);
        return tween;
    }
}
