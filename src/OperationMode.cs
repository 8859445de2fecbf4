/// <summary>
/// Whether an amount is added to or taken from a balance.
/// </summary>
public enum OperationMode
{
    Add,
    Subtract,
}
