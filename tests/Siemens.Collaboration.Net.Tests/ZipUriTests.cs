/*
 * Checks the zip and URI helpers against real temp folders. The zip tests cover zipping a folder
 * and unzipping it back, finding entries by wildcard, and unzipping with the top folder dropped.
 * They also cover refusing entries that climb out of the target and round-tripping serialized
 * objects as numbered entries. The URI test combines, relativises and downloads URIs. Every test
 * works in its own new temp folder and deletes it at the end. The download test serves files from
 * an HttpListener that it starts on a free loopback port and stops in finally.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading.Tasks;
using Siemens.Collaboration.Net;
using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.CoreExtensions.Extensions;
using Xunit;

// Jobs 8 and 18: zip helpers and URI helpers; downloads only from a server this test starts on loopback.
public class ZipUriTests
{
    /// <summary>
    /// The Guid suffix gives each call its own folder, so tests do not share files.
    /// </summary>
    static DirectoryInfo NewFolder() => Api.Global.System().TempDirectory().CombineDirectory("ziptest-" + Guid.NewGuid()).EnsureExists();

    /// <summary>
    /// Builds data/a.txt and data/sub/b.log, two files on two levels, which the entry counts below
    /// depend on.
    /// </summary>
    static DirectoryInfo DataFolder(DirectoryInfo root)
    {
        var data = root.CombineDirectory("data").EnsureExists();
        File.WriteAllText(data.CombineFile("a.txt").FullName, "A");
        File.WriteAllText(data.CombineDirectory("sub").EnsureExists().CombineFile("b.log").FullName, "B");
        return data;
    }

    [Fact]
    public void Zip_FolderZipsAndUnzipsAndEntriesAreFoundByWildcard()
    {
        var root = NewFolder();
        // The zip keeps the folder name as its top entry, so unzipping into out yields out/data.
        var zip = DataFolder(root).Zip(overwrite: true);
        Assert.True(zip.Exists);

        var unzipped = zip.Unzip(root.CombineDirectory("out"));
        Assert.Equal(root.CombineDirectory("out/data").FullName, unzipped.FullName);
        Assert.Equal("B", File.ReadAllText(unzipped.CombineFile("sub/b.log").FullName));

        // ZipArchive opens the file, passes the archive to the function and returns its result, so
        // the lambda must return a value.
        zip.ZipArchive(archive =>
        {
            // Wildcards here ignore case and match the entry name, while a pattern containing '/'
            // matches the path inside the archive.
            Assert.Equal("b.log", archive.FindEntry("*.LOG").Name);
            Assert.Single(archive.FindEntries("data/sub/*"));
            Assert.Null(archive.FindEntry("*.xyz", false));
            Assert.Contains("'*.xyz'", Assert.Throws<ApiException>(() => archive.FindEntry("*.xyz")).Message);
            // '*' matches both files, and more than one match throws even when a missing match is
            // allowed.
            Assert.Throws<ApiException>(() => archive.FindEntry("*", false));
            return 0;
        });

        // This overload drops the top data folder, so b.log lands at flat/sub, and it returns the
        // two extracted files.
        var reduced = zip.ZipArchive(a => a.Unzip(root.CombineDirectory("flat"), null, true, true));
        Assert.True(root.CombineFile("flat/sub/b.log").Exists);
        Assert.Equal(2, reduced.Count);
        Assert.Equal(root.CombineDirectory("kept/data").FullName, zip.Unzip(root.CombineDirectory("kept"), false).FullName);
        // Reads x.txt from inside two.zip, which is embedded as a resource of this test assembly.
        Assert.Equal("two", new StreamReader(typeof(ZipUriTests).Assembly.GetZippedResourceFileStream("two.zip", "x.txt")).ReadToEnd());
        root.Delete(true);
    }

    [Fact]
    public void Zip_EntriesLeadingOutOfTheFolderAreRefused()
    {
        var root = NewFolder();
        var stream = new MemoryStream();
        // leaveOpen keeps the MemoryStream usable after the archive is disposed and its contents
        // are written.
        using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
            using (var writer = new StreamWriter(archive.CreateEntry("../evil.txt").Open())) writer.Write("E");
        // Both unzip overloads must reject the ../ entry with IOException, and the check below
        // shows nothing was written beside out.
        Assert.Throws<IOException>(() => stream.ToArray().ZipArchive(a => a.Unzip(root.CombineDirectory("out"), true)));
        Assert.Throws<IOException>(() => stream.ToArray().ZipArchive(a => a.Unzip(root.CombineDirectory("out"), null, true, false)));
        Assert.False(root.CombineFile("evil.txt").Exists);
        root.Delete(true);
    }

    // The Base64 of its assembly-qualified name holds a '/'.
    [Serializable] struct Запись { }

    [Fact]
    public void Zip_ObjectListRoundTripsThroughZipObjectEntries()
    {
        var objects = new object[] { "text", 42, new DateTime(2020, 1, 2), new Запись() };
        var stream = new MemoryStream();
        using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
        {
            // ZipObjects names entries by a zero-padded index, so the fourth object, at index 3,
            // ends in 0003.obj. The given delegate writes each object into its entry stream.
            Assert.EndsWith("0003.obj", archive.ZipObjects(objects, (s, o) => new BinaryFormatter().Serialize(s, o)).Last());
        }

        // Rewinds the written stream before reading it back as an archive.
        stream.Position = 0;
        var back = stream.ZipArchive(a => a.UnzipObjects(x =>
        {
            var value = new BinaryFormatter().Deserialize(x.Stream);
            // Each entry records the object's type, which must match the type that deserialization
            // produces.
            Assert.Equal(value.GetType(), x.Type);
            return value;
        }));
        Assert.Equal(objects, back);
    }

    [Fact]
    public async Task Uri_CombinesRelativisesAndDownloadsFromLoopback()
    {
        // A leading slash on the added part still appends under the base path instead of replacing
        // it.
        Assert.Equal("http://host/a/b/c/d.json", new Uri("http://host/a/b/").Combine("/c/d.json").ToString());
        // Relative paths start from the folder of c.html, so one ../ climbs from b to a.
        Assert.Equal("../img/x.png", new Uri("http://host/a/b/c.html").MakeRelativeUriPath(new Uri("http://host/a/img/x.png")));
        // A relative target is resolved against the base before the path is made relative.
        Assert.Equal("a/b.json", new Uri("http://host/").MakeRelativeUriPath(new Uri("/a/b.json", UriKind.Relative)));
        Assert.Equal("../d.json", new Uri("/a/b/c.html", UriKind.Relative).MakeRelativeUriPath(new Uri("/a/d.json", UriKind.Relative)));

        var root = NewFolder();
        var zipBytes = File.ReadAllBytes(DataFolder(root).Zip().FullName);
        var port = Api.Global.System().FindFreeWebTcpPort();
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        // Serves the zip bytes for any path ending in .zip and otherwise echoes the path as text,
        // looping while the listener is listening.
        _ = Task.Run(() =>
        {
            while (listener.IsListening)
            {
                var context = listener.GetContext();
                var path = context.Request.Url.AbsolutePath;
                var body = path.EndsWith(".zip") ? zipBytes : Encoding.UTF8.GetBytes("content of " + path);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        });
        try
        {
            var server = new Uri($"http://127.0.0.1:{port}/");
            // Downloading as a string returns the URL path along with the body.
            Assert.Equal(("/files/a.txt", "content of /files/a.txt"), await server.Combine("files/a.txt").DownloadFileAsStringAsync());
            // The file is saved under the target folder at the URL's own path, hence
            // downloads/files/a.txt.
            await server.Combine("files/a.txt").DownloadAsFileAsync(root.CombineDirectory("downloads"));
            Assert.Equal("content of /files/a.txt", File.ReadAllText(root.CombineFile("downloads/files/a.txt").FullName));
            // The zip is downloaded and extracted with its top data folder kept.
            var extracted = await server.Combine("data.zip").DownloadAndExtractZipAsync(root.CombineDirectory("extracted"));
            Assert.True(extracted.CombineFile("data/sub/b.log").Exists);
        }
        finally
        {
            listener.Stop();
            root.Delete(true);
        }
    }
}
