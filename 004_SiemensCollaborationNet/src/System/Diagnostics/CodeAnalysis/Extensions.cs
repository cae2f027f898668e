using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Siemens.Collaboration.Net;
using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.Logging;

/// <summary>
/// Extensions for adding console bindings
/// </summary>
public static class LogProviderExtensions
{
    /// <summary>
    /// Counts how deeply BindTo callbacks are nested on the current thread. Being thread-static,
    /// each thread starts at zero and recursion on one thread never blocks logging on another.
    /// </summary>
    [ThreadStatic]
    private static int NestedLogCounter;

    /// <summary>
    /// Picks the console color and the target writer for an entry. Only errors go to the error
    /// writer; warnings share the message writer and differ only by color.
    /// </summary>
    private static (ConsoleColor color, TextWriter writer) GetOutputInfo(this ILogEntry logEntry,
        TextWriter messageWriter, TextWriter errorWriter)
    {
        switch (logEntry.LogType)
        {
            case LogType.Warning:
                return (ConsoleColor.Yellow, messageWriter);
            case LogType.Error:
                return (ConsoleColor.Red, errorWriter);
            default:
                // Entries without a color of their own fall back to white. A stored ARGB value
                // goes through the same nearest-console-color mapping as any other color.
                var color = logEntry.ColorArgb?.ToColor().ToConsoleColor() ?? ConsoleColor.White;
                return (color, messageWriter);
        }
    }

