/*
 * A UI Text that shows a translation, using its authored text as the lookup key into the current
 * language's table. Tables are loaded from Resources as JSON on first use and stay cached. The
 * default language shows the key unchanged. Live instances sit in a static list, so a language
 * switch refreshes each one and then sends an event. Lookups read the static current language, so
 * it needs a value before any instance is enabled.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;

namespace DalmeRex
{
    public class LocalizedText : Text
    {
        /// <summary>
        /// The default language has no file; its text is its own key.
        /// </summary>
        static string defaultLanguage = "en";
        static Dictionary<string, LocalizedDataList> dic_localized = new Dictionary<string, LocalizedDataList>();
        static string currentLanguage;
        string originalText;
        public string OriginalText { get; set; }
        static List<LocalizedText> list_allLocalizedText = new List<LocalizedText>();

        public static string CurrentLanguage
        {
            get
            {
                return currentLanguage;
            }
            set
            {
                // The language changes only if the value differs and its data loads; a failed load
                // for a non-default language logs an error and keeps the old one.
                if (currentLanguage != value && LoadLocalizedData(value))
                {
                    currentLanguage = value;
                    SetLanguage(currentLanguage);
                }
                else if(value != defaultLanguage)
                {
                    Debug.LogError("切换语言失败!");
                }
            }
        }

        private static void SetLanguage(string lang)
        {
            currentLanguage = lang;

            foreach (var text in list_allLocalizedText)
            {
                text.OnLanguageChanged();
            }

            Observer.Send(null, UniEventType.OnLanguageChanged);
        }

        protected override void Awake()
        {
            base.Awake();
            // Keeps the authored text as the key, since text is overwritten with the translation
            // on enable and on each language change.
            originalText = text;
            // Added here and removed in OnDestroy, so SetLanguage reaches only live instances.
            list_allLocalizedText.Add(this);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            text = GetCurrentLanguageText(originalText);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            list_allLocalizedText.Remove(this);
        }

        void OnLanguageChanged()
        {
            text = GetCurrentLanguageText(originalText);
        }

        public static string GetCurrentLanguageText(string txt)
        {
            if (currentLanguage == defaultLanguage) { return txt; }

            // Unknown keys fall back to the key itself through LocalizedDataList's indexer.
            return dic_localized[currentLanguage][txt];
        }

        public static bool LoadLocalizedData(string lang)
        {
            if (defaultLanguage == lang) { return true; }
            if (!dic_localized.ContainsKey(lang))
            {
                // For example "fr" loads the TextAsset at Resources/Localization/fr.
                TextAsset ta = Resources.Load<TextAsset>(string.Format("Localization/{0}",lang));

                if (!ta)
                {
                    Debug.LogWarning(string.Format("多语言加载失败:{0}未找到!",lang));
                    return false;
                }

                LocalizedDataList ldl = JsonUtility.FromJson<LocalizedDataList>(ta.text);
                // Builds the lookup dictionary, which the JSON parse leaves empty.
                ldl.Initialize();

                dic_localized.Add(lang, ldl);

                return true;
            }

            return true;
        }
    }
}
