/*
 * Wraps a bind callback and an unbind callback as an ICoreBinding, with the IsActive flag keeping
 * either callback from running twice in a row. Suppress unbinds quietly and returns a Disposable
 * that binds again, optionally raising Activated; Dispose unbinds without throwing.
 */
using System;

namespace Siemens.Collaboration.Net
{
    public class CoreBinding : ICoreBinding
    {
        private Action BindAction { get; }
        private Action UnbindAction { get; }

        public CoreBinding(Action bindAction, Action unbindAction, bool autoBind)
        {
            BindAction = bindAction;
            UnbindAction = unbindAction;
            // IsActive starts false, so this cannot throw, and Activated has no subscribers yet
            // when it is raised here.
            if (autoBind) { Bind(true, true); }
        }

        public void Dispose() => Unbind(false);

        public IDisposable Suppress(bool triggerActivatedOnDispose)
        {
            Unbind(false);
            return new Disposable(() => Bind(false, triggerActivatedOnDispose));
        }

        public static ICoreBinding Empty { get; } = new EmptyCoreBinding();

        /// <inheritdoc/>
        public bool IsActive { get; protected set; }
        public event Action Activated;

        public void Bind(bool throwOnBound, bool triggerEvent)
        {
            // With throwOnBound false, a second Bind does nothing, so BindAction runs at most once
            // per active period.
            if (IsActive && throwOnBound) throw new ApplicationException("The binding is already active");
            if (!IsActive)
            {
                BindAction();
                // The flag is set only after BindAction returns, so if that throws the binding
                // stays inactive.
                IsActive = true;
                if (triggerEvent) { Activated?.Invoke(); }
            }
        }

        public void Unbind(bool throwOnUnbound = true)
        {
            if (!IsActive && throwOnUnbound)
            {
                throw new ApplicationException("The binding is not active");
            }
            if (IsActive)
            {
                UnbindAction();
                IsActive = false;
            }
        }
    }
}
