/*
 * Sets up the game scene and runs its background timers. Awake fetches the game view mediator, the
 * UI view and the player data. Start initialises ads and the grids. FixedUpdate counts up the
 * gift, angel and ad-prompt timers, but not during the tutorial. On resume, OnApplicationPause
 * computes idle earnings from the LeftTime that SaveManager stamps on pause. StartTimer runs one
 * speed-up countdown coroutine at a time; the coroutine clears SpeedUpTotalTime when the countdown
 * ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Object = UnityEngine.Object;
//用于获取游戏中各个组件的脚本,此脚本指挥游戏中所有组件的初始化各个方法
public class GameManager : MonoSingleton<GameManager>
{
    /// <summary>
    /// NonSerialized keeps these out of the inspector, so they always start from the values written
    /// here.
    /// </summary>
    [NonSerialized]
    public bool AD_gatherOn = true;
    [NonSerialized]
    public bool AD_freeShovelOn = true;
    [NonSerialized]
    public int freeShovelInterval = 120;

    public UIGameView GameView;
    public GameViewMediator Mediator;

    public GamePlayerDataModel dataModel;

    public AdCallbackType CallbackType;



    public bool Chinese;
    void Awake()
    {
       
        Mediator = MiningUncleFacade.Instance.RetrieveMediator("GameViewMediator") as GameViewMediator;
        
        Debug.Log(Mediator);
        GameView = MonoSingleton<UIManager>.Instance.RetrieveUI("GameView") as UIGameView;
        dataModel = GamePlayerDataModel.Instance;
        // The PlayerPrefs flag defaults to 1, so this branch runs only on the first launch and is
        // then turned off.
        if (PlayerPrefs.GetInt("FirstIntent", 1) == 1)
        {
            Invoke("ShowCrossPromotion", 0.1f);
            PlayerPrefs.SetInt("FirstIntent", 0);
        }

    }

    /// <summary>
    /// Sends a blocking JSON POST and returns the response body. With an 800 ms timeout, a slow or
    /// failed request throws a WebException.
    /// </summary>
    public static string PostUrl(string url, string postData)
    {
        string result = string.Empty;
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
        request.Method = "POST";
        request.Timeout = 800;
        request.ContentType = "application/json";

        byte[] data = Encoding.UTF8.GetBytes(postData);
        request.ContentLength = data.Length;
        using (Stream stream = request.GetRequestStream())
        {
            stream.Write(data, 0, data.Length);
            stream.Close();
        }

        HttpWebResponse response = (HttpWebResponse)request.GetResponse();
        Stream receiveStream = response.GetResponseStream();
        using (StreamReader readerOfStream = new StreamReader(receiveStream, Encoding.UTF8))
        {
            result = readerOfStream.ReadToEnd();
        }
        return result;
    }

    private void ShowCrossPromotion()
    {
    }

    // Use this for initialization
    void Start()
    {
        AdsManager.Instance.Init();
        AdsManager.Instance.ShowBanner(0);
        Mediator.UpdateGrids();
    }
    public bool Timer = true;

    private float gameTime = 0;
    private float boxTime = 0;
    private float angelTime = 0;
    private float adTime = 0;
    public bool isActiveGather;
    void FixedUpdate()
    {
        if (dataModel.IsFirstPlay)
            return;

        // Each fixed step adds 0.02, so at the default 0.02-second fixed timestep these counters
        // run in seconds: a gift about every 90 seconds and an angel about every 60.
        boxTime += 0.02f;
        angelTime += 0.02f;
        if (boxTime > 90)
        {
            boxTime = 0;
            MiningUncleFacade.Instance.SendNotification("CreateGift");
        }
        if (angelTime > 60)
        {
            angelTime = 0;
            MonoSingleton<AnimationController>.Instance.CreateAngel();
        }

        if (!Mediator.AdActive)
        {
            adTime += 0.02f;

            // After 20 seconds without an active ad, the speed-up button pops in; if a tip is
            // open, the counter drops back to 10 so the check runs again about 10 seconds later.
            if (adTime >= 20)
            {
                if(!Mediator.JudgeTipsOpened())
                {
                    Mediator.ShowSpeedUp(true);
                    Mediator.View.Btn_Ad_SpeedUp.transform.DOScale(1, 0.1f).ChangeStartValue(Vector3.zero);
                    if (dataModel.AdTeach)
                    {
                        MonoSingleton<TeachController>.Instance.NextStep(TeachType.Ad);
                    }
                    adTime = 0;
                }
                else
                {
                    adTime -= 10;
                }

            }
        }
        if (dataModel.WorkCount == 0)
            return;
        gameTime += 0.02f;
        if(gameTime > 100)
        {
            gameTime = 0;
        }
    }

    private void OnApplicationPause(bool state)
    {
        if (!state)
        {
            TimeSpan interval = DateTime.Now.Subtract(dataModel.LeftTime);
            // The gap is truncated to whole seconds and capped at TIMEINTERVALLIMIT, so 59.9
            // seconds counts as 59; a gap under one second returns early.
            float intervalTime = (int)interval.TotalSeconds;
            intervalTime = Math.Min(intervalTime,GameDefines.TIMEINTERVALLIMIT);
            if (intervalTime == 0)
                return;
            TimeSpan speedUp;
            int speedUpTotal = 0;
            if(dataModel.SpeedUpTotalTime != 0)
            {
                speedUp = dataModel.LeftTime.Subtract(dataModel.SpeedUpStartTime);
                speedUpTotal = (int)speedUp.TotalSeconds;
                speedUpTotal = speedUpTotal > dataModel.SpeedUpTotalTime ? 0 : dataModel.SpeedUpTotalTime - speedUpTotal;
            }
            
            // Idle earnings are income rate times seconds away times MONEYGETRATE, e.g. 6 per
            // second over 100 seconds gives 600 times that rate.
            Number reward = dataModel.MoneyPerSec * intervalTime *GameDefines.MONEYGETRATE;
         
            dataModel.GetMoneyLastTime = reward;
            // The collect notification is sent only when the player was away longer than
            // MONEYGETTIMETIME.
            if(intervalTime > GameDefines.MONEYGETTIMETIME)
                MiningUncleFacade.Instance.SendNotification("GetMoney");
        }
    }

    public void StartTimer()
    {
        // Timer is false while a countdown runs, so repeated calls cannot start a second
        // coroutine.
        if (Timer)
        {
            GameView.Timer.transform.parent.gameObject.SetActive(true);
            Timer = false;
            StartCoroutine(SpeedUpTimer());
        }
    }

    private IEnumerator SpeedUpTimer()
    {
        MiningUncleFacade.Instance.SendNotification("UpdateMoneyPerSec");
        MonoSingleton<AnimationController>.Instance.SpeedUp(true);
        while(true)
        {
            // Remaining time is recomputed from the wall clock each second, e.g. a 300-second
            // speed-up started 120 seconds ago shows 180.
            int timeInterval = (int)DateTime.Now.Subtract(dataModel.SpeedUpStartTime).TotalSeconds;
            int time = dataModel.SpeedUpTotalTime - timeInterval;

            if (time > 0)
            {
                MiningUncleFacade.Instance.SendNotification("UpdateTimer", time);
            }
            else
            {
                MiningUncleFacade.Instance.SendNotification("UpdateTimer", 0);
                // Clearing the total tells every SpeedUpTotalTime == 0 check that no speed-up is
                // active.
                dataModel.SpeedUpTotalTime = 0;
                Timer = true;
                GameView.Timer.transform.parent.gameObject.SetActive(false);
                MonoSingleton<AnimationController>.Instance.SpeedUp(false);
                MiningUncleFacade.Instance.SendNotification("UpdateMoneyPerSec");
                break;
            }
            yield return new WaitForSeconds(1);
        }
    }

}
