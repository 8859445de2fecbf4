// Stand-in for DOTween, written for this project: a tween that moves one value, whose start can be set.
namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        // newStartValue is converted to the tween's value type (a number for a Vector3 is a uniform vector,
        // a Vector3 for a one-axis move gives that axis); a positive newDuration replaces the duration.
        public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1);
    }
}
