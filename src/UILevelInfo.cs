/*
 * Runs the in-game HUD. Start subscribes to game, flower and ad events, and the handlers turn them
 * into score text, fever buff slots, level-progress icons, win effects and a native ad block.
 * Points arrive in OnGameScore, which multiplies them, adds them to the GameUser score and spawns
 * floating labels. A result arrives in OnGameResult, which sends LevelUpdate so UpdateLevelInfo
 * and UpdatePanel advance experience, then waits for ReadyToGoOn before the next level.
 * Bonus-score levels run a CountDown coroutine that sends a winning result when time runs out.
 * Shared state such as Exp, Score, IsBonusScoreLevel and isStartCountDown lives in the GameUser
 * singleton.
 */
using HighlightingSystem;
using System;
using System.Collections;
using System.Collections.Generic;
using Tencent;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MTGCoverView;
using Caldetro.Proto.Yami;
using renrivel;

public class UILevelInfo : UI_LevelInfoBase
{
	/// <summary>
	/// Target Image components, taken from the Img_AdCover and Img_AdIcon children in Start; OnGUI
	/// copies the loaded sprites into them.
	/// </summary>
	public Image coverImage;
	public Image iconImage;
	
	/// <summary>
	/// Sprites from the most recent native ad event for this panel; ClearNativeAd sets both back to
	/// null.
	/// </summary>
	public Sprite IconImage { get; private set;} 
	public Sprite CoverImage { get; private set;} 


    /// <summary>
    /// Screen-space rectangle of the native ad block, with its origin at the top left (see
    /// OnMtgNativeLoaded). It is passed to RegisterUIView and reset to an empty Rect by
    /// ClearNativeAd.
    /// </summary>
    public Rect AdRect { get; private set; }
	
    /// <summary>
    /// Level held before the latest win, or -1. UpdatePanel plays the level-up sequence only when
    /// this is not -1 and the new level is higher, so the first UpdatePanel call from Start never
    /// counts as a level-up.
    /// </summary>
    public int OldLevel = -1;
    /// <summary>
    /// Floating "+score" labels that are still animating, in creation order. OnAddScoreAnimEnd
    /// always removes the oldest entry.
    /// </summary>
    private ArrayList AddScoreAnimArr = new ArrayList();

    /// <summary>
    /// Identifies this panel to the ad manager; native ad events with any other PanelId are
    /// ignored.
    /// </summary>
    public int PanelId = 2;

    List<IUIWidget> Buffs = new List<IUIWidget>();
    /// <summary>
    /// Number of level-progress widgets built by InitComp and walked by UpdateLevelIcon.
    /// UpdateLevelIconB uses five icon slots instead.
    /// </summary>
    public const int TOTAL_LEVEL_COUNT = 4;
    /// <summary>
    /// Seconds left on the bonus-level countdown. It counts down to 0 in CountDown and is reset to
    /// 119 after a normal win, which matches the "02:00" text set at the same time.
    /// </summary>
    public int TotalTime = 119;
    public string TotalTimeString = String.Empty;
    public string secondTimeString = String.Empty;
    /// <summary>
    /// World positions of the five level icons, captured on the first UpdateLevelIconB call. Icons
    /// are later moved between these fixed slots.
    /// </summary>
    List<Vector3> LevelIcons = new List<Vector3>();
	public MTGButton coverViewButtonForiOS { get; private set; }
    public int NowLvl { get; private set; }

    public bool InitedComp { get; private set; }

    public bool InitedFever { get; private set; }

    public int FeverCnt { get; private set; }
    public float VibTs { get; private set; }

