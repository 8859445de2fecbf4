/*
 * Holds the main screen's texts, buttons, panels, prefabs, content transforms and sprites so
 * GameViewMediator can reach them, and turns each button click into a call of a delegate field.
 * Start adds one listener per button, and each listener reads its delegate field only when the
 * button is clicked, so a callback set or replaced later is the one that runs. The three ad
 * buttons share one callback, and every back button shares another. In the host scene the widget
 * fields are filled by name and the prefab and sprite fields by Scene.Wire.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main game screen. It holds the screen's widgets for GameViewMediator and forwards each
/// button click to the callback the mediator assigned.
/// </summary>
public class UIGameView : UIBasePanel
{
    //Text
    public Text Text_Money;
    public Text Text_MoneyCollection;
    public Text Text_MPS;
    public Text Text_Level;
    public Text Text_Mission;
    /// <summary>
    /// Timer sits inside TimerPanel, which starts inactive.
    /// </summary>
    public Text Timer;

    //Tip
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

    //GameView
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

    //MiyView
    public Text Begin;
    public Text Name;
    public Text GetMission;
    public Text GetMission1;
    public Text Speed;
    public Text GetNew;
    public Text GetMoney;
    public Text GetReward;
    public Text Close;
    public Text Confirm;
    public Text Confirm1;
    public Text Reward;
    public Text Money;
    public Text ClickTips;
    public Text missonMoney;

    //LoginView
    public Text LoginText;
    public Text CreatText;
    public Text CreatText1;
    public Text PinglunText;
    public Text PinglunText1;
    public Text LangueaeText;

    public Slider Slider_Level;

    //Button
    public Button Btn_IsChinese;
    public Button Btn_NoChinese;
    public Button Btn_Language;
    public Button Btn_Ad_SpeedUp;
    public Button Btn_Ad_Double;
    public Button Btn_Ad_Quintuple;
    /// <summary>
    /// Holds several back buttons; each one gets the same callback.
    /// </summary>
    public Button[] Btn_Back;
    public Button Btn_Mute;
    public Button Btn_Shake;
    public Button Btn_Pause;
    public Button Btn_Store;
    public Button Btn_Rank;
    public Button Btn_Create;
    public Button Btn_Gather;
    public Button Btn_Complete;
    public Button Btn_Collect;

    //Panel
    public GameObject UI_Store;
    public GameObject UI_Pause;
    public GameObject UI_GetNew;
    public GameObject UI_GetMoney;
    public GameObject UI_GetReward;
    public GameObject UI_GetStuff;
    public GameObject UI_Tips;
    public GameObject UI_Mission;
    /// <summary>
    /// FiestLanguage is also handed to TeachController as its FirstLanguage.
    /// </summary>
    public GameObject FiestLanguage;

    //Prefab
    public GameObject Grid;
    public GameObject Gold;
    public GameObject StoreItem;
    public GameObject StoreItem1;

    //Content
    public Transform GridContent;
    public Transform ItemContent;
    public Transform RewardContent;
    public Transform GoldContent;
    public Transform StoreContent;
    public Transform StartPos;
    public Transform EndPos;

    //Sprite
    public Sprite[] Sprite_Mute;
    public Sprite[] Sprite_Shake;

    //Callbacks, assigned by GameViewMediator
    public DelegateOnClick CallbackOnClickIsChinese;
    public DelegateOnClick CallbackOnClickNoChinese;
    public DelegateOnClick CallbackOnClickLanguage;
    public DelegateOnClick CallBackOnClickAd;
    public DelegateOnClick CallbackOnClickBack;
    public DelegateOnClick CallBackOnClickMute;
    public DelegateOnClick CallBackOnClickShake;
    public DelegateOnClick CallBackOnClickPause;
    public DelegateOnClick CallBackOnClickStore;
    public DelegateOnClick CallBackOnClickRank;
    public DelegateOnClick CallBackOnClickCreate;
    public DelegateOnClick CallbackOnClickGather;
    public DelegateOnClick CallbackOnClickComplete;
    public DelegateOnClick CallbackOnClickCollect;

    /// <summary>
    /// Start, not Awake: UIBasePanel.Awake registers the panel and must stay the one that runs.
    /// The callbacks are read when a button is clicked, so they may be assigned after this.
    /// </summary>
    private void Start()
    {
        // Each lambda reads the field at click time instead of taking the delegate now, which is
        // why the mediator may assign callbacks after Start.
        Btn_IsChinese.onClick.AddListener(() => { CallbackOnClickIsChinese(); });
        Btn_NoChinese.onClick.AddListener(() => { CallbackOnClickNoChinese(); });
        Btn_Language.onClick.AddListener(() => { CallbackOnClickLanguage(); });
        // The three ad buttons share one callback, which tells them apart by the selected button.
        Btn_Ad_SpeedUp.onClick.AddListener(() => { CallBackOnClickAd(); });
        Btn_Ad_Double.onClick.AddListener(() => { CallBackOnClickAd(); });
        Btn_Ad_Quintuple.onClick.AddListener(() => { CallBackOnClickAd(); });
        foreach (var btn in Btn_Back)
        {
            // Unassigned slots are skipped.
            if (btn == null)
            {
                continue;
            }
            // Every back button calls the same callback.
            btn.onClick.AddListener(() => { CallbackOnClickBack(); });
        }
        Btn_Mute.onClick.AddListener(() => { CallBackOnClickMute(); });
        Btn_Shake.onClick.AddListener(() => { CallBackOnClickShake(); });
        Btn_Pause.onClick.AddListener(() => { CallBackOnClickPause(); });
        Btn_Store.onClick.AddListener(() => { CallBackOnClickStore(); });
        Btn_Rank.onClick.AddListener(() => { CallBackOnClickRank(); });
        Btn_Create.onClick.AddListener(() => { CallBackOnClickCreate(); });
        Btn_Gather.onClick.AddListener(() => { CallbackOnClickGather(); });
        Btn_Complete.onClick.AddListener(() => { CallbackOnClickComplete(); });
        Btn_Collect.onClick.AddListener(() => { CallbackOnClickCollect(); });
    }
}
