using System.Collections.Specialized;

namespace Siemens.Collaboration.Net.CoreExtensions.Collections
{
    /// <summary>
    /// A concurrent collection that reports its changes and moves items itself.
    /// </summary>
    public interface IObservableConcurrentCollection<T> : IConcurrentCollection<T>, INotifyCollectionChanged, IMoveEnumerable<T>
    {
    }
}
