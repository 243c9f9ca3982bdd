/*
 * Keeps user preferences in a JSON file in the parent folder of Application.dataPath, converting
 * them through SerializableDictionary. Every read and write goes through the file. SetValue loads
 * the whole file, changes one key and rewrites it, and GetValue reads the file on each call.
 * Values come back typed by SerializableDictionary's parsing, so a value saved as text may return
 * as a bool, int or float.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Handles storing and retrieving user preferences stored through JSON.
/// </summary>
public static class UserPreferences
{
    // Path to store preferences
    private static string GetGameDirectory()
    {
        // ".." refers to Project Root
        return Path.GetFullPath(Path.Combine(Application.dataPath, ".."));
    }
    private static string GetPreferencesPath()
    {
        return Path.Combine(GetGameDirectory(), "user_preferences.json");
    }
    #region Save Preferences
    // Method to save preferences
    public static void SavePreferences(Dictionary<string, object> preferences)
    {
        string filePath = GetPreferencesPath();
        SerializableDictionary serializableDict = new SerializableDictionary(preferences);
        string json = JsonUtility.ToJson(serializableDict, true);
        // Replaces the whole file with the given dictionary, so any key missing from it is
        // dropped.
        File.WriteAllText(filePath, json);
    }

    #endregion

    #region Load Preferences

    // Method to load preferences
    public static Dictionary<string, object> LoadPreferences()
    {
        string filePath = GetPreferencesPath();

        // A missing file gives an empty dictionary; nothing is written until SavePreferences runs.
        if (!File.Exists(filePath))
        {
            Debug.LogWarning("Preferences file not found. Creating a new one.");
            return new Dictionary<string, object>(); // Return empty dictionary
        }
        string json = File.ReadAllText(filePath);
        SerializableDictionary loadedDict = JsonUtility.FromJson<SerializableDictionary>(json);
        return loadedDict.dictionary;

    }

    #endregion

    #region Set and Read Values from Preferences

    // Set a preference value and save
    public static void SetValue(string key, object value)
    {
        // The current file is loaded first so that other keys survive the rewrite; an existing key
        // is overwritten.
        Dictionary<string, object> preferences = LoadPreferences();
        preferences[key] = value;
        SavePreferences(preferences);
        Debug.Log($"[UserPreferences] Set: {key} = {value}");
    }

    // Get a preference value
    public static object GetValue(string key, object defaultValue = null)
    {
        Dictionary<string, object> preferences = LoadPreferences();

        // A present key returns its parsed value; an absent key returns defaultValue, which is
        // null unless given.
        if (preferences.ContainsKey(key))
        {
            return preferences[key];
        }
        else
        {
            return defaultValue;
        }
    }
    #endregion

    #region Misc.
    public static void PrintPreferences()
    {
        Dictionary<string, object> preferences = LoadPreferences();

        foreach (var pref in preferences)
        {
            Debug.Log($"{pref.Key}: {pref.Value}");
        }
    }
    #endregion
}
