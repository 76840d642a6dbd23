/*
 * Startup component for the main scene: its Awake creates the core singletons and the first UI,
 * and it forwards ReportScore events to the platform leaderboard.
 */
using GameCenter.Splash;
using UnityEngine;

public class GameMain : MonoBehaviour
{
    void Awake()
    {
        ScriptableSingleton<GameEngine>.GetSingleton().InstallPlugin(new InitPlugin());
        // Called only to force creation, so that IAPObserver's Awake subscribes to the purchase
        // events.
        MonoBehaviourSingleton<IAPObserver>.GetSingleton();
        ScriptableSingleton<GameEngine>.GetSingleton().Subscribe(CmdEvent.ReportScore, OnReportScore);
        MonoBehaviourSingleton<GameSceneMgr>.GetSingleton();
        MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<UILevelInfo>("UI_LevelInfo");
        // Loaded after UI_LevelInfo, so UI_Start ends up on top of the widget stack.
        MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<UIStart>("UI_Start");
        if (SplashHelper.ShouldShowSplash())
        {
            SplashCanvasController.Show();
        }
    }

    void OnDestroy()
    {
        ScriptableSingleton<GameEngine>.GetSingleton().Unsubscribe(CmdEvent.ReportScore, OnReportScore);
    }

    bool OnReportScore(IEvent evt)
    {
        // Args that are not ReportScoreArgs leave args null, and the next line then throws.
        var args = evt.Args as CmdEvent.ReportScoreArgs;
        Social.ReportScore(args.Score, args.Board, success => Debug.Log("ReportScore " + args.Board + " " + args.Score + ": " + success));
        return true;
    }
}
