/*
 * Extension methods on the system marker answer questions about the host: network addresses and
 * free loopback ports; home, user and program directories; the running operating system; and
 * environment variables. Several results are produced through system.Get, and
 * OperatingSystemIsWindows reads the platform through the global marker rather than the one passed
 * in. GetEnvironmentVariable searches several variable scopes and can fall back to handlers bound
 * through a private static event that all callers share. Processes run through an
 * IProcessExecutor, and TryResolveHostEntry resolves names in-process only for the local executor.
 */
using System; 
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Siemens.Collaboration.Net.Extensions;
using Siemens.Collaboration.Net.Extensions.ExplicitExtensions;
using Process = System.Diagnostics.Process;

namespace Siemens.Collaboration.Net.CoreExtensions.Extensions;
 
public static partial class SystemExtensions
{
    [Obsolete("Find another way to solve that. Internally that leads to a static state.")]
    [System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static IDisposable BindToEnvironmentVariableRequested(this ISystemMarker system, Func<string, string> handler)
    {
        // The handler is added to a static event, so it answers lookups from every caller in the
        // process until the returned disposable removes it.
        EnvironmentVariableRequested += handler;
        return Api.Create.Disposable(() => EnvironmentVariableRequested -= handler);
    }

    public static IEnumerable<IPAddress> HostIpAddresses(this ISystemMarker system,AddressFamily addressFamily = AddressFamily.InterNetwork)
    {
        var hostName = Dns.GetHostName();
        // By default only IPv4 addresses are kept; pass InterNetworkV6 to get IPv6 addresses
        // instead.
        return Dns.GetHostAddresses(hostName).Where(x => x.AddressFamily == addressFamily);
    }

    public static int FindFreeTcpPort(this ISystemMarker system)
    {
        IPEndPoint ipEndPoint = system.FindFreeTcpIpEndPoint();
        return ipEndPoint.Port;
    }

    /// <summary>
    /// Finds an unblocked web port (http://127.0.0.1:port). Retries until attempt count reached.
    /// </summary>
    public static int FindFreeWebTcpPort(this ISystemMarker system,int? attempts = null,Action<string>? log = null)
    {
        // With no count given, 10 attempts are made; a count of zero or less skips the loop and
        // throws at once.
        attempts ??= 10;
        for (int i = 1; i <= attempts; i++)
        {
            var ipEndPoint = system.FindFreeTcpIpEndPoint();
            var port = ipEndPoint.Port;
            if(!ipEndPoint.IsPortBlocked())
            {
                log?.Invoke($"Attempt {i}: Port {port} is available");
                return port;
            }
            log?.Invoke($"Attempt {i}: Port {port} is blocked");
        }
        throw Api.Create.Exception($"No free port could be found in {attempts} attempts.");
    }

    public static IPEndPoint FindFreeTcpIpEndPoint(this ISystemMarker system)
    {
        // Binding to port 0 makes the operating system pick an unused loopback port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        try
        {
            return (IPEndPoint)listener.LocalEndpoint;
        }
        finally
        {
            // The listener is stopped before the endpoint is returned, so the port is free again
            // and nothing reserves it for the caller.
            listener.Stop();
        }
    }

    public static string HomePathEnvironmentVariableName(this ISystemMarker system)
    {
        // Unix and MacOSX read HOME; every other platform reads USERPROFILE.
        return Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX
            ? "HOME"
            : "USERPROFILE";
    }

    public static DirectoryInfo HomeDirectory(this ISystemMarker system)
    {
        return system.Get(() =>
        {
            // With the defaults, a missing or empty variable throws unless a bound handler
            // supplies a value.
            var homePath = system.GetEnvironmentVariable(system.HomePathEnvironmentVariableName());
            return new DirectoryInfo(homePath);
        });
    }

    public static bool OperatingSystemIsWindows(this ISystemMarker system)
    {
        return Api.Global.System().OperatingSystem() == OSPlatform.Windows;
    }

    public static OSPlatform OperatingSystem(this ISystemMarker system)
    {
        return system.Get(() =>
        {
            // Platforms are checked in the order Windows, Linux, OSX, and anything else throws.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return OSPlatform.Windows;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux)) return OSPlatform.Linux;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return OSPlatform.OSX;
            throw Api.Create.Exception("Invalid OS platform detected.");
        });
    }

    public static DirectoryInfo UserDirectory(this ISystemMarker system)
    {
        return system.Get(() =>
        {
            return Environment.SpecialFolder.ApplicationData.Directory();
        });
    }

    public static DirectoryInfo LocalUserApplicationData(this ISystemMarker system)
    {
        return system.Get(() =>
        {
            return Environment.SpecialFolder.LocalApplicationData.Directory();
        });
    }

    public static DirectoryInfo GetProgramFilesX86Directory(this ISystemMarker system)
    {
        return Environment.SpecialFolder.ProgramFilesX86.Directory();
    }

    public static bool Is64BitMachine(this ISystemMarker system)
    {
        return Environment.Is64BitOperatingSystem;
    }

    public static DirectoryInfo GetProgramFilesDirectory(this ISystemMarker system)
    {
        return system.Get(() =>
        {
            // On a 64-bit OS, ProgramW6432 names the native Program Files folder even when the
            // process itself runs as 32-bit.
            var path = system.Is64BitMachine() ? Environment.GetEnvironmentVariable("ProgramW6432").NotNull() : Environment.SpecialFolder.ProgramFiles.FullPath();
            return new DirectoryInfo(path);
        });
    }

    public static ProcessOutput Execute(this ProcessRunInfo runInfo, IProcessExecutor? remoteExecution = null)
    {
        // Without an executor, a new local executor runs the process on this machine.
        var executor = remoteExecution ?? new LocalProcessExecutor();
        return executor.Execute(runInfo);
    }

    public static IProcessExecutor Local(this ISystemMarker system)
    {
        return system.Get(() => new LocalProcessExecutor());
    }

    private class LocalProcessExecutor : IProcessExecutor
    {
        public ProcessOutput Execute(ProcessRunInfo runInfo)
        {
            using Process process = runInfo.Start();
            
            // When ThrowException is unset, it counts as true.
            var exitCode = process.WaitForExit(runInfo.State.Timeout, allowThrowException: runInfo.State.ThrowException ?? true, allowedErrorCodes:runInfo.State.AllowedErrorCodes);
            var output = runInfo.State.Output;
            // The exit code is written into the run's own output object, and that same object is
            // returned.
            output.ExitCode = exitCode;
            
            return output;
        }
    }

    /// <summary>
    /// Takes a hostname or an IP address and checks if it can be resolved via the DNS Servers.
    /// </summary>
    /// <exception cref="ProcessExecutionException"></exception>
    public static bool TryResolveHostEntry(this IProcessExecutor remoteExecutor, string target, bool throwException = true)
    {
        // Only the very instance returned by Local() takes the in-process DNS path; any other
        // executor runs nslookup, and the result is read from its exit code.
        if (ReferenceEquals(remoteExecutor, Api.Global.System().Local()))
        {
            try
            {
                // See: https://stackoverflow.com/questions/21527320/how-do-i-perform-an-nslookup-command-in-c-sharp
                Dns.GetHostEntry(target).NotNull();
                return true;
            }
            catch (SocketException)
            {
                // Catching a socket exception here is intended in case of fail
                if (throwException) throw;
                return false;
            }
        }
      
        var result = remoteExecutor.Execute("nslookup".ToProcessStartInfo(target).WithThrowException(throwException));
        return result.ExitCode == 0;
    }

    /// <summary>
    /// Get Environment variables stored in Process, User and Machine.
    /// </summary>
    /// <param name="targets">The environment variable sources to seach for. Default is Process, User and Machine</param>
    public static string GetEnvironmentVariable(this ISystemMarker system,
        string variableName,
        bool throwException = true,
        bool requestIfNotDefined = true,
        params EnvironmentVariableTarget[] targets)
    {
        // Without explicit targets, the list is built from the EnvironmentVariableTarget values
        // through EnumExtensions.GetValues.
        targets = targets.Length == 0 ? EnumExtensions.GetValues<EnvironmentVariableTarget>(EnvironmentVariableTarget.Process).ToArray() : targets;

        // The first target that returns non-null wins, so an empty value stops the search, yet
        // later checks still treat it as missing.
        var result = targets.Select(t => Environment.GetEnvironmentVariable(variableName, t)).FirstOrDefault(v => v != null);
        if (EnvironmentVariableRequested != null && requestIfNotDefined && result.IsNullOrEmpty())
        {
            // With several handlers bound, invoking the multicast delegate yields the last
            // handler's result.
            result = EnvironmentVariableRequested(variableName);
        }

        if (throwException && result.IsNullOrEmpty())
        {
            throw Api.Create.Exception("The environment variable '" + variableName + "' is not set.");
        }

        // When throwException is false, this can be null or empty.
        return result;
    }

    /// <summary>
    /// Static, so bindings are shared across the whole process.
    /// </summary>
    private static event Func<string, string>? EnvironmentVariableRequested;

    public static ISystemMarker System(this IGlobal @global)
    {
        return @global.Get(() => new Siemens.Collaboration.Net.Extensions.Core.SystemMarker());
    }
}
