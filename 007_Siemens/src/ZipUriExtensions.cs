/*
 * Downloads a zip over HTTP into memory and extracts it into a folder, by default a new uniquely
 * named folder under the temp directory.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.IO.Compression;
using System.Net.Http;
using Siemens.Collaboration.Net;
using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.CoreExtensions.Extensions;

public static class ZipUriExtensions
{
    public static async Task<DirectoryInfo> DownloadAndExtractZipAsync(this Uri uri, DirectoryInfo targetDirectory = null)
    {
        // A fresh GUID-named folder keeps separate downloads apart.
        targetDirectory = targetDirectory ?? Api.Global.System().TempDirectory().CombineDirectory(Guid.NewGuid().ToString());

        using var httpClient = Api.Create.HttpClient(true, CertificateCheckMode.Default, null, true, null);

        // The whole archive is buffered in memory before extraction.
        var zipData = await httpClient.GetByteArrayAsync(uri);

        // Extraction runs on the thread pool. With no filter or overwrite flag, Unzip extracts the
        // whole archive at once; the folder it returns is ignored, and targetDirectory itself is
        // returned.
        await Task.Run(() => zipData.ZipArchive(a => a.Unzip(targetDirectory)));
        return targetDirectory;
    }
}