    /// <summary>
    ///     Binds all log entries to the console.
    ///     Log entries of type <see cref="LogType.Error" /> are written to <see cref="Console.Error" />, all other
    ///     entries are written to <see cref="Console.Out" />.
    /// </summary>
    /// <param name="logManager">the log manager</param>
    /// <param name="getMessage">provides the message to write to console</param>
    /// <param name="bindOnlyIfNoLoggerAttached">
    ///     if true, will not be bound to the console if at least one logger is already
    ///     attached!
    /// </param>
    /// <returns>an IDisposable releasing the binding</returns>
    [Obsolete("Use overload with logEntryFilter instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static IDisposable BindToConsole(this ILogManager logManager,
        Func<ILogEntry, string> getMessage, bool bindOnlyIfNoLoggerAttached = false)
    {
        // Forwards with no filter and no length limit, so every entry is written in full.
        return BindToConsole(logManager, null, getMessage, null, bindOnlyIfNoLoggerAttached);
    }

    /// <summary>
    ///     Binds all log entries to the console with the given filter and messageFormatter
    /// </summary>
    /// <param name="logManager">the log manager</param>
    /// <param name="logEntryFilter">used to filter the log entries</param>
    /// <param name="getMessage">gets a message respecting the formatting flags handed over</param>
    /// <param name="maxMessageLength">all message longer log then this will be cut with a text in the middle.</param>
    /// <param name="writers">optional writers for messages (messageWriter) and errors (errorWriter)</param>
    /// <param name="bindOnlyIfNoLoggerAttached">
    ///     if true, will not be bound to the console if at least one logger is already
    ///     attached!
    /// </param>
    /// <returns>an IDisposable releasing the binding</returns>
    public static IDisposable BindToConsole(this ILogManager logManager,
        Func<ILogEntry, bool> logEntryFilter = null, Func<ILogEntry, string> getMessage = null,
        int? maxMessageLength = null, bool bindOnlyIfNoLoggerAttached = false,
        (TextWriter messageWriter, TextWriter errorWriter)? writers = null)
    {
        // Returning an empty disposable lets callers dispose the result the same way whether or
        // not a binding was made.
        if (bindOnlyIfNoLoggerAttached && logManager.HasBindings)
            return new Disposable(() =>
            {
            });

        // The default message carries both the time stamp and the category prefix.
        getMessage ??= le => le.GetConsoleMessage(true, true);

        // No re-entrance limit is passed, so nested logging from inside the binding is never cut
        // off.
        return logManager.BindTo(BindingToConsole, null);

        void BindingToConsole(ILogEntry le)
        {
            // A null filter lets every entry through. Null writers fall back to Console.Out and
            // Console.Error inside WriteToConsole.
            if (logEntryFilter == null || logEntryFilter(le))
                le.WriteToConsole(getMessage, maxMessageLength, writers?.messageWriter, writers?.errorWriter);
        }
    }

    /// <summary>
    ///     creates the console output for the logEntry message
    ///     example output: '[08:05:41.12] &lt;H&gt;(Global) bla bla bla'
    /// </summary>
    /// <param name="logEntry">the log entry to create the message for</param>
    /// <param name="addTime">adds in front of the message time information 24h format</param>
    /// <param name="addCategory">adds the category to the message</param>
    /// <returns>the formatted message for console output</returns>
    public static string GetConsoleMessage(this ILogEntry logEntry, bool addTime, bool addCategory)
    {
        var buf = logEntry.Message;

        if (addCategory)
        {
            // An entry with no category shows its log type in place of the category, for example
            // "(Warning)".
            var category = string.IsNullOrEmpty(logEntry.Category) ? logEntry.LogType.ToString() : logEntry.Category;
            // Only the first letter of the priority name is kept, for example "High" gives "<H>".
            buf = $"<{logEntry.LogPriority.ToString().First()}>({category}) {buf}";
        }

        if (addTime)
        {
            // The time is converted to UTC before formatting, so the printed hour can differ from
            // local wall-clock time.
            buf = $"[{logEntry.Time.ToUniversalTime():HH:mm:ss.ff}] {buf}";
        }

        return buf;
    }

    /// <summary>
    ///     Gets the logger for the given source.
    /// </summary>
    /// <param name="source">the source to get the logger for</param>
    /// <returns>the logger of the source</returns>
    public static ILogger<object> Log<TSource>(this TSource source) where TSource : class, ILogProvider
    {
        return Api.Global.LogManager().GetLogger<TSource>(null, null);
    }

    #region console output

    /// <summary>
    /// Inserted between the kept head and tail of a shortened message, so the cut shows up as a
    /// separate "..." line.
    /// </summary>
    private static readonly string trimBetweenDefaultSplitter = Environment.NewLine + "..." + Environment.NewLine;

    private static string TrimBetween(this string value, int lengthAtBeginning, int? lengthAtEnd = null,
        string separator = null)
    {
        // When no tail length is given, the tail is as long as the head.
        var endLength = lengthAtEnd ?? lengthAtBeginning;
        var lengthOverall = lengthAtBeginning + endLength;
        separator ??= trimBetweenDefaultSplitter;
        // Only strings longer than head plus tail are cut. For example, 10 and 10 on a 25-char
        // string keep chars 0-9, then the separator, then the last 10; a 20-char string comes back
        // unchanged.
        return value.Length > lengthOverall
            ? value.Substring(0, lengthAtBeginning) + separator + value.Substring(value.Length - endLength, endLength)
            : value;
    }

    /// <summary>
    /// Writes the log entry to the console
    /// </summary>
    /// <param name="logEntry">the log entry to be written to the console</param>
    /// <param name="getMessage">gets a message str of the log entry respecting the formatting flags handed over</param>
    /// <param name="maxMessageLength">all message longer log then this will be cut with a text in the middle.</param>
    /// <param name="messageWriter">writer for message and warning log entries. If null: Console.Out is used.</param>
    /// <param name="errorWriter">writer for log entries of type error. If null: Console.Error is used.</param>
    public static void WriteToConsole(this ILogEntry logEntry, Func<ILogEntry, string> getMessage,
        int? maxMessageLength = null, TextWriter messageWriter = null, TextWriter errorWriter = null)
    {
        // Writer fallbacks are applied here, so every caller that passes null ends up on the
        // standard console streams.
        if (getMessage == null) throw new ArgumentNullException(nameof(getMessage));
        if (messageWriter == null) messageWriter = Console.Out;
        if (errorWriter == null) errorWriter = Console.Error;

        var message = getMessage(logEntry);
        // A null message from getMessage suppresses output entirely instead of printing an empty
        // line.
        if (message != null)
        {
            // Only plain messages are shortened; warnings and errors are always printed in full.
            if (maxMessageLength.HasValue && logEntry.LogType == LogType.Message)
            {
                // Integer halving drops an odd remainder. For example, 101 keeps 50 chars at each
                // end, and the separator is added on top, so the output is longer than the limit.
                var halfLength = maxMessageLength.Value / 2;
                message = message.TrimBetween(halfLength, halfLength);
            }

            var outputInfo = logEntry.GetOutputInfo(messageWriter, errorWriter);
            WriteMessageColoredToConsole(message, outputInfo.color, outputInfo.writer);
        }
    }

    /// <summary>
    /// Console.ForegroundColor is process-wide, so it is set just for the write and restored in
    /// finally even if the write throws.
    /// </summary>
    private static void WriteMessageColoredToConsole(string message, ConsoleColor color, TextWriter writer)
    {
        var oldTextColor = Console.ForegroundColor;
        try
        {
            Console.ForegroundColor = color;
            writer.WriteLine(message);
        }
        finally
        {
            Console.ForegroundColor = oldTextColor;
        }
    }

    private static Color ToColor(this int argb)
    {
        return Color.FromArgb(argb);
    }
    private static ConsoleColor ToConsoleColor(this Color c)
    {
        // Builds a 4-bit ConsoleColor index: bit 3 means bright, set when any channel is above
        // 128; bits 2, 1 and 0 mean red, green and blue above 64. For example, LimeGreen
        // (50,205,50) gives 8|2 = 10, which is Green.
        int index = (c.R > 128 | c.G > 128 | c.B > 128) ? 8 : 0;
        index |= (c.R > 64) ? 4 : 0;
        index |= (c.G > 64) ? 2 : 0;
        index |= (c.B > 64) ? 1 : 0;
        return (ConsoleColor) index;
    }


    #endregion

    /// <summary>
    /// Binds an action to an <see cref="ILogManager"/>.
    /// </summary>
    /// <param name="logManager">the log manager to be bound.</param>
    /// <param name="binding">the action to be executed for each incoming log entry</param>
    /// <param name="maxReEntranceCount">
    /// max number of allowed nested calls to the bound <paramref name="binding"/> action. This is used to prevent recursion loops.
    /// If set to null there is no limit. Note that this is handled thread specific.
    /// </param>
    /// <returns><see cref="ICoreBinding"/> to be used to unregister the binding.</returns>
    public static ICoreBinding BindTo(this ILogManager logManager, Action<ILogEntry> binding, int? maxReEntranceCount = null)
    {
        // The event handler is attached when the binding starts and detached when it ends. The
        // same local OnLog delegate is used for both, so removal matches the subscription.
        return new CoreBinding(() =>
            {
                logManager.LogEvent += OnLog;
            }, () =>
            {
                logManager.LogEvent -= OnLog;
            }, true);

        void OnLog(ILogEntry e)
        {
            if (!maxReEntranceCount.HasValue)
            {
                binding(e);
            }
            else if (NestedLogCounter <= maxReEntranceCount.Value) // prevent nested log entry recursion
            {
                try
                {
                    // Interlocked is used even though the field is per-thread; the counter itself
                    // is only ever seen by its own thread.
                    Interlocked.Increment(ref NestedLogCounter);
                    binding(e);
                }
                finally
                {
                    Interlocked.Decrement(ref NestedLogCounter);
                }
            }
        }
    }
}

/// <summary>
/// Extension for general logging.
/// </summary>
public static class LoggingExtensions
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use BindToPerformanceLogs instead")]
    public static IDisposable RegisterPerformanceLog(this ILogManager logManager,
        Action<SectionLogEntry> onPerformanceLog)
    {
        return logManager.BindToPerformanceLogs(onPerformanceLog);
    }

