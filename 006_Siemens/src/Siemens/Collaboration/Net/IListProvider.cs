/*
 * An enumerable of items that also offers a non-generic IList view.
 */
using System.Collections;
using System.Collections.Generic;

namespace Siemens.Collaboration.Net
{
    public interface IListProvider<out TItem> : IEnumerable<TItem>
    {
        IList List { get; }
    }
}
