/*
 * Runs system helpers in sequence from Run, printing one line each: system facts, a shell command,
 * parallel async work, a zip round trip inside a fresh temporary folder, and a relative URI.
 */
using System;
using System.IO;
using System.Linq;
using Siemens.Collaboration;
using Siemens.Collaboration.Net;
using Siemens.Collaboration.Net.CoreExtensions.Extensions;

// Part 007: system information, the process runner, parallel tasks, zip and URI helpers.
static class SystemExample
{
    public static void Run()
    {
        var system = Api.Global.System();
        Console.WriteLine($"OS={system.OperatingSystem()} FreePort={system.FindFreeTcpPort()} Temp={system.TempDirectory().FullName}");

        var (shell, toArguments) = system.ShellInfo();
        // WithOutput must stay in the chain: without it Standard remains null and the Trim in the
        // next line throws NullReferenceException.
        var output = shell.FullName.ToProcessStartInfo(toArguments("echo hello from the shell")).WithOutput().WithTimeout(10.Seconds()).StartAndWait();
        Console.WriteLine($"Shell said '{output.Standard.Trim()}', exit code {output.ExitCode}");

        // The results are sorted before printing, so the line reads 2,4,6,8 in whatever order they
        // arrive.
        var doubled = Enumerable.Range(1, 4).Select(async i => { await 50.Milliseconds().SleepAsync(); return i * 2; }).ToParallelExecutedTask(2).Result;
        Console.WriteLine("Parallel results: " + string.Join(",", doubled.OrderBy(x => x)));

        // The Guid keeps the folders of separate runs apart; Delete(true) below removes this
        // folder and everything inside it.
        var folder = system.TempDirectory().CombineDirectory("LibraryExample-" + Guid.NewGuid()).EnsureExists();
        var data = folder.CombineDirectory("report").EnsureExists();
        File.WriteAllText(data.CombineFile("values.txt").FullName, "1;2;3");
        var zip = data.Zip();
        Console.WriteLine($"Zipped {zip.Name}, found entry '{zip.ZipArchive(a => a.FindEntry("*.txt").FullName)}', unzipped to {zip.Unzip(folder.CombineDirectory("copy")).FullName}");
        folder.Delete(true);

        Console.WriteLine("Relative URI: " + new Uri("http://host/app/page.html").MakeRelativeUriPath(new Uri("http://host/data/values.json")));
    }
}
