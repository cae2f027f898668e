/*
 * Marks entering or leaving a section identified by a Guid. The entry is always of type Message,
 * stores its color as an ARGB integer, and appends the duration to the message once it is set.
 */
using System;
using System.Drawing;

namespace Siemens.Collaboration.Net.Logging
{
    [Serializable]
    public class SectionLogEntry : LogEntry
    {
        public Guid SectionId { get; }
        public bool Enter { get; }
        public TimeSpan? Duration { get; internal set; }
        
        public SectionLogEntry(
            ILogger logger,
            Guid sectionId,
            bool enter,
            LogPriority logPriority,
            Color color,
            string messagePattern,
            params object[] arguments)
            : base(logger.Settings, LogType.Message, logPriority, messagePattern, arguments)
        {
            SectionId = sectionId;
            Enter = enter;
            ColorArgb = color.ToArgb();
        }

        /// <summary>
        /// A null or empty base category gives "Section"; "Db" gives "Db.Section".
        /// </summary>
        public override string Category => 
            string.IsNullOrEmpty(base.Category)
                ? "Section"
                : base.Category + ".Section";

        /// <summary>
        /// A Duration of 1.75 s appends " took '1750ms'"; the int cast drops fractional
        /// milliseconds.
        /// </summary>
        public override string Message => base.Message
                + (Duration.HasValue ? $" took '{(int)Duration.Value.TotalMilliseconds}ms'" : null);
    }
}
