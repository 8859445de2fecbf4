/// <summary>
/// The reward a rewarded ad pays when it completes. None when no ad is pending.
/// </summary>
public enum AdCallbackType
{
    None,
    FreeCreate,
    DoubleMoney,
    QuintupleMoney,
    SpeedUp,
}
