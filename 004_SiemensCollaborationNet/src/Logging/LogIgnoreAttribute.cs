using System;

namespace Siemens.Collaboration.Net.Logging
{
    /// <summary>
    /// Attribute to exclude a part of a log message (parameter or full) from logging.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public class LogIgnoreAttribute : Attribute
    {
        /// <summary>
        /// Gets the log ignore attributes.
        /// </summary>
        public LogIgnores Ignore { get; private set; }

        /// <summary>
        /// If *not* -1, then it contains the max length of the value being printed (not the name!).<br />
        /// Useful for e.g. binaries where the beginning of the data contains meaningful information such as the start tag in MIME-Multipart.<br />
        /// Can be used when setting the Ignore attribute to AttributesOnly to allow e.g. for printing the limited value of parameters
        /// </summary>
        public int MaxValueLength { get; private set; }

        /// <summary>
        /// Creates a log ignore attribute with the given flag.
        /// </summary>
        /// <param name="logIgnore">the log ignore attributes which should take place</param>
        /// <param name="maxValueLength">limits the length of the value being logged (&lt; 0 =&gt; no limit) </param>
        public LogIgnoreAttribute(LogIgnores logIgnore = LogIgnores.Complete, int maxValueLength = -1)
        {
            Ignore = logIgnore;
            // Any negative value means no limit, not only -1.
            MaxValueLength = maxValueLength;
        }
    }
}