    public Animator BuffAnimator { get; private set; }
    /// <summary>
    /// Fever widgets and BuffAnimator must exist before any event handler runs, because every
    /// flower handler uses BuffAnimator and Buffs. That is why they are set up before the
    /// subscriptions.
    /// </summary>
    private void Start()
    {
        FeverCnt = 0;
        InitFever();
        BuffAnimator = Child[Ctn_buff].GetComponent<Animator>();
        MonoBehaviourSingleton<GameUser>.GetSingleton().onOFFBonusScoreLevel = false;
        Install("Ctn_Level_4");
        Install("Ctn_Level_5");
        Show("Ctn_Level_5", false);
        Install("Txt_Times");
        Install("Txt_times");
        SetText("Txt_Times", "x" + MonoBehaviourSingleton<GameUser>.GetSingleton().GetLevelInfo(0).scoreBonus);
        SetText("Txt_times", "x" + MonoBehaviourSingleton<GameUser>.GetSingleton().GetLevelInfo(4).scoreBonus);
        Show(Txt_CountDown, false);
        Show(Txt_Finish, false);
        Show(Ctn_WinEffect, false);
        Show(Ctn_WinEffectB, false);
        Show(Txt_Continue, false);
        Show(Img_Modal, false);
        Show(Txt_Buff, false);
        Show(Txt_MaxScore, false);
        Show(Txt_AddScore, false);
        Show(Ctn_Level_Anim, false);
        // A result of -1 makes UpdatePanel lay out the icons without the win scatter effect.
        // Because OldLevel is still -1, no level-up is played either.
        UpdatePanel(MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.Exp, -1);
        Show(Txt_Tutorial, false);
        Show(Btn_Stick, false);
        Show(Btn_Skin, false);
        Show("Img_spot", PlayerPrefs.GetInt("hasNewStick", 0) == 1);
        Show(Img_spot1, PlayerPrefs.GetInt("hasNewSkin", 0) == 1);
        // The head container stays hidden for a new user with zero experience.
        Show(Ctn_Head, MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.Exp != 0);
        AddButtonOnClick(Img_Modal, OnClick);
        AddButtonOnClick(Btn_Stick, OnShowStick);
        AddButtonOnClick(Btn_Skin, OnShowSkin);
        SubscribeEvent(CmdEvent.LevelUpdate, UpdateLevelInfo);
        // -61000 is also sent by OnGameResult, so every result passes through UpdateMaxScore.
        SubscribeEvent(-61000, UpdateMaxScore);
        SubscribeEvent((int)GameDefine.GameEvent.Level_Score, OnGameScore);
        SubscribeEvent((int)GameDefine.GameEvent.Level_Result, OnGameResult);
        SubscribeEvent(CmdEvent.UpdateGame, GoRevive);
        SubscribeEvent((int)GameDefine.GameEvent.Level_SpawnFlower, OnGenFlower);
        SubscribeEvent((int)GameDefine.GameEvent.Level_FlowerHide, OnStartFever);
        SubscribeEvent((int)GameDefine.GameEvent.Level_ResetFlower, OnEndFever);
        SubscribeEvent((int)GameDefine.GameEvent.Level_EatingFlower, OnGetFlower);
        SubscribeEvent((int)GameDefine.GameEvent.Level_FlowerFade, OnFlowerFade);
        SubscribeEvent(CmdEvent.UpdateGameState, OnGetGameSignal);
        SubscribeEvent((int)GameDefine.GameEvent.Level_FinFlowerAlert, OnFlowerBlink);
        SubscribeEvent((int)GameDefine.GameEvent.Level_FinFlowerHide, OnFeverTimeout);
        SubscribeEvent(-59003, OnReady);
        SubscribeEvent(-77000, OnShowRecommand);
		SubscribeEvent(CmdEvent.MtgNativeLoaded, OnMtgNativeLoaded);
		coverImage = Child[Img_AdCover].GetComponent<Image>();
		iconImage = Child[Img_AdIcon].GetComponent<Image>();
		Show(Ctn_NativeAd, false);
    }
	
	/// <summary>
	/// Fills the ad texts from the campaign, then converts the two corner markers Ctn_LT and Ctn_RB
	/// from world to screen space. Unity screen coordinates start at the bottom left, so y is
	/// flipped. Example: with Screen.height 1920, a top-left marker at y 1500 and a bottom-right
	/// one at y 1200, the rect gets y 420 and height 300.
	/// </summary>
	bool OnMtgNativeLoaded(IEvent evt)
	{
		Debug.Log ("UILevelInfo.OnMtgNativeLoaded 1");
		CmdEvent.MtgNativeLoadedArgs arg = (evt.Args as CmdEvent.MtgNativeLoadedArgs);
		if (arg.PanelId != PanelId)
			return false;
		Debug.Log ("UILevelInfo.OnMtgNativeLoaded 2");
		MTGCampaign camp = arg.Campaign;
		IconImage = arg.IconImage;
		CoverImage = arg.CoverImage;
		
		SetText (Txt_AdTitle, camp.appName);
		SetText (Txt_AdSocialContext, camp.appDesc);
		SetText (Txt_AdCta, camp.adCall);
		Debug.Log("UILevelInfo.OnMtgNativeLoaded 3: " + Child[Ctn_LT].transform.position + Child[Ctn_RB].transform.position + 
			MonoBehaviourSingleton<UISystem>.GetSingleton().canvas.scaleFactor);
		
		Camera camera = MonoBehaviourSingleton<UISystem>.GetSingleton().Camera;
		Vector3 ltScreenPos = camera.WorldToScreenPoint(Child[Ctn_LT].transform.position);
		Vector3 rbScreenPos = camera.WorldToScreenPoint(Child[Ctn_RB].transform.position);
		
		Debug.Log("UILevelInfo.OnMtgNativeLoaded 4: " + ltScreenPos + rbScreenPos +
			Screen.width + " | " + Screen.height);
		float adXOnScreen = ltScreenPos.x;
		float adYOnScreen = Screen.height - ltScreenPos.y;
		float adWidth = rbScreenPos.x - ltScreenPos.x;
		float adHeight = ltScreenPos.y - rbScreenPos.y;
		AdRect = new Rect(adXOnScreen, adYOnScreen, adWidth, adHeight);

		// The rect is registered now only if this panel is on top; otherwise SetVisible registers
		// it when the panel returns to the top.
		if (isShowingTop)
			MonoBehaviourSingleton<UPSDKMgr>.GetSingleton().RegisterUIView(AdRect, PanelId);
		Show(Ctn_NativeAd, true);

		return false;
	}

    /// <summary>
    /// Builds a transparent touch button the size of the ad block. The size is the world-space
    /// difference between the corner markers, and the button is drawn at the local origin of
    /// Ctn_NativeAd.
    /// </summary>
    private void DrwaMVButtonJustForiOS()
    {
        GameObject adObject = Child[Ctn_NativeAd];
        float x_length = Child[Ctn_RB].transform.position.x - Child[Ctn_LT].transform.position.x;
        float y_length = Child[Ctn_LT].transform.position.y - Child[Ctn_RB].transform.position.y;
        Vector3 position = new Vector3(0, 0, 0);
        Vector2 size = new Vector2(x_length, y_length);
        Debug.Log("DrwaMVButtonJustForiOS worldpos2: " + position + size +
            MonoBehaviourSingleton<UISystem>.GetSingleton().canvas.scaleFactor);
        coverViewButtonForiOS = new MTGButton();
        coverViewButtonForiOS.DrawMVButton(adObject.transform, position, size, Color.clear);
        coverViewButtonForiOS.Touched = delegate (string campaign)
        {
            Debug.Log("coverViewButtonForiOS  Tapped");
        };

        EventUtil.CheckEvent("LevelFinish_Native_Check");
    }

