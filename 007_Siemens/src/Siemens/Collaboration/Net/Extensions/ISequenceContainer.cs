/*
 * An enumerable that also exposes a Sequence and implements IHideObjectMembers.
 */
using System.Collections.Generic;

namespace Siemens.Collaboration.Net.Extensions
{
    public interface ISequenceContainer<out T> : IEnumerable<T>, IHideObjectMembers
    {
        IEnumerable<T> Sequence { get; }
    }
}
