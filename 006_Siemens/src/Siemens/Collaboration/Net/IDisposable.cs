/*
 * A disposable that also exposes a covariant value through Value.
 */
using System;

namespace Siemens.Collaboration.Net
{
    public interface IDisposable<out TValue> : IDisposable
    {
        TValue Value { get; }
    }
}
