/*
 * Base screen for browsing unlockable items: Start wires the close, buy-all and try buttons,
 * builds one item view per AllSticks entry, hides the map container and level header, and loads a
 * preview model. Clicking an item selects and previews it, then either equips it through the
 * overridable TryUse or shows what unlocks it. The try button plays a reward ad that grants a
 * one-hour trial for sticks or a permanent unlock for other subtypes. The buy-all purchase is sent
 * as an engine event, and its completion arrives through OnPurchaseFinish.
 */
using System;
using System.Collections.Generic;
using renrivel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIUnlock : UI_StickBase
{
    /// <summary>
    /// Engine event ids: PurchaseEvent is sent to request the buy-all purchase, and
    /// PurchaseFinishEvent is subscribed to learn its result.
    /// </summary>
    private const int PurchaseEvent = -52000;
    private const int PurchaseFinishEvent = -52003;
    private const int UISceneLayer = 11;

    protected string ItemUI = "UI_ItemStick";
    protected string RewardAd = "bump_rv_allpendulum_iOS";
    protected string UIModel = "UIModel";
    protected UIModelStick Model;
    public bool OpenStartUI = false;
    protected string ProductName;
    /// <summary>
    /// Item views currently on screen; UpdateSticks destroys and rebuilds them.
    /// </summary>
    protected List<UIItemStick> Sticks = new List<UIItemStick>();
    protected GameConfigUnlock CurrentStick;
    protected List<GameConfigUnlock> AllSticks;

    protected virtual void Start()
    {
        AddButtonOnClick(Btn_Close, Close);
        AddButtonOnClick(Btn_getAll, OnGetAll);
        AddButtonOnClick(Btn_try, OnTry);
        Show(Plh_jindutiao, false);
        Show(Btn_try, false);
        // The buy-all button stays visible until the ProductName purchase is owned.
        Show(Btn_getAll, !MonoBehaviourSingleton<GameUser>.GetSingleton().HasBought(ProductName));
        SetText(Txt_Require, string.Empty);
        SubscribeEvent(PurchaseFinishEvent, OnPurchaseFinish);
        UpdateSticks();
        MonoBehaviourSingleton<GameSceneMgr>.GetSingleton().MapCtn.gameObject.SetActive(false);
        MonoBehaviourSingleton<UISystem>.GetSingleton().getWidgetByClass<UILevelInfo>().Show("Ctn_Head", false);

        var model = NBAssetBundleManager.GetSingleton().LoadAsset<GameObject>("ui", UIModel);
        Model = Instantiate(model).AddComponent<UIModelStick>();
        UIUtil.SetLayer(Model.transform, UISceneLayer);
        Model.SetData(CurrentStick);
    }

    protected virtual void Update()
    {
    }

    void Close()
    {
        CloseSelf();
        // The preview model was instantiated without a parent, so it is destroyed explicitly here.
        Destroy(Model.gameObject);
        // OpenStartUI chooses between returning to the start screen and restoring the level-info
        // buttons along with the banner ad.
        if (OpenStartUI)
        {
            MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<UIStart>("UI_Start");
        }
        else
        {
            var levelInfo = MonoBehaviourSingleton<UISystem>.GetSingleton().getWidgetByClass<UILevelInfo>();
            levelInfo.Show("Btn_Stick", true);
            levelInfo.Show("Btn_Skin", true);
            levelInfo.Show("Txt_Continue", true);
            levelInfo.Show("Txt_MaxScore", true);
            MonoBehaviourSingleton<UPSDKMgr>.GetSingleton().ShowBannerAd();
        }
        MonoBehaviourSingleton<GameSceneMgr>.GetSingleton().MapCtn.gameObject.SetActive(true);
        MonoBehaviourSingleton<UISystem>.GetSingleton().getWidgetByClass<UILevelInfo>().Show("Ctn_Head", true);
        // Reapplies the current skin, which may have changed on this screen.
        MonoBehaviourSingleton<GameSceneMgr>.GetSingleton().UpdateSkin(MonoBehaviourSingleton<GameUser>.GetSingleton().GetCurrentSkin());
    }

    protected void UpdateSticks()
    {
        // Destroy is deferred to the end of the frame, so the old views briefly coexist with the
        // new ones.
        Sticks.ForEach((s) =>
        {
            Destroy(s.gameObject);
        });
        Sticks.Clear();
        for (int i = 0; i < AllSticks.Count; i++)
        {
            var item = UIUtil.LoadUI(ItemUI, Vector3.zero, Child[Plh_Content].transform).AddComponent<UIItemStick>();
            Sticks.Add(item);
            item.StickConfig = AllSticks[i];
            item.Select(CurrentStick == item.StickConfig);
            // item is declared inside the loop, so each click handler sees its own entry.
            item.AddButtonOnClick(item.GetComponent<Button>(), () =>
            {
                OnClickItem(item.StickConfig);
            });
        }
    }

    protected virtual void OnClickItem(GameConfigUnlock StickConfig)
    {
        // Entries not flagged isNormal ignore clicks.
        if (!StickConfig.isNormal)
        {
            return;
        }

        Show(Plh_jindutiao, false);
        Show(Btn_try, false);
        SetText(Txt_Require, string.Empty);
        SetText(Txt_Time, string.Empty);
        Sticks.ForEach((s) =>
        {
            s.Select(s.StickConfig == StickConfig);
        });
        // CurrentStick is set before TryUse, which subclasses may read instead of their argument.
        CurrentStick = StickConfig;
        Model.SetData(CurrentStick);
        
        // Selecting an entry clears its newStick marker.
        PlayerPrefs.DeleteKey("newStick" + CurrentStick.typeId);
        if (!TryUse(StickConfig))
        {
            switch (StickConfig.unlockType)
            {
                case GameConfigUnlock.UNLOCKTYPE.LEVEL:
                    Show(Plh_jindutiao ,true);
                    // For example, a current level of 3 with unlockRequire 5 shows 3/5 in
                    // Txt_jifen.
                    SetText(Txt_huodeijifen, "Unlock_Level", StickConfig.unlockRequire.ToString());
                    string levelValue = MonoBehaviourSingleton<GameUser>.GetSingleton().GetCurrentLevel() + "/" + StickConfig.unlockRequire;
                    SetText(Txt_jifen, levelValue);
                    break;
                case GameConfigUnlock.UNLOCKTYPE.SCORE:
                    Show(Plh_jindutiao, true);
                    SetText(Txt_huodeijifen, "Unlock_Score", StickConfig.unlockRequire.ToString());
                    SetText(Txt_jifen, MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.Score + "/" + StickConfig.unlockRequire);
                    break;
                // Ad entries offer the try button; other unlock types add no requirement text.
                case GameConfigUnlock.UNLOCKTYPE.AD:
                    SetText(Txt_Require, (StickConfig.subType == GameConfigUnlock.SUBTYPE.STICK) ? "Unlock_Reward" : "Unlock_Reward2");
                    Show(Btn_try, true);
                    break;
            }
        }
    }
    
    protected virtual bool TryUse(GameConfigUnlock itemConfig)
    {
        return false;
    }

    void OnGetAll()
    {
        // Expects an iap entry whose sku equals ProductName; without one, product is null and the
        // next line throws.
        var product = MonoBehaviourSingleton<GameConfig>.GetSingleton().ConfigAll.iaps.Find(i => i.sku.Equals(ProductName));
        EventUtil.CheckEvent(product.eventName);
        ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent(PurchaseEvent, new CmdEvent.PurchaseArgs() { ProductName = ProductName }));
    }

    void OnTry()
    {
        EventUtil.CheckEvent(CurrentStick.eventName);
        MonoBehaviourSingleton<UPSDKMgr>.GetSingleton().showRewardAd(RewardAd, string.Empty, () =>
        {
            // Sticks only get a trial: they are equipped without joining UnlockedSticks.
            if (CurrentStick.subType == GameConfigUnlock.SUBTYPE.STICK)
            {
                SetText(Txt_Require, "Unlock_Experience");
                MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.CurrentStick = CurrentStick.typeId;
            }
            else
            {
                SetText(Txt_Require, string.Empty);
                // unlock stick
                MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.UnlockedSticks.Add(CurrentStick.typeId);
				if (CurrentStick.subType == GameConfigUnlock.SUBTYPE.SKIN)
				{
					MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.CurrentSkin = CurrentStick.typeId;
				}
				else if (CurrentStick.subType == GameConfigUnlock.SUBTYPE.DECORATION)
				{
					MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.CurrentDeco = CurrentStick.typeId;
				}
            }
            MonoBehaviourSingleton<GameUser>.GetSingleton().SaveData();
            Show(Btn_try, false);
            Sticks.ForEach((s) => s.UpdateStatus());
            // The expiry is stored in Unix seconds as now plus 3600, under typeId_try, for every
            // subtype; UIStick.Update counts it down.
            int expireTime = (int)(DateTime.Now.AddHours(1).Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds);
            PlayerPrefs.SetInt(CurrentStick.typeId + "_try", expireTime);
        });
    }

    bool OnPurchaseFinish(IEvent iev)
    {
        // After the purchase, every item view refreshes, and the buy-all, progress and lock panels
        // are hidden.
        Show(Btn_getAll, false);
        Show(Plh_jindutiao, false);
        Show(Plh_locked, false);
        Sticks.ForEach((s) => s.UpdateStatus());
        return true;
    }
}
