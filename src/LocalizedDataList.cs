/*
 * One language's translations parsed from JSON, held as pairs of source text and translated text.
 * Initialize turns them into a dictionary keyed by source text.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LocalizedDataList
{
    public List<LocalizedData> data = new List<LocalizedData>();

    public Dictionary<string, string> dic_text = new Dictionary<string, string>();

    public void Initialize()
    {
        foreach (var localizedData in data)
        {
            // Duplicate keys keep the first entry; later ones are logged and skipped.
            if (dic_text.ContainsKey(localizedData.text))
            {
                Debug.LogError(string.Format("重复的key:{0}", localizedData.text));
                continue;
            }

            dic_text.Add(localizedData.text, localizedData.localizedText);
        }
    }

    public string this[string key]
    {
        get
        {
            if (dic_text.ContainsKey(key))
            {
                return dic_text[key];
            }
            Debug.LogWarning(string.Format("have no key:{0}", key));
            // A missing key such as "Start" logs a warning and displays "Start".
            return key;
        }
    }
}
