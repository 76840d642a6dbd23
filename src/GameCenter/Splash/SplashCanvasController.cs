/*
 * Decides whether to show a splash image, downloads the splash and button images into persistent
 * storage, and runs a Unity canvas that shows them with a countdown. SplashHelper keeps static
 * state. ShouldShowSplash first queues any missing downloads and caches whether each file exists.
 * It then applies the gating rules: install age, the remote enable flag, stay time, the interval
 * since the last show, and the daily cap. C_LoadImage reads those cached flags and C_Countdown
 * reads the stay time, so ShouldShowSplash must run before the canvas is enabled.
 * SplashCanvasController instantiates the prefab, loads both images, and counts down before
 * destroying the canvas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Mime;
using GameCenter.Splash;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace GameCenter.Splash
{
    public static class SplashHelper
    {
        /// <summary>
        /// Holds a bare file name until the static constructor replaces it with a full path under
        /// persistentDataPath.
        /// </summary>
        private static readonly string SplashName = "splash.png";
        private static readonly string ButtonName = "button.png";
        private const string SplashShowTimesKey = "splash_show_times";
        private const string SplashLastShowTimeKey = "splash_last_show_time";

        /// <summary>
        /// Becomes true once a splash download is queued and is not cleared anywhere in this class,
        /// so ShouldShowSplash returns false for the rest of the session after a download starts.
        /// </summary>
        private static bool _splashImageIsDownloading;
        /// <summary>
        /// Seconds left on the countdown: set by ShouldShowSplash and counted down to zero by
        /// C_Countdown.
        /// </summary>
        private static int _stayTime;
        private static AndroidJavaClass _splashCloudControl;
        /// <summary>
        /// Cached by DownLoadImage and later read by C_LoadImage to decide whether to call
        /// onLoadFailed.
        /// </summary>
        private static bool _splashExists;
        private static bool _buttonExists;
        /// <summary>
        /// Fetched lazily by GetPackageName; only a null value triggers another fetch.
        /// </summary>
        private static string _packageName;

        static SplashHelper()
        {
            // A static readonly field may be reassigned here, so both paths are absolute before
            // any member uses them.
            SplashName = System.IO.Path.Combine(Application.persistentDataPath, SplashName);
            ButtonName = System.IO.Path.Combine(Application.persistentDataPath, ButtonName);
        }

        /// <summary>
        /// Each URL setting is split on '&amp;': the first part is the download URL and the second
        /// is passed to FileExists with the local path. For example, "u&amp;x" gives ["u","x"],
        /// while a value with no '&amp;' has length 1, so that image counts as missing and is never
        /// downloaded.
        /// </summary>
        private static void DownLoadImage()
        {
            var splashUrl = SplashImageUrl().Split('&');
            var buttonUrl = ButtonImageUrl().Split('&');
            _splashExists = splashUrl.Length > 1 && GameCenter.Util.Utils.FileExists(SplashName, splashUrl[1]);
            _buttonExists = buttonUrl.Length > 1 && GameCenter.Util.Utils.FileExists(ButtonName, buttonUrl[1]);

            // The splash is fetched only when loading is enabled remotely, the configured package
            // is not installed, and the file is not already on disk; the button download below has
            // no such conditions.
            if (GetSplashLoadEnable() && !GameCenter.Util.GameCenterAndroidUtil.IsInstalled(GetPackageName())
                && !_splashExists && splashUrl.Length > 1)
            {
                _splashImageIsDownloading = true;
                DownloadPicture(SplashName, splashUrl[0],
                    task =>
                    {
                        // Runs only on a completed download; failures are dropped by
                        // DownloadPicture.
                        GameCenter.Util.ClickHelper.LogEvent("gc_30005",
                            GameCenter.Util.ClickHelper.ClickType.Splash,
                            packageName: GetPackageName(), label: GetLabel());
                    });
            }
            if (!_buttonExists && buttonUrl.Length > 1)
            {
                DownloadPicture(ButtonName, buttonUrl[0]);
            }
        }

        /// <summary>
        /// Checks run in a fixed order and return false at the first failure; downloads are queued
        /// even when the result is false.
        /// </summary>
        public static bool ShouldShowSplash()
        {
            DownLoadImage();

            var firstInstallTime = GameCenter.Util.GameCenterAndroidUtil.GetFirstInstallTime();
            // Suppresses the splash during the first day after install; for example, installed 20
            // hours ago gives TotalDays of about 0.83, so the result is false.
            if ((DateTime.Now - firstInstallTime).TotalDays < 1)
            {
                return false;
            }

            _stayTime = GetStayTime();
            if (!GetSplashShowEnable() || _stayTime <= 0)
            {
                return false;
            }

            var interval = GetShowInterval();
            if (PlayerPrefs.HasKey(SplashLastShowTimeKey))
            {
                var timeString = PlayerPrefs.GetString(SplashLastShowTimeKey);
                // Parsed with the invariant culture to match the format Show writes.
                var lastTime = Convert.ToDateTime(timeString, System.Globalization.CultureInfo.InvariantCulture);
                var span = DateTime.Now - lastTime;
                // Interval is in minutes; with 180, a show 100 minutes ago blocks this one, and an
                // interval of zero or less turns the check off.
                if (interval > 0 && span.TotalMinutes < interval)
                {
                    return false;
                }
                // Resets the daily count when the date differs from that of the last show.
                if (DateTime.Now.Date != lastTime.Date)
                {
                    PlayerPrefs.SetInt(SplashShowTimesKey, 0);
                }
            }

            var maxShowTimes = GetMaxShowTimes();
            // A cap of zero or less means no limit; with 2, a third show on the same day is
            // refused.
            if (maxShowTimes > 0 && PlayerPrefs.GetInt(SplashShowTimesKey, 0) >= maxShowTimes)
            {
                return false;
            }

            // Logged once every timing check passes, even when the image check below then returns
            // false.
            GameCenter.Util.ClickHelper.LogEvent("gc_30001", packageName: GetPackageName(), label: GetLabel());
            // Only an image already on disk from an earlier run can be shown; a download started
            // in this call makes the result false.
            if (_splashImageIsDownloading || !_splashExists)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Must be called on every display so that the interval and daily-cap checks in
        /// ShouldShowSplash see the new count and time.
        /// </summary>
        public static void Show()
        {
            PlayerPrefs.SetInt(SplashShowTimesKey, PlayerPrefs.GetInt(SplashShowTimesKey, 0) + 1);
            PlayerPrefs.SetString(SplashLastShowTimeKey,
                DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }


        /// <summary>
        /// Failed downloads are ignored; the file stays missing and DownLoadImage queues it again
        /// on its next call.
        /// </summary>
        private static void DownloadPicture(string path, string url, Action<GameCenter.Util.DownLoad.DownloadTask> onDownloadComplete = null)
        {
            GameCenter.Util.DownLoad.DownLoad.Instance.AddDownLoadTask(new GameCenter.Util.DownLoad.DownloadTask(path, url,
                onDownloadComplete: onDownloadComplete,
                onDownloadFailed: task => { }));
        }
        
        public static IEnumerator C_LoadImage(RawImage image, ImageType type, Action onLoadFailed, bool setNativeSize)
        {
            string path = null;
            
            if (type == ImageType.Splash)
            {
                path = SplashName;
                if (!_splashExists)
                {
                    onLoadFailed();
                }
            }
            else if(type == ImageType.Button)
            {
                path = ButtonName;
                if (!_buttonExists)
                {
                    onLoadFailed();
                }
            }
            
            var imageRequest = new WWW(
                "file://" + path);
            yield return imageRequest;
            image.texture = imageRequest.texture;
            // The texture is assigned before Dispose, so the image keeps it after the request is
            // released.
            imageRequest.Dispose();
            if (setNativeSize)
            {
                // Resizes the RawImage to the texture's pixel size; only the button load asks for
                // this.
                image.SetNativeSize();
            }
        }

        public static IEnumerator C_Countdown(Text text, Action onOver)
        {
            // The Button is looked up in the text's parents, so tapping the countdown ends the
            // splash early through onOver.
            text.GetComponentInParent<Button>().onClick.AddListener(() =>
            {
                GameCenter.Util.ClickHelper.LogEvent("gc_30004", packageName: GetPackageName(), label: GetLabel());
                onOver();
            });
            
            // Ticks once per second on the shared _stayTime; with 8 it shows 8 down to 1 over
            // about eight seconds, then "0", then calls onOver.
            while (_stayTime > 0)
            {
                text.text = _stayTime.ToString();
                yield return new WaitForSeconds(1f);
                _stayTime--;
            }

            text.text = "0";
            onOver();
        }

        /// <summary>
        /// Does nothing when no click link is configured; otherwise it records the click time,
        /// opens the link and logs the open result as the place value.
        /// </summary>
        public static void OnClick()
        {
            var clickLink = GetClickLink();
            if (!string.IsNullOrEmpty(clickLink))
            {
                var packageName = GetPackageName();
                GameCenter.Util.ClickHelper.RecordClickTime(packageName);
                var result = GameCenter.Util.GameCenterAndroidUtil.OpenUrl(clickLink);
                GameCenter.Util.ClickHelper.LogEvent("gc_30003", packageName: packageName, label: GetLabel(), place: result.ToString());
            }
        }
        
        public static string GetLabel()
        {
            return GameCenter.Util.CloudHelper.GetString("EHEn37U");
        }
        
        public static bool GetSplashLoadEnable()
        {
            return GameCenter.Util.CloudHelper.GetBool("BGPbFy");
        }
        
        public static bool GetSplashShowEnable()
        {
            return GameCenter.Util.CloudHelper.GetBool("UPYiRXX");
        }

        public static int GetStayTime()
        {
            return GameCenter.Util.CloudHelper.GetInt("AaBqUlG", 8);
        }
        
        /// <summary>
        /// Chooses the setting by screen width: below 720, 720 to 1079, or 1080 and up; a width of
        /// 1080 uses the last key.
        /// </summary>
        public static string SplashImageUrl()
        {
            var width = Screen.width;
            string key;
            if (width < 720)
            {
                key = "iacD45P";
            }
            else if (width < 1080)
            {
                key = "CG9LCNz";
            }
            else
            {
                key = "tPZ7Kep";
            }
            return GameCenter.Util.CloudHelper.GetString(key);
        }
        
        public static string ButtonImageUrl()
        {
            return GameCenter.Util.CloudHelper.GetString("jHli37e");
        }
        
        public static string GetClickLink()
        {
            return GameCenter.Util.CloudHelper.GetString("AHrFuup");
        }

        public static string GetPackageName()
        {
            if (_packageName == null)
            {
                _packageName = GameCenter.Util.CloudHelper.GetString("MaUZDJ0");
            }
            return _packageName;
        }

        public static int GetShowInterval()
        {
            return GameCenter.Util.CloudHelper.GetInt("qPeOODE", 180);
        }
        
        public static int GetMaxShowTimes()
        {
            return GameCenter.Util.CloudHelper.GetInt("xPwhGMC", 2);
        }
        
        public static int GetButtonMarginBottom()
        {
            return GameCenter.Util.CloudHelper.GetInt("ZaCzhcw", 180);
        }

        public enum ImageType
        {
            Splash,
            Button
        }
    }
}

/// <summary>
/// Instantiates the splash canvas prefab and, once enabled, shows the images, starts the countdown
/// and records the show.
/// </summary>
public class SplashCanvasController : MonoBehaviour
{

    public RawImage SplashImage;
    public RawImage ButtonImage;
    public Text timer;

    /// <summary>
    /// The instance that Show created; the countdown, the splash click and the load-failure
    /// handlers remove or hide it.
    /// </summary>
    private static GameObject _gameObject;
    private static bool _hasShowed;

    /// <summary>
    /// Loads the "SplashCanvas" prefab from Resources; it returns early once any instance has run
    /// OnEnable.
    /// </summary>
    public static void Show()
    {
        if (_hasShowed)
        {
            return;
        }
        var resource = Resources.Load<GameObject>("SplashCanvas");
        _gameObject = Instantiate(resource);
        _gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Coroutines started here use SplashHelper's cached flags and stay time; the countdown
    /// callback destroys the whole canvas when it reaches zero or on a skip tap.
    /// </summary>
    private void OnEnable()
    {
        SetImage();
        StartCoroutine(SplashHelper.C_Countdown(timer, () =>
        {
            Destroy(_gameObject);
        }));
        SplashHelper.Show();
        _hasShowed = true;
    }

    /// <summary>
    /// A failed splash load hides the whole canvas, but a failed button load hides only the button;
    /// clicking the splash opens the link and deactivates the canvas.
    /// </summary>
    public void SetImage()
    {
        SetImage(SplashImage, SplashHelper.ImageType.Splash, () =>
        {
            gameObject.SetActive(false);
        });
        SplashImage.GetComponent<Button>().onClick.AddListener(() =>
        {
            SplashHelper.OnClick();
            _gameObject.SetActive(false);
        });
        SetImage(ButtonImage, SplashHelper.ImageType.Button, () =>
        {
            ButtonImage.gameObject.SetActive(false);
        }, true);
        var rectTransform = ButtonImage.GetComponent<RectTransform>();
        // The bottom margin from settings becomes the button's anchored y position.
        rectTransform.anchoredPosition = new Vector2(0, SplashHelper.GetButtonMarginBottom());
    }


    private void SetImage(RawImage image, SplashHelper.ImageType type, Action onLoadFailed, bool setNativeSize = false)
    {
        // Runs on this MonoBehaviour, so the load stops if the canvas is deactivated or destroyed.
        StartCoroutine(SplashHelper.C_LoadImage(image, type, onLoadFailed, setNativeSize));
    }
}
