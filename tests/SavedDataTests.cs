/*
 * Checks the files MgtCore keeps in the test's data folder: item counts and how they are stored,
 * an unreadable settings file, and the rotating tips. ForgetCache between steps forces each value
 * to be read back from its file.
 */
using System.IO;

using Xunit;

public class SavedDataTests : GameTest
{
    [Fact]
    public void CountsStartAtTenThreeAndThreeAreStoredEncodedAndCappedOnRead()
    {
        Start();
        Run("click button_shop");
        string screen = Show();
        Assert.Contains("goShopContain/diamond: 10", screen);
        Assert.Contains("goShopContain/magic: 3", screen);
        Assert.Contains("goShopContain/refresh: 3", screen);

        MgtCore.Diamond = 42;
        MgtCore.Refresh = 12345;
        // 42 must not appear as a plain value between tags in 3.data.
        Assert.DoesNotContain(">42<", File.ReadAllText(Path.Combine(DataPath, "3.data")));
        ForgetCache();
        Assert.Equal(42, MgtCore.Diamond);
        // 12345 is stored but reads back as 9999.
        Assert.Equal(9999, MgtCore.Refresh);
        Assert.Equal(3, MgtCore.Magic);
    }

    [Fact]
    public void AnUnreadableSettingsFileTurnsSoundOn()
    {
        Directory.CreateDirectory(DataPath);
        File.WriteAllText(Path.Combine(DataPath, "5.data"), "not xml");
        Start();
        Assert.True(MgtSound.Instance.Sound);
        // Despite the bad 5.data, sound is on and the music is playing.
        Assert.True(MgtMusic.Instance.GetComponent<UnityEngine.AudioSource>().isPlaying);
    }

    [Fact]
    public void TipsRotateAndCarryOnThroughTheirFile()
    {
        Assert.Equal("每次消除得越多获得分数越多", MgtCore.GameTips);
        ForgetCache();
        Assert.Equal("未消除的心心少于10个都有奖励", MgtCore.GameTips);
        // Four more reads follow the first two, and after a cache drop the seventh read is the
        // first tip again.
        for (int i = 0; i < 4; i++) _ = MgtCore.GameTips;
        ForgetCache();
        Assert.Equal("每次消除得越多获得分数越多", MgtCore.GameTips);
    }
}
