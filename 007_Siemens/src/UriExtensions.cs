using System;
using System.IO;
using System.Threading.Tasks;

public static class UriExtensions
{
    /// <summary>
    /// This method has two purposes: 
    /// 1. In hybrid situations when uris are relative the method makes them absolute to a changeable default root (http://root/)
    /// 2. Calculate the relative uri string from source to target. The result might be something similar to
    ///     /ProcessData.Json
    ///     ../../image.png
    /// </summary>
    public static string MakeRelativeUriPath(this Uri source, Uri target)
    {
        // Calculate relative Path
        var defaultRoot = source.IsAbsoluteUri ? source.Root() : target.IsAbsoluteUri ? target.Root() : new Uri($"http://root/");
        if (!source.IsAbsoluteUri)
            source = new Uri(defaultRoot, source);
        if (!target.IsAbsoluteUri)
            target = new Uri(defaultRoot, target);
        var relativeUri = source.MakeRelativeUri(target);

        return relativeUri.OriginalString;
    }

    public static async Task DownloadAsFileAsync(this Uri uri, DirectoryInfo directory)
    {
        var file = directory.CombineFile(uri.LocalPath);
        await DownloadAsFileAsync(uri, file);
    }

    public static async Task<(string path, string data)> DownloadFileAsStringAsync(this Uri uri)
    {
        // Each call creates its own client and disposes it when done.
        using var httpClient = Siemens.Collaboration.Net.Api.Create.HttpClient(true);
        var data = await httpClient.GetStringAsync(uri);
        return (uri.LocalPath, data);
    }

    public static async Task<(string path, byte[] data)> DownloadFileAsByteArrayAsync(this Uri uri)
    {
        using var httpClient = Siemens.Collaboration.Net.Api.Create.HttpClient(true);
        var data = await httpClient.GetByteArrayAsync(uri);
        return (uri.LocalPath, data);
    }

    public static async Task DownloadAsFileAsync(this Uri uri, FileInfo file)
    {
        var (path, data) = await DownloadFileAsByteArrayAsync(uri);
        // The synchronous directory creation and write run on the thread pool.
        await Task.Run(() =>
        {
            file.Directory.EnsureExists();
            File.WriteAllBytes(file.FullName, data);
        });
    }

    public static Uri Combine(this Uri uri, string extension)
    {
        return new Uri(uri.AbsoluteUri.TrimEnd('/') + "/" + extension.TrimStart('/'));
    }

    public static Uri Root(this Uri uri)
    {
        return new Uri(uri.GetLeftPart(UriPartial.Authority));
    }
}
