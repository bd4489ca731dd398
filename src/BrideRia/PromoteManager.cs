/*
 * Holds the promoted apps loaded from a JSON config and opens the dialogs that advertise them.
 * loadFromJson fills two lists, a pop-out rotation and a more-games list, and must run before
 * either dialog has anything to show. PopoutNextApp walks the rotation with an index that persists
 * between calls, while ShowMoreGames opens the dialog whose cells read MoreGameApps. Each app
 * entry downloads its icon on demand and caches it for later requests.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrideRia
{
    public class PromoteManager : MonoBehaviour
    {
        /// <summary>
        /// Serializable so JsonUtility can match JSON keys to these public fields by name; the
        /// private sprite cache is not written by ToJson.
        /// </summary>
        [Serializable]
        public class AppInfo
        {
            public string id;
            public string bundleID;
            public string lan;
            public string name;
            public string desc;
            public string icon_url;
            public string store_url;

            private Sprite _sprIcon;

            public string ToJson()
            {
                return JsonUtility.ToJson(this);
            }

            public void OpenLinkURL()
            {
             	Application.OpenURL(store_url);
            }

            public void GetIconSprite(MonoBehaviour host, Action<Sprite> done)
            {
                // A cached sprite is returned synchronously. Otherwise each call starts its own
                // download, even while another download for the same icon is pending.
                if (_sprIcon != null)
                {
                    done.Invoke(_sprIcon);
                    return;
                }

                HTTPClient client = new HTTPClient(host, string.Empty);
                client.GETSprite(icon_url, (sp) => {
                    // A failed download leaves the cache unchanged, so done receives null on a
                    // first failure and a later call tries again.
                    if (sp != null)
                    {
                        _sprIcon = sp;
                    }
                    done.Invoke(_sprIcon);
                });
            }
        }

        public GameObject prefabDlgPopoutApp;
        public GameObject prefabDlgMoreGames;

        private List<AppInfo> _popoutApps = new List<AppInfo>();
        private List<AppInfo> _listApps = new List<AppInfo>();
        private int _nextIndex;

        /// <summary>
        /// Returns the live list, so callers see its contents replaced by the next load.
        /// </summary>
        public List<AppInfo> MoreGameApps {
            get {
                return _listApps;
            }
        }

        public void loadFromJson(JSONObject json)
        {
            // Both lists are cleared and rebuilt. A missing or non-array field leaves its list
            // empty, and entries that fail to decode are logged and skipped; the rotation index is
            // not reset.
            _popoutApps.Clear();

            JSONObject jsonPopoutApps = json.GetField("popout");
            if (jsonPopoutApps != null && jsonPopoutApps.IsArray)
            {
                foreach (JSONObject jsonPopoutApp in jsonPopoutApps.list)
                {
                    var app = JsonUtility.FromJson<AppInfo>(jsonPopoutApp.ToString());
                    if(app != null)
                    {
                        _popoutApps.Add(app);
                    }
                    else
                    {
                        Debug.LogError("Error: AppInfo decode Json :" + jsonPopoutApp.ToString());
                    }
                }
            }

            _listApps.Clear();
            JSONObject jsonMoreGameApps = json.GetField("moregames");
            if (jsonMoreGameApps != null && jsonMoreGameApps.IsArray)
            {
                foreach (JSONObject jsonMoreGameApp in jsonMoreGameApps.list)
                {
                    var app = JsonUtility.FromJson<AppInfo>(jsonMoreGameApp.ToString());
                    if(app != null)
                    {
                        _listApps.Add(app);
                    }
                    else
                    {
                        Debug.LogError("Error: AppInfo decode Json :" + jsonMoreGameApp.ToString());
                    }
                }
            }
        }

        public void PopoutApp(AppInfo info)
        {
            // The prefab's dialog must be a DlgPopoutApp. Confirming it opens the app's store
            // page.
            var dlg = UI.ShowDialog(prefabDlgPopoutApp) as DlgPopoutApp;
            dlg.SetApp(info);
            dlg.actionConfirm = () => {
                info.OpenLinkURL();
            };
        }

        public bool HaveNewApp {
            get {
                // True until each pop-out app has been shown once; with 3 apps it turns false
                // after the third PopoutNextApp.
                return _nextIndex < _popoutApps.Count;
            }
        }

        public void PopoutNextApp()
        {
            if(_popoutApps == null || _popoutApps.Count == 0)
            {
                Debug.Log("PopoutNext: No apps found");
                return;
            }

            // The modulo wraps the rotation: with 3 apps and _nextIndex 4, the app at index 1 is
            // shown.
            var index = _nextIndex % _popoutApps.Count;
            PopoutApp(_popoutApps[index]);
            _nextIndex++;
        }

        public void ShowMoreGames()
        {
            UI.ShowDialog(prefabDlgMoreGames);
        }
    }
}
