/*
 * Typed wrappers around PlayerPrefs: each save writes one key and flushes with PlayerPrefs.Save,
 * and each load returns the caller's default when the key is absent. Objects go through
 * JsonUtility, while long and double are stored as strings because PlayerPrefs only has int, float
 * and string setters. A key must be loaded with the same type it was saved with.
 */
using UnityEngine;

public class SaveDataLocal {
    #region  本地存储

    public static void SaveData_object(string key, object data) {
        // A null object removes the key, so a later load returns default(T).
        if (data == null) {
            PlayerPrefs.DeleteKey(key);
            return;
        }

        string strJsonData = JsonUtility.ToJson(data);
        PlayerPrefs.SetString(key, strJsonData);
        PlayerPrefs.Save();
    }

    public static T LoadData_object<T>(string key) {
        if (PlayerPrefs.HasKey(key)) {
            string strJsonData = PlayerPrefs.GetString(key, "");
            Debug.Log("OnLoad: " + PlayerPrefs.GetString(key, ""));
            // An empty stored string yields default(T) without attempting to parse it.
            if (strJsonData == null || strJsonData == "") {
                return default(T);
            } else {
                return JsonUtility.FromJson<T>(strJsonData);
            }
        } else {
            return default(T);
        }
    }

    public static void SaveData_bool(string key, bool data) {
        // Stored as 1 or 0; on load, any stored value other than 1 reads as false.
        PlayerPrefs.SetInt(key, data == true ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool LoadData_bool(string key, bool defaultValue) {
        if (PlayerPrefs.HasKey(key)) {
            return PlayerPrefs.GetInt(key) == 1 ? true : false;
        } else {
            return defaultValue;
        }
    }

    public static void SaveData_long(string key, long data) {
        // Kept as text to preserve all 64 bits; stored text that is not a number makes
        // Convert.ToInt64 throw on load.
        PlayerPrefs.SetString(key, data.ToString());
        PlayerPrefs.Save();
    }

    public static long LoadData_long(string key, long defaultValue = 0) {
        if (PlayerPrefs.HasKey(key)) {
            return System.Convert.ToInt64(PlayerPrefs.GetString(key));
        } else {
            return defaultValue;
        }
    }

    public static void SaveData_int(string key, int data) {
        PlayerPrefs.SetInt(key, data);
        PlayerPrefs.Save();
    }

    public static int LoadData_int(string key, int defaultValue = 0) {
        if (PlayerPrefs.HasKey(key)) {
            return PlayerPrefs.GetInt(key, 0);
        } else {
            return defaultValue;
        }
    }

    public static void SaveData_float(string key, float data) {
        PlayerPrefs.SetFloat(key, data);
        PlayerPrefs.Save();
    }

    public static float LoadData_float(string key, float defaultValue = 0) {
        if (PlayerPrefs.HasKey(key)) {
            return PlayerPrefs.GetFloat(key, 0);
        } else {
            return defaultValue;
        }
    }

    public static void SaveData_double(string key, double data) {
        PlayerPrefs.SetString(key, data.ToString());
        PlayerPrefs.Save();
    }

    public static double LoadData_double(string key, double defaultValue = 0) {
        if (PlayerPrefs.HasKey(key)) {
            return System.Convert.ToDouble(PlayerPrefs.GetString(key));
        } else {
            return defaultValue;
        }
    }

    public static void SaveData_string(string key, string data) {
        PlayerPrefs.SetString(key, data);
        PlayerPrefs.Save();
    }

    public static string LoadData_string(string key, string defaultValue = "") {
        if (PlayerPrefs.HasKey(key)) {
            return PlayerPrefs.GetString(key, defaultValue);
        } else {
            return defaultValue;
        }
    }
    #endregion
}
