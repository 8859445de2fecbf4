/*
 * Runs the game's scene inside the test process and checks it through direct calls, stepping its
 * frames by hand through a collection fixture shared by the scene tests. The checks cover the
 * tables and PureMVC registrations made at start, ad callbacks, the panel lifecycle of UIManager,
 * a mediator bound from a GameObject, a macro command and timed effects. PostUrl is checked apart,
 * against a one-request HttpListener.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene of the host, loaded once in this process for the jobs that are calls rather than
// typed commands; its frames run here without waiting for the clock.
public sealed class SceneFixture
{
    public SceneFixture()
    {
        // A fresh temporary config home, set before the scene loads, gives the game's save a
        // folder of its own (Game.SaveFile shows the path under it).
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
        CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        Scene.Load();
    }

    public static void Run(float seconds)
    {
        // Runs ceil(seconds / FrameTime) frames: with a frame time of 0.5, Run(2) runs four and
        // Run(2.2) five.
        for (int i = 0; i < seconds / EngineLoop.FrameTime; i++) EngineLoop.Frame();
    }
}

/// <summary>
/// xUnit builds SceneFixture once for this collection and runs its tests one at a time, which the
/// shared static scene needs.
/// </summary>
[CollectionDefinition("scene")]
public class SceneCollection : ICollectionFixture<SceneFixture>
{
}

[Collection("scene")]
public class SceneTests
{
    public class RecordingMediator : Mediator
    {
        /// <summary>
        /// Static, so the test can read what a mediator built by the binder from its class name has
        /// heard.
        /// </summary>
        public static readonly List<string> Heard = new List<string>();

        public RecordingMediator(string name, object view) : base(name, view)
        {
        }

        public override IList<string> ListNotificationInterests()
        {
            // Only Ping is listed, so the Pong sent in Job23 never reaches Heard.
            return new List<string> { "Ping" };
        }

        public override void HandleNotification(INotification notification)
        {
            Heard.Add(notification.Name + " " + notification.Body + " " + notification.Type);
        }
    }

    public class FirstStep : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            RecordingMediator.Heard.Add("first " + notification.Name);
        }
    }

    public class SecondStep : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            RecordingMediator.Heard.Add("second " + notification.Name);
        }
    }

    public class Steps : MacroCommand
    {
        protected override void InitializeMacroCommand()
        {
            AddSubCommand(typeof(FirstStep));
            AddSubCommand(typeof(SecondStep));
        }
    }

    [Fact]
    public void Job01_TheStartLoadsTheTablesAndRegistersTheProxy()
    {
        Assert.Equal(new[] { 202, 500, 500, 46 }, new[] { DataManager.ShovelDatas.Count, DataManager.LevelDatas.Count, DataManager.RewardDatas.Count, DataManager.TextData.Count });
        Assert.Equal("Shovel 202", DataManager.ShovelDatas[201].EnglishName);
        Assert.True(new Number("1600") == DataManager.ShovelDatas[4].Price);
        Assert.Equal(5, DataManager.ShovelDatas[4].Time);
        Assert.True(new Number("600") == DataManager.RewardDatas[0].MissionReward);
        Assert.True(new Number("1.2 K") == DataManager.RewardDatas[1].MissionReward);
        Assert.Equal(40, DataManager.LevelDatas[1].Exp);
        Assert.Equal("Get a Lv.{0} tool", DataManager.TextData[14].English);
        var proxy = MiningUncleFacade.Instance.RetrieveProxy(Proxy.NAME);
        // The proxy keeps its model in a private field, read by reflection to check it is the
        // shared singleton.
        Assert.Same(GamePlayerDataModel.Instance, typeof(GamePlayerDataProxy).GetField("Model", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(proxy));
        Assert.IsType<GameViewMediator>(MiningUncleFacade.Instance.RetrieveMediator(GameDefines.MEDIATOR_GAME_VIEW));
        Assert.Equal(197, GameManager.Instance.GameView.StoreContent.childCount);
    }

    [Fact]
    public void Job21_AdsReachTheSdkAndPayThroughTheMediator()
    {
        int rewards = 0;
        AdsManager.Instance.Init();
        // ShowAD has paid the reward once by the time it returns, and the banner and test-view
        // calls must leave the count at one.
        AdsManager.Instance.ShowAD(1, () => rewards++);
        Assert.Equal(1, rewards);
        AdsManager.Instance.ShowBanner(0);
        AdsManager.Instance.CloseBanner();
        AdsManager.Instance.ShowTestView();
        Assert.Equal(1, rewards);

        var model = GamePlayerDataModel.Instance;
        model.IsFirstPlay = false;
        // A completed ad with DoubleMoney pending adds GetMoneyLastTime to Money again and clears
        // the pending type, so 500 last earned means 500 more.
        model.GetMoneyLastTime = new Number("500");
        var before = model.Money;
        GameManager.Instance.CallbackType = AdCallbackType.DoubleMoney;
        AdController.AdCompleteCallback();
        Assert.True(before + new Number("500") == model.Money);
        Assert.Equal(AdCallbackType.None, GameManager.Instance.CallbackType);
        AdController.AdFailedCallback();
        Assert.Equal("播放失败", GameManager.Instance.GameView.UI_Tips.transform.Find("Text").GetComponent<Text>().text);
        // The model is shared by the whole collection, so it is left with IsFirstPlay true.
        model.IsFirstPlay = true;
    }

    [Fact]
    public void Job22_PanelsAreCreatedHiddenOpenedClosedAndDestroyed()
    {
        var prefab = new GameObject("Panel");
        // Registered under the path UIManager loads from, so the name Panel resolves to this
        // prefab.
        Resources.Add("Prefabs/UI/Panel", prefab);
        prefab.AddComponent<UIBasePanel>().UIName = "Panel";
        var ui = UIManager.Instance;
        ui.PreLoad("Panel");
        UIBasePanel panel = ui.RetrieveUI("Panel");
        Assert.False(panel.gameObject.activeSelf);
        ui.Load("Panel");
        Assert.Same(panel, ui.Open("Panel", 42));
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal(42, panel.ExtraData);
        ui.Close("Panel");
        Assert.False(panel.gameObject.activeSelf);
        ui.Open("Panel");
        // Remove only hides the panel, and it stays registered under its name.
        ui.Remove("Panel");
        Assert.False(panel.gameObject.activeSelf);
        Assert.Same(panel, ui.RetrieveUI("Panel"));
        panel.Close(true);
        // Destruction takes effect within a frame, so one frame runs before the panel compares
        // equal to null and drops out of the manager.
        EngineLoop.Frame();
        Assert.True(panel == null);
        Assert.Null(ui.RetrieveUI("Panel"));
        // Opening after the destruction builds a new instance from the prefab.
        UIBasePanel reopened = ui.Open("Panel");
        Assert.True(reopened != null && reopened != panel);
        ui.Destroy("Panel");
        EngineLoop.Frame();
        Assert.Null(ui.RetrieveUI("Panel"));
        Assert.True(reopened == null);
        Assert.Null(ui.Open("Nope"));
    }

    [Fact]
    public void Job23_ABoundMediatorHearsWhatItListsUntilUnbound()
    {
        RecordingMediator.Heard.Clear();
        var view = new GameObject("Bound");
        view.SetActive(false);
        view.AddComponent<MediationBinder>().ClassName = typeof(RecordingMediator).AssemblyQualifiedName;
        // ClassName is set while the object is inactive; activating it afterwards leads to the
        // mediator being registered under that name with this object as its view, as checked
        // below.
        view.SetActive(true);
        MiningUncleFacade.Instance.SendNotification("Ping", 1, "once");
        MiningUncleFacade.Instance.SendNotification("Pong", 2);
        Assert.Same(view, ((Mediator)MiningUncleFacade.Instance.RetrieveMediator(typeof(RecordingMediator).AssemblyQualifiedName)).ViewComponent);
        UnityEngine.Object.Destroy(view);
        // Once the destroy has taken effect, the mediator no longer hears anything, so only the
        // first Ping is recorded.
        EngineLoop.Frame();
        MiningUncleFacade.Instance.SendNotification("Ping", 3);
        Assert.Equal(new[] { "Ping 1 once" }, RecordingMediator.Heard);
        Assert.Null(MiningUncleFacade.Instance.RemoveMediator(null));
        Assert.Null(MiningUncleFacade.Instance.RemoveMediator("Nobody"));

        RecordingMediator.Heard.Clear();
        new Steps().Execute(new Notification("Go", null, null));
        Assert.Equal(new[] { "first Go", "second Go" }, RecordingMediator.Heard);
    }

    [Fact]
    public void Job26_TheEarthTurnsAndTheAdHintComesEveryThreeMinutes()
    {
        var earth = GameObject.Find("Earth").transform;
        var clouds = GameObject.Find("RotateXngYun").transform;
        var hint = UnityEngine.Object.FindObjectOfType<AdTips>().WatchAd;
        Vector3 earthBefore = earth.localEulerAngles, cloudsBefore = clouds.localEulerAngles;
        // The hint stays hidden through 179 s while earth and clouds turn, shows by 181 s, is
        // still up at 194 s and is gone by 196 s, so it lasts 13 to 17 s.
        SceneFixture.Run(179);
        Assert.False(hint.activeSelf);
        Assert.NotEqual(earthBefore, earth.localEulerAngles);
        Assert.NotEqual(cloudsBefore, clouds.localEulerAngles);
        SceneFixture.Run(2);
        Assert.True(hint.activeSelf);
        SceneFixture.Run(13);
        Assert.True(hint.activeSelf);
        SceneFixture.Run(2);
        Assert.False(hint.activeSelf);
    }
}

// PostUrl gives up after 800 ms, so it runs after the other tests, with the machine to itself.
[CollectionDefinition("alone", DisableParallelization = true)]
public class AloneCollection
{
}

[Collection("alone")]
public class PostTests
{
    [Fact]
    public void Job25_PostUrlPostsJsonAndReturnsTheReply()
    {
        var listener = new HttpListener();
        // The port lies in 20000..39999 and follows the process id, e.g. id 12345 gives 32345, so
        // runs in separate processes usually differ.
        int port = 20000 + Environment.ProcessId % 20000;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        // A background thread answers one request by echoing its content type and body, so the
        // reply shows what PostUrl sent, and the thread cannot keep the process alive.
        var served = new Thread(() =>
        {
            var context = listener.GetContext();
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            byte[] reply = Encoding.UTF8.GetBytes("got " + context.Request.ContentType + " " + body);
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        });
        served.IsBackground = true;
        served.Start();
        string answer;
        try
        {
            answer = GameManager.PostUrl("http://127.0.0.1:" + port + "/score", "{\"money\":\"1K\"}");
            // Join lets the server thread finish before the listener stops, and the finally block
            // stops the listener even when PostUrl throws.
            served.Join();
        }
        finally
        {
            listener.Stop();
        }
        Assert.Equal("got application/json {\"money\":\"1K\"}", answer);
    }
}
