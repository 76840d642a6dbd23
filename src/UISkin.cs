/*
 * Unlock screen for skins and decorations, built on UIUnlock. The ProductName field doubles as the
 * tab marker: "allskin" for skins and "alldeco" for decorations. Switching tabs reloads the item
 * list, the selected item, the buy-all price, the ad placement and the tab buttons. TryUse equips
 * an unlocked item into the slot that matches its subtype.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using renrivel;

public class UISkin : UIUnlock
{
    private Button BtnSkin;
    private Button BtnDeco;
    protected override void Start()
    {
        // These fields are filled before base.Start, which reads them to build the list.
        AllSticks = GameConfig.GetSingleton().ConfigAll.unlocks.FindAll(u => u.subType == GameConfigUnlock.SUBTYPE.SKIN);
        CurrentStick = GameConfig.GetSingleton().ConfigAll.unlocks.Find(u => u.typeId == GameUser.GetSingleton().UserInfo.CurrentSkin);
        ProductName = "allskin";
        SetText(Txt_money, "$" + GameConfig.GetSingleton().ConfigAll.iaps.Find(i => i.sku.Equals(ProductName)).price);
        ItemUI = "UI_ItemSkin";
        RewardAd = "bump_rv_skin_iOS";
        UIModel = "UIModel_1";

        // Clears the new-skin badge that UIStart shows from this key.
        PlayerPrefs.SetInt("hasNewSkin", 0);
        base.Start();
        // Both the stick and the decoration are applied so the preview shows the full current
        // look.
        Model.SetData(GameUser.GetSingleton().GetCurrentStick());
        Model.SetData(GameUser.GetSingleton().GetCurrentDeco());

        Install("Btn_Subject");
        Install("Btn_Decorate");
        BtnSkin = Child["Btn_Subject"].GetComponent<Button>();
        BtnDeco = Child["Btn_Decorate"].GetComponent<Button>();
        // The skin tab opens first, so its button is disabled; the active tab's button is always
        // the non-interactable one.
        BtnSkin.interactable = false;
        AddButtonOnClick("Btn_Subject", OnClickSkin);
        AddButtonOnClick("Btn_Decorate", OnClickDeco);
    }

    // Update is called once per frame
    protected override void Update()
    {

    }

    protected override bool TryUse(GameConfigUnlock itemConfig)
    {
        // A locked item changes nothing and returns false.
        if (GameUser.GetSingleton().IsUnlock(itemConfig))
        {
            // Any subtype other than SKIN is stored as the decoration.
            if (itemConfig.subType == GameConfigUnlock.SUBTYPE.SKIN)
            {
                GameUser.GetSingleton().UserInfo.CurrentSkin = itemConfig.typeId;
            }
            else
            {
                GameUser.GetSingleton().UserInfo.CurrentDeco = itemConfig.typeId;
            }
            GameUser.GetSingleton().SaveData();
            // Every item refreshes its status so the old selection's marker is cleared.
            Sticks.ForEach(s => s.UpdateStatus());
            return true;
        }
        return false;
    }

    void OnClickSkin()
    {
        // Does nothing when the skin tab is already active.
        if (ProductName.Equals("allskin"))
            return;
        AllSticks = GameConfig.GetSingleton().ConfigAll.unlocks.FindAll(u => u.subType == GameConfigUnlock.SUBTYPE.SKIN);
        CurrentStick = GameConfig.GetSingleton().ConfigAll.unlocks.Find(u => u.typeId == GameUser.GetSingleton().UserInfo.CurrentSkin);
        // The decoration is reapplied to the preview, then OnClickItem shows the selected skin.
        Model.SetData(GameUser.GetSingleton().GetCurrentDeco());
        ProductName = "allskin";
        SetText(Txt_money, "$" + GameConfig.GetSingleton().ConfigAll.iaps.Find(i => i.sku.Equals(ProductName)).price);
        // The buy-all button is hidden once that product is bought.
        Show(Btn_getAll, !GameUser.GetSingleton().HasBought(ProductName));
        RewardAd = "bump_rv_skin_iOS";

        BtnSkin.interactable = false;
        BtnDeco.interactable = true;
        UpdateSticks();
        OnClickItem(CurrentStick);
    }

    void OnClickDeco()
    {
        if (ProductName.Equals("alldeco"))
            return;
        AllSticks = GameConfig.GetSingleton().ConfigAll.unlocks.FindAll(u => u.subType == GameConfigUnlock.SUBTYPE.DECORATION);
        CurrentStick = GameConfig.GetSingleton().ConfigAll.unlocks.Find(u => u.typeId == GameUser.GetSingleton().UserInfo.CurrentDeco);
        // The current skin is applied to the preview while decorations are being browsed.
        Model.SetData(GameUser.GetSingleton().GetCurrentSkin());
        ProductName = "alldeco";
        SetText(Txt_money, "$" + GameConfig.GetSingleton().ConfigAll.iaps.Find(i => i.sku.Equals(ProductName)).price);
        Show(Btn_getAll, !GameUser.GetSingleton().HasBought(ProductName));
        RewardAd = "bump_rv_Decoration_iOS";

        BtnSkin.interactable = true;
        BtnDeco.interactable = false;
        UpdateSticks();
        OnClickItem(CurrentStick);
    }
}
