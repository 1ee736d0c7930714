using UnityEngine;
using System.Globalization;

public static class Utility {
    /// <summary>
    /// Writes the string's comma-separated channels into the colour; channels the string lacks keep
    /// the given colour's.
    /// </summary>
    public static Color Parsecolor(Color c, string s) {
        float[] v = { c.r, c.g, c.b, c.a };
        string[] parts = s.Split(',');
        for (int i = 0; i < parts.Length && i < v.Length; i++) {
            v[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
        }
        return new Color(v[0], v[1], v[2], v[3]);
    }
}
