using System;

namespace Siemens.Collaboration.Net.CoreExtensions
{
  /// <summary>
  /// Defines a wrapper for a Disposable object
  /// </summary>
  public interface IDisposableWrapper<out T> : IDisposable
  {
    /// <summary>
    /// The item is covariant, and disposing the wrapper disposes what it holds.
    /// </summary>
    T Item { get; }
  }
}
