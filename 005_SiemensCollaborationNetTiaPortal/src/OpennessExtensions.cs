using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Siemens.Collaboration.Net.Extensions;
using Siemens.Collaboration.Net.TiaPortal.Openness.Core;

namespace Siemens.Collaboration.Net.TiaPortal.Openness;

/// <summary>
/// The Openness access point and where an installation keeps its engineering assembly: a TIA Portal
/// installation holds it in PublicAPI (below the edition subfolder when one is set), its program runs
/// from Bin.
/// </summary>
public static class OpennessExtensions
{
    /// <summary>
    /// Registry key whose subkeys describe the installed Siemens software, each with its installation
    /// folder as value Path of its subkey Global.
    /// </summary>
    private const string InstalledSoftwareKey = @"SOFTWARE\Siemens\Automation\_InstalledSW";

    public static IOpennessMarker Openness(this IGlobal global) => global.Get(() => new OpennessMarker());

    public static string SiemensEngineeringAssemblyName(this IOpennessMarker opennessMarker) => "Siemens.Engineering";

    /// <summary>
    /// The PublicAPI folder of the installation (its edition subfolder when an edition is set), or
    /// null when there is no such folder.
    /// </summary>
    public static DirectoryInfo? PublicApiFolder(this DirectoryInfo? tiaPortalInstallationDirectory)
    {
        var edition = Api.Global.Openness().Edition().Get();
        var folder = edition is null
            ? tiaPortalInstallationDirectory?.CombineDirectory("PublicAPI")
            : tiaPortalInstallationDirectory?.CombineDirectory("PublicAPI", edition);
        return folder?.Exists == true ? folder : null;
    }

    /// <summary>
    /// The PublicAPI folder of the installation the TIA Portal process runs from (its program lies in
    /// the installation's Bin folder).
    /// </summary>
    public static DirectoryInfo? PublicApiFolder(this Process? tiaPortalProcess)
        => tiaPortalProcess?.MainModule?.FileName.ToFileInfo().Directory?.Parent.PublicApiFolder();

    public static IEnumerable<DirectoryInfo?> GetPublicApiFoldersFromProcesses(this IOpennessMarker opennessMarker)
        => Process.GetProcessesByName("Siemens.Automation.Portal").Select(p => p.PublicApiFolder()).ToArray();

    /// <summary>
    /// The PublicAPI folders of the installations registered in the registry; none where the key is
    /// missing (as on Mono's own registry store).
    /// </summary>
    public static IEnumerable<DirectoryInfo?> GetPublicApiFoldersFromRegistry(this IOpennessMarker opennessMarker)
    {
        using var disposables = new DisposableContainer();
        return Registry.LocalMachine.OpenSubKey(InstalledSoftwareKey)?.HandleLifetimeBy(disposables)
                   .SubKeys().HandleLifetimeBy(disposables)
                   .Select(k => k.OpenSubKey("Global")?.HandleLifetimeBy(disposables).GetValue("Path") as string)
                   .Select(path => path?.ToDirectoryInfo().PublicApiFolder())
                   .ToArray()
               ?? new DirectoryInfo?[0];
    }
}
