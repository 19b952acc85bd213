/*
 * Ends levels by resuming a saved board of one heart and tapping it. The lone heart can't be
 * cleared, so the level ends at once. Level 1 at score 0 passes with a bonus. Level 5 at score 100
 * fails, which leads to the revival offer. The revival is paid with diamonds or through the
 * billing bridge's PayData; otherwise the best-score or level-over panel follows.
 */
using System.IO;

using UnityEngine;
using Xunit;

public class LevelEndTests : GameTest
{
    public LevelEndTests()
    {
        SkipTutorials();
    }

    [Fact]
    public void PassedLevelShowsTheBonusThenLevelUpAndTheNextLevelKeepsTheScore()
    {
        Resume(1, 0, 0f, "001");
        // With one heart left the bonus is 2000 − 20 × 1² = 1980, the same formula that RulesTests
        // checks with nine hearts.
        Run("tap 0 0", "wait 2.2");
        string screen = Show();
        Assert.Contains("goBonusContain/remain: 剩余1个心心未消除", screen);
        Assert.Contains("goBonusContain/bonus: 奖励 [ff5e79]1980[-] 分", screen);

        Run("wait 1.8");
        Assert.True(Shown(Main.goLevelUpContain));
        screen = Show();
        Assert.Contains("goLevelUpContain/texture_Bg: image", screen);
        Assert.DoesNotContain("goLevelUpContain/texture_Ad", screen);
        Assert.True(Played(1));

        Run("wait 3");
        Assert.Equal(2, Main.Manager.Level);
        Assert.Equal(2, MgtCore.Level);
        // 2000 carries into level 2 as the score.
        Assert.Equal(2000, Main.Manager.Score);
        Assert.Equal(81, Main.goPopItemContain.transform.childCount);
        Assert.Contains("goInfoContain/score: 分数：2000", Show());
    }

    [Fact]
    public void RevivalYesSpendsFiveDiamondsAndReplaysFromTheLevelsStartingScore()
    {
        Resume(5, 100, 0f, "001");
        Run("tap 0 0", "wait 4");
        Assert.True(Shown(Main.goUseRevival));

        Run("click goUseRevival/button_yes", "wait 2");
        Assert.False(Shown(Main.goUseRevival));
        // Diamonds start at 10 in fresh data, so a revival at five diamonds leaves 5.
        Assert.Equal(5, MgtCore.Diamond);
        Assert.Equal(5, Main.Manager.Level);
        // The score goes back to 100, the value the level was resumed with.
        Assert.Equal(100, Main.Manager.Score);
        Assert.Equal(81, Main.goPopItemContain.transform.childCount);
    }

    [Fact]
    public void RevivalNoShowsTheNewBestScoreAndSavesIt()
    {
        Resume(5, 100, 0f, "001");
        Run("tap 0 0", "wait 4", "click goUseRevival/button_no", "wait 0.5");

        Assert.True(Shown(Main.goLevelHightContain));
        // 2100 is 2000 above the resumed 100, the same gain seen at the end of level 1.
        Assert.Contains("goLevelHightContain/score: 本局得分：2100", Show());
        Assert.Equal(10, MgtCore.Diamond);
        // The best score is written to 1.data, and after ForgetCache it is read back from that
        // file.
        Assert.True(File.Exists(Path.Combine(DataPath, "1.data")));
        ForgetCache();
        Assert.Equal(2100, MgtCore.BestScore);
    }

    [Fact]
    public void WithFewDiamondsUnpaidBillingEndsAtTheLevelOverPanel()
    {
        // Four is below the five diamonds a revival costs. PayData is empty from the GameTest
        // constructor, so the payment fails.
        MgtCore.Diamond = 4;
        MgtCore.BestScore = 5000;
        Resume(5, 100, 0f, "001");
        Run("tap 0 0", "wait 4");

        Assert.False(Shown(Main.goUseRevival));
        Assert.True(Shown(Main.goLevelOverContain));
        Assert.True(Played(2));
        Assert.Equal(4, MgtCore.Diamond);
        // 5000 stays above 2100, so there is no new best.
        Assert.Equal(5000, MgtCore.BestScore);
    }

    [Fact]
    public void WithFewDiamondsPaidBillingRevives()
    {
        MgtCore.Diamond = 0;
        AndroidJavaObject.PayData = "paid";
        Resume(5, 100, 0f, "001");
        Run("tap 0 0", "wait 5");

        Assert.False(Shown(Main.goLevelOverContain));
        Assert.False(Shown(Main.goLevelHightContain));
        // A revival paid through billing spends no diamonds and replays from the resumed score of
        // 100.
        Assert.Equal(0, MgtCore.Diamond);
        Assert.Equal(100, Main.Manager.Score);
        Assert.Equal(81, Main.goPopItemContain.transform.childCount);
    }
}
