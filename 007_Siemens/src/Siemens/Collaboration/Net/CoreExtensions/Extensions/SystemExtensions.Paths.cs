/*
 * Host helpers that locate the temporary and system directories, create a temporary file, and
 * choose a shell executable with a function that wraps a command line into that shell's arguments.
 * On Windows the shell is cmd.exe from the system directory; on any other platform it is
 * /bin/bash.
 */
using System;
using System.IO;
using Siemens.Collaboration.Net.Extensions;

namespace Siemens.Collaboration.Net.CoreExtensions.Extensions;

public static partial class SystemExtensions
{
    public static DirectoryInfo TempDirectory(this ISystemMarker marker)
    {
        return new DirectoryInfo(Path.GetTempPath());
    }

    public static DirectoryInfo System32Directory(this ISystemMarker system)
    {
        return Environment.SpecialFolder.System.Directory();
    }

    public static (FileInfo execInfo, Func<string, string> modifyArguments) ShellInfo(this ISystemMarker system)
    {
        if (system.OperatingSystemIsWindows())
        {
            var cmdFile = system.System32Directory().CombineFile("cmd.exe");
            // With /s, cmd strips the outer quote pair and runs what is inside, so "dir" becomes
            // the arguments /s /c " dir ".
            return (cmdFile, cmd => "/s /c \" " + cmd + " \"");
        }
        
        return ("/bin/bash".ToFileInfo(), cmd => "-c '" + cmd + "'");
    }

    public static FileInfo GetTempFile(this ISystemMarker system)
    {
        // Path.GetTempFileName creates a uniquely named zero-byte file on disk, so the returned
        // FileInfo points at a file that already exists.
        string fileName = Path.GetTempFileName();
        return new FileInfo(fileName);
    }
}
