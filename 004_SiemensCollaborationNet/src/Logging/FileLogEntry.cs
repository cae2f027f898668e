/*
 * Log entry carrying an attached file's bytes and name. Only the logger's settings are used, and
 * no message arguments are passed to the base entry.
 */
using Siemens.Collaboration.Net.Logging;
using System;

namespace Siemens.Collaboration.Net.Logging
{
    [Serializable]
    public class FileLogEntry : LogEntry
    {
        public byte[] FileData { get; }
        public string FileName { get; }

        public FileLogEntry(ILogger logger, LogType logType, LogPriority logPriority, string message, byte[] fileData, string fileName)
            :
            base(logger.Settings, logType, logPriority, message)
        {
            FileData = fileData;
            FileName = fileName;
        }
    }
}
