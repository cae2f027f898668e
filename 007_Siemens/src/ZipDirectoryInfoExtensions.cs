using System;
using System.IO;
using System.IO.Compression;

public static class ZipDirectoryInfoExtensions
{
    private static FileInfo PrepareZipFile(this DirectoryInfo directory, bool overwrite, FileInfo zipFile = null)
    {
        // Fails before any zip file is touched.
        if (!directory.Exists)
            throw new ArgumentException($"The directory '{directory.FullName}' doesn't exist.");

        // The default is a sibling of the folder. For example, ".../data/app" gives
        // ".../data/app.zip".
        zipFile = zipFile ??
                  directory.Parent
                      .CombineFile(directory.Name + ".zip");

        // Opening in Create mode fails on an existing file. Without overwrite, an existing zip
        // file makes zipping fail.
        if (overwrite)
            zipFile.DeleteIfExits();

        return zipFile;
    }

    public static (TResult TResult, FileInfo ZipFile) ZipArchive<TResult>(this DirectoryInfo directory,
        Func<ZipArchive, TResult> zipOperation,
        FileInfo zipFile = null, bool overwrite = false, ZipArchiveMode mode = ZipArchiveMode.Create)
    {
        var zip = directory.PrepareZipFile(overwrite, zipFile);
        return (zip.ZipArchive(zipOperation, mode), zip);
    }

    /// <summary>
    /// Zips the directory to an according zip archive.
    /// </summary>
    /// <param name="zipFile">The target zip file. By default, a zip file with the same target directory name is used.</param>
    /// <param name="overwrite">Indicates whether to overwrite an existing archive.</param>
    /// <returns>The zip file.</returns>
    public static FileInfo Zip(this DirectoryInfo directory, FileInfo zipFile = null, bool overwrite = false,
        CompressionLevel? compressionLevel = null, Action<(ZipArchive archive, FileInfo file)> createEntry = null)
    {
        var zip = directory.PrepareZipFile(overwrite, zipFile);

        if (createEntry == null)
            ZipFile.CreateFromDirectory(directory.FullName, zip.FullName, compressionLevel ?? CompressionLevel.Optimal, true);
        else
            directory.ZipArchive(a => a.ZipDirectory(directory, compressionLevel, createEntry), zip, overwrite);

        return zip;
    }
}
