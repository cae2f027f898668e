/*
 * Runs the given action on the first Dispose only, and later calls do nothing. The generic variant
 * also carries a value.
 */
using System;

namespace Siemens.Collaboration.Net
{
    public class Disposable : IDisposable, ICloneable
    {
        private readonly Action m_onDispose;
        private bool m_isDisposed;

        public Disposable(Action onDispose)
        {
            this.m_onDispose = onDispose;
            this.m_isDisposed = false;
        }

        public void Dispose()
        {
            if (!this.m_isDisposed)
            {
                // The flag is set first, so a throwing or reentrant action never runs a second
                // time.
                this.m_isDisposed = true;
                this.m_onDispose();
            }
        }
        object ICloneable.Clone()
        {
            // The clone starts undisposed, so it can run the same action once more.
            return new Disposable(m_onDispose);
        }
    }

    public class Disposable<TValue> : Disposable, IDisposable<TValue>
    {
        public TValue Value { get; }
        public Disposable(TValue value, Action onDispose) : base(onDispose)
        {
            this.Value = value;
        }
    }
}
