// Stand-in for DOTween, written for this project: the DO... shortcuts that start a tween on a Unity
// object, and DOKill.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Vector3> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Start(new TweenerCore<Vector3>(target, () => target.localScale, v => target.localScale = v,
                endValue, duration, ToVector3, LerpVector3, (a, b) => a + b));
        }

        /// <summary>
        /// DOTween's own DOLocalMoveX and DOLocalMoveY tween the whole local position as a Vector3
        /// and take an optional snapping flag. This stub tweens only the one axis, as a float, and
        /// has no snapping argument.
        /// </summary>
        public static TweenerCore<float> DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return LocalMove(target, 0, endValue, duration);
        }

        public static TweenerCore<float> DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return LocalMove(target, 1, endValue, duration);
        }

        // Moves one axis of the local position: 0 is x, 1 is y.
        private static TweenerCore<float> LocalMove(Transform target, int axis, float endValue, float duration)
        {
            return Start(new TweenerCore<float>(target, () => axis == 0 ? target.localPosition.x : target.localPosition.y,
                v =>
                {
                    var position = target.localPosition;
                    if (axis == 0) position.x = v;
                    else position.y = v;
                    target.localPosition = position;
                },
                endValue, duration, value => ToAxis(value, axis), LerpFloat, (a, b) => a + b));
        }

        public static TweenerCore<Vector3> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Start(new TweenerCore<Vector3>(target, () => target.position, v => target.position = v,
                endValue, duration, ToVector3, LerpVector3, (a, b) => a + b));
        }

        public static TweenerCore<Vector2> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return Start(new TweenerCore<Vector2>(target, () => target.anchoredPosition,
                v => target.anchoredPosition = v, endValue, duration, ToVector2,
                (a, b, t) => LerpVector3(a, b, t), (a, b) => a + b));
        }

        // Image and Text are both Graphics.
        public static TweenerCore<Color> DOColor(this Graphic target, Color endValue, float duration)
        {
            return Start(new TweenerCore<Color>(target, () => target.color, v => target.color = v,
                endValue, duration, ToColor, LerpColor, (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a)));
        }

        // Tweens the alpha of the Graphic's colour only.
        public static TweenerCore<float> DOFade(this Graphic target, float endValue, float duration)
        {
            // DOTween's DOFade on a Graphic returns a Color tweener. This one tweens only the
            // alpha as a float, so a start value given to it is read as a number through ToFloat.
            return Start(new TweenerCore<float>(target, () => target.color.a,
                v =>
                {
                    var color = target.color;
                    color.a = v;
                    target.color = color;
                },
                endValue, duration, ToFloat, LerpFloat, (a, b) => a + b));
        }

        public static TweenerCore<float> DOValue(this Slider target, float endValue, float duration)
        {
            return Start(new TweenerCore<float>(target, () => target.value, v => target.value = v,
                endValue, duration, ToFloat, LerpFloat, (a, b) => a + b));
        }

        // Kills, without completing them, the running tweens whose target is this object.
        public static int DOKill(this Component target)
        {
            // DOTween's DOKill also takes an optional complete flag; this stub has none.
            return DOTweenComponent.Kill(target);
        }

        private static TweenerCore<T> Start<T>(TweenerCore<T> tween)
        {
            DOTweenComponent.Add(tween);
            return tween;
        }

        private static float LerpFloat(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        private static Vector3 LerpVector3(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * t;
        }

        private static Color LerpColor(Color a, Color b, float t)
        {
            return new Color(LerpFloat(a.r, b.r, t), LerpFloat(a.g, b.g, t), LerpFloat(a.b, b.b, t), LerpFloat(a.a, b.a, t));
        }

        private static float ToFloat(object value)
        {
            switch (value)
            {
                case float f:
                    return f;
                case int i:
                    return i;
                case double d:
                    return (float)d;
                default:
                    throw new InvalidCastException();
            }
        }

        // A vector start for a one-axis move gives that axis; a number is used as it is.
        private static float ToAxis(object value, int axis)
        {
            switch (value)
            {
                case Vector3 v3:
                    return axis == 0 ? v3.x : v3.y;
                case Vector2 v2:
                    return axis == 0 ? v2.x : v2.y;
                default:
                    return ToFloat(value);
            }
        }

        // A number is no vector: ChangeStartValue refuses it, as DOTween does.
        private static Vector3 ToVector3(object value)
        {
            switch (value)
            {
                case Vector3 v3:
                    return v3;
                case Vector2 v2:
                    return new Vector3(v2.x, v2.y, 0f);
                default:
                    throw new InvalidCastException();
            }
        }

        private static Vector2 ToVector2(object value)
        {
            switch (value)
            {
                case Vector2 v2:
                    return v2;
                case Vector3 v3:
                    return new Vector2(v3.x, v3.y);
                default:
                    throw new InvalidCastException();
            }
        }

        private static Color ToColor(object value)
        {
            if (value is Color color)
            {
                return color;
            }
            throw new InvalidCastException();
        }
    }
}
