/// <summary>
/// Data entry for one shovel level: names in two languages, a Number price and reward, and a Time
/// value.
/// </summary>
public class ShovelData : Data
{
    public int Level { get; set; }
    public string ChineseName { get; set; }
    public string EnglishName { get; set; }
    public Number Price { get; set; }
    public Number Reward { get; set; }
    public int Time { get; set; }
}