    /// <summary>
    ///     Binds to the performance log.
    ///     Performance logs are all logs created via <see cref="Section" />
    /// </summary>
    /// <param name="logManager">the source of the log entries</param>
    /// <param name="onPerformanceLog">the callback</param>
    /// <returns>a disposable which will release the binding on Dispose</returns>
    public static IDisposable BindToPerformanceLogs(this ILogManager logManager, Action<SectionLogEntry> onPerformanceLog)
    {
        // Section reads this counter to decide whether to start a stopwatch, so it must rise
        // before entries can arrive and fall on release.
        logManager.PerformanceLogRegistrationCounter++;
        
        var release = logManager.BindTo(OnLog);

        return new Disposable(() =>
        {
            logManager.PerformanceLogRegistrationCounter--;
            release.Dispose();
        });

        void OnLog(ILogEntry logEntry)
        {
            // Only section-end entries carry a Duration, and only when timing was on. Start
            // entries and untimed sections never reach the callback.
            if (logEntry is SectionLogEntry sectionEntry && sectionEntry.Duration.HasValue)
            {
                onPerformanceLog(sectionEntry);
            }
        }
    }

    /// <summary>
    ///     Log a section from here on which ends when returned IDisposable is disposed.
    /// </summary>
    /// <param name="logger">the logger to be used.</param>
    /// <param name="message"></param>
    /// <param name="measureTime">
    ///     if true, then it measures time. If no value is provided it will only measure time if <see cref="BindToPerformanceLogs" /> has been called!
    /// </param>
    /// <param name="priority">priority of log entries</param>
    /// <param name="color">color of log entries</param>
    /// <param name="extraEmphasizeLine">
    ///     if true, the section is not only described with the enclosing section id as is but also with additional
    ///     decorations to make it more obvious
    /// </param>
    /// <param name="enterPrefix">optional prefix for entering the section</param>
    /// <param name="exitPrefix">optional prefix for leaving the section</param>
    /// <returns>an IDisposable releasing the section when disposed</returns>
    public static IDisposable Section(this ILogger logger, LogMessage message, bool? measureTime = null,
        LogPriority priority = LogPriority.High,
        Color? color = null, bool extraEmphasizeLine = false,
        string enterPrefix = "Enter: ", string exitPrefix = "Exit: ")
    {
        // A fresh id pairs this section's start and end entries, including the extra emphasis
        // lines.
        var sectionId = Guid.NewGuid();
        var colorValue = color ?? Color.LimeGreen;
        if (extraEmphasizeLine)
        {
            // The emphasis line uses a null pattern and null prefix, so the entry carries only the
            // section markers and no text.
            logger.StartSection((LogMessage) (string) null, null, sectionId, priority, colorValue);
        }

        logger.StartSection(message, enterPrefix, sectionId, priority, colorValue);

        // Without an explicit choice, timing is on only while at least one BindToPerformanceLogs
        // registration is active on the logger's manager.
        var measuring = measureTime ?? logger.Manager.PerformanceLogRegistrationCounter > 0;
        var stopwatch = measuring ? new Stopwatch() : null;
        stopwatch?.Start();
        return new Disposable(() =>
        {
            // The stopwatch stops before the end entry is built, so the logging cost of the end
            // entry is not counted in Duration.
            stopwatch?.Stop();
            logger.EndSection(message, exitPrefix, sectionId, priority, colorValue, stopwatch?.Elapsed);
            if (extraEmphasizeLine)
            {
                // Closed after the main end entry, so the emphasis lines wrap the section
                // symmetrically.
                logger.EndSection((LogMessage) (string) null, null, sectionId, priority, colorValue, null);
            }
        });
    }

