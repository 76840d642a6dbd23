/*
 * Integer event ids, plus the argument classes that travel with them as IEvent.Args through
 * GameEngine. Receivers cast Args to the matching class, as IAPObserver does with PurchaseArgs and
 * GameMain with ReportScoreArgs.
 */
using UnityEngine;

public static class CmdEvent
{
    /// <summary>
    /// The ids are negative and distinct within this class; EventID and GameEvent reuse some of
    /// them under other names.
    /// </summary>
    public const int Purchase = -52000;
    public const int RestorePurchases = -52001;
    public const int PurchaseFinished = -52003;
    public const int LevelUpdate = -60000;
    public const int UpdateGameState = -59002;
    public const int UpdateGame = -46000;
    public const int MtgNativeLoaded = -58000;
    public const int ReportScore = -50100;

    public class PurchaseArgs
    {
        public string ProductName;
    }

    public class LevelInfoUpdateArgs
    {
        public bool Result;
    }

    public class GameSignalArgs
    {
        public GameConst.GameState Signal;
    }

    public class GameResultArgs
    {
        public bool Result;
    }

    public class GameScoreArgs
    {
        public int Score;
        public bool IsBonus;
    }

    public class FlowerEventArgs
    {
        public Flower.TYPE Type;
        public int Index;
    }

    public class MtgNativeLoadedArgs
    {
        public int PanelId;
        public MTGCampaign Campaign;
        public Sprite IconImage;
        public Sprite CoverImage;
    }

    public class ReportScoreArgs
    {
        public string Board;
        public long Score;
    }
}
