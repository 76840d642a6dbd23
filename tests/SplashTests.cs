/*
 * Drives the promotional splash logic through files, environment variables and player prefs. Fresh
 * resets the game and sets the install time. Cloud writes a cloud config file holding a package
 * line, a label line and an image line with URL and MD5, plus any extra lines a test adds. The
 * facts then check when a splash may show, image download, click handling and the splash scene's
 * countdown. Results are read through player prefs, sent analytics event names and captured host
 * output.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using GameCenter.Splash;
using GameCenter.Util;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SplashTests
{
    private const string Package = "com.promo.game";
    /// <summary>
    /// Fixed bytes used as the splash image; their MD5 is the checksum put on the cloud image line.
    /// </summary>
    private static readonly byte[] Image = { 137, 80, 78, 71, 1, 2, 3, 4 };
    private static readonly string SplashFile = Path.Combine(Game.DataPath, "splash.png");

    /// <summary>
    /// Lowercase hex MD5, the form written into the cloud config.
    /// </summary>
    private static string Md5(byte[] data)
    {
        return Convert.ToHexString(MD5.HashData(data)).ToLowerInvariant();
    }

    /// <summary>
    /// By default the install time is set two days back; passing false sets it to now, for an
    /// install made today. The time is written as a round-trip "o" string.
    /// </summary>
    private static void Fresh(bool installedYesterday = true)
    {
        Game.Reset();
        Directory.CreateDirectory(Game.DataPath);
        Environment.SetEnvironmentVariable("UNITY_FIRST_INSTALL", (installedYesterday ? DateTime.UtcNow.AddDays(-2) : DateTime.UtcNow).ToString("o"));
    }

    private static void Cloud(params string[] lines)
    {
        string path = Path.Combine(Game.DataPath, "cloud.txt");
        // The first three lines are always written, so every test has a package, a label and an
        // image with its checksum. Keys appear exactly as the config expects them.
        File.WriteAllLines(path, new[] { "MaUZDJ0=" + Package, "EHEn37U=label", "CG9LCNz=https://img.example/splash.png&" + Md5(Image) });
        File.AppendAllLines(path, lines);
        Environment.SetEnvironmentVariable("CLOUD_CONFIG", path);
    }

    /// <summary>
    /// Swaps Host.Output to capture every line that act writes, and restores the previous output in
    /// finally even if act throws.
    /// </summary>
    private static string Log(Action act)
    {
        var log = new System.Text.StringBuilder();
        var output = Host.Output;
        Host.Output = line => log.AppendLine(line);
        try
        {
            act();
        }
        finally
        {
            Host.Output = output;
        }
        return log.ToString();
    }

    [Fact]
    public void ShouldShowSplashWaitsOutTheFirstDayTheIntervalAndTheDailyCap()
    {
        Fresh(false);
        File.WriteAllBytes(SplashFile, Image);
        Cloud("UPYiRXX=1");
        // An install from today keeps the splash hidden even though the image is present.
        Assert.False(SplashHelper.ShouldShowSplash());
        Environment.SetEnvironmentVariable("UNITY_FIRST_INSTALL", DateTime.UtcNow.AddDays(-2).ToString("o"));
        // Two days after install it may show, and the check sends gc_30001.
        Assert.True(SplashHelper.ShouldShowSplash());
        Assert.Contains("gc_30001", Facebook.Unity.FB.Sent);
        SplashHelper.Show();
        Assert.False(SplashHelper.ShouldShowSplash());
        // With the extra line set to 0, a second show is allowed right after the first, and then
        // the third check fails again.
        Cloud("UPYiRXX=1", "qPeOODE=0");
        Assert.True(SplashHelper.ShouldShowSplash());
        SplashHelper.Show();
        Assert.False(SplashHelper.ShouldShowSplash());
        // Moving the last show back a day allows showing again and resets the stored show count to
        // 0.
        PlayerPrefs.SetString("splash_last_show_time", DateTime.Now.AddDays(-1).ToString(CultureInfo.InvariantCulture));
        Assert.True(SplashHelper.ShouldShowSplash());
        Assert.Equal(0, PlayerPrefs.GetInt("splash_show_times"));
    }

    [Fact]
    public void AMissingSplashImageIsDownloadedUnlessThePackageIsInstalled()
    {
        Fresh();
        string server = Path.Combine(Game.DataPath, "server");
        Directory.CreateDirectory(server);
        File.WriteAllBytes(Path.Combine(server, "splash.png"), Image);
        Environment.SetEnvironmentVariable("UNITY_WEB_MAP", "img.example=" + server);
        Cloud("UPYiRXX=1", "BGPbFy=1");
        // Listing the promoted package as installed stops both showing and downloading: no file
        // appears after 0.2 seconds.
        Environment.SetEnvironmentVariable("UNITY_DEVICE_PACKAGES", Package);
        Assert.False(SplashHelper.ShouldShowSplash());
        Host.Run(0.2f);
        Assert.False(File.Exists(SplashFile));

        Environment.SetEnvironmentVariable("UNITY_DEVICE_PACKAGES", null);
        // Without the package, the check still answers false because the image is missing, but it
        // starts a download from the mapped server. The image then exists with the right MD5 and
        // gc_30005 is sent.
        Assert.False(SplashHelper.ShouldShowSplash());
        Host.Run(0.2f);
        Assert.True(Utils.FileExists(SplashFile, Md5(Image)));
        Assert.Contains("gc_30005", Facebook.Unity.FB.Sent);
    }

    [Fact]
    public void FileExistsChecksTheMd5()
    {
        Fresh();
        Assert.False(Utils.FileExists(SplashFile, Md5(Image)));
        File.WriteAllBytes(SplashFile, Image);
        // The checksum compare ignores case, since an uppercase MD5 still matches.
        Assert.True(Utils.FileExists(SplashFile, Md5(Image).ToUpperInvariant()));
        Assert.False(Utils.FileExists(SplashFile, Md5(new byte[] { 1 })));
    }

    [Fact]
    public void AClickOpensTheLinkOnlyWhenOneIsSet()
    {
        Fresh();
        Cloud();
        // With no link line, a click opens nothing, sends nothing and stores no click time.
        string log = Log(SplashHelper.OnClick);
        Assert.DoesNotContain("OpenURL", log);
        Assert.Empty(Facebook.Unity.FB.Sent);
        Assert.False(PlayerPrefs.HasKey("gc_click_time_" + Package));

        Cloud("AHrFuup=https://promo.example/app");
        log = Log(SplashHelper.OnClick);
        Assert.Contains("OpenURL: https://promo.example/app", log);
        // With a link, the click logs OpenURL for it, sends gc_30003 once and stores the click
        // time under the package key.
        Assert.Equal(new[] { "gc_30003" }, Facebook.Unity.FB.Sent);
        Assert.True(PlayerPrefs.HasKey("gc_click_time_" + Package));
    }

    [Fact]
    public void ASplashSceneThatShowsNothingCountsNoDisplayAndOpensTheGameOnce()
    {
        Fresh(false);
        File.WriteAllBytes(SplashFile, Image);
        Cloud("UPYiRXX=1", "AaBqUlG=3");
        // Installed today, the launch goes straight to scene 1. No show is counted and gc_30002 is
        // not sent. Exactly one UILevelInfo exists, so the game scene opened once.
        Game.Launch(0.5f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.False(PlayerPrefs.HasKey("splash_show_times"));
        Assert.DoesNotContain("gc_30002", Facebook.Unity.FB.Sent);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<UILevelInfo>());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheSplashSceneCountsDownOrIsSkippedThenOpensTheGame(bool skip)
    {
        Fresh();
        File.WriteAllBytes(SplashFile, Image);
        Cloud("UPYiRXX=1", "AaBqUlG=3");
        // Installed earlier, the launch stays on the splash scene 0. It shows a countdown of 3 and
        // counts one show.
        Game.Launch(0.5f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("3", GameObject.Find("Txt_Countdown").GetComponent<Text>().text);
        Assert.Equal(1, PlayerPrefs.GetInt("splash_show_times"));
        if (skip)
        {
            // The skip button exists, and within 0.1 seconds the game scene opens and gc_30004 is
            // sent.
            Assert.True(Host.Click("Btn_Skip"));
            Host.Run(0.1f);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.Contains("gc_30004", Facebook.Unity.FB.Sent);
            return;
        }
        // One second drops the countdown to 2. About two more seconds reach the end of the
        // countdown, and the game scene opens with UIStart.
        Host.Run(1);
        Assert.Equal("2", GameObject.Find("Txt_Countdown").GetComponent<Text>().text);
        Host.Run(2.1f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Game.Widget<UIStart>());
    }
}
