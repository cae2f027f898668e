using System;
using System.Collections.Generic;

namespace Siemens.Collaboration.Net.Extensions
{
    /// <summary>
    /// Collects disposables (and cleanup actions) and disposes them together, the last added first.
    /// </summary>
    public class DisposableContainer : IDisposable
    {
        private readonly List<IDisposable> m_items = new List<IDisposable>();

        public void Add(IDisposable disposable)
        {
            lock (m_items) m_items.Add(disposable);
        }

        /// <summary>Adds to this container and returns it, so <c>container += item</c> keeps the same container.</summary>
        public static DisposableContainer operator +(DisposableContainer container, IDisposable disposable)
        {
            container.Add(disposable);
            return container;
        }

        public static DisposableContainer operator +(DisposableContainer container, Action onDispose)
            => container + new Disposable(onDispose);

        /// <summary>A new container holding the same items; adding to it leaves this one as it is.</summary>
        public DisposableContainer Clone()
        {
            var clone = new DisposableContainer();
            lock (m_items) clone.m_items.AddRange(m_items);
            return clone;
        }

        public void Dispose()
        {
            IDisposable[] items;
            lock (m_items)
            {
                items = m_items.ToArray();
                m_items.Clear();
            }
            for (var i = items.Length - 1; i >= 0; i--)
            {
                items[i]?.Dispose();
            }
        }
    }
}