    /// <summary>
    /// OnGUI can run several times per frame, so the sprite assignment is repeated on each call. It
    /// does nothing until an ad has supplied sprites.
    /// </summary>
    private void OnGUI()
    {
        if (CoverImage != null)
        {
            coverImage.sprite = CoverImage;
        }

        if (IconImage != null)
        {
            iconImage.sprite = IconImage;
        }
    }

    /// <summary>
    /// Re-registers the stored AdRect each time the panel becomes visible. After ClearNativeAd this
    /// is an empty rect.
    /// </summary>
    public override void SetVisible()
	{
		Debug.Log ("UILevelInfo.SetVisible");
		MonoBehaviourSingleton<UPSDKMgr>.GetSingleton ().RegisterUIView (AdRect, PanelId);
	}	
	
	public override void OnShowingBehind ()
	{
		Debug.Log ("UILevelInfo.OnShowingBehind");
		MonoBehaviourSingleton<UPSDKMgr>.GetSingleton ().UnRegisterUIView ();
	}	

    /// <summary>
    /// Shows a random recommended stick when any are available, then requests a new native ad for
    /// this panel. The event argument is never read, which lets OnLevelUpAnimEnd call this with
    /// null.
    /// </summary>
    bool OnShowRecommand(IEvent evt)
    {
        List<GameConfigUnlock> rcmds = MonoBehaviourSingleton<GameUser>.GetSingleton().GetRecommandSticks(false);
        if (rcmds.Count > 0)
        {
            UIUtil.LoadUI("UI_Recommand", Vector3.zero, transform).AddComponent<UIRecommand>().StickConfig = GameUtil.RandomOne(rcmds);
        }
        MonoBehaviourSingleton<UPSDKMgr>.GetSingleton().LoadNativeAd(PanelId);
        return true;
    }

    bool OnReady(IEvent evt)
    {
        ReadyToGoOn();
        return true;
    }

    /// <summary>
    /// For QUICK flowers the buff bar blinks and then hides 5 seconds later through DelayBuff.
    /// Other types only blink here.
    /// </summary>
    bool OnFeverTimeout(IEvent evt)
    {
        BuffAnimator.SetTrigger("Blink");
        var args = evt.Args as CmdEvent.FlowerEventArgs;
        if (args.Type == Flower.TYPE.QUICK)
            StartCoroutine(DelayBuff());
        return true;
    }

    bool OnFlowerBlink(IEvent evt)
    {
        BuffAnimator.SetTrigger("Blink");
        return true;
    }

    IEnumerator DelayBuff()
    {
        yield return new WaitForSeconds(5.0f);
        BuffAnimator.SetTrigger("hide");
    }

    /// <summary>
    /// GameStart shows the running score. GameReady hides it and the tutorial and clears the fever
    /// count for the new round.
    /// </summary>
    bool OnGetGameSignal(IEvent evt)
    {
        var args = (evt.Args as CmdEvent.GameSignalArgs);
        switch (args.Signal)
        {
            case GameConst.GameState.GameStart:
                Show(Txt_MaxScore, true);
                SetText(Txt_MaxScore, MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.Score.ToString());
                break;
            case GameConst.GameState.GameReady:
                Show(Txt_MaxScore, false);
                Show(Txt_Tutorial, false);
                FeverCnt = 0;
                break;
        }
        return false;
    }

    /// <summary>
    /// A QUICK flower owns the whole buff bar, so fading hides the bar through the animator. For
    /// other types only the slot given by args.Index is switched off.
    /// </summary>
    bool OnFlowerFade(IEvent evt)
    {
        var args = (evt.Args as CmdEvent.FlowerEventArgs);
        if (args.Type == Flower.TYPE.QUICK)
            BuffAnimator.SetTrigger("hide");
        else
            Buffs[args.Index].gameObject.SetActive(false);
        return true;
    }

    /// <summary>
    /// Idempotent through InitedFever. It wraps each buff slot child in an IUIWidget with a normal
    /// and a red "on" layer, keeping Buffs in slot order so args.Index can index it directly.
    /// </summary>
    void InitFever()
    {
        if (InitedFever)
            return;
        InitedFever = true;
        for (int i = 0; i < Ctn_Buff_COUNT; ++i)
        {
            var item = Child[Ctn_Buff_PREFIX + i].AddComponent<IUIWidget>();
            item.Install(new string[] { "Buff_Bg", "Buff_On", "Buff_On_Red" });
            item.Show("Buff_On_Red", false);
            Buffs.Add(item);
        }
        AnimateEvent ae = Child[Txt_Buff].GetComponent<AnimateEvent>() ?? Child[Txt_Buff].gameObject.AddComponent<AnimateEvent>();
        ae.onAnimateFinish = OnFeverAnimEnd;
    }

    /// <summary>
    /// Hides the buff text when its animation ends. The same callback is assigned again after the
    /// end of the frame instead of at once.
    /// </summary>
    void OnFeverAnimEnd()
    {
        Show(Txt_Buff, false);
        StartCoroutine(DelayAddEvent(Child[Txt_Buff].GetComponent<AnimateEvent>(), OnFeverAnimEnd));
    }

