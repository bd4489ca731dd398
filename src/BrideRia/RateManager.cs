/*
 * Decides when to show the rate-us dialog and keeps rating state across runs in ObscuredPrefs. On
 * awake it records the first play time once and loads the last prompt time. TryPromptRate then
 * compares the elapsed hours with config.delay for the first prompt and with config.cooldown for
 * later ones. ShowRate stores the prompt time, and GoRate marks the current app version as rated,
 * which stops further prompts until the version string changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BrideRia
{
	public class RateManager : MonoBehaviour
	{
        [Serializable]
	    public class Config
		{
		    public string text = string.Empty;
		    public string link = string.Empty;
		    /// <summary>
		    /// Both delay and cooldown are compared against elapsed hours.
		    /// </summary>
		    public float delay = 1f;
		    public float cooldown = 1f;
	   	}

        public const string KeyFirstPlayDate = "CapKeyFirstPlayDate";
        public const string KeyRatedVersion = "CapKeyRatedVersion";
        public const string KeyLastPromptDate = "CapKeyLastPromptRateDate";
        
        private string _ratedVersion;

        bool RatedThisVersion
        {
            get
            {
                // The stored version is read once and kept in memory; RateCurVersion updates both
                // the memory copy and the stored one.
                if (string.IsNullOrEmpty(_ratedVersion))
                {
                    _ratedVersion = ObscuredPrefs.GetString(KeyRatedVersion);
                }
                return _ratedVersion.Equals(Device.AppVersion());
			}
        }

        // 要提示的评分配置 text, link, delay, cd
        public Config config;
        //依赖资源
        public GameObject prefabDialog;

        /// <summary>
        /// Times are held as DateTime.ToBinary values, with -1 meaning not yet set.
        /// </summary>
        long _firstGameDate = -1;
        long _lastPromptDate = -1;

        public override void OnAwake()
        {
            base.OnAwake();
            _firstGameDate = ObscuredPrefs.GetLong(KeyFirstPlayDate, -1);
            if (_firstGameDate == -1)
            {
                _firstGameDate = DateTime.Now.ToBinary();
                ObscuredPrefs.SetLong(KeyFirstPlayDate, _firstGameDate);
            }
            _lastPromptDate = ObscuredPrefs.GetLong(KeyLastPromptDate, -1);
        }



        public void LoadConfig(JSONObject json)
		{
      		if(json == null)
            {
			    return;
            }
			config = JsonUtility.FromJson<Config>(json.ToString());
			Debug.Log(config);
		}

		public void ShowRate()
		{
		    UI.ShowDialog(prefabDialog);
		    _lastPromptDate = DateTime.Now.ToBinary();
            ObscuredPrefs.SetLong(KeyLastPromptDate, _lastPromptDate);
		}

        public bool TryPromptRate()
        {
            // 1. Config判空的时候直接返回
            // 2. 当前版本已经评分过了(RatedThisVersion为true)的时候直接返回
            if (config == null || RatedThisVersion)
            {
                return false;
            }

            if (_lastPromptDate == -1)
            {
                // 3. 计算第一次运行至今，是否已经超过了 config.delay (提交评分的最小时间间隔), 如果超过就显示评分框
                var now = DateTime.Now;
                // Example: with delay 1 and a first play at 10:00, a check at 11:30 gives 1.5
                // hours, so the dialog is shown.
                TimeSpan diff = now.Subtract(DateTime.FromBinary(_firstGameDate));
                if (diff.TotalHours >= config.delay)
                {
                    ShowRate();
                    return true;
                }
            }
            else
            {
                // 4. 计算上次提醒过评分至今，是否已经超过了 config.cooldown,如果超过显示评分框
                var now = DateTime.Now;
                var diff = now.Subtract(DateTime.FromBinary(_lastPromptDate));
                if (diff.TotalHours >= config.cooldown)
                {   
                    ShowRate();
                    return true;
                }
            }
            return false;
        }

        #region 三个动作
        public void GoRate()
        {
            // An empty link opens nothing and does not mark the version as rated.
            if (string.IsNullOrEmpty(config.link))
            {
                return;
            }
            Application.OpenURL(config.link);
            RateCurVersion();
        }

        public void RateCurVersion()
        {
            _ratedVersion = Device.AppVersion();
            ObscuredPrefs.SetString(KeyRatedVersion, _ratedVersion);
        }

        /// <summary>
        /// Changes no state, so the next prompt still waits for the cooldown counted from the time
        /// ShowRate stored.
        /// </summary>
        public void RemindLater()
        {
        }

        #endregion
	}
}
