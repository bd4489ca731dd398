/*
 * Wraps Unity's WWW for GET and form POST requests against a base URL. Each request runs as a
 * coroutine on a host MonoBehaviour and hands either the finished WWW, or null on timeout, to a
 * callback. doWWW does the frame-by-frame polling and the timeout. GET and POST build and log the
 * request. GETJson and GETSprite sit on top of GET and turn the response into a JSONObject or a
 * Sprite, passing null when the request fails.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Linq;

namespace BrideRia
{
    public class HTTPClient
    {
        private delegate void CallbackWWW(WWW www);

        /// <summary>
        /// Each request's coroutine is started on this component.
        /// </summary>
        private MonoBehaviour _hostObj;
        private string _baseURL = string.Empty;
        /// <summary>
        /// Shared by all requests of this client, so with overlapping requests it holds whichever
        /// request wrote last.
        /// </summary>
        private float _progress = 0.0f;

        /// <summary>
        /// baseURL is prepended unchanged to every path. For example, "base/" + "feedback" gives
        /// "base/feedback", so a separator must come from one side or the other.
        /// </summary>
        public HTTPClient(MonoBehaviour host, string baseURL = "")
        {
            _hostObj = host;
            _baseURL = baseURL;
        }

        public float Progress
        {
            get
            {
                return _progress;
            }
        }

        /// <summary>
        /// Only values are URL-escaped; keys go in as written. For example, {a:"1", b:"2"} gives
        /// "a=1&amp;b=2", with pairs in dictionary enumeration order.
        /// </summary>
        private string joinQueryString(Dictionary<string, string> paramters)
        {
            var strAry = paramters.Select((p) =>
            {
                return string.Format("{0}={1}", p.Key, WWW.EscapeURL(p.Value));
            });
            return string.Join("&",  strAry.ToArray());
        }

        private IEnumerator doWWW(WWW www, float timeout, System.Action<WWW> done)
        {
            bool timeoutFlag = false;
            // The deadline uses real time, so the timeout is not affected by Time.timeScale.
            float deadline = Time.realtimeSinceStartup + timeout;
            while (!www.isDone)
            {
                if (Time.realtimeSinceStartup > deadline)
                {
                    timeoutFlag = true;
                    break;
                }
                // Progress is sampled only while the request is still running. It is not updated
                // once the request completes, so it may never read the final value.
                _progress = www.progress;
                yield return null;
            }

            if (timeoutFlag)
            {
                www.Dispose();
                done(null);
            }
            else
            {
                done(www);
            }
        }

        public void GET(string path, Dictionary<string, string> parameters = null, System.Action<WWW> callback = null, float timeout = 60.0f)
        {
            string url = _baseURL + path;
            // A null dictionary adds no query string. An empty one still appends a bare "?".
            if (parameters != null)
            {
                url += "?";
                url += joinQueryString(parameters);
            }
            WWW www = new WWW(url);
            Debug.LogFormat("GET {0}", url);
            _hostObj.StartCoroutine(doWWW(www, timeout, (w) =>
            {
                if (w == null)
                {
                    Debug.LogFormat("timeout GET {0}", url);
                }
                else
                {
                    Debug.LogFormat("GET {0} = {1}", url, w.text);
                }
                if (callback != null)
                {
                    callback(w);
                }
            }));
        }

        public void GETJson(string path, Dictionary<string, string> parameters = null, Action<JSONObject> callback = null, float timeout = 60.0f)
        {
            // The callback gets null on timeout or on any non-empty error. Otherwise it gets the
            // body parsed by JSONObject.Create.
            GET(path, parameters, (www) =>
            {
                if (callback == null)
                {
                    return;
                }
                if (www != null && string.IsNullOrEmpty(www.error))
                {
                    callback(JSONObject.Create(www.text));
                    return;
                }
                callback(null);
                return;
            }, timeout);
        }

        /// <summary>
        /// Uses the 60 s default timeout. The sprite covers the whole texture with its pivot at the
        /// centre; null on timeout, request error or missing texture.
        /// </summary>
        public void GETSprite(string path, System.Action<Sprite> callback = null)
        {
            GET(path, null, (www) =>
            {
                if (callback == null)
                {
                    return;
                }
                if (www == null || !string.IsNullOrEmpty(www.error) || www.texture == null)
                {
                    callback(null);
                    return;
                }

                Sprite sp = Sprite.Create(www.texture, new Rect(new Vector2(0, 0), new Vector2(www.texture.width, www.texture.height)), new Vector2(0.5f, 0.5f));
                callback(sp);
                return;
            });
        }

        public void POST(string path, Dictionary<string, string> parameters = null, System.Action<WWW> callback = null, float timeout = 60.0f)
        {
            string url = _baseURL + path;
            WWWForm form = new WWWForm();
            // Null values are skipped, so their keys are absent from the form rather than sent
            // empty.
            if (parameters != null && parameters.Count > 0)
            {
                foreach (var key in parameters.Keys)
                {
                    string val = null;
                    if (parameters.TryGetValue(key, out val))
                    {
                        if (val != null)
                        {
                            form.AddField(key, val);
                        }
                    }
                }
            }

            WWW www = new WWW(url, form);
            Debug.LogFormat("POST {0}", url);
            // Logs and forwards the result exactly as GET does, including null on timeout.
            _hostObj.StartCoroutine(doWWW(www, timeout, (w) =>
            {
                if (w == null)
                {
                    Debug.LogFormat("timeout POST {0}", url);
                }
                else
                {
                    Debug.LogFormat("POST {0} = {1}", url, w.text);
                }
                if (callback != null)
                {
                    callback(w);
                }
            }));
        }
    }
}
