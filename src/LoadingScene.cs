using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BrideRia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Game = Escape.Game;

public enum ConnectState
{
    None,
    ConfigPreLoad,
    ConfigLoading,
    DataPreLoad,
    DataLoading,
    DataLoaded,
    DataDecompression,
    DataPrepareComplete,
    GSConnecting,
    GSConnected,
    GSConnectTimeOut,
    GSAuthenticating,
    GSAuthenticated,
    GSAccountDetailLoading,
    GSAccountDetailLoaded,
    ConnectCompleted,
}

[RequireComponent(typeof(CSVDownloader))]
public class LoadingScene : BaseScene
{
    private const string ConfigKey_LatestVer = "latest_version";
    private const string ConfigKey_UpdateLink = "update_link";
    private const string ConfigKey_DataVer = "data_version";

    public const string Key_LocalAppVersion = "Key_LocalAppVersion";
    public const string Key_LocalDataVersion = "Key_LocalDataVersion";

    // data url
    public const string Format_URLData = "https://config.example/spacecolonizers/data/{0}.zip";
    // local file name
    public const string ZipDataFileName = "Data.zip";

    public Text text;
    public Image imgProgress;
    public GameObject prefabConnectFailed;
    public GameObject prefabNewVersionFound;
    public AsyncOperation asyncOperation;

    private ConnectState _connectState = ConnectState.None;
    private float _progress = 0.0f;

    // remote data
    private long _DataVersion = -1;

    // downloading file with http
    private HTTPClient _usingClient = null;

    private float timeoutConnectGS = 30.0f;
    private float timeUsed = 0.0f;

    public override void OnStart()
    {
        base.OnStart();

		AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
		AppLovin.InitializeSdk();

        if (IsNewInstallOrUpdate())
        {
            InitLocalConfigAndData();
        }

        // Change state
        ChangeConnectState(ConnectState.ConfigPreLoad);
    }

    public void LoadScene()
    {
        // change state
        ChangeConnectState(ConnectState.ConnectCompleted);

		Game.LoadStaticData ();

		var playerJsonStr = ObscuredPrefs.GetString (Game.KeyGameData, "{}");
		var playerJson = new JSONObject (playerJsonStr);
		((Game)Game.instance).loadJson (playerJson);

		if (Game.player.isNewGame) {
			StartCoroutine (LoadGuidStoryScene ());
		} else {
			StartCoroutine (LoadPlayScene ());
		}

		API.UploadDeviceInfo((result) => { });
    }

	private IEnumerator LoadPlayScene()
	{
		Debug.Log("------------------------------  play");

		asyncOperation = SceneManager.LoadSceneAsync(typeof(PlayScene).Name);
		yield return asyncOperation;
	}

	private IEnumerator LoadGuidStoryScene()
	{
		Debug.Log("------------------------------  guid story");

		asyncOperation = SceneManager.LoadSceneAsync(typeof(GuideStoryScene).Name);
		yield return asyncOperation;
	}


    public void Update()
    {
        switch (_connectState)
        {
            case ConnectState.None:
                break;
            case ConnectState.ConfigPreLoad:
                LoadConfig();
                break;
            case ConnectState.ConfigLoading:
                OnConfigLoading();
                break;
            case ConnectState.DataPreLoad:
                LoadData();
                break;
            case ConnectState.DataLoading:
                OnDataLoading();
                break;
            case ConnectState.DataLoaded:
                OnDataLoaded();
                break;
            case ConnectState.DataDecompression:
                OnDataDecompression();
                break;
            case ConnectState.DataPrepareComplete:
                OnDataPrepareComplete();
                break;
            case ConnectState.GSConnecting:
                OnGSConnecting();
                break;
            case ConnectState.GSConnected:
                OnGSConnected();
                break;
            case ConnectState.GSConnectTimeOut:
                OnGSConnectTimeOut();
                break;
            case ConnectState.GSAuthenticating:
                OnGSAutheticating();
                break;
            case ConnectState.GSAuthenticated:
                OnGSAutheticated();
                break;
            case ConnectState.GSAccountDetailLoading:
                OnGSAccountDeatilLoading();
                break;
            case ConnectState.GSAccountDetailLoaded:
                OnGSAccountDetailLoaded();
                break;
            case ConnectState.ConnectCompleted:
                OnConnectComplete();
                break;
            default:
                break;
        }

        var rectTrans = imgProgress.GetComponent<RectTransform>();
        rectTrans.anchorMax = new Vector2(_progress, 1);
    }

