/*
 * Data entry pairing a level with two Number rewards, AngelReward and MissionReward.
 */
using UnityEngine;

public class RewardData : Data
{
    public int Level { get; set; }
    public Number AngelReward { get; set; }
    public Number MissionReward { get; set; }
}
