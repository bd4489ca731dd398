using System;
using UnityEngine;
using System.Collections.Generic;

namespace BrideRia{
    public class AppConfig
    {
        private static string _configFilePath{
            get {
                return Application.persistentDataPath + "/config.json";
            }
        }
        
        private static JSONObject _buildingCfg = new JSONObject();

        private const string Key_LocalConfig = "Key_LocalConfig";
        
        public static  void LoadConfig(MonoBehaviour host, System.Action<JSONObject> done)
        {
            _buildingCfg = LoadBuildingConfig();
            
            string baseUrl = "";
            baseUrl = "https://config.example/";
            HTTPClient http = new HTTPClient (host, baseUrl);

            var platform = "unknown";
#if UNITY_ANDROID && !UNITY_EDITOR
		platform = "android";
#elif UNITY_IOS && !UNITY_EDITOR
		platform = "iphoneos";
#elif UNITY_EDITOR
            platform = Application.platform.ToString();
#endif

            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic["os"] = platform;
            dic["os_ver"] = Device.OS();
            dic["model"] = Device.Model ();
            dic["bundleID"] = Device.BundleID ();
            dic["ver"] = Device.AppVersion ();
            dic["idfa"] = Device.Idfa();
            dic["lan"] = Application.systemLanguage != SystemLanguage.Chinese && Application.systemLanguage != SystemLanguage.ChineseSimplified ? "en" : "zh-Hans";
            dic["random"] = UnityEngine.Random.Range(0f, 1000f).ToString();

            float timeout = 5;
            http.GETJson(string.Empty, dic, new Action<JSONObject>(json =>
            {
                // From web
                if (json != null)
                {
                    System.IO.File.WriteAllText(_configFilePath, json.ToString());
                    
                    Debug.LogFormat(">>>Load config from Net && save to local:  {0}", json.ToString());
                    done.Invoke(json);
                    return;
                }
                
                // From local
                var localJson = LoadLocalConfig();
                Debug.LogFormat(">>>Load config from local:  {0}", localJson);
                done.Invoke(localJson);
                
            }), timeout);
        }

        private static JSONObject LoadBuildingConfig()
        {
            string fileName = "Data/config_ios";
#if UNITY_ANDROID
            fileName = "Data/config_android";
#endif
            var textAsset = Resources.Load(fileName) as TextAsset;
            if (textAsset == null)
            {
                var ex = new Exception(string.Format("No {0}.json File", fileName));
                Debug.LogException(ex);
                return null;
            }
            return new JSONObject(textAsset.text);
        }
        
        private static JSONObject LoadLocalConfig()
        {
            if( System.IO.File.Exists(_configFilePath) ) {
                string text = System.IO.File.ReadAllText(_configFilePath);
                return new JSONObject(text);
            }
            
            return _buildingCfg;
        }
    }
}
