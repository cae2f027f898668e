using System.Collections.Generic;

namespace Siemens.Collaboration.Net.CoreExtensions.Collections
{
  public interface IMoveEnumerable<T> : IEnumerable<T>
  {
    /// <summary>
    /// Move specific item to position index
    /// </summary>
    void Move(T item, int index);
  }

  public interface IMoveRangeEnumerable<T> : IEnumerable<T>
  {
    /// <summary>
    /// Returns the items that were moved, which are the positions from startIndex to endIndex.
    /// </summary>
    T[] MoveRange(int insertionPoint, int startIndex, int endIndex);
  }
}
