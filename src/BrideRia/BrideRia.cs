/*
 * Holds the app's shared services: Device wraps Unity's application and system info, Game collects
 * manager components from its own GameObject into static fields, and Usage keeps launch statistics
 * in PlayerPrefs. Game.OnAwake fills most of those statics, so they are null until it has run. The
 * Game object then survives scene loads. LoadConfig fetches the config through AppConfig and hands
 * its sections to the ad, promotion and rate managers. It then sets the share link and starts
 * analytics, and only after that calls back.
 */
using System;
using System.Globalization;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;


namespace BrideRia
{
    #region Device

    public class Device
    {
        public static string BundleID()
        {
            return Application.identifier;
        }

        public static string AppVersion()
        {
            return Application.version;
        }

        public static string Idfa()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        public static string Model()
        {
            return SystemInfo.deviceModel;
        }

        public static string OS()
        {
            return SystemInfo.operatingSystem;
        }

        public static string DeviceName()
        {
            return SystemInfo.deviceName;
        }

        public static string Type()
        {
            return SystemInfo.deviceType.ToString();
        }

        /// <summary>
        /// Strips the Android prefix and appends ".0" so a bare API level parses: "Android OS
        /// API-28" becomes "28.0", giving Version 28.0.
        /// </summary>
        public static Version OSVersion()
        {
            var osStr = OS().Replace("Android OS API-", string.Empty);
            try
            {
                var version = new Version(osStr + ".0");
                return version;
            }
            catch
            {
                return new Version(0, 0);
            }
        }
    }

    #endregion

    #region Game

    public class Game : MonoBehaviour
    {
        /// <summary>
        /// Each static is filled in OnAwake by GetComponent on Game's own GameObject. A missing
        /// component leaves the field null.
        /// </summary>
        public static PromoteManager promoteManager;
        public static RateManager rateManager;
        public static FeedbackManager feedbackManager;
        public new static UI UI;
        public static GCManager gcManager;
        /// <summary>
        /// Assigned in SetupLanguage, not in OnAwake.
        /// </summary>
        public static LanguageManager languageManager;
        public static ShareManager shareManager;
        public static AudioManager audioManager;
        public static ADManager adManager;
        public static Usage usage;

        /// <summary>
        /// Points to the Game whose OnAwake ran last.
        /// </summary>
        public static Game instance;

        [Serializable]
        public class Info
        {
            public string appName;
            public string appDesc;
            public string iconURL;
            public string appID;
            public string bundleID;
            public int downloads;
            public bool inReview = true;
        }

        public static Info info;

        #region MonoBehaviour Function

        public override void OnAwake()
        {
            instance = this;
            // The tables, the config and the saves write numbers with a dot whatever the device's
            // locale, so the game reads and writes them in the invariant culture.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Debug.Log("Game.Awake");
            promoteManager = GetComponent<PromoteManager>();
            rateManager = GetComponent<RateManager>();
            feedbackManager = GetComponent<FeedbackManager>();
            UI = GetComponent<UI>();
            gcManager = GetComponent<GCManager>();
            shareManager = GetComponent<ShareManager>();
            audioManager = GetComponent<AudioManager>();
            adManager = GetComponent<ADManager>();
            usage = GetComponent<Usage>();
            // Keeps this object and its components alive across scene loads, so the static
            // references stay valid.
            DontDestroyOnLoad(this.gameObject);
        }

        #endregion


        /// <summary>
        /// The config arrives asynchronously through AppConfig. The ad and rate sections are
        /// applied only when their keys exist.
        /// </summary>
        public void LoadConfig(Action<JSONObject> done)
        {
            AppConfig.LoadConfig(this, (config) =>
            {
                string UMengKey = string.Empty;
                string appleId = string.Empty;
                // With a null config the keys stay empty, but the share link and analytics are
                // still set up.
                if (config != null)
                {
                    if (config["AD"] != null)
                    {
                        adManager.LoadConfig(config["AD"]);
                    }
                    // Unlike the ad and rate sections, the whole config is passed with no key
                    // check.
                    promoteManager.loadFromJson(config);
                    // config is nil some times
                    if (config["rate"] != null)
                    {
                        // deploy the default rate style
                        rateManager.LoadConfig(config["rate"]);
                    }

                    if (config["UMengKey"] != null)
                    {
                        UMengKey = config["UMengKey"].str;
                    }

                    if (config["AppleID"] != null)
                    {
                        appleId = config["AppleID"].str;
                    }
                }
                // if even the default config is unavailable, just skip it
                shareManager.shareUrl = string.Format("market://details?id={0}", Device.BundleID());

                //友盟
                Umeng.Analytics.StartWithAppKeyAndChannelId(UMengKey, Device.BundleID());
                // Runs after analytics starts, and also receives a null config.
                done(config);
            });
        }


        private void SetupLanguage()
        {

            languageManager = GetComponent<LanguageManager>();
            // Any of the three Chinese language values selects "zh-CN"; every other language falls
            // back to "en".
            if (Application.systemLanguage==SystemLanguage.Chinese||Application.systemLanguage==SystemLanguage.ChineseSimplified||Application.systemLanguage == SystemLanguage.ChineseTraditional)
            {
                Debug.Log(">>>>>>>>>> zh-CN");
                languageManager.ChangeLanguage("zh-CN");
            }
            else
            {
                languageManager.ChangeLanguage("en");
                Debug.Log(">>>>>>>>>> en");
            }
        }
    }

    #endregion

    #region Usage


    /// <summary>
    /// Counts launches across sessions in PlayerPrefs; the counting happens once, in OnAwake.
    /// </summary>
    public class Usage : MonoBehaviour
    {
        //PlayerPrefs Keys
        private const string KEY_Frist_Run_Time = "CapKeyFristRunTime";
        private const string KEY_Last_Run_Time = "CapKeyLastRunTime";
        private const string KEY_Run_Time_Count = "CapKeyRunTimeCount";

        //public properties
        public bool isFirstRun;
        public DateTime firstRunTime;
        public DateTime lastRunTime;
        public int runTimeCount;

        public override void OnAwake()
        {
            var firstRunTimeStr = PlayerPrefs.GetString(KEY_Frist_Run_Time);
            // A missing or unparsable first-run key fails TryParse and takes the first-run branch.
            // RoundtripKind keeps the UTC kind of the "o"-format strings written below.
            if (DateTime.TryParse(firstRunTimeStr, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out firstRunTime))
            {
                // Read before the last-run key is overwritten, so lastRunTime holds the previous
                // launch, not this one.
                var lastRunTimeStr = PlayerPrefs.GetString(KEY_Last_Run_Time);
                DateTime.TryParse(lastRunTimeStr, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out lastRunTime);
                // A stored count of 4 gives runTimeCount 5.
                runTimeCount = PlayerPrefs.GetInt(KEY_Run_Time_Count) + 1;
            }
            else
            {
                // On a first run lastRunTime keeps its default DateTime value.
                isFirstRun = true;
                firstRunTime = DateTime.UtcNow;
                runTimeCount = 1;
                PlayerPrefs.SetString(KEY_Frist_Run_Time, firstRunTime.ToString("o", CultureInfo.InvariantCulture));

            }
            // Written on every launch so that the next launch reads this one as its previous run.
            PlayerPrefs.SetString(KEY_Last_Run_Time, DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
            PlayerPrefs.SetInt(KEY_Run_Time_Count, runTimeCount);
            Debug.LogFormat("Usage:firstTime:{0},firstRunTime:{1},lastRunTime:{2},runTimeCount:{3}", isFirstRun, firstRunTime, lastRunTime, runTimeCount);
        }
    }

    #endregion


}
