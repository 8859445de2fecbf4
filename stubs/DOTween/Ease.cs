// Stand-in for DOTween, written for this project: the ease curves that the scripts name.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InBack,
        OutBack
    }
}
