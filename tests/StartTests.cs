/*
 * Drives the game's start screen through scripted commands and checks the resulting scene,
 * on-screen text and manager state. Each test first seeds save or setting data on MgtCore, then
 * advances the engine with Run command strings such as "wait", "click" and "key". It reads results
 * back from Engine.SceneName, the text dump returned by Show, and components located with Find.
 */
using System.IO;
using System.Linq;

using Love.Pop;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SplashHoldsTwoSecondsThenStartShowsTheBestScoreAndPlaysMusic()
    {
        // Seeded before any frame runs, so the start view has 1234 to display once it loads.
        MgtCore.BestScore = 1234;
        Player = new Player(Output);
        // At 1.9 seconds the splash is still up; one more second (2.9 total) passes the two-second
        // hold.
        Run("wait 1.9");
        Assert.Equal("Splash", Engine.SceneName);

        Run("wait 1");
        Assert.Equal("Start", Engine.SceneName);
        Assert.Equal(800, Find<UIRoot>().manualHeight);
        string screen = Show();
        Assert.Contains("StartView/number_hight_score: 1234", screen);
        Assert.Contains("StartView/button_start", screen);
        Assert.DoesNotContain("StartView/button_resume", screen);
        Assert.Equal(0f, Find<StartView>().button_start.transform.localPosition.x);
        Assert.True(MgtMusic.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.NotNull(MgtSound.Instance);
        Assert.NotNull(MgtAndroidSDK.Instance);
        Assert.NotNull(MgtAd.Instance);
        Assert.Contains(Engine.Roots, (each) => each.name == "MgtMusic");

        // No resume button exists, so the click only reports that nothing matched and the scene
        // stays on Start.
        Run("click button_resume");
        Assert.Contains("nothing to click at button_resume", Output.ToString());
        Assert.Equal("Start", Engine.SceneName);
    }

    [Fact]
    public void NewGameClearsTheSaveAndStartsLevelOneWithAFullBoard()
    {
        SkipTutorials();
        // A level 4 save with 900 points is shown on the start screen; starting anew must delete
        // 0.data and begin at level 1 with score 0.
        MgtCore.Pref = new MgtCorePref { Level = 4, Score = 900 };
        Start();
        Assert.Contains("( 900分 )", Show());

        Run("click button_start", "wait 3");

        Assert.Equal("Main", Engine.SceneName);
        Assert.False(File.Exists(Path.Combine(DataPath, "0.data")));
        string screen = Show();
        Assert.Contains("goInfoContain/level: 关卡：1", screen);
        Assert.Contains("goInfoContain/target: 目标：" + DPopManager.GetTargetScore(1), screen);
        Assert.Contains("goInfoContain/score: 分数：0", screen);
        // Every board cell holds an item, and the drawn board must match the model.
        Assert.Equal(81, Main.goPopItemContain.transform.childCount);
        Assert.Equal(Model(), Board());
    }

    [Fact]
    public void SoundToggleFlipsSoundAndMusicAndIsSaved()
    {
        Start();
        Assert.Contains("StartView/button_sound: on", Show());
        Run("click button_sound");
        Assert.False(MgtSound.Instance.Sound);
        Assert.False(MgtMusic.Instance.Music);
        Assert.False(MgtMusic.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.Contains("StartView/button_sound: off", Show());

        // The cache is dropped before reading MgtCore.Setting, so the check covers what was saved
        // rather than memory.
        ForgetCache();
        Assert.False(MgtCore.Setting.Sound);

        SkipTutorials();
        // The main view's sound button flips the setting back on, restarting music.
        Run("click button_start", "wait 3", "click MainView/button_sound");
        Assert.True(MgtSound.Instance.Sound);
        Assert.True(MgtMusic.Instance.GetComponent<AudioSource>().isPlaying);
        ForgetCache();
        Assert.True(MgtCore.Setting.Sound);
    }

    [Fact]
    public void EscapeClosesTheOpenPanelWithTheClickThenQuits()
    {
        Start();
        Run("click button_help", "wait 1");
        Assert.True(Shown(Find<StartView>().goHelpContain));
        // Clearing the played list means Played(0) can only see the click sound caused by escape.
        NGUITools.Played.Clear();

        Run("key escape");
        Assert.False(Shown(Find<StartView>().goHelpContain));
        Assert.True(Played(0));
        Assert.False(Engine.HasQuit);

        // With no panel open, escape quits instead.
        Run("key escape");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void HelpListsLevelsOneToFortyEightWithTargetsAndBonuses()
    {
        Start();
        Run("click button_help", "wait 1");

        // Children without a GoHelpBonusItem become null and are dropped, so row index level - 1
        // maps levels 1 to 48.
        var rows = Find<StartView>().goHelpContain.goHelpBonusContain.transform.Cast<Transform>()
            .Select((each) => each.GetComponent<GoHelpBonusItem>()).Where((each) => each != null).ToList();
        Assert.Equal(48, rows.Count);
        for (int level = 1; level <= 48; level++)
        {
            Assert.Equal(level.ToString(), rows[level - 1].level.text);
            Assert.Equal(DPopManager.GetTargetScore(level).ToString(), rows[level - 1].target.text);
            Assert.Equal(DPopManager.GetBonusItem(level).Percent + "%", rows[level - 1].rate.text);
        }
        Assert.Contains("goHelpContain/goHelpBonusContain/goHelpBonusItemPrefab(Clone)/level: 48", Show());

        // Selecting the second tab turns the first off.
        Run("click goHelpContain/button_toggles1");
        string tabs = Show();
        Assert.Contains("goHelpContain/button_toggles0: off", tabs);
        Assert.Contains("goHelpContain/button_toggles1: on", tabs);
    }
}
