using System;
using System.IO;

/// <summary>
/// String helpers. Global namespace, so every caller sees them.
/// </summary>
public static partial class StringExtensions
{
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
