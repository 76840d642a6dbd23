/*
 * Holds the player's saved state (UserInfo) in a protobuf file under persistentDataPath, loads or
 * creates it in Init and rewrites the whole file through SaveData after changes. Sticks, skins and
 * decorations share one unlocked list, which is matched against GameConfig's unlock entries and
 * filled by level or score progress, purchases and defaults. Level is derived from Exp at four
 * points per level. The methods that read ConfigAll need GameConfig.Init to have run first.
 */
using System.Collections.Generic;
using System.Linq;
using renrivel;
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using UnityEngine.Networking;
using jalvotia;

public class GameUser : MonoBehaviourSingleton<GameUser>{
    /// <summary>
    /// Twelve hours in seconds, 43200.
    /// </summary>
    public const int REWARD_TIME = 12 * 3600;
    public const int IAP_ALL_PENDULUM = 1;
    public const int DEFAULT_SKIN = 1000;
    public const int DEFAULT_DECO = 2000;
    /// <summary>
    /// Server Unix time minus seconds since startup, so adding realtimeSinceStartup later estimates
    /// the current server time.
    /// </summary>
    private int NetTime;
    public UserInfo UserInfo{ get; set; }
    public float NextRewardTime{ get; set; }

    public bool IsBonusScoreLevel{ get; set; }

    public bool isStartCountDown{ get; set; }

    public bool onOFFBonusScoreLevel { get; set; }
    private List<int> UnlockedSkin = new List<int>();
    public Dictionary<int, int> SkinRequires = new Dictionary<int, int>();
    public void Init(){
        if(File.Exists(Application.persistentDataPath + "/user.bin")){
            UserInfo = ProtobufHelper.DeSerializeProto<UserInfo>(Application.persistentDataPath + "/user.bin");
        }
        
        // A new save unlocks stick 0, the stick that other methods fall back to, and is written at
        // once; an existing save gets the one-time reset in UpdateTesting.
        if(UserInfo == null){
            UserInfo = new UserInfo();
            UserInfo.UnlockedSticks.Add(0);
            SaveData();
        }else{
            UpdateTesting(false);
        }
        // The default skin and decoration are added on every start, so older saves gain them; they
        // reach disk with the next SaveData.
        if(!UserInfo.UnlockedSticks.Contains(DEFAULT_SKIN))
        {
            UserInfo.UnlockedSticks.Add(DEFAULT_SKIN);
        }
        if(!UserInfo.UnlockedSticks.Contains(DEFAULT_DECO))
        {
            UserInfo.UnlockedSticks.Add(DEFAULT_DECO);
        }
        SkinRequires.Clear();
        UnlockedSkin.Clear();
        StartCoroutine(GetTime());
    }
    public void SaveData()
    {
        ProtobufHelper.SerializeToFile(Application.persistentDataPath + "/user.bin", UserInfo);
    }

    public void ResetGame()
    {
        SaveData();
    }

    /// <summary>
    /// Unlocks at most one item per call, the first in config order whose LEVEL or SCORE
    /// requirement is met, and returns its typeId, or -1 if none. Callers must repeat the call to
    /// catch several unlocks, and must save afterwards. For example, Exp 10 gives level 3, which
    /// meets a LEVEL requirement of 3.
    /// </summary>
    public int CheckSticks()
    {
        foreach (var unlock in MonoBehaviourSingleton<GameConfig>.GetSingleton().ConfigAll.unlocks)
        {
            bool conditionsMet = false;
            if (unlock.unlockType == GameConfigUnlock.UNLOCKTYPE.LEVEL)
            {
                conditionsMet = unlock.unlockRequire <= GetLevelByExp(UserInfo.Exp);
            }
            else if (unlock.unlockType == GameConfigUnlock.UNLOCKTYPE.SCORE) {
                conditionsMet = unlock.unlockRequire <= UserInfo.Score;
            }

            if (conditionsMet && !UserInfo.UnlockedSticks.Contains(unlock.typeId)){
                UserInfo.UnlockedSticks.Add(unlock.typeId);
                PlayerPrefs.SetInt("newStick" + unlock.typeId, 1);
                if (unlock.subType != GameConfigUnlock.SUBTYPE.STICK)
                {
                    PlayerPrefs.SetInt("hasNewSkin", 1);
                }
                return unlock.typeId;
            }
        }
        return -1;
    }

