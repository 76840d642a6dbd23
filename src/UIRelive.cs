/*
 * Game-over panel. On a first death it offers a relive through a rewarded ad and delays the
 * restart button. Once that relive is used, it shows a random recommended stick instead and
 * requests a native ad. Lives can also be spent or bought, and the buttons update after a
 * purchase. When the native ad loads, its area on screen is computed from two corner markers and
 * registered with UPSDKMgr only while this panel is on top. SetVisible and OnShowingBehind
 * register and unregister that area as the panel's visibility changes.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using renrivel;

public class UIRelive : UI_ReliveBase
{
    public Image coverImage;
    public Image iconImage;

    /// <summary>
    /// Tags native-ad requests and results so this panel reacts only to its own loads.
    /// </summary>
    public int PanelId = 1;

    public Sprite IconImage { get; private set; }
    public Sprite CoverImage { get; private set; }
    /// <summary>
    /// Screen rectangle of the native-ad area. It stays empty until OnMtgNativeLoaded runs, so
    /// SetVisible before that registers an empty rect.
    /// </summary>
    public Rect AdRect { get; private set; }

    public override void SetVisible()
    {
        Debug.Log("UIRelive.SetVisible");
        UPSDKMgr.GetSingleton().RegisterUIView(AdRect, PanelId);
    }

    public override void OnShowingBehind()
    {
        Debug.Log("UIRelive.OnShowingBehind");
        UPSDKMgr.GetSingleton().UnRegisterUIView();
    }

    void Start()
    {
        // Brings the level-info widget to the front of its siblings.
        UISystem.GetSingleton().getWidgetByClass<UILevelInfo>().transform.SetAsLastSibling();
        SetText(Txt_Score, GameUser.GetSingleton().UserInfo.HighestScore.ToString());
        Show(Btn_video, GameUser.GetSingleton().UserInfo.HasRelive);
        if (GameUser.GetSingleton().UserInfo.HasRelive)
        {
            // While the relive is still available, the restart button stays hidden for
            // RELIVE_DELAY seconds.
            StartCoroutine(DelayShowBtn(Child[Btn_restart]));
        }
        else
        {
            List<GameConfigUnlock> recommondSticks = GameUser.GetSingleton().GetRecommandSticks(true);
            int recommendNum = recommondSticks.Count;
            if (recommendNum > 0)
            {
                // Only when at least one stick is recommended; the panel gets one of them at
                // random.
                UIUtil.LoadUI("UI_Recommand", Vector3.zero, Child[Plh_recommand].transform).AddComponent<UIRecommand>().StickConfig = GameUtil.RandomOne(recommondSticks);
            }
            SubscribeEvent(CmdEvent.MtgNativeLoaded, this.OnMtgNativeLoaded);
            UPSDKMgr.GetSingleton().LoadNativeAd(PanelId);

        }
        AddButtonOnClick(Btn_restart, OnClickRestart);
        AddButtonOnClick(Btn_video, OnClickVideo);
        AddButtonOnClick(Btn_relive, OnClickBuyLife);
        AddButtonOnClick(Btn_resurrection_times, OnClickRelive);
        SetText(Txt_times, GameUser.GetSingleton().UserInfo.Lives.ToString());
        // Expects an iap entry with sku "addlives"; Find returns null otherwise and reading price
        // throws.
        SetText(Txt_money, "$ " + GameConfig.GetSingleton().ConfigAll.iaps.Find(i => i.sku.Equals("addlives")).price);

        // Exactly one of these two buttons is shown: buy when out of lives, spend otherwise.
        Show(Btn_relive, GameUser.GetSingleton().UserInfo.Lives == 0);
        Show(Btn_resurrection_times, GameUser.GetSingleton().UserInfo.Lives > 0);

        SubscribeEvent(CmdEvent.PurchaseFinished, OnPurchaseLives);

        coverImage = Child[Img_AdCover].GetComponent<Image>();
        iconImage = Child[Img_AdIcon].GetComponent<Image>();
        
        Show(Ctn_NativeAd, false);
    }

    bool OnMtgNativeLoaded(IEvent evt)
    {
        Debug.Log("UIRelive.OnMtgNativeLoaded 1");
        var loadedArgs = evt.Args as CmdEvent.MtgNativeLoadedArgs;
        var panelId = loadedArgs.PanelId;
        // Loads for other panel ids are ignored.
        if (panelId != this.PanelId)
            return false;

        Debug.Log("UIRelive.OnMtgNativeLoaded 2");

        MTGCampaign campaign = loadedArgs.Campaign;
        IconImage = loadedArgs.IconImage;
        CoverImage = loadedArgs.CoverImage;

        SetText(Txt_AdTitle, campaign.appName);
        SetText(Txt_AdSocialContext, campaign.appDesc);
        SetText(Txt_AdCta, campaign.adCall);
        var go_rb = Child[Ctn_RB];
        var go_lt = Child[Ctn_LT];
        Debug.Log("UIRelive.OnMtgNativeLoaded 3: " + go_lt.transform.position + go_rb.transform.position + UISystem.GetSingleton().canvas.scaleFactor);
        var ltScreenPos = UISystem.GetSingleton().Camera.WorldToScreenPoint(go_lt.transform.position);
        var rbScreenPos = UISystem.GetSingleton().Camera.WorldToScreenPoint(go_rb.transform.position);
        Debug.Log("UIRelive.OnMtgNativeLoaded 4: " + ltScreenPos + rbScreenPos + Screen.width + " | " + Screen.height);
        var x0 = ltScreenPos.x;
        // Screen points start at the bottom-left, while this Rect is measured from the top. For
        // example, height 1920 with corners (100,1500) and (900,1100) gives Rect(100, 420, 800,
        // 400).
        var y0 = Screen.height - ltScreenPos.y;
        var w = rbScreenPos.x - ltScreenPos.x;
        var h = ltScreenPos.y - rbScreenPos.y;
        AdRect = new Rect(x0, y0, w, h);

        // When the panel is behind another, registration waits for SetVisible, which reuses the
        // stored AdRect.
        if (isShowingTop)
        {
            UPSDKMgr.GetSingleton().RegisterUIView(AdRect, PanelId);
        }

        Show(Ctn_NativeAd, true);
        EventUtil.CheckEvent("NoRelive_Native_Check", null);
        
        return false;
    }

    private void DrwaMVButtonJustForiOS()
    {
        var wrapperUI = this.Child[Ctn_NativeAd];
        var worldw = this.Child[Ctn_RB].transform.position.x - this.Child[Ctn_LT].transform.position.x;
        var worldh = this.Child[Ctn_LT].transform.position.y - this.Child[Ctn_RB].transform.position.y;

        Vector3 worldpos2 = new Vector3(0, 0, 0);
        Vector2 sizeInWorld2 = new Vector2(worldw, worldh);
        Debug.Log("DrwaMVButtonJustForiOS worldpos2: " + worldpos2 + sizeInWorld2 + UISystem.GetSingleton().canvas.scaleFactor);

        coverViewButtonForiOS = new MTGCoverView.MTGButton();
        coverViewButtonForiOS.DrawMVButton(wrapperUI.transform, worldpos2, sizeInWorld2, Color.clear);
        coverViewButtonForiOS.Touched = (string campaign) =>
        {
            Debug.Log("coverViewButtonForiOS  Tapped");
        };
        EventUtil.CheckEvent("NoRelive_Native_Check", null);
    }

    private void OnGUI()
    {
       
        // Copies the loaded ad sprites into the images on every GUI pass once they exist.
        if (CoverImage != null)
            coverImage.sprite = CoverImage;
        if (IconImage != null)
            iconImage.sprite = IconImage;
    }

    public MTGCoverView.MTGButton coverViewButtonForiOS { get; private set; }

    IEnumerator DelayShowBtn(GameObject go)
    {
        go.SetActive(false);
        // RELIVE_DELAY is converted to float seconds.
        yield return new WaitForSeconds((float)GameConfig.GetSingleton().ConfigAll.constants.RELIVE_DELAY);
        go.SetActive(true);
    }
    void OnClickVideo()
    {
        EventUtil.CheckEvent("Gameover_Relive", null);
        EventUtil.CheckEvent("Relive_Check", null);
        UPSDKMgr.GetSingleton().showRewardAd("Relive", "Relive_Click", () =>
        {
            // Clearing HasRelive means the next game over on this run skips the video offer.
            GameUser.GetSingleton().UserInfo.HasRelive = false;
            CloseSelf();
            GameEngine.GetSingleton().SendEvent(new IEvent(CmdEvent.UpdateGame, null));
        });
    }

    void OnClickRestart()
    {
        // Exp is reset to 1 unless FireBaseMgr reports fever mode A.
        if (!FireBaseMgr.GetSingleton().IsFeverModeA)
        {
            GameUser.GetSingleton().UserInfo.Exp = 1;
        }
        UPSDKMgr.GetSingleton().ShowInterstitialAd("Continue", "RestartInt_Click", string.Empty, ()=>
        {
        });
        ObdetecSDK.OnInterstitialShow("restart_button");
        
        // HasRelive still true means the relive was never used, so this run's level result is
        // reported as a loss here.
        if (GameUser.GetSingleton().UserInfo.HasRelive)
        {
            EventUtil.CheckEvent("Gameover_Restart", null);
            EventUtil.CheckEvent("Game_Finish", null);
            GameEngine.GetSingleton().SendEvent(new IEvent(CmdEvent.LevelUpdate, new CmdEvent.LevelInfoUpdateArgs() { Result = false }));
        }
        // Restores the relive for the next run before returning to the start screen.
        GameUser.GetSingleton().UserInfo.HasRelive = true;
        CloseSelf();
        GameSceneMgr.GetSingleton().PlayCamOverlookCrtMapAnim(false, null);
        GameEngine.GetSingleton().SendEvent(new IEvent(CmdEvent.UpdateGameState, new CmdEvent.GameSignalArgs() { Signal = GameConst.GameState.GameReady }));
        UISystem.GetSingleton().LoadWidget<UIStart>("UI_Start");

    }
    void OnClickBuyLife()
    {
        GameEngine.GetSingleton().SendEvent(new IEvent(CmdEvent.Purchase, new CmdEvent.PurchaseArgs() { ProductName = "addlives" }));
    }
    void OnClickRelive()
    {
        // The relive button is shown only when Lives is above zero, so this does not start from
        // zero.
        GameUser.GetSingleton().UserInfo.Lives -= 1;
        GameUser.GetSingleton().SaveData();
        CloseSelf();
        GameEngine.GetSingleton().SendEvent(new IEvent(CmdEvent.UpdateGame, null));
    }
    bool OnPurchaseLives(IEvent iev)
    {
        // Runs on every PurchaseFinished event and rereads the count rather than trusting the
        // event.
        SetText(Txt_times, GameUser.GetSingleton().UserInfo.Lives.ToString());
        Show(Btn_relive, GameUser.GetSingleton().UserInfo.Lives == 0);
        Show(Btn_resurrection_times, GameUser.GetSingleton().UserInfo.Lives > 0);
        return true;
    }
}
