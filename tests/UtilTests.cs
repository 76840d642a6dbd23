/*
 * Checks the shared helpers in GameUtil and EventUtil with fixed inputs. These cover score text,
 * list shifting, zlib inflation and protobuf reading, range parsing and object tracing. Zip
 * produces the zlib-compressed form that Decompress and DeserializeFromZip read. The last fact
 * counts which event tokens and names reach the Adjust and Facebook mocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using renrivel;
using Xunit;

public class UtilTests
{
    private static byte[] Zip(byte[] data)
    {
        var packed = new MemoryStream();
        // leaveOpen keeps the memory stream usable, and disposing zlib first flushes the
        // compressed data.
        using (var zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
        {
            zlib.Write(data);
        }
        return packed.ToArray();
    }

    /// <summary>
    /// Scores from 12345 up are shown with two decimals and a K, M, G or T suffix, for example
    /// 1234567 as 1.23M.
    /// </summary>
    [Theory]
    [InlineData(1234L, "1234")]
    [InlineData(12345L, "12.34K")]
    [InlineData(1234567L, "1.23M")]
    [InlineData(1234567890L, "1.23G")]
    [InlineData(1234567890123L, "1.23T")]
    public void ScoreStringsShortenLongScores(long score, string text)
    {
        Assert.Equal(text, GameUtil.GetScoreString(score));
    }

    [Fact]
    public void ShiftListMovesTheLastToTheFront()
    {
        var list = new List<int> { 1, 2, 3, 4 };
        GameUtil.ShiftList(list);
        Assert.Equal(new[] { 4, 1, 2, 3 }, list);
        var single = new List<int> { 7 };
        GameUtil.ShiftList(single);
        // A one-item list is left as it is.
        Assert.Equal(new[] { 7 }, single);
    }

    [Fact]
    public void CompressedDataIsInflated()
    {
        // The long run and the non-ASCII letter check that the whole text comes back with UTF-8
        // intact.
        string text = "<plist>" + new string('x', 5000) + "é</plist>";
        Assert.Equal(text, GameUtil.Decompress(Zip(Encoding.UTF8.GetBytes(text))));

        var record = new GameConfigUnlock { typeId = 7, name = "Seven", subType = GameConfigUnlock.SUBTYPE.DECORATION, length = 5, icon = "i", prefab = "p", eventName = "e" };
        var proto = new MemoryStream();
        ProtoBuf.Serializer.Serialize(proto, record);
        var back = GameUtil.DeserializeFromZip<GameConfigUnlock>(Zip(proto.ToArray()));
        Assert.Equal(7, back.typeId);
        Assert.Equal("Seven", back.name);
        Assert.Equal(GameConfigUnlock.SUBTYPE.DECORATION, back.subType);
        // Bytes that do not parse as the record give null instead of an exception.
        Assert.Null(GameUtil.DeserializeFromZip<GameConfigUnlock>(Zip(new byte[] { 0x0F, 0xFF })));
    }

    [Fact]
    public void RandomInRangeNeedsTwoNumbers()
    {
        for (int i = 0; i < 50; i++)
        {
            // "3,6" always gives 3 to 5, so the upper number is excluded.
            Assert.InRange(GameUtil.RandomInRange("3,6"), 3, 5);
        }
        Assert.Throws<FormatException>(() => GameUtil.RandomInRange("3,x"));
        Assert.ThrowsAny<Exception>(() => GameUtil.RandomInRange("3"));
        // Negative numbers are parsed too.
        Assert.Equal(new[] { 8, -2, 30 }, GameUtil.SplitToInts("8,-2,30"));
    }

    [Fact]
    public void TraceObjectListsTheProtoMembers()
    {
        var iap = new GameConfigIap { typeId = 4, sku = "addlives", consumable = true };
        var all = new GameConfigAll { constants = new GameConfigConstants { INTER_INTERVALS = 45 } };
        all.iaps.Add(iap);
        // Each object opens with its name and "{", each member is printed as "name : value", and
        // nested messages and lists open with "name {". A bool is printed as True.
        string text = GameUtil.TraceObject(all, null, 0);
        Assert.StartsWith("GameConfigAll{\n", text);
        Assert.Contains("constants {\n", text);
        Assert.Contains("INTER_INTERVALS : 45\n", text);
        Assert.Contains("iaps {\n", text);
        Assert.Contains("sku : addlives\n", text);
        Assert.Contains("consumable : True\n", text);
        Assert.EndsWith("}\n", text);
    }

    [Fact]
    public void EventsGoToAdjustAndFacebookByName()
    {
        Game.Reset();
        EventUtil.CheckEvent("No_Such_Event");
        // A name with no mapping sends to neither service.
        Assert.Empty(com.adjust.sdk.Adjust.Sent);
        Assert.Empty(Facebook.Unity.FB.Sent);

        EventUtil.CheckEvent("Level_Finish");
        Assert.Equal(new[] { "3si4lh" }, com.adjust.sdk.Adjust.Sent);
        Assert.Equal(new[] { "Level_Finish" }, Facebook.Unity.FB.Sent);

        EventUtil.CheckEventOnce("Rank_Click");
        EventUtil.CheckEventOnce("Rank_Click");
        // CheckEventOnce sends Rank_Click only once, and skips Level_Finish because CheckEvent
        // already sent it.
        EventUtil.CheckEventOnce("Level_Finish");
        Assert.Equal(new[] { "3si4lh", "hl4moy" }, com.adjust.sdk.Adjust.Sent);
        Assert.Equal(new[] { "Level_Finish", "Rank_Click" }, Facebook.Unity.FB.Sent);
    }
}
