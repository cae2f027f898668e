using System;
using System.Collections.Generic;

namespace Siemens.Collaboration.Net.Extensions
{
    /// <summary>
    /// Disposes everything added to it at once, the last added first.
    /// </summary>
    public class DisposableContainer : IDisposable
    {
        private readonly Stack<IDisposable> m_disposables = new Stack<IDisposable>();

        public void Add(IDisposable disposable)
        {
            lock (m_disposables) m_disposables.Push(disposable);
        }

        public void Dispose()
        {
            lock (m_disposables)
            {
                while (m_disposables.Count > 0) m_disposables.Pop().Dispose();
            }
        }
    }
}
