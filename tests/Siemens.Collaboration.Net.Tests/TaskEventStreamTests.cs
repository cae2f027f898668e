/*
 * Exercises concurrency and stream helpers. It covers a degree-limited runner for lazily created
 * tasks and awaiting a PropertyChanged event by name pattern, with timeout and handler removal. It
 * also covers terminator-framed messages written and read over a loopback TCP connection and
 * anonymous pipes, including a pipe closed mid-message. Each wait that could hang either gets a
 * timeout from the helper or runs inside Task.Run with a 5 second limit, so a failure ends the
 * test instead of blocking it. It ends with a hash taken over a stream.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.CoreExtensions.ExplicitExtensions;
using Siemens.Collaboration.Net.CoreExtensions.Extensions;
using Xunit;

// Jobs 14 and 10: tasks run in parallel, events awaited, framed messages over sockets and pipes.
public class TaskEventStreamTests
{
    class Notifier : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void Raise(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        /// <summary>
        /// Lets tests confirm that the awaiting helpers unsubscribe once they finish or time out.
        /// </summary>
        public bool HasHandlers => PropertyChanged != null;
    }

    class Later : SynchronizationContext // goes on a moment later, as a UI thread's message loop does
    {
        /// <summary>
        /// Post runs the callback 100 ms later on the thread pool, so continuations captured under
        /// this context resume late rather than inline.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state) => Task.Delay(100).ContinueWith(_ => d(state));
    }

    [Fact]
    public async Task Tasks_RunInParallelUpToTheDegreeAndWaitForAll()
    {
        int running = 0, most = 0;
        // Select is lazy, so no task starts until the runner enumerates it, which is what lets it
        // keep only three in flight.
        var tasks = Enumerable.Range(1, 6).Select(async i =>
        {
            var now = Interlocked.Increment(ref running);
            // Read, compare and store must happen together, which Interlocked alone does not give
            // for a maximum.
            lock (this) most = Math.Max(most, now);
            await 100.Milliseconds().SleepAsync();
            Interlocked.Decrement(ref running);
            return i * 2;
        });

        // Six 100 ms tasks at degree 3 run in two waves of three, and results come back in no
        // promised order, hence the sort.
        var results = await tasks.ToParallelExecutedTask(3);
        Assert.Equal(new[] { 2, 4, 6, 8, 10, 12 }, results.OrderBy(x => x));
        Assert.Equal(3, most);
        // Divide splits a TimeSpan: 10 s / 4 = 2.5 s.
        Assert.Equal(2500.Milliseconds(), 10.Seconds().Divide(4));
    }

    [Fact]
    public async Task Events_AwaitedByPatternOrTimeout()
    {
        var source = new Notifier();
        // The pattern holds a wildcard, so "Name" matches and "Other" does not, and the task
        // completes with the matching property name.
        var waiting = source.Events().AwaitPropertyChangedAsync("Na*", 5.Seconds());
        source.Raise("Other");
        Assert.False(waiting.IsCompleted);
        source.Raise("Name");
        Assert.Equal("Name", await waiting);
        Assert.False(source.HasHandlers);

        // With no matching event within 100 ms, the wait fails with an ApiException that names the
        // pattern, and the handler is still removed.
        var error = await Assert.ThrowsAsync<ApiException>(() => source.Events().AwaitPropertyChangedAsync("Missing", 100.Milliseconds()));
        Assert.Contains("'Missing' did not fire", error.Message);
        Assert.False(source.HasHandlers);

        var context = SynchronizationContext.Current;
        // Both waits are created under the delayed context, which is restored before raising, so
        // their continuations go through Later's Post.
        SynchronizationContext.SetSynchronizationContext(new Later());
#pragma warning disable CS0618 // the older helper; its change is raised twice before the wait goes on
        var both = new[] { source.AwaitPropertyChangedAsync("Name"), source.Events().AwaitPropertyChangedAsync("Name") };
#pragma warning restore CS0618
        SynchronizationContext.SetSynchronizationContext(context);
        source.Raise("Name");
        source.Raise("Name");
        Assert.Equal(new[] { "Name", "Name" }, await Task.WhenAll(both));
    }

    [Fact]
    public void Streams_FramedMessagesOverSocketAndPipe()
    {
        // Port 0 lets the system choose a free port, which is read back from LocalEndpoint.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        using var client = new TcpClient();
        client.Connect((IPEndPoint)listener.LocalEndpoint);
        using var server = listener.AcceptTcpClient();
        // Stopping the listener after the accept leaves both connected clients working.
        listener.Stop();

        // larger than the read buffer; one whose terminator is split over two reads
        foreach (var message in new[] { "begin" + new string('x', 30000), new string('y', 10238) })
        {
            // The true argument writes the end pattern after the bytes, so the reader finds where
            // the message stops without a length prefix.
            client.GetStream().Write(Encoding.UTF8.GetBytes(message), true);
            Assert.Equal(message, server.GetStream().ReadString(endPatternExpected: true));
        }

        using var pipeOut = new AnonymousPipeServerStream(PipeDirection.Out);
        using var pipeIn = new AnonymousPipeClientStream(PipeDirection.In, pipeOut.ClientSafePipeHandle);
        pipeOut.Write(Encoding.UTF8.GetBytes("framed"), true);
        // Read(true) returns the message bytes without the terminator.
        Assert.Equal("framed", Encoding.UTF8.GetString(pipeIn.Read(true)));

        var cutOut = new AnonymousPipeServerStream(PipeDirection.Out); // closed before the terminator
        using var cutIn = new AnonymousPipeClientStream(PipeDirection.In, cutOut.ClientSafePipeHandle);
        // No terminator is written, so the reader reaches end of stream first.
        cutOut.Write(Encoding.UTF8.GetBytes("cut"));
        cutOut.Dispose();
        // The read must fail, not wait, when the stream ends before the terminator. Task.Run turns
        // the failure into an AggregateException from Wait, and the 5 second limit keeps a hang
        // from blocking the test.
        Assert.Throws<AggregateException>(() => Task.Run(() => cutIn.Read(true)).Wait(5000));
        Assert.Throws<AggregateException>(() => Task.Run(() => cutIn.ReadAsync(true)).Wait(5000));
        // Two bytes are fewer than the four an int needs, so ReadStruct fails as well.
        Assert.Throws<AggregateException>(() => Task.Run(() => new MemoryStream(new byte[2]).ReadStruct<int>()).Wait(5000));

        // The hash is compared as hex with BitConverter's dashes removed, and the 16-byte expected
        // digest fixes which hash algorithm is in use.
        var hash = new MemoryStream(Encoding.UTF8.GetBytes("abc")).CreateHash();
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", BitConverter.ToString(hash).Replace("-", ""));
    }
}
