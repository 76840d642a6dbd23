/*
 * Loads the game's configuration table from a bundled compressed asset at Init. It then starts a
 * coroutine that checks a remote version number and, when that number is higher, downloads an
 * asset bundle whose table replaces ConfigAll. The query methods all read ConfigAll, so Init must
 * run before any of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using jalvotia;
using renrivel;
using UnityEngine;
using UnityEngine.UI;

public class GameConfig : MonoBehaviourSingleton<GameConfig>{
    public GameConfigAll ConfigAll { get; set; }
    public void Init(){
        var textAsset = NBAssetBundleManager.GetSingleton().LoadAsset<TextAsset>("Data/GameConfig");
        ConfigAll = GameUtil.DeserializeFromZip<GameConfigAll>(textAsset.bytes);
        Resources.UnloadAsset(textAsset);
        if(!PlayerPrefs.HasKey("regNotification")){
            PlayerPrefs.SetInt("regNotification", 0);
        }
        StartCoroutine(DownloadConfig());
    }

    /// <summary>
    /// Compared with the remote version number; any remote value above it starts a download.
    /// </summary>
    private int Version = 0;
    private IEnumerator DownloadConfig(){
        string versionUrl = "https://config.example/bumpAll/" + Application.version + "/lastVersion.txt";
        string dataUrl = "https://config.example/bumpAll/" + Application.version + "/data";
        dataUrl += "_an";
        var www = new WWW(versionUrl);
        yield return www;
        if(!string.IsNullOrEmpty(www.error)){
            yield break;
        }
        var version = 0;
        // Text that is not a number leaves version at 0, which is not above Version's starting 0,
        // so the coroutine stops; text "3" gives 3 and proceeds.
        int.TryParse(www.text, out version);
        if(version <= Version){
            yield break;
        }
        // The version number acts as the cache key, so a version already downloaded is served from
        // the local cache.
        www = WWW.LoadFromCacheOrDownload(dataUrl, version);
        yield return www;
        if(!string.IsNullOrEmpty(www.error)){
            yield break;
        }
        // Unloading with true also destroys assets loaded from the old bundle before the new one
        // is read.
        var ab = NBAssetBundleManager.GetSingleton().GetLoadedAssetBundle("data");
        if( ab != null && ab.m_AssetBundle != null ){
            ab.m_AssetBundle.Unload(true);
        }
        // Each early exit leaves ConfigAll as it was.
        if(www.assetBundle == null){
            yield break;
        }
        var asset = www.assetBundle.LoadAsset<TextAsset>("GameConfig");
        if(asset == null){
            yield break;
        }
        ConfigAll = GameUtil.DeserializeFromZip<GameConfigAll>(asset.bytes);
        Resources.UnloadAsset(asset);
    }

    public int GetRandomLevel(int levelId, bool isModeA){
        // An unknown level id falls back to the last entry; Last throws if levelInfos is empty.
        var nowLevelInfo = ConfigAll.levelInfos.Find(l => l.level == levelId) ?? ConfigAll.levelInfos.Last();
        var randomGroupId = isModeA ? nowLevelInfo.randomGroup : nowLevelInfo.randomGroupB;
        var levels = new List<int>();
        foreach (var group in ConfigAll.randomGroups){
            if(group.typeId == randomGroupId){
                levels.Add(group.levelId);
            }
        }
        var usedLevels = MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.NowGroupLevelIds;
        var rLevels = new List<int>();
        levels.ForEach(i => rLevels.Add(i));
        // Inside the same group, already played ids are removed, and a fully played group restarts
        // from the whole list; for example, group levels 5,6,7 with 5 and 7 used leaves only 6. A
        // new group replaces the stored group and clears and saves its history.
        if(randomGroupId == MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.NowRanGroupId){
            foreach (var id in usedLevels){
                rLevels.Remove(id);
            }
            if(rLevels.Count == 0){
                rLevels = levels;
            }
        }else{
            MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.NowRanGroupId = randomGroupId;
            MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.NowGroupLevelIds.Clear();
            MonoBehaviourSingleton<GameUser>.GetSingleton().SaveData();
        }
        return GameUtil.RandomOne(rLevels);
    }
    public GameConfigUnlock GetStick(int typeId){
        return ConfigAll.unlocks.Find(s => s.typeId == typeId);
    }

    /// <summary>
    /// Keeps the weight of the last entry, in list order, whose count is strictly below count; for
    /// entries (0,1),(10,3),(20,5), count 15 gives 3 and count 0 gives 0.
    /// </summary>
    public int GetFlowerWeight(int count){
        int weight = 0;
        foreach (var info in ConfigAll.flowerInfos){
            if(count > info.count)
                weight = info.weight;
        }
        return weight;
    }
}
