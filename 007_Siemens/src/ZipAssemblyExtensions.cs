/*
 * Extension methods that find an assembly's manifest resources by wildcard, open the zipped ones
 * as archives and run an operation on each. ZipArchives does the opening and disposing. ZipArchive
 * narrows a short resource name to exactly one resource, and the extract and unzip helpers build
 * on ZipArchive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.IO.Compression;
using System.Reflection;

public static class ZipAssemblyExtensions
{
    /// <summary>
    /// Exactly one resource name must match the pattern.
    /// </summary>
    public static (string ResourceName, Func<Stream> GetResourceStream) GetResourceStreamInfo(this Assembly assembly, string resourceNamePattern)
        => assembly.GetResourceStreamInfos()
            .Single(x => x.ResourceName.CompareByWildcard(resourceNamePattern),
                $"The resource name '{resourceNamePattern}' was not unique.");

    /// <summary>
    /// Nothing is opened here; each call of the returned delegate opens a new resource stream,
    /// which the caller must dispose.
    /// </summary>
    public static IEnumerable<(string ResourceName, Func<Stream> GetResourceStream)> GetResourceStreamInfos(this Assembly assembly)
        => assembly.GetManifestResourceNames()
            .Select(x => (x, new Func<Stream>(() => assembly.GetManifestResourceStream(x))));

    public static TResult ZipArchive<TResult>(this Assembly assembly, Func<ZipArchive, TResult> zipOperation, string resourceNamePattern = null)
    {
        // A pattern that starts with neither '*' nor the assembly name gets "*." prefixed, so
        // "data.zip" matches a namespaced resource such as "MyAssembly.Resources.data.zip". A null
        // pattern falls back to the default .zip filter.
        var finalPattern = resourceNamePattern == null ? null :
            resourceNamePattern.StartsWith("*") || resourceNamePattern.StartsWith(assembly.GetName().Name)
                ? resourceNamePattern : "*." + resourceNamePattern;

        // Single requires exactly one matching resource.
        return assembly.ZipArchives(zipOperation, finalPattern == null ? null : resourceName => resourceName.CompareByWildcard(finalPattern)).Single();
    }

    /// <summary>
    /// Opens all zipped archives within this and executes the specified file operation.
    /// </summary>
    public static IEnumerable<TResult> ZipArchives<TResult>(this Assembly assembly, Func<ZipArchive, TResult> zipOperation,
        Func<string, bool> resourceNameFilter = null)
    {
        // Without a filter, every resource whose name ends in .zip is opened.
        resourceNameFilter = resourceNameFilter ?? (resourceName => resourceName.EndsWith(".zip"));

        var zippedResourceInfos = assembly.GetResourceStreamInfos()
            .Where(i => resourceNameFilter(i.ResourceName)).ToArray();

        foreach (var zipInfo in zippedResourceInfos)
        {
            // This runs lazily: each resource is opened only when the caller advances the
            // enumeration. The archive is disposed before its result is yielded, so zipOperation
            // must not return anything that needs the archive open.
            using (var stream = zipInfo.GetResourceStream())
                yield return stream.ZipArchive(zipOperation);
        }
    }

    public static MemoryStream GetZippedResourceFileStream(this Assembly assembly, string zipFileName,
        string fileNamePattern)
        => assembly.ZipArchive(a => a.FindEntry(fileNamePattern).ExtractToStream(), zipFileName);

    public static DirectoryInfo UnzipResources(this Assembly assembly, string folderName, bool force = false)
        => assembly.ZipArchive(a => a.Unzip(assembly.Directory(), force), $"{folderName}.zip");
}
