using System;
using System.IO;
using System.Linq;
using System.Reflection;

/// <summary>
/// Reflection helpers. Global namespace, so every caller sees them.
/// </summary>
public static partial class ReflectionExtensions
{
    /// <summary>
    /// The name of the requested assembly.
    /// </summary>
    public static AssemblyName AssemblyName(this ResolveEventArgs args) => new AssemblyName(args.Name);

    /// <summary>
    /// The name of the assembly in the file, read without loading it; CodeBase is the file's URI.
    /// </summary>
    public static AssemblyName AssemblyName(this FileInfo file) => System.Reflection.AssemblyName.GetAssemblyName(file.FullName);

    /// <summary>
    /// Loads the assembly from the file Name.dll in the directory (and below when asked) whose version
    /// is the requested one (any version when none is requested); null when there is none.
    /// </summary>
    public static Assembly? ResolveFrom(this AssemblyName assemblyName, DirectoryInfo directory, bool searchSubDirectories = true)
    {
        if (!directory.Exists) return null;
        var file = directory.GetFiles(assemblyName.Name + ".dll",
                searchSubDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
            .FirstOrDefault(f => assemblyName.Version is null || f.AssemblyName().Version == assemblyName.Version);
        return file is null ? null : Assembly.LoadFrom(file.FullName);
    }
}
