/*
 * Tests the resolver that answers assembly load requests from an installation folder, running each
 * case in a fresh application domain made by NewDomain. Domain runs inside that domain. Initialize
 * installs the hook and stores its handle, and Load asks the runtime for an assembly. Dispose and
 * LoadedFile address handles by creation order, so index 0 is the first Initialize in that domain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Siemens.Collaboration.Net;
using Siemens.Collaboration.Net.TiaPortal.Openness;
using Xunit;

// Each case runs in a new application domain: loaded assemblies and the resolver's hook are kept per domain.
public class OpennessResolverTests
{
    // The stand-in installation (stubs/TiaPortal), built by the referenced stub project.
    static readonly string Installation = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/TiaPortal/bin/Installation"));
    const string Engineering = "Siemens.Engineering, Version=16.0.0.0";

    /// <summary>
    /// Derives from MarshalByRefObject, so the test calls it through a proxy while its code runs in
    /// the new domain.
    /// </summary>
    public class Domain : MarshalByRefObject
    {
        readonly List<IDisposable<OpennessMarkerExtensions.OpennessResolverInfo>> handles = new();

        // True when the handle carries resolver information (the hook was set by this call).
        public bool Initialize(string installation, int? tiaMajorVersion = null)
        {
            var handle = Api.Global.Openness().Initialize(installation.ToDirectoryInfo(), tiaMajorVersion: tiaMajorVersion);
            handles.Add(handle);
            // A null value marks a handle that did not install the hook.
            return handle.Value != null;
        }

        public void Dispose(int handle) => handles[handle].Dispose();

        public string? LoadedFile(int handle) => handles[handle].Value.SiemensEngineeringFileInfo?.FullName;

        /// <summary>
        /// Returns the loaded file's location, or null when the runtime cannot find the assembly.
        /// </summary>
        public string? Load(string assemblyName)
        {
            try { return Assembly.Load(assemblyName).Location; }
            catch (FileNotFoundException) { return null; }
        }
    }

    /// <summary>
    /// Copies the current domain's setup so the new domain finds the test assemblies in the same
    /// base directory.
    /// </summary>
    static Domain NewDomain()
        => (Domain)AppDomain.CreateDomain(Guid.NewGuid().ToString(), null, AppDomain.CurrentDomain.SetupInformation)
            .CreateInstanceAndUnwrap(typeof(Domain).Assembly.FullName, typeof(Domain).FullName);

    [Theory]
    [InlineData(null)]
    [InlineData(16)]
    public void RequestIsAnsweredFromTheInstallationUntilTheHandleIsDisposed(int? tiaMajorVersion)
    {
        var domain = NewDomain();
        Assert.True(domain.Initialize(Installation, tiaMajorVersion));
        // With no version or with 16, the request is answered from the installation's
        // PublicAPI/V16 folder, and the handle records that same file.
        Assert.Equal(Path.Combine(Installation, "PublicAPI", "V16", "Siemens.Engineering.dll"), domain.Load(Engineering));
        Assert.Equal(domain.Load(Engineering), domain.LoadedFile(0));

        domain = NewDomain();
        domain.Initialize(Installation, tiaMajorVersion);
        // Once the only handle is disposed, the request is no longer answered.
        domain.Dispose(0);
        Assert.Null(domain.Load(Engineering));
    }

    [Fact]
    public void SecondInitializeLeavesTheFirstHookInPlace()
    {
        var domain = NewDomain();
        Assert.True(domain.Initialize(Installation));
        // The second Initialize finds the hook already in place and returns a handle without
        // resolver information, and disposing that handle leaves the first hook working.
        Assert.False(domain.Initialize(Installation));
        domain.Dispose(1);
        Assert.NotNull(domain.Load(Engineering));

        domain.Dispose(0);
        // Disposing the first handle removes the hook, so a new Initialize installs it again.
        Assert.True(domain.Initialize(Installation));
    }

    [Theory]
    [InlineData("Siemens.Engineering, Version=15.0.0.0", null, true)]
    [InlineData(Engineering, 15, true)]
    [InlineData(Engineering, null, false)]
    public void RequestIsNotAnsweredWithoutAMatchingAssembly(string assemblyName, int? tiaMajorVersion, bool fromInstallation)
    {
        // Creates an empty PublicAPI/V16 tree in a new temp folder, and the two Parent steps climb
        // back to its root.
        var folderWithoutAssembly = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "PublicAPI", "V16")).Parent!.Parent!.FullName;
        var domain = NewDomain();
        domain.Initialize(fromInstallation ? Installation : folderWithoutAssembly, tiaMajorVersion);
        // Each case misses: a version 15 request, a version 15 limit against a V16 installation,
        // or a folder without the file.
        Assert.Null(domain.Load(assemblyName));
        Assert.Null(Api.Global.Openness().FindSiemensEngineeringAssembly(new Version(18, 0, 0, 0)));
        Directory.Delete(folderWithoutAssembly, true);
    }
}
