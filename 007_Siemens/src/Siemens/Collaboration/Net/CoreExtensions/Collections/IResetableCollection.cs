using System;
using System.Collections.Generic;

namespace Siemens.Collaboration.Net.CoreExtensions.Collections
{
    /// <summary>
    /// A collection which can be resetted completly using Reset (e.g. in an UI.
    /// </summary>
    public interface IResetableCollection<in T>
    {
        /// <summary>
        /// The current items are removed.
        /// If a item is IDisposable, it is disposed.
        /// </summary>
        /// <param name="newItems">The items which shall be added after the reset (optional, null =nothing is added).</param>
        /// <param name="disposeDisposableElements">if set to <c>false</c> [dispose disposable elements].</param>
        void Reset(IEnumerable<T> newItems = null, bool? disposeDisposableElements = true);

        /// <summary>
        /// Raises an 'reset' change event even if there are no changes.
        /// </summary>
        /// <param name="forceOnSuppression">if set to <c>true</c> [force on suppression].</param>
        void RaiseReset(bool forceOnSuppression = false);
    }
}
