/*
 * Hooks an app domain's assembly resolution so that requests for assemblies whose names start with
 * "Siemens" are answered from a chosen TIA Portal installation. Both Initialize overloads funnel
 * into DoInitialize, which registers a local handler and returns a disposable whose cleanup
 * removes it and clears a static flag. On the first request for the engineering assembly, the
 * handler collects candidate files from five sources in a fixed order, picks one through a
 * selector, and from then on searches that file's folder plus two PublicAPI folders under the
 * installation root. Registry helpers at the end open subkeys and tie their lifetime to a
 * container.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.CoreExtensions.Conversion;
using Siemens.Collaboration.Net.CoreExtensions.Windows;
using Siemens.Collaboration.Net.CoreExtensions.Windows.Registry;
using Siemens.Collaboration.Net.Extensions;
using Siemens.Collaboration.Net.TiaPortal.Openness.Core;

namespace Siemens.Collaboration.Net.TiaPortal.Openness;

public static class OpennessMarkerExtensions
{
    /// <summary>
    /// Static, so it is shared by every marker: set by DoInitialize and cleared only when the
    /// handle from the first call is disposed.
    /// </summary>
    private static bool _isInitialized;

    /// <summary>
    /// Gets or sets which edition type of TIA Portal is used from client host. This is basically a subfolder of
    /// Publics API folder.
    /// </summary>
    /// <param name="opennessMarker">Defines the TIA Portal Openness marker object</param>
    public static IProperty<string> Edition(this IOpennessMarker opennessMarker)
        => opennessMarker.Property<IOpennessMarker, string>(Edition);

    /// <summary>
    /// Zero is rejected before the process lookup; the process's public API folder becomes the
    /// second candidate source, after the absent user directory.
    /// </summary>
    public static IDisposable<OpennessResolverInfo> Initialize(this IOpennessMarker opennessMarker,
        int tiaPortalProcessId,
        Func<IEnumerable<FileInfo>, FileInfo>? engineeringAssemblySelector = null,
        AppDomain? domain = null)
    {
        if (tiaPortalProcessId is 0) throw new ArgumentNullException($"{nameof(tiaPortalProcessId)} must not be 0");
        return DoInitialize(tiaPortalInstallationDirectory: null,
            tiaPortalProcess: System.Diagnostics.Process.GetProcessById(tiaPortalProcessId),
            engineeringAssemblySelector: engineeringAssemblySelector,
            domain: domain);
    }

    /// <summary>
    /// All arguments are optional; with none given, candidates come only from the environment
    /// variable, running processes and the registry.
    /// </summary>
    public static IDisposable<OpennessResolverInfo> Initialize(this IOpennessMarker opennessMarker,
        DirectoryInfo? tiaPortalInstallationDirectory = null,
        string? editionFolderName = null,
        Func<IEnumerable<FileInfo>, FileInfo>? engineeringAssemblySelector = null,
        AppDomain? domain = null,
        int? tiaMajorVersion = null)
        => DoInitialize(tiaPortalInstallationDirectory, editionFolderName,
            engineeringAssemblySelector: engineeringAssemblySelector,
            domain: domain,
            tiaMajorVersion: tiaMajorVersion);

    /// <summary>
    /// Dynamically resolves needed openness assemblies by taking care of the version.
    /// </summary>
    /// <param name="tiaPortalInstallationDirectory">Directory containing public APIs. eg. C:\Program Files\Siemens\Automation\Portal V16</param>
    /// <param name="domain">Defines which app domain is used to hook assembly resolving. By default using the current
    /// app domain.</param>
    /// <returns>Returns information about the openness resolution</returns>
    private static IDisposable<OpennessResolverInfo> DoInitialize(DirectoryInfo? tiaPortalInstallationDirectory,
        string? editionFolderName = null, Process? tiaPortalProcess = null,
        Func<IEnumerable<FileInfo>, FileInfo>? engineeringAssemblySelector = null,
        AppDomain? domain = null,
        int? tiaMajorVersion = null)
    {
        // A repeated call while hooked returns default info with a no-op dispose, so only the
        // first handle can unhook the resolver.
        if (_isInitialized)
            return Api.Create.Disposable<OpennessResolverInfo>(default, () => { });

        _isInitialized = true;

        var resolverInfo = new OpennessResolverInfo(default);
        DirectoryInfo[]? assemblyDirectories = default;

        // The edition is stored on Api.Global.Openness(), not on the marker passed in.
        if (editionFolderName != null) Api.Global.Openness().Edition().Set(editionFolderName);

        domain ??= AppDomain.CurrentDomain;

        // One handler serves both events; CleanupResolver must remove it from the same domain
        // instance.
        domain.AssemblyResolve += AppDomainOnAssemblyResolve;
        domain.ReflectionOnlyAssemblyResolve += AppDomainOnAssemblyResolve;

        return Api.Create.Disposable(resolverInfo, CleanupResolver);

        Assembly? AppDomainOnAssemblyResolve(object? sender, ResolveEventArgs args)
        {
            var assemblyName = args.AssemblyName();
            // Returning null for non-Siemens names leaves them to other resolvers.
            if (assemblyName.Name.StartsWith("Siemens").IsFalse()) return default;

            // The search directories stay null until the engineering assembly itself is requested;
            // other Siemens requests before that resolve to null. Once set, they are never
            // recomputed.
            if (assemblyDirectories is null)
            {
                if (assemblyName.Name == Api.Global.Openness().SiemensEngineeringAssemblyName())
                {
                    // Without tiaMajorVersion, the candidate order is kept. With it, files are
                    // filtered by file major part divided by 100 using integer division (1700 and
                    // 1750 both give 17) and sorted newest file version first. In both cases the
                    // first file whose assembly version equals the requested one wins.
                    engineeringAssemblySelector ??= infos =>
                    {
                        var selectedInfos = tiaMajorVersion is null
                            ? infos
                            : infos.Where(x =>
                                    x.FileVersion().FileMajorPart / 100 == tiaMajorVersion)
                                .OrderByDescending(x =>
                                    x.FileVersion().FileVersion.TryToVersion());

                        return selectedInfos.FirstOrDefault(a => a.AssemblyName().Version == assemblyName.Version);
                    };

                    var candidates =
                        GetEngineeringAssemblyCandidates(tiaPortalInstallationDirectory, tiaPortalProcess)
                            .ToCachedEnumerable();

                    var engineeringAssemblyInfo =
                        engineeringAssemblySelector(candidates.Select(x => x.fileInfo));

                    // When nothing is selected, the directories stay null, so the next request for
                    // the engineering assembly repeats the search.
                    if (engineeringAssemblyInfo is not null)
                    {
                        // The record returned to the caller is updated, so its handle tells which file was loaded.
                        resolverInfo.SiemensEngineeringFileInfo = engineeringAssemblyInfo;


                        // The root is two levels above the DLL's folder. The DLL's own folder is
                        // searched first, then root\Bin\PublicAPI and root\Bin\PublicAPI\Client.
                        // If the folder has no grandparent, nothing further resolves.
                        assemblyDirectories = (engineeringAssemblyInfo.Directory?.Parent?.Parent is { } tiaRoot)
                            ? tiaRoot.AdditionalOpennessDirectories()
                                .Insert(engineeringAssemblyInfo.Directory, 0).ToArray()
                            : default;
                    }
                }
            }

            // Each directory is tried in order without its subfolders; the first non-null assembly
            // is returned, otherwise null.
            return assemblyDirectories?
                .Select(directory =>
                    assemblyName.ResolveFrom(directory, searchSubDirectories: false))
                .FirstOrDefault(a => a is not null);
        }

        // Clearing the flag here lets a later Initialize hook again.
        void CleanupResolver()
        {
            domain.AssemblyResolve -= AppDomainOnAssemblyResolve;
            domain.ReflectionOnlyAssemblyResolve -= AppDomainOnAssemblyResolve;
            _isInitialized = false;
        }
    }

    /// <summary>
    /// Finds a specific version of the Siemens.Engineering.dll.
    /// Eg: VersionString = 16.0.0.0
    /// </summary>
    /// <param name="version">Version of the engineering assembly eg 16.0.0.0</param>
    public static FileInfo? FindSiemensEngineeringAssembly(this IOpennessMarker opennessMarker,
        Version version,
        Func<AssemblyName?, bool>? matchVersion = null)
    {
        // By default only an exact match on the assembly version counts.
        matchVersion ??= x => x?.Version == version;

        // No user directory or process is passed, so only the environment variable, running
        // processes and registry are searched.
        var candidates = GetEngineeringAssemblyCandidates();

        var infoForTiaPortalVersion =
            candidates.FirstOrDefault(info => matchVersion(info.assemblyName));

        // If no candidate matches, the tuple is the default value and no file is returned.
        var codeBase = infoForTiaPortalVersion.assemblyName?.CodeBase;

        // CodeBase is a URI string; LocalPath turns it into a file-system path.
        return codeBase is null ? null : new Uri(codeBase).LocalPath.ToFileInfo();
    }

    /// <summary>
    /// A lazy iterator: a source is only scanned once enumeration reaches it. The same file can
    /// appear from several sources, since duplicates are not removed.
    /// </summary>
    private static IEnumerable<(FileInfo fileInfo, AssemblyName assemblyName)>
        GetEngineeringAssemblyCandidates(
            DirectoryInfo? tiaPortalInstallationDirectory = default,
            Process? tiaPortalProcess = default)
    {
        //order is important
        //1. user specified path
        //2. users TIA process
        //3. environment variable TiaPortalLocation
        //4. public API folders of running TIA processes
        //5. tia portal installation path in registry
        foreach (var info in tiaPortalInstallationDirectory.PublicApiFolder().GetSortedEngineeringAssemblies())
        {
            yield return info;
        }

        foreach (var info in tiaPortalProcess.PublicApiFolder().GetSortedEngineeringAssemblies())
        {
            yield return info;
        }

        // An unset variable yields null, which ToEmptyWhenNull turns into no candidates.
        foreach (var info in (Environment.GetEnvironmentVariable("TiaPortalLocation")?.ToDirectoryInfo(true)
                 .PublicApiFolder().GetSortedEngineeringAssemblies()).ToEmptyWhenNull())
        {
            yield return info;
        }

        foreach (var info in
                 Api.Global.Openness().GetPublicApiFoldersFromProcesses().GetSortedEngineeringAssemblies())
        {
            yield return info;
        }

        foreach (var info in Api.Global.Openness().GetPublicApiFoldersFromRegistry().GetSortedEngineeringAssemblies())
        {
            yield return info;
        }
    }

    /// <summary>
    /// Wraps the single, possibly null, directory in a sequence for the overload below.
    /// </summary>
    private static (FileInfo fileInfo, AssemblyName assemblyName)[] GetSortedEngineeringAssemblies(
        this DirectoryInfo? publicApiDirectory)
        => GetSortedEngineeringAssemblies(
            EnumerableExtensions.Enumerable(publicApiDirectory.To<DirectoryInfo>(), 1, true));

    /// <summary>
    /// Searches each non-null folder and all of its subfolders for the engineering DLL by file
    /// name, reads each file's assembly name and sorts by assembly version, highest first. A null
    /// set gives an empty array.
    /// </summary>
    private static (FileInfo fileInfo, AssemblyName assemblyName)[] GetSortedEngineeringAssemblies(
        this IEnumerable<DirectoryInfo?>? publicApiDirectorySet)
        => (publicApiDirectorySet?.Where(x => x != null)
            .SelectMany(f =>
                f.GetFiles(Api.Global.Openness().SiemensEngineeringAssemblyName() + ".dll",
                    SearchOption.AllDirectories))
            .Select(x => (x, x.AssemblyName()))
            .OrderByDescending(a => a.Item2.Version)).EmptyIfNull()
        .ToArray();

    private static DirectoryInfo[] AdditionalOpennessDirectories(this DirectoryInfo tiaPortalRoot)
        => new[]
        {
            tiaPortalRoot.CombineDirectory("Bin", "PublicAPI"),
            tiaPortalRoot.CombineDirectory("Bin", "PublicAPI", "Client")
        };

    /// <summary>
    /// OpenSubKey returns null for a key that cannot be opened, and those are dropped.
    /// </summary>
    internal static IEnumerable<RegistryKey> SubKeys(this RegistryKey key, bool writable = false)
        => key.GetSubKeyNames()
            .Select(x => key.OpenSubKey(x, writable))
            .Where(k => k is not null).ToCachedEnumerable();

    /// <summary>
    /// Keys are added to the container lazily, as they are enumerated; keys that are never
    /// enumerated are never added.
    /// </summary>
    internal static IEnumerable<RegistryKey> HandleLifetimeBy(this IEnumerable<RegistryKey> keys,
        DisposableContainer disposables)
    {
        foreach (var key in keys)
        {
            yield return key.HandleLifetimeBy(disposables);
        }
    }

    /// <summary>
    /// A null key is returned as is without being registered.
    /// </summary>
    internal static RegistryKey HandleLifetimeBy(this RegistryKey key, DisposableContainer disposables)
    {
        if (key is not null)
        {
            disposables.Add(key);
        }

        return key;
    }

    public record OpennessResolverInfo(FileInfo? SiemensEngineeringFileInfo)
    {
        /// <summary>
        /// The property is redeclared with a setter so the resolve handler can record the chosen
        /// file after the handle has been returned.
        /// </summary>
        public FileInfo? SiemensEngineeringFileInfo { get; set; } = SiemensEngineeringFileInfo;
    }
}