    private void ChangeConnectState(ConnectState newStatue)
    {
        Debug.LogFormat(">>> Connect state changed from <color=#00FF00FF>[{0}]</color> to <color=#00FF00FF>[{1}]</color>", _connectState, newStatue);
        _connectState = newStatue;
    }

    #region Config

    private bool IsAvalibleConfig(JSONObject config)
    {
        return config != null && config.HasField(ConfigKey_LatestVer) && config.HasField(ConfigKey_UpdateLink) &&
        config.HasField(ConfigKey_DataVer);
    }

    private bool CheckAppVersion(JSONObject config)
    {
        AlertNewVersionFound.NewVersionLink = config.GetField(ConfigKey_UpdateLink).str.Replace("\\", string.Empty);
        Version latestVer = new Version(config.GetField(ConfigKey_LatestVer).str);
        Version localVer = new Version(Device.AppVersion());
        UnityEngine.Debug.LogFormat("------------- latestVer:{0}  localVer:{1}", latestVer.ToString(), localVer.ToString());

        // Judge local version and latest version
        return localVer.CompareTo(latestVer) >= 0;
    }

    private bool CheckDataVersion(JSONObject config)
    {
        return long.TryParse(config.GetField(ConfigKey_DataVer).str, out _DataVersion);
    }

    private void LoadConfig()
    {
        L10N.Instance.LoadWithPath ("Data/texts");

        ChangeConnectState(ConnectState.ConfigLoading);
        _progress = 0;

        Game.instance.LoadConfig((config) => {
            _progress = 1;

            if(!IsAvalibleConfig(config))
            {
                VerityConfigFailed();
                API.UploadLogByAction("ErrorConfig", config, (result) => { });
                return ;
            }

            if (!CheckAppVersion(config))
            {
                UI.ShowDialog(prefabNewVersionFound);
                return;
            }
                

            if (CheckDataVersion(config))
            {
                OnDataVersionLoaded();
            }
            else
            {
                VerityConfigFailed();
            }
        });
    }

    private void OnConfigLoading()
    {
        text.text = "loading config...";
    }

    private void VerityConfigFailed()
    {
        var dialog = UI.ShowDialog(prefabConnectFailed);
        dialog.actionConfirm = delegate ()
        {
            ChangeConnectState(ConnectState.ConfigPreLoad);
        };
    }

    private void OnDataVersionLoaded()
    {
        long localDataVersion = ObscuredPrefs.GetLong(Key_LocalDataVersion);
        if (_DataVersion == localDataVersion)
        {
            ChangeConnectState(ConnectState.DataPrepareComplete);
        }
        else
        {
            ChangeConnectState(ConnectState.DataPreLoad);
        }
    }

    #endregion

    #region Data

    private void LoadData()
    {
        ChangeConnectState(ConnectState.DataLoading);
        _progress = 0;

        var httpClient = new HTTPClient(this);
        httpClient.GET(string.Format(Format_URLData, _DataVersion), null, (www) =>
        {
			if (www != null && string.IsNullOrEmpty(www.error))
            {
                // save bytes to local path
                File.WriteAllBytes(Application.persistentDataPath + "/" + ZipDataFileName, www.bytes);
                ChangeConnectState(ConnectState.DataLoaded);

				_progress = 0;
            }
            else
            {
                ChangeConnectState(ConnectState.DataPreLoad);
            }
        }, 60);

        _usingClient = httpClient;
    }

    private void OnDataLoading()
    {
        _progress = _usingClient.Progress;
        text.text = string.Format("loading data({0:P1})", _progress);
    }


   
    private void OnDataLoaded()
    {
        DecompressedData();
    }

    private void DecompressedData()
    {
        ChangeConnectState(ConnectState.DataDecompression);
        try
        {
            ZipUtil.Unzip(Application.persistentDataPath + "/" + ZipDataFileName, Application.persistentDataPath);
            ChangeConnectState(ConnectState.DataPrepareComplete);
        }
        catch (Exception e)
        {
            Debug.Log(e);
            ChangeConnectState(ConnectState.DataPreLoad);
        }
    }

    private void OnDataDecompression()
    {
    }

    private void OnDataPrepareComplete()
    {
        ObscuredPrefs.SetLong(Key_LocalDataVersion, _DataVersion);

        ConnectGameSparks();
    }

    #endregion

    #region GameSparks

    private void ConnectGameSparks()
    {
        timeUsed = 0;
        ChangeConnectState(ConnectState.GSConnecting);
        _progress = 0;
    }