    /// <summary>
    ///     Log all environment variables
    /// </summary>
    /// <param name="logger">the logger to use</param>
    /// <param name="nameFilter">used to remove unwanted entries</param>
    /// <param name="valueConverter">applied to all values. Used for e.g. ui masking.</param>
    /// <example>
    ///     environmentVariableIgnoreList.Any(
    ///     e => x.Key.ToString().Contains(e, StringComparison.OrdinalIgnoreCase)) == false)
    /// </example>
    public static void EnvironmentVariables(this ILogger logger, Func<string, bool> nameFilter = null,
        Func<string, string> valueConverter = null)
    {
        logger.Message("----- Environment Variables -------");
        // The name filter sees keys cast to string. Output is sorted by key so that runs can be
        // compared line by line.
        foreach (var variable in Environment.GetEnvironmentVariables().Cast<DictionaryEntry>().Where(x => nameFilter == null || nameFilter((string)x.Key)).OrderBy(x => x.Key))
        {
            // A null value stays null and is still passed to valueConverter.
            var value = variable.Value?.ToString();
            if (valueConverter != null)
            {
                value = valueConverter(value);
            }

            logger.Message($"{variable.Key}: {value}");
        }

        logger.Message("----- Environment Variables -------");
    }

    /// <summary>
    ///     Logs a screenshot triggering the calls to your lambda.
    /// </summary>
    /// <param name="logger">the logger to be used</param>
    /// <param name="message">the message pattern used for the input to the log</param>
    /// <param name="takePngPicture">a loaded png picture</param>
    /// <param name="parameters">parameters used in string.format</param>
    /// <example>
    ///     logger.Picture("Taking a screenshot failed with error", () => MessageBox.Show("Does not work"),
    ///     Bitmap.FromFile(("SmallPicture.png") as Bitmap);
    /// </example>
    public static void Picture(this ILogger logger,
        string message, Func<byte[]> takePngPicture, params object[] parameters)
    {
        // The delegate is wrapped so the screenshot bytes are produced only when the entry asks
        // for a capture. Offsets and size are zero or null because the delegate provides the whole
        // picture.
        logger.Manager.Log(new ScreenshotLogEntry(logger, LogType.Message, LogPriority.High, message,
            new ScreenshotWrapper(takePngPicture, ScreenshotFormat.Png), 0, 0, null, null,
            parameters), false);
    }

