/*
 * Connects the main game screen's UIGameView to the shared GamePlayerDataModel singleton. The
 * constructor binds the view's button callbacks to handlers in this class, then InitUI builds the
 * grid, the store and the labels. PureMVC notifications are routed through HandleNotification to
 * methods that change the model (money, experience, level, missions) and redraw the matching texts
 * and tweens. The ad flows store a callback type on GameManager before showing an ad, and
 * AdCallback reads that type, applies the reward and resets it to None. Popups block one another:
 * JudgeTipsOpened refuses a new popup while one is active, and OnClickBack closes whichever is
 * open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.UI;

public class GameViewMediator : Mediator
{
    /// <summary>
    /// Filled in the constructor from the GameObject passed as the view component. Every UI method
    /// in this class reads from it.
    /// </summary>
    public UIGameView View;
    private GamePlayerDataModel dataModel;
    /// <summary>
    /// Maps each store buy button to the shovel it sells. InitStore fills it, CreateNewShovel looks
    /// up the clicked button here, and UpdateStore walks it to refresh prices and lock state.
    /// </summary>
    public Dictionary<Button, ShovelData> shovelDic = new Dictionary<Button, ShovelData>();
    /// <summary>
    /// Advances only while GameManager.isActiveGather is set. Only its value modulo 4 is ever
    /// tested.
    /// </summary>
    private int gatheringTimes = 0;
    /// <summary>
    /// Starts at construction time, so the free-shovel ad cooldown counts from when this mediator
    /// is created. AdCallback resets it after each free create.
    /// </summary>
    private DateTime lastFreeShovelDate = DateTime.Now;
    /// <summary>
    /// Holds the last state passed to ShowSpeedUp.
    /// </summary>
    public bool AdActive;
    /// <summary>
    /// Set by UpdateShakeBtn from the shake sprite it chooses. It controls whether GetNewShovel
    /// vibrates the device.
    /// </summary>
    public bool setShake;
    
    public GameViewMediator(string mediatorName, object viewComponent) : base(mediatorName, viewComponent)
    {
        // The view component must be a GameObject with a UIGameView component. Any other object
        // makes the cast give null and this line throw.
        View = (viewComponent as GameObject).GetComponent<UIGameView>();
        View.CallbackOnClickIsChinese = OnClickIsChinese;
        View.CallbackOnClickNoChinese = OnClickNoChinese;
        View.CallbackOnClickLanguage = OnClickLanguage;
        View.CallBackOnClickAd = OnClickAd;
        View.CallbackOnClickBack = OnClickBack;
        View.CallBackOnClickMute = OnClickMute;
        View.CallBackOnClickShake = OnClickShake;
        View.CallBackOnClickPause = OpenPause;
        View.CallBackOnClickStore = OpenStore;
        View.CallBackOnClickRank = OnClickRank;
        View.CallBackOnClickCreate = OnClickCreate;
        View.CallbackOnClickGather = OnClickGather;
        View.CallbackOnClickComplete = OnClickComplete;
        View.CallbackOnClickCollect = OnClickCollect; 
        // Must be assigned before the two calls below, because both of them read the model.
        dataModel = GamePlayerDataModel.Instance;
        // Sets the grid column count from the current container count before InitGrids
        // instantiates the cells.
        ChangeGridConstraintCount(dataModel.shovels.Count);
        InitUI();
    }

    /// <summary>
    /// 关注的消息
    /// </summary>
    /// <returns></returns>
    public override IList<string> ListNotificationInterests()
    {
        // PureMVC routes to HandleNotification only the names returned here. A new case in that
        // switch also needs its name added to this list.
        IList<string> list = new List<string>
        {
            "CreateGift",
            "ShowTips",
            "UpdateMission",
            "UpdateMoneyPerSec",
            "GetMoney",
            "UpdateMoneyCollection",
            "UpdateTimer",
            "GetNewShovel",
            "GetReward",
            "UpdateLevel",
            "GetGrid"
        };
        return list;
    }

    /// <summary>
    /// 接收到消息
    /// </summary>
    /// <param name="notification"></param>
    public override void HandleNotification(INotification notification)
    {
        // Each case expects a particular body. ShowTips takes any object through ToString,
        // UpdateMoneyCollection takes a Number, UpdateTimer and UpdateLevel take a boxed int, and
        // GetNewShovel takes a ShovelData. A body of the wrong type throws at the cast.
        switch (notification.Name)
        {
            case "UpdateMission":
                UpdateMission();
                break;
            case "UpdateMoneyPerSec":
                UpdateMoneyPerSec();
                break;
            case "CreateGift":
                CreateGiftBox();
                break;
            case "ShowTips":
                ShowTips(notification.Body.ToString());
                break;
            case "GetMoney":
                GetMoney();
                break;
            case "UpdateMoneyCollection":
                UpdateMoneyCollection((Number)notification.Body, OperationMode.Subtract);
                break;
            case "UpdateTimer":
                UpdateTimer((int)notification.Body);
                break;
            case "GetNewShovel":
                // Pops the store button in with a scale tween from zero. This keeps it visible
                // after InitBtn hid it below level 5.
                if (dataModel.MaxShovelLevel >= 1)
                {
                    View.Btn_Store.gameObject.SetActive(true);
                    View.Btn_Store.transform.DOScale(1, 0.1f).ChangeStartValue(Vector3.zero);
                }
                GetNewShovel(((ShovelData)notification.Body));
                // Vibrates only when the shake toggle is on.
                if (setShake == true)
                {
                    Handheld.Vibrate();
                }
                UpdateMission();
                break;
            case "GetReward":
                // Level is 1-based, so level 3 reads the AngelReward of RewardDatas[2].
                GetReward(DataManager.RewardDatas[dataModel.Level - 1].AngelReward);
                break;
            case "GetStuff":
                GetStuff(MonoSingleton<LanguageManager>.Instance[28]);
                break;
            case "UpdateLevel":
                UpdateLevel((int)notification.Body);
                break;
            case "GetGrid":
                GetStuff(MonoSingleton<LanguageManager>.Instance[27]);
                break;
        }
    }

    public void UpdateMoneyPerSec()
    {
        // An active speed-up doubles only the displayed rate. For example, MoneyPerSec 50 with a
        // nonzero SpeedUpTotalTime shows 100, and the model value stays unchanged.
        int m = dataModel.SpeedUpTotalTime != 0 ? 2 : 1;
        View.Text_MPS.text = (GamePlayerDataModel.Instance.MoneyPerSec * m).ToString();
    }

    /// <summary>
    /// 刷新角落的钱数
    /// </summary>
    /// <param name="money"></param>
    /// <param name="mode"></param>
    public void UpdateMoney(Number money, OperationMode mode)
    {
        // Any mode other than Add or Subtract skips the arithmetic but still refreshes the labels.
        // InitUI relies on this by passing Number.Zero with Add.
        switch (mode)
        {
            case OperationMode.Add:
                dataModel.Money += money;
                break;
            case OperationMode.Subtract:
                dataModel.Money -= money;
                break;
        }

        // Gives the label a short punch: it jumps to 1.2 scale and tweens back to 1 over 0.2 s.
        View.Text_Money.transform.localScale = new Vector3(1.2f, 1.2f, 1);
        View.Text_Money.transform.DOScale(Vector3.one, 0.2f);
        View.Text_Money.text = dataModel.Money.ToString();
        // Copies the amount into the store panel's money label so the store matches the corner
        // display.
        View.UI_Store.transform.Find("Panel").Find("Text_Money")
            .GetComponentInChildren<Text>().text = dataModel.Money.ToString();
        // Duration() makes the gap non-negative even if the clock moved backwards.
        var gap = DateTime.Now.Subtract(lastFreeShovelDate);
        var idle = gap.Duration();
        // Hides the create button's ad badge once the player can afford the cheapest shovel, or
        // while the free-shovel cooldown has not elapsed. For example, with a cost of 100 and
        // money of 150 the badge is hidden. Only the two CreateShovel methods turn the badge on.
        if (DataCalculator.GetMoney(DataManager.ShovelDatas[0]) <= dataModel.Money ||
            idle.TotalSeconds < MonoSingleton<GameManager>.Instance.freeShovelInterval)
        {
            View.Btn_Create.transform.Find("Ad").gameObject.SetActive(false);
        }
    }

    public void UpdateMoneyCollection(Number money, OperationMode mode)
    {
        switch (mode)
        {
            case OperationMode.Add:
                dataModel.MoneyCollection += money;
                break;
            case OperationMode.Subtract:
                dataModel.MoneyCollection -= money;
                break;
        }

        View.Text_MoneyCollection.transform.localScale = new Vector3(1.2f, 1.2f, 1);
        View.Text_MoneyCollection.transform.DOScale(Vector3.one, 0.2f);
        View.Text_MoneyCollection.text = dataModel.MoneyCollection.ToString();
        // The gather button is visible exactly while the collected amount is nonzero.
        View.Btn_Gather.gameObject.SetActive(dataModel.MoneyCollection != Number.Zero);
    }

    public void OnClickGather()
    {
        // Counts taps only while gathering is active. The modulo test passes on the 4th, 8th and
        // every later fourth tap when AD_gatherOn is set.
        if (MonoSingleton<GameManager>.Instance.isActiveGather)
        {
            gatheringTimes++;
            if (gatheringTimes % 4 == 0 && MonoSingleton<GameManager>.Instance.AD_gatherOn )
            {
            }
        }

        // During the first play, a gather tap also advances the tutorial.
        if (dataModel.IsFirstPlay)
        {
            MonoSingleton<TeachController>.Instance.NextStep(TeachType.Normal);
        }

        // Hides the button and spawns a gold object under GoldContent. The scale is reset because
        // instantiating under a parent can leave a scale other than one.
        View.Btn_Gather.gameObject.SetActive(false);
        var gold = UnityEngine.Object.Instantiate(View.Gold, View.GoldContent);
        gold.transform.localScale = Vector3.one;
    }

    #region GameView

    /// <summary>
    /// Adds experience and allows at most one level-up per call. The leftover is measured against
    /// Slider_Level.maxValue, which the previous call set to the old level's requirement. For
    /// example, a requirement of 100 with Exp going from 90 to 120 gives the next level with Exp
    /// 20. InitUI's UpdateLevel(0) sets that slider maximum first.
    /// </summary>
    public void UpdateLevel(int exp)
    {
        dataModel.Exp += exp;
   
        if (dataModel.Exp >= DataManager.LevelDatas[dataModel.Level - 1].Exp)
        {
            dataModel.Level += 1;
            // At level 500 or above the method returns before carrying the leftover experience and
            // before refreshing the slider and the label.
            if (dataModel.Level >= 500)
            {
                return;
            }
            var rest = (int) (dataModel.Exp - View.Slider_Level.maxValue);
            dataModel.Exp = rest;
            // While there are fewer than 25 containers, every third level adds a fogged grid cell
            // and resizes the layout for the count plus one. For example, going from 16 to 17
            // cells switches to 5 columns.
            if (dataModel.shovels.Count < 25)
            {
                if (dataModel.Level % 3 == 0)
                {
                    GetStuff(MonoSingleton<LanguageManager>.Instance[27]);
                    UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Grid/GridFog"), View.GridContent);
                    ChangeGridConstraintCount(dataModel.shovels.Count + 1);
                }
            }

            // Every fourth level adds an uncle container, up to 10. Each one is keyed by the count
            // at the time it is added, so the keys run 0, 1, 2 and on as long as uncles are only
            // added here.
            if (dataModel.Level % 4 == 0)
            {
                if (dataModel.uncles.Count < 10)
                {
                    dataModel.uncles.Add(dataModel.uncles.Count,
                        new UncleContainer());
                    MonoSingleton<AnimationController>.Instance.UpdateUncles();
                    GetStuff(MonoSingleton<LanguageManager>.Instance[28]);
                }
            }
        }

        // Sets the slider maximum to the requirement of the level that is now current. The next
        // level-up reads this value back.
        View.Slider_Level.maxValue = DataManager.LevelDatas[dataModel.Level - 1].Exp;
        View.Slider_Level.DOValue(dataModel.Exp, 0.1f);
        View.Text_Level.text = $"Lv.{dataModel.Level.ToString()}";
    }

    private void CommitLevelData()
    {
    }

    #endregion

    #region 刷新UI文字

    /// <summary>
    /// Order matters. UpdateLevel(0) runs first to set the slider maximum that later level-ups
    /// read. The zero-amount money calls only refresh the labels. InitStore fills shovelDic, which
    /// UpdateStore needs.
    /// </summary>
    private void InitUI()
    {
        UpdateLevel(0);
        UpdateMoney(Number.Zero, OperationMode.Add);
        UpdateMoneyCollection(Number.Zero, OperationMode.Add);
        UpdateMission();
        UpdateMuteBtn();
        UpdateShakeBtn();
        InitGrids();
        InitStore();
        InitBtn();
    }
    
    /// <summary>
    /// Re-reads every localized label from LanguageManager after Langerage changes. Each entry is
    /// passed as a format string, so an unmatched brace in a localized entry throws
    /// FormatException.
    /// </summary>
    private void InitUILanguage()
    {
        //Tip
        View.Step1.text = string.Format(MonoSingleton<LanguageManager>.Instance[0]);
        View.Step2.text = string.Format(MonoSingleton<LanguageManager>.Instance[1]);
        View.Step3.text = string.Format(MonoSingleton<LanguageManager>.Instance[2]);
        View.Step4.text = string.Format(MonoSingleton<LanguageManager>.Instance[3]);
        View.Step5.text = string.Format(MonoSingleton<LanguageManager>.Instance[4]);
        View.Step6.text = string.Format(MonoSingleton<LanguageManager>.Instance[5]);
        View.Step7.text = string.Format(MonoSingleton<LanguageManager>.Instance[6]);
        View.Step8.text = string.Format(MonoSingleton<LanguageManager>.Instance[7]);
        View.Step9.text = string.Format(MonoSingleton<LanguageManager>.Instance[8]);
        View.Step10.text = string.Format(MonoSingleton<LanguageManager>.Instance[9]);
        View.Step11.text = string.Format(MonoSingleton<LanguageManager>.Instance[10]);
        View.Tips.text = string.Format(MonoSingleton<LanguageManager>.Instance[11]);
        //GameView
        View.Mission.text = string.Format(MonoSingleton<LanguageManager>.Instance[12]);
        View.MissionComplete.text = string.Format(MonoSingleton<LanguageManager>.Instance[13]);
        View.MissionComplete1.text = string.Format(MonoSingleton<LanguageManager>.Instance[13]);
        // Fills the placeholder in this label with the current MissionLevel.
        View.Text_Mission.text = string.Format(MonoSingleton<LanguageManager>.Instance[14], dataModel.MissionLevel);
        View.Collection.text = string.Format(MonoSingleton<LanguageManager>.Instance[15]);
        View.Collection1.text = string.Format(MonoSingleton<LanguageManager>.Instance[15]);
        View.Gather.text = string.Format(MonoSingleton<LanguageManager>.Instance[16]);
        View.Gather1.text = string.Format(MonoSingleton<LanguageManager>.Instance[16]);
        View.Sec.text = string.Format(MonoSingleton<LanguageManager>.Instance[17]);
        View.Free.text = string.Format(MonoSingleton<LanguageManager>.Instance[22]);
        View.SpeedUp.text = string.Format(MonoSingleton<LanguageManager>.Instance[23]);
        //MiyView
        View.Begin.text = string.Format(MonoSingleton<LanguageManager>.Instance[30]);
        View.Name.text = string.Format(MonoSingleton<LanguageManager>.Instance[29]);
        View.GetMission.text = string.Format(MonoSingleton<LanguageManager>.Instance[31]);
        View.GetMission1.text = string.Format(MonoSingleton<LanguageManager>.Instance[31]);
        View.Speed.text = string.Format(MonoSingleton<LanguageManager>.Instance[32]);
        View.GetNew.text = string.Format(MonoSingleton<LanguageManager>.Instance[33]);
        View.GetMoney.text = string.Format(MonoSingleton<LanguageManager>.Instance[34]);
        View.GetReward.text = string.Format(MonoSingleton<LanguageManager>.Instance[35]);
        View.Close.text = string.Format(MonoSingleton<LanguageManager>.Instance[37]);
        View.Confirm.text = string.Format(MonoSingleton<LanguageManager>.Instance[36]);
        View.Confirm1.text = string.Format(MonoSingleton<LanguageManager>.Instance[36]);
        View.Reward.text = string.Format(MonoSingleton<LanguageManager>.Instance[38]);
        View.Money.text = string.Format(MonoSingleton<LanguageManager>.Instance[39]);
        View.ClickTips.text = string.Format(MonoSingleton<LanguageManager>.Instance[40]);
        View.missonMoney.text = string.Format(MonoSingleton<LanguageManager>.Instance[31]);
        //LoginView
        View.LoginText.text = string.Format(MonoSingleton<LanguageManager>.Instance[43]);
        View.CreatText.text = string.Format(MonoSingleton<LanguageManager>.Instance[43]);
        View.CreatText1.text = string.Format(MonoSingleton<LanguageManager>.Instance[43]);
        View.PinglunText.text = string.Format(MonoSingleton<LanguageManager>.Instance[44]);
        View.PinglunText1.text = string.Format(MonoSingleton<LanguageManager>.Instance[44]);
        View.LangueaeText.text = string.Format(MonoSingleton<LanguageManager>.Instance[45]);
    }
    /// <summary>
    /// The speed-up button starts dimmed, the store button shows only from shovel level 5, and the
    /// language picker shows while FirstLanguage is set.
    /// </summary>
    public void InitBtn()
    {
        ShowSpeedUp(false);
        View.Btn_Store.gameObject.SetActive(dataModel.MaxShovelLevel >= 5);
        View.FiestLanguage.SetActive(dataModel.FirstLanguage);
    }

    public void InitGrids()
    {
        // At tutorial step 0, the first container is seeded with the level-1 shovel before the
        // grids are drawn.
        if (dataModel.IsFirstPlay && dataModel.TeachStep == 0)
        {
            dataModel.shovels[0].SetData(DataManager.ShovelDatas[0]);
        }

        // Creates one grid per container and links the two both ways. CreateShovel, CreateGiftBox
        // and UpdateGrids all reach the grid through container.Grid.
        foreach (var container in dataModel.shovels.Values)
        {
            var shovelGrid = UnityEngine.Object.Instantiate(View.Grid, View.GridContent);
            shovelGrid.GetComponent<ShovelGrid>().Container = container;
            container.Grid = shovelGrid.GetComponent<ShovelGrid>();
        }
        // The create button's price always shows the cost of the cheapest shovel.
        ChangeCreateText(DataManager.ShovelDatas[0]);
    }

    public void UpdateGrids()
    {
        foreach (var container in dataModel.shovels.Values)
        {
          
            // Redraws every grid from the data in its container.
            container.Grid.InitState();
        }
    }

    public void InitStore()
    {
    
        // Skips level 1, which is bought with the create button. The first entry above level 198
        // ends the whole method through return.
        foreach (var data in DataManager.ShovelDatas)
        {
            GameObject item = null;
            if (data.Level > 198)
            {
                return;
            }
            if (data.Level == 1)
            {
                continue;
            }
            // Alternates between two item prefabs by list position. IndexOf returns the first
            // matching entry.
            if (DataManager.ShovelDatas.IndexOf(data) % 2 == 0)
            {
                item = InitStore(View.StoreItem1);
            }
            else
            {
                item = InitStore(View.StoreItem);
            }

            item.transform.Find("Icon").GetComponent<Image>().sprite =
                Resources.Load<Sprite>("Sprite/Shovels/" + data.Level);
            item.transform.Find("Icon").GetComponent<Image>().SetNativeSize();
            var btn_Create = item.transform.Find("Btn_Buy").GetComponent<Button>();
            var btn_lock = item.transform.Find("Btn_Lock").GetComponent<Button>();
            item.transform.Find("Name").GetComponent<Text>().text = data.ChineseName;
            item.transform.Find("Level").GetComponentInChildren<Text>().text = "Lv." + data.Level;
            // Registers the button so that CreateNewShovel can find the shovel from the clicked
            // button.
            shovelDic.Add(btn_Create, data);
            btn_Create.onClick.AddListener(CreateNewShovel);
            
            // Each iteration captures its own data variable, so every lock button shows its own
            // unlock level. For example, a level 7 item tells the player that level 10 is needed,
            // which matches the Level + 3 rule in UpdateStore.
            btn_lock.onClick.AddListener(() => ShowTips(string.Format(MonoSingleton<LanguageManager>.Instance[25], (data.Level + 3).ToString())));
        }

        UpdateStore();
    }

    private GameObject InitStore(GameObject StoreItem)
    {
        return UnityEngine.Object.Instantiate(StoreItem, View.StoreContent);
    }


    /// <summary>
    /// Does nothing while another popup is open or during the first play. Otherwise it shows the
    /// new shovel's icon and its name, using ChineseName when Langerage is true. ShovelDatas is
    /// indexed by Level - 1.
    /// </summary>
    public void GetNewShovel(ShovelData data)
    {
        if (JudgeTipsOpened()) return;
        if (dataModel.IsFirstPlay)
        {
            return;
        }
        MonoSingleton<AudioController>.Instance.PlaySound(AudioType.Box);

        var uiGetNew = View.UI_GetNew.transform;
        uiGetNew.gameObject.SetActive(true);
        var icon = uiGetNew.Find("Get").Find("Icon").GetComponent<Image>();
        icon.sprite = Resources.Load<Sprite>("Sprite/Shovels/" + data.Level);
        icon.SetNativeSize();
        var name = uiGetNew.Find("Get").Find("Name").GetComponent<Text>();
        if (GamePlayerDataModel.Instance.Langerage)
        {
            name.text = DataManager.ShovelDatas[data.Level - 1].ChineseName;
        }
        else
        {
            name.text = DataManager.ShovelDatas[data.Level - 1].EnglishName;
        }
        
        // The icon grows to twice its size, the panel scales in from zero, and the background
        // fades to half-transparent black.
        icon.transform.DOScale(2f, 0.2f);
        uiGetNew.Find("Get").DOScale(1, 0.5f).ChangeStartValue(Vector3.zero);
        uiGetNew.Find("Bg").GetComponent<Image>().DOColor(new Color(0, 0, 0, 0.5f), 0.5f).ChangeStartValue(Color.clear);
    }

    /// <summary>
    /// Shows the amount in GetMoneyLastTime in a popup. The same first-play and open-popup guards
    /// apply.
    /// </summary>
    public void GetMoney()
    {
        if (JudgeTipsOpened()) return;
        if (dataModel.IsFirstPlay)
        {
            return;
        }

        MonoSingleton<AudioController>.Instance.PlaySound(AudioType.Box);
        var trans = View.UI_GetMoney.transform;
        trans.gameObject.SetActive(true);
        trans.Find("Get").Find("Text").GetComponent<Text>().text = dataModel.GetMoneyLastTime.ToString();
        trans.Find("Get").DOScale(1, 0.1f).ChangeStartValue(Vector3.zero);
        trans.Find("Bg").GetComponent<Image>().DOColor(new Color(0, 0, 0, 0.5f), 0.1f).ChangeStartValue(Color.clear);
        // The entry is tested as a Unity object, so an unassigned or destroyed button skips this
        // block. Otherwise the amount is credited, the timer restarts, and a zero-amount add
        // refreshes the labels.
        if (View.Btn_Back[3])
        {
            UpdateMoney(dataModel.GetMoneyLastTime, OperationMode.Add);
            MonoSingleton<GameManager>.Instance.StartTimer();
            UpdateMoney(Number.Zero, OperationMode.Add);
        }
    }

    /// <summary>
    /// Credits the reward at once and stores it in Reward. QuintupleMoney later adds four times
    /// that stored amount.
    /// </summary>
    public void GetReward(Number money)
    {
        
        if (JudgeTipsOpened()) return;
        if (dataModel.IsFirstPlay)
        {
            return;
        }
        MonoSingleton<AudioController>.Instance.PlaySound(AudioType.Box);

        var trans = View.UI_GetReward.transform;
        trans.gameObject.SetActive(true);
        trans.Find("Get").Find("Text").GetComponent<Text>().text = money.ToString();
        trans.Find("Get").DOScale(1, 0.1f).ChangeStartValue(Vector3.zero);
        trans.Find("Bg").GetComponent<Image>().DOColor(new Color(0, 0, 0, 0.5f), 0.1f).ChangeStartValue(Color.clear);
        UpdateMoney(money, OperationMode.Add);
        dataModel.Reward = money;
    }

    /// <summary>
    /// Shows a general popup with the given message. Unlike the other popups, it is also shown
    /// during the first play.
    /// </summary>
    public void GetStuff(string message)
    {
        
        if (JudgeTipsOpened()) return;
        var trans = View.UI_GetStuff.transform;
        trans.GetComponentInChildren<Text>().text = message;
        trans.gameObject.SetActive(true);
        trans.Find("Get").DOScale(1, 0.1f).ChangeStartValue(Vector3.zero);
        trans.Find("Bg").GetComponent<Image>().DOColor(new Color(0, 0, 0, 0.5f), 0.1f).ChangeStartValue(Color.clear);
    }

    /// <summary>
    /// Counts of 5 to 9 give 3 columns, 10 to 16 give 4, and 17 or more give 5. A count of 4 or
    /// less leaves the current setting unchanged.
    /// </summary>
    public void ChangeGridConstraintCount(int count)
    {
        var layout = View.GridContent.GetComponent<GridLayoutGroup>();
        if (count > 16)
        {
            layout.constraintCount = 5;
        }
        else if (count > 9)
        {
            layout.constraintCount = 4;
        }
        else if (count > 4)
        {
            layout.constraintCount = 3;
        }
    }

    
    private void OnClickCreate()
    {
        MonoSingleton<AudioController>.Instance.PlaySound(AudioType.Click);
        // While the ad badge shows, a tap plays the free-shovel ad when the network is reachable.
        // Otherwise it buys a level-1 shovel and refreshes the price text.
        if (View.Btn_Create.transform.Find("Ad").gameObject.activeSelf == true)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                ShowTips(MonoSingleton<LanguageManager>.Instance[24]);
                return;
            }
            // The callback type is stored before the ad plays so that AdCallback runs a free
            // create. The completion callback goes through GameManager's Mediator.
            MonoSingleton<GameManager>.Instance.CallbackType = AdCallbackType.FreeCreate;
            AdsManager.Instance.ShowAD(1, () => { MonoSingleton<GameManager>.Instance.Mediator.AdCallback();});
        }
        else
        {
            // CreateShovel1 skips the early free-slot search and the spawn effect that
            // CreateShovel uses.
            CreateShovel1(DataManager.ShovelDatas[0]);
            ChangeCreateText(DataManager.ShovelDatas[0]);
        }
    }


    /// <summary>
    /// 是否要免费创建铲子
    /// </summary>
    /// <param name="data"></param>
    public void CreateShovel(ShovelData data)
    {
        //遍历生成的格子
        ShovelGrid grid = null;
        // Finds the first container with no shovel and no gift. A full board returns silently,
        // before the tutorial step, the money check and any tip.
        foreach (var container in dataModel.shovels.Values)
        {
            if (!container.HasData && !container.Grid.HasGift)
            {
                grid = container.Grid;
                break;
            }
        }

        if (grid == null)
        {
            return;
        }

        if (dataModel.IsFirstPlay)
        {
            MonoSingleton<TeachController>.Instance.NextStep(TeachType.Normal);
        }
        
        var cost = DataCalculator.GetMoney(data);
        var gap = DateTime.Now.Subtract(lastFreeShovelDate);
        var idle = gap.Duration();
        // True only while AdCallback is running a free create. AdCallback resets the type to None
        // afterwards, so later creates are paid.
        bool isFreeCreating = MonoSingleton<GameManager>.Instance.CallbackType == AdCallbackType.FreeCreate;
        // Shows the ad badge when the player cannot pay, the free-shovel ad is enabled, and the
        // cooldown has passed.
        if (dataModel.Money < cost && !isFreeCreating && MonoSingleton<GameManager>.Instance.AD_freeShovelOn && idle.TotalSeconds > MonoSingleton<GameManager>.Instance.freeShovelInterval)
        {
            View.Btn_Create.transform.Find("Ad").gameObject.SetActive(true);
        }

        // A paid create the player cannot afford stops here with a tip.
        if (dataModel.Money < cost && !isFreeCreating)
        {
            ShowTips(MonoSingleton<LanguageManager>.Instance[18]);
            return;
        }

        // Applies the same test in the same dictionary order as the first loop. It therefore
        // reaches the same container, and the effect is parented to that container's grid.
        foreach (var container in dataModel.shovels)
        {
            if (!container.Value.HasData && !container.Value.Grid.HasGift)
            {
                container.Value.SetData(data);

                container.Value.Grid.InitState();
                container.Value.Grid.ShowFog(false);
                var effect = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Gift/LWF"),
                    grid.transform);
                effect.transform.localPosition = Vector3.zero;
                if (isFreeCreating == false)
                {
                    // Only paid creates count a purchase for this level and deduct the cost.
                    dataModel.BuyTimes[data.Level - 1] += 1;
                    UpdateMoney(cost, OperationMode.Subtract);
                }
                
                return;
            }
        }

        ShowTips(MonoSingleton<LanguageManager>.Instance[21]);
    }

    /// <summary>
    /// 原始方法
    /// </summary>
    /// <param name="data"></param>
    public void CreateShovel1(ShovelData data)
    {
        // Runs the same steps as CreateShovel without the early slot search. On a full board it
        // still advances the tutorial and checks money before the final tip.
        if (dataModel.IsFirstPlay)
        {
            MonoSingleton<TeachController>.Instance.NextStep(TeachType.Normal);
        }
        
        var cost = DataCalculator.GetMoney(data);
        var gap = DateTime.Now.Subtract(lastFreeShovelDate);
        var idle = gap.Duration();

        bool isFreeCreating = MonoSingleton<GameManager>.Instance.CallbackType == AdCallbackType.FreeCreate;

        if (dataModel.Money < cost && !isFreeCreating && MonoSingleton<GameManager>.Instance.AD_freeShovelOn && idle.TotalSeconds > MonoSingleton<GameManager>.Instance.freeShovelInterval)
        {
            View.Btn_Create.transform.Find("Ad").gameObject.SetActive(true);
        }

        if (dataModel.Money < cost && !isFreeCreating)
        {
            ShowTips(MonoSingleton<LanguageManager>.Instance[18]);
            return;
        }

        foreach (var container in dataModel.shovels)
        {
            if (!container.Value.HasData && !container.Value.Grid.HasGift)
            {
                container.Value.SetData(data);

                container.Value.Grid.InitState();
                container.Value.Grid.ShowFog(false);
                if (isFreeCreating == false)
                {
                    dataModel.BuyTimes[data.Level - 1] += 1;
                    UpdateMoney(cost, OperationMode.Subtract);
                }
                
                return;
            }
        }

        // Reached when every container holds a shovel or a gift.
        ShowTips(MonoSingleton<LanguageManager>.Instance[21]);
    }




    /// <summary>
    /// Writes the given shovel's price onto the create button.
    /// </summary>
    private void ChangeCreateText(ShovelData data)
    {
        View.Btn_Create.transform.Find("Text").GetComponent<Text>().text = DataCalculator.GetMoney(data).ToString();
    }

    private void OpenPause()
    {
        // Ignored while an item is being dragged.
        if (JudgeDraging()) return;
        MonoSingleton<AudioController>.Instance.PlaySound(AudioType.Click);
        MonoSingleton<AudioController>.Instance.PlaySound(AudioType.Change1);

        var trans = View.UI_Pause.transform;
        trans.gameObject.SetActive(true);
        var bg = trans.Find("Bg").GetComponent<Image>();
        bg.color = Color.clear;
        bg.DOColor(new Color(0, 0, 0, 0.2f), 0.5f);
        // The panel slides down from y 1300 to 0 with an overshoot, and the back button rises into
        // place.
        trans.Find("Panel").DOLocalMoveY(0, 0.2f).ChangeStartValue(new Vector3(0, 1300, 0)).SetEase(Ease.OutBack);
        trans.Find("Btn_Back").DOLocalMoveY(-674, 0.2f).ChangeStartValue(new Vector3(0, -1050, 0)).SetEase(Ease.InBack);
    }

    /// <summary>
    /// A level is unlocked when Level + 3 &lt;= MaxShovelLevel, so a MaxShovelLevel of 8 unlocks
    /// levels up to 5. Locked items show a lock button and "?????" instead of a name. Icons are
    /// white once the level has been reached and black otherwise.
    /// </summary>
    private void UpdateStore()
    {
        foreach (var node in shovelDic)
        {
            var parent = node.Key.transform.parent;
            var Create = node.Key.gameObject;
            var Lock = parent.Find("Btn_Lock").gameObject;
            node.Key.GetComponentInChildren<Text>().text = DataCalculator.GetMoney(node.Value).ToString();
            var shown = node.Value.Level + 3 <= dataModel.MaxShovelLevel || node.Value.Level == 1;
            Create.SetActive(shown);
            Lock.SetActive(!shown);
            var editname = parent.Find("Name").GetComponent<Text>();
            if (shown)
            {
                // The name language here follows the device's system language, not Langerage.
                if (Application.systemLanguage.ToString() == "Chinese" ||
                    Application.systemLanguage.ToString() == "ChineseSimplified")
                {
                    editname.text = DataManager.ShovelDatas[node.Value.Level - 1].ChineseName;
                }
                else
                {
                    editname.text = DataManager.ShovelDatas[node.Value.Level - 1].EnglishName;
                }
            }
            else
            {
                editname.text = "?????";
            }
            
            parent.Find("Icon").GetComponent<Image>().color = node.Value.Level <= dataModel.MaxShovelLevel
                ? Color.white
                : Color.black;
        }
    }


    private void CreateNewShovel()
    {
        // The shovel is found through the button that the EventSystem has selected at click time.
        // A selected object that is not a registered buy button fails the dictionary lookup.
        var btn = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponent<Button>();
        CreateShovel(shovelDic[btn]);
        UpdateStore();
    }


    private void OpenStore()
    {
        if (JudgeDraging()) return;
        MonoSingleton<AudioController>.Instance.PlaySound(AudioType.Click);
        MonoSingleton<AudioController>.Instance.PlaySound(AudioType.Change1);
        // While the store tutorial is pending, the tap only advances that tutorial and the store
        // stays closed.
        if (dataModel.StoreTeach)
        {
            MonoSingleton<TeachController>.Instance.NextStep(TeachType.Store);
            return;
        }

        var trans = View.UI_Store.transform;
        // Prices and lock state are refreshed before the panel is shown.
        UpdateStore();
        trans.gameObject.SetActive(true);
        var bg = trans.Find("Bg").GetComponent<Image>();
        bg.color = Color.clear;
        bg.DOColor(new Color(0, 0, 0, 0.2f), 0.7f);
        trans.Find("Panel").DOLocalMoveY(0, 0.2f).ChangeStartValue(new Vector3(0, 1400, 0)).SetEase(Ease.OutBack);
        trans.Find("Btn_Back").DOLocalMoveY(-674, 0.2f).ChangeStartValue(new Vector3(0, -1050, 0))
            .SetEase(Ease.OutBack);
    }

    private void OnClickAd()
    {
        var btn = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        // Only a fully white button goes on. ShowSpeedUp(false) tints the speed-up button
        // translucent, so a dimmed button ignores taps.
        if(btn.GetComponent<Image>().color != Color.white)
        {
            return;
        }
        MonoSingleton<AudioController>.Instance.PlaySound(AudioType.Click);
        // The tutorial step advances before the network check, so it advances even when the ad
        // cannot play.
        if (dataModel.AdTeach && btn == View.Btn_Ad_SpeedUp.gameObject)
        {
            MonoSingleton<TeachController>.Instance.NextStep(TeachType.Ad);
        }
        

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ShowTips(MonoSingleton<LanguageManager>.Instance[24]);
            return;
        }
        // Picks the reward type from the tapped button. Any other button leaves the previous
        // CallbackType in place.
        if (btn == View.Btn_Ad_SpeedUp.gameObject)
        {
           
            MonoSingleton<GameManager>.Instance.CallbackType = AdCallbackType.SpeedUp;
        }
        else if (btn == View.Btn_Ad_Double.gameObject)
        {
            MonoSingleton<GameManager>.Instance.CallbackType = AdCallbackType.DoubleMoney;
        }
        else if (btn == View.Btn_Ad_Quintuple.gameObject)
        {
            MonoSingleton<GameManager>.Instance.CallbackType = AdCallbackType.QuintupleMoney;
        }

        AdsManager.Instance.ShowAD(1, () => { MonoSingleton<GameManager>.Instance.Mediator.AdCallback();});
        AdsManager.Instance.ShowBanner(0);
    }

    /// <summary>
    /// Applies the reward for the stored type and then resets it to None. The reset makes later
    /// shovel creates paid again.
    /// </summary>
    public void AdCallback()
    {
        switch (MonoSingleton<GameManager>.Instance.CallbackType)
        {
            case AdCallbackType.FreeCreate:
                // With FreeCreate still stored, CreateShovel skips the cost. The cooldown then
                // restarts and the badge hides.
                CreateShovel(DataManager.ShovelDatas[0]);
                lastFreeShovelDate = DateTime.Now;
                View.Btn_Create.transform.Find("Ad").gameObject.SetActive(false);
                break;
            case AdCallbackType.DoubleMoney:
                DoubleMoney();
                break;
            case AdCallbackType.QuintupleMoney:
                QuintupleMoney();
                break;
            case AdCallbackType.SpeedUp:
                SpeedUp();
                break;
        }

        MonoSingleton<GameManager>.Instance.CallbackType = AdCallbackType.None;
    }

    private void SpeedUp()
    {
        // Only the first stacked speed-up records its start time. Each later ad adds to
        // SpeedUpTotalTime.
        if (dataModel.SpeedUpTotalTime == 0)
        {
            dataModel.SpeedUpStartTime = DateTime.Now;
        }

        
            dataModel.SpeedUpTotalTime += 20;
        MonoSingleton<GameManager>.Instance.StartTimer();
        ShowSpeedUp(false);
    }

    public void ShowSpeedUp(bool state)
    {
        // True shows the button white with its ad badge. False makes it translucent and hides the
        // badge, which makes OnClickAd ignore taps on it.
        AdActive = state;
        var images = View.Btn_Ad_SpeedUp.GetComponentsInChildren<Image>();
        foreach (var image in images)
        {
            image.color = state ? Color.white : new Color(1, 1, 1, 0.25882353f);
        }
        View.Btn_Ad_SpeedUp.transform.Find("Ad").gameObject.SetActive(state);
    }

    public void UpdateTimer(int time)
    {
        // Formats seconds as minutes and seconds, so 125 becomes "02:05".
        View.Timer.text = $"{time / 60:d2}:{time % 60:d2}";
    }

    public void DoubleMoney()
    {
        // Closes the GetMoney popup and credits GetMoneyLastTime a second time, since the popup
        // already credited it once.
        OnClickBack();
        UpdateMoney(dataModel.GetMoneyLastTime, OperationMode.Add);
        MonoSingleton<GameManager>.Instance.StartTimer();
    }

    public void QuintupleMoney()
    {
        // GetReward already credited the reward once, so adding four times it gives five in total.
        // For example, a reward of 100 ends up adding 500.
        UpdateMoney(dataModel.Reward * 4, OperationMode.Add);
        OnClickBack();
    }

    private void OnClickBack()
    {
        MonoSingleton<AudioController>.Instance.PlaySound(AudioType.Change2);
        // Popups close before the store or pause panels, checked in the order GetNew, GetMoney,
        // GetReward, GetStuff. Deactivation waits for the tween's OnComplete, so JudgeTipsOpened
        // stays true for about 0.1 s after the tap.
        if (JudgeTipsOpened())
        {
            var trans = View.UI_GetNew.activeSelf
                ? View.UI_GetNew.transform
                : View.UI_GetMoney.activeSelf
                    ? View.UI_GetMoney.transform
                    : View.UI_GetReward.activeSelf
                        ? View.UI_GetReward.transform
                        : View.UI_GetStuff.transform;
            trans.Find("Bg").GetComponent<Image>().DOColor(Color.clear, 0.1f);
            trans.Find("Get").DOScale(0, 0.1f).OnComplete(() => { trans.gameObject.SetActive(false); });
            // When the max shovel level is exactly 5 and the store tutorial is pending, closing a
            // popup starts that tutorial.
            if (dataModel.MaxShovelLevel == 5 && dataModel.StoreTeach)
            {
                MonoSingleton<TeachController>.Instance.NextStep(TeachType.Store);
            }
        }
        else if (View.UI_Store.activeSelf || View.UI_Pause.activeSelf)
        {
            var trans = View.UI_Store.activeSelf ? View.UI_Store.transform : View.UI_Pause.transform;
            trans.Find("Bg").GetComponent<Image>().DOColor(Color.clear, 0.5f);
            trans.Find("Btn_Back").DOLocalMoveY(-1050, 0.2f).SetEase(Ease.InBack);
            trans.Find("Panel").DOLocalMoveY(1400, 0.2f).SetEase(Ease.InBack).OnComplete(() => { trans.gameObject.SetActive(false); });
        }
    }

    public void ShowTips(string content)
    {
        if (dataModel.IsFirstPlay) return;
        // Stops every coroutine on the view, including a pending hide, so a new tip restarts the
        // show-and-hide cycle.
        View.StopAllCoroutines();
        View.StartCoroutine(TipsMove(content));
    }

    IEnumerator TipsMove(string content)
    {
        var tips = View.UI_Tips.transform;
        // Kills any slide still running on the tip before it restarts.
        tips.DOKill();
        tips.gameObject.SetActive(true);
        tips.Find("Text").GetComponent<Text>().text = content;
        // Slides in from y 67 to -109, waits 1.5 s, slides back out and deactivates.
        tips.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, -109), 0.2f)
            .ChangeStartValue(new Vector2(0, 67)).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(1.5f);
        tips.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 67), 0.2f)
            .SetEase(Ease.InBack).OnComplete(() => { View.UI_Tips.SetActive(false); });
    }


    public void CreateGiftBox()
    {
        //遍历生成的格子
        ShovelGrid grid = null;
        // Uses the same free-cell rule as CreateShovel. A full board places no gift.
        foreach (var container in dataModel.shovels.Values)
        {
            if (!container.HasData && !container.Grid.HasGift)
            {
                grid = container.Grid;
                break;
            }
        }

        if (grid == null)
        {
            return;
        }

        MonoSingleton<AudioController>.Instance.PlaySound(AudioType.Put);
        var giftGo = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Gift/GiftBox"),
            grid.transform);
        var gift = giftGo.GetComponent<GiftBox>();
        gift.grid = grid;
        // HasGift keeps the creation searches away from this cell. The drag and press flags lock
        // the cell while the gift sits on it.
        grid.HasGift = true;
        grid.CannotDrag = true;
        grid.CannotPress = true;
    }

    public void UpdateMission()
    {
        // Past mission 201 the mission panel stays hidden.
        if (dataModel.MissionLevel > 201)
        {
            View.UI_Mission.gameObject.SetActive(false);
            return;
        }

        // The mission counts as finished once MaxShovelLevel reaches MissionLevel. Otherwise the
        // text shows the target level.
        if (dataModel.MaxShovelLevel < dataModel.MissionLevel)
        {
            View.UI_Mission.transform.Find("Unfinished").gameObject.SetActive(true);
            View.UI_Mission.transform.Find("Finished").gameObject.SetActive(false);
            View.Text_Mission.text = string.Format(MonoSingleton<LanguageManager>.Instance[14], dataModel.MissionLevel);
        }
        else
        {
            View.UI_Mission.transform.Find("Unfinished").gameObject.SetActive(false);
            View.UI_Mission.transform.Find("Finished").gameObject.SetActive(true);
        }
    }

    public void OnClickComplete()
    {
        if (dataModel.IsFirstPlay)
        {
            MonoSingleton<TeachController>.Instance.NextStep(TeachType.Normal);
        }
        else
        {
            // The reward is read at MissionLevel - 2, so mission 5 reads RewardDatas[3]. This path
            // needs MissionLevel to be at least 2.
            GetReward(DataManager.RewardDatas[dataModel.MissionLevel - 2].MissionReward);
        }

        dataModel.MissionLevel += 1;
        if (dataModel.MissionLevel > 201)
        {
            View.UI_Mission.gameObject.SetActive(false);
        }
        if (dataModel.MissionLevel <= 201)
        {
            UpdateMission();
        }
    }

    public string MoneyFormat(int money)
    {
        // Uses integer division. Above 100,000,000 it shows millions, so 250,000,000 becomes
        // "250M". Above 1,000,000 it shows thousands, so 5,500,000 becomes "5500K".
        return money > 100000000
            ? (money / 1000000).ToString() + "M"
            : money > 1000000 ? (money / 1000).ToString() + "K" : money.ToString();
    }

    public bool JudgeTipsOpened()
    {
        return (View.UI_GetNew.activeSelf || View.UI_GetMoney.activeSelf ||
                View.UI_GetReward.activeSelf || View.UI_GetStuff.activeSelf);
    }

    public bool JudgeDraging()
    {
        // An item being dragged is parented under ItemContent, so any child there means a drag is
        // in progress.
        return View.ItemContent.childCount != 0;
    }

    private void OnClickRank()
    {
        Debug.Log("排行榜");
        
        MonoSingleton<AudioController>.Instance.PlaySound(AudioType.Click);
    }

    private void OnClickCollect()
    {
        MonoSingleton<AudioController>.Instance.PlaySound(AudioType.Click);
    }

    private void OnClickMute()
    {
        MonoSingleton<AudioController>.Instance.PlaySound(AudioType.Click);
        // Flips the stored mute flag and redraws the button icon from it.
        dataModel.IsMute = !dataModel.IsMute;
        UpdateMuteBtn();
    }

    private void OnClickShake()
    {
        MonoSingleton<AudioController>.Instance.PlaySound(AudioType.Click);
        dataModel.IsShake = !dataModel.IsShake;
        UpdateShakeBtn();
    }

    private void UpdateMuteBtn()
    {
        View.Btn_Mute.transform.Find("Image").GetComponent<Image>().sprite =
            dataModel.IsMute ? View.Sprite_Mute[1] : View.Sprite_Mute[0];
    }

    private void UpdateShakeBtn()
    {
        // Sprite index 1 marks shake on. setShake is then set by comparing the chosen sprite
        // against both sprites.
        View.Btn_Shake.transform.Find("Image").GetComponent<Image>().sprite =
            dataModel.IsShake ? View.Sprite_Shake[1] : View.Sprite_Shake[0];
        if (View.Btn_Shake.transform.Find("Image").GetComponent<Image>().sprite == View.Sprite_Shake[0])
        {
            setShake = false;
        }
        else if (View.Btn_Shake.transform.Find("Image").GetComponent<Image>().sprite == View.Sprite_Shake[1])
        {
            setShake = true;
        }
    }
    
    private void OnClickLanguage()
    {
        // Flips Langerage and reapplies every label. When Langerage is true, GetNewShovel shows
        // ChineseName.
        if (GamePlayerDataModel.Instance.Langerage == true)
        {
            GamePlayerDataModel.Instance.Langerage = false;
            InitUILanguage();
        }
        else if(GamePlayerDataModel.Instance.Langerage == false)
        {
            GamePlayerDataModel.Instance.Langerage = true;
            InitUILanguage();
        }
    }

    private void OnClickIsChinese()
    {
        // The first-run choice sets the language, hides the picker and clears FirstLanguage, so
        // InitBtn does not show the picker again.
        GamePlayerDataModel.Instance.Langerage = true;
        InitUILanguage();
        View.FiestLanguage.SetActive(false);
        GamePlayerDataModel.Instance.FirstLanguage = false;
    }

    private void OnClickNoChinese()
    {
        GamePlayerDataModel.Instance.Langerage = false;
        InitUILanguage();
        View.FiestLanguage.SetActive(false);
        GamePlayerDataModel.Instance.FirstLanguage = false;
    }
    #endregion
}
