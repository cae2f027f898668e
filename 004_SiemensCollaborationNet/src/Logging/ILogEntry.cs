using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.Logging.Core;
using System;
using System.ComponentModel;
using System.Linq;

namespace Siemens.Collaboration.Net.Logging
{
    /// <summary>
    /// It defines the shape of the data as yet gathered by the logger.<br/>
    /// Everything remains in a not-yet-messaged state. Presentation of the log entry is decorated in consecutive sinks.
    /// </summary>
    public interface ILogEntry
    {
        /// <summary>
        /// Set by the manager on each dispatch to mark entries passed on from another manager.
        /// </summary>
        bool IsForwarded { get; set; }

        LogPriority LogPriority { get; }
        
        string Category { get; }
        
        DateTime Time { get; }
        
        [Obsolete("Use other property of the log entry instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        LoggerSettings Settings { get; }
        
        string Message { get; }
        LogType LogType { get; }
        /// <summary>
        /// The raw parameters are kept apart from the pattern so sinks can format them themselves.
        /// </summary>
        string[] MessageParameters { get; }
        
        string MessagePattern { get; }
        //decouple type from System.Drawing
        int? ColorArgb { get; }

        /// <summary>
        /// Disabled entries are dropped by the manager before any listener sees them.
        /// </summary>
        bool IsEnabled { get; }
    }
}
