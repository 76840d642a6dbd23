/*
 * Main menu. Start shows the high score and the new-item badges, wires the buttons, sets the map
 * to idle and asks GameUser to check and update sticks. The start button closes the menu, shows
 * the banner and begins a run. The other buttons open the settings, stick and skin screens, the
 * leaderboard, or the remove-ads purchase. The banner is hidden whenever this menu becomes
 * visible.
 */
using UnityEngine;
using UnityEngine.UI;
using renrivel;

public class UIStart : UI_StartBase {
    bool CanGetReward;
    void Start()
    {
        SetText(Txt_Score, GameUser.GetSingleton().UserInfo.HighestScore.ToString());
        Show("Img_spot", PlayerPrefs.GetInt("hasNewStick", 0) == 1);
        Show(Img_spot1, PlayerPrefs.GetInt("hasNewSkin", 0) == 1);
        // The stick and skin buttons start hidden but are still wired below.
        Show(Btn_Stick, false);
        Show(Btn_Skin, false);
        AddButtonOnClick(Btn_Start, OnClickStart);
        AddButtonOnClick(Btn_System, OnClickSetting);
        AddButtonOnClick(Btn_Noads, OnClickNoads);
        AddButtonOnClick(Btn_Rank, OnClickRank);
        AddButtonOnClick(Btn_Stick, OnClickStick);
        AddButtonOnClick(Btn_Skin, OnClickSkin);
        GameSceneMgr.GetSingleton().SetMapState(GameConst.GameState.GameIdle);

        GameUser.GetSingleton().CheckSticks();
        GameUser.GetSingleton().UpdateStick();
        
    }

    void OnClickRank()
    {
        EventUtil.CheckEvent("Rank_Click", null);  
         Debug.Log("UIStart.OnClickRank");
        // Authenticates first if needed; when authentication fails, no leaderboard is shown.
        if (Social.localUser.authenticated)
        {
           Social.Active.ShowLeaderboardUI();
        }
        else
        {
            Social.localUser.Authenticate((bool result) => {
                if (result)
                {
                    Social.Active.ShowLeaderboardUI();
                }
            });
        }
    }

    void OnClickNoads()
    {
        GameEngine.GetSingleton().SendEvent(new IEvent(CmdEvent.Purchase, new CmdEvent.PurchaseArgs() { ProductName = IAPObserver.kProductIDNonConsumable}));
    }
    void OnClickSetting()
    {
        UISystem.GetSingleton().LoadWidget<UISetting>(ResourceDef.UI_SETTING);
    }
    void OnClickStick()
    {
        UIStick widgetStick = UISystem.GetSingleton().LoadWidget<UIStick>("UI_Stick");
        // Flagged so the opened screen knows it came from here; the menu closes itself afterwards.
        widgetStick.OpenStartUI = true;
        CloseSelf();
    }

    void OnClickSkin()
    {
        UISkin widgetSkin = UISystem.GetSingleton().LoadWidget<UISkin>("UI_Skin");
        widgetSkin.OpenStartUI = true;
        CloseSelf();
    }
    void Update()
    {

    }
    void OnClickStart()
    {
        EventUtil.CheckEvent("Game_Start", null);

        CloseSelf();
        UPSDKMgr.GetSingleton().ShowBannerAd();
        StartGame();
    }

    void StartGame()
    {
        // Resets the score and restores the relive for the new run before announcing GameStart.
        GameUser.GetSingleton().UserInfo.Score = 0;
        GameUser.GetSingleton().UserInfo.HasRelive = true;
        GameEngine.GetSingleton().SendEvent(new IEvent(CmdEvent.UpdateGameState, new CmdEvent.GameSignalArgs() { Signal = GameConst.GameState.GameStart }));
        // The map switches to GameStart only after the camera fall animation finishes.
        GameSceneMgr.GetSingleton().PlayCamFallAnim(true, () =>
        {
            GameSceneMgr.GetSingleton().SetMapState(GameConst.GameState.GameStart);
        });
    }

    public override void SetVisible()
    {
        base.SetVisible();
        // The banner is shown only during play, so it is hidden when the menu comes back.
        UPSDKMgr.GetSingleton().HideBannerAd();
    }

    public override void OnShowingBehind()
    {
        base.OnShowingBehind();
    }

}
