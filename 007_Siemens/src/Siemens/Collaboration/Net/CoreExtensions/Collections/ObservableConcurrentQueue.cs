using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace Siemens.Collaboration.Net.CoreExtensions.Collections
{
  /// <summary>
  /// A ConcurrentQueue that is rebuilt whole under a lock for any positional change. Enqueues
  /// take the same lock, so none goes into a queue that is being replaced.
  /// </summary>
  [Serializable]
  [System.Runtime.InteropServices.ComVisible(false)]
  internal class ObservableConcurrentQueue<T> : IObservableConcurrentCollection<T>, IList, IMoveRangeEnumerable<T>
  {
    public bool IsReadOnly { get; } = false;
    private bool ReturnNullOnOutOfRangeAccess { get; }
    private Action<(object, Action)> Dispatch { get; }
    public ObservableConcurrentQueue(IEnumerable<T> initialItems, bool returnNullOnOutOfRangeAccess, Action<(object, Action)> dispatch)
    {
      ReturnNullOnOutOfRangeAccess = returnNullOnOutOfRangeAccess;
      Dispatch = dispatch;
      m_innerCollection = CreateQueue(initialItems);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("For reflection / serialization purposes only. Don't change this constructor.", true)]
    public ObservableConcurrentQueue(IEnumerable<T> initialItems = null)
      : this(initialItems, false, null) { }

    private static ConcurrentQueue<T> CreateQueue(IEnumerable<T> initialItems = null)
    {
      return initialItems == null ? new ConcurrentQueue<T>() : new ConcurrentQueue<T>(initialItems);
    }

    public event NotifyCollectionChangedEventHandler CollectionChanged;
    private ConcurrentQueue<T> m_innerCollection;
    private readonly object m_lock = new object();
    /// <summary>
    /// Nesting depth of SuppressNotifications. Every scope holds the lock, so it silences only the
    /// thread that holds it; events are raised while it is zero or less, or on other threads, or
    /// when forced.
    /// </summary>
    private int suppressedCounter;

    private static EqualityComparer<T> Comparer { get; } = EqualityComparer<T>.Default;

    private IDisposable SuppressNotifications()
    {
      Interlocked.Increment(ref suppressedCounter);
      // Each scope must be disposed exactly once, or the counter stays raised and every later
      // event is swallowed.
      return Api.Create.Disposable(() => Interlocked.Decrement(ref suppressedCounter));
    }

    private void RaiseCollectionChangedEventOnDispatcher(NotifyCollectionChangedEventArgs e, bool forceOnSuppression = false)
    {
      if (forceOnSuppression || suppressedCounter <= 0 || !Monitor.IsEntered(m_lock))
      {
        this.HandleCollectionChanged(CollectionChanged, e, Dispatch);
      }
    }

    /// <summary>
    /// The new queue is built before the lock, so enumerating items never runs while the lock is
    /// held.
    /// </summary>
    public void Reset(IEnumerable<T> items, bool? disposeDisposableElements)
    {
      var newCollection = CreateQueue(items);
      lock (m_lock)
      {
        if (disposeDisposableElements ?? true)
        {
          // Except uses default equality, so items that are also in the new set are kept alive.
          // Except also removes duplicates, so an instance listed twice is disposed only once.
          m_innerCollection.Except(newCollection).OfType<IDisposable>()
            .ForEach(i => i.Dispose());
        }

        m_innerCollection = newCollection;
      }

      // The event is raised after the lock is released, so handlers that read the queue do not run
      // while it is held.
      RaiseCollectionChangedEventOnDispatcher(
        new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    public void Add(T item)
    {
      lock (m_lock)
      {
        m_innerCollection.Enqueue(item);
      }
      RaiseCollectionChangedEventOnDispatcher(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
    }

    public void InsertRange(int index, IEnumerable<T> items)
    {
      // Cached so that Any and ToList do not enumerate the source twice.
      var cachedItems = items.ToCachedEnumerable();
      if (cachedItems.Any())
      {
        Modify(q =>
        {
          var copy = q.ToList();
          copy.InsertRange(index, cachedItems);
          return copy;
        });
        RaiseCollectionChangedEventOnDispatcher(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, cachedItems.ToList(), index));
      }
    }

    public void AddRange(IEnumerable<T> items)
    {
      var cachedItems = items.ToCachedEnumerable();
      if (cachedItems.Any())
      {
        var list = cachedItems.ToList();
        lock (m_lock)
        {
          foreach (var element in list)
          {
            m_innerCollection.Enqueue(element);
          }
        }
        RaiseCollectionChangedEventOnDispatcher(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, list));
      }
    }

    int IList.Add(object value)
    {
      Add((T) value);
      // Reports Count minus 1, which under concurrent adds may not be this item's index.
      return Count - 1;
    }

    bool IList.Contains(object value)
    {
      return Contains((T) value);
    }

    public void Clear()
    {
      Reset(null, true);
    }

    int IList.IndexOf(object value)
    {
      return IndexOf((T) value);
    }

    public int IndexOf(T item)
    {
      var index = 0;
      foreach (var element in m_innerCollection.ToArray())
      {
        if (Comparer.Equals(item, element))
        {
          return index;
        }

        index++;
      }

      return -1;
    }

    public void Insert(int index, T value)
    {
      Modify(q =>
      {
        var copy = q.ToList();
        copy.Insert(index, value);
        return copy;
      });
      RaiseCollectionChangedEventOnDispatcher(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, value, index));
    }

    /// <summary>
    /// An out-of-range index removes nothing, yet it still raises a Remove event carrying
    /// default(T).
    /// </summary>
    public void RemoveAt(int index)
    {
      T item = default(T);
      Modify(q => q.Where((it, i) =>
        {
          if (i == index)
          {
            item = it;
            return false;
          }
          return true;
        }));
      RaiseCollectionChangedEventOnDispatcher(new NotifyCollectionChangedEventArgs(
          NotifyCollectionChangedAction.Remove, item, index));
    }

    public T this[int index]
    {
      // With the flag set, an out-of-range index returns default rather than throwing.
      get => ReturnNullOnOutOfRangeAccess ? m_innerCollection.ElementAtOrDefault(index) : m_innerCollection.ElementAt(index);
      set => Replace(value, default, index);
    }

    void IList.Insert(int index, object value)
    {
      Insert(index, (T) value);
    }

    /// <summary>
    /// The modification runs inside the lock, and its result is copied into a fresh queue. Lazy
    /// LINQ such as Where and Select is therefore fully evaluated here, before the event reads
    /// captured variables.
    /// </summary>
    private void Modify(Func<ConcurrentQueue<T>, IEnumerable<T>> modification)
    {
      lock (m_lock)
      {
        m_innerCollection = CreateQueue(modification(m_innerCollection));
      }
    }

    void IList.Remove(object value)
    {
      Remove((T) value);
    }

    object IList.this[int index]
    {
      get { return this[index]; }
      set { this[index] = (T) value; }
    }

    public bool Contains(T item)
    {
      var comparer = EqualityComparer<T>.Default;
      return this.Any(i => comparer.Equals(i, item));
    }

    public bool Remove(T item)
    {
      if (!Contains(item))
      {
        return false;
      }
      // Only the first equal occurrence is removed.
      Modify(o =>
      {
        var copy = o.ToList();
        copy.Remove(item);
        return copy;
      });
      RaiseCollectionChangedEventOnDispatcher(
        new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item));
      return true;
    }

    public bool RemoveRange(IEnumerable<T> items)
    {
      var cachedItems = items.EmptyIfNull().ToCachedEnumerable();
      if (cachedItems.Any())
      {
        var list = cachedItems.ToList();
        // Returns false, with no event, when none of the items is present.
        if (this.ContainsOneOf(list))
        {
          Modify(o =>
          {
            var copy = o.ToList();
            list.ForEach(i => copy.Remove(i));
            return copy;
          });
          RaiseCollectionChangedEventOnDispatcher(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, list));
          return true;
        }
      }
      return false;
    }

    void ICollection.CopyTo(Array array, int index)
    {
      ToArray().CopyTo(array, index);
    }

    /// <summary>
    /// Gets the number of elements contained in the <see cref="T:System.Collections.Concurrent.ConcurrentQueue`1"/>.
    /// </summary>
    /// <returns>
    /// The number of elements contained in the <see cref="T:System.Collections.Concurrent.ConcurrentQueue`1"/>.
    /// </returns>
    /// <filterpriority>1</filterpriority>
    public int Count => m_innerCollection.Count;

    /// <summary>
    /// SyncRoot is this wrapper, while the internal locks use a private object, so an external lock
    /// on SyncRoot does not block them.
    /// </summary>
    object ICollection.SyncRoot { get => this; }

    bool ICollection.IsSynchronized => true;

    bool IList.IsFixedSize => false;

    public bool IsEmpty => m_innerCollection.IsEmpty;

    /// <summary>
    /// oldIndex is captured before the move so that the Move event can carry both old and new positions.
    /// The list-level move's own notifications are suppressed.
    /// </summary>
    public void Move(T element, int index)
    {
      int oldIndex;
      lock (m_lock)
      {
        using (SuppressNotifications())
        {
          oldIndex = AsList.IndexOf(element);
          AsList.Move(element, index, false);
        }
      }
      RaiseCollectionChangedEventOnDispatcher(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, element, index, oldIndex));
    }
    /// <summary>
    /// Raises no Move event, because the list extension is told not to notify.
    /// </summary>
    public void MoveToEnd(T element)
    {
      lock (m_lock)
      {
        AsList.MoveToEnd(element, false);
      }
    }
    public T Move(int oldIndex, int newIndex)
    {
      T item;
      lock (m_lock)
      {
        using (SuppressNotifications())
        {
          item = AsList.Move(oldIndex, newIndex, false);
        }
      }
      RaiseCollectionChangedEventOnDispatcher(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, item, newIndex, oldIndex));
      return item;
    }
    /// <summary>
    /// Routes the IList extension methods back through this class, so each step rebuilds the queue
    /// via Modify.
    /// </summary>
    private IList<T> AsList { get => this; }
    IEnumerator<T> IEnumerable<T>.GetEnumerator()
    {
      return ((IEnumerable<T>)m_innerCollection).GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return ((System.Collections.IEnumerable)m_innerCollection).GetEnumerator();
    }

    /// <summary>
    /// Copies the elements stored in the <see cref="T:System.Collections.Concurrent.ConcurrentQueue`1"/> to a new array.
    /// </summary>
    /// <returns>
    /// A new array containing a snapshot of elements copied from the <see cref="T:System.Collections.Concurrent.ConcurrentQueue`1"/>.
    /// </returns>
    public T[] ToArray()
    {
      return m_innerCollection.ToArray();
    }

    /// <summary>
    /// Copies the <see cref="T:System.Collections.Concurrent.ConcurrentQueue`1"/> elements to an existing one-dimensional <see
    /// cref="T:System.Array"/>, starting at the specified array index.
    /// </summary>
    /// <param name="array">The one-dimensional array that is the destination of the elements copied from the
    /// <see cref="T:System.Collections.Concurrent.ConcurrentQueue`1"/>. The array must have zero-based indexing.</param>
    /// <param name="index">The zero-based index in <paramref name="array"/> at which copying
    /// begins.</param>
    /// <exception cref="T:System.ArgumentNullException">
    /// <paramref name="array"/> is a null reference (Nothing in Visual Basic).
    /// </exception>
    /// <exception cref="T:System.ArgumentOutOfRangeException">
    /// <paramref name="index"/> is less than zero.
    /// </exception>
    /// <exception cref="T:System.ArgumentException">
    /// <paramref name="index"/> is equal to or greater than the length of the <paramref name="array"/>
    /// -or- The number of elements in the source <see cref="T:System.Collections.Concurrent.ConcurrentQueue`1"/> is
    /// greater than the available space from <paramref name="index"/> to the end of the destination
    /// <paramref name="array"/>.
    /// </exception>
    public void CopyTo(T[] array, int index)
    {
      m_innerCollection.CopyTo(array, index);
    }

    public void Replace(T oldItem, T newItem)
    {
      Replace(newItem, oldItem, null);
    }

    public void ReplaceAt(int index, T newItem)
    {
      Replace(newItem, default, index);
    }
     
    /// <summary>
    /// Only the first match is replaced. With an index, oldItem is taken from that slot. Without
    /// one, the first equal item is used. If nothing matches, no event is raised.
    /// </summary>
    private void Replace(T newItem, T oldItem, int? index = null)
    {
      // Assigned inside Select, so it is valid only after Modify has materialised the sequence.
      int? replaceIndex = null; //small imperative island (needed to return the index, we conciously violate the "no side effect in lambda" rule here)
      Modify(q => q.Select((it, i) =>
       {
         if (replaceIndex == null && (index != null ? i == index : Comparer.Equals(it, oldItem)))
         {
           oldItem = it;
           replaceIndex = i;
           return newItem;
         }

         return it;
       }));
      if (replaceIndex.HasValue)
      {
        RaiseCollectionChangedEventOnDispatcher(new NotifyCollectionChangedEventArgs(
          NotifyCollectionChangedAction.Replace, newItem, oldItem, replaceIndex.Value));
      }
    }

    public void RaiseReset(bool forceOnSuppression = false)
    {
      RaiseCollectionChangedEventOnDispatcher(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), forceOnSuppression);
    }
    public T[] MoveRange(int insertionIndex, int startIndex, int endIndex)
    {
      // The event reports startIndex as the old index and insertionIndex as the new one for the
      // whole range.
      var range = Array.Empty<T>();
      lock (m_lock)
      {
        using (SuppressNotifications())
        {
          range = AsList.MoveRange(insertionIndex, startIndex, endIndex, false);
        }
      }

      RaiseCollectionChangedEventOnDispatcher(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, range, insertionIndex, startIndex));
      return range;
    }
  }
}
