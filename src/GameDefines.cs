/*
 * Shared constants: Resources paths, default counts, offline-income settings, notification names
 * and the save file location.
 */
using UnityEngine;

public class GameDefines
{
    /// <summary>
    /// The paths end in a slash because callers append the asset name, as in GRID_DIRECTORY +
    /// "Grid1".
    /// </summary>
    public const string SPRITE_DIRECTORY = "Sprite/Shovels/";
    public const string GRID_DIRECTORY = "Prefabs/Grid/";
    public const string ITEM_DIRECTORY = "Prefabs/Item/";
    public const string GIFT_DIRECTORY = "Prefabs/Gift/";
    public const string MUTE_DIRECTORY = "Sprite/Sound/";
    public const int DEFAULT_UNCLES_COUNT = 2;
    public const int DEFAULT_SHOVELS_COUNT = 4;
    public const int MAX_GRID_COUNT = 25;
    public const string MEDIATOR_GAME_VIEW = "GameViewMediator";

    //离线收益
    public const int TIMEINTERVALLIMIT = 7200;    //counted offline seconds are capped here
    public const float MONEYGETRATE = 0.5f;       //share of MoneyPerSec paid per offline second
    public const int MONEYGETTIMETIME = 60;       //seconds away before the offline popup shows

    //场景名字
    public const string VIEW_GAME = "GameView";

    //通知事件名
    public const string NOTIFY_UPDATEMISSION = "UpdateMission";
    /// <summary>
    /// Notification names are matched by string, so senders and listeners must use the same
    /// constant.
    /// </summary>
    public const string NOTIFY_UPDATEMPS = "UpdateMoneyPerSec";
    public const string NOTIFY_CREATEGIFT = "CreateGift";
    public const string NOTIFY_SHOWTIPS = "ShowTips";
    public const string NOTIFY_GETMONEY = "GetMoney";
    public const string NOTIFY_UPDATEMONEYCOLLECTION = "UpdateMoneyCollection";
    public const string NOTIFY_UPDATETIMER = "UpdateTimer";
    public const string NOTIFY_GETNEWSHOVEL = "GetNewShovel";
    public const string NOTIFY_GETREWARD = "GetReward";
    public const string NOTIFY_GETSTUFF = "GetStuff";
    public const string NOTIFY_UPDATELEVEL = "UpdateLevel";
    public const string NOTIFY_GETGRID = "GetGrid";
    /// <summary>
    /// These are static rather than const because persistentDataPath is only known at run time, and
    /// SAVEDATA_DIRECTORY must stay above FILENAME, which reads it during static initialization.
    /// </summary>
    public static string SAVEDATA_DIRECTORY = Application.persistentDataPath;
    public static string FILENAME = SAVEDATA_DIRECTORY + "/GameData_v1.min";
}
