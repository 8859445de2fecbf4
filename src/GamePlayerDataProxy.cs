/*
 * Caches the shared GamePlayerDataModel singleton at construction, while the proxy name stays the
 * base default.
 */
using PureMVC.Patterns;
/// <summary>
/// 代理存储楷持久化的数据
/// </summary>
public class GamePlayerDataProxy : Proxy
{
    private GamePlayerDataModel Model;
    public GamePlayerDataProxy()
    {
        Model = GamePlayerDataModel.Instance;
    }
}
