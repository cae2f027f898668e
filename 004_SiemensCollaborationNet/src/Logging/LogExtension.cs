using System;
using System.ComponentModel;
using System.Drawing;
using Siemens.Collaboration.Net.Logging.Core;
using Siemens.Collaboration.Net.Logging.Formatter;
using Siemens.Collaboration.Net.Logging.LogEntries;
using Siemens.Collaboration.Net.Logging.LogWriter;

namespace Siemens.Collaboration.Net.Logging;

/// <summary>
/// Extensions to create and use loggers.
/// </summary>
public static class LogExtension
{
    /// <summary>
    /// Doubles every brace so the text can sit inside a composite format pattern and still print
    /// literally; for example "{id}" becomes "{{id}}" and prints as "{id}" after formatting. A null
    /// value throws on the Replace call.
    /// </summary>
    internal static string EscapeForFormat(this string value)
    {
        // Replacing "{" first and then "}" is safe in either order because each pass only adds
        // characters of its own kind.
        return value.Replace("{", "{{").Replace("}", "}}");
    }

    /// <summary>
    /// Creates an new logger based on options of the other logger but with another category.
    /// </summary>
    /// <param name="logger">The default logger.</param>
    /// <param name="category">The category.</param>
    /// <returns>The new created logger.</returns>
    public static ILogger WithCategory(this ILogger logger, string category, Color? color = null) => logger.Manager.GetLogger<object>(category, new LoggerSettings(category, color, LogPriority.Low, LogType.Message));

    /// <summary>
    /// Extension to handle calls from log events.
    /// </summary>
    /// <typeparam name="TCustomLogEntry">The type of the t custom log entry.</typeparam>
    /// <param name="eventArgs">The <see cref="LogEntry"/> instance containing the event data.</param>
    /// <param name="onEntry">The on entry.</param>
    /// <returns>Is this custom entry.</returns>
    public static bool HandleAs<TCustomLogEntry>(this ILogEntry eventArgs, Action<TCustomLogEntry> onEntry)
        where TCustomLogEntry : class, ILogEntry
    {
        // The pattern test fails for null and for entries of any other type, so onEntry runs at
        // most once and only with a non-null entry of the requested type.
        if (eventArgs is TCustomLogEntry customEntry)
        {
            // An exception thrown by onEntry is not caught here and reaches the caller before true
            // is returned.
            onEntry(customEntry);

            // True tells the caller that this handler took the entry, so a chain of HandleAs calls
            // can stop at the first match.
            return true;
        }

        // False means the entry is of another type or null; the caller may try the next handler.
        return false;
    }

    /// <summary>
    /// Log the specified logger to the file or output.
    /// </summary>
    /// <param name="logger">A default logger.</param>
    /// <param name="color">The message color in HTML Windows format.</param>
    /// <param name="messagePattern">The message pattern.</param>
    /// <param name="arguments">The arguments.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("use Message(this ILogger logger, Color? color, LogPriority? priority,  string messagePattern, params object[] arguments) instead")]
    public static void Message(this ILogger logger, Color color, string messagePattern, params object[] arguments)
    {
        // The non-nullable color is always set, so it takes precedence over the color in the
        // logger settings; priority is fixed at Normal.
        Message(logger, color, LogPriority.Normal, messagePattern, arguments);
    }

    /// <summary>
    /// Log the specified logger to the file or output.
    /// </summary>
    /// <param name="logger">A default logger.</param>
    /// <param name="color">The message color in HTML Windows format.</param>
    /// <param name="priority">The priority.</param>
    /// <param name="messagePattern">The message pattern.</param>
    /// <param name="arguments">The arguments.</param>
    public static void Message(this ILogger logger, Color? color, LogPriority? priority, string messagePattern, params object[] arguments)
    {
        // A null priority falls back to Normal. The pattern and arguments are stored unformatted,
        // so braces in literal text must be escaped with EscapeForFormat.
        LogEntry entry = new(logger.Settings, LogType.Message, priority ?? LogPriority.Normal, messagePattern, arguments);

        // Color precedence is: the explicit argument first, then the logger's MessageColor,
        // otherwise ColorArgb is left as the entry set it.
        if (color != null)
        {
            // Stored as a packed ARGB integer, so named colors lose their names; for example
            // Color.Red gives the same value as FromArgb(255, 255, 0, 0).
            entry.ColorArgb = color.Value.ToArgb();
        }
        else if (logger.Settings.MessageColor != null)
        {
            entry.ColorArgb = logger.Settings.MessageColor.Value.ToArgb();
        }

        // The false flag is passed for every plain message; the warning and error overloads go
        // through other Log overloads instead.
        logger.Manager.Log(entry, false);
    }

