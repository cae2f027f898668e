/*
 * List contract combining sorting, reset, replace and range operations with a cheap emptiness
 * check.
 */
using System.Collections.Generic;

namespace Siemens.Collaboration.Net.CoreExtensions.Collections
{
  public interface IConcurrentCollection<T> : IList<T>, ISortableCollection<T>, IResetableCollection<T>, IReplaceEnumerable<T>, IRangeOperationCollection<T>
  {
    bool IsEmpty { get; }
  }
}
