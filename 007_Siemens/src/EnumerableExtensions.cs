using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.CoreExtensions.Collections;

/// <summary>
/// Enumerable helpers. Global namespace, so every caller sees them.
/// </summary>
public static partial class EnumerableExtensions
{
    public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T>? source) => source ?? System.Linq.Enumerable.Empty<T>();

    public static IEnumerable<T> ToEmptyWhenNull<T>(this IEnumerable<T>? source) => source.EmptyIfNull();

    /// <summary>
    /// The sequence with item placed at index.
    /// </summary>
    public static IEnumerable<T> Insert<T>(this IEnumerable<T> source, T item, int index)
    {
        var list = source.ToList();
        list.Insert(index, item);
        return list;
    }

    /// <summary>
    /// The contained instance count times; no element at all for a default instance when returnEmptyIfDefault.
    /// </summary>
    public static IEnumerable<T> Enumerable<T>(this IToContainer<T> container, int count = 1, bool returnEmptyIfDefault = false)
        => returnEmptyIfDefault && EqualityComparer<T>.Default.Equals(container.Instance, default)
            ? System.Linq.Enumerable.Empty<T>()
            : System.Linq.Enumerable.Repeat(container.Instance, count);

    /// <summary>
    /// Same as CustomCollectionExtensions.ToCachedEnumerable (CustomCollectionExtensions.cs, not built yet):
    /// drop this one when that file is built.
    /// </summary>
    public static CachedEnumerable<T> ToCachedEnumerable<T>(this IEnumerable<T> enumerable, Action<IEnumerable<T>> onEnumeratorDispose = null)
        => enumerable as CachedEnumerable<T> ?? new CachedEnumerable<T>(enumerable, onEnumeratorDispose);
}