    /// <summary>
    /// Message.
    /// </summary>
    /// <param name="logger">logger to use.</param>
    /// <param name="message">message as string.</param>
    public static void Message(this ILogger logger, string message)
    {
        // The string goes through as a pattern with no arguments, so it is printed as is and
        // braces in it need no escaping.
        Message(logger, null, null, message);
    }

    /// <summary>
    /// Log the specified logger to the file or output.
    /// </summary>
    /// <param name="logger">A default logger.</param>
    /// <param name="messagePattern">The message pattern.</param>
    /// <param name="arguments">The arguments.</param>
    public static void Message(this ILogger logger, string messagePattern, params object[] arguments)
    {
        // Color and priority stay null so the shared overload picks the settings color and Normal
        // priority.
        Message(logger, null, null, messagePattern, arguments);
    }

    /// <summary>
    /// Log the specified logger to the file or output.
    /// </summary>
    /// <param name="logger">A default logger.</param>
    /// <param name="messagePattern">The message pattern.</param>
    /// <param name="arguments">The arguments.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("use Message(this ILogger logger, Color? color, LogPriority? priority,  string messagePattern, params object[] arguments) instead")]
    public static void MessageLow(this ILogger logger, string messagePattern, params object[] arguments)
    {
        // Same as Message with priority Low; the color still comes from the logger settings.
        Message(logger, null, LogPriority.Low, messagePattern, arguments);
    }

    /// <summary>
    /// Log the specified logger to the file or output.
    /// </summary>
    /// <param name="logger">A default logger.</param>
    /// <param name="messagePattern">The message pattern.</param>
    /// <param name="arguments">The arguments.</param>
    public static void Warning(this ILogger logger, string messagePattern, params object[] arguments)
    {
        // Warnings are always logged with High priority and no color choice; the caller cannot
        // change the priority.
        logger.Manager.Log(logger, LogType.Warning, LogPriority.High, messagePattern, arguments);
    }

    /// <summary>
    /// Logs the error with pattern message.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="ex">The ex.</param>
    public static void Error(this ILogger logger, Exception ex)
    {
        // Passes only the exception, so any message text comes from the manager's handling of the
        // exception.
        logger.Manager.Log(logger, ex);
    }

    /// <summary>
    /// Logs the error with pattern message.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="ex">The ex.</param>
    /// <param name="messagePattern">The message pattern.</param>
    /// <param name="arguments">The arguments.</param>
    public static void Error(this ILogger logger, Exception ex, string messagePattern, params object[] arguments)
    {
        // The exception travels with the formatted pattern, so braces in literal text need
        // escaping here as well.
        logger.Manager.Log(logger, ex, messagePattern, arguments);
    }

    /// <summary>
    /// Log the specified logger to the file or output.
    /// </summary>
    /// <param name="logger">A default logger.</param>
    /// <param name="errorMessage">The error message.</param>
    public static void Error(this ILogger logger, string errorMessage)
    {
        // Passes no argument array, unlike the pattern overload, so the manager may treat the text
        // as plain and not as a pattern.
        logger.Manager.Log(logger, LogType.Error, LogPriority.High, errorMessage);
    }

    /// <summary>
    /// Log the specified logger to the file or output.
    /// </summary>
    /// <param name="logger">A default logger.</param>
    /// <param name="errorMessagePattern">The error message pattern.</param>
    /// <param name="arguments">The arguments.</param>
    public static void Error(this ILogger logger, string errorMessagePattern, params object[] arguments)
    {
        // Errors are always logged with High priority.
        logger.Manager.Log(logger, LogType.Error, LogPriority.High, errorMessagePattern, arguments);
    }

