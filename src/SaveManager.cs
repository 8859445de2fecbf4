/*
 * Keeps the player data on disk. Awake writes a default save file if none exists. The data is
 * saved when the app quits and whenever it pauses or resumes.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;
//用于游戏数据的读取和加载
public class SaveManager : MonoBehaviour
{
	void Awake()
    {
        string directoryPath = GameDefines.SAVEDATA_DIRECTORY;
        IOHelper.CreateDirectory(directoryPath);

        string filePath = GameDefines.FILENAME;
        FileInfo fileInfo = new FileInfo(filePath);
        if (!fileInfo.Exists)
        {
            IOHelper.SetData(filePath, GamePlayerDataModel.GetDefaultGamePlayerDataModel());
        }
    }
    void OnApplicationQuit()
    {
        GamePlayerDataModel.Instance.LeftTime = System.DateTime.Now;
        SaveData();
    }
    private void OnApplicationPause(bool state)
    {
        // LeftTime is stamped only when going to the background, which GameManager reads on
        // resume; the save runs on both changes.
        if (state)
        {
            GamePlayerDataModel.Instance.LeftTime = System.DateTime.Now;
        }
        SaveData();
    }

    public static void SaveData()
    {
        Debug.Log(GameDefines.FILENAME);
        IOHelper.SetData(GameDefines.FILENAME, GamePlayerDataModel.Instance);
    }
}
