using System.Collections.Generic;

namespace Siemens.Collaboration.Net.CoreExtensions.Collections
{
    /// <summary>
    /// A read-only list compared by its items, position by position.
    /// </summary>
    public interface IReadOnlyListRecord<T> : IReadOnlyList<T>
    {
    }
}
