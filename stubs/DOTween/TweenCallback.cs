// Stand-in for DOTween, written for this project: the callback type of OnComplete.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
