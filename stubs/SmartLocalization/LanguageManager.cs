// Working replacement for Smart Localization's LanguageManager: a component that keeps the chosen language code.
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager : MonoBehaviour
    {
        public string CurrentLanguage { get; private set; }

        public void ChangeLanguage(string languageCode) { CurrentLanguage = languageCode; }
    }
}
