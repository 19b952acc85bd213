/*
 * Plays levels through the player's commands and compares what is shown with DPopManager's model.
 * The tests cover the level intro and tips, tapping groups, the idle hint, the lipstick (magic)
 * and kiss (refresh) items, and the tutorials for levels 1 to 3. NewGame is the shared setup for a
 * fresh level 1 with tutorials skipped. Tests that need a known board resume a saved one instead.
 */
using System.Collections.Generic;
using System.Linq;

using Love.Pop;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    private void NewGame()
    {
        SkipTutorials();
        Start();
        Run("click button_start", "wait 3");
    }

    [Fact]
    public void LevelStartShowsATipAndTheIntroThenTheBoard()
    {
        SkipTutorials();
        Start();
        // At 0.7 s the tip and the level intro are up and the info bar is not yet; 1.5 s later the
        // board has replaced them.
        Run("click button_start", "wait 0.7");

        string screen = Show();
        Assert.Contains("goTipContain/tip: 每次消除得越多获得分数越多", screen);
        Assert.Contains("goLevelContain/level: 关卡 1", screen);
        Assert.Contains("goLevelContain/target: 要求得分：[ff5e79]1000[-]", screen);
        // The percent is read from DPopManager's level-1 bonus item, so the text check follows
        // that item.
        Assert.Contains("goLevelContain/bonus: 过关奖励：" + DPopManager.GetBonusItem(1).Percent + "%概率得", screen);
        Assert.Contains("goLevelContain/diamond: image", screen);
        Assert.DoesNotContain("goLevelContain/magic", screen);
        Assert.DoesNotContain("goInfoContain", screen);

        Run("wait 1.5");
        screen = Show();
        Assert.DoesNotContain("goLevelContain", screen);
        Assert.Contains("goInfoContain/level: 关卡：1", screen);
        Assert.Equal(81, Main.goPopItemContain.transform.childCount);
        // Each read of GameTips moves the rotation on. The level start used the first tip, so
        // after a cache drop the next read gives the second tip.
        ForgetCache();
        Assert.Equal("未消除的心心少于10个都有奖励", MgtCore.GameTips);
    }

    [Fact]
    public void TapClearsAGroupScoresFallsAndFillsTheSkillButNotALoneHeart()
    {
        // Rows are top first, so "1212" is y 0. A score of 990 and a skill of 0.96 let one small
        // clear pass the 1000 target and fill the skill.
        Resume(1, 990, 0.96f,
            "4431",
            "4400",
            "1212");
        string board = Board();
        Assert.DoesNotContain("goPass", Show());

        // (0,0) holds colour 1 with a 4 above and a 2 beside it, so this tap changes nothing.
        Run("tap 0 0");
        Assert.Equal(board, Board());
        Assert.Equal(990, Main.Manager.Score);

        // (2,1) is one of the two 0s in row y 1. Two hearts score 5 × 2² = 20, so 990 becomes
        // 1010.
        Run("tap 2 1");
        Assert.Equal(2, Main.goPopHUDContain.transform.childCount);
        Assert.Equal("10", Main.goPopHUDContain.transform.GetChild(0).GetComponent<GoPopHUD>().LabelText);
        Assert.Equal(1, Main.goPopEffectContain.transform.childCount);

        Run("wait 1.2");
        string screen = Show();
        Assert.Contains("goInfoContain/score: 分数：1010", screen);
        Assert.Contains("MainView/goPass: image", screen);
        // Twelve hearts less the two cleared leave 10.
        Assert.Equal(10, Main.goPopItemContain.transform.childCount);
        Assert.Equal(Model(), Board());
        Assert.Equal(1f, Main.goPass.alpha);
        // The skill went past full and was spent: a special item is listed and the label is back
        // at 0%.
        Assert.NotEmpty(Main.Manager.SpecialItemList);
        Assert.Equal("0%", Main.goSkillText.text);
        Assert.True(Played(3) && Played(4) && Played(5));
        Run("wait 0.5");
        // The HUD labels are gone half a second later.
        Assert.Equal(0, Main.goPopHUDContain.transform.childCount);
    }

    [Fact]
    public void AfterFiveIdleSecondsAGroupFlashesUntilTheNextTap()
    {
        NewGame();
        Assert.DoesNotContain("flashing:", Show());
        Run("wait 4.5");

        List<DPopItem> group = Main.Manager.GetCanClear();
        // The "flashing: " line lists "x y" pairs. Its 10-character prefix is cut off, and both
        // sides are sorted so they compare as sets.
        string line = Show().Split('\n').Single((each) => each.StartsWith("flashing: ")).Trim();
        Assert.Equal(group.Select((each) => each.X + " " + each.Y).OrderBy((each) => each), line.Substring(10).Split(", ").OrderBy((each) => each));
        var hearts = Main.goPopItemContain.transform.Cast<Transform>().Select((each) => each.GetComponent<GoPopItem>()).ToList();
        var flashing = hearts.Where((each) => group.Contains(each.Item)).ToList();
        // Flashing hearts are mid-pulse, scaled below 1.
        Assert.All(flashing, (each) => Assert.True(each.sprite.transform.localScale.x < 1f));

        Tap(group[0]);
        Run("wait 0.5");
        Assert.DoesNotContain("flashing:", Show());
        // The tap stops the hint, and every heart that was flashing is back to full scale.
        Assert.All(flashing, (each) => Assert.Equal(Vector3.one, each.sprite.transform.localScale));
    }

    [Fact]
    public void LipstickRecoloursTheTappedHeartThenAsksForTheShop()
    {
        MgtCore.Magic = 1;
        NewGame();
        // Picks a colour other than the one at (0,0) by stepping one along the five colours; for
        // example, 4 wraps to 0.
        int color = (Main.Manager.ItemList.Single((each) => each.X == 0 && each.Y == 0).Color + 1) % 5;

        Run("click goDaoJuContain/magic");
        Assert.True(Shown(Main.goUseMagic));
        // The toggle picks the colour, then the tap on (0,0) applies it.
        Run("click goUseMagic/button_toggles" + color, "tap 0 0", "wait 0.5");

        Assert.Equal(color, Main.Manager.ItemList.Single((each) => each.X == 0 && each.Y == 0).Color);
        Assert.Equal(Model(), Board());
        Assert.Equal(0, MgtCore.Magic);
        Assert.False(Shown(Main.goUseMagic));
        Assert.Contains("goDaoJuContain/goNumberContain_Magic/goNumberPrefab(Clone): 0", Show());

        // With no lipstick left the button shows the shortage message and opens the shop on toggle
        // 1.
        Run("click goDaoJuContain/magic");
        Assert.Contains("GoMsg/text: 口红数量不足", Show());
        Assert.True(Shown(Main.goShopContain));
        Assert.Contains("goShopContain/button_toggles1: on", Show());
    }

    [Fact]
    public void KissRecoloursEveryHeartThenAsksForTheShop()
    {
        MgtCore.Refresh = 1;
        NewGame();

        Run("click goDaoJuContain/refresh", "click goUseRefresh/button_confirm", "wait 0.5");

        Assert.Equal(0, MgtCore.Refresh);
        // Recolouring keeps all 81 hearts.
        Assert.Equal(81, Main.Manager.ItemList.Count);
        Assert.Equal(Model(), Board());
        Assert.False(Shown(Main.goUseRefresh));

        Run("click goDaoJuContain/refresh");
        Assert.Contains("GoMsg/text: 香吻数量不足", Show());
        Assert.Contains("goShopContain/button_toggles2: on", Show());
    }

    [Fact]
    public void FirstLevelTutorialShowsItsBoardAndGroupAndIsSaved()
    {
        // Tutorials are not skipped here, so level 1 loads the fixed board in TUTORIAL_1_DATA. The
        // model is sorted by row, then column, before its colours are compared in order.
        Start();
        Run("click button_start", "wait 3");

        var tutorial = GSCore.String2Object<List<DPopItem>>(MgtCore.TUTORIAL_1_DATA);
        Assert.Equal(string.Join(",", tutorial.Select((each) => each.Color)),
            string.Join(",", Main.Manager.ItemList.OrderBy((each) => each.Y).ThenBy((each) => each.X).Select((each) => each.Color)));
        Assert.True(Shown(Main.goTutorial1));

        // The tap goes to goTutorial1 and still clears the group at (6,0). 81 − 74 = 7 hearts go,
        // and 5 × 7² = 245.
        Run("tap 6 0 goTutorial1", "wait 1");
        Assert.False(Shown(Main.goTutorial1));
        Assert.Equal(74, Main.Manager.ItemList.Count);
        Assert.Equal(245, Main.Manager.Score);
        Assert.Equal(Model(), Board());
        ForgetCache();
        // Step1 survives a cache drop, so it was written to disk.
        Assert.True(MgtCore.Tutorial.Step1);
    }

    [Fact]
    public void LipstickAndKissTutorialsOpenAtLevelsTwoAndThree()
    {
        // Only Step1 is set, so the tutorials for levels 2 and 3 still show.
        MgtCore.Tutorial = new MgtCoreTutorial { Step1 = true };
        Resume(1, 0, 0f, "001");
        // Seven seconds covers the bonus, the level-up and the next level's intro.
        Run("tap 0 0", "wait 7");
        Assert.Equal(2, Main.Manager.Level);
        Assert.True(Shown(Main.goTutorial2));
        Run("wait 1", "click goTutorial2/magic");
        Assert.True(Shown(Main.goUseMagic));

        // Resuming again replaces the game with a level-2 save.
        Resume(2, 2490, 0f, "001");
        Run("tap 0 0", "wait 7");
        Assert.Equal(3, Main.Manager.Level);
        Assert.True(Shown(Main.goTutorial3));
        Run("wait 1", "click goTutorial3/refresh");
        Assert.True(Shown(Main.goUseRefresh));
        ForgetCache();
        Assert.True(MgtCore.Tutorial.Step2 && MgtCore.Tutorial.Step3);
    }
}
