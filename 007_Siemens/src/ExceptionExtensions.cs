using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Collaboration.Net.CoreExtensions.Conversion;
using Exception = System.Exception;

/// <summary> Provides extensions for the Exception </summary>
public static class ExceptionExtensions
{
    /// <summary> Returns the message, without the parenthesized messages of the aggregated inner exceptions </summary>
    public static string MessageWithoutDuplicates(this Exception exception)
    {
        if (exception is System.AggregateException aggregate)
        {
            var result = aggregate.Message;
            // AggregateException appends each inner message in parentheses; removing "(message)"
            // keeps only the outer text, e.g. "Failed (A) (B)" becomes "Failed  ".
            foreach (var inner in aggregate.InnerExceptions)
                result = result.Replace("(" + inner.Message + ")", string.Empty);
            return result;
        }
        else
            return exception.Message;
    }

    /// <summary> Enumerates the hierarchy of messages, indented, separated with newlines </summary>
    public static string FullMessage(this Exception exception)
    {
        // Dashes grow by one per level and the message is indented two further, keeping multi-line
        // text under its header.
        return exception.Hierarchy(true).Select(x => string.Format("{0}> {1} [{2}]: {3}", EnumerableExtensions.Repeat('-', x.Level).ToStringValue(), x.Exception.GetType().Name, x.Counter, x.Exception.MessageWithoutDuplicates().Indent(x.Level + 2))).Aggregate(Environment.NewLine);
    }

    /// <summary> Enumerates the hierarchy of stacktraces, indented, separated with newlines </summary>
    public static string FullStacktrace(this Exception exception)
    {
        return exception.Hierarchy(true).Select(x => string.Format("{0}> {1} [{2}]: {3}", EnumerableExtensions.Repeat('-', x.Level).ToStringValue(), x.Exception.GetType().Name, x.Counter, x.Exception.StackTrace.SurroundWithNewline().Indent(x.Level + 2))).Aggregate(Environment.NewLine);
    }

    /// <summary> Returns all the Messages from the exception and its inner exceptions </summary>
    public static IEnumerable<string> Messages(this Exception exception)
    {
        return exception.AllExceptions().Select(x => x.Message);
    }

    /// <summary> Returns an enumerable of exceptions and their LEVEL and COUNTER (at LEVEL). Order: upper OR lower hierarchy, according to input flag. </summary>
    public static IEnumerable<(Exception Exception, int Level, int Counter)> Hierarchy(this Exception exception, bool includeSelf, bool reverseHierarchy = false)
    {
        IEnumerable<(Exception Exception, int Level, int Counter)> result = exception.To()
            .Enumerable(1)
            .Select((x, i) => (x, 0, i))
            .Flatten(x => {
                 // Counter restarts at zero for each parent, so it numbers siblings, not the whole
                 // level.
                 var innerExceptions = x.Item1.InnerExceptions().Select((y, i) => (y, x.Item2 + 1, i));
                 if (reverseHierarchy)
                    innerExceptions = innerExceptions.Reverse();
                 return innerExceptions;
            });

        // The root is the first element before any reversal, so Skip(1) drops the root.
        result = result.Skip(includeSelf ? 0 : 1);
        // Reversing each level's children and then the whole sequence yields the deepest
        // exceptions first, with the root last when included.
        if (reverseHierarchy)
            result = result.Reverse();
        return result;
    }

    /// <summary> Returns the inner exceptions (AggregateException-aware) </summary>
    public static IEnumerable<Exception> InnerExceptions(this Exception ex)
    {
        // AggregateException is checked first because its InnerException holds only the first of
        // its inner exceptions.
        if (ex is AggregateException aggregateException)
            return aggregateException.InnerExceptions;
        else
            return ex.InnerException == null ? Enumerable.Empty<Exception>() : ex.InnerException.To().Enumerable();
    }

    /// <summary> Returns all the exceptions for ex, and all inner execeptions (inner exceptions are AggregateException-aware) </summary>
    public static IEnumerable<Exception> AllExceptions(this Exception ex)
    {
        for (; ex != null; ex = ex.InnerException)
        {
            yield return ex;

            if (ex is System.AggregateException)
            {
                foreach (var aggregatedException in ((System.AggregateException)ex).InnerExceptions.SelectMany(x => AllExceptions(x)))
                    yield return aggregatedException;
                // An AggregateException's InnerException is its first aggregated exception,
                // already yielded by the recursion above, so the walk stops here instead of
                // visiting it twice.
                break;
            }
        }
    }
}
