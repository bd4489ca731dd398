/*
 * Loads localized strings from a CSV in which each row has a "key" column and one column per
 * language code. It tracks the current language, persists that choice, and lets UI texts refresh
 * when it changes. L10N is a lazily created singleton that holds rows as L10NInfo by key. T looks
 * up a row, and L10NInfo.CurLanguage picks the column for the current language's code, falling
 * back to "en". SupportLanguages lists the available languages from the special SUPPORT_LANGUAGE
 * row. L10NText subscribes while enabled and rewrites its Text on each change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using UnityEngine;
using UnityEngine.UI;

namespace BrideRia
{
    public class L10N
    {
        const string Key_CurLanguage = "Key_CurLanguage";
        static L10N _instance = null;

        /// <summary>
        /// Created on first access, with no locking.
        /// </summary>
        public static L10N Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new L10N();
                return _instance;
            }
        }

        /// <summary>
        /// Each column of the SUPPORT_LANGUAGE row other than key and comment becomes one entry,
        /// and that cell becomes the display name. For example, columns key, comment, en and
        /// zh-Hans give two entries, mapped to English and ChineseSimplified. The list is empty if
        /// the row is absent, including before LoadWithPath has run.
        /// </summary>
        public static List<L10NSupport> SupportLanguages()
        {
            List<L10NSupport> res = new List<L10NSupport>();
            L10NInfo info = null;
            if (Instance.objects.TryGetValue("SUPPORT_LANGUAGE", out info))
            {
                for (int i = 0; i < info.dict.Count; ++i)
                {
                    var key = info.dict.GetKey(i);
                    if (string.Equals(key, "key") || string.Equals(key, "comment"))
                    {
                        continue;
                    }
                    // Codes that the table does not list map to English.
                    var sysLang = Instance.GetSystemLanguageFrom2LetterISOCode(key);
                    res.Add(new L10NSupport(key, info.dict.Get(key), sysLang));
                }
            }
            else
            {
                Debug.LogWarningFormat("!!!!!!! Set Auto Adjust Language By Data, Must Content \"SUPPORT_LANGUAGE\" Key In texts.csv");
            }
            return res;
        }

        /// <summary>
        /// A missing key yields a visible marker instead of failing, e.g. T("TITLE") returns
        /// "NOKey_TITLE".
        /// </summary>
        public static string T(string key)
        {
            L10NInfo info;
            Instance.objects.TryGetValue(key, out info);
            if (info == null)
            {
                return "NOKey_" + key;
            }
            return info.CurLanguage();
        }

        /// <summary>
        /// Starts as the device language, so a later SetLanguage call with that same value raises
        /// no event.
        /// </summary>
        private SystemLanguage _curLanguage = Application.systemLanguage;
        private Dictionary<string, L10NInfo> objects = new Dictionary<string, L10NInfo>();

        public event Action ActionOnLanguageChanged;

        public SystemLanguage CurLanguage
        {
            get
            {
                return _curLanguage;
            }
        }

        public void LoadWithPath(string file)
        {
            // Reloading replaces every row from any earlier load.
            objects.Clear();
            ArrayList rows = CSVParser.parseFile(file);
            foreach (NameValueCollection dict in rows)
            {
                // Rows with no key, such as blank lines, are skipped.
                if (string.IsNullOrEmpty(dict["key"]))
                {
                    continue;
                }
                L10NInfo info = new L10NInfo(dict);
                try
                {
                    // On a duplicate key Add throws, so the first row is kept and the later one is
                    // only logged.
                    objects.Add(info.key, info);
                }
                catch (ArgumentException e)
                {
                    Debug.LogFormat("key={0}", info.key);
                    Debug.LogError(e);
                }
            }

            Debug.LogFormat("{0} {1} objects loaded", typeof(L10N).Name, Instance.objects.Count);

            // Set By System
            string sysLanguageStr = Enum.GetName(typeof(SystemLanguage), Application.systemLanguage);
            // The saved enum name is read back, with the device language's name as the default
            // when nothing has been saved. A stored string that is not a SystemLanguage name makes
            // Enum.Parse throw.
            SystemLanguage lastUsedSysLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), ObscuredPrefs.GetString(Key_CurLanguage, sysLanguageStr));
            SetLanguage(lastUsedSysLanguage);
        }

        public void SetLanguage(SystemLanguage lang)
        {
            // Setting the current language again is a no-op: no event fires and nothing is
            // written.
            if (_curLanguage == lang)
            {
                return;
            }
            _curLanguage = lang;
            if (ActionOnLanguageChanged != null)
            {
                // Listeners run before the choice is saved, and they already see the new
                // CurLanguage.
                ActionOnLanguageChanged();
            }
            // Stored as the enum name, which LoadWithPath parses back on the next load.
            ObscuredPrefs.SetString(Key_CurLanguage, Enum.GetName(typeof(SystemLanguage), _curLanguage));
        }

        /// <summary>
        /// 发现iOS的10.0.1是简体中文没返回2位代码 王者荣耀是zh-Hans
        /// </summary>
        public SystemLanguage GetSystemLanguageFrom2LetterISOCode(string isoCode)
        {
            // English is returned for null and for any unlisted code, including "zh" and
            // "zh-Hant".
            SystemLanguage returnValue = SystemLanguage.English;
            if (isoCode != null)
            {
                switch (isoCode)
                {
                    case "af":
                        returnValue = SystemLanguage.Afrikaans;
                        break;
                    case "ar":
                        returnValue = SystemLanguage.Arabic;
                        break;
                    case "eu":
                        returnValue = SystemLanguage.Basque;
                        break;
                    // Matching is exact and case-sensitive, so CSV headers must use these
                    // spellings, e.g. "by", "iw" and "in" for Belarusian, Hebrew and Indonesian.
                    case "by":
                        returnValue = SystemLanguage.Belarusian;
                        break;
                    case "bg":
                        returnValue = SystemLanguage.Bulgarian;
                        break;
                    case "ca":
                        returnValue = SystemLanguage.Catalan;
                        break;
                    // Chinese matches only as "zh-Hans", never as a two-letter code.
                    case "zh-Hans":
                        returnValue = SystemLanguage.ChineseSimplified;
                        break;
                    case "cs":
                        returnValue = SystemLanguage.Czech;
                        break;
                    case "da":
                        returnValue = SystemLanguage.Danish;
                        break;
                    case "nl":
                        returnValue = SystemLanguage.Dutch;
                        break;
                    case "en":
                        returnValue = SystemLanguage.English;
                        break;
                    case "et":
                        returnValue = SystemLanguage.Estonian;
                        break;
                    case "fo":
                        returnValue = SystemLanguage.Faroese;
                        break;
                    case "fi":
                        returnValue = SystemLanguage.Finnish;
                        break;
                    case "fr":
                        returnValue = SystemLanguage.French;
                        break;
                    case "de":
                        returnValue = SystemLanguage.German;
                        break;
                    case "el":
                        returnValue = SystemLanguage.Greek;
                        break;
                    case "iw":
                        returnValue = SystemLanguage.Hebrew;
                        break;
                    case "hu":
                        returnValue = SystemLanguage.Hungarian;
                        break;
                    case "is":
                        returnValue = SystemLanguage.Icelandic;
                        break;
                    case "in":
                        returnValue = SystemLanguage.Indonesian;
                        break;
                    case "it":
                        returnValue = SystemLanguage.Italian;
                        break;
                    case "ja":
                        returnValue = SystemLanguage.Japanese;
                        break;
                    case "ko":
                        returnValue = SystemLanguage.Korean;
                        break;
                    case "lv":
                        returnValue = SystemLanguage.Latvian;
                        break;
                    case "lt":
                        returnValue = SystemLanguage.Lithuanian;
                        break;
                    case "no":
                        returnValue = SystemLanguage.Norwegian;
                        break;
                    case "pl":
                        returnValue = SystemLanguage.Polish;
                        break;
                    case "pt":
                        returnValue = SystemLanguage.Portuguese;
                        break;
                    case "ro":
                        returnValue = SystemLanguage.Romanian;
                        break;
                    case "ru":
                        returnValue = SystemLanguage.Russian;
                        break;
                    case "sh":
                        returnValue = SystemLanguage.SerboCroatian;
                        break;
                    case "sk":
                        returnValue = SystemLanguage.Slovak;
                        break;
                    case "sl":
                        returnValue = SystemLanguage.Slovenian;
                        break;
                    case "es":
                        returnValue = SystemLanguage.Spanish;
                        break;
                    case "sv":
                        returnValue = SystemLanguage.Swedish;
                        break;
                    case "th":
                        returnValue = SystemLanguage.Thai;
                        break;
                    case "tr":
                        returnValue = SystemLanguage.Turkish;
                        break;
                    case "uk":
                        returnValue = SystemLanguage.Ukrainian;
                        break;
                    case "vi":
                        returnValue = SystemLanguage.Vietnamese;
                        break;
                }
            }
            return returnValue;
        }

        private string sysLanguage2ISOCode(SystemLanguage lang)
        {
            // This is the reverse of GetSystemLanguageFrom2LetterISOCode. The result selects the
            // CSV column used for every lookup.
            switch (lang)
            {
                // indexed by SystemLanguage to ISO 639-1 alpha-2
                case SystemLanguage.Afrikaans:
                    return "af";
                case SystemLanguage.Arabic:
                    return "ar";
                case SystemLanguage.Basque:
                    return "eu";
                case SystemLanguage.Belarusian:
                    return "by";
                case SystemLanguage.Bulgarian:
                    return "bg";
                case SystemLanguage.Catalan:
                    return "ca";
                // All three Chinese variants share the "zh-Hans" column, so traditional Chinese
                // shows simplified text.
                case SystemLanguage.Chinese:
                    return "zh-Hans";
                case SystemLanguage.ChineseSimplified:
                    return "zh-Hans";
                case SystemLanguage.ChineseTraditional:
                    return "zh-Hans";
                case SystemLanguage.Czech:
                    return "cs";
                case SystemLanguage.Danish:
                    return "da";
                case SystemLanguage.Dutch:
                    return "nl";
                case SystemLanguage.English:
                    return "en";
                case SystemLanguage.Estonian:
                    return "et";
                case SystemLanguage.Faroese:
                    return "fo";

                case SystemLanguage.Unknown:
                    return "en";

                case SystemLanguage.Finnish:
                    return "fi";

                case SystemLanguage.French:
                    return "fr";

                case SystemLanguage.German:
                    return "de";

                case SystemLanguage.Greek:
                    return "el";

                case SystemLanguage.Hebrew:
                    return "iw";

                case SystemLanguage.Hungarian:
                    return "hu";

                case SystemLanguage.Icelandic:
                    return "is";

                case SystemLanguage.Indonesian:
                    return "in";

                case SystemLanguage.Italian:
                    return "it";

                case SystemLanguage.Japanese:
                    return "ja";

                case SystemLanguage.Korean:
                    return "ko";

                case SystemLanguage.Latvian:
                    return "lv";

                case SystemLanguage.Lithuanian:
                    return "lt";

                case SystemLanguage.Norwegian:
                    return "no";

                case SystemLanguage.Polish:
                    return "pl";

                case SystemLanguage.Portuguese:
                    return "pt";

                case SystemLanguage.Romanian:
                    return "ro";

                case SystemLanguage.Russian:
                    return "ru";

                case SystemLanguage.SerboCroatian:
                    return "sh";

                case SystemLanguage.Slovak:
                    return "sk";

                case SystemLanguage.Slovenian:
                    return "sl";

                case SystemLanguage.Spanish:
                    return "es";

                case SystemLanguage.Swedish:
                    return "sv";

                case SystemLanguage.Thai:
                    return "th";

                case SystemLanguage.Turkish:
                    return "tr";

                case SystemLanguage.Ukrainian:
                    return "uk";

                case SystemLanguage.Vietnamese:
                    return "vi";
            }

            // assume english
            return "en";
        }

        public string Get2LetterISOCodeFromSystemLanguage(SystemLanguage lang)
        {
            return sysLanguage2ISOCode(lang);
        }

        /// <summary>
        /// Recomputed on every lookup, so a language change takes effect on the next T call without
        /// reloading.
        /// </summary>
        public string CurISOCode()
        {
            return Get2LetterISOCodeFromSystemLanguage(CurLanguage);
        }
    }

    /// <summary>
    /// One CSV row. dict is the whole row keyed by column header, and key and comment are copied
    /// out of it.
    /// </summary>
    public class L10NInfo
    {
        public string key;
        public string comment;
        public NameValueCollection dict;

        public L10NInfo() { }

        public L10NInfo(NameValueCollection dict)
        {
            key = dict["key"];
            comment = dict["comment"];
            this.dict = dict;
        }

        /// <summary>
        /// Example: with Japanese current the code is "ja". If the row has no "ja" column, the "en"
        /// cell is used instead. With no "en" column either, the result is null.
        /// </summary>
        public string CurLanguage()
        {
            string iso = L10N.Instance.CurISOCode();
            if (dict[iso] == null)
            {
                iso = "en";
            }
            return dict[iso];
        }
    }


    /// <summary>
    /// An immutable pairing of a column code, its display name and the SystemLanguage it maps to,
    /// built by SupportLanguages.
    /// </summary>
    public class L10NSupport
    {
        string _ISOCode;
        string _displayName;
        SystemLanguage _sysLanguage;

        public L10NSupport(string isoCode, string displayName, SystemLanguage sysLanguage)
        {
            _ISOCode = isoCode;
            _displayName = displayName;
            _sysLanguage = sysLanguage;
        }

        public string ISOCode { get { return _ISOCode; } }
        public string DisplayName { get { return _displayName; } }
        public SystemLanguage SysLanguage { get { return _sysLanguage; } }
    }

    [RequireComponent(typeof(Text))]
    public class L10NText : MonoBehaviour
    {
        public string key;
        private Text targetText;

        /// <summary>
        /// Caches the Text that OnLanguageChanged writes to.
        /// </summary>
        public override void OnAwake()
        {
            base.OnAwake();
            targetText = GetComponent<Text>();
        }

        void OnEnable()
        {
            // Subscribes while enabled and refreshes immediately, so the text is current even if
            // the language changed while the component was disabled.
            L10N.Instance.ActionOnLanguageChanged += OnLanguageChanged;
            OnLanguageChanged();
        }

        void OnDisable()
        {
            // Unsubscribing keeps the singleton's event from holding on to disabled components.
            L10N.Instance.ActionOnLanguageChanged -= OnLanguageChanged;
        }

        public void SetKey(string key)
        {
            this.key = key;
            // Changing the key rewrites the text at once, without waiting for a language change.
            OnLanguageChanged();
        }

        public void OnLanguageChanged()
        {
            // A key absent from the table shows as "NOKey_" followed by the key.
            targetText.text = L10N.T(key);
        }
    }
}
