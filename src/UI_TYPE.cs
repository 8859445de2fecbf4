/// <summary>
/// Kind of a UI panel.
/// </summary>
public enum UI_TYPE
{
    Normal,
}
