using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

/// <summary>
/// File system helpers (global namespace, so every caller sees them).
/// </summary>
public static class IOExtensions
{
    /// <summary>The file at the relative path below the directory; a leading separator (as in a URI path) is ignored.</summary>
    public static FileInfo CombineFile(this DirectoryInfo directory, string relativePath)
        => new FileInfo(Path.Combine(directory.FullName, relativePath.TrimStart('/', '\\')));

    public static DirectoryInfo CombineDirectory(this DirectoryInfo directory, params string[] relativePaths)
        => new DirectoryInfo(Path.Combine(new[] { directory.FullName }.Concat(relativePaths.Select(p => p.TrimStart('/', '\\'))).ToArray()));

    /// <summary>Creates the directory when missing; returns it.</summary>
    public static DirectoryInfo EnsureExists(this DirectoryInfo directory)
    {
        directory.Create();
        directory.Refresh();
        return directory;
    }

    /// <summary>Goes by path, so the FileInfo caches no state and shows the file made there afterwards.</summary>
    public static void DeleteIfExits(this FileInfo file)
    {
        if (File.Exists(file.FullName))
        {
            File.Delete(file.FullName);
        }
    }

    public static string ReadContent(this FileInfo file) => File.ReadAllText(file.FullName);

    /// <summary>The path of the entry relative to the directory, e.g. "sub/file.txt" or "../file.txt".</summary>
    public static string MakeRelativePath(this DirectoryInfo directory, FileSystemInfo entry)
    {
        var root = new Uri(directory.FullName.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
        var relative = Uri.UnescapeDataString(root.MakeRelativeUri(new Uri(entry.FullName)).OriginalString);
        return relative.Replace('/', Path.DirectorySeparatorChar);
    }

    public static string MakeAbsolutePath(this DirectoryInfo directory, string relativePath)
        => Path.GetFullPath(Path.Combine(directory.FullName, relativePath));

    /// <summary>
    /// The files of the directory whose name or path relative to it matches one of the wildcard patterns
    /// (all files when none is given).
    /// </summary>
    public static IEnumerable<FileInfo> EnumerateFiles(this DirectoryInfo directory, SearchOption searchOption, params string[] patterns)
        => directory.EnumerateFiles("*", searchOption).Where(f => patterns.Length == 0 || patterns.Any(p =>
            f.Name.CompareByWildcard(p)
            || directory.MakeRelativePath(f).CompareByWildcard(p.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar))));

    /// <summary>
    /// The same entries below root with the leading folders all of them share cut away,
    /// e.g. root/pkg/a.txt and root/pkg/b/c.txt become root/a.txt and root/b/c.txt.
    /// </summary>
    public static IEnumerable<FileSystemInfo> Reduce(this IEnumerable<FileSystemInfo> entries, DirectoryInfo root)
    {
        var items = entries.ToArray();
        var parts = items.Select(x => root.MakeRelativePath(x).Split(new[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries)).ToArray();
        var skip = 0;
        while (parts.Length > 0 && parts.All(p => p.Length > skip + 1 && p[skip] == parts[0][skip]))
        {
            skip++;
        }

        return items.Select((x, i) =>
        {
            var path = Path.Combine(new[] { root.FullName }.Concat(parts[i].Skip(skip)).ToArray());
            return x is DirectoryInfo ? new DirectoryInfo(path) : (FileSystemInfo)new FileInfo(path);
        });
    }

    public static string FullPath(this Environment.SpecialFolder folder) => Environment.GetFolderPath(folder);

    public static DirectoryInfo Directory(this Environment.SpecialFolder folder) => new DirectoryInfo(folder.FullPath());

    /// <summary>The folder the assembly was loaded from.</summary>
    public static DirectoryInfo Directory(this Assembly assembly) => new FileInfo(assembly.Location).Directory;

    /// <summary>
    /// The version resource of the file (file and product version).
    /// </summary>
    public static FileVersionInfo FileVersion(this FileInfo file) => FileVersionInfo.GetVersionInfo(file.FullName);
}
