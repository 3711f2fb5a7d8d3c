/*
 * Saves one object as JSON under a single PlayerPrefs key, reads it back, and checks whether any
 * save exists. Every call uses that one key, so a new save replaces the one before it.
 */
using UnityEngine;

public static class FileUtility
{
    private const string userDataName = "userData"; //用户存档的名字
                                                    /// <summary>
                                                    /// 获取存储路径
                                                    /// </summary>
    public static string GetUrl()
    {
        // Ends with a slash so that callers can append a file name directly.
        return Application.persistentDataPath + "/";
    }

    /// <summary>
    /// 写存档
    /// </summary>
    public static void Save<T>(T data, string fileName)
    {
        // JsonUtility writes only the serializable fields of T, so T should be a serializable
        // class or struct.
        string json = JsonUtility.ToJson(data);
        PlayerPrefs.SetString(userDataName, json);
    }

    /// <summary>
    /// 读档
    /// </summary>
    public static T Load<T>(string fileName)
    {
        // With nothing stored, GetString returns an empty string, so callers should check Exist
        // first.
        string json = PlayerPrefs.GetString(userDataName);
        return JsonUtility.FromJson<T>(json);
    }

    public static bool Exist(string fileName)
    {
        string json = PlayerPrefs.GetString(userDataName);
        // An empty string counts as no save: the method logs a message and returns false.
        if (string.IsNullOrEmpty(json))
        {
            Debug.Log("错误,无存档!");
            return false;
        }
        return true;
    }
}
