using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// File system helpers. Global namespace, so every caller sees them.
/// </summary>
public static partial class IOExtensions
{
    public static DirectoryInfo CombineDirectory(this DirectoryInfo directory, params string[] parts)
        => new DirectoryInfo(Path.Combine(new[] { directory.FullName }.Concat(parts).ToArray()));

    /// <summary>
    /// The version resource of the file (file and product version).
    /// </summary>
    public static FileVersionInfo FileVersion(this FileInfo file) => FileVersionInfo.GetVersionInfo(file.FullName);
}
