/*
 * Hosts Cast, which turns a failed runtime cast into an exception carrying both type names, and
 * Events, which wraps a source in an EventContainer. It also keeps obsolete, editor-hidden copies
 * of As, To and ToEnumerable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Collaboration.Net.Extensions;

namespace Siemens.Collaboration.Net.CoreExtensions.ExplicitExtensions
{
    public static class ExplicitExtensions
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use .As<T>() from Conversion namespace instead.")]
        public static TSafeCast As<TSafeCast>(this TSafeCast instance)
        {
            return instance;
        }

        /// <summary>
        /// The operand is typed object, so only reference conversions and unboxing apply and
        /// user-defined conversions are never used. A boxed int cast to long fails, as does null
        /// cast to a value type; a null cast to a reference type returns null.
        /// </summary>
        public static TCast Cast<TCast>(this object instance, string additionalErrorMessage = null)
        {
            try
            {
                return (TCast) instance;
            }
            catch (Exception exception)
            {
                throw Api.Create.Exception(exception,
                    $"Could not cast type '{instance?.GetType()}' to '{typeof(TCast)}'. {additionalErrorMessage}.");
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use instance.To().Enumerable() instead.")]
        public static IEnumerable<T> ToEnumerable<T>(this T element, int count = 1, bool returnEmptyIfDefault = false)
        {
            // count and returnEmptyIfDefault are passed through unchanged to the container's
            // Enumerable.
            return element.To().Enumerable(count, returnEmptyIfDefault);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use .To() from Conversion namespace instead.")]
        public static IToContainer<T> To<T>(this T instance)
        {
            return new ToContainer<T>(instance);
        }

        /// <summary>
        /// A new EventContainer is created on every call; nothing is shared between calls.
        /// </summary>
        public static EventContainer<TSource> Events<TSource>(this TSource source) =>
            new EventContainer<TSource>(source);
    }
}
