using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Collaboration.Net;
using Siemens.Collaboration.Net.CoreExtensions;

/// <summary>
/// Sequence helpers of the library (global namespace, so every caller sees them).
/// </summary>
public static class EnumerableExtensions
{
    /// <summary>The elements as text joined by the separator; an empty sequence gives "".</summary>
    public static string Aggregate<T>(this IEnumerable<T> source, string separator) => string.Join(separator, source);

    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source)
        {
            action(item);
        }
    }

    /// <summary>Null instead of an empty sequence.</summary>
    public static IEnumerable<T> NullIfEmpty<T>(this IEnumerable<T> source) => source != null && source.Any() ? source : null;

    /// <summary>The elements of first whose key is not among the keys of second.</summary>
    public static IEnumerable<T> Except<T, TKey>(this IEnumerable<T> first, IEnumerable<T> second, Func<T, TKey> keySelector)
    {
        var keys = new HashSet<TKey>(second.Select(keySelector));
        return first.Where(x => !keys.Contains(keySelector(x)));
    }

    /// <summary>The only element; none or several throw with the message.</summary>
    public static T Single<T>(this IEnumerable<T> source, string errorMessage) => source.Single(_ => true, errorMessage);

    public static T Single<T>(this IEnumerable<T> source, Func<T, bool> predicate, string errorMessage)
    {
        var found = source.Where(predicate).Take(2).ToArray();
        return found.Length == 1 ? found[0] : throw Api.Create.Exception(errorMessage);
    }

    /// <summary>The only element or default when there is none; several throw with the message.</summary>
    public static T SingleOrDefault<T>(this IEnumerable<T> source, string errorMessage) => source.SingleOrDefault(_ => true, errorMessage);

    public static T SingleOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate, string errorMessage)
    {
        var found = source.Where(predicate).Take(2).ToArray();
        return found.Length < 2 ? found.FirstOrDefault() : throw Api.Create.Exception(errorMessage);
    }

    /// <summary>The contained instance count times; nothing when returnEmptyIfDefault is set and it is default.</summary>
    public static IEnumerable<T> Enumerable<T>(this IToContainer<T> container, int count = 1, bool returnEmptyIfDefault = false)
        => returnEmptyIfDefault && EqualityComparer<T>.Default.Equals(container.Instance, default)
            ? System.Linq.Enumerable.Empty<T>()
            : System.Linq.Enumerable.Repeat(container.Instance, count);
}
