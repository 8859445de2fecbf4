public class DataCalculator
{
    /// <summary>
    /// 根据等级获取挖矿行动的花销
    /// </summary>
    /// <param name="data">工具数据</param>
    public static Number GetMoney(ShovelData data)
    {
        return data.Price * GamePlayerDataModel.Instance.BuyTimes[data.Level-1];
    }
}
