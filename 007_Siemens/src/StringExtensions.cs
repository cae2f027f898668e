using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

/// <summary>
/// String helpers of the library (global namespace, so every caller sees them).
/// </summary>
public static class StringExtensions
{
    public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

    public static string NullIfEmpty(this string value) => string.IsNullOrEmpty(value) ? null : value;

    /// <summary>
    /// True when the whole value matches the pattern, where '*' stands for any characters and '?' for one
    /// (case-insensitive, like file names). A null value matches nothing.
    /// </summary>
    public static bool CompareByWildcard(this string value, string pattern)
        => value != null && Regex.IsMatch(value,
            "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

    public static string SurroundWithNewline(this string value, int newLinesBefore = 1, int newLinesAfter = 1)
        => string.Concat(Enumerable.Repeat(Environment.NewLine, newLinesBefore)) + value
           + string.Concat(Enumerable.Repeat(Environment.NewLine, newLinesAfter));

    public static string SurroundWithQuotes(this string value) => "\"" + value + "\"";

    /// <summary>
    /// Cuts the value to maxLength characters: keeps its end instead of its start when keepEnd is set,
    /// and marks the cut with "..." when markCut is set.
    /// </summary>
    public static string Shrink(this string value, int maxLength, bool keepEnd = false, bool markCut = true)
    {
        if (value == null || value.Length <= maxLength)
        {
            return value;
        }

        var mark = markCut ? "..." : string.Empty;
        return keepEnd ? mark + value.Substring(value.Length - maxLength) : value.Substring(0, maxLength) + mark;
    }

    public static FileInfo ToFileInfo(this string path) => path.IsNullOrEmpty() ? null : new FileInfo(path);

    /// <summary>UTF-8 bytes of the text.</summary>
    public static byte[] GetBytes(this string value) => Encoding.UTF8.GetBytes(value);

    public static string ToUtf8String(this byte[] bytes) => Encoding.UTF8.GetString(bytes);

    public static string ToBase64String(this byte[] bytes) => Convert.ToBase64String(bytes);

    /// <summary>Base64 of the text's UTF-8 bytes.</summary>
    public static string ToBase64String(this string value) => value.GetBytes().ToBase64String();

    /// <summary>The bytes a Base64 string stands for.</summary>
    public static byte[] ToByteArray(this string base64) => Convert.FromBase64String(base64);

    public static bool TryFromBase64String(this string base64, out byte[] bytes)
    {
        try
        {
            bytes = Convert.FromBase64String(base64);
            return true;
        }
        catch (FormatException)
        {
            bytes = Array.Empty<byte>();
            return false;
        }
    }

    public static int ToInt32(this string value) => int.Parse(value, System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>"true" or "false" (any case) as bool, anything else as null.</summary>
    public static bool? TryToBoolean(this string value) => bool.TryParse(value?.Trim(), out var result) ? result : null;

    /// <summary>
    /// Indents every line after the first by count spaces, so a multi-line text appended to a
    /// header line stays under it.
    /// </summary>
    public static string Indent(this string value, int count) => value?.Replace("\n", "\n" + new string(' ', count));

    /// <summary>
    /// The characters joined into a string.
    /// </summary>
    public static string ToStringValue(this IEnumerable<char> characters) => new string(characters.ToArray());

    /// <summary>
    /// Variables like %ProgramFiles% in the path are expanded first when asked for.
    /// </summary>
    public static DirectoryInfo ToDirectoryInfo(this string path, bool expandEnvironmentVariables = false)
        => new DirectoryInfo(expandEnvironmentVariables ? Environment.ExpandEnvironmentVariables(path) : path);

    /// <summary>
    /// The version the text names, or null when it names none (also for null text).
    /// </summary>
    public static Version? TryToVersion(this string? text) => Version.TryParse(text, out var version) ? version : null;
}