    IEnumerator DelayAddEvent(AnimateEvent ae, AnimateEvent.VoidDelegate cb)
    {
        yield return new WaitForEndOfFrame();
        ae.onAnimateFinish = cb;
    }

    /// <summary>
    /// For QUICK flowers allDone stays true. For other types it becomes true only when no buff slot
    /// is still active. The fever UI is reset only if all slots are done and the buff text is
    /// showing. The camera stop animation plays either way.
    /// </summary>
    bool OnEndFever(IEvent evt)
    {
        bool allDone = true;
        var args = (evt.Args as CmdEvent.FlowerEventArgs);

        if (args.Type != Flower.TYPE.QUICK)
        {
            Buffs[args.Index].gameObject.SetActive(false);
            allDone = (Buffs.Find(b => b.gameObject.activeSelf) == null) ? true : false;
        }

        if (allDone && GetVisible(Txt_Buff))
        {
            FeverCnt = 0;
            BuffAnimator.SetTrigger("hide");
            Show(Txt_Buff, false);
        }

        MonoBehaviourSingleton<GameSceneMgr>.GetSingleton().PlayCamFeverStopAnim();
        return true;
    }

    /// <summary>
    /// The buff text and camera start animation appear only for non-QUICK fever, and only if the
    /// text is hidden, so later events in the same fever do not restart them.
    /// </summary>
    bool OnStartFever(IEvent evt)
    {
        BuffAnimator.SetTrigger("Idle");
        var args = (evt.Args as CmdEvent.FlowerEventArgs);
        if (!GetVisible(Txt_Buff) && args.Type != Flower.TYPE.QUICK)
        {
            Show(Txt_Buff, true); //show buff time text
            MonoBehaviourSingleton<GameSceneMgr>.GetSingleton().PlayCamFeverStartAnim();
        }
        return true;
    }

    /// <summary>
    /// Each new flower resets FeverCnt. For QUICK the bar is redrawn with nothing lit. For other
    /// types, index 0 starts a fresh set: slots 1 and 2 are cleared, so Buffs must hold at least
    /// three entries. The slot for this flower is then shown unlit.
    /// </summary>
    bool OnGenFlower(IEvent evt)
    {
        FeverCnt = 0;
        BuffAnimator.SetTrigger("Idle");
        var args = (evt.Args as CmdEvent.FlowerEventArgs);
        if (args.Type == Flower.TYPE.QUICK)
        {
            UpdateFever(FeverCnt);
        }
        else
        {
            if (args.Index == 0)
            {
                Buffs[1].gameObject.SetActive(false);
                Buffs[2].gameObject.SetActive(false);
            }
            Buffs[args.Index].gameObject.SetActive(true);
            Buffs[args.Index].Show("Buff_On_Red", false);
            Buffs[args.Index].Show("Buff_On", false);
        }

        return true;
    }

    /// <summary>
    /// Each eaten flower raises FeverCnt by one. QUICK flowers light the first FeverCnt slots;
    /// other types light their own slot, in red for LENGTHEN. The heavy vibration (type 2) skips
    /// the 0.1 s throttle.
    /// </summary>
    bool OnGetFlower(IEvent evt)
    {
        EventUtil.CheckEvent("Buffer_Use");
        FeverCnt++;
        var args = (evt.Args as CmdEvent.FlowerEventArgs);
        if (args.Type == Flower.TYPE.QUICK)
        {
            UpdateFever(FeverCnt);
        }
        else
        {
            Buffs[args.Index].Show((args.Type == Flower.TYPE.LENGTHEN) ? "Buff_On_Red" : "Buff_On", true);
        }

        Vibrate(2);
        return true;
    }

    /// <summary>
    /// Lights the first feverCnt slots and clears the rest. Example: feverCnt 2 lights slots 0 and
    /// 1.
    /// </summary>
    void UpdateFever(int feverCnt)
    {
        for (int i = 0; i < Ctn_Buff_COUNT; ++i)
        {
            var item = Child[Ctn_Buff_PREFIX + i].GetComponent<IUIWidget>();
            item.Show("Buff_On", i < feverCnt);
        }
    }

    /// <summary>
    /// The tutorial hint comes back until KeyFirstPlay is stored, which happens on the first win in
    /// OnGameResult.
    /// </summary>
    bool GoRevive(IEvent evt)
    {
        MonoBehaviourSingleton<GameSceneMgr>.GetSingleton().SetMapState(GameConst.GameState.GameRevive);
        Show(Txt_Tutorial, !PlayerPrefs.HasKey(GameConst.KeyFirstPlay));
        if (FeverCnt > 0)
        {
            BuffAnimator.SetTrigger("Idle");
        }
        return true;
    }

    /// <summary>
    /// Acts only while the continue prompt is showing, which ReadyToGoOn sets up in mode A. The
    /// next level starts, and the overlay hides, inside the interstitial callback. The sub-UI
    /// buttons, any recommendation popup and the native ad are removed at once.
    /// </summary>
    void OnClick()
    {
        if (Child[Txt_Continue].activeSelf)
        {
            MonoBehaviourSingleton<UPSDKMgr>.GetSingleton().ShowInterstitialAd("Continue", "Level_Int_Click", "IntAds_Check", () =>
             {
                 MonoBehaviourSingleton<GameSceneMgr>.GetSingleton().AfterChgNextLevel(true);
                 Show(Txt_Continue, false);
                 Show(Img_Modal, false);
                 Show(Txt_Finish, false);
             });
            ObdetecSDK.OnInterstitialShow("tap_to_continue");
            Show(Btn_Stick, false);
            Show(Btn_Skin, false);
            UIRecommand rec = GetComponentInChildren<UIRecommand>();
            if (rec != null)
            {
                Destroy(rec.gameObject);
            }
			ClearNativeAd();
        }
    }
	
