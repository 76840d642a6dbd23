/*
 * Runs a splash scene that either shows a sponsored image with a countdown or loads scene 1 at
 * once. Awake queues missing downloads, then checks in turn GDPR consent, install age, the remote
 * enable flag, the interval, the daily cap and whether the image is on disk. Any failure loads
 * scene 1 directly. When every check passes, Awake sets the images and re-enables the component so
 * Start runs. Start loads scene 1 in the background with activation held back, starts the
 * countdown, and records the show. The countdown's end, the skip tap or a click-through then lets
 * that scene activate. The PlayerPrefs keys match SplashHelper's, so both paths share the interval
 * and the cap.
 */
using System;
using System.Collections;
using GameCenter.Util;
using GameCenter.Util.DownLoad;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameCenter.Splash
{
    public class SplashManager : MonoBehaviour
    {
        public RawImage splashImage;
        public RawImage buttonImage;
        public Text countdownText;
        public Text sponsoredText;
        /// <summary>
        /// Set to a full path under persistentDataPath in Awake.
        /// </summary>
        private string _splashName = "splash.png";
        private string _buttonName = "button.png";

        private const string SplashShowTimesKey = "splash_show_times";
        private const string SplashLastShowTimeKey = "splash_last_show_time";
        private const string GdprKey = "agree_gdpr";
        
        private bool _splashImageIsDownloading;
        private AsyncOperation _async;
        private int _stayTime;
        private AndroidJavaClass _splashCloudControl;
        /// <summary>
        /// Set in Awake once all checks pass, and read by the event logs that follow.
        /// </summary>
        public static string Label;

        private void Awake()
        {
            // Keeps the component off so Unity defers Start; only the success path at the end of
            // Awake turns it back on.
            enabled = false;
            _splashName = System.IO.Path.Combine(Application.persistentDataPath, _splashName);
            _buttonName = System.IO.Path.Combine(Application.persistentDataPath, _buttonName);
            
            var splashUrl = SplashHelper.SplashImageUrl().Split('&');
            var buttonUrl = SplashHelper.ButtonImageUrl().Split('&');
            var splashExists = splashUrl.Length > 1 && Utils.FileExists(_splashName, splashUrl[1]);
            var buttonExists = buttonUrl.Length > 1 && Utils.FileExists(_buttonName, buttonUrl[1]);

            // Unlike SplashHelper, this also gates the button download on the load flag and the
            // package check.
            if (SplashHelper.GetSplashLoadEnable() && !GameCenterAndroidUtil.IsInstalled(SplashHelper.GetPackageName()))
            {
                if (!splashExists && splashUrl.Length > 1)
                {
                    _splashImageIsDownloading = true;
                    DownloadPicture(_splashName, splashUrl[0],
                        task =>
                        {
                            ClickHelper.LogEvent("gc_30005",
                                ClickHelper.ClickType.Splash,
                                packageName: SplashHelper.GetPackageName(), label: Label);
                        });
                }
                if (!buttonExists && buttonUrl.Length > 1)
                {
                    DownloadPicture(_buttonName, buttonUrl[0]);
                }
            }
            
            // Checked only until the key is stored: a European user without personalized-ad
            // consent skips the splash without storing it, so the check repeats on the next
            // launch.
            if (!PlayerPrefs.HasKey(GdprKey))
            {
                if (ObdetecSDK.IsEurope() && !ObdetecSDK.IsPersonalizedAdAgree())
                {
                    SceneManager.LoadScene(1);
                    return;
                }
                PlayerPrefs.SetInt(GdprKey, 1);
            }
            
            var firstInstallTime = GameCenterAndroidUtil.GetFirstInstallTime();
            // Skips the splash during the first day after install, the same rule SplashHelper
            // uses.
            if ((DateTime.Now - firstInstallTime).TotalDays < 1)
            {
                SceneManager.LoadScene(1);
                return;
            }
            
            _stayTime = SplashHelper.GetStayTime();
            if (!SplashHelper.GetSplashShowEnable() || _stayTime <= 0)
            {
                SceneManager.LoadScene(1);
                return;
            }

            var interval = SplashHelper.GetShowInterval();
            if (PlayerPrefs.HasKey(SplashLastShowTimeKey))
            {
                var timeString = PlayerPrefs.GetString(SplashLastShowTimeKey);
                var lastTime = Convert.ToDateTime(timeString, System.Globalization.CultureInfo.InvariantCulture);
                var span = DateTime.Now - lastTime;
                // For example, an interval of 180 and a last show 60 minutes ago sends the user
                // straight to scene 1.
                if (interval > 0 && span.TotalMinutes < interval)
                {
                    SceneManager.LoadScene(1);
                    return;
                }
                // Resets the daily count only when the last show fell on another date.
                if (DateTime.Now.Date != lastTime.Date)
                {
                    PlayerPrefs.SetInt(SplashShowTimesKey, 0);
                }
            }

            var maxShowTimes = SplashHelper.GetMaxShowTimes();
            if (maxShowTimes > 0 && PlayerPrefs.GetInt(SplashShowTimesKey, 0) >= maxShowTimes)
            {
                SceneManager.LoadScene(1);
                return;
            }
            
            Label = SplashHelper.GetLabel();
            ClickHelper.LogEvent("gc_30001", packageName: SplashHelper.GetPackageName(), label: Label);

            // The splash file must already be on disk; a download queued above leads straight to
            // scene 1.
            if (_splashImageIsDownloading || !splashExists)
            {
                SceneManager.LoadScene(1);
                return;
            }

            try
            {
                SetImage(splashImage, _splashName);    
            }
            catch (Exception)
            {
                // An exception while starting the splash load falls back to the main scene.
                SceneManager.LoadScene(1);
                return;
            }
            
            splashImage.GetComponent<Button>().onClick.AddListener(OnClick);
            // The button shows only if its file already exists; otherwise it is hidden.
            if (buttonExists)
            {
                var rectTransform = buttonImage.GetComponent<RectTransform>();
                rectTransform.anchoredPosition = new Vector2(0, SplashHelper.GetButtonMarginBottom());
                SetImage(buttonImage, _buttonName, true);
            }
            else
            {
                buttonImage.gameObject.SetActive(false);
            }
            // Enabling the component lets Unity call Start, which runs only on this success path.
            enabled = true;
        }

        private void Start()
        {
            sponsoredText.text = Application.productName + " Family";
            ClickHelper.LogEvent("gc_30002", packageName: SplashHelper.GetPackageName(), label: Label);
            // Must come before the countdown, because the countdown and both click handlers set
            // allowSceneActivation on _async.
            LoadMainScene();
            StartCoroutine(C_Countdown());
            // Records the count and time that Awake's cap and interval checks read on later
            // launches.
            PlayerPrefs.SetInt(SplashShowTimesKey, PlayerPrefs.GetInt(SplashShowTimesKey, 0) + 1);
            PlayerPrefs.SetString(SplashLastShowTimeKey,
                DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Failures are ignored, and a missing file is queued again on the next launch.
        /// </summary>
        private void DownloadPicture(string path, string url, Action<DownloadTask> onDownloadComplete = null)
        {
            DownLoad.Instance.AddDownLoadTask(new DownloadTask(path, url,
                onDownloadComplete: onDownloadComplete,
                onDownloadFailed: task =>
                {
                }));
        }

        private void SetImage(RawImage image, string path, bool setNativeSize = false)
        {
            StartCoroutine(C_LoadImage(image, path, setNativeSize));
        }

        private IEnumerator C_LoadImage(RawImage image, string path, bool setNativeSize)
        {
            var imageRequest = new WWW(
                "file://" + path);
            yield return imageRequest;
            image.texture = imageRequest.texture;
            // The texture is copied to the image before the request is released.
            imageRequest.Dispose();
            if (setNativeSize)
            {
                image.SetNativeSize();
            }
        }

        /// <summary>
        /// Each way out sets allowSceneActivation so the preloaded scene appears; with a stay time
        /// of 5 it shows 5 down to 1, then "0", then switches.
        /// </summary>
        private IEnumerator C_Countdown()
        {
            countdownText.GetComponentInParent<Button>().onClick.AddListener(() =>
            {
                ClickHelper.LogEvent("gc_30004", packageName: SplashHelper.GetPackageName(), label: Label);
                _async.allowSceneActivation = true;
            });
            
            while (_stayTime > 0)
            {
                countdownText.text = _stayTime.ToString();
                yield return new WaitForSeconds(1f);
                _stayTime--;
            }

            countdownText.text = "0";
            _async.allowSceneActivation = true;
        }

        /// <summary>
        /// Scene 1 loads in the background but stays inactive until allowSceneActivation is set to
        /// true.
        /// </summary>
        public void LoadMainScene()
        {
            _async = SceneManager.LoadSceneAsync(1);
            _async.allowSceneActivation = false;
        }

        /// <summary>
        /// With no click link, a tap does nothing and the countdown continues; otherwise it opens
        /// the link and releases the main scene.
        /// </summary>
        private void OnClick()
        {
            var clickLink = SplashHelper.GetClickLink();
            if (!string.IsNullOrEmpty(clickLink))
            {
                var packageName = SplashHelper.GetPackageName();
                ClickHelper.RecordClickTime(packageName);
                var result = GameCenterAndroidUtil.OpenUrl(clickLink);
                ClickHelper.LogEvent("gc_30003", packageName: packageName, label: Label, place: result.ToString());
                _async.allowSceneActivation = true;
            }
        }
    }
}
