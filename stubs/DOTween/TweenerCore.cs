// Stand-in for DOTween, written for this project: the tweener of one value of type T, read and written
// through a getter and a setter on the target.
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
    public class TweenerCore<T> : Tweener
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;
        private readonly Func<object, T> convert;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<T, T, T> add;
        private readonly T givenEnd;
        private T startValue;
        private T endValue;
        private bool hasStartValue;

        // convert turns a ChangeStartValue argument into a T (throwing InvalidCastException when it can't),
        // lerp interpolates without clamping (the back eases overshoot), add serves SetRelative.
        internal TweenerCore(object target, Func<T> getter, Action<T> setter, T endValue, float duration,
            Func<object, T> convert, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.givenEnd = endValue;
            this.duration = duration;
            this.convert = convert;
            this.lerp = lerp;
            this.add = add;
        }

        public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1)
        {
            try
            {
                startValue = convert(newStartValue);
                hasStartValue = true;
            }
            catch (InvalidCastException)
            {
                Debug.Log("DOTween: ChangeStartValue can't use " + newStartValue + " as a " + typeof(T).Name);
            }
            if (newDuration > 0)
            {
                duration = newDuration;
            }
            return this;
        }

        internal override void Begin()
        {
            if (!hasStartValue)
            {
                startValue = getter();
            }
            endValue = relative ? add(startValue, givenEnd) : givenEnd;
        }

        internal override void Apply(float position)
        {
            setter(position == 1f ? endValue : lerp(startValue, endValue, position));
        }
    }
}
