/*
 * Wraps a sequence under the container interfaces that extension methods target, and enumerates by
 * delegating to the stored Sequence. Apart from that sequence, the class holds no other state.
 */
using System;
using System.Collections.Generic;
using Siemens.Collaboration.Net.Extensions;

namespace Siemens.Collaboration.Net.CoreExtensions.Core
{
    internal class CollectionContainer<T> : IWhereContainer<T>, ISequenceContainer<T>, IHideObjectMembers,
        IEnumerable<T>, ISelectContainer<T>, IAsContainer<T>
    {
        public CollectionContainer(IEnumerable<T> sequence)
        {
            Sequence = sequence;
        }

        public IEnumerable<T> Sequence { get; }
        /// <summary>
        /// Each enumeration calls GetEnumerator on Sequence again, so a lazy LINQ query is re-run
        /// every time.
        /// </summary>
        public IEnumerator<T> GetEnumerator() => Sequence.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        Type IHideObjectMembers.GetType() => GetType();
    }
}
