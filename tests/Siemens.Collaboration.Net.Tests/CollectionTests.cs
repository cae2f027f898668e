/*
 * Exercises the collection helpers: a cached enumerable that reads its source at most once,
 * read-only records that compare by their items, the Move family on lists and observable
 * collections, and ObservableConcurrentQueue while other threads change it. Source writes each
 * step of its iteration to a log, so a test can count how often the underlying sequence is walked.
 * The thread tests use Probe, whose Equals runs a one-shot callback. It starts a second thread at
 * the moment the queue compares items, then joins with a timeout, so the outer call can continue
 * even if the other thread is waiting on it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.CoreExtensions.Collections;
using Xunit;

public class CollectionTests
{
    /// <summary>
    /// Being an iterator, it logs "start" only when enumeration begins, then one "read n" for each
    /// item pulled.
    /// </summary>
    static IEnumerable<int> Source(List<string> log)
    {
        log.Add("start");
        for (var i = 1; i <= 3; i++) { log.Add("read " + i); yield return i; }
    }

    [Fact]
    public void CachedEnumerable_ReadsSourceOnceAndRecordsCompareByItems()
    {
        var log = new List<string>();
        var disposed = 0;
        // The callback passed to ToCachedEnumerable is counted. Once the source has been read to
        // the end, it has run exactly once.
        var cached = Source(log).ToCachedEnumerable(_ => disposed++);
        // First pulls only item 1. The later full enumerations take the rest from the source a
        // single time, which is why the log shows "start" once.
        Assert.Equal(1, cached.First());
        Assert.Equal(new[] { 1, 2, 3 }, cached);
        Assert.Equal(new[] { 1, 2, 3 }, cached.ToList());
        Assert.Equal(new[] { "start", "read 1", "read 2", "read 3" }, log);
        Assert.Equal(1, disposed);
        // Caching an already cached sequence returns that same instance instead of wrapping it
        // again.
        Assert.Same(cached, cached.ToCachedEnumerable());
        Assert.Empty(new int[0].ToCachedEnumerable());
        var nested = new[] { 1, 2, 3 }.ToCachedEnumerable();
        // Enumerating the same cached sequence inside a Where over it still yields all three
        // items.
        Assert.Equal(new[] { 1, 2, 3 }, nested.Where(_ => nested.Skip(1).Any()));

        var items = new[] { "a", "b" };
        var record = items.ToReadOnlyRecord();
        // Changing the array after making the record leaves the record as it was.
        items[0] = "z";
        Assert.Equal(new[] { "a", "b" }, record);
        // Records compare and hash by their items in order. Null items are accepted when hashing.
        Assert.True(record.Equals(new[] { "a", "b" }.ToReadOnlyRecord()));
        Assert.Equal(record.GetHashCode(), new[] { "a", "b" }.ToReadOnlyRecord().GetHashCode());
        Assert.False(record.Equals(new[] { "b", "a" }.ToReadOnlyRecord()));
        Assert.True(new int[0].ToReadOnlyRecord().Equals(new int[0].ToReadOnlyRecord()));
        var withNull = new[] { "a", null };
        Assert.Contains(withNull.ToReadOnlyRecord(), new HashSet<object> { withNull.ToReadOnlyRecord() });
    }

    [Fact]
    public void Move_GivesTheOrderOnLists()
    {
        var list = new List<char>("abcd");
        // Move(0, 2) takes 'a' out of "abcd", giving "bcd", and puts it at index 2, giving "bcad".
        // It returns the moved item.
        Assert.Equal('a', list.Move(0, 2));
        Assert.Equal("bcad", new string(list.ToArray()));
        // Moving 'b' with target 4 leaves it last, giving "cadb". MoveToEnd('c') then turns "cadb"
        // into "adbc".
        list.Move('b', 4);
        Assert.Equal("cadb", new string(list.ToArray()));
        list.MoveToEnd('c');
        Assert.Equal("adbc", new string(list.ToArray()));
        var twice = new List<char>("abac");
        // MoveRange works by index: the second 'a', at index 2, goes to the front, so "abac"
        // becomes "aabc".
        twice.MoveRange(0, 2, 2);
        Assert.Equal("aabc", new string(twice.ToArray()));
    }

    [Theory]
    [InlineData(9, 2, 4, "0156789234")] // to the end
    [InlineData(0, 7, 9, "7890123456")] // to the start
    [InlineData(5, 0, 1, "2345601789")]
    [InlineData(7, 3, 4, "0125678349")] // behind the range
    public void MoveRange_SameOrderOnEveryCollectionKind(int insertion, int start, int end, string expected)
    {
        IList<int> Digits() => Enumerable.Range(0, 10).ToList();
        string Text(IEnumerable<int> c) => string.Concat(c);

        // The items are the digits 0 to 9, so the returned sequence starting with start and start
        // + 1 shows that it begins with the moved items.
        var list = Digits();
        Assert.Equal(new[] { start, start + 1 }, list.MoveRange(insertion, start, end).Take(2));
        Assert.Equal(expected, Text(list));

        // The same expected text is checked on a List, an ObservableCollection and the queue, so
        // all three must order the moved items the same way.
        var observable = new ObservableCollection<int>(Digits());
        observable.MoveRange(insertion, start, end);
        Assert.Equal(expected, Text(observable));

        var queue = new ObservableConcurrentQueue<int>(Digits(), false, null);
        var events = new List<NotifyCollectionChangedAction>();
        queue.CollectionChanged += (s, e) => events.Add(e.Action);
        queue.MoveRange(insertion, start, end);
        Assert.Equal(expected, Text(queue));
        // The queue reports the whole range as a single Move event, not one event per item.
        Assert.Equal(NotifyCollectionChangedAction.Move, Assert.Single(events));
    }

    [Fact]
    public void MoveRange_RangeTooLongOrSingleItem()
    {
        // These arguments throw ArgumentOutOfRangeException.
        Assert.Throws<ArgumentOutOfRangeException>(() => Enumerable.Range(0, 10).ToList().MoveRange(8, 2, 4));
        var single = new List<int> { 1 };
        // Moving the only item onto its own place returns an empty sequence and leaves the list as
        // it was.
        Assert.Empty(single.MoveRange(0, 0, 0));
        Assert.Equal(new[] { 1 }, single);
    }

    [Fact]
    public void ObservableConcurrentQueue_RemoveAndReplaceTouchOnlyTheirItems()
    {
        var queue = new ObservableConcurrentQueue<int>(new[] { 1, 2, 1, 3, 3 }, false, null);
        // Remove takes out only the first 1, and Replace(3, 4) changes only the first 3.
        queue.Remove(1);
        Assert.Equal(new[] { 2, 1, 3, 3 }, queue);
        queue.RemoveRange(new[] { 2 });
        Assert.Equal(new[] { 1, 3, 3 }, queue);
        queue.Replace(3, 4);
        Assert.Equal(new[] { 1, 4, 3 }, queue);
    }

    /// <summary>
    /// Equals runs Touch and then compares by reference. GetHashCode is always 0, so every
    /// comparison goes through Equals.
    /// </summary>
    sealed class Probe
    {
        public Action Touch;
        public override bool Equals(object other) { Touch?.Invoke(); return ReferenceEquals(this, other); }
        public override int GetHashCode() => 0;
    }

    /// <summary>
    /// The thread is returned without being joined. The caller decides whether to wait, and for how
    /// long.
    /// </summary>
    static Thread OnOtherThread(ThreadStart action)
    {
        var thread = new Thread(action);
        thread.Start();
        return thread;
    }

    [Fact]
    public void ObservableConcurrentQueue_KeepsWhatOtherThreadsDoMeanwhile()
    {
        Thread other = null, third = null;
        var p = new Probe();
        var queue = new ObservableConcurrentQueue<Probe>(new[] { p }, false, null);
        // Touch clears itself first, so it fires only once. While Replace is comparing, it adds an
        // item from another thread and waits at most 300 ms. A count of 2 shows that the item
        // added meanwhile is kept next to the replacement.
        p.Touch = () => { p.Touch = null; other = OnOtherThread(() => queue.Add(new Probe())); other.Join(300); };
        queue.Replace(p, new Probe());
        other.Join();
        Assert.Equal(2, queue.Count);

        var (p1, p2, z) = (new Probe(), new Probe(), new Probe());
        queue = new ObservableConcurrentQueue<Probe>(new[] { p1, p2 }, false, null);
        // Comparing p1 starts a second Replace on another thread, and comparing z starts an Insert
        // on a third. A count of 3 shows that neither change made during the first Replace is
        // lost.
        p1.Touch = () => { p1.Touch = null; other = OnOtherThread(() => queue.Replace(p2, new Probe())); other.Join(300); };
        z.Touch = () => { z.Touch = null; third = OnOtherThread(() => queue.Insert(0, new Probe())); third.Join(300); };
        queue.Replace(p1, z);
        other.Join();
        third.Join();
        Assert.Equal(3, queue.Count);

        var events = new List<NotifyCollectionChangedAction>();
        queue.CollectionChanged += (s, e) => events.Add(e.Action);
        // RaiseReset runs on another thread while Move is comparing, and it is joined without a
        // timeout, so the Reset has to finish while Move is still under way.
        z.Touch = () => { z.Touch = null; OnOtherThread(() => queue.RaiseReset()).Join(); };
        queue.Move(z, 0);
        Assert.Contains(NotifyCollectionChangedAction.Reset, events);
    }

    [Fact]
    public void ThreadStaticValue_AllCanBeReadWhileAnotherThreadSetsItsValue()
    {
        var value = new ThreadStaticValue<int> { Value = 1 };
        // All is enumerated while another thread sets its own value. Afterwards All holds both
        // threads' values.
        foreach (var _ in value.All) OnOtherThread(() => value.Value = 2).Join();
        Assert.Equal(new[] { 1, 2 }, value.All.OrderBy(v => v));
    }
}
