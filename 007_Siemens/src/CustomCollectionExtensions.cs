using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Siemens.Collaboration.Net.CoreExtensions.Collections;
using Siemens.Collaboration.Net.CoreExtensions.Conversion;
using Siemens.Collaboration.Net.Extensions;

/// <summary>
/// static class with extension methods for custom collections
/// </summary>
public static class CustomCollectionExtensions
{
    /// <summary>
    /// Converts the <see cref="IEnumerable{T}"/> to the corresponding <see cref="IReadOnlyListRecord{T}"/> implementation.
    /// </summary>
    /// <typeparam name="T">The element type</typeparam>
    /// <param name="items">The items.</param>
    /// <returns>The converted <see cref="IReadOnlyListRecord{T}"/>. </returns>
    public static IReadOnlyListRecord<T> ToReadOnlyRecord<T>(this IEnumerable<T> items) => new ReadOnlyListRecord<T>(items.ToArray());

    /// <summary>
    /// Converts to a cached enumerable by using the <see cref="CachedEnumerable{TType}"/> class. If the instance is alreay an instance of <see cref="CachedEnumerable{TType}" />, this instance is returned.
    /// </summary>
    /// <typeparam name="T">The type of the elements included in the enumerable.</typeparam>
    /// <param name="enumerable">The actual bound enumerable.</param>
    /// <param name="onEnumeratorDispose">The optional on enumerator dispose action.</param>
    /// <returns>The <see cref="CachedEnumerable{TType}"/> instance.</returns>
    public static CachedEnumerable<T> ToCachedEnumerable<T>(this IEnumerable<T> enumerable, Action<IEnumerable<T>> onEnumeratorDispose = null)
    {
        // An existing cached enumerable is returned as is, and the dispose callback passed here is
        // then ignored.
        return enumerable as CachedEnumerable<T> ?? new CachedEnumerable<T>(enumerable, onEnumeratorDispose);
    }

    /// <summary>
    /// Moves to the end of the <see cref="ICollection{T}"/>.
    /// </summary>
    /// <typeparam name="T">The type of the elements included in the collection.</typeparam>
    /// <param name="collection">The collection.</param>
    /// <param name="element">The element.</param>
    /// <param name="checkForImplementation">Include check for optimized implementation of <see cref="IObservableConcurrentCollection{T}" />.</param>
    public static void MoveToEnd<T>(this IList<T> collection, T element, bool checkForImplementation = true)
    {
        IObservableConcurrentCollection<T> observableCollection;
        // The optimized collection type handles the move itself; otherwise the element is moved to
        // index Count - 1.
        if (checkForImplementation && (observableCollection = collection as IObservableConcurrentCollection<T>) != null)
        {
            observableCollection.MoveToEnd(element);
        }
        else
        {
            collection.Move(element, collection.Count - 1);
        }
    }

    /// <summary>
    /// Moves the specified element to the specified <paramref name="newIndex" /> in the <see cref="ICollection{T}" />.
    /// </summary>
    /// <typeparam name="T">The type of the elements included in the collection.</typeparam>
    /// <param name="collection">The collection.</param>
    /// <param name="element">The element.</param>
    /// <param name="newIndex">The new index.</param>
    /// <param name="checkForImplementation">Include check for optimized implementation of <see cref="IMoveEnumerable{T}" />.</param>
    public static void Move<T>(this IList<T> collection, T element, int newIndex, bool checkForImplementation = true)
    {
        IMoveEnumerable<T> customCollection;
        if (checkForImplementation && (customCollection = collection as IMoveEnumerable<T>) != null)
        {
            customCollection.Move(element, newIndex);
        }
        else
        {
            // IndexOf yields -1 for an absent element, which then reaches Move as an invalid old
            // index.
            var oldIndex = collection.IndexOf(element);

            collection.Move(oldIndex, newIndex, checkForImplementation);
        }
    }

    /// <summary>
    /// Moves the item from the <paramref name="oldIndex"/> to the specified <paramref name="newIndex" /> in the <see cref="ICollection{T}" />.
    /// </summary>
    /// <typeparam name="T">The type of the elements included in the collection.</typeparam>
    /// <param name="collection">The collection.</param>
    /// <param name="oldIndex">The old index of the element that should be moved. Must be between zero and the count of the <see cref="IList{T}"/>.</param>
    /// <param name="newIndex">The new index.</param>
    /// <param name="checkForImplementation">Include check for optimized implementation of <see cref="IObservableConcurrentCollection{T}" />.</param>
    /// <returns>The moved element.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown if the <paramref name="oldIndex"/> is higher than the count of <see cref="IList{T}"/> or if it is lower than zero.</exception>
    public static T Move<T>(this IList<T> collection, int oldIndex, int newIndex, bool checkForImplementation = true)
    {
        IObservableConcurrentCollection<T> observableCollection;
        // The check for an identical index is left to the specialized types; the
        // ObservableCollection branch runs even when both indices are equal.
        if (checkForImplementation && (observableCollection = collection as IObservableConcurrentCollection<T>) != null)
        {
            return observableCollection.Move(oldIndex, newIndex);
        }

        ObservableCollection<T> specializedCollection;

        if ((specializedCollection = collection as ObservableCollection<T>) != null)
        {
            // The element is read before moving because afterwards oldIndex may hold a different
            // item.
            var element = collection.ElementAt(oldIndex);

            specializedCollection.Move(oldIndex, newIndex);

            return element;
        }

        // A move to the same place changes nothing but still returns the element at that index.
        if (oldIndex == newIndex) { return collection.ElementAt(oldIndex); }

        var itemToMove = collection.ElementAt(oldIndex);

        // revesre offset if the last element is moved 
        var offset = collection.Count == newIndex ? newIndex - 1 : newIndex;

        collection.RemoveAt(oldIndex);
        collection.Insert(offset, itemToMove);

        return itemToMove;
    }

