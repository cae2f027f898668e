using System;

namespace Siemens.Collaboration.Net.Logging.Core
{
    internal partial class LogManager
    {
        /// <summary>
        /// Logs an error entry: the message, then the exception's text on a new line. The text is
        /// escaped only when there are arguments, since a pattern without them is printed as is.
        /// </summary>
        public void Log(ILogger logger, Exception ex, string message, params object[] arguments)
        {
            var exceptionText = ex.ToString();
            Log(logger, LogType.Error, LogPriority.High, message + Environment.NewLine + (arguments.Length == 0 ? exceptionText : exceptionText.EscapeForFormat()), arguments);
        }
    }
}
