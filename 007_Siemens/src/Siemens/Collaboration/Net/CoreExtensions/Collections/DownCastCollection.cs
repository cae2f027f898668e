/*
 * Exposes a list of a derived item type as a collection of its base type TTarget, forwarding every
 * call to the wrapped list. Reads hand items out as TTarget directly, while writes cast each
 * incoming TTarget down to TItem, so passing an item of another TTarget subtype throws
 * InvalidCastException. Range, move, replace and reset calls are passed to extension methods on
 * the inner list. Change events and IsEmpty use the inner list's own support when it offers it.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Siemens.Collaboration.Net.CoreExtensions.Collections
{
  /// <summary>
  /// Simple downcast wrapper around a list of a derived item type
  /// </summary>
  internal class DownCastCollection<TItem, TTarget> : IObservableConcurrentCollection<TTarget>, ISortableCollection<TTarget> 
    where TItem : TTarget
  {
    private readonly IList<TItem> innerList;

    public DownCastCollection(IList<TItem> innerList)
    {
      this.innerList = innerList;
    }

    #region IList
    public TTarget this[int index]
    {
      get => innerList[index];
      set => innerList[index] = (TItem)value;
    }
    #endregion

    #region IConcurrentCollection
    /// <summary>
    /// Falls back to Count == 0 when the inner list does not implement
    /// IConcurrentCollection&lt;TItem&gt;; a plain list holding 0 items therefore yields true.
    /// </summary>
    public bool IsEmpty => (innerList as IConcurrentCollection<TItem>)?.IsEmpty ?? innerList.Count == 0;

    public int Count => innerList.Count;

    public bool IsReadOnly => innerList.IsReadOnly;

    /// <summary>
    /// Handlers are attached to and detached from the inner list itself; if it does not implement
    /// INotifyCollectionChanged, both do nothing and no events ever arrive.
    /// </summary>
    public event NotifyCollectionChangedEventHandler CollectionChanged
    {
      add
      {
        if (innerList is INotifyCollectionChanged observable)
        {
          observable.CollectionChanged += value;
        }
      }
      remove
      {
        if (innerList is INotifyCollectionChanged observable)
        {
          observable.CollectionChanged -= value;
        }
      }
    }

    public void Add(TTarget item) => innerList.Add((TItem) item);
    public void AddRange(IEnumerable<TTarget> items) => innerList.AddRange(items?.Cast<TItem>());
    public void Clear() => innerList.Clear();
    public bool Contains(TTarget item) => innerList.Contains((TItem) item);
    /// <summary>
    /// Copies by index: with arrayIndex 2 and three items, array slots 2, 3 and 4 are written, so
    /// the array needs at least arrayIndex + Count slots or the indexer throws.
    /// </summary>
    public void CopyTo(TTarget[] array, int arrayIndex)
    {
      for (var i = 0; i < innerList.Count; i++)
      {
        array[arrayIndex + i] = innerList[i];
      }
    }
    public IEnumerator<TTarget> GetEnumerator() => innerList.Cast<TTarget>().GetEnumerator();
    public int IndexOf(TTarget item) => innerList.IndexOf((TItem) item);
    public void Insert(int index, TTarget item) => innerList.Insert(index, (TItem) item);
    public void InsertRange(int index, IEnumerable<TTarget> items) => innerList.InsertRange(index, items?.Cast<TItem>());
    public TTarget Move(int oldIndex, int newIndex) => innerList.Move(oldIndex, newIndex, true);
    public void Move(TTarget item, int index) => innerList.Move((TItem) item, index, true); 
    public void MoveRange(int insertionPoint, int startIndex, int endIndex) => innerList.MoveRange(insertionPoint, startIndex, endIndex, true);
    public void MoveToEnd(TTarget element) => innerList.MoveToEnd((TItem) element, true);
    /// <summary>
    /// Does nothing when the inner list is not an IResetableCollection&lt;TItem&gt;.
    /// </summary>
    public void RaiseReset(bool forceOnSuppression = false)
    {
      if(innerList is IResetableCollection<TItem> resetable)
      {
        resetable.RaiseReset(forceOnSuppression);
      }
    }
    public bool Remove(TTarget item) => innerList.Remove((TItem) item);
    public void RemoveAt(int index) => innerList.RemoveAt(index);
    public bool RemoveRange(IEnumerable<TTarget> items) => innerList.RemoveRange(items?.Cast<TItem>());
    public void Replace(TTarget oldItem, TTarget newItem) => innerList.Replace((TItem) oldItem, (TItem) newItem);
    public void ReplaceAt(int index, TTarget newItem) => innerList.ReplaceAt(index, (TItem) newItem);
    /// <summary>
    /// A null newItems is passed on as null rather than as an empty sequence.
    /// </summary>
    public void Reset(IEnumerable<TTarget> newItems = null, bool? disposeDisposableElements = true) => innerList.Reset(newItems?.Cast<TItem>(), disposeDisposableElements);
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => innerList.GetEnumerator();
    #endregion
  }
}
