/*
 * LogMessage pairs a pattern with its arguments. Implicit conversions let callers pass a plain
 * string, or a tuple of a pattern with a LogParameters, an array, or one to eight separate
 * objects. LogParameters wraps the value array. Result<T> holds a return value and hands it to a
 * callback on Dispose. LogManager.LogMethod returns one of these so that disposing it logs the
 * method's exit.
 */
using System;

namespace Siemens.Collaboration.Net.Logging
{
    public readonly struct LogMessage
    {
        /// <summary>
        /// Shared empty array returned by Arguments when no values are stored, for example in
        /// default(LogMessage), so callers never receive null.
        /// </summary>
        private static object[] EmptyValues { get; } = new object[0];
        public string Pattern { get; }
        private LogParameters Parameters { get; }
        public object[] Arguments => Parameters.Values ?? EmptyValues;

        /// <summary>
        /// The params array is wrapped as is; a call with only a pattern stores an empty array.
        /// </summary>
        public LogMessage(string pattern, params object[] arguments) 
            : this(pattern, new LogParameters(arguments))
        {
        }

        public LogMessage(string pattern, LogParameters arguments)
        {
            Pattern = pattern;
            Parameters = arguments;
        }

        /// <summary>
        /// A plain string becomes a pattern with no arguments.
        /// </summary>
        public static implicit operator LogMessage(string message)
            => new LogMessage(message);
        public static implicit operator LogMessage((string pattern, LogParameters parameters) parametrizedMessage)
            => new LogMessage(parametrizedMessage.pattern, parametrizedMessage.parameters);
        /// <summary>
        /// An argument typed as object cannot bind to params object[] directly. It is therefore
        /// wrapped in a one-element array, even when its runtime value is itself an array.
        /// </summary>
        public static implicit operator LogMessage((string pattern, object singleArgument) parametrizedMessage)
            => new LogMessage(parametrizedMessage.pattern, parametrizedMessage.singleArgument);
        /// <summary>
        /// An object[] binds in normal form, so its elements become the arguments; a null array
        /// leaves Values null, and Arguments then returns the empty array.
        /// </summary>
        public static implicit operator LogMessage((string pattern, object[] arguments) parametrizedMessage)
            => new LogMessage(parametrizedMessage.pattern, parametrizedMessage.arguments);
        public static implicit operator LogMessage((string pattern, object argument0, object argument1) parametrizedMessage)
            => new LogMessage(parametrizedMessage.pattern, parametrizedMessage.argument0, parametrizedMessage.argument1);
        public static implicit operator LogMessage((string pattern, object argument0, object argument1, object argument2) parametrizedMessage)
            => new LogMessage(parametrizedMessage.pattern, parametrizedMessage.argument0, parametrizedMessage.argument1, parametrizedMessage.argument2);
        public static implicit operator LogMessage((string pattern, object argument0, object argument1, object argument2, object argument3) parametrizedMessage)
            => new LogMessage(parametrizedMessage.pattern, parametrizedMessage.argument0, parametrizedMessage.argument1, parametrizedMessage.argument2, parametrizedMessage.argument3);
        public static implicit operator LogMessage((string pattern, object argument0, object argument1, object argument2, object argument3, object argument4) parametrizedMessage)
                    => new LogMessage(parametrizedMessage.pattern, parametrizedMessage.argument0, parametrizedMessage.argument1, parametrizedMessage.argument2, parametrizedMessage.argument3, parametrizedMessage.argument4);
        public static implicit operator LogMessage((string pattern, object argument0, object argument1, object argument2, object argument3, object argument4, object argument5) parametrizedMessage)
                    => new LogMessage(parametrizedMessage.pattern, parametrizedMessage.argument0, parametrizedMessage.argument1, parametrizedMessage.argument2, parametrizedMessage.argument3, parametrizedMessage.argument4, parametrizedMessage.argument5);
        public static implicit operator LogMessage((string pattern, object argument0, object argument1, object argument2, object argument3, object argument4, object argument5, object argument6) parametrizedMessage)
                    => new LogMessage(parametrizedMessage.pattern, parametrizedMessage.argument0, parametrizedMessage.argument1, parametrizedMessage.argument2, parametrizedMessage.argument3, parametrizedMessage.argument4, parametrizedMessage.argument5, parametrizedMessage.argument6);
        public static implicit operator LogMessage((string pattern, object argument0, object argument1, object argument2, object argument3, object argument4, object argument5, object argument6, object argument7) parametrizedMessage)
                    => new LogMessage(parametrizedMessage.pattern, parametrizedMessage.argument0, parametrizedMessage.argument1, parametrizedMessage.argument2, parametrizedMessage.argument3, parametrizedMessage.argument4, parametrizedMessage.argument5, parametrizedMessage.argument6, parametrizedMessage.argument7);
    }
    /// <summary>
    /// Thin wrapper over the argument array that LogMessage reads through Values.
    /// </summary>
    public readonly struct LogParameters
    {
        public object[] Values { get; }

        public LogParameters(params object[] parameters)
        {
            Values = parameters;
        }

        /// <summary>
        /// Lets a two-element tuple stand wherever a LogParameters is expected.
        /// </summary>
        public static implicit operator LogParameters((object parameter0, object parameter1) parameters) 
            => new LogParameters(parameters.parameter0, parameters.parameter1);
    }

    /// <summary>
    /// Disposable holder whose callback receives the stored value when disposed.
    /// </summary>
    public class Result<T> : IDisposable
    {
        private Action<T> OnDispose { get; set; }

        public Result(Action<T> onDispose)
        {
            OnDispose = onDispose;
        }

        private T Value { get; set; }

        /// <summary>
        /// Stores the value and passes it back, so "return result.Return(x);" both records and
        /// returns it.
        /// </summary>
        public T Return(T returnValue)
        {
            Value = returnValue;
            return returnValue;
        }

        /// <summary>
        /// Yields the stored value, which stays default(T) until Return is called.
        /// </summary>
        public static implicit operator T(Result<T> result)
        {
            return result.Value;
        }

        /// <summary>
        /// Each Dispose call runs the callback again; if Return was never called it receives
        /// default(T).
        /// </summary>
        public void Dispose()
        {
            OnDispose(Value);
        }
    }

}