	/// <summary>
	/// Resets all native ad state on this panel and in the ad manager, so the next SetVisible
	/// registers an empty rect until a new ad loads.
	/// </summary>
	void ClearNativeAd ()
	{
		Show (Ctn_NativeAd, false);
		IconImage = null;
		CoverImage = null;
		AdRect = new Rect ();
		MonoBehaviourSingleton<UPSDKMgr>.GetSingleton ().ClearNativeAdState ();
	}

    void OnShowStick()
    {
        HideWhenShowSubUI();
        MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<UIStick>("UI_Stick");
    }

    void OnShowSkin()
    {
        HideWhenShowSubUI();
        MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<UISkin>("UI_Skin");
    }

    /// <summary>
    /// Clears the post-level overlay and hides the banner before a stick or skin screen opens.
    /// </summary>
    void HideWhenShowSubUI()
    {
        Show("Img_spot", false);
        Show(Btn_Stick, false);
        Show(Img_spot1, false);
        Show(Btn_Skin, false);
        Show(Txt_Continue, false);
        Show(Txt_MaxScore, false);
        MonoBehaviourSingleton<UPSDKMgr>.GetSingleton().HideBannerAd();
    }

    /// <summary>
    /// Every result hides the buff UI and checks the high score. A win normally sends
    /// LevelUpdate(true), which raises Exp, and resets the countdown. If the bonus switch is on,
    /// the level is not already a bonus level and Exp is a multiple of 4 (for example 8), the next
    /// level becomes a bonus level instead: no LevelUpdate is sent, so Exp stays unchanged and the
    /// countdown text appears.
    /// </summary>
    bool OnGameResult(IEvent evt)
    {
        var args = (evt.Args as CmdEvent.GameResultArgs);
        Debug.Log("UIMain.OnGameResult: " + args.Result);
        Show(Txt_Buff, false);//  隐藏buff倒计时
        BuffAnimator.SetTrigger("hide");//  隐藏 buff
        Show(Txt_Tutorial, false);
        ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent(-61000));
        if (args.Result)
        {
            EventUtil.CheckEvent("Level_Victory");
            FeverCnt = 0;
            PlayerPrefs.SetInt(GameConst.KeyFirstPlay, 1);
            Show(Txt_Finish, true);
            uint exp = MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.Exp;
            if (MonoBehaviourSingleton<GameUser>.GetSingleton().onOFFBonusScoreLevel == true && MonoBehaviourSingleton<GameUser>.GetSingleton().IsBonusScoreLevel == false && exp % 4 == 0)
            {
                MonoBehaviourSingleton<GameUser>.GetSingleton().IsBonusScoreLevel = true;
                Show(Ctn_Head, false);
                Show(Txt_CountDown, true);
            }
            else
            {
                Show(Txt_CountDown, false);
                Show(Ctn_Head, true);
                ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent(CmdEvent.LevelUpdate, new CmdEvent.LevelInfoUpdateArgs { Result = true }));
                MonoBehaviourSingleton<GameUser>.GetSingleton().IsBonusScoreLevel = false;
                MonoBehaviourSingleton<GameUser>.GetSingleton().isStartCountDown = false;
                TotalTime = 119;
                SetText(Txt_CountDown, "02:00");
            }
            MonoBehaviourSingleton<GameSceneMgr>.GetSingleton().GameWin();
            MonoBehaviourSingleton<GameSceneMgr>.GetSingleton().SetMapState(GameConst.GameState.GameIdle);
            // ReadyToGoOn is passed as the callback, so the HUD waits for the level change before
            // offering to continue.
            MonoBehaviourSingleton<GameSceneMgr>.GetSingleton().PreChgNextLevel(true, ReadyToGoOn);
        }
        else
        {
            EventUtil.CheckEvent("Death_Id", new Dictionary<string, string> { ["mapId"] = MonoBehaviourSingleton<GameSceneMgr>.GetSingleton().CrtLevel.ToString() });
            ObdetecSDK.LogCustomEvent("deathEvent", "{level:" + MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.Exp + "}");
            // Without a relive, the loss sends LevelUpdate(false) to adjust experience now. The
            // relive screen loads in both cases.
            if (!MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.HasRelive)
            {
                FeverCnt = 0;
                EventUtil.CheckEvent("Game_Finish");
                ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent(CmdEvent.LevelUpdate, new CmdEvent.LevelInfoUpdateArgs { Result = false }));
            }
            MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<UIRelive>("UI_Relive");
        }
        return true;
    }

    /// <summary>
    /// In mode A the level change waits for a tap on the full-screen modal, which OnClick handles.
    /// Otherwise it continues at once.
    /// </summary>
    void ReadyToGoOn()
    {
        if (MonoBehaviourSingleton<FireBaseMgr>.GetSingleton().IsFeverModeA)
        {
            Show(Txt_Continue, true);//激活continue
            Show(Btn_Stick, true);
            Show(Btn_Skin, true);
            Show(Img_Modal, true);//允许全屏触发点击事件
        }
        else
        {
            Show(Txt_Finish, false);
            MonoBehaviourSingleton<GameSceneMgr>.GetSingleton().AfterChgNextLevel(true);
        }
    }

    /// <summary>
    /// The first score in a bonus level starts the countdown, and isStartCountDown keeps it from
    /// starting twice. Points are multiplied by 9 in a bonus level and doubled for bonus hits.
    /// Example: 5 points on a bonus level from a bonus hit give 5 × 9 × 2 = 90.
    /// </summary>
    bool OnGameScore(IEvent evt)
    {
        if (MonoBehaviourSingleton<GameUser>.GetSingleton().isStartCountDown == false && MonoBehaviourSingleton<GameUser>.GetSingleton().IsBonusScoreLevel)
        {
            MonoBehaviourSingleton<GameUser>.GetSingleton().isStartCountDown = true;
            StartCoroutine(CountDown());
        }
        Show(Txt_MaxScore, true);
        Show(Txt_Tutorial, !PlayerPrefs.HasKey(GameConst.KeyFirstPlay));
        var args = (evt.Args as CmdEvent.GameScoreArgs);
        int score = args.Score;
        if (MonoBehaviourSingleton<GameUser>.GetSingleton().IsBonusScoreLevel)
        {
            score = score * 9;
        }
        if (args.IsBonus)
        {
            score *= 2;
        }
        MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.Score += score;
        SetText(Txt_MaxScore, MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.Score.ToString());

        // add new score
		var origin = Child[Txt_AddScore];
        // The template is switched on only while it is cloned, so the copy starts active, and is
        // switched off again afterwards. Each copy gets its own AnimateEvent and is queued in
        // AddScoreAnimArr.
        origin.SetActive(true);
        AnimateEvent ae = Instantiate(origin, Child[Ctn_AddScore].transform).AddComponent<AnimateEvent>();
        var addScoreText = ae.GetComponentInChildren<Text>();
        addScoreText.text = "+" + score;
        if (args.IsBonus || MonoBehaviourSingleton<GameUser>.GetSingleton().IsBonusScoreLevel)
        {
            addScoreText.color = Color.red;
        }
        // Random offset from the template position, so quick successive labels do not stack
        // exactly on top of each other.
        int px = GameUtil.Random.Next(180) - 90;
        int py = GameUtil.Random.Next(70) - 70;
        RectTransform rTrans = ae.transform as RectTransform;
        var oldAP = rTrans.anchoredPosition;
        rTrans.anchoredPosition = new Vector2(oldAP.x + px, oldAP.y + py); //add random position
        AddScoreAnimArr.Add(ae);
        ae.onAnimateFinish = OnAddScoreAnimEnd;
        origin.SetActive(false);
        Vibrate();
        return true;
    }

    /// <summary>
    /// Does nothing when vibration is off. Type 1 is throttled to one impact per 0.1 s: scores at
    /// 1.00 s and 1.05 s give one buzz. Type 2 is a heavy impact with an optional Android duration,
    /// and any other type gives a long heavy impact.
    /// </summary>
    void Vibrate(int type = 1, long androidDurationMS = -1)
    {
        if (!MonoBehaviourSingleton<GameUser>.GetSingleton().GetVibeState())
            return;
        if (type == 1)
        {
            float nowTs = Time.time;
            if (nowTs - VibTs >= 0.1f)
            {
                VibTs = Time.time;
                ScriptableSingleton<VibrationUtils>.GetSingleton().Impact();
            }
        }
        else if (type == 2)
        {
            ScriptableSingleton<VibrationUtils>.GetSingleton().HeavyImpact(androidDurationMS);
        }
        else
        {
            ScriptableSingleton<VibrationUtils>.GetSingleton().LongHeavyImpact();
        }
    }

    /// <summary>
    /// Destroys the oldest queued label rather than the one whose animation fired. The two are the
    /// same when labels finish in the order they were created.
    /// </summary>
    void OnAddScoreAnimEnd()
    {
        var ae = AddScoreAnimArr[0];
        AddScoreAnimArr.Remove(ae);
        Destroy((ae as AnimateEvent).gameObject);
    }

    /// <summary>
    /// On a win, the level for the current Exp is stored in OldLevel before Exp is raised and
    /// saved. UpdatePanel then compares the new level against it to detect a level-up. A loss
    /// delegates to UpdateExp. The result is passed on as 1 or 0.
    /// </summary>
    bool UpdateLevelInfo(IEvent evt)
    {
        CmdEvent.LevelInfoUpdateArgs args = evt.Args as CmdEvent.LevelInfoUpdateArgs;
        if (args.Result)
        {
            OldLevel = MonoBehaviourSingleton<GameUser>.GetSingleton().GetLevelByExp(MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.Exp);
            MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.Exp++; //win go on
            MonoBehaviourSingleton<GameUser>.GetSingleton().SaveData();
            Show(Ctn_Head, true);
        }
        else
        {
            MonoBehaviourSingleton<GameUser>.GetSingleton().UpdateExp();
        }
        UpdatePanel(MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.Exp, args.Result ? 1 : 0);
        return true;
    }

    /// <summary>
    /// Builds the level-progress widgets once, guarded by InitedComp, each with NoPass, Pass and
    /// Now layers.
    /// </summary>
    void InitComp()
    {
        if (InitedComp)
            return;
        InitedComp = true;
        for (int i = 0; i < TOTAL_LEVEL_COUNT; ++i)
        {
            var item = Child[Ctn_Level_PREFIX + i].AddComponent<IUIWidget>();
            item.Install(new string[] { "NoPass", "Pass", "Now" });
        }
    }

    /// <summary>
    /// Mode B gets the previous experience, never below 0, and animates only on a win with Exp
    /// above 1. A level-up takes priority: it grants a relive, shows the old and next level numbers
    /// and plays the win sequence. A plain win (res 1) loads a native ad and scatters flowers. A
    /// res of -1 does neither.
    /// </summary>
    void UpdatePanel(uint exp, int res = -1)
    {
        NowLvl = MonoBehaviourSingleton<GameUser>.GetSingleton().GetLevelByExp(exp);
        if (MonoBehaviourSingleton<FireBaseMgr>.GetSingleton().IsFeverModeA)
            UpdateLevelIcon(exp);
        else
            UpdateLevelIconB(exp > 0 ? exp - 1 : 0, res > 0 && exp > 1);

        if (OldLevel != -1 && NowLvl > OldLevel)
        {
            EventUtil.CheckEvent("Level_Finish");
            Show(Btn_Stick, false);
            Show(Btn_Skin, false);
            MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.HasRelive = true;
            SetText(Txt_StartLvl, OldLevel.ToString());
            SetText(Txt_EndLvl, (OldLevel + 1).ToString());
            OldLevel = NowLvl;

            MonoBehaviourSingleton<UISoundHandler>.GetSingleton().playSound("uiaudios/LevelUp");

            StartCoroutine(PlayWinEft());
        }
        else if (res == 1)
        {
            MonoBehaviourSingleton<UPSDKMgr>.GetSingleton().LoadNativeAd(PanelId);
            StartCoroutine(ScatterFlowersEft());
        }
    }

    /// <summary>
    /// Widgets before index are marked passed, the one at index is current, and those after it are
    /// neither.
    /// </summary>
    void UpdateLevelIcon(uint exp) // 设置关卡顶部UI图标
    {
        InitComp();
        int index = MonoBehaviourSingleton<GameUser>.GetSingleton().GetLastExp(exp - 1);
        SetText(Txt_StartLvl, NowLvl.ToString());
        SetText(Txt_EndLvl, (NowLvl + 1).ToString());
        
        IUIWidget item;
        for (int i = 0; i < TOTAL_LEVEL_COUNT; ++i)
        {
            item = Child[Ctn_Level_PREFIX + i].GetComponent<IUIWidget>();
            if (i < index)
            {
                item.Show("Pass", true);
                item.Show("Now", false);            
            }
            else if (i == index)
            {
                item.Show("Pass", false);
                item.Show("Now", true);
            }
            else
            {
                item.Show("Pass", false);
                item.Show("Now", false);
            }
        }
    }

    /// <summary>
    /// On a non-win, the icons are laid out without animation, rotated by exp % 4: icon (exp % 4 +
    /// i) % 5 goes to slot i. Example: exp 6 gives 2, so icons 2, 3, 4, 0, 1 fill slots 0 to 4.
    /// </summary>
    void UpdateLevelIconB(uint exp, bool isWin)
    {
        int ICON_COUNT = 5;
        if (LevelIcons.Count == 0)
        {
            for(int i = 0; i < ICON_COUNT; ++i)
            {
                LevelIcons.Add(Child[Ctn_Level_PREFIX + i].transform.position);
            }
        }

        if (isWin)
        {
            StartCoroutine(MoveLevelIcon(exp, ICON_COUNT));
        }
        else
        {
            uint temp = exp % 4;
            for(int i = 0; i < ICON_COUNT; ++i)
            {
                long index = temp % ICON_COUNT;
                Child[Ctn_Level_PREFIX + index].transform.position = LevelIcons[i];
                temp++;
            }
            SetText("Txt_Times", "x" + MonoBehaviourSingleton<GameUser>.GetSingleton().GetLevelInfo(0).scoreBonus);
            SetText("Txt_times", "x" + MonoBehaviourSingleton<GameUser>.GetSingleton().GetLevelInfo(4).scoreBonus);
        }
    }

    /// <summary>
    /// Every fourth level first shows the bonus container for 3.5 s. Then the icons step one slot
    /// left: each of four icons jumps to slot i + 1 and tweens to slot i. The icon left over
    /// disappears for 0.3 s and reappears in the last slot. Example: exp 5 moves icons 1 to 4 and
    /// wraps icon 0 to the end.
    /// </summary>
    private IEnumerator MoveLevelIcon(uint exp, int totalCount)
    {
        if (exp % 4 == 0)
        {
            Show("Ctn_Level_4", false);
            Show("Ctn_Level_5", true);
            Child["Ctn_Level_5"].GetComponentInChildren<Text>().text = "x" + MonoBehaviourSingleton<GameUser>.GetSingleton().GetLevelInfo(0).scoreBonus;
            yield return new WaitForSeconds(3.5f);
        }
        uint start = exp % 4;
        for (int i = 0; i < totalCount - 1; ++i)
        {
            long index = start % totalCount;
            Child[Ctn_Level_PREFIX + index].transform.position = LevelIcons[i + 1];
            iTween.MoveTo(Child[Ctn_Level_PREFIX + index], LevelIcons[i], 1f);
            start++;
        }
        start = start % (uint)totalCount;
        Child[Ctn_Level_PREFIX + start].SetActive(false);
        yield return new WaitForSeconds(0.3f);
        Child[Ctn_Level_PREFIX + start].SetActive(true);
        Child[Ctn_Level_PREFIX + start].transform.position = LevelIcons[totalCount - 1];
        

        SetText("Txt_Times", "x" + MonoBehaviourSingleton<GameUser>.GetSingleton().GetLevelInfo(0).scoreBonus);
        SetText("Txt_times", "x" + MonoBehaviourSingleton<GameUser>.GetSingleton().GetLevelInfo(4).scoreBonus);

        Show("Ctn_Level_5", false);

        // On every fourth level, two tips follow each other: each lives 1 s, with a 1.6 s gap
        // between them.
        if (exp % 4 == 0)
        {
            GameObject tip = UIUtil.LoadUI("UI_TutorialTip", Vector3.zero, this.transform);
            tip.GetComponentInChildren<Text>().text = MonoBehaviourSingleton<Lang>.GetSingleton().GetText("Score_Up_Tips");
            GameObject.Destroy(tip, 1f);

            yield return new WaitForSeconds(1.6f);
            tip = UIUtil.LoadUI("UI_TutorialTip", Vector3.zero, this.transform);
            tip.GetComponentInChildren<Text>().text = MonoBehaviourSingleton<Lang>.GetSingleton().GetText("Speed_Up_Tips");
            GameObject.Destroy(tip, 1f);
        }
    }

    /// <summary>
    /// Formats minutes and zero-padded seconds once per second. Example: 65 shows "01:05". The loop
    /// also stops if isStartCountDown is cleared, but only reaching 0 ends the bonus level.
    /// </summary>
    IEnumerator CountDown()
    {
        while (MonoBehaviourSingleton<GameUser>.GetSingleton().isStartCountDown == true && TotalTime > 0)
        {
            if (TotalTime % 60 < 10)
            {
                secondTimeString = "0" + TotalTime % 60;
            }
            else
            {
                secondTimeString = String.Empty + TotalTime % 60;
            }
            TotalTimeString = "0" + TotalTime / 60 + ":" + secondTimeString;
            SetText(Txt_CountDown, TotalTimeString);
            yield return new WaitForSeconds(1.0f);
            TotalTime--;
        }
        if (TotalTime == 0)
        {
            // StopAllCoroutines halts every coroutine started on this component. The lines after
            // it still run in this step and send a winning Level_Result, which OnGameResult
            // handles as a normal win that leaves the bonus level.
            StopAllCoroutines();
            MonoBehaviourSingleton<GameUser>.GetSingleton().isStartCountDown = false;
            ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent((int)GameDefine.GameEvent.Level_Result, new CmdEvent.GameResultArgs { Result = true }));
        }
    }

    /// <summary>
    /// Short win effect after a plain win without a level-up: sound, a 1 s heavy vibration, and the
    /// B effect container shown for 2 s.
    /// </summary>
    private IEnumerator ScatterFlowersEft()
    {
        MonoBehaviourSingleton<UISoundHandler>.GetSingleton().playSound("uiaudios/LevelUp");
        Vibrate(2, 1000);
        var efx = Ctn_WinEffectB;
        Show(efx, true);
        yield return new WaitForSeconds(2f);
        Show(efx, false);
    }

    /// <summary>
    /// After the same 2 s effect, shows the old, new and next level numbers and starts the level
    /// animation. Its finish callback is OnLevelUpAnimEnd.
    /// </summary>
    private IEnumerator PlayWinEft()
    {
        MonoBehaviourSingleton<UISoundHandler>.GetSingleton().playSound("uiaudios/LevelUp");
        Vibrate(2, 1000);
        var efx = Ctn_WinEffectB;
        Show(efx, true);
        yield return new WaitForSeconds(2f);
        Show(efx, false);

        SetText(Txt_StartLvl, (NowLvl - 1).ToString());
        SetText(Txt_AnimLvl, NowLvl.ToString());
        SetText(Txt_EndLvl, (NowLvl + 1).ToString());
        if (Child.ContainsKey(Ctn_Level_Anim))
        {
            var lvlEft = Child[Ctn_Level_Anim];
            var lvlAe = lvlEft.GetComponent<AnimateEvent>() ?? lvlEft.gameObject.AddComponent<AnimateEvent>();
            lvlAe.onAnimateFinish = OnLevelUpAnimEnd;
            Show(Ctn_Level_Anim, true);
        }
    }

    /// <summary>
    /// Hides the level animation and assigns the callback again after the end of the frame. A new
    /// stick unlock (index &gt;= 0) opens the unlock screen. The recommendation opens only when no
    /// unlock screen is present.
    /// </summary>
    void OnLevelUpAnimEnd()
    {
        SetText(Txt_StartLvl, NowLvl.ToString());
        if (Child.ContainsKey(Ctn_Level_Anim))
        {
            Show(Ctn_Level_Anim, false);
            StartCoroutine(DelayAddEvent(Child[Ctn_Level_Anim].GetComponent<AnimateEvent>(), OnLevelUpAnimEnd));
        }
        int newStick = MonoBehaviourSingleton<GameUser>.GetSingleton().CheckSticks();
        if (newStick >= 0)
        {
            MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<UIUnlockStick>("UI_Unlocked").StickConfig = MonoBehaviourSingleton<GameConfig>.GetSingleton().GetStick(newStick);
        }
        if (!MonoBehaviourSingleton<UISystem>.GetSingleton().hasWidgetByClass<UIUnlockStick>())
        {
            OnShowRecommand(null);
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Raises HighestScore only when the running score beats it, then sends a ReportScore event
    /// with the new best.
    /// </summary>
    bool UpdateMaxScore(IEvent evt)
    {
        if (MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.HighestScore < MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.Score)
        {
            MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.HighestScore = MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.Score;
            CmdEvent.ReportScoreArgs arg = new CmdEvent.ReportScoreArgs
            {
                Board = "YOUR_LEADERBOARD_ID",
                Score = MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.HighestScore
            };
            ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent(CmdEvent.ReportScore, arg));
        }
        return true;
    }
}
