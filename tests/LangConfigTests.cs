/*
 * Runs the game's language and configuration lookups against the bundled data and checks concrete
 * results. Each fact begins with Game.Start or Game.Reset, then reads the singletons. The download
 * theory writes a fake server folder with a changed copy of the config. It then points
 * UNITY_WEB_MAP at that folder before Game.Launch, so the launch can take the changed copy.
 */
using System;
using System.IO;
using System.IO.Compression;
using renrivel;
using UnityEngine;
using Xunit;

public class LangConfigTests
{
    [Fact]
    public void TextsFollowTheSystemLanguageWithEnglishFallbackAndReplacements()
    {
        // The language comes from the UNITY_LANGUAGE variable, and Init is run after setting it.
        // With French, Pendulum1_Name yields the English "Swift", so a key missing from French
        // falls back to English. An unknown key comes back as itself.
        Game.Start();
        Environment.SetEnvironmentVariable("UNITY_LANGUAGE", "French");
        var lang = Lang.GetSingleton();
        lang.Init();
        Assert.Equal("Classique", lang.GetText("Pendulum0_Name"));
        Assert.Equal("Swift", lang.GetText("Pendulum1_Name"));
        Assert.Equal("No_Such_Key", lang.GetText("No_Such_Key"));
        // The argument "7" is placed into the French Unlock_Level text.
        Assert.Equal("Atteignez le niveau 7 pour débloquer", lang.GetText("Unlock_Level", "7"));
        // German is switched in and Init is run again; Unlock_Score comes back in English with
        // "300" filled in.
        Environment.SetEnvironmentVariable("UNITY_LANGUAGE", "German");
        lang.Init();
        Assert.Equal("Score 300 points to unlock", lang.GetText("Unlock_Score", "300"));
    }

    [Fact]
    public void RandomLevelsComeFromTheGroupWithoutRepeats()
    {
        Game.Start();
        var config = GameConfig.GetSingleton();
        var user = GameUser.GetSingleton();
        // Level 1 belongs to group 1, whose levels are 1 and 2, and the call also records that
        // group as NowRanGroupId.
        int first = config.GetRandomLevel(1, true);
        Assert.Contains(first, new[] { 1, 2 });
        Assert.Equal(1, user.UserInfo.NowRanGroupId);
        Win(first);
        // If first was 1, only 2 is left unwon in the group, so the answer is 3 - 1 = 2, whatever
        // level number is passed.
        Assert.Equal(3 - first, config.GetRandomLevel(4, true));
        Win(3 - first);
        // Once both levels of the group are won, either may be drawn again.
        Assert.Contains(config.GetRandomLevel(2, true), new[] { 1, 2 });

        // Level 5 moves to group 2 with levels 3 and 4, and the list of levels already drawn
        // starts empty.
        int second = config.GetRandomLevel(5, true);
        Assert.Contains(second, new[] { 3, 4 });
        Assert.Equal(2, user.UserInfo.NowRanGroupId);
        Assert.Empty(user.UserInfo.NowGroupLevelIds);
        Win(second);
        // If second is 3, the remaining level is 7 - 3 = 4.
        Assert.Equal(7 - second, config.GetRandomLevel(99, true));
    }

    /// <summary>
    /// Marks a level as won the way a finished game does, by setting the current level on the scene
    /// manager before GameWin.
    /// </summary>
    private static void Win(int level)
    {
        GameSceneMgr.GetSingleton().CrtLevel = level;
        GameSceneMgr.GetSingleton().GameWin();
    }

    [Fact]
    public void FlowerWeightIsThatOfTheLastCountExceeded()
    {
        Game.Start();
        var config = GameConfig.GetSingleton();
        // Worked values from the bundled config: 0 gives 0, 3 gives 1000, 4 gives 3000 and 50
        // gives 10000.
        Assert.Equal(0, config.GetFlowerWeight(0));
        Assert.Equal(1000, config.GetFlowerWeight(3));
        Assert.Equal(3000, config.GetFlowerWeight(4));
        Assert.Equal(10000, config.GetFlowerWeight(50));
    }

    [Fact]
    public void GetStickFindsByTypeId()
    {
        Game.Start();
        var config = GameConfig.GetSingleton();
        Assert.Equal(GameConfigUnlock.UNLOCKTYPE.SCORE, config.GetStick(3).unlockType);
        Assert.Equal(GameConfigUnlock.SUBTYPE.SKIN, config.GetStick(1004).subType);
        // An id with no unlock record gives null rather than throwing.
        Assert.Null(config.GetStick(99));
    }

    [Theory]
    [InlineData("5", true)]
    [InlineData("0", false)]
    [InlineData(null, false)]
    public void DownloadConfigTakesOnlyANewerVersion(string version, bool replaced)
    {
        Game.Reset();
        var bytes = NBAssetBundleManager.GetSingleton().LoadAsset<TextAsset>("data", "GameConfig").bytes;
        int original = GameUtil.DeserializeFromZip<GameConfigAll>(bytes).constants.INTER_INTERVALS;
        // With a null version no server folder is mapped, so the bundled value must stay.
        if (version != null)
        {
            Environment.SetEnvironmentVariable("UNITY_WEB_MAP", "config.example=" + ConfigServer(bytes, version, original + 50));
        }
        Game.Launch();
        // Version "5" replaces the interval with original + 50, while "0" leaves the original.
        Assert.Equal(replaced ? original + 50 : original, GameConfig.GetSingleton().ConfigAll.constants.INTER_INTERVALS);
    }

    /// <summary>
    /// Builds the server folder that the launch reads: lastVersion.txt holds the version, and
    /// data_an is a zip whose data/GameConfig.bytes entry holds the config. That config is
    /// protobuf-serialized and zlib-compressed, with INTER_INTERVALS changed. The folder sits under
    /// bumpAll and the application version. The root is returned for the URL map.
    /// </summary>
    private static string ConfigServer(byte[] configBytes, string version, int interval)
    {
        var config = GameUtil.DeserializeFromZip<GameConfigAll>(configBytes);
        config.constants.INTER_INTERVALS = interval;
        var packed = new MemoryStream();
        // leaveOpen is true so the memory stream outlives the zlib stream, and the block must
        // close first so the compressed data is complete before ToArray.
        using (var zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
        {
            ProtoBuf.Serializer.Serialize(zlib, config);
        }
        string root = Path.Combine(Game.DataPath, "server");
        string folder = Path.Combine(root, "bumpAll", Application.version);
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "lastVersion.txt"), version);
        using (var zip = new ZipArchive(File.Create(Path.Combine(folder, "data_an")), ZipArchiveMode.Create))
        using (var entry = zip.CreateEntry("data/GameConfig.bytes").Open())
        {
            entry.Write(packed.ToArray());
        }
        return root;
    }
}
