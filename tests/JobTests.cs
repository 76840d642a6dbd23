/*
 * Plays the launched game end to end through the Host the way a user would: pressing named
 * buttons, tapping the screen and letting simulated time run. It then checks the screens, saved
 * user data, preferences, and the calls recorded by the ad, store and social hooks. Most tests
 * follow one routine: launch through Settings or Game.Start, press Btn_Start, then steer the
 * PlayerCube with Die or Win, which watch the stick's far end and tap when it points where they
 * want. All waits are in simulated seconds, and retry loops relaunch when a random draw didn't
 * give the case under test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using renrivel;
using Xunit;

public class JobTests
{
    /// <summary>
    /// The repository root, found once, holds the example files the tests copy or point to.
    /// </summary>
    private static readonly string Repo = FindRepo();

    private static string FindRepo()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        // Walks up from the test binaries until a folder containing README.md is found.
        while (!File.Exists(Path.Combine(dir.FullName, "README.md")))
        {
            dir = dir.Parent;
        }
        return dir.FullName;
    }

    private static void Settings(bool ads = false)
    {
        Game.Reset();
        if (ads)
        {
            // Ad tests read campaigns from the example file and serve requests for the mapped host
            // from the local example/web folder.
            Environment.SetEnvironmentVariable("MINTEGRAL_CAMPAIGNS", Path.Combine(Repo, "example", "campaigns.json"));
            Environment.SetEnvironmentVariable("UNITY_WEB_MAP", "cdn.example=" + Path.Combine(Repo, "example", "web"));
        }
    }

    private static void Relaunch()
    {
        // Unlike Game.Start, this runs no Game.Reset, so data saved to DataPath carries into the
        // new launch.
        Host.Reset();
        Game.Launch();
    }

    private static PlayerCube Player => GameSceneMgr.GetSingleton().CrtMap.transform.Find("Player").GetComponent<PlayerCube>();

    private static UILevelInfo Hud => Game.Widget<UILevelInfo>();

    /// <summary>
    /// Text of the first Text component under the widget's named child, inactive ones included.
    /// </summary>
    private static string Text(IUIWidget w, string child) => w.Child[child].GetComponentInChildren<Text>(true).text;

    private static bool Shown(IUIWidget w, string child) => w.Child[child].activeSelf;

    private static string Lang(string key) => global::Lang.GetSingleton().GetText(key);

    private static List<string> Capture(Action act)
    {
        var lines = new List<string>();
        Action<string> old = Host.Output;
        // Lines written through Host.Output go into the list while act runs; finally restores the
        // old writer even when act throws.
        Host.Output = lines.Add;
        try
        {
            act();
        }
        finally
        {
            Host.Output = old;
        }
        return lines;
    }

    /// <summary>
    /// Whole seconds since the Unix epoch, the unit of the &lt;id&gt;_try preferences checked
    /// below.
    /// </summary>
    private static int Now() => (int)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;

    private static bool Until(Func<bool> done, float seconds = 10)
    {
        // Steps one FixedStep at a time until done holds or the given seconds of game time have
        // passed; the result is a final check, so a condition met on the last step still counts.
        for (float t = 0; t < seconds && !done(); t += Host.FixedStep)
        {
            Host.Step();
        }
        return done();
    }

    private static void Click(string name)
    {
        // Host.Click returns false when no active button has that name; the step after it lets the
        // click take effect.
        Assert.True(Host.Click(name), "no active button " + name);
        Host.Step();
    }

    private static void Press(Component item)
    {
        // Invokes the item's Button onClick directly, only after checking that the item is
        // visible.
        Assert.True(item.gameObject.activeInHierarchy);
        item.GetComponent<Button>().onClick.Invoke();
        Host.Step();
    }

    /// <summary>
    /// Single throws if the shop lists the typeId zero times or more than once.
    /// </summary>
    private static UIItemStick Item(IUIWidget shop, int typeId) => shop.GetComponentsInChildren<UIItemStick>().Single(i => i.StickConfig.typeId == typeId);

    private static void FirstStageWon(bool launch = true)
    {
        if (launch)
        {
            Game.Start();
        }
        Click("Btn_Start");
        PlayerCube p = Player;
        Host.Run(4);
        // One tap may already clear the stage; otherwise Win steers until no obstacle is left.
        Host.Tap();
        if (!Until(() => Left(p).Count == 0, 3))
        {
            Win();
        }
        // The stage counts as won once the HUD shows Txt_Continue.
        Assert.True(Until(() => Shown(Hud, "Txt_Continue"), 10));
    }

    /// <summary>
    /// Obstacles still standing: flowers are left out, and one that has dropped to a local y of
    /// -0.8 or lower counts as hit.
    /// </summary>
    private static List<Transform> Left(PlayerCube p) => p.Obstacle.Cast<Transform>().Where(o => o.GetComponent<Flower>() == null && o.localPosition.y > -0.8f).ToList();

    /// <summary>
    /// The cube is centred between the pivot and the far end, so the far end is 2 x cube - pivot: a
    /// pivot at (0, 0, 0) and a cube at (3, 0, 0) give (6, 0, 0).
    /// </summary>
    private static Vector3 Far(PlayerCube p) => 2 * p.Cube.transform.position - p.transform.position;

    /// <summary>
    /// Distance in the horizontal XZ plane, ignoring height.
    /// </summary>
    private static float Flat(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.z - b.z) * (a.z - b.z));

    private static bool OnTiles(PlayerCube p, Vector3 world, float margin)
    {
        Vector3 l = world - p.transform.parent.position;
        // The tiles span 9 either side of the map centre on x and z; a positive margin shrinks
        // that square and a negative one widens it, so -0.6 allows up to 9.6.
        return Math.Abs(l.x) < 9 - margin && Math.Abs(l.z) < 9 - margin;
    }

    private static void Die()
    {
        PlayerCube p = Player;
        // Waits until the stick turns at full NormalLength, so Far is where a tap would move the
        // pivot.
        Until(() => p.IsRotating && p.Cube != null && p.Cube.transform.localScale.x >= p.NormalLength - 0.01f);
        Vector3 map = p.transform.parent.position;
        for (int i = 0; i < 10 && !p.IsDead; i++)
        {
            // Taps when the far end is past the tile edge, or well inside and at least 4 further
            // from the map centre than the pivot. Each tap walks the pivot outward until a step
            // lands off the map, with ten taps at most.
            Assert.True(Until(() => p.IsRotating && (!OnTiles(p, Far(p), -0.6f) || (OnTiles(p, Far(p), 0.7f) && Flat(Far(p), map) > Flat(p.transform.position, map) + 4))));
            Host.Tap();
            Host.Step();
        }
        Assert.True(p.IsDead);
    }

    private static void Win(Func<bool> stop = null)
    {
        // With no stop condition, only clearing every obstacle ends the loop early.
        stop = stop ?? (() => false);
        PlayerCube p = Player;
        Until(() => p.Cube != null && p.Cube.transform.localScale.x >= p.NormalLength - 0.01f);
        float waited = 0;
        for (int i = 0; i < 80; i++)
        {
            List<Transform> left = Left(p);
            if (left.Count == 0 || stop())
            {
                return;
            }
            Vector3 pivot = p.transform.position;
            Transform target = left.OrderBy(o => Flat(o.position, pivot)).First();
            float d = Flat(target.position, pivot);
            // An obstacle nearer than the stick's length may be hit by the turning stick without a
            // tap, so Win waits 0.2 s at a time, up to 2 s, before aiming at it.
            if (d < p.NormalLength + 0.3f && waited < 2)
            {
                Host.Run(0.2f);
                waited += 0.2f;
                continue;
            }
            // Waits until the target has dropped, stop holds, or the far end is on the tiles and
            // near the target: within d - 2 but never under 0.8 x NormalLength, so d = 10 with
            // length 6 needs the far end within 8.
            Assert.True(Until(() => target.localPosition.y < -0.8f || stop() || p.IsRotating && OnTiles(p, Far(p), 0.7f) && Flat(Far(p), target.position) < Math.Max(d - 2, 0.8f * p.NormalLength)), "no tap toward " + target.name);
            // No tap once the target was hit while waiting or stop has become true.
            if (target.localPosition.y > -0.8f && !stop())
            {
                Host.Tap();
                Host.Step();
            }
            waited = 0;
        }
        // Eighty rounds without clearing the stage fail the test.
        Assert.Fail("stage not cleared");
    }

    [Fact]
    public void Job01_LaunchShowsTheSplashThenTheStartScreenTheSplashCanvasAndTheBestScore()
    {
        Settings();
        // The splash images go into the data folder before launch, and the cloud config is copied
        // with the line for one key set to 0.
        Directory.CreateDirectory(Game.DataPath);
        foreach (string image in new[] { "splash.png", "button.png" })
        {
            File.Copy(Path.Combine(Repo, "example", "web", image), Path.Combine(Game.DataPath, image));
        }
        string cloud = Path.Combine(Game.DataPath, "cloud.txt");
        File.WriteAllLines(cloud, File.ReadAllLines(Path.Combine(Repo, "example", "cloud.txt")).Select(l => l.StartsWith("qPeOODE=") ? "qPeOODE=0" : l));
        Environment.SetEnvironmentVariable("CLOUD_CONFIG", cloud);
        Environment.SetEnvironmentVariable("UNITY_FIRST_INSTALL", "2020-01-01");
        Game.Launch();
        // During the splash countdown the start screen is not open yet.
        Assert.Null(Game.Widget<UIStart>());
        Assert.Contains(GameObject.Find("Txt_Countdown").GetComponent<Text>().text, new[] { "3", "2" });
        Assert.NotNull(GameObject.Find("SplashImage").GetComponent<RawImage>().texture);
        Host.Run(3);
        // Three seconds later the splash is over: the HUD and start screen are open, the best
        // score reads 0, and both ad formats are loaded.
        Assert.NotNull(Hud);
        Assert.Equal("0", Text(Game.Widget<UIStart>(), "Txt_Score"));
        Assert.True(IronSource.Agent.BannerLoaded && IronSource.Agent.InterstitialReady);
        Assert.NotNull(GameSceneMgr.GetSingleton().CrtMap);
        SplashCanvasController canvas = UnityEngine.Object.FindObjectsOfType<SplashCanvasController>().Single();
        Assert.NotNull(canvas.SplashImage.texture);
        // !canvas uses Unity's bool conversion, which turns false once the splash canvas is
        // destroyed; that must happen within 4 s.
        Assert.True(Until(() => !canvas, 4));
        GameUser.GetSingleton().UserInfo.HighestScore = 42;
        GameUser.GetSingleton().SaveData();
        // The saved best score survives because Relaunch keeps DataPath.
        Relaunch();
        Assert.Equal("42", Text(Game.Widget<UIStart>(), "Txt_Score"));
    }

    [Fact]
    public void Job02_ConsentBoxSavesTheAnswerAndStartsTheAds()
    {
        Settings();
        // With no stored answer, the consent box opens at launch.
        PlayerPrefs.DeleteKey("GDPR_SET");
        Game.Launch();
        Transform canvas = UISystem.GetSingleton().canvas.transform;
        // The canvas's last child draws over its siblings; its name is kept for the check at the
        // end.
        string onTop = canvas.GetChild(canvas.childCount - 1).name;
        Assert.NotNull(Game.Widget<UIYesNo>());
        Assert.False(IronSource.Agent.InterstitialReady);
        // Btn_On answers yes: the answer is stored as 1, both ad hooks log the consent, and ads
        // load after it.
        List<string> log = Capture(() => Click("Btn_On"));
        Assert.Null(Game.Widget<UIYesNo>());
        Assert.Equal(1, PlayerPrefs.GetInt("GDPR_SET", -1));
        Assert.Contains("[ironSource] consent True", log);
        Assert.Contains("[Mintegral] authority_all_info = ON", log);
        Assert.True(IronSource.Agent.InterstitialReady && IronSource.Agent.BannerLoaded);
        Relaunch();
        Assert.Null(Game.Widget<UIYesNo>());
        // This check comes last so the consent flow above is still tested when the box is not on
        // top.
        Assert.True(onTop == "UI_Yesno", "the consent box opens under " + onTop + ", hidden by the screens opened after it");
    }

    [Fact]
    public void Job03_StartRunDropsTheSpinningPlayerUnderTheCamera()
    {
        Game.Start();
        // The HUD must show 0 even though Score was set to 9 before the run.
        GameUser.GetSingleton().UserInfo.Score = 9;
        Assert.False(IronSource.Agent.BannerVisible);
        Click("Btn_Start");
        Assert.Null(Game.Widget<UIStart>());
        Assert.Equal("0", Text(Hud, "Txt_MaxScore"));
        Assert.True(IronSource.Agent.BannerVisible);
        PlayerCube p = Player;
        // The player first rises above a local y of 10, then drops while spinning; 1.3 s later it
        // rests at y 0.5 with the stick at full length.
        Assert.True(Until(() => p.transform.localPosition.y > 10, 2));
        Assert.True(Until(() => p.IsRotating, 2));
        Quaternion turned = p.transform.rotation;
        Host.Run(1.3f);
        Assert.Equal(0.5f, p.transform.localPosition.y, 2);
        Assert.True(p.Cube.transform.localScale.x >= p.NormalLength - 0.01f);
        Assert.NotEqual(turned, p.transform.rotation);
        // The camera follows the player in the XZ plane to the spot that GetPlayerCameraPos gives.
        Assert.True(Flat(Camera.main.transform.position, p.GetPlayerCameraPos()) < 0.01f);
    }

    [Fact]
    public void Job04_HitsScoreOnTheHudAndATapSwapsThePivot()
    {
        // Relaunches up to five times while the fever text shows, since a fever run scores
        // differently; the first pass always runs.
        for (int i = 0; i < 5 && (i == 0 || Shown(Hud, "Txt_Buff")); i++)
        {
            Game.Start();
            Click("Btn_Start");
            Host.Run(4);
        }
        Assert.Equal("4", Text(Hud, "Txt_MaxScore"));
        Assert.Contains(Hud.GetComponentsInChildren<Text>(), t => t.text == "+1");
        Assert.True(Handheld.VibrateCount > 0);
        // A timeScale of 0 means the game waits for the next tap.
        Assert.Equal(0, Time.timeScale);
        PlayerCube p = Player;
        Vector3 pivot = p.transform.position;
        Vector3 far = Far(p);
        Host.Tap();
        Host.Step();
        // The tap moves the pivot to the stick's far end, more than 5.9 from the old pivot.
        Assert.True(Flat(p.transform.position, far) < 0.01f && Flat(pivot, far) > 5.9f);
        Assert.True(Until(() => Text(Hud, "Txt_MaxScore") != "4", 2));
    }

    [Fact]
    public void Job05_ClearingTheStageWinsAndTapToContinueStartsTheNextMap()
    {
        FirstStageWon();
        // After the win, the finished map becomes LastMap.
        GameObject first = GameSceneMgr.GetSingleton().LastMap;
        Assert.False(first.transform.Find("Player").gameObject.activeSelf);
        Assert.Equal(1u, GameUser.GetSingleton().UserInfo.Exp);
        Assert.Equal("Stage clear!", Text(Hud, "Txt_Finish"));
        Assert.True(Shown(Hud, "Txt_Finish") && Shown(Hud, "Txt_Continue") && Shown(Hud, "Btn_Stick") && Shown(Hud, "Btn_Skin"));
        Assert.Contains(GameSceneMgr.GetSingleton().CrtLevel, new[] { 1, 2 });
        // Img_Modal is tapped after 25 s of play, and exactly one interstitial is then expected.
        Host.Run(25);
        Click("Img_Modal");
        Assert.Equal(1, IronSource.Agent.InterstitialsShown);
        Assert.True(Until(() => Player.enabled && Player.IsRotating));
        // The previous map is destroyed once the next one starts.
        Assert.False(first);
        Assert.False(Shown(Hud, "Txt_Continue") || Shown(Hud, "Btn_Stick"));
    }

    [Fact]
    public void Job06_FirstDeathShowsTheIntroThenLaterDeathsTheReliveScreen()
    {
        Settings();
        PlayerPrefs.SetInt("TutorialFinish", 1);
        Game.Launch();
        Click("Btn_Start");
        Die();
        Host.Step();
        Assert.NotNull(Game.Widget<UIDeathIntro>());
        // The intro pauses the game and shows an arrow until Btn_Bg is pressed.
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameObject.Find("Arrow(Clone)"));
        Click("Btn_Bg");
        Assert.Null(Game.Widget<UIDeathIntro>());
        Assert.Null(GameObject.Find("Arrow(Clone)"));
        Assert.True(Until(() => !Player.IsDead && Player.IsRotating));
        Assert.Null(Game.Widget<UIRelive>());
        Die();
        // A later death opens the relive screen about a second after dying.
        Host.Run(1.1f);
        Assert.NotNull(Game.Widget<UIRelive>());
    }

    [Fact]
    public void Job07_ReliveScreenRevivesByVideoOrLifeAndRestarts()
    {
        Settings(ads: true);
        PlayerPrefs.SetInt("TutorialFinish", 1);
        // Both first-run screens are marked as seen, so the first death goes straight to the
        // relive screen.
        PlayerPrefs.SetInt("DeathIntro", 1);
        Game.Launch();
        Click("Btn_Start");
        Die();
        Host.Run(1.1f);
        // The restart button is hidden at first.
        Assert.False(Shown(Game.Widget<UIRelive>(), "Btn_restart"));
        Click("Btn_video");
        Assert.Equal(1, IronSource.Agent.RewardedShown);
        Assert.Null(Game.Widget<UIRelive>());
        Assert.True(Until(() => !Player.IsDead && Player.IsRotating));
        Die();
        Host.Run(1.1f);
        UIRelive relive = Game.Widget<UIRelive>();
        // After one revive by video, the video and lives buttons are hidden and a native ad loads
        // in their place within 2 s.
        Assert.False(Shown(relive, "Btn_video") || Shown(relive, "Btn_resurrection_times"));
        Assert.True(Until(() => Shown(relive, "Ctn_NativeAd"), 2));
        Assert.Equal("Tile Rush", Text(relive, "Txt_AdTitle"));
        AppStore.Store.Paid = true;
        // With paid purchases, Btn_relive buys lives: the count reads 10, and one revive leaves 9.
        Click("Btn_relive");
        Assert.Equal("10", Text(relive, "Txt_times"));
        Click("Btn_resurrection_times");
        Assert.Equal(9, GameUser.GetSingleton().UserInfo.Lives);
        Assert.True(Until(() => !Player.IsDead && Player.IsRotating));
        Die();
        Host.Run(1.1f);
        // Waits until realtimeSinceStartup passes 31 s, for at most 40 s of game time; the restart
        // then shows one interstitial and returns to the start screen.
        Until(() => Time.realtimeSinceStartup > 31, 40);
        Click("Btn_restart");
        Assert.Equal(1, IronSource.Agent.InterstitialsShown);
        Assert.Null(Game.Widget<UIRelive>());
        Assert.NotNull(Game.Widget<UIStart>());
    }

    [Fact]
    public void Job08_CatchingTheThreeFlowersStartsFever()
    {
        List<Flower> flowers = null;
        // Flowers don't appear in every run, so up to 25 launches are tried until one has them
        // within 4 s.
        for (int i = 0; i < 25 && (flowers == null || flowers.Count == 0); i++)
        {
            Settings();
            PlayerPrefs.SetInt("TutorialFinish", 1);
            Game.Launch();
            Click("Btn_Start");
            Until(() => Player.Obstacle.GetComponentsInChildren<Flower>().Length > 0, 4);
            flowers = Player.Obstacle.GetComponentsInChildren<Flower>().ToList();
        }
        Assert.Equal(3, flowers.Count);
        Assert.True(Shown(Hud, "Ctn_Buff_0"));
        PlayerCube p = Player;
        // Once the three flowers are caught, within 8 s, the HUD shows the fever text and the
        // flowers are destroyed.
        Assert.True(Until(() => Shown(Hud, "Txt_Buff"), 8));
        Assert.All(flowers, f => Assert.False(f));
        // During fever the stick grows to LargeLength, turns red, and the camera zooms to
        // CamFeverSize.
        Assert.True(Until(() => p.Cube.transform.localScale.x >= p.LargeLength - 0.01f, 2));
        Assert.Equal(Color.red, p.Cube.GetComponent<MeshRenderer>().material.color);
        Assert.Equal(GameConst.CamFeverSize, Camera.main.orthographicSize, 1);
        // During fever, each obstacle still standing is expected to add 2 points.
        long score = GameUser.GetSingleton().UserInfo.Score + 2 * Left(p).Count;
        Win();
        Assert.Equal(score, GameUser.GetSingleton().UserInfo.Score);

        Vector2 at = new Vector2(p.transform.localPosition.x, p.transform.localPosition.z);
        // With two tiles one unit apart, the 600 generated flowers must land on the first tile's x
        // in 240 to 360 cases, 40 to 60 percent.
        p.Tiles = new List<Vector2> { at, new Vector2(at.x + 1, at.y) };
        int first = 0;
        for (int i = 0; i < 600; i++)
        {
            p.GenerateFlower(1, p.transform.position, 1, null);
            Vector3 target = p.Obstacle.GetChild(p.Obstacle.childCount - 1).GetComponent<AccMovement>().Target;
            first += Math.Abs(target.x - p.transform.parent.position.x - at.x) < 0.5f ? 1 : 0;
        }
        Assert.InRange(first, 240, 360);
    }

    [Fact]
    public void Job09_FeverBDropsALengthenFlowerAtTheConfiguredHit()
    {
        Game.Start();
        PlayerCube p = Player;
        p.gameObject.AddComponent<PlayerFeverB>();
        Click("Btn_Start");
        Func<bool> lengthen = () => p.Obstacle.GetComponentsInChildren<Flower>().Any(f => f.Type == Flower.TYPE.LENGTHEN);
        // Either a lengthen flower appears or the game pauses waiting for a tap.
        Assert.True(Until(() => lengthen() || Time.timeScale == 0, 5));
        if (!lengthen())
        {
            Host.Tap();
            // Win stops as soon as a lengthen flower exists.
            Win(lengthen);
        }
        Assert.True(lengthen());
        // With 6 - Left taken as the hit count, between three and five obstacles were hit when the
        // flower appeared.
        Assert.InRange(6 - Left(p).Count, 3, 5);
        Assert.Equal(1, p.Obstacle.GetComponentsInChildren<Flower>().Count(f => f.Type == Flower.TYPE.LENGTHEN));
        Assert.DoesNotContain(p.Obstacle.GetComponentsInChildren<Flower>(), f => f.Type == Flower.TYPE.QUICK);
    }

    [Fact]
    public void Job10_SettingsSilenceSoundAndVibrationAndRestorePurchases()
    {
        Game.Start();
        AppStore.Store.Paid = true;
        // The store is paid and already owns noads, so Btn_Iap can restore it.
        AppStore.Store.Owned.Add("noads");
        Click("Btn_System");
        UISetting setting = Game.Widget<UISetting>();
        // Btn_Soubd and Btn_vibe turn sound and vibration off and swap the on and off images.
        Click("Btn_Soubd");
        Click("Btn_vibe");
        Assert.True(Shown(setting, "Img_sound_off") && !Shown(setting, "Img_sound_on"));
        Assert.True(Shown(setting, "Img_vibe_off") && !Shown(setting, "Img_vibe_on"));
        Click("Btn_Iap");
        Assert.True(PlayerPrefs.HasKey("noads"));
        Click("Btn_Close");
        Assert.Null(Game.Widget<UISetting>());
        FirstStageWon(false);
        // With sound off, a whole stage adds no AudioSource, and there is no vibration and no
        // banner.
        Assert.Empty(UISoundHandler.GetSingleton().GetComponents<AudioSource>());
        Assert.Equal(0, Handheld.VibrateCount);
        Assert.False(IronSource.Agent.BannerVisible);
    }

    [Fact]
    public void Job11_PurchasesChangeNothingUnpaidAndUnlockWhenPaid()
    {
        Game.Start();
        // An unpaid purchase leaves the noads key unset.
        Click("Btn_Noads");
        Assert.False(PlayerPrefs.HasKey("noads"));
        AppStore.Store.Paid = true;
        Click("Btn_Noads");
        Assert.True(PlayerPrefs.HasKey("noads"));
        FirstStageWon(false);
        AppStore.Store.Paid = false;
        Click("Btn_Stick");
        Click("Btn_getAll");
        // An unpaid get-all leaves item 1 showing the locked text.
        Assert.Equal(Lang("Pendulum_Locked"), Text(Item(Game.Widget<UIStick>(), 1), "Txt_awarded"));
        AppStore.Store.Paid = true;
        Click("Btn_getAll");
        Assert.False(Shown(Game.Widget<UIStick>(), "Btn_getAll"));
        // Paid, every unlock of the STICK subtype becomes unlocked and the get-all button hides.
        Assert.All(GameConfig.GetSingleton().ConfigAll.unlocks.Where(u => u.subType == GameConfigUnlock.SUBTYPE.STICK), u => Assert.True(GameUser.GetSingleton().IsUnlock(u)));
        Click("Btn_Close");
        Host.Run(25);
        Click("Img_Modal");
        // With noads owned, no interstitial follows the 25 s wait and no banner shows.
        Assert.Equal(0, IronSource.Agent.InterstitialsShown);
        Assert.False(IronSource.Agent.BannerVisible);
    }

    [Fact]
    public void Job12_NewBestScoreGoesToTheLeaderboardShownByRank()
    {
        // Clears recorded leaderboard scores so this run's score is the only entry.
        Social.Platform.Scores.Clear();
        FirstStageWon();
        long best = GameUser.GetSingleton().UserInfo.Score;
        Assert.Equal(best, Social.Platform.Scores["YOUR_LEADERBOARD_ID"]);
        Relaunch();
        Assert.Equal(best.ToString(), Text(Game.Widget<UIStart>(), "Txt_Score"));
        // Btn_Rank signs the local user in and logs the leaderboard line with the best score.
        List<string> log = Capture(() => Click("Btn_Rank"));
        Assert.True(Social.localUser.authenticated);
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: " + best, log);
    }

    [Fact]
    public void Job13_StickShopSelectsTriesByVideoAndShowsRequirements()
    {
        FirstStageWon();
        Click("Btn_Stick");
        UIStick shop = Game.Widget<UIStick>();
        Assert.Equal(0, shop.GetComponentsInChildren<UIItemStick>()[0].StickConfig.typeId);
        // Opening a shop adds exactly one preview model, which is removed again on close.
        Assert.NotNull(UnityEngine.Object.FindObjectsOfType<UIModelStick>().SingleOrDefault());
        Press(Item(shop, 2));
        Assert.True(Shown(shop, "Btn_try"));
        Assert.Equal(Lang("Unlock_Reward"), Text(shop, "Txt_Require"));
        // A try plays a rewarded video and equips the stick for an hour; the timer reads 1:00:00
        // or 59:59 depending on whether a second has passed.
        Click("Btn_try");
        Assert.Equal(1, IronSource.Agent.RewardedShown);
        Assert.Equal(2, GameUser.GetSingleton().UserInfo.CurrentStick);
        Assert.Contains(Text(shop, "Txt_Time"), new[] { "1:00:00", "59:59" });
        Assert.Equal(Lang("Unlock_Experience"), Text(shop, "Txt_Require"));
        // Moving the try expiry one second into the past makes the next step end the trial,
        // leaving stick 0 and an empty timer.
        PlayerPrefs.SetInt("2_try", Now() - 1);
        Host.Step();
        Assert.Equal(0, GameUser.GetSingleton().UserInfo.CurrentStick);
        Assert.Equal("", Text(shop, "Txt_Time"));
        Press(Item(shop, 1));
        Assert.True(Shown(shop, "Plh_jindutiao"));
        // After one cleared stage, item 1 shows its progress bar reading 1/2.
        Assert.Equal("1/2", Text(shop, "Txt_jifen"));
        Click("Btn_Close");
        Assert.Null(Game.Widget<UIStick>());
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<UIModelStick>());
        // Closing the shop returns to the win screen.
        Assert.True(Shown(Hud, "Btn_Stick") && Shown(Hud, "Txt_Continue"));
    }

    [Fact]
    public void Job14_SkinShopUnlocksSkinsByVideoAndShowsDecorations()
    {
        FirstStageWon();
        Click("Btn_Skin");
        UISkin shop = Game.Widget<UISkin>();
        Assert.Equal(6, shop.GetComponentsInChildren<UIItemStick>().Length);
        Assert.NotNull(UnityEngine.Object.FindObjectsOfType<UIModelStick>().SingleOrDefault());
        Press(Item(shop, 1001));
        // Trying skin 1001 by video unlocks it and equips it.
        Click("Btn_try");
        Assert.Equal(1, IronSource.Agent.RewardedShown);
        Assert.Contains(1001, GameUser.GetSingleton().UserInfo.UnlockedSticks);
        Assert.Equal(1001, GameUser.GetSingleton().UserInfo.CurrentSkin);
        Click("Btn_Decorate");
        // The decoration tab lists typeIds 2000 to 2003 in order.
        Assert.Equal(new[] { 2000, 2001, 2002, 2003 }, shop.GetComponentsInChildren<UIItemStick>().Select(i => i.StickConfig.typeId));
        Press(Item(shop, 2003));
        Assert.Equal("1/5", Text(shop, "Txt_jifen"));
        Press(Item(shop, 2000));
        Assert.Equal(2000, GameUser.GetSingleton().UserInfo.CurrentDeco);
        Click("Btn_Close");
        // The equipped skin switches the background to bg_02 once the shop closes.
        Assert.Equal("bg_02", GameObject.Find("bg_01").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void Job15_LevelUpUnlockShowsTheNoticeThenRecommendationAndNativeAd()
    {
        Settings(ads: true);
        PlayerPrefs.SetInt("TutorialFinish", 1);
        Game.Launch();
        GameUser.GetSingleton().UserInfo.Exp = 4;
        // Exp 4 is saved and the game relaunched with it, so the next win unlocks stick 1.
        GameUser.GetSingleton().SaveData();
        Relaunch();
        Click("Btn_Start");
        Win();
        Assert.True(Until(() => Game.Widget<UIUnlockStick>() != null, 10));
        // A step lets the notice fill in its text.
        Host.Step();
        UIUnlockStick notice = Game.Widget<UIUnlockStick>();
        Assert.Equal(Lang("Pendulum1_Name"), Text(notice, "Txt_Normal"));
        Assert.Contains(1, GameUser.GetSingleton().UserInfo.UnlockedSticks);
        Click("Btn_fullbg");
        Assert.Null(Game.Widget<UIUnlockStick>());
        // Closing the notice leaves a Stick_0 icon under the UISystem that moves toward the HUD's
        // Plh_place: it is nearer after 0.5 s and destroyed 0.6 s later.
        Transform icon = UISystem.GetSingleton().transform.Cast<Transform>().Single(t => t.name.StartsWith("Stick_0"));
        Vector3 place = Hud.Child["Plh_place"].transform.position;
        float distance = Flat(icon.position, place);
        Assert.NotNull(Hud.GetComponentInChildren<UIRecommand>());
        // The recommendation panel opens, and a native ad loads beside it within 0.5 s.
        Assert.True(Until(() => Shown(Hud, "Ctn_NativeAd"), 0.5f));
        Assert.Equal("Tile Rush", Text(Hud, "Txt_AdTitle"));
        Host.Run(0.5f);
        Assert.True(Flat(icon.position, place) < distance);
        Host.Run(0.6f);
        Assert.False(icon);
    }

    [Fact]
    public void Job16_RecommendationTriesTheShownStickForAnHourByVideo()
    {
        FirstStageWon();
        Assert.True(Until(() => Hud.GetComponentInChildren<UIRecommand>() != null, 5));
        // A step lets the panel fill in its stick.
        Host.Step();
        UIRecommand panel = Hud.GetComponentInChildren<UIRecommand>();
        int stick = panel.StickConfig.typeId;
        Assert.Equal(Lang(panel.StickConfig.name), Text(panel, "Txt_Normal"));
        Click("Btn_video");
        Assert.Equal(1, IronSource.Agent.RewardedShown);
        Assert.Equal(stick, GameUser.GetSingleton().UserInfo.CurrentStick);
        // The expiry stored under <typeId>_try is about an hour ahead; the range 3590 to 3600
        // allows for seconds that pass during the video.
        Assert.InRange(PlayerPrefs.GetInt(stick + "_try") - Now(), 3590, 3600);
    }

    [Fact]
    public void Job17_PopupShowsATextAndDismisses()
    {
        Game.Start();
        // The popup is loaded directly, and SetText takes a Lang key rather than the text itself.
        UIPopup popup = UISystem.GetSingleton().LoadWidget<UIPopup>("UI_Popup");
        popup.SetText("Gdpr_Text");
        Assert.Equal(Lang("Gdpr_Text"), Text(popup, "Text"));
        popup.dismissPopup();
        Host.Step();
        Assert.Null(Game.Widget<UIPopup>());
        // After one step the widget is closed and the object destroyed.
        Assert.False(popup);
    }
}
