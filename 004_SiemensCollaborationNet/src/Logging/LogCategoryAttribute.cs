using Siemens.Collaboration.Net.Logging.Core;
using System;
using System.Drawing;

namespace Siemens.Collaboration.Net.Logging
{
    /// <summary>
    /// LogCategoryAttribute class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Interface)]
    public class LogCategoryAttribute : Attribute
    {
        /// <summary>
        /// Creates a log category with given name the specified message color is used when a log provider uses these categories.
        /// </summary>
        /// <param name="categoryName">The category name.</param>
        /// <param name="red">The red color part of log message text color.</param>
        /// <param name="green">The green color part of log message text color.</param>
        /// <param name="blue">The blue color part of log message text color.</param>
        public LogCategoryAttribute(string categoryName, byte red, byte green, byte blue)
            : this(categoryName, Color.FromArgb(red, green, blue))
        {
        }

        /// <summary>
        /// Creates a log category with given name the specified message color is used when a log provider uses these categories.
        /// </summary>
        /// <param name="categoryName">The category name.</param>
        /// <param name="messageColorName">The predefined color name of log message text color.</param>
        public LogCategoryAttribute(string categoryName, string messageColorName)
            : this(new LoggerSettings(categoryName, Color.FromName(messageColorName)))
        {
        }

        /// <summary>
        /// Private, so the byte-based public constructor can build its Color before delegating.
        /// </summary>
        private LogCategoryAttribute(string categoryName, Color color)
            : this(new LoggerSettings(categoryName, color))
        {
        }

        /// <summary>
        /// Creates a log category with given name.
        /// </summary>
        /// <param name="categoryName">The category name.</param>
        public LogCategoryAttribute(string categoryName)
            : this(new LoggerSettings(categoryName))
        {
        }

        internal LogCategoryAttribute(LoggerSettings settings)
        {
            // All public constructors end here, so every attribute carries a LoggerSettings with
            // Enabled set to true.
            Settings = settings;
        }

        internal LoggerSettings Settings { get; private set; }
    }
}
