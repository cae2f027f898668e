/*
 * DefaultOf ignores its provider and returns default(T); the attributes mark direct use of this
 * static class as an error.
 */
using System;

namespace Siemens.Collaboration.Net.Factory
{
    [Obsolete("Don't invoke extension methods by the extension class.", error: true)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static class DefaultOfProviderExtensions
    {
        public static T DefaultOf<T>(this IDefaultOfProvider provider)
        {
            return default;
        }
    }
}
