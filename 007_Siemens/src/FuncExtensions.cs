using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Siemens.Collaboration.Net;

/// <summary>
/// Delegate helpers: waiting for a value and merging handlers (global namespace, so every caller sees them).
/// </summary>
public static class FuncExtensions
{
    /// <summary>
    /// Calls getValue every pollInterval (100 ms when null) until condition holds for its value or the timeout
    /// runs out, and returns the last value. On timeout it throws when throwException is set, with the message
    /// formatted with the arguments, which are evaluated only then.
    /// </summary>
    public static T WaitUntil<T>(this Func<T> getValue, Func<T, bool> condition, TimeSpan timeout, TimeSpan? pollInterval = null,
        bool throwException = true, string errorMessage = null, params Func<object>[] errorMessageArguments)
    {
        var watch = Stopwatch.StartNew();
        while (true)
        {
            var value = getValue();
            if (condition(value))
            {
                return value;
            }

            if (watch.Elapsed >= timeout)
            {
                if (throwException)
                {
                    throw Api.Create.Exception(errorMessage == null ? $"The condition was not met within {timeout}."
                        : string.Format(errorMessage, errorMessageArguments.Select(x => x()).ToArray()));
                }

                return value;
            }

            Thread.Sleep(pollInterval ?? TimeSpan.FromMilliseconds(100));
        }
    }

    /// <summary>Waits until isTrue returns true (see WaitUntil); returns whether it did.</summary>
    public static bool WaitUntilTrue(this Func<bool> isTrue, TimeSpan timeout, TimeSpan? pollInterval = null, bool throwException = true,
        string errorMessage = null)
        => isTrue.WaitUntil(x => x, timeout, pollInterval, throwException, errorMessage);

    /// <summary>One action calling both; a null one is left out.</summary>
    public static Action<T> Merge<T>(this Action<T> first, Action<T> second)
        => first == null ? second : second == null ? first : x => { first(x); second(x); };

    public static bool IsFalse(this bool value) => !value;
}
