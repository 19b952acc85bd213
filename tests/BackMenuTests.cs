/*
 * Checks the in-game back menu from a started first level. Escape toggles the menu, restart and
 * home change scene, and exit saves the game so that a fresh start can resume it once. The
 * constructor runs before each test, so every test begins on the Main scene with tutorials
 * skipped.
 */
using System.IO;
using System.Linq;

using UnityEngine;
using Xunit;

public class BackMenuTests : GameTest
{
    public BackMenuTests()
    {
        SkipTutorials();
        Start();
        Run("click button_start", "wait 3");
    }

    [Fact]
    public void EscapeOpensTheBackMenuAndClosesIt()
    {
        Run("key escape");
        Assert.True(Shown(Main.goBackContain));
        // Cleared so that the next check sees only the sound played by closing the menu.
        NGUITools.Played.Clear();

        Run("key escape");
        Assert.False(Shown(Main.goBackContain));
        Assert.True(Played(0));
        // Escape with the menu open closes it and does not quit.
        Assert.False(Engine.HasQuit);

        Run("wait 0.5", "click button_back", "click goBackContain/button_close");
        Assert.False(Shown(Main.goBackContain));
    }

    [Fact]
    public void RestartStartsLevelOneWithoutTheIntroAndHomeLoadsStart()
    {
        Run("click button_back", "click goBackContain/button_restart", "wait 0.2");
        Assert.Equal("Main", Engine.SceneName);
        Assert.Equal(1, Main.Manager.Level);
        Assert.Equal(0, Main.Manager.Score);
        Assert.False(Shown(Main.goLevelContain));
        // 81 children is a full 9 by 9 board.
        Assert.Equal(81, Main.goPopItemContain.transform.childCount);

        Run("click button_back", "click goBackContain/button_home", "wait 0.2");
        Assert.Equal("Start", Engine.SceneName);
        // After the scene change exactly one root of each of these two objects must exist, not a
        // duplicate.
        Assert.Single(Engine.Roots, (each) => each.name == "MgtMusic");
        Assert.Single(Engine.Roots, (each) => each.name == "MgtAd");
    }

    [Fact]
    public void ExitSavesTheGameAndResumeRestoresItOnce()
    {
        // Clearing one group first makes the saved board and score differ from those of a fresh
        // level.
        Tap(Main.Manager.GetCanClear()[0]);
        Run("wait 1.5");
        string board = Model();
        int score = Main.Manager.Score;

        Run("click button_back", "click goBackContain/button_exit");
        Assert.True(Engine.HasQuit);

        // Dropping MgtCore's in-memory values makes the next start read the save from disk, as a
        // relaunch would.
        ForgetCache();
        Start();
        string screen = Show();
        Assert.Contains("StartView/resume_score: ( " + score + "分 )", screen);
        Assert.Contains("StartView/button_resume", screen);

        Run("click button_resume", "wait 2.5");
        Assert.Equal("Main", Engine.SceneName);
        Assert.Equal(board, Model());
        Assert.Equal(board, Board());
        Assert.Equal(score, Main.Manager.Score);
        Assert.Equal(1, Main.Manager.Level);
        // Resuming removes 0.data, so the save is used only once.
        Assert.False(File.Exists(Path.Combine(DataPath, "0.data")));
    }
}
