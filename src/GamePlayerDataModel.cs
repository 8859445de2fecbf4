/*
 * Holds the player's persistent state: settings flags, tutorial progress, Number-valued money and
 * rewards, level and experience, per-item purchase counts, shovel and uncle containers keyed by
 * int, and timestamps. Instance loads the model once through IOHelper using GameDefines.FILENAME
 * and then caches it. GetDefaultGamePlayerDataModel builds a starting model, and AddShovel appends
 * a shovel slot.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;




public class GamePlayerDataModel
{
    private static GamePlayerDataModel instance;

    public static GamePlayerDataModel Instance
    {
        get
        {

            // If the loaded object is not a GamePlayerDataModel, the as-cast yields null and the
            // next access tries loading again.
            if (instance == null)
            {
                instance = IOHelper.GetData(GameDefines.FILENAME, typeof(GamePlayerDataModel)) as GamePlayerDataModel;
            }
            return instance;
        }
    }

    public bool FirstLanguage { get; set; }
    public bool Langerage { get; set; }
    public bool IsMute { get; set; }
    public bool IsShake { get; set; }

    public bool IsFirstPlay { get; set; }
    public bool StoreTeach { get; set; }
    public bool AdTeach { get; set; }
    public int TeachStep { get; set; }

    public Number Money { get; set; }
    public Number MoneyCollection { get; set; }
    public Number Reward { get; set; }
    public int Level { get; set; }
    public int Exp { get; set; }
    public int MaxShovelLevel { get; set; }
    public int MissionLevel { get; set; }
    public int[] BuyTimes { get; set; }

    public Dictionary<int, ShovelContainer> shovels { get; set; }
    public Dictionary<int, UncleContainer> uncles { get; set; }

    public DateTime LeftTime { get; set; }
    public Number MoneyPerSec { get; set; }
    public Number GetMoneyLastTime { get; set; }

    public int SpeedUpTotalTime { get; set; }
    public DateTime SpeedUpStartTime { get; set; }

    public int CurrentBgIndex { get; set; }
    public int WorkCount { get; set; }

    public static GamePlayerDataModel GetDefaultGamePlayerDataModel()
    {
        GamePlayerDataModel model = new GamePlayerDataModel();
        model.FirstLanguage = true;
        model.Langerage = true;
        model.IsFirstPlay = true;
        model.StoreTeach = true;
        model.AdTeach = true;
        model.TeachStep = 0;
        model.Money = new Number("1000 N");
        model.MoneyCollection = new Number("200 N");
        model.Level = 1;
        model.Exp = 0;
        model.MaxShovelLevel = 1;
        model.MissionLevel = 2;
        // Each of the 220 entries is set to 1 below instead of being left at 0.
        model.BuyTimes = new int[220];
        model.shovels = new Dictionary<int, ShovelContainer>();
        model.uncles = new Dictionary<int, UncleContainer>();
        model.LeftTime = DateTime.Now;
        model.MoneyPerSec = Number.Zero;
        model.GetMoneyLastTime = Number.Zero;
        model.SpeedUpTotalTime = 0;
        model.SpeedUpStartTime = DateTime.Now;
        model.CurrentBgIndex = 0;
        // Starts with shovel keys 0 to 3 and uncle keys 0 and 1. IsMute, IsShake and WorkCount are
        // not set here, so they keep their default false or 0.
        for (int i = 0; i < 4; i++)
        {
            model.shovels.Add(i, new ShovelContainer());
        }
        for (int i = 0; i < 2; i++)
        {
            model.uncles.Add(i, new UncleContainer());
        }
        for (int i = 0; i < model.BuyTimes.Length; i++)
        {
            model.BuyTimes[i] = 1;
        }
        return model;
    }
    public void AddShovel()
    {
        // Uses the count as the next key, so with keys 0 to 3 the new key is 4. If the keys are
        // not contiguous from 0, Add throws on an existing key.
        int i = shovels.Count;
        shovels.Add(i, new ShovelContainer());
    }
}
