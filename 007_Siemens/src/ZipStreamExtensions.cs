/*
 * Runs an operation on a zip held in a byte array or any stream, disposing the archive afterwards.
 */
using System;
using System.IO;
using System.IO.Compression;

public static class ZipStreamExtensions
{
    public static T ZipArchive<T>(this byte[] zipData, Func<ZipArchive, T> zipOperation)
    {
        using var memoryStream = new MemoryStream(zipData);
        return memoryStream.ZipArchive(zipOperation, ZipArchiveMode.Read);
    }

    public static T ZipArchive<T>(this Stream zipStream, Func<ZipArchive, T> zipOperation,
        ZipArchiveMode mode = ZipArchiveMode.Read)
    {
        // leaveOpen is not set, so disposing the archive also closes zipStream.
        using var archive = new ZipArchive(zipStream, mode);
        return zipOperation(archive);
    }
}
