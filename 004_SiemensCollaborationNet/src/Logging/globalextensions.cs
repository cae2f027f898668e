using System.Collections.Concurrent;
using Siemens.Collaboration.Net;
using Siemens.Collaboration.Net.Factory;
using Siemens.Collaboration.Net.Logging.Core;
using Siemens.Collaboration.Net.Logging.LogEntries;

namespace Siemens.Collaboration.Net.Logging;

/// <summary>
/// Global extension methods for logging.
/// </summary>
public static class GlobalExtensions
{
    /// <summary>
    /// Gets the log.
    /// </summary>
    /// <param name="global">The global.</param>
    /// <returns>The logger instance.</returns>
    public static ILogger<object> Log(this IGlobal global) => LogProviderExtensions.Log(LogManager(global));

    /// <summary>
    /// Gets the log manager.
    /// </summary>
    /// <param name="factory">The factory.</param>
    /// <returns>The log manager instance.</returns>
    public static ILogManager LogManager(this IGlobal factory)
    {
        // Every call returns the same process-wide instance; the argument is never used, so a null
        // receiver still gets a manager.
        return Core.LogManager.Instance;
    }

    /// <summary>
    /// Builds a fresh manager through the factory instead of the shared Instance, so entries logged
    /// there do not reach the shared manager.
    /// </summary>
    internal static ILogManager NewLogManager(this IFactory factory) => factory.DefaultOf<Core.LogManager>().Create<Core.LogManager, ILogManager>();
}
