using System;
using Siemens.Collaboration.Net;
using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.Logging;

namespace Siemens.Collaboration.Net.CoreExtensions
{
    internal class ScreenshotWrapper : ICaptureScreenshot
    {
        public ScreenshotWrapper(Func<byte[]> takeScreenshot, ScreenshotFormat format)
        {
            TakeScreenshot = takeScreenshot;
            Format = format;
        }

        public Func<byte[]> TakeScreenshot { get; }
        public ScreenshotFormat Format { get; }

        public (ScreenshotFormat format, byte[] imageData)? TryCapture(int? offsetX = 0, int? offsetY = 0,
            int? width = null, int? height = null,
            ScreenshotFormat? preferredFormat = null)
        {
            // Offsets, size and the preferred format are ignored; the wrapped delegate always
            // decides the bytes, in its fixed format.
            return (Format, TakeScreenshot()); // never offers more than one format
        }
    }
}

// ReSharper disable once CheckNamespace
namespace Siemens.Collaboration.Net.Logging
{
    /// <summary>
    /// Contains a file and the information as codestack etc.
    /// </summary>
    [Serializable]
    public class LinkLogEntry : LogEntry
    {
        /// <summary>
        /// The path to the file to be logged.
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// Creates a log entry contains the file path to be logged.
        /// </summary>
        /// <param name="logger">The logger to operate.</param>
        /// <param name="filePath">The path to the logged file.</param>
        /// <param name="logType">the type of the log entry: Message, Warning, Error</param>
        /// <param name="logPriority">the priority of the log entry. Filter on it when registering the logger at the log manager.</param>
        /// <param name="messagePattern">the pattern of the log entry message</param>
        /// <param name="arguments">the arguments used with the given message pattern</param>
        public LinkLogEntry(ILogger logger, string filePath, LogType logType, LogPriority logPriority,
            string messagePattern, params object[] arguments)
            : this(logger.Settings, filePath, logType, logPriority, messagePattern, arguments)
        {
        }

        /// <summary>
        /// Creates a log entry contains the file path to be logged.
        /// </summary>
        /// <param name="settings">the settings of the log provider</param>
        /// <param name="filePath">The path to the logged file.</param>
        /// <param name="logType">the type of the log entry: Message, Warning, Error</param>
        /// <param name="logPriority">the priority of the log entry. Filter on it when registering the logger at the log manager.</param>
        /// <param name="messagePattern">the pattern of the log entry message</param>
        /// <param name="arguments">the arguments used with the given message pattern</param>
        protected LinkLogEntry(LoggerSettings settings, string filePath, LogType logType, LogPriority logPriority,
            string messagePattern, params object[] arguments)
            : base(settings, logType, logPriority, messagePattern, arguments)
        {
            // The path is stored as given, with no check that the file exists.
            FilePath = filePath;
        }
    }
}
