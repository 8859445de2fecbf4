/*
 * Drives the game end to end through Game. Each test builds a Game, may write a save with chosen
 * money, tools and fields, and calls Play with a semicolon-separated script of tap, drag, wait,
 * show, pause, resume and quit commands. Play returns one text reply per command, each followed by
 * "ok\n", so tests split on that marker to look at a single command's effects. In a reply, "+ "
 * marks an object that appeared or changed and "- " one that went away, while show lists objects
 * with no prefix. A later Play on the same Game starts again from what the earlier one saved.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

// One test a job of shared/jobs.md, each a game started through the host (example/) and played
// with its typed commands. Tests that wait long are in classes of their own, so they run at once.
public class PlayTests
{
    /// <summary>
    /// Taps the tutorial's skip button; after it no TeachContent/Teach panel is left, as Job18
    /// checks.
    /// </summary>
    const string Jump = "tap TeachContent/Btn_Jump;";

    [Fact]
    public void Job01_StartWritesTheSaveAndShowsTheStartScreen()
    {
        var game = new Game();
        string screen = game.Play("show");
        // The save file already exists after a plain show, so the first start writes it.
        Assert.True(File.Exists(game.SaveFile));
        // Errors gathers the game's log lines too, not only errors.
        Assert.Contains("Log: GameViewMediator", game.Errors);
        Assert.Contains("GameView/Text_Level \"Lv.1\"", screen);
        Assert.Contains("GameView/Text_Money \"1K\"", screen);
        Assert.Contains("GameView/Text_MoneyCollection \"200\"", screen);
        Assert.Contains("GameView/UI_Mission/Unfinished/Text_Mission \"Get a Lv.2 tool\"", screen);
        // A fresh game has four cells, #0 to #3, with one level-1 tool on #0 and none elsewhere.
        Assert.Contains("GameView/GridContent/#0/Icon [Sprite/Shovels/1]", screen);
        Assert.Contains("GameView/GridContent/#3/Bottom", screen);
        Assert.DoesNotContain("GridContent/#4", screen);
        Assert.DoesNotContain("GridContent/#1/Icon", screen);
        Assert.Contains("TeachContent/Teach1/Step1 \"Tap Create to buy a tool\"", screen);
        // A first start pays no offline earnings, unlike Job17, whose save holds a past leave
        // time.
        Assert.DoesNotContain("UI_GetMoney", screen);
    }

    [Fact]
    public void Job03_BuyingChargesTheRisingPriceUntilNoCellOrMoneyIsLeft()
    {
        // Prices run 100, 200, 300, 400, 500. The first buy takes 1000 to 900, the second 900 to
        // 700, and the third 700 to 400 and fills #3, so the fourth finds no free cell. Selling
        // the level-1 tool on #3 returns 80 (480), the next buy takes 480 to 80, and 80 is short
        // of 500.
        string output = new Game().Play(Jump + "tap GameView/Btn_Create;tap GameView/Btn_Create;wait 1;show GameView/GridContent/#1;"
            + "tap GameView/Btn_Create;tap GameView/Btn_Create;wait 2;drag GameView/GridContent/#3 GameView/DeleteListener;tap GameView/Btn_Create;tap GameView/Btn_Create");
        // A new tool first shows as fog over a normal cell; its icon is there by the show after
        // wait 1.
        Assert.Contains("+ GameView/Text_Money \"900\"\n+ GameView/Btn_Create/Text \"200\"\n+ GameView/GridContent/#1 [Sprite/Grid/Normal]\n+ GameView/GridContent/#1/ShovelFog", output);
        Assert.Contains("+ GameView/Text_Money \"700\"\n+ GameView/Btn_Create/Text \"300\"", output);
        Assert.Contains("GameView/GridContent/#1/Icon [Sprite/Shovels/1]", output);
        Assert.Contains("+ GameView/Text_Money \"400\"\n+ GameView/Btn_Create/Text \"400\"", output);
        Assert.Contains("+ GameView/UI_Tips/Text \"No free cell\"", output);
        Assert.Contains("+ GameView/Text_Money \"480\"", output);
        Assert.Contains("+ GameView/Text_Money \"80\"\n+ GameView/Btn_Create/Text \"500\"", output);
        Assert.Contains("+ GameView/UI_Tips/Text \"Not enough coins\"", output);
        // The ad badge needs the 121 s of FreeShovelTests, far longer than this script runs.
        Assert.DoesNotContain("GameView/Btn_Create/Ad", output);
    }

    [Fact]
    public void Job04_MergingMakesTheNextLevelWhileOtherDropsSwapMoveOrRestore()
    {
        var game = new Game();
        // Money "1000" and tools of levels 1, 1, 202 and 202 on cells #0 to #3.
        game.SaveWithTools("1000", 1, 1, 202, 202);
        // #0 onto #1 merges into a level-2 tool on #1. #2 onto #3 merges nothing, because two
        // level-202 tools only raise a tip. #1 onto the empty #0 moves the tool, #0 onto #2 swaps
        // levels 2 and 202, and #2 onto itself puts it back. End: #0 202, #1 empty, #2 2, #3 202.
        string output = game.Play("drag GameView/GridContent/#0 GameView/GridContent/#1;wait 1;tap GameView/UI_GetNew/Get/Btn_Back;wait 1;"
            + "drag GameView/GridContent/#2 GameView/GridContent/#3;wait 1;drag GameView/GridContent/#1 GameView/GridContent/#0;"
            + "drag GameView/GridContent/#0 GameView/GridContent/#2;drag GameView/GridContent/#2 GameView/GridContent/#2;wait 1;show GameView/GridContent");
        // Level 1 needs 20 exp and the level-2 merge adds 30, giving Lv.2 with 10 of 40; the store
        // button appears with it.
        Assert.Contains("+ GameView/Text_Level \"Lv.2\"\n+ GameView/Slider_Level 10/40\n+ GameView/Btn_Store", output);
        Assert.Contains("+ GameView/GridContent/#1/Icon [Sprite/Shovels/2]", output);
        Assert.Contains("+ GameView/UI_GetNew/Get/Icon [Sprite/Shovels/2]\n+ GameView/UI_GetNew/Get/Name \"铲子2\"", output);
        Assert.Contains("+ GameView/UI_Tips/Text \"已是最高等级，无法合成\"", output);
        // Cut at the last show's reply, whose lines carry no "+ " prefix, so that earlier replies
        // cannot satisfy the cell checks.
        string cells = output.Substring(output.LastIndexOf("ok\nGameView/GridContent"));
        Assert.Contains("GameView/GridContent/#0/Icon [Sprite/Shovels/202]", cells);
        Assert.DoesNotContain("GameView/GridContent/#1/Icon", cells);
        Assert.Contains("GameView/GridContent/#2/Icon [Sprite/Shovels/2]", cells);
        Assert.Contains("GameView/GridContent/#3/Icon [Sprite/Shovels/202]", cells);
    }

    [Fact]
    public void Job05_AMinerWorksWithItsToolAndIsReleasedByATap()
    {
        // After Jump and two buys, cells #0 to #2 each hold a level-1 tool. There are only two
        // miners, so the third drag to the mine is refused.
        string output = new Game().Play(Jump + "tap GameView/Btn_Create;tap GameView/Btn_Create;wait 1;drag GameView/GridContent/#0 GameView/WorkListener;"
            + "drag GameView/GridContent/#1 GameView/WorkListener;wait 5.1;drag GameView/GridContent/#2 GameView/WorkListener;wait 1;tap GameView/GridContent/#0");
        // Each working level-1 tool adds 2 a second to the income, and its cell takes the working
        // sprite.
        Assert.Contains("+ GameView/Text_MPS \"2\"\n+ GameView/GridContent/#0 [Sprite/Grid/Working]", output);
        Assert.Contains("+ AnimationController/UncleContent/Slot0/Uncle/lv \"Lv.1\"", output);
        Assert.Contains("+ AnimationController/Count \"1/2\"", output);
        Assert.Contains("+ GameView/Text_MPS \"4\"", output);
        Assert.Contains("+ AnimationController/Count \"2/2\"", output);
        // In 5.1 s the two miners raise the collection from 200 to 220, 10 each, as slot 1's
        // reward label shows.
        Assert.Contains("+ GameView/Text_MoneyCollection \"220\"", output);
        Assert.Contains("+ AnimationController/UncleContent/Slot1/Uncle/Reward/Text \"10\"", output);
        Assert.Contains("AnimationController/UncleContent/Slot0/Uncle/progress/bar fill", output);
        Assert.Contains("+ GameView/UI_Tips/Text \"Every miner is busy\"", output);
        // Tapping a working cell releases its tool: income falls back to 2, the cell turns normal,
        // and slot 0's miner is removed.
        Assert.Contains("+ GameView/Text_MPS \"2\"\n+ GameView/GridContent/#0 [Sprite/Grid/Normal]", output);
        Assert.Contains("- AnimationController/UncleContent/Slot0/Uncle\n", output);
    }

    [Fact]
    public void Job06_SellingPaysEightyPercentOfThePrice()
    {
        var game = new Game();
        // Tools of level 1 on #0 and level 5 on #1.
        game.SaveWithTools("1000", 1, 5);
        string output = game.Play("drag GameView/GridContent/#0 GameView/DeleteListener;drag GameView/GridContent/#1 GameView/DeleteListener;show GameView/GridContent");
        // A level-1 tool costs 100, so selling it pays 80: 1000 + 80 shows as 1.08K. The level-5
        // sale pays 1280, 80% of 1600, giving 2360, shown as 2.36K.
        Assert.Contains("+ GameView/Text_Money \"1.08K\"", output);
        Assert.Contains("+ GameView/DeleteListener/Money \"80\"", output);
        Assert.Contains("+ GameView/Text_Money \"2.36K\"", output);
        Assert.Contains("+ GameView/DeleteListener/Money \"1.28K\"", output);
        // Neither cell keeps an icon in the final show.
        Assert.DoesNotContain("Icon", output.Substring(output.LastIndexOf("ok\n")));
    }

    [Fact]
    public void Job07_TappingTheMineWhileAMinerWorksAddsAFifthOfTheIncome()
    {
        var game = new Game();
        // A level-1 tool on #0 and a level-12 tool on #1.
        game.SaveWithTools("1000", 1, 12);
        // The first tap has no miner working and pays nothing. With the level-1 miner working, a
        // tap pays 1 (200 to 201). After that miner is released, the level-12 miner brings income
        // to 3.1K, and a tap pays 620, a fifth of 3100: 201 + 620 = 821.
        string output = game.Play("tap GameView/WorkListener;drag GameView/GridContent/#0 GameView/WorkListener;tap GameView/WorkListener;"
            + "tap GameView/GridContent/#0;drag GameView/GridContent/#1 GameView/WorkListener;tap GameView/WorkListener");
        Assert.Contains("+ GameView/Text_MoneyCollection \"201\"\n+ GameView/RewardContent/RewardItem(Clone)\n+ GameView/RewardContent/RewardItem(Clone)/Text \"1\"", output);
        Assert.Contains("+ GameView/Text_MPS \"3.1K\"", output);
        Assert.Contains("+ GameView/Text_MoneyCollection \"821\"", output);
        Assert.Contains("+ GameView/RewardContent/#1/Text \"620\"", output);
        // replies[0] is the reply to the first tap, made while no miner works.
        Assert.DoesNotContain("RewardContent", output.Split("ok\n")[0]);
    }

    [Fact]
    public void Job08_GatheringMovesTheCollectedMoneyIntoTheMoney()
    {
        // Gathering moves the collection of 200 into money (1000 to 1.2K) and empties it. One
        // level-1 miner then fills the collection with 10 in 5.1 s, and a second gather gives
        // 1.21K.
        string output = new Game().Play(Jump + "tap GameView/Btn_Gather;wait 1;drag GameView/GridContent/#0 GameView/WorkListener;wait 5.1;tap GameView/Btn_Gather;wait 1");
        Assert.Contains("+ GameView/GoldContent/Gold(Clone)/Gold9", output);
        Assert.Contains("+ GameView/Text_Money \"1.2K\"\n+ GameView/Text_MoneyCollection \"0\"", output);
        // The gather button is removed during a gather and is back within the following second.
        Assert.Contains("- GameView/Btn_Gather\n", output);
        Assert.Contains("+ GameView/Btn_Gather\n", output);
        Assert.Contains("+ GameView/Text_Money \"1.21K\"", output);
    }

    [Fact]
    public void Job09_ACompletedMissionPaysItsRewardAndSetsTheNext()
    {
        // Jump and one buy leave level-1 tools on #0 and #1, and merging them makes the level-2
        // tool the first mission asks for.
        string output = new Game().Play(Jump + "tap GameView/Btn_Create;wait 1;drag GameView/GridContent/#0 GameView/GridContent/#1;wait 1;"
            + "tap GameView/UI_GetNew/Get/Btn_Back;wait 1;tap GameView/UI_Mission/Finished/Btn_Complete");
        Assert.Contains("+ GameView/UI_Mission/Finished/Btn_Complete", output);
        // The buy left 900, and the reward of 600 brings it to 1.5K.
        Assert.Contains("+ GameView/Text_Money \"1.5K\"", output);
        Assert.Contains("+ GameView/UI_GetReward/Get/Text \"600\"", output);
        Assert.Contains("+ GameView/UI_Mission/Unfinished/Text_Mission \"Get a Lv.3 tool\"", output);

        var game = new Game();
        // Money 1000 with no tools, and mission and top tool both set to level 201, so that
        // mission counts as done at once.
        game.SaveWithTools("1000");
        game.Save(save => { save["MissionLevel"] = 201; save["MaxShovelLevel"] = 201; });
        output = game.Play("tap GameView/UI_Mission/Finished/Btn_Complete");
        Assert.Contains("+ GameView/UI_GetReward/Get/Text \"482.081ap\"", output);
        // After the level-201 mission no new one is set: the panel goes, and a later run of the
        // same save does not show it again.
        Assert.Contains("- GameView/UI_Mission\n", output);
        Assert.DoesNotContain("UI_Mission", game.Play("show GameView"));
    }

    [Fact]
    public void Job10_LevelsAddACellEveryThirdAndAMinerEveryFourth()
    {
        var game = new Game();
        // Four level-1 tools at Lv.2 with 39 exp. In every value shown the bar's maximum is 20
        // times the level (40, 60, 80).
        game.SaveWithTools("1000", 1, 1, 1, 1);
        game.Save(save => { save["Level"] = 2; save["Exp"] = 39; save["MaxShovelLevel"] = 5; });
        // #0 into #1 adds 30 exp: 69 passes 40 and leaves 29 of 60 at Lv.3, which adds a column
        // and cell #4. #2 into #3 adds 30 more, 59. The two level-2 tools merged on #3 add 40: 99
        // − 60 leaves 39 of 80 at Lv.4, which adds a third miner.
        string output = game.Play("show GameView/GridContent;drag GameView/GridContent/#0 GameView/GridContent/#1;wait 1.5;"
            + "tap GameView/UI_GetStuff/Get/Btn_Back;wait 1;drag GameView/GridContent/#2 GameView/GridContent/#3;wait 1;drag GameView/GridContent/#1 GameView/GridContent/#3;wait 1");
        // This first show comes before any merge and finds two columns for the four cells.
        Assert.Contains("GameView/GridContent columns 2", output);
        Assert.Contains("+ GameView/Text_Level \"Lv.3\"\n+ GameView/Slider_Level 29/60\n+ GameView/GridContent columns 3", output);
        Assert.Contains("+ GameView/UI_GetStuff/Get/Text \"New cell!\"", output);
        Assert.Contains("+ GameView/GridContent/#4/Bottom", output);
        Assert.Contains("+ GameView/Text_Level \"Lv.4\"\n+ GameView/Slider_Level 39/80", output);
        Assert.Contains("+ AnimationController/Count \"0/3\"", output);
        Assert.Contains("+ GameView/UI_GetStuff/Get/Text \"A new miner joins!\"", output);
    }

    [Fact]
    public void Job13_TheStoreSellsUnlockedLevelsAtTheirRisingPrice()
    {
        var game = new Game();
        game.SaveWithTools("10000");
        game.Save(save => { save["MaxShovelLevel"] = 6; save["StoreTeach"] = false; });
        // Store entry #n sells tool level n + 2, so #0 is level 2 at 200, #196 is level 198, and
        // there is no #197. Buying #0 takes 10000 to 9800, raises its price to 400 and puts the
        // tool on #1, the first free cell.
        string output = game.Play("tap GameView/Btn_Store;wait 1;show GameView/UI_Store;tap GameView/UI_Store/Panel/StoreContent/#0/Btn_Buy;"
            + "tap GameView/UI_Store/Panel/StoreContent/#3/Btn_Lock;wait 1;tap GameView/UI_Store/Btn_Back;wait 1");
        Assert.Contains("GameView/UI_Store/Panel/StoreContent/#0/Btn_Buy/Text \"200\"", output);
        Assert.Contains("GameView/UI_Store/Panel/StoreContent/#1/Name \"Shovel 3\"", output);
        Assert.Contains("GameView/UI_Store/Panel/StoreContent/#2/Name \"?????\"", output);
        // Entry #5 (level 7) has its icon tinted black.
        Assert.Contains("GameView/UI_Store/Panel/StoreContent/#5/Icon [Sprite/Shovels/7] RGBA(0, 0, 0, 1)", output);
        Assert.Contains("GameView/UI_Store/Panel/StoreContent/#196/Icon [Sprite/Shovels/198]", output);
        Assert.DoesNotContain("StoreContent/#197", output);
        Assert.Contains("+ GameView/Text_Money \"9.8K\"", output);
        Assert.Contains("+ GameView/UI_Store/Panel/StoreContent/#0/Btn_Buy/Text \"400\"", output);
        Assert.Contains("+ GameView/GridContent/#1/Icon [Sprite/Shovels/2]", output);
        // Tapping the lock of entry #3 (level 5) only raises a tip.
        Assert.Contains("+ GameView/UI_Tips/Text \"Unlocks at Lv.8\"", output);
        Assert.Contains("- GameView/UI_Store\n", output);
    }

    [Fact]
    public void Job14_PauseMuteAndShakeButtons()
    {
        var game = new Game();
        // The create tap is the sixth command, so its reply is replies[5]; mute was tapped two
        // commands before it.
        string output = game.Play(Jump + "tap GameView/Btn_Pause;wait 1;tap GameView/UI_Pause/Panel/Btn_Mute;wait 1;tap GameView/Btn_Create;"
            + "tap GameView/UI_Pause/Panel/Btn_Shake;wait 1;drag GameView/GridContent/#0 GameView/GridContent/#1;wait 1;tap GameView/UI_GetNew/Get/Btn_Back;wait 1;"
            + "tap GameView/UI_Pause/Btn_Back;wait 1");
        Assert.Contains("+ GameView/UI_Pause/Panel/Btn_Mute/Image [Sprite/Sound/Off]", output);
        Assert.Contains("+ GameView/UI_Pause/Panel/Btn_Shake/Image [Sprite/Shake/On]", output);
        string[] replies = output.Split("ok\n");
        Assert.Contains("+ GameView/Text_Money \"900\"", replies[5]);
        // While muted, the buy plays no sound, so no pooled audio object appears (compare Job20).
        Assert.DoesNotContain("+ AudioController/content", replies[5]);
        // With shake on, the merge's vibration call shows up in the log gathered in Errors.
        Assert.Contains("Log: Handheld.Vibrate", game.Errors);
        Assert.Contains("- GameView/UI_Pause\n", output);
    }

    [Fact]
    public void Job15_TheLanguageChoiceSticksAndNamesTheTools()
    {
        var game = new Game();
        // A first start shows the language panel. The non-Chinese button removes it and gives
        // English names, such as Shovel 2 for the merge.
        string output = game.Play("show GameView/FiestLanguage;tap GameView/FiestLanguage/Btn_NoChinese;tap TeachContent/Btn_Jump;tap GameView/Btn_Create;wait 1;"
            + "drag GameView/GridContent/#0 GameView/GridContent/#1;wait 1");
        Assert.Contains("GameView/FiestLanguage/Btn_NoChinese\n", output);
        Assert.Contains("- GameView/FiestLanguage\n", output);
        Assert.Contains("+ GameView/UI_GetNew/Get/Name \"Shovel 2\"", output);
        // A second run of the same save, given the zh_CN.UTF-8 locale, does not show the language
        // panel again, and the pause panel's language button switches labels to Chinese. Two buys
        // fill #0 and #2. Merging them adds 30 exp, reaching Lv.3 and its new-cell panel, and
        // merging with the level-2 tool kept on #1 makes level 3.
        output = game.Play("show GameView;tap GameView/Btn_Pause;tap GameView/UI_Pause/Panel/Btn_Language;tap GameView/Btn_Create;tap GameView/Btn_Create;wait 1;"
            + "drag GameView/GridContent/#0 GameView/GridContent/#2;wait 1.5;tap GameView/UI_GetStuff/Get/Btn_Back;wait 1;drag GameView/GridContent/#2 GameView/GridContent/#1;wait 1", "zh_CN.UTF-8");
        Assert.DoesNotContain("FiestLanguage", output);
        Assert.Contains("GameView/Sec \"每秒\"", output);
        Assert.Contains("+ GameView/Btn_Create/CreatText \"创建\"", output);
        Assert.Contains("+ GameView/UI_GetNew/Get/Name \"铲子3\"", output);
    }

    [Fact]
    public void Job17_OfflineEarningsArePaidAtStartAndDoubledByTheAd()
    {
        var game = new Game();
        game.SaveWithTools("1000");
        // MoneyPerSec is stored as a serialized Number object, and LeftTime as local time three
        // hours back.
        game.Save(save =>
        {
            save["MoneyPerSec"] = JObject.FromObject(new Number("10"));
            save["LeftTime"] = DateTime.Now.AddHours(-3);
        });
        // The start pays 36K for three hours at 10 a second, and 1000 + 36000 shows as 37K. The ad
        // adds another 36K for 73K. Pausing and resuming must not bring the panel back.
        string output = game.Play("show GameView;tap GameView/UI_GetMoney/Get/Btn_Ad_Double;wait 1;pause;resume");
        Assert.Contains("GameView/Text_Money \"37K\"", output);
        Assert.Contains("GameView/UI_GetMoney/Get/Text \"36K\"", output);
        Assert.Contains("+ GameView/Text_Money \"73K\"", output);
        Assert.Contains("- GameView/UI_GetMoney\n", output);
        Assert.DoesNotContain("+ GameView/UI_GetMoney\n", output);
    }

    [Fact]
    public void Job18_TheGameComesBackAsItWasLeft()
    {
        var game = new Game();
        // Jump, two buys (1000 to 700), a miner on #1 and mute, then pause. The next run is
        // checked against this.
        game.Play(Jump + "tap GameView/Btn_Create;tap GameView/Btn_Create;wait 1;drag GameView/GridContent/#1 GameView/WorkListener;"
            + "tap GameView/Btn_Pause;tap GameView/UI_Pause/Panel/Btn_Mute;pause");
        // The next Play shows the saved state: money, the working cell and its miner, income,
        // English labels and no tutorial.
        string screen = game.Play("show");
        Assert.Contains("GameView/Text_Money \"700\"", screen);
        Assert.Contains("GameView/GridContent/#1 [Sprite/Grid/Working]", screen);
        Assert.Contains("GameView/GridContent/#2/Icon [Sprite/Shovels/1]", screen);
        Assert.Contains("AnimationController/UncleContent/Slot0/Uncle/lv \"Lv.1\"", screen);
        Assert.Contains("AnimationController/Count \"1/2\"", screen);
        Assert.Contains("GameView/Text_MPS \"2\"", screen);
        Assert.Contains("GameView/Btn_Create/CreatText \"Create\"", screen);
        Assert.DoesNotContain("TeachContent/Teach", screen);
        // Mute survived too, since the buy plays no sound. quit keeps this buy, which costs 300 at
        // this point, so the next run shows 700 − 300 = 400.
        Assert.DoesNotContain("AudioController/content", game.Play("tap GameView/Btn_Create;quit"));
        Assert.Contains("GameView/Text_Money \"400\"", game.Play("show GameView/Text_Money"));
    }

    [Fact]
    public void Job20_EachSoundTakesAPooledObjectForItsLength()
    {
        // Each buy takes two pooled audio objects, #0 and #1, and both are released within the
        // following second. The second buy reuses them, so #2 never appears and #1 is added
        // exactly twice.
        string output = new Game().Play(Jump + "tap GameView/Btn_Create;wait 1;tap GameView/Btn_Create;wait 1");
        Assert.Contains("+ AudioController/content/#0\n+ AudioController/content/#1\n", output);
        Assert.Contains("- AudioController/content/#0\n- AudioController/content/#1\n", output);
        Assert.DoesNotContain("AudioController/content/#2", output);
        Assert.Equal(2, output.Split("+ AudioController/content/#1\n").Length - 1);
    }
}

public class TutorialTests
{
    [Fact]
    public void Job02_TheTutorialStepsThenItsStoreAndAdHints()
    {
        // Nine Next taps walk Teach1 to Teach9, then a buy and a merge reach level 2. In replies
        // 15 to 19, the first store tap shows the store hint and the speed-up button appears 19 s
        // later. The second store tap swaps in the speed-up hint, tapping Speed Up closes it, and
        // the third store tap opens the store.
        string[] replies = new Game().Play("tap TeachContent/Teach1/Next;tap TeachContent/Teach2/Next;tap TeachContent/Teach3/Next;tap TeachContent/Teach4/Next;"
            + "tap TeachContent/Teach5/Next;tap TeachContent/Teach6/Next;tap TeachContent/Teach7/Next;tap TeachContent/Teach8/Next;tap TeachContent/Teach9/Next;"
            + "tap GameView/Btn_Create;wait 1;drag GameView/GridContent/#0 GameView/GridContent/#1;wait 1;tap GameView/UI_GetNew/Get/Btn_Back;wait 1;"
            + "tap GameView/Btn_Store;wait 19;tap GameView/Btn_Store;tap GameView/Btn_Ad_SpeedUp;tap GameView/Btn_Store").Split("ok\n");
        // Reply step − 1 belongs to the tap on Teach(step)/Next.
        for (int step = 1; step <= 8; step++)
        {
            Assert.Contains("+ TeachContent/Teach" + (step + 1) + "\n", replies[step - 1]);
            Assert.Contains("- TeachContent/Teach" + step + "\n", replies[step - 1]);
        }
        Assert.Contains("- TeachContent/Teach9\n", replies[8]);
        // The ninth tap ends the steps without opening a tenth.
        Assert.DoesNotContain("+ TeachContent", replies[8]);
        Assert.Contains("+ TeachContent/Teach10/Step10 \"The store is open! Tap Store to buy lower-level tools\"", replies[15]);
        Assert.Contains("+ GameView/Btn_Ad_SpeedUp\n", replies[16]);
        // The speed-up hint waits for the next tap, not for the button to appear.
        Assert.DoesNotContain("Teach11", replies[16]);
        Assert.Contains("+ TeachContent/Teach11/Step11 \"Tap Speed Up and watch an ad to double your income for 20 seconds\"", replies[17]);
        Assert.Contains("- TeachContent/Teach10\n", replies[17]);
        Assert.Contains("- TeachContent/Teach11\n", replies[18]);
        Assert.Contains("+ GameView/UI_Store\n", replies[19]);
    }
}

public class SpeedUpTests
{
    [Fact]
    public void Job16_TheSpeedUpAdDoublesTheIncomeForTwentySeconds()
    {
        // One level-1 miner earns 2 a second, and after 21 s the speed-up button is there. The ad
        // doubles income to 4 for 20 s, shows a 00:20 timer and runs the miner's animation at
        // speed 3. 3 s later the timer reads 00:1x. 22 s after the ad, income is back to 2 and the
        // timer is gone.
        string output = new Game().Play("tap TeachContent/Btn_Jump;drag GameView/GridContent/#0 GameView/WorkListener;wait 21;tap GameView/Btn_Ad_SpeedUp;wait 3;wait 19");
        Assert.Contains("+ GameView/Text_MPS \"4\"\n+ GameView/TimerPanel\n+ GameView/TimerPanel/Speed \"Speed\"\n+ GameView/TimerPanel/Timer \"00:20\"", output);
        Assert.Contains("+ AnimationController/UncleContent/Slot0/Uncle speed 3", output);
        Assert.Contains("+ GameView/TimerPanel/Timer \"00:1", output);
        Assert.Contains("+ GameView/Text_MPS \"2\"", output);
        Assert.Contains("- GameView/TimerPanel\n", output);
        // The miner's line returns without its speed suffix.
        Assert.Contains("+ AnimationController/UncleContent/Slot0/Uncle\n", output);
    }

    [Fact]
    public void Job16_WithoutANetworkTheAdIsNotShown()
    {
        var game = new Game();
        // With network off, the ad tap only raises a tip and starts no timer.
        string output = game.Play("tap TeachContent/Btn_Jump;wait 21;tap GameView/Btn_Ad_SpeedUp", network: false);
        Assert.Contains("+ GameView/UI_Tips/Text \"No network connection\"", output);
        Assert.DoesNotContain("TimerPanel", output);
    }
}

public class FreeShovelTests
{
    /// <summary>
    /// 121 s puts the ad badge on the create button. The first tap then gives the tool, and the
    /// wait lets it land.
    /// </summary>
    public const string BadgeThenTap = "wait 121;tap GameView/Btn_Create;tap GameView/Btn_Create;wait 1";

    /// <summary>
    /// Money 50, below the 100 of a first buy, with one level-1 tool on #0, so no paid buy can
    /// happen.
    /// </summary>
    public static Game ShortOfMoney()
    {
        var game = new Game();
        game.SaveWithTools("50", 1);
        return game;
    }

    [Fact]
    public void Job03_PastTheFreeIntervalTheAdBadgeGivesAFreeTool()
    {
        var game = ShortOfMoney();
        string output = game.Play(BadgeThenTap);
        Assert.Contains("+ GameView/Btn_Create/Ad\n", output);
        // The gift of job 11 has landed on #1 by then, so #2 is the first free cell.
        Assert.Contains("+ GameView/GridContent/#2/Icon [Sprite/Shovels/1]", output);
        Assert.Contains("- GameView/Btn_Create/Ad\n", output);
        // Money never changes, so the tool cost nothing.
        Assert.DoesNotContain("Text_Money", output);
        // The save's first BuyTimes entry reads 1 afterwards, so the free tool is counted there.
        Assert.Equal(1, (int)JObject.Parse(File.ReadAllText(game.SaveFile))["BuyTimes"][0]);
    }
}

public class FreeShovelOfflineTests
{
    [Fact]
    public void Job03_WithoutANetworkTheAdBadgeGivesNothing()
    {
        // The same save and script, with network off.
        string output = FreeShovelTests.ShortOfMoney().Play(FreeShovelTests.BadgeThenTap, network: false);
        Assert.Contains("+ GameView/UI_Tips/Text \"No network connection\"", output);
        // No tool appears at all, and the gift box that lands is never tapped, so it adds no icon
        // either.
        Assert.DoesNotContain("/Icon", output);
    }
}

public class GiftTests
{
    [Fact]
    public void Job11_AGiftLandsOnAFreeCellAndGivesALowLevelTool()
    {
        // After 95 s a gift box sits on #1, the first free cell beside the single starting tool;
        // tapping it leaves a level-1 tool.
        string output = new Game().Play("tap TeachContent/Btn_Jump;wait 95;tap GameView/GridContent/#1/GiftBox(Clone);wait 1");
        Assert.Contains("+ GameView/GridContent/#1/GiftBox(Clone)\n", output);
        Assert.Contains("+ GameView/GridContent/#1/Icon [Sprite/Shovels/1]", output);
        Assert.Contains("- GameView/GridContent/#1/GiftBox(Clone)\n", output);
    }
}

public class AngelTests
{
    [Fact]
    public void Job12_TheAngelPaysItsRewardAndTheAdFourTimesMore()
    {
        // After 65 s an angel shows. Both Angel1 and Angel2 are tapped, and the first check
        // accepts any Angel name. The reward of 300 takes 1000 to 1.3K, and the ad adds four times
        // 300 more, 1200, for 2.5K.
        string output = new Game().Play("tap TeachContent/Btn_Jump;wait 65;tap AnimationController/AngelContent/Angel1;tap AnimationController/AngelContent/Angel2;"
            + "wait 1;tap GameView/UI_GetReward/Get/Btn_Ad_Quintuple;wait 1");
        Assert.Contains("+ AnimationController/AngelContent/Angel", output);
        Assert.Contains("+ GameView/Text_Money \"1.3K\"", output);
        Assert.Contains("+ GameView/UI_GetReward/Get/Text \"300\"", output);
        Assert.Contains("+ GameView/Text_Money \"2.5K\"", output);
        Assert.Contains("- GameView/UI_GetReward\n", output);
    }
}

public class SceneryTests
{
    [Fact]
    public void Job19_TheMineChangesItsSpritesAndMovesOn()
    {
        // Replies 2 and 3 belong to wait 7 and wait 4.2. After 7 s of mining, the first mine's ore
        // sprite has changed. By 11.2 s an ore of some mine clone, of any digit, is added anew.
        string[] replies = new Game().Play("tap TeachContent/Btn_Jump;drag GameView/GridContent/#0 GameView/WorkListener;wait 7;wait 4.2").Split("ok\n");
        Assert.Contains("+ AnimationController/BgContent/Mine0(Clone)/Ore0 [Sprite/Mine/Gold2]", replies[2]);
        Assert.Matches(@"\+ AnimationController/BgContent/Mine\d\(Clone\)/Ore0\n", replies[3]);
    }
}
