/// <summary>
/// Which tutorial a step belongs to: the main one, the store hint or the ad hint.
/// </summary>
public enum TeachType
{
    Normal,
    Store,
    Ad,
}