    /// <summary>
    /// Logs entering the given method now and leaving it when the returned object is disposed.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="method">The method.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineNumber">The line number.</param>
    /// <param name="memberName">The member name.</param>
    public static IDisposable Action(this ILogger logger, Action method,
                                            [System.Runtime.CompilerServices.CallerFilePath] string filePath = "",
                                            [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
                                            [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
    {
        // The caller's file, line and member are filled in by the compiler at the call site;
        // passing them explicitly overrides them. The returned handle is IDisposable and should be
        // disposed by the caller.
        return logger.Manager.LogMethod<object>(logger, filePath, lineNumber, memberName, logger.Source, method);
    }

    /// <summary>
    /// Logs entering the given method now and leaving it when the returned object is disposed.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="method">The method.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineNumber">The line number.</param>
    /// <param name="memberName">The member name.</param>
    public static IDisposable Action<T>(this ILogger logger, Action<T> method,
                                                     T param,
                                                     [System.Runtime.CompilerServices.CallerFilePath] string filePath = "",
                                                     [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
                                                     [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
    {
        // Generic parameters are forwarded in declaration order, and the overloads up to four
        // parameters go through logger.Manager.
        return logger.Manager.LogMethod<object>(logger, filePath, lineNumber, memberName, logger.Source, method, param);
    }

    /// <summary>
    /// Logs entering the given method now and leaving it when the returned object is disposed.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="method">The method.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineNumber">The line number.</param>
    /// <param name="memberName">The member name.</param>
    public static IDisposable Action<T1, T2>(this ILogger logger, Action<T1, T2> method,
                                                     T1 paramA, T2 paramB,
                                                     [System.Runtime.CompilerServices.CallerFilePath] string filePath = "",
                                                     [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
                                                     [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
    {
        // Both parameter values go to the manager in the order they are declared.
        return logger.Manager.LogMethod<object>(logger, filePath, lineNumber, memberName, logger.Source, method, paramA, paramB);
    }

    /// <summary>
    /// Logs entering the given method now and leaving it when the returned object is disposed.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="method">The method.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineNumber">The line number.</param>
    /// <param name="memberName">The member name.</param>
    public static IDisposable Action<T1, T2, T3>(this ILogger logger, Action<T1, T2, T3> method,
                                                     T1 paramA, T2 paramB, T3 paramC,
                                                     [System.Runtime.CompilerServices.CallerFilePath] string filePath = "",
                                                     [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
                                                     [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
    {
        // Calls the logger's own manager, like the overloads with fewer parameters.
        return logger.Manager.LogMethod<object>(logger, filePath, lineNumber, memberName, logger.Source, method, paramA, paramB, paramC);
    }

    /// <summary>
    /// Logs entering the given method now and leaving it when the returned object is disposed.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="method">The method.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineNumber">The line number.</param>
    /// <param name="memberName">The member name.</param>
    public static IDisposable Action<T1, T2, T3, T4>(this ILogger logger, Action<T1, T2, T3, T4> method,
                                                     T1 paramA, T2 paramB, T3 paramC, T4 paramD,
                                                     [System.Runtime.CompilerServices.CallerFilePath] string filePath = "",
                                                     [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
                                                     [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
    {
        // This is the last Action overload that uses logger.Manager; from five parameters on, the
        // shared instance is used.
        return logger.Manager.LogMethod<object>(logger, filePath, lineNumber, memberName, logger.Source, method, paramA, paramB, paramC, paramD);
    }

    /// <summary>
    /// Logs entering the given method now and leaving it when the returned object is disposed.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="method">The method.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineNumber">The line number.</param>
    /// <param name="memberName">The member name.</param>
    public static IDisposable Action<T1, T2, T3, T4, T5>(this ILogger logger, Action<T1, T2, T3, T4, T5> method,
                                                     T1 paramA, T2 paramB, T3 paramC, T4 paramD, T5 paramE,
                                                     [System.Runtime.CompilerServices.CallerFilePath] string filePath = "",
                                                     [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
                                                     [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
    {
        // From here on the shared LogManager.Instance is called instead of logger.Manager, so a
        // logger created by another manager is still routed to the shared one for five or more
        // parameters.
        return LogManager.Instance.LogMethod<object>(logger, filePath, lineNumber, memberName, logger.Source, method, paramA, paramB, paramC, paramD, paramE);
    }

    /// <summary>
    /// Logs entering the given method now and leaving it when the returned object is disposed.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="method">The method.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineNumber">The line number.</param>
    /// <param name="memberName">The member name.</param>
    public static IDisposable Action<T1, T2, T3, T4, T5, T6>(this ILogger logger, Action<T1, T2, T3, T4, T5, T6> method,
                                                             T1 paramA, T2 paramB, T3 paramC, T4 paramD, T5 paramE, T6 paramF,
                                                             [System.Runtime.CompilerServices.CallerFilePath] string filePath = "",
                                                             [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
                                                             [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
    {
        // Uses the shared instance like the five-parameter overload.
        return LogManager.Instance.LogMethod<object>(logger, filePath, lineNumber, memberName, logger.Source, method, paramA, paramB, paramC, paramD, paramE, paramF);
    }

    /// <summary>
    /// Logs entering the given method now and leaving it when the returned object is disposed.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="method">The method.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineNumber">The line number.</param>
    /// <param name="memberName">The member name.</param>
    public static IDisposable Action<T1, T2, T3, T4, T5, T6, T7>(this ILogger logger, Action<T1, T2, T3, T4, T5, T6, T7> method,
                                                                 T1 paramA, T2 paramB, T3 paramC, T4 paramD, T5 paramE, T6 paramF, T7 paramG,
                                                                 [System.Runtime.CompilerServices.CallerFilePath] string filePath = "",
                                                                 [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
                                                                 [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
    {
        // Uses the shared instance like the five-parameter overload.
        return LogManager.Instance.LogMethod<object>(logger, filePath, lineNumber, memberName, logger.Source, method, paramA, paramB, paramC, paramD, paramE, paramF, paramG);
    }

    /// <summary>
    /// Logs entering the given method now and leaving it when the returned object is disposed.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="method">The method.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineNumber">The line number.</param>
    /// <param name="memberName">The member name.</param>
    public static IDisposable Action<T1, T2, T3, T4, T5, T6, T7, T8>(this ILogger logger, Action<T1, T2, T3, T4, T5, T6, T7, T8> method,
                                                                 T1 paramA, T2 paramB, T3 paramC, T4 paramD, T5 paramE, T6 paramF, T7 paramG, T8 paramH,
                                                                 [System.Runtime.CompilerServices.CallerFilePath] string filePath = "",
                                                                 [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
                                                                 [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
    {
        // Uses the shared instance like the five-parameter overload.
        return LogManager.Instance.LogMethod<object>(logger, filePath, lineNumber, memberName, logger.Source, method, paramA, paramB, paramC, paramD, paramE, paramF, paramG, paramH);
    }

    /// <summary>
    /// Logs entering the given method now and leaving it when the returned object is disposed.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="method">The method.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineNumber">The line number.</param>
    /// <param name="memberName">The member name.</param>
    public static IDisposable Action<T1, T2, T3, T4, T5, T6, T7, T8, T9>(this ILogger logger, Action<T1, T2, T3, T4, T5, T6, T7, T8, T9> method,
                                                                 T1 paramA, T2 paramB, T3 paramC, T4 paramD, T5 paramE, T6 paramF, T7 paramG, T8 paramH, T9 paramI,
                                                                 [System.Runtime.CompilerServices.CallerFilePath] string filePath = "",
                                                                 [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
                                                                 [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
    {
        // Nine parameters is the highest arity offered; a method with more parameters needs a
        // lambda that captures them.
        return LogManager.Instance.LogMethod<object>(logger, filePath, lineNumber, memberName, logger.Source, method, paramA, paramB, paramC, paramD, paramE, paramF, paramG, paramH, paramI);
    }

    /// <summary>
    /// Logs entering the given method now and leaving it when the returned object is disposed.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="method">The method.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineNumber">The line number.</param>
    /// <param name="memberName">The member name.</param>
    public static Result<TResult> Function<TResult>(this ILogger logger, Func<TResult> method,
                                                                 [System.Runtime.CompilerServices.CallerFilePath] string filePath = "",
                                                                 [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
                                                                 [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
    {
        // The result type is the method's own return type, so the returned Result carries the
        // value produced by the method.
        return logger.Manager.LogMethod<TResult>(logger, filePath, lineNumber, memberName, logger.Source, method);
    }

    /// <summary>
    /// Logs entering the given method now and leaving it when the returned object is disposed.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="method">The method.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineNumber">The line number.</param>
    /// <param name="memberName">The member name.</param>
    public static Result<TResult> Function<T, TResult>(this ILogger logger, Func<T, TResult> method,
                                                                 T param,
                                                                 [System.Runtime.CompilerServices.CallerFilePath] string filePath = "",
                                                                 [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
                                                                 [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
    {
        // The single parameter is forwarded with the same caller information as the Action
        // overloads.
        return logger.Manager.LogMethod<TResult>(logger, filePath, lineNumber, memberName, logger.Source, method, param);
    }

    /// <summary>
    /// Logs entering the given method now and leaving it when the returned object is disposed.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="method">The method.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineNumber">The line number.</param>
    /// <param name="memberName">The member name.</param>
    public static Result<TResult> Function<T1, T2, TResult>(this ILogger logger, Func<T1, T2, TResult> method,
                                                     T1 paramA, T2 paramB,
                                                     [System.Runtime.CompilerServices.CallerFilePath] string filePath = "",
                                                     [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
                                                     [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
    {
        // Both parameters are forwarded in declaration order to the logger's own manager.
        return logger.Manager.LogMethod<TResult>(logger, filePath, lineNumber, memberName, logger.Source, method, paramA, paramB);
    }

    /// <summary>
    /// Logs entering the given method now and leaving it when the returned object is disposed.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="method">The method.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineNumber">The line number.</param>
    /// <param name="memberName">The member name.</param>
    public static Result<TResult> Function<T1, T2, T3, TResult>(this ILogger logger, Func<T1, T2, T3, TResult> method,
                                                     T1 paramA, T2 paramB, T3 paramC,
                                                     [System.Runtime.CompilerServices.CallerFilePath] string filePath = "",
                                                     [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
                                                     [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
    {
        // Calls logger.Manager, like the smaller Function overloads.
        return logger.Manager.LogMethod<TResult>(logger, filePath, lineNumber, memberName, logger.Source, method, paramA, paramB, paramC);
    }

    /// <summary>
    /// Logs entering the given method now and leaving it when the returned object is disposed.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="method">The method.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineNumber">The line number.</param>
    /// <param name="memberName">The member name.</param>
    public static Result<TResult> Function<T1, T2, T3, T4, TResult>(this ILogger logger, Func<T1, T2, T3, T4, TResult> method,
                                                     T1 paramA, T2 paramB, T3 paramC, T4 paramD,
                                                     [System.Runtime.CompilerServices.CallerFilePath] string filePath = "",
                                                     [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
                                                     [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
    {
        // This is the last Function overload that uses logger.Manager; from five parameters on,
        // the shared instance is used.
        return logger.Manager.LogMethod<TResult>(logger, filePath, lineNumber, memberName, logger.Source, method, paramA, paramB, paramC, paramD);
    }

    /// <summary>
    /// Logs entering the given method now and leaving it when the returned object is disposed.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="method">The method.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineNumber">The line number.</param>
    /// <param name="memberName">The member name.</param>
    public static Result<TResult> Function<T1, T2, T3, T4, T5, TResult>(this ILogger logger, Func<T1, T2, T3, T4, T5, TResult> method,
                                                     T1 paramA, T2 paramB, T3 paramC, T4 paramD, T5 paramE,
                                                     [System.Runtime.CompilerServices.CallerFilePath] string filePath = "",
                                                     [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
                                                     [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
    {
        // Switches to LogManager.Instance, just as the Action overloads do from five parameters
        // on.
        return LogManager.Instance.LogMethod<TResult>(logger, filePath, lineNumber, memberName, logger.Source, method, paramA, paramB, paramC, paramD, paramE);
    }

    /// <summary>
    /// Logs entering the given method now and leaving it when the returned object is disposed.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="method">The method.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineNumber">The line number.</param>
    /// <param name="memberName">The member name.</param>
    public static Result<TResult> Function<T1, T2, T3, T4, T5, T6, TResult>(this ILogger logger, Func<T1, T2, T3, T4, T5, T6, TResult> method,
                                                             T1 paramA, T2 paramB, T3 paramC, T4 paramD, T5 paramE, T6 paramF,
                                                             [System.Runtime.CompilerServices.CallerFilePath] string filePath = "",
                                                             [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
                                                             [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
    {
        // Uses the shared instance like the five-parameter overload.
        return LogManager.Instance.LogMethod<TResult>(logger, filePath, lineNumber, memberName, logger.Source, method, paramA, paramB, paramC, paramD, paramE, paramF);
    }

    /// <summary>
    /// Logs entering the given method now and leaving it when the returned object is disposed.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="method">The method.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineNumber">The line number.</param>
    /// <param name="memberName">The member name.</param>
    public static Result<TResult> Function<T1, T2, T3, T4, T5, T6, T7, TResult>(this ILogger logger, Func<T1, T2, T3, T4, T5, T6, T7, TResult> method,
                                                             T1 paramA, T2 paramB, T3 paramC, T4 paramD, T5 paramE, T6 paramF, T7 paramG,
                                                             [System.Runtime.CompilerServices.CallerFilePath] string filePath = "",
                                                             [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
                                                             [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
    {
        // Uses the shared instance like the five-parameter overload.
        return LogManager.Instance.LogMethod<TResult>(logger, filePath, lineNumber, memberName, logger.Source, method, paramA, paramB, paramC, paramD, paramE, paramF, paramG);
    }

    /// <summary>
    /// Logs entering the given method now and leaving it when the returned object is disposed.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="method">The method.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineNumber">The line number.</param>
    /// <param name="memberName">The member name.</param>
    public static Result<TResult> Function<T1, T2, T3, T4, T5, T6, T7, T8, TResult>(this ILogger logger, Func<T1, T2, T3, T4, T5, T6, T7, T8, TResult> method,
                                                             T1 paramA, T2 paramB, T3 paramC, T4 paramD, T5 paramE, T6 paramF, T7 paramG, T8 paramH,
                                                             [System.Runtime.CompilerServices.CallerFilePath] string filePath = "",
                                                             [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
                                                             [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
    {
        // Uses the shared instance like the five-parameter overload.
        return LogManager.Instance.LogMethod<TResult>(logger, filePath, lineNumber, memberName, logger.Source, method, paramA, paramB, paramC, paramD, paramE, paramF, paramG, paramH);
    }

    /// <summary>
    /// Logs entering the given method now and leaving it when the returned object is disposed.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="method">The method.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineNumber">The line number.</param>
    /// <param name="memberName">The member name.</param>
    public static Result<TResult> Function<T1, T2, T3, T4, T5, T6, T7, T8, T9, TResult>(this ILogger logger, Func<T1, T2, T3, T4, T5, T6, T7, T8, T9, TResult> method,
                                                             T1 paramA, T2 paramB, T3 paramC, T4 paramD, T5 paramE, T6 paramF, T7 paramG, T8 paramH, T9 paramI,
                                                             [System.Runtime.CompilerServices.CallerFilePath] string filePath = "",
                                                             [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
                                                             [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
    {
        // Nine parameters is the highest Function arity; wider methods need a lambda that captures
        // the extra values.
        return LogManager.Instance.LogMethod<TResult>(logger, filePath, lineNumber, memberName, logger.Source, method, paramA, paramB, paramC, paramD, paramE, paramF, paramG, paramH, paramI);
    }
}
