/*
 * Routes the default HTTP proxy to a local AdServer and waits for MgtAd to load its ad texture. It
 * then plays a saved level to its end and checks that the level-over panel swaps its background
 * for the ad, and that clicking the ad prints an open-URL line. The proxy, the console writer and
 * the server are process-wide, so the finally block puts each back whatever the outcome.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;

using UnityEngine;
using Xunit;

public class AdTests : GameTest
{
    [Fact]
    public void TheLevelOverPanelShowsTheAdAndItsTapOpensTheLink()
    {
        // AdServer is given 0, and the port it really listens on is read back from server.Port
        // below.
        var server = new AdServer(0);
        server.Start();
        IWebProxy proxy = HttpClient.DefaultProxy;
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        try
        {
            // Set before Start() so that requests sent through the default proxy reach the local
            // server.
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + server.Port);
            Console.SetOut(printed);
            SkipTutorials();
            // With no diamonds, a best score of 5000 and a saved level-5 game at score 100 with a
            // single heart, one tap ends the level with no revival and no new best, which leads to
            // the level-over panel.
            MgtCore.Diamond = 0;
            MgtCore.BestScore = 5000;
            Save(5, 100, 0f, "001");
            Start();
            var clock = Stopwatch.StartNew();
            // Polls for up to 20 seconds of real time and advances game time 0.1 s on each pass,
            // so the ad can arrive.
            while (MgtAd.Instance.Texture == null && clock.Elapsed < TimeSpan.FromSeconds(20))
            {
                System.Threading.Thread.Sleep(20);
                Run("wait 0.1");
            }

            Run("click button_resume", "wait 2.5", "tap 0 0", "wait 4");

            GoLevelOver panel = Main.goLevelOverContain;
            Assert.True(Shown(panel));
            Assert.True(panel.texture_Ad.gameObject.activeInHierarchy);
            Assert.False(panel.texture_Bg.gameObject.activeSelf);
            Assert.Same(MgtAd.Instance.Texture, panel.texture_Ad.mainTexture);
            // The texture is 320 wide while the widget is 400 by 125, so the widget's size does
            // not follow the texture's.
            Assert.Equal(320, MgtAd.Instance.Texture.width);
            Assert.Equal(400, panel.texture_Ad.width);
            Assert.Equal(125, panel.texture_Ad.height);

            Run("click goLevelOverContain/texture_Ad");
            // Console output was redirected into printed, so the open-URL line shows up there.
            Assert.Contains("open URL: " + MgtAd.Instance.Ad.NavUri, printed.ToString());
            Assert.StartsWith("http://ads.example/", MgtAd.Instance.Ad.NavUri);
        }
        finally
        {
            Console.SetOut(console);
            HttpClient.DefaultProxy = proxy;
            server.Stop();
        }
    }
}
