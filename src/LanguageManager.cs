/*
 * Fills the scene's Text labels with localized strings once at Start, picking Chinese or English
 * from the device's system language. The indexer looks up an entry in DataManager.TextData and
 * returns one of its two language fields. InitLanguage then writes a fixed entry into each label
 * assigned in the Inspector, so every Text field here must be set before Start runs or the
 * assignment throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageManager :MonoSingleton<LanguageManager> {



    /// <summary>
    /// Re-checks the system language on every read, so each lookup picks its language column
    /// independently and an index outside the table fails there.
    /// </summary>
    public string this[int index]
    {
        get {
            string str;
            // Only the exact names Chinese and ChineseSimplified select Chinese;
            // ChineseTraditional and every other language fall back to English.
            if (Application.systemLanguage.ToString() == "Chinese" || Application.systemLanguage.ToString() == "ChineseSimplified")
            {
                str = DataManager.TextData[index].Chinese;
            }
            else {
                str = DataManager.TextData[index].English;
            }
            return str;
        }
    }
    public bool Chinese=false;
    public Text Step1;
    public Text Step2;
    public Text Step3;
    public Text Step4;
    public Text Step5;
    public Text Step6;
    public Text Step7;
    public Text Step8;
    public Text Step9;
    public Text Step10;
    public Text Step11;

    public Text Tips;
    //任务
    public Text Mission;
    public Text MissionComplete;
    public Text MissionComplete1;
    public Text Collection;
    public Text Collection1;
    public Text Gather;
    public Text Gather1;
    public Text Sec;
    public Text Free;

    public Text SpeedUp;
    public Text Speed;

    public Text Name;
    public Text Begin;
    public Text GetMission;
    public Text GetMission1;
    public Text GetNew;
    public Text GetMoney;
    public Text GetReward;
    public Text Close;
    public Text Confirm;
    public Text Confirm1;
    public Text Reward;
    public Text Money;
    public Text ClickTips;


    // Use this for initialization
    void Start () {
	    Debug.Log("系统语言"+Application.systemLanguage.ToString());
        // Called only here, so labels keep the language read at Start.
        InitLanguage();
      
    }
    private void InitLanguage()
    {
        // Indices are fixed table positions, e.g. Step1 through Step11 take entries 0 to 10 in
        // order.
        Step1.text = this[0];
        Step2.text = this[1];
        Step3.text = this[2];
        Step4.text = this[3];
        Step5.text = this[4];
        Step6.text = this[5];
        Step7.text = this[6];
        Step8.text = this[7];
        Step9.text = this[8];
        Step10.text = this[9];
        Step11.text = this[10];

        Tips.text = this[11];

        Mission.text= this[12];
        // Paired labels share one entry, so MissionComplete and MissionComplete1 both show entry
        // 13.
        MissionComplete.text = this[13];
        MissionComplete1.text = this[13];
        Collection.text = this[15];
        Collection1.text = this[15];
        Gather.text = this[16];
        Gather1.text = this[16];
        Sec.text = this[17];
        Free.text = this[22];

        SpeedUp.text = this[23];

        Begin.text = this[30];
        Name.text = this[29];
        GetMission.text = this[31];
        GetMission1.text = this[31];
        Speed.text = this[32];
        
        GetNew.text = this[33];
        GetMoney.text = this[34];
        GetReward.text = this[35];
        Close.text = this[37];
        Confirm.text = this[36];
        Confirm1.text = this[36];

        Reward.text = this[38];
        Money.text = this[39];
        ClickTips.text = this[40];

    }

}
