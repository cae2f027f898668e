/*
 * Logging hub. Loggers are cached per key. Entries built from a logger's settings go through
 * Log(ILogEntry), which raises LogEvent for subscribed sinks unless the entry is disabled or
 * suppression drops it. LogMethod traces method calls. It caches a format pattern per call site,
 * logs an entry line, and returns a Result whose disposal logs the matching exit line. A
 * per-thread depth counter sets the indentation of both lines. The static Instance is created
 * lazily through the factory.
 */
using Siemens.Collaboration.Net.Factory.Mapping;
using Siemens.Collaboration.Net.Factory.Provider;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Siemens.Collaboration.Net.Logging.Core
{
    internal partial class LogManager : ExtendableObject, ILogManager, IFactoryMapping<LogManager, ILogManager>
    {
        /// <summary>
        /// The suppress filter is only evaluated when <see cref="SuppressLogs(Func{ILogEntry, bool})"/> has been invoked.
        /// </summary>
        public IDisposable SuppressLogs(Func<ILogEntry, bool> filter=null)
        {
            // Suppression is one flag per manager, not nested: disposing any returned handle
            // clears it along with the filter.
            logsSuppressed = true;
            // While suppressed, the filter decides for each entry. True drops the entry and false
            // lets it through. With no filter every entry is dropped, because a null result
            // compared to false is false.
            _filter = filter;

            return new Disposable(() => {
                logsSuppressed = false;
                _filter = null;
                });
        }

        private bool logsSuppressed = false;
        /// <summary>
        /// Every Logger&lt;T&gt; returns this shared manager as its Manager.
        /// </summary>
        static ILogManager instance = null;
        const string defaultExceptionMessagePattern = "An error occured";
        /// <summary>
        /// Depth of nested LogMethod traces, kept separately per thread so concurrent traces indent
        /// independently.
        /// </summary>
        [ThreadStatic]
        static int m_logStackLevel = 0;

        Func<ILogEntry, bool> _filter = null;
        public event Action<ILogEntry> LogEvent;

        public bool HasBindings => LogEvent != null;

        /// <summary>
        /// Loggers by key; the first logger created for a key is kept together with the settings it
        /// was created with.
        /// </summary>
        readonly ConcurrentDictionary<string, ILogger> loggerMap = new ConcurrentDictionary<string, ILogger>();
        public static ILogManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Api.Create.NewLogManager();
                }
                return instance;
            }
        }

        public string MessageFormatPattern { get; set; }
        public int PerformanceLogRegistrationCounter { get; set; }

        public LogManager()
        {
            // The placeholders are filled with time, log type, priority and message, in the order
            // GetFormattedMessage passes them.
            MessageFormatPattern = "[{0}] [{1}] [{2}]: {3}";
        }

        public void Log(ILogger logger, LogType logType, LogPriority logPriority, string message, params object[] arguments)
        {
            var logEntry = new LogEntry(logger.Settings, logType, logPriority, message, arguments);
            Log(logEntry);
        }

        public void Log(ILogger logger, Exception ex)
        {
            // Routes to the exception overload with a fixed default message and no arguments.
            Log(logger, ex, defaultExceptionMessagePattern);
        }

        /// <summary>
        /// Per-call-site data built on the first LogMethod call: the pattern with {i} value
        /// placeholders, the entry type and priority, and the expected argument count.
        /// </summary>
        private class LogMethodData
        {
            public string Pattern { get; set; }

            public LogType LogType { get; set; }

            public LogPriority LogPriority { get; set; }

            public int ParameterCount { get; set; }
        }

        readonly ConcurrentDictionary<(int lineNumber, string memberName, string filePath), LogMethodData> LoggedMethodInfoMap = new ConcurrentDictionary<(int lineNumber, string memberName, string filePath), LogMethodData>();
        public string GetFormattedMessage(ILogEntry logEntry)
        {
            // With the default pattern a warning of high priority reads "[<time>] [Warning]
            // [High]: disk full".
            return string.Format(MessageFormatPattern, logEntry.Time, logEntry.LogType, logEntry.LogPriority, logEntry.Message);
        }

        public ILogger<T> GetLogger<T>(string key = null, LoggerSettings settings=null)
        {
            // Without a key the type's full name is used, so all GetLogger<Foo>() calls share one
            // logger. Settings only matter when that logger is first created, and its source is
            // default(T).
            key = key ?? typeof(T).FullName;
            var logger = loggerMap.GetOrAdd(key, t => new Logger<T>(default(T), settings));
            return (ILogger<T>)logger;
        }

        public ILogger<object> Logger => GetLogger<object>();

        public void Log(ILogEntry logEntry, bool forwarded=false)
        {
            // The entry is raised only when a handler exists, the entry is enabled, and either
            // suppression is off or the filter returns false.
            if(LogEvent != null && logEntry.IsEnabled && (!logsSuppressed || _filter?.Invoke(logEntry)==false))
            {
                // The flag is written on the entry object itself, so sinks see how this particular
                // call delivered it.
                logEntry.IsForwarded = forwarded;
                LogEvent?.Invoke(logEntry);
            }
        }

        public Result<TResult> LogMethod<TResult>(
            ILogger logger,
            string filePath,
            int lineNumber,
            string memberName,
            object callingInstance, 
            Delegate method,
            params object[] parameters)
        {
            // The cache is keyed by call site, so the pattern, including which values are shown,
            // comes from the first call's delegate and arguments; later calls from the same site
            // reuse it.
            var info = LoggedMethodInfoMap.GetOrAdd((lineNumber, memberName, filePath), t =>
            {
                var infoElement = new LogMethodData();

                var methodInfo = method.Method;
                var parameterInfos = methodInfo.GetParameters();
                infoElement.ParameterCount = parameterInfos.Length;

                var methodWideIgnoreAttribute = methodInfo.GetCustomAttributes<LogIgnoreAttribute>().SingleOrDefault();
                LogIgnores methodLogIgnores = methodWideIgnoreAttribute?.Ignore ?? LogIgnores.None;

                string parameterString = string.Join(", ", parameterInfos.Select((pi, i) => FormatParameter(methodLogIgnores, pi, parameters[i], i)));
                // For example, public int Add(int a, int b) gives "Int32 Add (Int32 a = {0}, Int32
                // b = {1})".
                infoElement.Pattern = $"{methodInfo.ReturnType.Name} {methodInfo.Name} ({parameterString})";

                // Public methods log at High, protected-only (IsFamily) methods at Normal, and
                // private, internal or any other access at Low.
                infoElement.LogPriority = methodInfo.IsPublic ? LogPriority.High : (methodInfo.IsFamily ? LogPriority.Normal : LogPriority.Low);
                infoElement.LogType = LogType.Message;
                return infoElement;
            });

            // The check runs against the cached count, so each call from a site must pass exactly
            // one value per delegate parameter.
            if (info.ParameterCount != parameters.Length)
            {
                throw new ArgumentException("The number of parameters does not match to the number of the delegate's method parameters.", nameof(parameters));
            }

            // Depth is raised once the call is accepted and before logging, so a top-level call has depth 1 and no indent.
            m_logStackLevel++;

            // Argument text goes in as it is (string.Format does not read braces in values, and
            // the entry is logged without arguments, so it is not formatted again); null is shown as "<null>".
            object[] prettyParameters = parameters.Select(p => p == null ? "<null>" : p.ToString()).Cast<object>().ToArray();
            // Continuing the example, Add(2, 3) yields "Int32 Add (Int32 a = 2, Int32 b = 3)".
            string methodString = string.Format(info.Pattern, prettyParameters);

            // Captured so the exit callback can restore the depth this call started from.
            int entryLogStackLevel = m_logStackLevel;

            // Three spaces per level below the top: depth 1 gives none, depth 3 gives six.
            string logLevelPrefix = new string(Enumerable.Repeat(' ', (m_logStackLevel - 1) * 3).ToArray());
            Log(logger, info.LogType, info.LogPriority, $"{logLevelPrefix}> ({Thread.CurrentThread.ManagedThreadId}) {methodString}");

            // Runs when the returned Result is disposed, writing the exit line with the same
            // indent and cached text.
            return new Result<TResult>(r => {
                // For a value-type TResult, r is never null, so a value is always shown, and it is
                // 0 for int if Return was never called. After Return(5) the line reads "< (7) 5 =
                // Int32 Add (...)".
                var returnValue = r != null ? r + " = " : null;
                Log(logger, info.LogType, info.LogPriority, $"{logLevelPrefix}< ({Thread.CurrentThread.ManagedThreadId}) {returnValue}{methodString}");
                // Sets the depth to one below this call's level rather than decrementing, so an
                // inner Result that was never disposed does not leave the depth raised.
                m_logStackLevel = entryLogStackLevel - 1;
            });
        }

        private string FormatParameter(LogIgnores methodWideIgnores, System.Reflection.ParameterInfo parameter, object firstCallParameterValue, int index)
        {
            // SingleOrDefault throws if a parameter carries more than one LogIgnoreAttribute.
            var parameterWideIgnoreAttribute = parameter.GetCustomAttributes<LogIgnoreAttribute>().SingleOrDefault();
            // Method-wide and parameter-wide flags are ORed, so either one can hide a part.
            var parameterLogIgnores = methodWideIgnores | (parameterWideIgnoreAttribute?.Ignore ?? LogIgnores.None);

            string parameterType = parameterLogIgnores.HasFlag(LogIgnores.Type) ? string.Empty : (parameter.ParameterType.Name + ' ');
            // A hidden name is shown as "-" so the parameter slot stays visible.
            string parameterName = parameterLogIgnores.HasFlag(LogIgnores.Name) ? "-" : parameter.Name;
            // The escaped braces produce " = {1}" for index 1. The value slot is also dropped when
            // the first call's argument prints as the declared type's full name. That happens, for
            // example, with object.ToString on an instance of exactly that type.
            string parameterValue = parameterLogIgnores.HasFlag(LogIgnores.Value) || (firstCallParameterValue != null && firstCallParameterValue.ToString() == parameter.ParameterType.FullName) ? string.Empty : $" = {{{index}}}";

            return parameterType + parameterName + parameterValue;
        }

        public static string GetMessage(string messagePattern, params object[] arguments)
        {
            // With no arguments the pattern is returned unformatted, so braces in it stay literal.
            if (arguments.Length == 0)
                return messagePattern;

            //preprocessing to deal with object that the 'string.Format' does not accept:
            for (int i = 0; i < arguments.Length; i++)
            {
                // Nulls are replaced inside the caller's array itself; ("{0}-{1}", null, 5) gives
                // "'null'-5".
                if (arguments[i] == null)
                {
                    arguments[i] = "'null'";
                }
            }

            return String.Format(messagePattern, arguments);
        }

    }
}
