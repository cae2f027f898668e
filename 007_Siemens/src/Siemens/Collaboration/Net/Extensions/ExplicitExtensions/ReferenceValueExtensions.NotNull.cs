using System;
using System.Linq;

// TEMPORARY (issue 5): a verbatim copy of NotNull from ReferenceValueExtensions.2.cs, which issue 6 brings
// into the build. The process runner and system extensions call NotNull. Delete this file when
// ReferenceValueExtensions.2.cs builds (the compiler reports the members twice: CS0111).
namespace Siemens.Collaboration.Net.Extensions.ExplicitExtensions
{
    public static partial class ReferenceValueExtensions
    {
        /// <summary>
        /// The struct overload unwraps Nullable&lt;T&gt;, so callers get T rather than T?.
        /// </summary>
        public static T NotNull<T>(this T? instance, string additionalErrorMessage = null, params object[] messageParameters) where T : struct
        {
            return instance.DoNotNull(additionalErrorMessage, messageParameters).Value;
        }

        public static T NotNull<T>(this T instance, string additionalErrorMessage = null, params object[] messageParameters) where T : class
        {
            return instance.DoNotNull(additionalErrorMessage, messageParameters);
        }

        static T DoNotNull<T>(this T instance, string additionalErrorMessage = null, params object[] messageParameters)
        {
            // object.Equals also handles Nullable<T> without a value, which boxes to null.
            if (object.Equals(instance, null))
            {
                var details = string.Empty;
                if (additionalErrorMessage != null)
                {
                    // The leading space separates the details from the fixed message.
                    details = string.Format(" " + additionalErrorMessage,
                        messageParameters.ToStringArray().OfType<object>().ToArray());
                }

                throw Api.Create.Exception("The instance of type '{0}' is null." + details, typeof(T));
            }

            return instance;
        }
    }
}
