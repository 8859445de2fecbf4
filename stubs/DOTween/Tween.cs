// Stand-in for DOTween, written for this project: a tween's settings and its timing. The value it moves
// belongs to TweenerCore; DOTweenComponent steps every tween each frame.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        private const float BackOvershoot = 1.70158f;

        internal object target;
        internal float duration;
        internal float delay;
        internal Ease ease = Ease.Linear;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool relative;
        internal TweenCallback onComplete;

        internal bool killed;
        internal bool completed;
        private float elapsed;
        private bool started;

        // Captures the start value (unless one was given) and works out the end value.
        internal abstract void Begin();

        // Sets the target's value at the eased position: 0 is the start, 1 is exactly the end.
        internal abstract void Apply(float position);

        // Advances the tween by deltaTime; true once it is over (completed, or its target destroyed).
        internal bool Step(float deltaTime)
        {
            if (target is UnityEngine.Object unityObject && unityObject == null)
            {
                return true;
            }
            elapsed += deltaTime;
            if (elapsed < delay)
            {
                return false;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            float time = elapsed - delay;
            if (duration <= 0f || (loops > 0 && time >= duration * loops))
            {
                bool backAtStart = loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0;
                Apply(backAtStart ? 0f : 1f);
                if (loops < 0)
                {
                    return false;
                }
                completed = true;
                return true;
            }
            int loop = (int)(time / duration);
            float fraction = (time - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                fraction = 1f - fraction;
            }
            Apply(Evaluate(ease, fraction));
            return false;
        }

        private static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InBack:
                    return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((BackOvershoot + 1f) * t + BackOvershoot) + 1f;
                default:
                    return t;
            }
        }
    }
}
