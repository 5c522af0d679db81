using UnityEngine;

public static class UIUtilities
{
    /// <summary>
    /// True on a tall screen (iPhone X and the like): the long side is at least twice the short one.
    /// </summary>
    public static bool CheckIphoneX()
    {
        int short_side = System.Math.Min(Screen.width, Screen.height);
        return short_side > 0 && System.Math.Max(Screen.width, Screen.height) >= 2 * short_side;
    }

    /// <summary> "RRGGBB" or "RRGGBBAA", with or without a leading '#'. </summary>
    public static Color HexToColor(string hex)
    {
        hex = hex.TrimStart('#');
        float Part(int i) => System.Convert.ToInt32(hex.Substring(i * 2, 2), 16) / 255f;
        return new Color(Part(0), Part(1), Part(2), hex.Length >= 8 ? Part(3) : 1f);
    }
}
