/*
 * Declares tree nodes: IHasParent exposes a parent, and IHierarchyElement wraps an element with
 * its parent and children.
 */
using System.Collections.Generic;

namespace Siemens.Collaboration.Net.Extensions
{
    public interface IHasParent<out TParent>
    {
        TParent Parent
        {
            get;
        }
    }

    /// <summary>
    /// Parent is typed as IHierarchyElement&lt;T&gt; itself, so walking upward stays within the
    /// same node type.
    /// </summary>
    public interface IHierarchyElement<out T> : IHasParent<IHierarchyElement<T>>
    {
        T Element
        {
            get;
        }

        IEnumerable<IHierarchyElement<T>> Children
        {
            get;
        }
    }
}
