using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Collaboration.Net;
using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.CoreExtensions.Collections;
using Siemens.Collaboration.Net.CoreExtensions.Core;
using Siemens.Collaboration.Net.Extensions;

/// <summary>
/// Enumerable and list helpers. (Inside this class the name Enumerable means the method below, so
/// LINQ's class is written System.Linq.Enumerable.)
/// </summary>
public static class EnumerableExtensions
{
    public static IEnumerable<T> Repeat<T>(T item, int count) => System.Linq.Enumerable.Repeat(item, count);

    /// <summary>
    /// The contained instance count times; none when returnEmptyIfDefault is set and it is default.
    /// </summary>
    public static IEnumerable<T> Enumerable<T>(this IToContainer<T> container, int count = 1, bool returnEmptyIfDefault = false)
        => returnEmptyIfDefault && EqualityComparer<T>.Default.Equals(container.Instance, default) ? System.Linq.Enumerable.Empty<T>() : Repeat(container.Instance, count);

    public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> source) => source ?? System.Linq.Enumerable.Empty<T>();

    /// <summary>
    /// Wraps the sequence for the Where-extensions of its item type (e.g. XElement Names, Values).
    /// </summary>
    public static IWhereContainer<T> Where<T>(this IEnumerable<T> source) => new CollectionContainer<T>(source);

    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source) action(item);
    }

    public static void ForEach<T>(this IEnumerable<T> source, Action<T, int> action)
    {
        var index = 0;
        foreach (var item in source) action(item, index++);
    }

    /// <summary>
    /// The first item matching the predicate; if there is none, an exception with the formatted message.
    /// </summary>
    public static T First<T>(this IEnumerable<T> source, Func<T, bool> predicate, string messagePattern, params object[] arguments)
    {
        foreach (var item in source)
        {
            if (predicate(item)) return item;
        }
        throw Api.Create.Exception(messagePattern, arguments);
    }

    /// <summary>
    /// The sequence without the given items (set difference, as LINQ's Except).
    /// </summary>
    public static IEnumerable<T> Except<T>(this IEnumerable<T> source, params T[] items) => System.Linq.Enumerable.Except(source, items);

    /// <summary>
    /// The sequence with the item inserted at index (at the end if the sequence is shorter).
    /// </summary>
    public static IEnumerable<T> Insert<T>(this IEnumerable<T> source, T item, int index) => source.Take(index).Concat(new[] { item }).Concat(source.Skip(index));

    /// <summary>
    /// The position of the first item equal (or, with referenceEquality, identical) to item; -1 if none.
    /// </summary>
    public static int IndexOf<T>(this IEnumerable<T> source, T item, bool referenceEquality)
    {
        var index = 0;
        foreach (var element in source)
        {
            if (referenceEquality ? ReferenceEquals(element, item) : EqualityComparer<T>.Default.Equals(element, item)) return index;
            index++;
        }
        return -1;
    }

    public static bool ContainsOneOf<T>(this IEnumerable<T> source, IEnumerable<T> items) => items.Any(source.Contains);

    /// <summary>
    /// Each item followed by all its descendants (depth first), children given by getChildren.
    /// </summary>
    public static IEnumerable<T> Flatten<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> getChildren)
        => source.SelectMany(item => new[] { item }.Concat(getChildren(item).EmptyIfNull().Flatten(getChildren)));

    /// <summary>
    /// The items' texts joined with the separator.
    /// </summary>
    public static string Aggregate<T>(this IEnumerable<T> source, string separator) => string.Join(separator, source);

    #region IList range helpers (a list that implements the operation itself does it)

    public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
    {
        if (list is IRangeOperationCollection<T> rangeCollection) rangeCollection.AddRange(items);
        else items.EmptyIfNull().ToList().ForEach(list.Add);
    }

    public static void InsertRange<T>(this IList<T> list, int index, IEnumerable<T> items)
    {
        if (list is IRangeOperationCollection<T> rangeCollection) rangeCollection.InsertRange(index, items);
        else items.EmptyIfNull().ToList().ForEach((item, i) => list.Insert(index + i, item));
    }

    /// <summary>
    /// Removes each item once; true if any was removed.
    /// </summary>
    public static bool RemoveRange<T>(this IList<T> list, IEnumerable<T> items)
    {
        if (list is IRangeOperationCollection<T> rangeCollection) return rangeCollection.RemoveRange(items);
        return items.EmptyIfNull().ToList().Select(list.Remove).ToList().Contains(true);
    }

    public static void Replace<T>(this IList<T> list, T oldItem, T newItem)
    {
        if (list is IReplaceEnumerable<T> replaceable) replaceable.Replace(oldItem, newItem);
        else if (list.IndexOf(oldItem) is var index && index >= 0) list[index] = newItem;
    }

    public static void ReplaceAt<T>(this IList<T> list, int index, T newItem)
    {
        if (list is IReplaceEnumerable<T> replaceable) replaceable.ReplaceAt(index, newItem);
        else list[index] = newItem;
    }

    /// <summary>
    /// Replaces all items by newItems; old disposable items not among the new ones are disposed
    /// unless disposeDisposableElements is false.
    /// </summary>
    public static void Reset<T>(this IList<T> list, IEnumerable<T> newItems = null, bool? disposeDisposableElements = true)
    {
        if (list is IResetableCollection<T> resetable)
        {
            resetable.Reset(newItems, disposeDisposableElements);
            return;
        }
        var items = newItems.EmptyIfNull().ToList();
        if (disposeDisposableElements ?? true) System.Linq.Enumerable.Except(list, items).OfType<IDisposable>().ToList().ForEach(d => d.Dispose());
        list.Clear();
        items.ForEach(list.Add);
    }

    /// <summary>
    /// The moves (item, target index) that, applied one after the other to source, give the order of
    /// target: each position is filled in turn from the items not yet placed. Positions already right
    /// give an instruction only with includeUnchanged.
    /// </summary>
    public static List<(T Value, int TargetIndex)> GetOptimizedMoveInstructionList<T>(this IList<T> target, IList<T> source, bool includeUnchanged)
    {
        var work = source.ToList();
        var instructions = new List<(T Value, int TargetIndex)>();
        var comparer = EqualityComparer<T>.Default;
        for (var i = 0; i < target.Count; i++)
        {
            var oldIndex = work.FindIndex(i, x => comparer.Equals(x, target[i]));
            if (oldIndex != i)
            {
                work.RemoveAt(oldIndex);
                work.Insert(i, target[i]);
            }
            if (oldIndex != i || includeUnchanged) instructions.Add((target[i], i));
        }
        return instructions;
    }

    #endregion

    public static IEnumerable<T> ToEmptyWhenNull<T>(this IEnumerable<T>? source) => source.EmptyIfNull();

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
}
