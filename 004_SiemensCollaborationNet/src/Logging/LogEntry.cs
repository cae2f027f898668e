using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Siemens.Collaboration.Net.Logging.Core;

// ReSharper disable VirtualMemberCallInConstructor

// ReSharper disable once CheckNamespace
namespace Siemens.Collaboration.Net.Logging
{
    ///<summary>
    /// Holds the result of a log.
    ///</summary>
    [Serializable]
    public class LogEntry : ExtendableObject, ILogEntry
    {
        /// <summary>
        /// Creates a log entry.
        /// </summary>
        /// <remarks>
        /// This constructor should not be used explicitly.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("This constructor is for serialization purposes only.", true)]
        public LogEntry()
        {
        }

        /// <summary>
        /// Creates a log entry.
        /// </summary>
        /// <param name="settings">the settings of the log provider</param>
        /// <param name="logType">the type of the log entry: Message, Warning, Error</param>
        /// <param name="logPriority">the priority of the log entry. Filter on it when registering the logger at the log manager.</param>
        /// <param name="messagePattern">the pattern of the log entry message</param>
        /// <param name="arguments">the arguments used with the given message pattern</param>
        protected internal LogEntry(LoggerSettings settings, LogType logType, LogPriority logPriority,
            string messagePattern, params object[] arguments)
        {
            LogType = logType;
            LogPriority = logPriority;
            Settings = settings;
            // Local time is taken when the entry is created, not when it is written. Console
            // output later converts it to UTC.
            Time = DateTime.Now;
            MessagePattern = messagePattern;
            // Arguments are turned into strings at creation, so later changes to the argument
            // objects do not affect the message.
            MessageParameters = arguments.ToStringArray();
        }

        /// <summary>
        /// The message color of message text represented as argb integer.
        /// </summary>
        public int? ColorArgb { get; set; }

        /// <summary>
        /// returns true is the log entry is enabled, false otherwise.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                var logSettings = Settings;

                // The entry passes only when settings are enabled and both its type and its
                // priority are at or above the configured minimums, according to the enum order.
                return logSettings.Enabled &&
                       logSettings.EnabledLogTypeLevel <= LogType &&
                       logSettings.EnabledPriorityLevel <= LogPriority;
            }
        }

        /// <summary>
        /// Internal property used by ILogManager to forwarded events endlessly between log manager instances and not to forward events twice.
        /// </summary>
        public bool IsForwarded { get; set; }

        ///<summary>
        ///Gets the priority.
        ///</summary>
        public LogPriority LogPriority { get; private set; }

        ///<summary>
        ///Gets the time.
        ///</summary>
        public DateTime Time { get; private set; }

        ///<summary>
        ///Gets the message.
        ///</summary>
        public virtual string Message
        {
            get
            {
                try
                {
                    // With no parameters the pattern is returned unformatted, so literal braces do
                    // not throw.
                    if (MessageParameters.Length == 0)
                    {
                        return MessagePattern;
                    }

                    // A FormatException is rethrown with the pattern and parameters included, so a
                    // malformed call site can be identified.
                    return string.Format(MessagePattern, MessageParameters.OfType<object>().ToArray());
                }
                catch (FormatException ex)
                {
                    throw new ApplicationException(
                        "The log message with the pattern '" + MessagePattern + "' and the parameters " +
                        string.Join(",", MessageParameters) + " is malformed", ex);
                }
            }
        }

        /// <summary>
        /// Gets the category of this log entry.
        /// </summary>
        public virtual string Category => Settings.Category;

        /// <summary>
        /// Gets the settings bound to the source of the log entry. This is what is used for bindings e.g. in ILogManager.
        /// </summary>
        public LoggerSettings Settings { get; private set; }

        /// <summary>
        /// Gets the type of this log entry mostly Message, Warning or Error.
        /// </summary>
        public LogType LogType { get; private set; }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString()
        {
            return LogManager.Instance.GetFormattedMessage(this);
        }

        /// <summary>
        /// Gets the message parameters.
        /// </summary>
        public string[] MessageParameters { get; private set; }

        /// <summary>
        /// Gets the message pattern.
        /// </summary>
        public string MessagePattern { get; private set; }
    }
}
