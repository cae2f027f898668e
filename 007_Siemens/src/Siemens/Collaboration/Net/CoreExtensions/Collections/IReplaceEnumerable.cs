/*
 * An enumerable whose items can be replaced either by matching an old item or by index.
 */
using System.Collections.Generic;

namespace Siemens.Collaboration.Net.CoreExtensions.Collections
{
    public interface IReplaceEnumerable<T> 
        : IEnumerable<T>
    {
        void Replace(T oldItem, T newItem);
        void ReplaceAt(int index, T newItem);
    }
}