    private void OnGSConnecting()
    {
        if (API.Connected)
        {
            timeUsed = 0;
            ChangeConnectState(ConnectState.GSConnected);
        }
        else
        {
            timeUsed += Time.deltaTime;
            if (timeUsed > timeoutConnectGS)
            {
                ChangeConnectState(ConnectState.GSConnectTimeOut);
                Dialog dlg = UI.ShowDialog(prefabConnectFailed);
                dlg.actionConfirm = delegate()
                {
                    ChangeConnectState(ConnectState.ConfigPreLoad);
                };
            }
        }

        text.text = string.Format("connecting to game server...");
    }

    private void OnGSConnected()
    {
        GSAuthetication();
    }

    private void OnGSConnectTimeOut()
    {
        text.text = string.Format("connection timed out...");
    }

    private void GSAuthetication()
    {
        ChangeConnectState(ConnectState.GSAuthenticating);
        _progress = 0.33f;

        API.DeviceAuthentication((result) =>
        {
            if (result)
            {
                ChangeConnectState(ConnectState.GSAuthenticated);
                _progress = 0.66f;
            }
            else
            {
                ChangeConnectState(ConnectState.GSConnected);
            }
        });
    }

    private void OnGSAutheticating()
    {
        text.text = string.Format("connecting to game server...");
    }

    private void OnGSAutheticated()
    {
        LoadAccountDetail();
        if (string.IsNullOrEmpty(API.UserDisplayName) && !string.IsNullOrEmpty(Game.player.Name))
            API.ChangeDisplayName(Game.player.Name, (result) => { });
    }

    private void LoadAccountDetail()
    {
        ChangeConnectState(ConnectState.GSAccountDetailLoading);
        _progress = 0.66f;

        API.GetAccountDetail((result, tester) =>
        {
            if (result)
            {
                GetHuman((success) =>
                {
                    if (success)
                    {
                        ChangeConnectState(ConnectState.GSAccountDetailLoaded);
                        _progress = 1f;
                    }
                    else
                    {
                        ChangeConnectState(ConnectState.GSAuthenticated);
                    }
                });
            }
            else
            {
                ChangeConnectState(ConnectState.GSAuthenticated);
            }

            Game.player.isTester = (result) ? tester : false;
        });
    }

    private void OnGSAccountDeatilLoading()
    {
        text.text = string.Format("connecting to game server...");
    }

    private void OnGSAccountDetailLoaded()
    {
        LoadScene();
    }

    #endregion

    #region Leaderboard
    private void GetHuman(Action<bool> done)
    {
        API.GetLeaderboard(Leaderboard.THIS_WEEK, 5, (result, datas, selfRank) =>
        {
            if (result)
            {
                double score = 0;
                if (selfRank != null && selfRank.HasField("score"))
                    double.TryParse(selfRank.GetField("score").str, out score);
                Game.statistic.PrestigeHuman = score;
            }

            done(result);
        });
    }
    #endregion

    private void OnConnectComplete()
    {
        text.text = "loading scene...";
        _progress = asyncOperation.progress;
    }


    private bool IsNewInstallOrUpdate()
    {
        string versionLocal = ObscuredPrefs.GetString(Key_LocalAppVersion, string.Empty);
        return !string.Equals(versionLocal, Device.AppVersion());
    }

    private void InitLocalConfigAndData()
    {
        // Get local config file
        string localConfigPath = Application.persistentDataPath + "/config.json";

        // Use temp data
        string resPath = "Data/config_ios";
#if UNITY_ANDROID
        resPath = "Data/config_android";
#endif

        TextAsset res = Resources.Load(resPath) as TextAsset;
        File.WriteAllText(localConfigPath, res.text);

        string[] fileNames = new string[]
        {   
            "globals",
            "skills",
            "skill_data",
            "distances",
            "planets",
            "space_objects",
            "engines",
            "engines_boost",
            "aliens",
            "texts",
            "units",
            "alien_functions",
            "loots",
            "alien_market",
            "researches",
            "achievements",
            "daily_rewards",
            "tips",
            "buildings",
            "researches2",
            "tasks",
            "shop"
        };

        foreach (var fileName in fileNames)
        {
            TextAsset asset = Resources.Load(string.Format("Data/{0}", fileName)) as TextAsset;
            string destFilePath = string.Format("{0}/{1}.csv", Application.persistentDataPath, fileName);
            File.WriteAllText(destFilePath, asset.text);
        }

        // save version and language
        ObscuredPrefs.SetString(Key_LocalAppVersion, Device.AppVersion());
        ObscuredPrefs.SetLong(Key_LocalDataVersion, Global.DATA_VERSION);
    }

}
