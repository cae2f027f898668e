/*
 * Public logging contracts. They cover a flag enum for hiding parts of traced parameters, priority
 * and type levels, logger interfaces exposing settings, manager and source, and the manager
 * interface that raises, formats, suppresses and traces entries.
 */
using System;
using System.ComponentModel;

namespace Siemens.Collaboration.Net.Logging
{
    /// <summary>
    /// Values combine with |; LogManager ORs method-wide and parameter-wide flags before checking
    /// Type, Name and Value. The lowest bit is not used.
    /// </summary>
    [Flags]
    public enum LogIgnores
    {
        None = 0b_0,
        Type = 0b_0000_0010,
        Name = 0b_0000_0100,
        Value = 0b_0000_1000,
        Complete = 0b_0001_0000
    }

    public enum LogPriority
    {
        /// <summary>
        /// For traced methods, LogManager uses High for public, Normal for protected-only, and Low
        /// for any other access.
        /// </summary>
        Low = 0,
        Normal = 1,
        High = 2
    }

    public enum LogType
    {
        Message = 0,
        Warning = 1,
        Error = 2
    }

    public interface ILogger : IHideObjectMembers
    {
        LoggerSettings Settings { get; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        ILogManager Manager { get; }
        [EditorBrowsable(EditorBrowsableState.Never)]
        object Source { get; }
    }

    /// <summary>
    /// The out variance lets an ILogger&lt;string&gt; be used as an ILogger&lt;object&gt;.
    /// </summary>
    public interface ILogger<out TSource> : ILogger
    {
        /// <summary>
        /// Hides the untyped Source of ILogger with the typed one.
        /// </summary>
        TSource Source { get; }
    }

    public interface ILogManager : ILogProvider, IExtendableObject, IHideObjectMembers
    {
        IDisposable SuppressLogs(Func<ILogEntry, bool> filter = null);

        event Action<ILogEntry> LogEvent;
        bool HasBindings { get; }
        string MessageFormatPattern { get; set; }
        int PerformanceLogRegistrationCounter { get; set; }

        void Log(ILogger logger, LogType logType, LogPriority logPriority, string message, params object[] arguments);
        void Log(ILogger logger, Exception ex);
        void Log(ILogger logger, Exception ex, string message, params object[] arguments);

        string GetFormattedMessage(ILogEntry logEntry);
        void Log(ILogEntry logEntry, bool forwarded = false);

        Result<TResult> LogMethod<TResult>(
            ILogger logger, 
            string filePath, 
            int lineNumber, 
            string memberName, 
            object callingInstance, 
            Delegate method, 
            params object[] parameters);

        ILogger<T> GetLogger<T>(string key = null, LoggerSettings settings=null);
    }
}
