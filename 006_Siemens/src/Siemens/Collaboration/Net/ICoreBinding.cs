using System;

namespace Siemens.Collaboration.Net
{
    /// <summary>
    /// A binding between a subject and its observers to trigger an action on bind and unbind events
    /// </summary>
    public interface ICoreBinding : IDisposable
    {
        /// <summary>
        /// Returns a Disposable class which can be used to suppress the binding to restore it on the disposable's dispose
        /// </summary>
        IDisposable Suppress(bool triggerActivatedOnDispose = true);
        /// <summary>
        /// Returns if the binding is established
        /// </summary>
        bool IsActive { get; }
        /// <summary>
        /// Invoked when the binding is established
        /// </summary>
        event Action Activated;
        /// <summary>
        /// Activates the binding
        /// </summary>
        void Bind(bool throwOnBound = true, bool triggerEvent = true);
        /// <summary>
        /// Deactivates the binding
        /// </summary>
        void Unbind(bool throwOnUnbound = true);
    }
}
