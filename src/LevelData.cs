/// <summary>
/// Level entry derived from Data, holding a level number, its Exp and an Increase value.
/// </summary>
public class LevelData : Data
{
    public int Level { get; set; }
    public int Exp { get; set; }
    public int Increase { get; set; }
}
