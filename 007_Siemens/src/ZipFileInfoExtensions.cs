/*
 * Opens a zip file on disk for a single operation and disposes it afterwards, and unzips it
 * through the archive Unzip logic.
 */
using System;
using System.IO;
using System.IO.Compression;

public static class ZipFileInfoExtensions
{
    public static TResult ZipArchive<TResult>(this FileInfo zipFile, Func<ZipArchive, TResult> zipOperation,
        ZipArchiveMode mode = ZipArchiveMode.Read)
    {
        // Create mode writes a new file, which fails if the parent folder is missing.
        if (mode == ZipArchiveMode.Create)
            zipFile.Directory.EnsureExists();

        // Disposing the archive finishes writing in Create and Update modes, so the result must
        // not use the archive afterwards.
        using var archive = ZipFile.Open(zipFile.FullName, mode);
        return zipOperation(archive);
    }

    public static DirectoryInfo Unzip(this FileInfo zipFile, DirectoryInfo targetDirectory = null,
        bool? overwrite = null, Func<(ZipArchiveEntry entry, FileInfo file), bool> filter = null)
    {
        // Without a target, the zip file's own folder is used.
        var outputDirectory = targetDirectory ?? zipFile.Directory;
        return zipFile.ZipArchive(archive => archive.Unzip(outputDirectory, overwrite, filter), ZipArchiveMode.Read);
    }
}
