/*
 * Holds a palette of Unity colors, plus extension methods that turn a color into a six-digit
 * lowercase hex code and wrap text in "[hex]text[-]" color markup.
 */
using UnityEngine;

public static class ColorUtil
{
    /// <summary>
    /// ex. Hawai [-]
    /// </summary>
    private const string END_COLOR = "[-]";

    /// <summary>
    /// Components are written as 0–255 and divided by 255 to get Unity's 0–1 range.
    /// </summary>
    public static Color White = new Color(255, 255, 255, 255) / 255.0f;
    public static Color OffWhite = new Color(247, 242, 212, 255) / 255.0f;
    public static Color Black = new Color(33, 27, 20, 255) / 255.0f;

    // new color
    public static Color Red = new Color(212, 84, 82, 255) / 255.0f;
    public static Color Yellow = new Color(254, 244, 138, 255) / 255.0f;
    public static Color Brown = new Color(209, 185, 143, 255) / 255.0f;
    public static Color Orange = new Color(255, 206, 0, 255) / 255.0f;
    public static Color Green = new Color(76, 170, 50, 255) / 255.0f;
    public static Color Blue = new Color(96, 191, 234, 255) / 255.0f;
    public static Color Purple = new Color(232, 123, 249, 255) / 255.0f;

    public static string WithColor(this string context, Color clr)
    {
        return string.Format("[{0}]{1}{2}", clr.ToHex(), context, END_COLOR);
    }

    public static string ToHex(this Color clr)
    {
        // Scaling by 255 and clamping keeps the cast in byte range, and the cast truncates. For
        // example, Red (212, 84, 82) gives "d45452", and a component of 0.5 gives 127. Alpha is
        // left out of the result.
        byte buf_r = (byte)System.Math.Min(clr.r * 255, 255);
        byte buf_g = (byte)System.Math.Min(clr.g * 255, 255);
        byte buf_b = (byte)System.Math.Min(clr.b * 255, 255);

        return string.Format("{0:x2}{1:x2}{2:x2}", buf_r, buf_g, buf_b);
    }
}
