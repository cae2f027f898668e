using System.Drawing;

namespace Siemens.Collaboration.Net.Logging
{
    /// <summary>
    /// Provides settings applied when creating an <see cref="ILogger"/>
    /// </summary>
    [System.Serializable]
    public class LoggerSettings
    {
        /// <summary>
        /// the category representing the logger
        /// </summary>
        public string Category { get; }

        /// <summary>
        /// Gets or sets the enabled log priority level for all loggers used.
        /// </summary>
        public LogPriority EnabledPriorityLevel { get; set; }

        /// <summary>
        /// Gets or sets the enabled log type level for all loggers used.
        /// </summary>
        public LogType EnabledLogTypeLevel { get; set; }

        /// <summary>
        /// Read-write property to enable or disable the logging.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets the message color of log messages of this logger. If null take color of related LogType.
        /// </summary>
        public Color? MessageColor { get; private set; }

        /// <summary>
        /// Empty category, no color, lowest thresholds, and logging enabled.
        /// </summary>
        internal LoggerSettings() : this(string.Empty, null, LogPriority.Low, LogType.Message)
        {
        }

        /// <summary>
        /// Creates logger settings object with given values.
        /// </summary>
        /// <param name="category">The category for all log messages done via registered loggers (or null to remove!).</param>
        /// <param name="messageColor">The message color for all log messages done via registered loggers (or null to use LogType color).</param>
        /// <param name="enabledPriorityLevel">the log priority uses</param>
        /// <param name="enabledLogTypeLevel">The log type which should be used</param>
        public LoggerSettings(string category, Color? messageColor = null, LogPriority enabledPriorityLevel = LogPriority.Low, LogType enabledLogTypeLevel = LogType.Message)
        {
            Category = category;
            MessageColor = messageColor;
            EnabledPriorityLevel = enabledPriorityLevel;
            EnabledLogTypeLevel = enabledLogTypeLevel;
            // New settings always start enabled, whatever the other arguments are.
            Enabled = true;
        }
    }
}
