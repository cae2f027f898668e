using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Siemens.Collaboration.Net.CoreExtensions.Collections;
using Xunit;

public class CollectionTests
{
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
        var cached = Source(log).ToCachedEnumerable(_ => disposed++);
        Assert.Equal(1, cached.First());
        Assert.Equal(new[] { 1, 2, 3 }, cached);
        Assert.Equal(new[] { 1, 2, 3 }, cached.ToList());
        Assert.Equal(new[] { "start", "read 1", "read 2", "read 3" }, log);
        Assert.Equal(1, disposed);
        Assert.Same(cached, cached.ToCachedEnumerable());
        Assert.Empty(new int[0].ToCachedEnumerable());

        var items = new[] { "a", "b" };
        var record = items.ToReadOnlyRecord();
        items[0] = "z";
        Assert.Equal(new[] { "a", "b" }, record);
        Assert.True(record.Equals(new[] { "a", "b" }.ToReadOnlyRecord()));
        Assert.Equal(record.GetHashCode(), new[] { "a", "b" }.ToReadOnlyRecord().GetHashCode());
        Assert.False(record.Equals(new[] { "b", "a" }.ToReadOnlyRecord()));
        Assert.True(new int[0].ToReadOnlyRecord().Equals(new int[0].ToReadOnlyRecord()));
    }

    [Fact]
    public void Move_GivesTheOrderOnLists()
    {
        var list = new List<char>("abcd");
        Assert.Equal('a', list.Move(0, 2));
        Assert.Equal("bcad", new string(list.ToArray()));
        list.Move('b', 4);
        Assert.Equal("cadb", new string(list.ToArray()));
        list.MoveToEnd('c');
        Assert.Equal("adbc", new string(list.ToArray()));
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

        var list = Digits();
        Assert.Equal(new[] { start, start + 1 }, list.MoveRange(insertion, start, end).Take(2));
        Assert.Equal(expected, Text(list));

        var observable = new ObservableCollection<int>(Digits());
        observable.MoveRange(insertion, start, end);
        Assert.Equal(expected, Text(observable));

        var queue = new ObservableConcurrentQueue<int>(Digits(), false, null);
        var events = new List<NotifyCollectionChangedAction>();
        queue.CollectionChanged += (s, e) => events.Add(e.Action);
        queue.MoveRange(insertion, start, end);
        Assert.Equal(expected, Text(queue));
        Assert.Equal(NotifyCollectionChangedAction.Move, Assert.Single(events));
    }

    [Fact]
    public void MoveRange_RangeTooLongOrSingleItem()
    {
        Assert.Throws<ArgumentOutOfRangeException>(() => Enumerable.Range(0, 10).ToList().MoveRange(8, 2, 4));
        var single = new List<int> { 1 };
        Assert.Empty(single.MoveRange(0, 0, 0));
        Assert.Equal(new[] { 1 }, single);
    }
}