    /// <summary>
    ///     logs the current screenshot
    /// </summary>
    /// <param name="logger"></param>
    /// <param name="message"></param>
    /// <param name="offsetX">New Parameter in Core Version 1.12.0</param>
    /// <param name="offsetY">New Parameter in Core Version 1.12.0</param>
    /// <param name="width">For Core Versions 1.14.0 or greater </param>
    /// <param name="height">For Core Versions 1.14.0 or greater </param>
    /// <param name="parameters"></param>
    public static void Screenshot(this ILogger logger, string message, int offsetX = 0, int offsetY = 0,
        int? width = null, int? height = null, params object[] parameters)
    {
        // No capture source is given, so taking the picture is left to the entry or its consumer,
        // using the given region.
        logger.Manager.Log(new ScreenshotLogEntry(logger, LogType.Message, LogPriority.High, message,
            null, offsetX, offsetY, width, height, parameters), false);
    }

    /// <summary>
    ///     Log a section from here on which ends when returned IDisposable is disposed.
    /// </summary>
    /// <param name="logger">the logger to be used.</param>
    /// <param name="sectionId">the id to link multiple log statements which are enclosed in section</param>
    /// <param name="messagePattern">the messages pattern to be used as log message for the section opening</param>
    /// <param name="arguments">the arguments used with the messagePattern</param>
    [Obsolete("use Section(...) instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static void StartSection(this ILogger logger, Guid sectionId,
        string messagePattern, params object[] arguments)
    {
        // The obsolete overloads keep ForestGreen and fixed prefixes, unlike Section, which
        // defaults to LimeGreen.
        logger.StartSection((messagePattern, arguments), "Enter: ", sectionId, LogPriority.High, Color.ForestGreen);
    }

    /// <summary>
    ///     Log a section from here on which ends when returned IDisposable is disposed.
    /// </summary>
    /// <param name="logger">the logger to be used.</param>
    /// <param name="sectionId">the id to link multiple log statements which are enclosed in section</param>
    /// <param name="messagePattern">the messages pattern to be used as log message for the section closing</param>
    /// <param name="duration">if section has been time the duration can be provided (e.g. StopWatch.Duration)</param>
    /// <param name="arguments">the arguments used with the messagePattern</param>
    [Obsolete("use Section(...) instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static void EndSection(this ILogger logger, Guid sectionId,
        string messagePattern, TimeSpan? duration, params object[] arguments)
    {
        logger.EndSection((messagePattern, arguments), "Exit: ",  sectionId, LogPriority.High, Color.ForestGreen, duration);
    }

    private static void StartSection(this ILogger logger, LogMessage message, string prefix, Guid sectionId,
        LogPriority priority, Color color)
    {
        // The prefix is joined to the raw pattern before formatting, so braces in the prefix would
        // be read as format placeholders.
        var le = new SectionLogEntry(logger, sectionId, true, priority, color, prefix + message.Pattern,
            message.Arguments);
        logger.Manager.Log(le, false);
    }

    private static void EndSection(this ILogger logger, LogMessage message, string prefix, Guid sectionId,
        LogPriority priority, Color color, TimeSpan? duration)
    {
        var le = new SectionLogEntry(logger, sectionId, false, priority, color, prefix + message.Pattern,
            message.Arguments);
        le.Duration = duration;
        logger.Manager.Log(le, false);
    }

    /// <summary>
    ///     Used to add a file log entry with the given data as binary content.
    /// </summary>
    /// <param name="logger">The logger to be used</param>
    /// <param name="message">the description which is related to the file and not the name. This is logged as message</param>
    /// <param name="data">the data of the file</param>
    /// <param name="fileName">the filename without extension.</param>
    public static void File(this ILogger logger, string message, byte[] data, string fileName)
    {
        logger.Manager.Log(new FileLogEntry(logger, LogType.Message, LogPriority.High, message, data, fileName), false);
    }

    /// <summary>
    ///     Convert log message parameters into strings for easier handling later.
    /// </summary>
    /// <param name="messageParameters">arguments used with log message pattern later</param>
    internal static string[] ToStringArray(this object[] messageParameters)
    {
        // A Func<object> argument is invoked here, once, at the time the entry is created. If it
        // returns null, the delegate's own ToString is used; null arguments become "<null>". This
        // throws if the array itself is null.
        return messageParameters.Select(a =>
                a != null
                    ? (a as Func<object>)?.Invoke()?.ToString() ?? a.ToString()
                    : "<null>")
            .ToArray();
    }

    /// <summary>
    ///     logs a file path as an hyperlink
    /// </summary>
    /// <param name="logger"></param>
    /// <param name="filePath"></param>
    /// <param name="logType"></param>
    /// <param name="message"></param>
    /// <param name="parameters"></param>
    public static void Link(this ILogger logger, string filePath, LogType logType = LogType.Message,
        string message = "", params object[] parameters)
    {
        logger.Manager.Log(new LinkLogEntry(logger, filePath, logType, LogPriority.High, message, parameters), false);
    }
}

namespace System.Diagnostics.CodeAnalysis {
#pragma warning disable
    /// <summary>Specifies that <see langword="null" /> is allowed as an input even if the corresponding type disallows it.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, Inherited = false)]
    sealed class AllowNullAttribute : Attribute { }

    /// <summary>Specifies that <see langword="null" /> is disallowed as an input even if the corresponding type allows it.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, Inherited = false)]
    sealed class DisallowNullAttribute : Attribute { }

    /// <summary>Specifies that an output may be <see langword="null" /> even if the corresponding type disallows it.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue, Inherited = false)]
    sealed class MaybeNullAttribute : Attribute { }

    /// <summary>Specifies that an output will not be <see langword="null" /> even if the corresponding type allows it. Specifies that an input argument was not <see langword="null" /> when the call returns.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue, Inherited = false)]
    sealed class NotNullAttribute : Attribute { }

    /// <summary>Specifies that when a method returns <see cref="P:System.Diagnostics.CodeAnalysis.MaybeNullWhenAttribute.ReturnValue" />, the parameter may be <see langword="null" /> even if the corresponding type disallows it.</summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    sealed class MaybeNullWhenAttribute : Attribute
    {
        /// <summary>Initializes the attribute with the specified return value condition.</summary>
        /// <param name="returnValue">The return value condition. If the method returns this value, the associated parameter may be <see langword="null" />.</param>
        public MaybeNullWhenAttribute(bool returnValue) => ReturnValue = returnValue;

        /// <summary>Gets the return value condition.</summary>
        public bool ReturnValue { get; }
    }

    /// <summary>Specifies that when a method returns <see cref="P:System.Diagnostics.CodeAnalysis.NotNullWhenAttribute.ReturnValue" />, the parameter will not be <see langword="null" /> even if the corresponding type allows it.</summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    sealed class NotNullWhenAttribute : Attribute
    {
        /// <summary>Initializes the attribute with the specified return value condition.</summary>
        /// <param name="returnValue">The return value condition. If the method returns this value, the associated parameter will not be <see langword="null" />.</param>
        public NotNullWhenAttribute(bool returnValue) => ReturnValue = returnValue;

        /// <summary>Gets the return value condition.</summary>
        public bool ReturnValue { get; }
    }

    /// <summary>Applied to a method that will never return under any circumstance.</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    sealed class DoesNotReturnAttribute : Attribute
    {
        /// <summary>Initializes a new instance of the <see cref="DoesNotReturnAttribute" /> class. </summary>
        public DoesNotReturnAttribute() { }
    }

    /// <summary>Specifies that the method will not return if the associated <see cref="bool" /> parameter is passed the specified value.</summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    sealed class DoesNotReturnIfAttribute : Attribute
    {
        /// <summary>Initializes a new instance of the <see cref="DoesNotReturnIfAttribute" /> class.</summary>
        /// <param name="parameterValue">The condition parameter value. Code after the method will be considered unreachable by diagnostics if the argument to the associated parameter matches this value.</param>
        public DoesNotReturnIfAttribute(bool parameterValue) => ParameterValue = parameterValue;

        /// <summary>Gets the condition parameter value.</summary>
        public bool ParameterValue { get; }
    }

    /// <summary>Specifies that the specified member is not <see langword="null" /> after the method returns, even if it is marked as potentially <see langword="null" />. </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
    sealed class MemberNotNullAttribute : Attribute
    {
        /// <summary>Initializes a new instance of <see cref="MemberNotNullAttribute" />.</summary>
        /// <param name="member">The field or property member that is promised to be non-null.</param>
        public MemberNotNullAttribute(string member) => Members = new[] { member };

        /// <summary>Initializes a new instance of <see cref="MemberNotNullAttribute" />.</summary>
        /// <param name="members">The field or property members that are promised to be non-null.</param>
        public MemberNotNullAttribute(params string[] members) => Members = members;

        /// <summary>Gets field or property member names.</summary>
        public string[] Members { get; }
    }


    /// <summary>Specifies that the specified member is not <see langword="null" /> if the method returns <see cref="P:System.Diagnostics.CodeAnalysis.MemberNotNullWhenAttribute.ReturnValue" />, even if the member is marked as potentially null.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
    sealed class MemberNotNullWhenAttribute : Attribute
    {
        /// <summary>Initializes a new instance of <see cref="MemberNotNullWhenAttribute" />.</summary>
        /// <param name="returnValue">The return value condition. If the method returns this value, the field or property member is promised to be non-null.</param>
        /// <param name="member">The field or property member that is promised to be non-null.</param>
        public MemberNotNullWhenAttribute(bool returnValue, string member)
        {
            ReturnValue = returnValue;
            Members = new[] { member };
        }

        /// <summary>Initializes a new instance of <see cref="MemberNotNullWhenAttribute" />.</summary>
        /// <param name="returnValue">The return value condition. If the method returns this value, the field or property member is promised to be non-null.</param>
        /// <param name="members">The field or property members that are promised to be non-null.</param>
        public MemberNotNullWhenAttribute(bool returnValue, params string[] members)
        {
            ReturnValue = returnValue;
            Members = members;
        }

        /// <summary>Gets the return value condition.</summary>
        public bool ReturnValue { get; }

        /// <summary>Gets field or property member names.</summary>
        public string[] Members { get; }
    }

    /// <summary>Specifies that the output will be non-<see langword="null" /> if the named parameter is non-<see langword="null" />.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = true, Inherited = false)]
    sealed class NotNullIfNotNullAttribute : Attribute
    {
        /// <summary>Initializes the attribute with the associated parameter name.</summary>
        /// <param name="parameterName">The associated parameter name.  The output will be non-null if the argument to the parameter specified is non-null.</param>
        public NotNullIfNotNullAttribute(string parameterName) => ParameterName = parameterName;

        /// <summary>Gets the associated parameter name.</summary>
        public string ParameterName { get; }
    }
#pragma warning restore
}

namespace System.Runtime.CompilerServices {
#pragma warning disable
    /// <summary>Needed by the compiler for records and init setters; public so the parts that reference this library use it too.</summary>
    public static class IsExternalInit
    {
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    sealed class ModuleInitializerAttribute : Attribute
    {
    }

    /// <summary>Allows capturing of the expressions passed to a method.</summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
    sealed class CallerArgumentExpressionAttribute : Attribute
    {
        /// <summary>Initializes a new instance of the <see cref="CallerArgumentExpressionAttribute"/> class.</summary>
        /// <param name="parameterName">The name of the targeted parameter.</param>
        public CallerArgumentExpressionAttribute(string parameterName)
        {
            ParameterName = parameterName;
        }

        /// <summary>Gets the target parameter name of the <c>CallerArgumentExpression</c>.</summary>
        /// <value>The name of the targeted parameter of the <c>CallerArgumentExpression</c>.</value>
        public string ParameterName { get; }
    }
#pragma warning restore
}
