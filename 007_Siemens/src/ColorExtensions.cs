using System;
using System.Drawing;

/// <summary>
/// Color extension class.
/// </summary>
public static class ColorExtensions
{
    public static string ToHtmlArgb(this Color color)
    {
        // Alpha is written as the 0-1 fraction a CSS rgba string uses, with '.' whatever the culture.
        return FormattableString.Invariant($"rgba({color.R},{color.G},{color.B},{color.A / 255d:0.###})");
    }

    public static string ToHexValue(this Color color)
    {
        // Alpha is dropped; two-digit uppercase hex per channel, e.g. R=10, G=200, B=255 gives
        // "#0AC8FF".
        return "#" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
    }

    #region RGB / HSV

    public static Color WithBrightness(this Color color, double brightnessFactor)
    {
        ToHsv(color, out var h, out var s, out var v);
        // A factor above 1 can push value past 1; the channels are then clamped to 255 when the
        // colour is rebuilt.
        v *= brightnessFactor;
        // The result is always fully opaque, so the alpha of the input colour is lost.
        return ToRgb(h, s, v);
    }

    private static void ToHsv(this Color color, out double hue, out double saturation, out double value)
    {
        var max = Math.Max(color.R, Math.Max(color.G, color.B));
        var min = Math.Min(color.R, Math.Min(color.G, color.B));

        value = max / 255d;
        // Black has no saturation; max 0 would otherwise divide by zero.
        saturation = max == 0 ? 0 : 1d - 1d * min / max;
        // GetHue returns degrees from 0 up to but not including 360, which the sector lookup in
        // ToRgb expects.
        hue = color.GetHue();
    }

    private static Color ToRgb(double hue, double saturation, double value)
    {
        // Hue is split into six 60-degree sectors; the modulo maps a hue of 360 back onto sector
        // 0.
        var hi = DoubleExtensions.Round(Math.Floor(hue / 60)) % 6;
        // f is the position within the sector, 0 to under 1; e.g. hue 90 gives sector 1 and f 0.5.
        var f = hue / 60 - Math.Floor(hue / 60);

        value *= 255;
        int v = DoubleExtensions.Round(value);
        int p = DoubleExtensions.Round(value * (1 - saturation));
        int q = DoubleExtensions.Round(value * (1 - f * saturation));
        int t = DoubleExtensions.Round(value * (1 - (1 - f) * saturation));

        switch (hi)
        {
            case 0:
                return FromRgbSafe(255, v, t, p);
            case 1:
                return FromRgbSafe(255, q, v, p);
            case 2:
                return FromRgbSafe(255, p, v, t);
            case 3:
                return FromRgbSafe(255, p, q, v);
            case 4:
                return FromRgbSafe(255, t, p, v);
            default:
                return FromRgbSafe(255, v, p, q);
        }
    }

    private static Color FromRgbSafe(int alpha, int red, int green, int blue)
    {
        // Each channel is clamped to 0-255 because brightening can produce values Color.FromArgb
        // would reject.
        return Color.FromArgb(ClampColorValue(alpha), ClampColorValue(red), ClampColorValue(green),ClampColorValue(blue));
    }

    private static int ClampColorValue(int value)
    {
        if (value < 0)
        {
            return 0;
        }
        if (value > 255)
        {
            return 255;
        }
        return value;
    }

    #endregion

    /// <summary>
    /// Gets the complementary color of the specified one.
    /// </summary>
    /// <param name="color">The initial color.</param>
    /// <returns>The complementary color.</returns>
    public static Color ComplementaryColor(this Color color)
    {
        // Alpha is not carried over; the result is always opaque.
        return Color.FromArgb(255 - color.R, 255 - color.G, 255 - color.B);
    }

    /// <summary>
    /// Determines whether the second color value is similar based on the specified <paramref name="allowedDistance"/> towards the first color value.
    /// </summary>
    /// <param name="firstColorValue">The first color value.</param>
    /// <param name="secondColorValue">The second color value.</param>
    /// <param name="allowedDistance">The allowed distance.</param>
    /// <returns>
    ///   <c>true</c> if second color value is similar; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsSimilarColor(this int firstColorValue, int secondColorValue, int allowedDistance = 100)
    {
        // The ints are packed ARGB values; alpha is ignored, only RGB distance counts.
        var firstColor = Color.FromArgb(firstColorValue);
        var secondColor = Color.FromArgb(secondColorValue);

        var redSquare = Math.Pow(Convert.ToDouble(firstColor.R) - Convert.ToDouble(secondColor.R), 2);
        var greenSquare = Math.Pow(Convert.ToDouble(firstColor.G) - Convert.ToDouble(secondColor.G), 2);
        var blueSquare = Math.Pow(Convert.ToDouble(firstColor.B) - Convert.ToDouble(secondColor.B), 2);

        var distance = Math.Sqrt(blueSquare + greenSquare + redSquare);

        // Euclidean RGB distance, strictly below the limit; e.g. a difference of 60 in each
        // channel gives about 103.9, not similar at the default 100.
        return distance < allowedDistance;
    }

    /// <summary>
    /// Returns the nearest <see cref="Color"/> of the passed color palette.
    /// </summary>
    /// <param name="originalColor">The original <see cref="Color"/>.</param>
    /// <param name="colorPalette">The <see cref="Color"/> collection containing the <see cref="Color"/> palette.</param>
    /// <returns>The nearest <see cref="Color"/>.</returns>
    public static Color GetNearestColor(this Color originalColor, int[] colorPalette)
    {
        // Distances cannot exceed about 441.7 (sqrt(3 * 255^2)), so 500 ensures any palette entry
        // beats the start; an empty palette returns Color.Empty.
        var nearestDistance = 500.0;
        var resultColor = Color.Empty;
        foreach (var paletteColorArgb in colorPalette)
        {
            var paletteColor = Color.FromArgb(paletteColorArgb);
            var distance = GetColorDistance(paletteColor, originalColor);

            // An exact match cannot be beaten, so the search stops early.
            if (distance == 0)
            {
                resultColor = paletteColor;
                break;
            }

            // Strict comparison keeps the earlier entry when two palette colours are equally near.
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                resultColor = paletteColor;
            }
        }

        return resultColor;
    }

    /// <summary>
    /// Returns the distance between two <see cref="Color"/>s.
    /// </summary>
    /// <param name="firstColor">The first <see cref="Color"/> to compare.</param>
    /// <param name="secondColor">The second <see cref="Color"/> to compare.</param>
    /// <returns>The distance between the two <see cref="Color"/>s.</returns>
    public static double GetColorDistance(this Color firstColor, Color secondColor)
    {
        var redSquare = Math.Pow(Convert.ToDouble(firstColor.R) - (double)secondColor.R, 2);
        var greenSquare = Math.Pow(Convert.ToDouble(firstColor.G) - (double)secondColor.G, 2);
        var blueSquare = Math.Pow(Convert.ToDouble(firstColor.B) - (double)secondColor.B, 2);

        return Math.Sqrt(blueSquare + greenSquare + redSquare);
    }
}
