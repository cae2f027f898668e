using System;

/// <summary>
/// Number helpers: time spans and byte sizes (global namespace, so every caller sees them).
/// </summary>
public static class NumberExtensions
{
    public static TimeSpan Seconds(this int seconds) => TimeSpan.FromSeconds(seconds);

    public static TimeSpan Milliseconds(this int milliseconds) => TimeSpan.FromMilliseconds(milliseconds);

    /// <summary>Bytes in the given number of kilobytes (1024 bytes each).</summary>
    public static long KiloByte(this int kiloBytes) => kiloBytes * 1024L;

    public static long MegaByte(this int megaBytes) => megaBytes * 1024L * 1024L;

    public static long GigaByte(this int gigaBytes) => gigaBytes * 1024L * 1024L * 1024L;
}
