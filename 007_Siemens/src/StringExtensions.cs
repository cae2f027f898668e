using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// String helpers.
/// </summary>
public static class StringExtensions
{
    /// <summary>
    /// Indents every line after the first by count spaces, so a multi-line text appended to a
    /// header line stays under it.
    /// </summary>
    public static string Indent(this string value, int count) => value?.Replace("\n", "\n" + new string(' ', count));

    public static string SurroundWithNewline(this string value, int newLinesBefore = 1, int newLinesAfter = 1)
        => string.Concat(Enumerable.Repeat(Environment.NewLine, newLinesBefore)) + value
           + string.Concat(Enumerable.Repeat(Environment.NewLine, newLinesAfter));

    /// <summary>
    /// The characters joined into a string.
    /// </summary>
    public static string ToStringValue(this IEnumerable<char> characters) => new string(characters.ToArray());

    public static FileInfo ToFileInfo(this string path) => new FileInfo(path);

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
