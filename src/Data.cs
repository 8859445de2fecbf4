/*
 * Empty abstract base class extended by LevelData, RewardData, ShovelData and TextData.
 */
using Newtonsoft.Json;
using UnityEngine;


public abstract class Data
{

}