    /// <summary>
    /// Moves the range update semantics.
    /// </summary>
    /// <param name="collection">The collection.</param>
    /// <param name="insertionIndex">Index of the insertion.</param>
    /// <param name="startIndex">The start index.</param>
    /// <param name="endIndex">The end index.</param>
    /// <exception cref="ArgumentOutOfRangeException">Thrown if the the amount of elements lifted from current collection, based on the <paramref name="startIndex"/> and <paramref name="endIndex"/>, would lead to <see cref="IndexOutOfRangeException"/> while moved into new collection at <paramref name="insertionIndex"/>.</exception>
    public static T[] MoveRange<T>(this IList<T> collection, int insertionIndex, int startIndex, int endIndex, bool checkForImplementation = true)
    {
        // Inserting at the last index is always allowed; otherwise the range must fit between the
        // insertion point and the end. Example: count 10, insertion 7, range 2..5 (4 items) gives
        // 11 > 10 and throws.
        if (insertionIndex != (collection.Count - 1) && insertionIndex + (endIndex - startIndex + 1) > collection.Count)
        {
            throw new ArgumentOutOfRangeException($"It is not possible to move range ({startIndex}, {endIndex}) to a position {insertionIndex}, " +
                                                  $"because the lenght of the range is longer than the available space from the insertion point.");
        }

        IMoveRangeEnumerable<T> customCollection;
        if (checkForImplementation && (customCollection = collection as IMoveRangeEnumerable<T>) != null)
        {
            return customCollection.MoveRange(insertionIndex, startIndex, endIndex);
        }

        IMoveEnumerable<T> observableCollection;
        if (checkForImplementation && (observableCollection = collection as IMoveEnumerable<T>) != null)
        {
            // Observable types get the new order by replaying single moves, so they raise move
            // notifications instead of a remove and re-insert.
            return Perform((element, newIndex) => observableCollection.Move(element, newIndex));
        }

        ObservableCollection<T> specializedCollection;
        if (checkForImplementation && (specializedCollection = collection as ObservableCollection<T>) != null)
        {
            return Perform((element, newIndex) => specializedCollection.Move(specializedCollection.IndexOf(element), newIndex));
        }

        // Only the plain-list path treats an insertion at the range start as a no-op returning an
        // empty array; the specialized branches above still run.
        if (startIndex == insertionIndex)
        {
            return new T[0];
        }

        T[] Perform(Action<T, int> moveAction)
        {
            // The target order is worked out on a plain copy (checkForImplementation false), then
            // turned into move steps applied to the live collection.
            var copy = collection.ToList();

            copy.MoveRange(insertionIndex, startIndex, endIndex, false);

            // Each instruction is applied in sequence, so each target index refers to the
            // collection as changed by the steps before it.
            var moveInstructions = copy.GetOptimizedMoveInstructionList(collection, false);


            var movedItems = new T[moveInstructions.Count];

            var index = 0;
            foreach (var instruction in moveInstructions)
            {
                moveAction(instruction.Value, instruction.TargetIndex);
                movedItems[index] = instruction.Value;
                index++;
            }

            return movedItems.ToArray();
        }

        // The moved items are the inclusive range startIndex..endIndex; e.g. 2..4 gives 3 items.
        var result = collection.Skip(startIndex).Take(endIndex - startIndex + 1).ToArray();

        var newStartIndex = insertionIndex;

        if (collection.Count - 1 == insertionIndex)
        {
            // Inserting at the last index puts the range flush at the end; e.g. count 10 with 3
            // items starts at 7.
            newStartIndex = collection.Count - result.Length;
        }
        else if (insertionIndex + result.Length == collection.Count)
        {
            newStartIndex = insertionIndex;
        }

        // The range is removed by position before re-inserting, so the computed start refers to the
        // shortened list.
        result.ForEach(_ => collection.RemoveAt(startIndex));
        collection.InsertRange(newStartIndex, result);

        return result;
    }
}
