using UnityEngine;
using System.Globalization;

/// <summary>
/// Saves the car's specs, such as its colours, in PlayerPrefs.
/// </summary>
public static class GameData {
    public static void AddCarSpec(string key, Color c) {
        PlayerPrefs.SetString(key, string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", c.r, c.g, c.b, c.a));
    }

    public static string GetCarSpec(string key, string def) {
        return PlayerPrefs.GetString(key, def);
    }
}