    /// <summary>
    /// For an ad-trial stick that is not owned, the "&lt;id&gt;_try" pref holds the trial's end in
    /// Unix seconds; once that time passes, the key is removed and the player reverts to stick 0.
    /// </summary>
    public void UpdateStick(){
        if(GetCurrentStick().unlockType == GameConfigUnlock.UNLOCKTYPE.AD){
            if(!IsUnlock(GetCurrentStick()) ){
                var endTime = PlayerPrefs.GetInt(GetCurrentStick().typeId + "_try", 0);
                if(endTime > 0){
                    var diff = endTime - (int)DateTime.Now.Subtract(new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
                    if(diff <= 0){
                        PlayerPrefs.DeleteKey(GetCurrentStick().typeId + "_try");
                        UserInfo.CurrentStick = 0;
                        SaveData();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Offers only ad-unlock sticks that are not owned and were never trialed; on relive it offers
    /// ones longer or with lower angular than the current stick, otherwise shorter or with higher
    /// angular.
    /// </summary>
    public List<GameConfigUnlock> GetRecommandSticks(bool isRelive){
        var list = new List<GameConfigUnlock>();
        foreach (var unlock in MonoBehaviourSingleton<GameConfig>.GetSingleton().ConfigAll.unlocks){
            if (unlock.subType == GameConfigUnlock.SUBTYPE.STICK && unlock.unlockType == GameConfigUnlock.UNLOCKTYPE.AD
                                                                 && !IsUnlock(unlock) && PlayerPrefs.GetInt(unlock.typeId + "_try", 0) == 0){
                if (isRelive){
                    if (unlock.length > GetCurrentStick().length || unlock.angular < GetCurrentStick().angular){
                        list.Add(unlock);
                    }
                }else {
                    if(unlock.length < GetCurrentStick().length || unlock.angular > GetCurrentStick().angular){
                        list.Add(unlock);
                    }
                }
            }
        }
        return list;
    }

    public bool IsCurrent(GameConfigUnlock unlock){
        switch (unlock.subType)
        {
            case GameConfigUnlock.SUBTYPE.DECORATION:
                return unlock.typeId == UserInfo.CurrentDeco;
            case GameConfigUnlock.SUBTYPE.SKIN:
                return unlock.typeId == UserInfo.CurrentSkin;
            case GameConfigUnlock.SUBTYPE.STICK:
                return unlock.typeId == UserInfo.CurrentStick;
            default:
                return false;
        }
    }

    /// <summary>
    /// Non-consumables are recorded, may bulk-unlock a category by sku, and raise
    /// PURCHASE_COMPLETED; "addlives" adds 10 lives; any other consumable only saves.
    /// </summary>
    public void PurchaseItem(GameConfigIap iap){
        if (!iap.consumable){
            UserInfo.PurchasedItems.Add(iap.typeId);
            // if there are items need to purchase, add here
            if(iap.sku.Equals("allskin")){
                MonoBehaviourSingleton<GameConfig>.GetSingleton().ConfigAll.unlocks.ForEach( u => {
                    if(u.subType == GameConfigUnlock.SUBTYPE.SKIN && !UserInfo.UnlockedSticks.Contains(u.typeId)){
                        UserInfo.UnlockedSticks.Add(u.typeId);
                    }
                });
            }else if(iap.sku.Equals("alldeco")){
                MonoBehaviourSingleton<GameConfig>.GetSingleton().ConfigAll.unlocks.ForEach( u => {
                    if(u.subType == GameConfigUnlock.SUBTYPE.DECORATION && !UserInfo.UnlockedSticks.Contains(u.typeId)){
                        UserInfo.UnlockedSticks.Add(u.typeId);
                    }
                });
            }else if(iap.sku.Equals("allpendulum")){
                MonoBehaviourSingleton<GameConfig>.GetSingleton().ConfigAll.unlocks.ForEach( u => {
                    if(u.subType == GameConfigUnlock.SUBTYPE.STICK && !UserInfo.UnlockedSticks.Contains(u.typeId)){
                        UserInfo.UnlockedSticks.Add(u.typeId);
                    }
                });
            }
            ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent(GameEvent.PURCHASE_COMPLETED, new CmdEvent.PurchaseArgs{
                                                                             ProductName = iap.sku
                                                                         }));
        }else if(iap.sku.Equals("addlives")){
            UserInfo.Lives += 10;
            ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent(GameEvent.UPDATE_LIVES, null));
        }
        SaveData();
    }

    /// <summary>
    /// An sku missing from config makes Find return null, and the typeId access then throws.
    /// </summary>
    public bool HasBought(string sku){
        return UserInfo.PurchasedItems.Contains(MonoBehaviourSingleton<GameConfig>.GetSingleton().ConfigAll.iaps
                                                .Find(i => i.sku.Equals(sku)).typeId);
    }
    public bool IsUnlock(GameConfigUnlock item){
        if(UserInfo.UnlockedSticks.Contains(item.typeId)){
            return true;
        }
        // Owning purchase id 1 counts every stick as unlocked without adding them to the list.
        if(item.subType == GameConfigUnlock.SUBTYPE.STICK && UserInfo.PurchasedItems.Contains(IAP_ALL_PENDULUM)){
            return true;
        }
        return false;
    }
    /// <summary>
    /// Retries every 10 seconds on network errors; on success it converts the response's Date
    /// header to Unix seconds and stops. For example, header time 1000000 read at startup second 30
    /// gives NetTime 999970.
    /// </summary>
    private IEnumerator GetTime(){
        while(true){
            var www = UnityWebRequest.Get("https://www.google.cn");
            yield return www.SendWebRequest();
            if(www.isNetworkError){
                www.Dispose();
                yield return new WaitForSeconds(10f);
                continue;
            }
            var dateStr = www.GetResponseHeader("Date");
            www.Dispose();
            var dt = DateTime.Parse(dateStr);
            var curTime = (int)dt.Subtract(new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
            NetTime = curTime - (int)Time.realtimeSinceStartup;
            break;
        }
    }
    public int GetLastExp(uint exp){
        return (int)exp % 4;
    }
    public int GetLevelByExp(uint exp)
    {
        // Exp 0 gives level 0, Exp 1 to 4 give level 1, and Exp 5 gives level 2.
        return Mathf.CeilToInt(exp / 4f);
    }
    public int GetCurrentLevel(){
        return GetLevelByExp(UserInfo.Exp);
    }

    public GameConfigLevelInfo GetLevelInfo(int offset = 0) {
        // Matches levelInfos against Exp plus offset, clamped to at least 1, and falls back to the
        // last entry.
        var curLevel = Math.Max(1, UserInfo.Exp + offset);
        return MonoBehaviourSingleton<GameConfig>.GetSingleton().ConfigAll.levelInfos.Find(l => l.level == curLevel) ?? MonoBehaviourSingleton<GameConfig>.GetSingleton().ConfigAll.levelInfos.Last();
    }

    public void UpdateExp(){
        var lvl = GetLevelByExp(UserInfo.Exp);
        if(lvl > 1){
            // Moves Exp back to the first point of its level: Exp 10 becomes 10 - 9 % 4 = 9, still
            // level 3. Exp 1 to 4 is left unchanged.
            MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.Exp = MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.Exp - (MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.Exp - 1)%4;
        }
        SaveData();
    }

    public GameConfigUnlock GetCurrentStick()
    {
        // GetStick returns null when the id is not in the config.
        return MonoBehaviourSingleton<GameConfig>.GetSingleton().GetStick(UserInfo.CurrentStick);
    }

    public GameConfigUnlock GetCurrentSkin()
    {
        return MonoBehaviourSingleton<GameConfig>.GetSingleton().GetStick(UserInfo.CurrentSkin);
    }

    public GameConfigUnlock GetCurrentDeco()
    {
        return MonoBehaviourSingleton<GameConfig>.GetSingleton().GetStick(UserInfo.CurrentDeco);
    }

    /// <summary>
    /// GetRandomLevel skips recorded ids while the group stays the same.
    /// </summary>
    internal void AddGroupLevelId(int crtLevel) {
        UserInfo.NowGroupLevelIds.Add(crtLevel);
        SaveData();
    }

    /// <summary>
    /// Both settings count as on when the pref was never set.
    /// </summary>
    public bool GetVibeState () {
        return PlayerPrefs.GetInt("GameVibe", 1) == 1;
    }
    public bool GetSndState () {
        return PlayerPrefs.GetInt("GameSound", 1) == 1;
    }

    public void UpdateTesting(bool isModeA){
        // Runs at most once per install, guarded by the "SetModeB" key; calling with true does
        // nothing.
        if(!isModeA && !PlayerPrefs.HasKey("SetModeB")){
            PlayerPrefs.SetInt("SetModeB", 1);
            UserInfo.CurrentStick = 0;
            UserInfo.CurrentSkin = GameUser.DEFAULT_SKIN;
            UserInfo.CurrentDeco = GameUser.DEFAULT_DECO;
            SaveData();
            MonoBehaviourSingleton<GameSceneMgr>.GetSingleton().UpdateSkin(MonoBehaviourSingleton<GameUser>.GetSingleton().GetCurrentSkin());
        }
    }
}
