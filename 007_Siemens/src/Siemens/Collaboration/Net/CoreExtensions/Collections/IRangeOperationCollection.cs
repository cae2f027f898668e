/*
 * Declares bulk insert, add and remove of item sequences, with RemoveRange reporting its outcome
 * as a bool.
 */
using System.Collections.Generic;

namespace Siemens.Collaboration.Net.CoreExtensions.Collections
{
    public interface IRangeOperationCollection<in T>
    {
        void InsertRange(int index, IEnumerable<T> items);

        void AddRange(IEnumerable<T> items);

        bool RemoveRange(IEnumerable<T> items);
    }
}
