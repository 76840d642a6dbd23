/*
 * Runs the game's ads: rewarded video, interstitial and banner through IronSource, and native ads
 * through Mintegral, on an instance reached as a singleton. Init runs a consent check first, then
 * InitUPSDK subscribes handlers to both SDKs' events, starts them, and begins loading an
 * interstitial, a banner and the native units. Show calls take a key looked up in PfAdIds plus a
 * callback that a later SDK event handler runs. A native ad follows a chain: LoadNativeAd requests
 * a unit, the loaded event keeps the first campaign, two coroutines download its icon and cover,
 * and once both are counted a PANEL_SHOW_AD event goes out and the panel can register its screen
 * rect. Snapshots of campaign id and panel id are checked at each step, so results that belong to
 * an earlier request are dropped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UPSDKMgr : MonoBehaviourSingleton<UPSDKMgr> {
    public static string appKey = "YOUR_IRONSOURCE_APP_KEY";
    /// <summary>
    /// Set by showRewardAd when a video is actually shown; RewardedVideoAdClosedEvent runs it only
    /// if the reward event fired in between.
    /// </summary>
    System.Action RewardEndCb = null;

    /// <summary>
    /// Maps caller keys to IronSource placement names. A key that is missing here makes
    /// showRewardAd and ShowInterstitialAd log an error and return without running the caller's
    /// callback.
    /// </summary>
    public static Dictionary<string, string> PfAdIds = new Dictionary<string, string>()
    {
        {"Relive", "bump_rv_relive_And"},
        {"Continue", "bump_int_continue_And"},
        {"Banner", "bump_banner_And"},
        {"bump_rv_allpendulum_iOS", "bump_rv_allpendulum_And"},
        {"bump_rv_Decoration_iOS", "bump_rv_Decoration_And"},
        {"bump_rv_skin_iOS", "bump_rv_skin_And"},
    };

    /// <summary>
    /// Seconds since startup before which ShowInterstitialAd refuses to show. Start sets it only
    /// when the "InterAdStarted" pref is absent, so on later launches it keeps its default of 0 and
    /// never blocks.
    /// </summary>
    private int InterAdStartTime;
   
    void Start() {
        var id = IronSource.Agent.getAdvertiserId();
        OutPut("unity-script: IronSource.Agent.getAdvertiserId : " + id);
        OutPut("unity-script: IronSource.Agent.validateIntegration");
        IronSource.Agent.validateIntegration();

        OutPut("unity-script: unity version" + IronSource.unityVersion());

        if (!PlayerPrefs.HasKey("InterAdStarted"))
        {
            // Storing the flag here means the config minimum applies to the first launch of an
            // install only.
            PlayerPrefs.SetInt("InterAdStarted", 1);
            InterAdStartTime = MonoBehaviourSingleton<GameConfig>.GetSingleton().ConfigAll.constants.INTER_MIN_TIME;
        }
    }
    public void HideBannerAd()
    {
        // Clearing the flag also makes BannerAdLoadedEvent hide a banner that finishes loading
        // afterwards.
        IsShowBanner = false;
        IronSource.Agent.hideBanner();
    }

    /// <summary>
    /// Whether the game wants the banner visible; BannerAdLoadedEvent hides a banner that loads
    /// while this is false.
    /// </summary>
    bool IsShowBanner = false;
    public const string MTGSDKAppIDForiOS = "YOUR_MTG_APP_ID_IOS";
    public const string MTGSDKApiKeyForiOS = "YOUR_MTG_API_KEY";

    public const string MTGSDKAppIDForAndroid = "YOUR_MTG_APP_ID_ANDROID";
    public const string MTGSDKApiKeyForAndroid = "YOUR_MTG_API_KEY";

    private void initMTGSDK()
    {
        // Only the Android credentials are passed, on every platform.
        Mintegral.initMTGSDK(MTGSDKAppIDForAndroid, MTGSDKApiKeyForAndroid);
    }
    private const string Native = "Native";
    private string[] _adTypeList = { Native };
    /// <summary>
    /// Each array holds pairs: at an even index an ad unit id, and at the following odd index the
    /// value passed as fb_placement_id. Panel id p uses index (p - 1) * 2, so panel 1 reads index 0
    /// and panel 2 reads index 2.
    /// </summary>
    private Dictionary<string, string[]> _adUnitDict = new Dictionary<string, string[]>()
    {
        { Native, new string[] { "YOUR_MTG_NATIVE_UNIT_ID_1", "", "YOUR_MTG_NATIVE_UNIT_ID_2", "", }}
    };
    /// <summary>
    /// Number of images, icon and cover, that must finish before the ad is shown or its view
    /// registered.
    /// </summary>
    public const int NativeAdResLoadedSum = 2;
    /// <summary>
    /// Reset to 0 for each new campaign; each successful image download adds 1.
    /// </summary>
    public int NativeAdResLoadedCnt = 0;
    public int PanelId = 2;

    /// <summary>
    /// Holds the unit of the previous request so UnRegisterUIView can also unregister the view
    /// created for it.
    /// </summary>
    public string LastUnitId { get; private set; }
    public string unitId { get; private set; }

    private void initAllAds()
    {
        string[] arr = _adUnitDict.ContainsKey(Native) ? _adUnitDict[Native] : null;
        // One info per pair: four entries give two infos, and since i steps by 2 the info built at
        // i = 2 lands at index 1.
        MTGNativeInfo[] infos = new MTGNativeInfo[arr.Length / 2];
        for (int i = 0; i < arr.Length; i += 2)
        {
            string adUnitId = arr[i];
            string fb_placement_id = arr[i + 1];
            MTGNativeInfo info = new MTGNativeInfo
            {
                adUnitId = adUnitId,
                fb_placement_id = fb_placement_id,
                autoCacheImage = false,
                adCategory = MTGAdCategory.MTGAD_CATEGORY_ALL,
                supportedTemplate = new MTGTemplate[] { new MTGTemplate
                    {
                        templateType = MTGAdTemplateType.MTGAD_TEMPLATE_BIG_IMAGE,
                        adsNum = 3
                    }
                }
            };
            infos[i / 2] = info;
        }

        // Loads the plugins once for every unit; after this, requestNativeAd can ask for a single
        // unit.
        Mintegral.loadNativePluginsForAdUnits(infos);
    }
    /// <summary>
    /// Results come back through onNativeLoadedEvent or onNativeFailedEvent. The old unit moves to
    /// LastUnitId first, so it can still be unregistered.
    /// </summary>
    public void LoadNativeAd(int pid) {
        NowNativePanelId = pid;
        LastUnitId = unitId;
        unitId = _adUnitDict[Native][(pid - 1) * 2];
        Mintegral.requestNativeAd(unitId);
    }
    /// <summary>
    /// Called by a panel with its screen rect. It registers the ad view only when pid is the
    /// current panel, the rect has size, a campaign is held and both images are counted; it then
    /// sends the panel's tracking event.
    /// </summary>
    public void RegisterUIView(Rect rect, int pid)
    {
        Debug.Log("UPSDKMgr.RegisterUIView: " + unitId + " | " + rect + " | " + pid + " | " + NativeAdResLoadedCnt + " | " + campaignForCurrentAdView);
        if (pid != NowNativePanelId) return;

        // Casting truncates toward zero, so a rect x of 10.7 registers as 10.
        int x = (int)rect.x;
        int y = (int)rect.y;
        int w = (int)rect.width;
        int h = (int)rect.height;
        Debug.Log("UPSDKMgr.RegisterUIView2: " + x + " | " + y + " | " + w + " | " + h);
        // A panel whose layout has not been measured yet can report a zero size; the view is not
        // registered then.
        if (w == 0 || h == 0)
        {
            Debug.Log("UPSDKMgr.RegisterUIView3: wh is 0");
            return;
        }
        // Requires exactly two images counted, i.e. both LoadIconImage and LoadCoverImage
        // succeeded for this campaign.
        if (campaignForCurrentAdView == null || NativeAdResLoadedCnt != NativeAdResLoadedSum)
        {
            Debug.Log("UPSDKMgr.RegisterUIView Not: " + campaignForCurrentAdView + " | " + NativeAdResLoadedCnt + " | " + NativeAdResLoadedSum);
            return;
        }
        Debug.Log("UPSDKMgr.RegisterUIView3: " + campaignForCurrentAdView.index);
        Mintegral.registerViewNativeAd(unitId, x, y, w, h, campaignForCurrentAdView.index);

        string evt = string.Empty;
        // Panel ids 1 and 2 each have an event name; any other id still registers the view but
        // sends no event.
        switch (NowNativePanelId)
        {
            case 1:
                evt = "NoRelive_Native_Check";
                break;
            case 2:
                evt = "LevelFinish_Native_Check";
                break;
            default:
                evt = string.Empty;
                break;
        }
        if(evt != string.Empty)
        {
            EventUtil.CheckEvent(evt);
        }
        
    }

    /// <summary>
    /// Acts only while a current campaign is held. It unregisters both the previous unit and
    /// campaign and the current pair, since new requests shift the current values into the Last
    /// ones.
    /// </summary>
    public void UnRegisterUIView()
    {
        Debug.Log("UPSDKMgr.UnRegisterUIView: " + unitId + " | " + LastUnitId + " | " + NowNativePanelId + " | " + NowNativeAdId + " | " + campaignForCurrentAdView + " | " + LastCampaignForCurrentAdView);
        if (campaignForCurrentAdView != null)
        {
            Debug.Log("UPSDKMgr.UnRegisterUIView2: " + campaignForCurrentAdView.index);
            // The previous pair is skipped when there is no earlier unit or campaign, as on the
            // first ad after ClearNativeAdState.
            if (LastUnitId != string.Empty && LastCampaignForCurrentAdView != null)
            {
                Mintegral.unRegisterViewNativeAd(LastUnitId, LastCampaignForCurrentAdView.index);
            }
            if (unitId != string.Empty && campaignForCurrentAdView != null)
            {
                Mintegral.unRegisterViewNativeAd(unitId, campaignForCurrentAdView.index);
            }
        }
    }
    /// <summary>
    /// Parses the SDK's JSON into the campaign wrapper and keeps only the first campaign; an empty
    /// array leaves all native state unchanged.
    /// </summary>
    private void LoadNativeAdRes(string json)
    {
        var w = JsonUtility.FromJson<MTGCampaignArrayWrapper>(json);
        var data = w.objects;
        if(data.Length > 0)
        {
            // Views are unregistered before the current campaign shifts into
            // LastCampaignForCurrentAdView, so the pairs being unregistered are the ones that were
            // registered.
            MonoBehaviourSingleton<UPSDKMgr>.GetSingleton().UnRegisterUIView();
            var campaign = data[0];
            Debug.Log("campaign: " + campaign.appName);
            LastCampaignForCurrentAdView = campaignForCurrentAdView;
            campaignForCurrentAdView = campaign;
            AdRect = new Rect();
            // The counter restarts so images from an earlier campaign cannot count toward this
            // one.
            NativeAdResLoadedCnt = 0;
            // Set before the coroutines start; each coroutine receives this id and the panel id
            // and compares them with the live values once its download ends.
            NowNativeAdId = campaign.adId;
            StartCoroutine(LoadIconImage(campaign.iconUrl, campaign.adId, NowNativePanelId));
            StartCoroutine(LoadCoverImage(campaign.imageUrl, campaign.adId, NowNativePanelId));
        }
    }

    public MTGCampaign LastCampaignForCurrentAdView { get; private set; }
    public MTGCampaign campaignForCurrentAdView { get; private set; }
    public Sprite IconImage { get; private set; }
    public Sprite CoverImage { get; private set; }
    public Image coverImage;
    public Image iconImage;
    public Rect AdRect { get; private set; }
    public string NativeAdIconUrl { get; private set; }
    public string NowNativeAdId { get; private set; }
    /// <summary>
    /// The icon texture uses RGBA32 and so keeps alpha; the cover uses RGB24, which has no alpha
    /// channel.
    /// </summary>
    static TextureFormat imageFormatRGBA32()
    {
        return TextureFormat.RGBA32;
    }

    static TextureFormat imageFormatRGB24()
    {
        return TextureFormat.RGB24;
    }

    /// <summary>
    /// A null url downloads nothing, so the counter stops short of two and the ad is neither shown
    /// nor registered for this campaign.
    /// </summary>
    public IEnumerator LoadIconImage(string url, string adid, int pid)
    {
        if (null != url)
        {
            NativeAdIconUrl = url;
            // The 4x4 size is only a start; LoadImageIntoTexture replaces the texture's size and
            // pixels with the downloaded image.
            Texture2D texture = new Texture2D(4, 4, imageFormatRGBA32(), false);
            WWW www = new WWW(url);
            // Suspends the coroutine until the download ends.
            yield return www;


            // If the download failed, or the campaign or panel changed during it, the texture is
            // thrown away and not counted.
            if (!string.IsNullOrEmpty(www.error) || NowNativeAdId != adid || NowNativePanelId != pid)
            {
                Debug.Log("UIPause.LoadIconImage: id diff: " + NowNativeAdId + " | " + adid);
                Destroy(texture);
                www.Dispose();
                yield break;
            }

            www.LoadImageIntoTexture(texture);
            www.Dispose();
            if (texture)
            {
                Debug.Log("LoadIconImage end: " + url);
                // The sprite covers the whole texture with its pivot at the centre.
                IconImage = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                NativeAdResLoadedCnt += 1;
                // Whichever image finishes second calls ShowNativeAd: icon done gives 1, cover
                // done gives 2, which equals the sum and shows the ad.
                if (NativeAdResLoadedCnt >= NativeAdResLoadedSum)
                {
                    Debug.Log("LoadIconImage 2: " + url + " | " + adid + " | " + pid + " | " + NativeAdResLoadedCnt);

                    ShowNativeAd(adid, pid);
                }
            }
            

        }
    }

    /// <summary>
    /// Checks the campaign and ids once more, then sends the campaign, panel id and both sprites to
    /// the game through a PANEL_SHOW_AD event.
    /// </summary>
    private void ShowNativeAd(string adid, int pid)
    {
        if (campaignForCurrentAdView == null || NowNativeAdId != adid || NowNativePanelId != pid)
        {
            Debug.Log("UIPause.ShowNativeAd 1: " + campaignForCurrentAdView + " | " + NowNativeAdId + " | " + adid);
            return;
        }

        Debug.Log("UIPause.ShowNativeAd 2: " + campaignForCurrentAdView + " | " + NowNativeAdId + " | " + adid);
        ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent(EventID.PANEL_SHOW_AD, new CmdEvent.MtgNativeLoadedArgs
        {
            Campaign = campaignForCurrentAdView,
            PanelId = pid,
            IconImage = IconImage,
            CoverImage = CoverImage
        }));
    }

    /// <summary>
    /// Works like LoadIconImage, using an RGB24 texture and storing no url.
    /// </summary>
    public IEnumerator LoadCoverImage(string url, string adid, int pid)
    {
        if (null != url)
        {
            Texture2D texture = new Texture2D(4, 4, imageFormatRGB24(), false);
            WWW www = new WWW(url);
            yield return www;

            if (!string.IsNullOrEmpty(www.error) || NowNativeAdId != adid || NowNativePanelId != pid)
            {
                Debug.Log("UIPause.LoadIconImage: id diff: " + NowNativeAdId + " | " + adid);
                Destroy(texture);
                www.Dispose();
                yield break;
            }


            www.LoadImageIntoTexture(texture);
            www.Dispose();
            if (texture)
            {
                Debug.Log("LoadCoverImage end: " + url);
                CoverImage = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                NativeAdResLoadedCnt += 1;
                if (NativeAdResLoadedCnt >= NativeAdResLoadedSum)
                {
                    Debug.Log("LoadCoverImage 2: " + url + " | " + adid + " | " + pid + " | " + NativeAdResLoadedCnt);

                    ShowNativeAd(adid, pid);
                }
            }
            
        }
    }
    /// <summary>
    /// Set by LoadNativeAd and reset to 0 by ClearNativeAdState; image coroutines and
    /// RegisterUIView compare against it.
    /// </summary>
    public int NowNativePanelId { get; private set; }
    public int NativeRetryCnt { get; private set; }
    public void onNativeLoadedEvent(string json) {
        Log("NativeAd loaded OK : " + json);
        // A success resets the retry budget for later failures.
        NativeRetryCnt = 0;
        LoadNativeAdRes(json);
    }
    public void onNativeFailedEvent(string errorMessage) {
        Log("AdLoadError :" + errorMessage);
        // Retries the same unitId up to three times. LoadNativeAd does not reset the count, so
        // after three failures in a row no retry happens until a load succeeds.
        if(NativeRetryCnt < 3)
        {
            NativeRetryCnt += 1;
            Mintegral.requestNativeAd(unitId);
        }
    }
    /// <summary>
    /// UnRegisterUIView runs first because it reads the campaign and unit values that the following
    /// lines clear.
    /// </summary>
    public void ClearNativeAdState()
    {
        Debug.Log("UPSDKMgr.ClearNativeAdState: " + campaignForCurrentAdView + " | " + LastCampaignForCurrentAdView + " | " + unitId + " | " + LastUnitId + " | " + NowNativePanelId + " | " + NowNativeAdId + " | " + NativeAdResLoadedCnt);
        UnRegisterUIView();
        NowNativePanelId = 0;
        LastCampaignForCurrentAdView = campaignForCurrentAdView = null;
        NativeAdResLoadedCnt = 0;
        LastUnitId = unitId = string.Empty;
        NowNativeAdId = string.Empty;
    }
    public void onNativeLoggingImpressionEvent(string adSource) {
        Log("onLoggingImpression adSource:" + adSource);
    }
    public void onNativeDidClickEvent(string message) {

    }
    public void onNativeRedirectionStartEvent(string message) {
        Log("StartRedirection:" + message);
    }
    public void onNativeRedirectionFinishedEvent(string message) {
        Log("FinishRedirection:" + message);
    }

    private void Log(string s) {
        s = "Log:  " + s;
        Debug.Log(s);
    }

    private void OutPut(string str) {
        Debug.Log(str);
    }

    /// <summary>
    /// With no stored answer the consent prompt is shown; once any answer is stored the SDKs start
    /// with no prompt.
    /// </summary>
    public void Init()
    {
        var hasGDPR = PlayerPrefs.HasKey("GDPR_SET");
        // The consent prompt shows until an answer is stored. A stored answer, yes or no, starts
        // the SDKs with no prompt.
        isEuropeanUserCallback(!hasGDPR, string.Empty);
    }

    /// <summary>
    /// If no video is available the callback runs at once; if one is shown the callback waits for
    /// the close event and runs only when the reward event fired.
    /// </summary>
    public void showRewardAd(string cpCustomId, string fbEventName, System.Action rewardCallback){
        if (PfAdIds.ContainsKey(cpCustomId))
        {
            cpCustomId = PfAdIds[cpCustomId];
        }
        else
        {
            Debug.LogError("ADIDS not contain: " + cpCustomId);
            return;
        }

        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            // Cleared before showing so that a reward from an earlier video cannot trigger this
            // callback.
            IsRewarded = false;
            RwdFbEvtName = fbEventName;
            RewardEndCb = rewardCallback;
            IronSource.Agent.showRewardedVideo(cpCustomId);
        }
        else {
            OutPut("unity-script: IronSource.Agent.isRewardedVideoAvailable - False");
            if (rewardCallback != null)
                rewardCallback();
        }
    }

    public bool IsRewardReady { 
        get { 
            return IronSource.Agent.isRewardedVideoAvailable();
        }
    }

    public void LoadInterstitial() {
        OutPut("unity-script: LoadInterstitial");
        IronSource.Agent.loadInterstitial();
    }
    
    //config 
    private float ShowInterstitialTime = 0;
    /// <summary>
    /// Read from the game config on every access, so config changes apply to the next show attempt.
    /// </summary>
    public int INTER_AD_INTERVAL
    {
        get
        {
            return MonoBehaviourSingleton<GameConfig>.GetSingleton().ConfigAll.constants.INTER_INTERVALS;
        }
    }
    public int InterRetryCnt { get; private set; }
    public string InterIDShown { get; private set; }
    public string InterClickEvtShown { get; private set; }
    public string InterShowEvtShown { get; private set; }
    public System.Action InterEndCb { get; private set; }
    /// <summary>
    /// If the ad is not ready, the startup minimum has not passed, the interval since the last show
    /// has not passed, or the non-consumable purchase pref exists, the callback runs at once.
    /// Example: interval 60, last show at 100 s, now 130 s; 30 &lt; 60, so the ad is skipped.
    /// </summary>
    public void ShowInterstitialAd(string cpPlaceId, string fbClickEventName, string fbShowEventName, System.Action callback) {
        if (PfAdIds.ContainsKey(cpPlaceId))
        {
            cpPlaceId = PfAdIds[cpPlaceId];
        }
        else
        {
            Debug.LogError("ADIDS not contain: " + cpPlaceId);
            return;
        }
        OutPut("unity-script: UPSDKMgr.ShowInterstitialAd: " + cpPlaceId + " | " + fbClickEventName + " | " + fbShowEventName);
        // A ShowInterstitialTime of 0 means nothing has been shown yet, so the interval check is
        // skipped.
        if (!IronSource.Agent.isInterstitialReady() || Time.realtimeSinceStartup < InterAdStartTime || (ShowInterstitialTime > 0 && Time.realtimeSinceStartup - ShowInterstitialTime < INTER_AD_INTERVAL) 
            || PlayerPrefs.HasKey(IAPObserver.kProductIDNonConsumable))
        {
            OutPut("unity-script: ShowInterstitialAd: Not Time");
            callback();
            return;
        }
        // The interval is timed from the show request, not from when the ad closes.
        ShowInterstitialTime = Time.realtimeSinceStartup;
        InterIDShown = cpPlaceId;
        InterClickEvtShown = fbClickEventName;
        InterShowEvtShown = fbShowEventName;
        // Run later by InterstitialAdClosedEvent or InterstitialAdShowFailedEvent.
        InterEndCb = callback;
        OutPut("unity-script: UPSDKMgr.ShowInterstitialAd show");
        IronSource.Agent.showInterstitial(cpPlaceId);
    }

    private void isEuropeanUserCallback(bool result, string msg)
    {
        // True shows the yes/no consent box; ResultCallback then handles the answer.
        if (result)
        {
            MonoBehaviourSingleton<UISystem>.GetSingleton().BoxYesNo("Gdpr_Text", "Gdpr_Button1", "Gdpr_Button2", ResultCallback, string.Empty);
        }
        else
        {
            InitUPSDK();
        }
    }

    /// <summary>
    /// Stores the answer and passes it to both SDKs before InitUPSDK, so the SDKs start with
    /// consent already set.
    /// </summary>
    void ResultCallback(bool bFlag, object args)
    {
        PlayerPrefs.SetInt("GDPR_SET", bFlag ? 1 : 0);
        IronSource.Agent.setConsent(bFlag);
        Mintegral.setUserPrivateInfoType("authority_all_info", bFlag ? "ON" : "OFF");
        InitUPSDK();
    }

    void InitUPSDK() {
        IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
        IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
        IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
        IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
        IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
        IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;

        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
        IronSourceEvents.onRewardedVideoAdClickedEvent += RewardedVideoAdClickedEvent;

        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        IronSourceEvents.onInterstitialAdRewardedEvent += InterstitialAdRewardedEvent;

        OutPut("unity-script: IronSource.Agent.init");
        // Handlers are subscribed above before init, so events raised by init and by the first
        // loads reach them.
        IronSource.Agent.init(appKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.BANNER);

        // Starts an interstitial load at once, so one can be ready by the first
        // ShowInterstitialAd.
        LoadInterstitial();

        OutPut("unity-script: IronSource.Agent.loadBanner");
        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);

        MintegralManager.onNativeLoadedEvent += onNativeLoadedEvent;
        MintegralManager.onNativeFailedEvent += onNativeFailedEvent;
        MintegralManager.onNativeDidClickEvent += onNativeDidClickEvent;
        MintegralManager.onNativeLoggingImpressionEvent += onNativeLoggingImpressionEvent;
        MintegralManager.onNativeRedirectionStartEvent += onNativeRedirectionStartEvent;
        MintegralManager.onNativeRedirectionFinishedEvent += onNativeRedirectionFinishedEvent;


        // The native plugins are loaded only after the Mintegral handlers are attached, so their
        // load events reach onNativeLoadedEvent and onNativeFailedEvent.
        initMTGSDK();
        initAllAds();

        OutPut ("MVNativeAdsUnity Init");
    }

    public void ShowBannerAd() {
        // No banner is displayed once the non-consumable purchase pref exists.
        if (!PlayerPrefs.HasKey(IAPObserver.kProductIDNonConsumable)) {
            IronSource.Agent.displayBanner();
            IsShowBanner = true;
            ObdetecSDK.OnBannerShow("gamestart");
        }
    }
    void Update() {
    }
    void OnApplicationPause(bool isPaused) {
        OutPut("unity-script: OnApplicationPause = " + isPaused);
        // Passes the app's pause state on to IronSource.
        IronSource.Agent.onApplicationPause(isPaused);
    }

    public int BannerRetryCnt { get; private set; }
    public string fbPlacementId { get; private set; }
    void BannerAdLoadedEvent()
    {
        OutPut("unity-script: I got BannerAdLoadedEvent");
        // A successful load resets the retry budget used by BannerAdLoadFailedEvent.
        BannerRetryCnt = 0;
        if (!IsShowBanner) {
            HideBannerAd();
        }
        ObdetecSDK.OnBannerRequest("gamestart", true);
    }
    void BannerAdLoadFailedEvent(IronSourceError error)
    {
        OutPut("unity-script: I got BannerAdLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription());
        // Reloads up to three times in a row; the count resets only when a banner loads.
        if(BannerRetryCnt < 3)
        {
            BannerRetryCnt += 1;
            IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
        }
    }
    void BannerAdClickedEvent()
    {
        OutPut("unity-script: I got BannerAdClickedEvent");
        ObdetecSDK.OnBannerClick("gamestart");
    }
    void BannerAdScreenPresentedEvent()
    {
        OutPut("unity-script: I got BannerAdScreenPresentedEvent");
    }
    void BannerAdScreenDismissedEvent()
    {
        OutPut("unity-script: I got BannerAdScreenDismissedEvent");
    }
    void BannerAdLeftApplicationEvent()
    {
        OutPut("unity-script: I got BannerAdLeftApplicationEvent");
    }

    //Invoked when the RewardedVideo availability changed to 'Yes' or 'No'.
    //parameter: canShowAd, true if the value was changed to 'Yes', false otherwise.
    void RewardedVideoAvailabilityChangedEvent(bool canShowAd)
    {
        OutPut("unity-script: I got RewardedVideoAvailabilityChangedEvent, value = " + canShowAd);
        // Only a change to available is sent to the game; a change to unavailable is only reported
        // to ObdetecSDK.
        if (canShowAd) {
            ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent(EventID.PANEL_AD_AVAIBLE, null));
        }
        ObdetecSDK.OnRewardRequest("relive", canShowAd);
    }
    void RewardedVideoAdOpenedEvent()
    {
        OutPut("unity-script: I got RewardedVideoAdOpenedEvent");
        ObdetecSDK.OnRewardOpen("relive");
    }
    public bool IsRewarded { get; private set; }
    void RewardedVideoAdRewardedEvent(IronSourcePlacement ssp)
    {
        OutPut("unity-script: I got RewardedVideoAdRewardedEvent, amount = " + ssp.getRewardAmount() + " name = " + ssp.getRewardName());
        // Read by RewardedVideoAdClosedEvent to decide whether the reward callback runs.
        IsRewarded = true;
    }
    //Invoked when the video ad is closed.
    //Your activity will regain its focus.
    void RewardedVideoAdClosedEvent()
    {
        OutPut("unity-script: I got RewardedVideoAdClosedEvent");
        if(RewardEndCb != null && IsRewarded)
        {
            RewardEndCb();
        }
        ObdetecSDK.OnRewardClose("relive");
    }
    //Note: the events AdStarted and AdEnded below are not available for all supported rewarded video 
    //ad networks. Check which events are available per ad network you choose to include in your build. 
    //We recommend only using events which register to ALL ad networks you include in your build. 
    //Invoked when the video ad starts playing. 
    void RewardedVideoAdStartedEvent()
    {
        OutPut("unity-script: I got RewardedVideoAdStartedEvent");
        ObdetecSDK.OnRewardShow("relive");
    }
    //Invoked when the video ad finishes playing. 
    void RewardedVideoAdEndedEvent()
    {
        OutPut("unity-script: I got RewardedVideoAdEndedEvent");
        ObdetecSDK.OnRewardFinish("relive");
    }

    //Invoked when the Rewarded Video failed to show
    //@param description - string - contains information about the failure.
    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        // No callback runs on this path; the caller's callback waits for a close event.
        OutPut("unity-script: I got RewardedVideoAdShowFailedEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
    }
    public string RwdFbEvtName { get; private set; }
    void RewardedVideoAdClickedEvent(IronSourcePlacement ssp)
    {
        OutPut("unity-script: I got RewardedVideoAdClickedEvent, name = " + ssp.getRewardName());
        // Uses the event name stored by the latest showRewardAd.
        EventUtil.CheckEvent(RwdFbEvtName);
        ObdetecSDK.OnRewardClick("relive");
    }

    void InterstitialAdReadyEvent()
    {
        OutPut("unity-script: I got InterstitialAdReadyEvent");
        // A ready ad resets the retry budget used by InterstitialAdLoadFailedEvent.
        InterRetryCnt = 0;
        ObdetecSDK.OnInterstitialRequest("restart_button", true);
    }
    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
        OutPut("unity-script: I got InterstitialAdLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription());
        // Retries the load up to three times in a row; InterstitialAdReadyEvent resets the count.
        if(InterRetryCnt < 3)
        {
            InterRetryCnt += 1;
            LoadInterstitial();
        }
        ObdetecSDK.OnInterstitialRequest("restart_button", false);
    }

    void InterstitialAdShowSucceededEvent() {
        OutPut("unity-script: I got InterstitialAdShowSucceededEvent");
        if (!string.IsNullOrEmpty(InterShowEvtShown))
        {
            EventUtil.CheckEvent(InterShowEvtShown);
        }
        // Starts loading the next interstitial as soon as this one shows.
        LoadInterstitial();
    }
    void InterstitialAdShowFailedEvent(IronSourceError error) {
        OutPut("unity-script: I got InterstitialAdShowFailedEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
        // Reloads and runs the caller's callback, so the game continues as if the ad had closed.
        LoadInterstitial();
        if (InterEndCb != null)
        {
            InterEndCb();
        }
    }
    void InterstitialAdClickedEvent() {
        OutPut("unity-script: I got InterstitialAdClickedEvent");
        if (!string.IsNullOrEmpty(InterClickEvtShown))
        {
            EventUtil.CheckEvent(InterClickEvtShown);
        }
        ObdetecSDK.OnInterstitialClick("restart_button");
    }
    void InterstitialAdOpenedEvent() {
        OutPut("unity-script: I got InterstitialAdOpenedEvent");
    }
    void InterstitialAdClosedEvent() {
        OutPut("unity-script: I got InterstitialAdClosedEvent");
        // Resumes the game flow that ShowInterstitialAd deferred.
        if (InterEndCb != null)
        {
            InterEndCb();
        }
        ObdetecSDK.OnInterstitialClose("restart_button");
    }
    void InterstitialAdRewardedEvent() {
        OutPut("unity-script: I got InterstitialAdRewardedEvent");
    }
}
