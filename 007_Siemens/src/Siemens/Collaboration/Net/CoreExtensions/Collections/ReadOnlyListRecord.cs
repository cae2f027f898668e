/*
 * Stores a read-only copy of the given items and gives the record element-by-element,
 * order-sensitive equality.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace Siemens.Collaboration.Net.CoreExtensions.Collections;

internal sealed record ReadOnlyListRecord<T> : IReadOnlyListRecord<T>
{
    public ReadOnlyListRecord(params T[] items)
    {
        // Copying the params array keeps later changes to the caller's array out of this record.
        _items = items.ToList().AsReadOnly();
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IReadOnlyList<T> _items;

    public IReadOnlyList<T> Items
    {
        get => _items;
    }

    public IEnumerator<T> GetEnumerator()
    {
        return Items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public int Count
    {
        get { return Items.Count; }
    }

    public T this[int index]
    {
        get => Items[index];
    }

    public override int GetHashCode()
    {
        int result = -234897289;
        foreach (var item in Items)
        {
            // XOR ignores order, and an item that appears twice cancels itself, so {a, a} hashes
            // to the seed; equal lists still hash equally.
            result ^= EqualityComparer<T>.Default.GetHashCode(item);
        }
        return result;
    }

    public bool Equals(ReadOnlyListRecord<T>? other)
    {
        // Lists of different length are unequal before any element is compared.
        if (other == null ||
                    !(other.Count == this.Count))
            return false;
        for (int i = 0; i < Count; i++)
        {
            if (!EqualityComparer<T>.Default.Equals(other[i], this[i]))
                return false;
        }
        return true;
    }
}
