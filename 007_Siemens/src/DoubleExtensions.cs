/*
 * Extension methods on double that scale byte counts by powers of 1024, render a byte count in its
 * largest fitting unit, round to int, format without culture surprises and build TimeSpans.
 * ToReadableBytesUnit picks a unit by threshold and then divides with the matching To* method.
 */
using System;
using System.Globalization;

public static class DoubleExtensions
{
    /// <summary>
    /// Units here are binary, so 1024 per step: 2.0.KiloBytes() is 2048 and 1536.0.ToKiloBytes() is
    /// 1.5.
    /// </summary>
    public static double KiloBytes(this double kiloByteValue)
    {
        return Math.Pow(1024, 1) * kiloByteValue;
    }

    public static double ToKiloBytes(this double byteValue)
    {
        return byteValue / Math.Pow(1024, 1);
    }

    public static double MegaBytes(this double megaByteValue)
    {
        return megaByteValue * Math.Pow(1024, 2);
    }

    public static double ToMegaBytes(this double byteValue)
    {
        return byteValue / Math.Pow(1024, 2);
    }

    public static double GigaBytes(this double gigaByteValue)
    {
        return gigaByteValue * Math.Pow(1024, 3);
    }

    public static double ToGigaBytes(this double byteValue)
    {
        return byteValue / Math.Pow(1024, 3);
    }

    public static string ToReadableBytesUnit(this double bytesValue)
    {
        // Math.Abs lets negative sizes pick the same unit as positive ones, and the sign is kept
        // in the text. Tests are strict, so a value equal to a threshold falls to the next smaller
        // unit.
        if (Math.Abs(bytesValue) > 1.GigaByte())
        {
            return FormattableString.Invariant($"{bytesValue.ToGigaBytes():0.00}GB");
        }
        else if (Math.Abs(bytesValue) > 1.MegaByte())
        {
            return FormattableString.Invariant($"{bytesValue.ToMegaBytes():0.00}MB");
        }
        else if (Math.Abs(bytesValue) > 1.KiloByte())
        {
            return FormattableString.Invariant($"{bytesValue.ToKiloBytes():0.00}KB");
        }
        else
        {
            return FormattableString.Invariant($"{bytesValue:0}Bytes");
        }
    }

    public static int Round(this double value)
    {
        // Math.Round's default midpoint rule rounds to even, so 2.5 gives 2 and 3.5 gives 4.
        return (int)Math.Round(value);
    }

    [Obsolete("Use ToFormattedString instead")]
    public static string ToFormatedString(this double value, IFormatProvider formatProvider = null, int? decimalPlaceCount = null)
    {
        return value.ToFormattedString(formatProvider, decimalPlaceCount);
    }

    public static string ToFormattedString(this double value, IFormatProvider formatProvider = null, int? decimalPlaceCount = null)
    {
        // The leading "0.0" keeps one decimal digit unless the count is 0, so 3 prints as "3.0"; a count of n gives at most n decimals.
        var format = decimalPlaceCount == 0 ? "0" : "0.0" + (decimalPlaceCount is null ? "###############################" : EnumerableExtensions.Repeat('#', Math.Max(0, decimalPlaceCount.Value - 1)).ToStringValue());
        // A null provider falls back to the invariant culture, so the separator is always "."
        // unless a culture is passed. A count of 3 yields "0.0##", printing 2.71828 as "2.718". A
        // negative count yields "0.0".
        return value.ToString(format, formatProvider ?? CultureInfo.InvariantCulture);
    }

    public static TimeSpan Hours(this double value)
    {
        // TimeSpan.FromHours throws for NaN and for values beyond TimeSpan's range.
        return TimeSpan.FromHours(value);
    }

    public static TimeSpan Minutes(this double value)
    {
        return TimeSpan.FromMinutes(value);
    }

    public static TimeSpan Seconds(this double value)
    {
        return TimeSpan.FromSeconds(value);
    }

    public static TimeSpan Milliseconds(this double value)
    {
        return TimeSpan.FromMilliseconds(value);
    }
}
