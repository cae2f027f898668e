/*
 * Extension methods over System.IO.Compression that build zip archives from directories and object
 * graphs, and extract entries to streams, files or folder trees. The Unzip overloads build on each
 * other: the overwrite/filter overload adapts the filter and calls the tuple-returning overload,
 * which does the extracting. It then groups the entry paths by their first segment to pick a
 * single top-level folder. ExtractToFileSystem and the pattern-based Unzip pass each computed path
 * through Inside. Entry names use '/', so lookups convert them to the platform separator before
 * wildcard matching.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.IO.Compression;
using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.CoreExtensions.Zip;

public static class ZipArchiveExtensions
{
    /// <summary>
    /// The entry is named after the root folder plus the file's path relative to it, joined with
    /// the platform separator. For example, root folder proj with a relative path sub/a.txt gives
    /// proj/sub/a.txt. Without a level, Optimal is used.
    /// </summary>
    public static ZipArchiveEntry CreateEntryFromFile(this ZipArchive archive, FileInfo file, DirectoryInfo zipRootDirectory,
        CompressionLevel? compressionLevel = null)
        => archive.CreateEntryFromFile(file.FullName,
            Path.Combine(zipRootDirectory.Name, zipRootDirectory.MakeRelativePath(file)),
            compressionLevel ?? CompressionLevel.Optimal);

    /// <summary>
    /// Zips all files of a directory including the sub-directories.
    /// </summary>
    /// <param name="directory">Directory to zip.</param>
    /// <param name="compressionLevel">Zip compression level.</param>
    /// <param name="filePatterns">One or more entry patterns relative to the directory that should be zipped. By default all files are taken into the zip archive.</param>
    /// <returns>The original files that have been passed the zip ahive.</returns>
    public static FileInfo[] ZipDirectory(this ZipArchive archive, DirectoryInfo directory, CompressionLevel? compressionLevel = null,
        Action<(ZipArchive archive, FileInfo file)> createEntry = null, params string[] filePatterns)
    {
        // The Select has side effects, and ToArray forces it so every matched file is added before
        // returning. A custom createEntry replaces the default entry naming entirely.
        return directory
            .EnumerateFiles(SearchOption.AllDirectories, filePatterns)
            .Select(x =>
            {
                if (createEntry == null)
                    archive.CreateEntryFromFile(x, directory, compressionLevel);
                else
                    createEntry((archive, x));

                return x;
            })
            .ToArray();
    }

    public static MemoryStream ExtractToStream(this ZipArchiveEntry entry)
    {
        // The stream comes back positioned at 0, so callers can read the extracted bytes straight
        // away; the caller owns and disposes it.
        var targetStream = new MemoryStream();
        entry.ExtractToStream(targetStream, true);
        return targetStream;
    }

    public static FileInfo ExtractToFile(this ZipArchiveEntry entry, FileInfo file, bool overwrite = false)
    {
        // Extracting fails if the parent folder is missing, so it is created first. With overwrite
        // false, an existing file makes the framework throw IOException.
        file.Directory.EnsureExists();
        entry.ExtractToFile(file.FullName, overwrite);
        // FileInfo caches its state; Refresh makes Exists and Length reflect the file just
        // written.
        file.Refresh();
        return file;
    }

    public static FileInfo ExtractToFile(this ZipArchiveEntry entry, DirectoryInfo directory, bool overwrite = false)
    {
        // Only entry.Name is used, so the entry's folders are dropped. a/x.txt and b/x.txt both
        // map to directory/x.txt and collide unless overwrite is true.
        var file = directory.CombineFile(entry.Name);
        return entry.ExtractToFile(file, overwrite);
    }

    public static void ExtractToStream(this ZipArchiveEntry entry, Stream targetStream, bool resetPosition = false)
    {
        using var entryStream = entry.Open();
        // Copies from the target's current position onward; resetPosition rewinds afterwards so
        // the same stream can be read back.
        entryStream.CopyTo(targetStream);
        if (resetPosition) targetStream.Position = 0;
    }

    /// <summary>
    /// Finds an entry by name pattern.
    /// </summary>
    /// <param name="archive">The archive to search.</param>
    /// <param name="fileNamePattern">A file name pattern, e.g. "*.dll".</param>
    /// <returns>The found zip entry.</returns>
    /// <exception cref="ArgumentException">No or multiple files are found. Please specify a distinct pattern in such cases.</exception>
    public static ZipArchiveEntry FindEntry(this ZipArchive archive, string fileNamePattern, bool throwException = true)
        => throwException
            ? archive.FindEntries(fileNamePattern)
                .Single($"No entry with the pattern '{fileNamePattern}' could be found in the zip archive.")
            : archive.FindEntries(fileNamePattern)
                .SingleOrDefault($"The pattern '{fileNamePattern}' was not unique in the zip archive.");

    /// <summary>
    /// Finds entries by file name and relative path pattern.
    /// </summary>
    /// <param name="archive">The archive to search.</param>
    /// <param name="entryPathPattern">An entry pattern, e.g. "*.dll" or possibly "SubFolder/*.dll".</param>
    /// <returns>The found zip entries.</returns>
    public static IEnumerable<ZipArchiveEntry> FindEntries(this ZipArchive archive, string entryPathPattern)
    {
        var normalizedFilterPattern = NormalizePath(entryPathPattern);
        return archive.Entries
            .Where(e => e.Name.CompareByWildcard(entryPathPattern)
                        || e.NormalizedFullName().CompareByWildcard(normalizedFilterPattern));
    }

    /// <summary>
    /// Both '/' and '\\' become the platform separator, so patterns and entry names compare the
    /// same whichever separator they were written with.
    /// </summary>
    private static string NormalizePath(this string path) => path.Replace('/', Path.DirectorySeparatorChar).
        Replace('\\', Path.DirectorySeparatorChar);

    /// <summary>
    /// Deserializes all entries into object graphs and returns them.
    /// </summary>
    public static object[] UnzipObjects(this ZipArchive zipArchive, Func<(Stream Stream, Type Type), object> deserializeObject)
            => zipArchive.Entries.Select(entry =>
            {
                var objectGraphEntry = new ZipObjectEntry(entry);

                // The entry stream is disposed as soon as deserializeObject returns, so the
                // delegate must read everything it needs first. ToArray runs all of this while the
                // archive is still open.
                using var entryStream = objectGraphEntry.Entry.Open();
                return deserializeObject((entryStream, objectGraphEntry.Type));
            })
            .ToArray();

    /// <summary>
    /// Serializes the specified object graphs into a zip archive.
    /// </summary>
    public static string[] ZipObjects(this ZipArchive zipArchive, IEnumerable<object> graphs, Action<Stream, object> serialize)
    {
        return graphs
            .Select((graph, index) =>
            {
                // The entry is built from the graph's runtime type and its position in the
                // sequence.
                var entry = new ZipObjectEntry(zipArchive, graph.GetType(), index);

                // The stream is closed before the next entry is created, because a Create-mode
                // archive refuses new entries while an earlier one is still open.
                using (var entryStream = entry.Entry.Open())
                    serialize(entryStream, graph);

                return entry.Entry.FullName;
            })
            .ToArray();
    }

    public static DirectoryInfo Unzip(this ZipArchive archive, DirectoryInfo outputDirectory, bool? overwrite = null,
        Func<(ZipArchiveEntry entry, FileInfo file), bool> filter = null)
    {
        // The caller's filter is captured first because filter is reassigned below, and the new
        // lambda must not call itself.
        var passedFilter = filter;

        // Only an explicit false changes filtering. Without a caller filter, entries whose target
        // file already exists are skipped; with a caller filter, that filter decides alone. null
        // and true leave filter as given.
        if (overwrite == false)
            filter = e => passedFilter?.Invoke(e) ?? !e.file.Exists;

        // Extraction happens inside the inner Unzip call. Grouping the entry paths by their first
        // '/'-separated segment and taking at most two groups is enough to tell whether everything
        // sits under one top-level name.
        var unzippedRoots = archive
            .Unzip(outputDirectory, filter, overwrite)
            .Roots(x => x.Path)
            .Take(2)
            .ToArray();

        var rootDirectory = outputDirectory;

        // Entries app/a.txt and app/b/c.txt give the single root "app", so the result is
        // outputDirectory/app. Adding readme.txt at the top gives two roots, and outputDirectory
        // itself is returned.
        if (unzippedRoots.Length == 1)
            rootDirectory = outputDirectory.CombineDirectory(unzippedRoots.Single().Key);

        return rootDirectory;
    }

    public static FileSystemInfo ExtractToFileSystem(this ZipArchiveEntry entry,
        DirectoryInfo rootDirectory, bool overwrite = false)
    {
        // Folder entries only create a directory; file entries get their parent folder created
        // before extraction. Inside throws for any path that resolves outside rootDirectory.
        var relativePath = entry.NormalizedFullName();

        if (entry.IsFolder())
            return rootDirectory.CombineDirectory(relativePath).Inside(rootDirectory).EnsureExists();

        var file = rootDirectory.CombineFile(relativePath).Inside(rootDirectory);
        file.Directory.EnsureExists();
        entry.ExtractToFile(file.FullName, overwrite);

        return file;
    }

    public static string NormalizedFullName(this ZipArchiveEntry entry)
        //Normalize to the platform's separator
        => entry.FullName.NormalizePath();

    public static IEnumerable<(string Path, string Name, long Length, long CompressedLength, DateTimeOffset LastWriteTime)>
        Unzip(this ZipArchive archive, DirectoryInfo targetDirectory, Func<(ZipArchiveEntry entry, FileInfo file), bool> filter, bool? overwrite = null)
    {
        // Filtered before extracting, so a filter on missing files still names the extracted ones.
        var entries = archive.Entries.Filter(targetDirectory, filter).ToArray();

        // With no filter and no forced overwrite, the framework extracts the whole archive at once
        // and throws if a target file already exists. Otherwise each selected entry goes through
        // ExtractToFileSystem and its Inside check, using overwrite false when none is given.
        if (filter == null && overwrite != true)
            archive.ExtractToDirectory(targetDirectory.FullName);

        else
            entries.ForEach(e => e.ExtractToFileSystem(targetDirectory, overwrite ?? false));

        // Extraction has already run eagerly above; only this projection is lazy. The Path element
        // is the raw entry FullName with '/' separators, which the Roots grouping relies on.
        return entries
            .Select(x => (x.FullName, x.Name, x.Length, x.CompressedLength, x.LastWriteTime));
    }

    /// <summary>
    /// A folder entry has an empty Name and a full name ending in a separator, e.g. docs/.
    /// </summary>
    public static bool IsFolder(this ZipArchiveEntry entry) => String.IsNullOrEmpty(entry.Name) && entry.NormalizedFullName().Last() == Path.DirectorySeparatorChar;

    /// <summary>
    /// Each entry is paired with the FileInfo where it would land, so a filter can test e.g.
    /// file.Exists. A null filter passes every entry through.
    /// </summary>
    internal static IEnumerable<ZipArchiveEntry> Filter(this IEnumerable<ZipArchiveEntry> entries, DirectoryInfo targetDirectory,
        Func<(ZipArchiveEntry entry, FileInfo file), bool> filter = null)
        => filter == null ? entries : entries.Where(e => filter((e, e.ToFileInfo(targetDirectory))));

    private static FileInfo ToFileInfo(this ZipArchiveEntry entry, DirectoryInfo targetDirectory)
        => new FileInfo(targetDirectory.MakeAbsolutePath(entry.FullName));

    public static IReadOnlyCollection<ZipEntryData> Unzip(this ZipArchive archive, DirectoryInfo targetDirectory, string fileFilterPattern, bool? overwrite,
        bool? reduceHierarchy)
    {
        // A null pattern takes every entry; otherwise FindEntries selects them. Each entry is
        // mapped to a DirectoryInfo or FileInfo under targetDirectory, and Inside throws before
        // anything is written if one falls outside.
        var targetEntries = (fileFilterPattern == null ? archive.Entries : archive.FindEntries(fileFilterPattern).ToList().AsReadOnly())
            .Select(e =>
            {
                FileSystemInfo fileSystemInfo = e.IsFolder() ? targetDirectory.CombineDirectory(e.NormalizedFullName()).Inside(targetDirectory)
                    : targetDirectory.CombineFile(e.NormalizedFullName()).Inside(targetDirectory);

                return (Path: fileSystemInfo, Entry: e);
            })
            .ToArray();

        // Reduce sees only the paths, and its results are paired back with the entries by
        // position. It must therefore return one path per input in the same order; Zip stops at
        // the shorter sequence.
        if (reduceHierarchy == true)
            targetEntries = targetEntries
                .Select(x => x.Path)
                .Reduce(targetDirectory)
                .Zip(targetEntries, (f, e) => (f, e.Entry))
                .ToArray();

        var entryList = new List<ZipEntryData>();

        foreach (var info in targetEntries)
        {
            // Directories are only created. Files go through ExtractToFile, which creates the
            // parent folder and throws if the file exists and overwrite is not true.
            switch (info.Path)
            {
                case DirectoryInfo targetDirectoryInfo:
                    targetDirectoryInfo.EnsureExists();
                    break;
                case FileInfo targetFileInfo:
                    info.Entry.ExtractToFile(targetFileInfo, overwrite ?? false);
                    break;
            }

            var entry = info.Entry;
            // The record carries the resolved, possibly reduced target path rather than the entry
            // path.
            entryList.Add(new ZipEntryData(info.Path, entry.FullName, entry.Name, entry.Length, entry.CompressedLength, entry.LastWriteTime));
        }

        return entryList.AsReadOnly();
    }

    public static IEnumerable<(string Path, string Name, long Length, long CompressedLength, DateTimeOffset LastWriteTime)>
        Unzip(this ZipArchive archive, DirectoryInfo targetDirectory, string fileNamePattern, bool? overwrite = null)
        => archive.Unzip(targetDirectory, e => e.entry.FullName.CompareByWildcard(fileNamePattern), overwrite);

    public static IEnumerable<IGrouping<string, ZipArchiveEntry>> Roots(this IEnumerable<ZipArchiveEntry> entries)
        => entries.Roots(x => x.FullName);

    #region Helpers

    // An entry named e.g. "../x.txt" would land outside the target folder; such an archive is refused.
    private static T Inside<T>(this T info, DirectoryInfo rootDirectory) where T : FileSystemInfo
        => info.FullName.StartsWith(rootDirectory.FullName.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.Ordinal)
            ? info : throw new IOException($"The zip entry '{info.FullName}' lies outside the folder '{rootDirectory.FullName}'.");

    /// <summary>
    /// The group key is the text before the first '/', or the whole path when there is none; Split
    /// always yields at least one element.
    /// </summary>
    private static IEnumerable<IGrouping<string, T>> Roots<T>(this IEnumerable<T> entries, Func<T, string> getPath) =>
        entries.GroupBy(x => getPath(x).Split('/').ElementAtOrDefault(0));

    public class ObjectGraphEntry
    {
        public ZipArchiveEntry InnerEntry { get; set; }
        /// <summary>
        /// Type.GetType returns null when the first path segment names no loadable type.
        /// </summary>
        public Type Type => Type.GetType(InnerEntry.FullName.Split(Path.DirectorySeparatorChar)[0]);
    }

    #endregion
}
