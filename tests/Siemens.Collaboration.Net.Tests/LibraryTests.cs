/*
 * Covers the log manager, method and section tracing, typed log entries, the object factory,
 * global state, the extendable cache and core bindings. Capture binds a list to the shared manager
 * for the length of one action, so a test sees only the entries logged inside it. Loggers are
 * fetched by string key. The first settings given for a key stay with it, so each theory row
 * builds its own key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Siemens.Collaboration.Net;
using Siemens.Collaboration.Net.Factory;
using Siemens.Collaboration.Net.Factory.Core;
using Siemens.Collaboration.Net.Factory.Mapping;
using Siemens.Collaboration.Net.Logging;
using Xunit;

// The log manager is one per process, so all tests sit in one class and run one after another.
public class LibraryTests
{
    /// <summary>
    /// This is the same instance that Api.Global.LogManager() returns, as checked further down.
    /// </summary>
    static readonly ILogManager Manager = Api.Global.LogManager();

    // Runs the action with a listener bound to LogEvent and returns what reached it.
    static List<ILogEntry> Capture(Action action)
    {
        var entries = new List<ILogEntry>();
        // Disposing the binding detaches the listener, so entries logged after Capture returns
        // never reach the list.
        using (Manager.BindTo(entries.Add)) action();
        return entries;
    }

    /// <summary>
    /// Loggers are looked up by key, and settings take effect only on the first call for that key.
    /// </summary>
    static ILogger Logger(string key, LoggerSettings settings = null) => Manager.GetLogger<object>(key, settings);

    [Fact]
    public void Logging_ReachesListenersAndConsoleWithCategoryAndType()
    {
        var log = Api.Global.Log();
        var entries = Capture(() => { log.Message("m {0}", 1); log.Warning("w"); log.Error("e {0}", "x"); });
        // Message is logged at Normal priority, Warning and Error at High, and format arguments
        // are filled in.
        Assert.Equal(new[] { "m 1|Message|Normal", "w|Warning|High", "e x|Error|High" },
            entries.Select(e => $"{e.Message}|{e.LogType}|{e.LogPriority}"));

        var (output, errors) = (new StringWriter(), new StringWriter());
        // Messages and warnings go to the first writer and errors to the second. A line reads as
        // the time, then <N> or <H> for the priority, then the category for the Db logger or the
        // log type for the global log.
        using (Manager.BindToConsole(writers: (output, errors)))
        {
            Logger("Db", new LoggerSettings("Db")).Message("query");
            log.Warning("slow");
            log.Error("broken");
        }
        Assert.Matches(@"^\[\d\d:\d\d:\d\d\.\d\d\] <N>\(Db\) query\r?\n\[.*\] <H>\(Warning\) slow\r?\n$", output.ToString());
        Assert.EndsWith("<H>(Error) broken" + Environment.NewLine, errors.ToString());

        // Another manager binds its own entries, and "only if none attached" asks that manager.
        var own = Api.Create.NewLogManager();
        var ownOutput = new StringWriter();
        using (Manager.BindTo(_ => { }))
        using (own.BindToConsole(bindOnlyIfNoLoggerAttached: true, writers: (ownOutput, ownOutput)))
            own.Log(log, LogType.Message, LogPriority.Normal, "own");
        Assert.EndsWith("own" + Environment.NewLine, ownOutput.ToString());
    }

    [Theory]
    [InlineData(LogPriority.High, LogType.Message, true, "w|e")]
    [InlineData(LogPriority.Low, LogType.Error, true, "e")]
    [InlineData(LogPriority.Low, LogType.Message, false, "")]
    public void Settings_FilterByPriorityTypeAndEnabled(LogPriority priority, LogType type, bool enabled, string expected)
    {
        // Row one drops the Normal-priority message, row two keeps only the Error type, and row
        // three is disabled and keeps nothing.
        var log = Logger("filter" + priority + type + enabled, new LoggerSettings("F", null, priority, type) { Enabled = enabled });
        var entries = Capture(() => { log.Message("m"); log.Warning("w"); log.Error("e"); });
        Assert.Equal(expected, string.Join("|", entries.Select(e => e.Message)));
    }

    [Fact]
    public void SuppressLogs_HoldsEntriesBackUnlessTheFilterLetsThemPass()
    {
        var log = Api.Global.Log();
        var entries = Capture(() =>
        {
            // Suppressed entries are held back and not delivered after the block ends either. A
            // filter lets through the entries it rejects, here the error.
            using (Manager.SuppressLogs()) log.Error("held");
            using (Manager.SuppressLogs(e => e.LogType != LogType.Error)) { log.Warning("held too"); log.Error("passes"); }
            log.Message("after");
        });
        Assert.Equal(new[] { "passes", "after" }, entries.Select(e => e.Message));
    }

    [Fact]
    public void ErrorWithException_LogsMessageAndExceptionText()
    {
        var log = Api.Global.Log();
        var ex = new InvalidOperationException("bad {value}");
        // Arguments are formatted. Without arguments the braces stay literal, and without any
        // message a fixed text is used. The exception text follows on a new line.
        var entries = Capture(() => { log.Error(ex, "Failed {0}", 7); log.Error(ex, "Failed {literally}"); log.Error(ex); });
        var nl = Environment.NewLine;
        Assert.Equal($"Failed 7{nl}{ex}", entries[0].Message);
        Assert.Equal($"Failed {{literally}}{nl}{ex}", entries[1].Message);
        Assert.Equal($"An error occured{nl}{ex}", entries[2].Message);
        Assert.All(entries, e => Assert.Equal(LogType.Error, e.LogType));
    }

    [Fact]
    public void GetLogger_SameKeyGivesTheSameLoggerAndKeepsItsFirstSettings()
    {
        // The second call's settings are ignored. WithCategory gives a logger that carries the new
        // category.
        var first = Logger("twice", new LoggerSettings("First"));
        var second = Logger("twice", new LoggerSettings("Second"));
        Assert.Same(first, second);
        Assert.Equal("First", second.Settings.Category);
        Assert.Equal("Other", first.WithCategory("Other").Settings.Category);
    }

    static int Add(int a, int b)
    {
        // Function logs the entry with its arguments. Return passes the result through and records
        // it. The using declaration logs the exit, with the result, when the method ends.
        using var result = Api.Global.Log().Function(Add, a, b);
        return result.Return(a + b);
    }

    static void Outer(string text)
    {
        // The Add call inside Action is logged three spaces deeper.
        using (Api.Global.Log().Action(Outer, text)) Add(1, 2);
    }

    [Fact]
    public void MethodTracing_LogsEntryAndExitIndentedByDepth()
    {
        // A refused call (parameter count not matching) leaves the depth as it was.
        var log = Api.Global.Log();
        // One value passed with an action that takes none is refused. The outer entry below is
        // still not indented, which shows the depth stayed the same.
        Assert.Throws<ArgumentException>(() => log.Manager.LogMethod<object>(log, "", 0, "", null, (Action)(() => { }), 1));
        var entries = Capture(() => Outer("{id}"));
        var id = Thread.CurrentThread.ManagedThreadId;
        // "{id}" is logged as plain text, not as a format item.
        Assert.Equal(new[]
        {
            $"> ({id}) Void Outer (String text = {{id}})",
            $"   > ({id}) Int32 Add (Int32 a = 1, Int32 b = 2)",
            $"   < ({id}) 3 = Int32 Add (Int32 a = 1, Int32 b = 2)",
            $"< ({id}) Void Outer (String text = {{id}})",
        }, entries.Select(e => e.Message));
    }

    [Fact]
    public void Section_LogsEnterAndExitAndTimesItForPerformanceListeners()
    {
        var log = Api.Global.Log();
        var timed = new List<SectionLogEntry>();
        List<ILogEntry> entries;
        // Only entries logged while the performance binding exists reach timed. The later section
        // outside it has a null Duration.
        using (Manager.BindToPerformanceLogs(timed.Add))
            entries = Capture(() => { using (log.Section(("Load {0}", "db"))) Thread.Sleep(20); });
        var untimed = Capture(() => { using (log.Section("Plain")) { } });

        var sections = entries.Cast<SectionLogEntry>().ToArray();
        Assert.Equal(new[] { true, false }, sections.Select(s => s.Enter));
        Assert.Equal(sections[0].SectionId, sections[1].SectionId);
        Assert.Equal("Enter: Load db", sections[0].Message);
        Assert.Matches(@"^Exit: Load db took '\d+ms'$", sections[1].Message);
        // The section slept 20 ms, and the timed Duration must be at least 15 ms.
        Assert.True(Assert.Single(timed).Duration >= TimeSpan.FromMilliseconds(15));
        Assert.Equal("Section", sections[0].Category);
        Assert.Null(((SectionLogEntry)untimed[1]).Duration);
    }

    [Fact]
    public void Attachments_AreLoggedAsTheirEntryTypes()
    {
        var log = Api.Global.Log();
        var png = new byte[] { 1, 2, 3 };
        Environment.SetEnvironmentVariable("LIBRARY_TEST_VAR", "secret");
        var entries = Capture(() =>
        {
            // Picture captures lazily: TakeScreenshot gives back the very array that was passed
            // in.
            log.Picture("pic {0}", () => png, 1);
            log.Screenshot("screen", 5, 6, 7, 8);
            log.File("file", png, "data");
            log.Link("/tmp/x.txt", LogType.Warning, "link {0}", "x");
            // The first four calls make entries 0 to 3, so this call makes entries 4 to 6, with
            // the filtered, upper-cased variable at 5.
            log.EnvironmentVariables(n => n == "LIBRARY_TEST_VAR", v => v.ToUpper());
        });
        var picture = (ScreenshotLogEntry)entries[0];
        Assert.Equal("pic 1", picture.Message);
        Assert.Same(png, picture.TakeScreenshot.TryCapture().Value.imageData);
        var screen = (ScreenshotLogEntry)entries[1];
        Assert.Equal((5, 6, 7, 8), (screen.OffsetX, screen.OffsetY, screen.Width, screen.Height));
        var file = (FileLogEntry)entries[2];
        Assert.Equal(("file", "data", png), (file.Message, file.FileName, file.FileData));
        var link = (LinkLogEntry)entries[3];
        Assert.Equal(("/tmp/x.txt", "link x", LogType.Warning), (link.FilePath, link.Message, link.LogType));
        Assert.Equal("LIBRARY_TEST_VAR: SECRET", entries[5].Message);
        Assert.Equal(7, entries.Count);
    }

    public interface IGreeter { string Name { get; } }
    /// <summary>
    /// Greeter is mapped to IGreeter both with and without a string parameter.
    /// IInitialize&lt;string&gt; receives that string after the object is created.
    /// </summary>
    public class Greeter : IGreeter, IFactoryMapping<Greeter, IGreeter>, IFactoryMapping<Greeter, IGreeter, string>, IInitialize<string>
    {
        public string Name { get; private set; } = "default";
        public void Initialize(string parameter) => Name = parameter;
    }

    [Fact]
    public void Factory_CreatesMappedObjectsAndLetsHandlersReplaceThem()
    {
        Assert.Equal("default", Api.Create.DefaultOf<Greeter>().Create<Greeter, IGreeter>().Name);
        Assert.Equal("init", Api.Create.DefaultOf<Greeter>().Create<Greeter, IGreeter, string>("init").Name);

        var replacement = new Greeter();
        // Setting ReplacedObject makes the factory return that object instead of a new one. The
        // event is static, so the handler is removed in finally.
        EventHandler<BeforeObjectCreateEventArgs<IGreeter>> handler = (s, e) => e.ReplacedObject = replacement;
        DefaultFactory<IGreeter>.BeforeObjectCreated += handler;
        try { Assert.Same(replacement, Api.Create.DefaultOf<Greeter>().Create<Greeter, IGreeter>()); }
        finally { DefaultFactory<IGreeter>.BeforeObjectCreated -= handler; }
    }

    [Fact]
    public void GlobalState_CachesPerKeyAndSharesOneInstance()
    {
        var calls = 0;
        // The value is made once and then cached, so calls stays at 1. An explicit key gets its
        // own entry.
        string Value() => Api.Global.Get(() => "v" + ++calls);
        Assert.Equal(("v1", "v1"), (Value(), Value()));
        Assert.Equal("other", Api.Global.Get(() => "other", "otherKey"));
        Assert.Same(Api.Global, Api.Create);
        Assert.Same(Api.Global.OptimizeStacktraceFactory(), Api.Global.OptimizeStacktraceFactory());
        Assert.Same(Api.Global.LogManager(), Manager);

        var cache = new ExtendableCache<string>();
        var changes = new List<(int, int)>();
        // Get stores the factory's 5. Setting 5 again reports nothing, and setting 6 reports the
        // old and new values, (5, 6).
        Assert.Equal(5, cache.Get("a", k => 5).Value);
        cache.Set("a", 5, onValueChanged: c => changes.Add(c));
        cache.Set("a", 6, onValueChanged: c => changes.Add(c));
        Assert.Equal(6, cache.Get<int>("a", k => 0).Value);
        Assert.Equal(new[] { (5, 6) }, changes);
    }

    [Fact]
    public void Bindings_BindUnbindSuppressAndDisposeOnce()
    {
        var log = new List<string>();
        // Disposing twice runs the action only once.
        var disposable = Api.Create.Disposable(() => log.Add("disposed"));
        disposable.Dispose(); disposable.Dispose();

        ICoreBinding binding = new CoreBinding(() => log.Add("bind"), () => log.Add("unbind"), true);
        var bindings = new CoreBindingCollection(binding, null) + new CoreBinding(() => log.Add("bind2"), () => log.Add("unbind2"), false);
        Assert.False(bindings.IsActive);
        // Bind brings both bindings into action, which logs "bind" and "bind2".
        bindings.Bind(false, true);
        Assert.True(bindings.IsActive);
        // Suppress unbinds for the block and binds again at its end, which adds "unbind" and
        // "bind" to the log.
        using (binding.Suppress()) Assert.False(binding.IsActive);
        // The binding is already bound again, and a further Bind throws ApplicationException.
        Assert.Throws<ApplicationException>(() => binding.Bind());
        // Disposing the collection unbinds both, the first binding before the second.
        bindings.Dispose();
        Assert.Equal("disposed,bind,bind2,unbind,bind,unbind,unbind2", string.Join(",", log));
    }
}
