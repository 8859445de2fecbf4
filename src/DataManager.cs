/*
 * Loads the game's table data when the object wakes. Each table is a CSV text asset under
 * Resources/Datas named after its row type. LoadData splits it into rows keyed by their first
 * cell, and CreateData fills the row type's public properties by reflection. The results stay in
 * static lists, so other code can read them without a reference to this object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

public class DataManager : MonoSingleton<DataManager>
{

   
    public static Dictionary<string, Data> dataDic;
    public static List<ShovelData> ShovelDatas { get; set; } // 对象数据
    public static List<LevelData> LevelDatas { get; set; }
    public static List<RewardData> RewardDatas { get; set; }//奖励数据表
    public static List<TextData> TextData { get; set; }
    private void Awake()
    {
        base.Awake();
        ShovelDatas = new List<ShovelData>();
        LevelDatas = new List<LevelData>();
        RewardDatas = new List<RewardData>();
        TextData = new List<TextData>();
        dataDic = new Dictionary<string, Data>();
        CreateData<ShovelData>(ShovelDatas);
        CreateData<LevelData>(LevelDatas);
        CreateData<RewardData>(RewardDatas);
        CreateData<TextData>(TextData);
    }
    /// <summary>
    /// 通过类列，获取所有的数据
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="list"></param>
    public void CreateData<T>(List<T> list) where T : Data
    {
        // The type name selects the asset, so ShovelData rows come from Datas/ShovelData.
        string name = typeof(T).Name;
        Dictionary<string, Dictionary<string, string>> dic = LoadData(name);

        foreach (var info in dic.Values)
        {
            T temp = Activator.CreateInstance(typeof(T)) as T;
            // Every public property needs a CSV column with the same header, or the lookup in info
            // throws.
            PropertyInfo[] properties = typeof(T).GetProperties();
            foreach (var item in properties)
            {
                // Number properties are built from the raw cell string; all other properties go
                // through Convert.ChangeType, e.g. "5" becomes int 5.
                if (item.PropertyType == typeof(Number))
                {
                    item.SetValue(temp, new Number(info[item.Name]), null);
                }
                else
                {
                    item.SetValue(temp, Convert.ChangeType(info[item.Name], item.PropertyType), null);
                }
            }
            list.Add(temp);
        }
    }


    /// <summary>
    /// 加载本地的CSV数据
    /// key是CSV文件table属性的Identity值
    /// 第二个dictionary是CSV单行数据
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public Dictionary<string, Dictionary<string, string>> LoadData(string name)
    {
        Dictionary<string, Dictionary<string, string>> MaterialsDic = new Dictionary<string, Dictionary<string, string>>();
        string json = Resources.Load<TextAsset>("Datas/" + name).text;
        json = json.Replace("\r", string.Empty);

        // Cells are split on every comma with no quoting, so a cell cannot hold a comma.
        string[] rowdatas = json.Split('\n');//以行分割
        string[] coloum = rowdatas[0].Split(',');
        for (int i = 1; i < rowdatas.Length; i++)//从第二行开始
        {
            if (string.IsNullOrEmpty(rowdatas[i]))
                continue;
            string[] cellData = rowdatas[i].Split(',');

            // The first cell is the row key, so two rows with the same key throw. For example,
            // header "Id,Level" and row "3,2" give key "3" mapping to {Id:"3", Level:"2"}.
            MaterialsDic.Add(cellData[0], new Dictionary<string, string>());
            for (int j = 0; j < cellData.Length; j++)//列
            {
                MaterialsDic[cellData[0]].Add(coloum[j], cellData[j]);
            }
        }

        return MaterialsDic;//返回
    }
    
    
}
