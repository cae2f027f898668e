using System;

namespace Siemens.Collaboration.Net
{
    /// <summary>
    /// A binding that does nothing on bind or unbind and always reports inactive.
    /// </summary>
    internal class EmptyCoreBinding : ICoreBinding
    {
        public void Dispose() { }

        /// <summary>
        /// There is nothing to restore, so the binding itself is returned as the restore handle.
        /// </summary>
        public IDisposable Suppress(bool triggerActivatedOnDispose = true) => this;

        public bool IsActive { get; } = false;

        public event Action Activated;

        public void Bind(bool throwOnBound = true, bool triggerEvent = true)
        {
            // Bind still raises Activated when asked, so subscribers run even though the binding
            // never becomes active.
            if (triggerEvent) { Activated?.Invoke(); }
        }

        public void Unbind(bool throwOnUnbound = true) { }
    }
}
