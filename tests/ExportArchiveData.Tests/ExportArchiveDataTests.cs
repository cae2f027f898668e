using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using Service = ExportArchiveDataService.ExportArchiveDataService;

// Parts 003 (scheduler service, in-process behind the expiry check) and 002 (the exporter, run as
// its own exe). Logs go to MONO_EVENTLOG_TYPE=local:<folder>, one file per entry; the schedules
// folder is a temporary one given as the service's subfolder (CommonDocuments is "" on Mono).
// One class: the tests share the process-wide MONO_EVENTLOG_TYPE and run one after another.
public class ExportArchiveDataTests : IDisposable
{
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
    static readonly Type ProgramType = typeof(Service).Assembly.GetType("ExportArchiveDataService.Program");
    readonly string root = Path.Combine(Path.GetTempPath(), "ead-test-" + Guid.NewGuid().ToString("N"));
    readonly string logDir, schedules, subdir;

    public ExportArchiveDataTests()
    {
        logDir = Path.Combine(root, "log");
        schedules = Path.Combine(root, "Schedules");
        // "" + @"\" + subdir maps to the folder above under MONO_IOMAP=all.
        subdir = schedules.TrimStart('/').Replace('/', '\\');
        Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + logDir);
    }

    public void Dispose() { if (Directory.Exists(root)) Directory.Delete(root, true); }

    string[] Log(string log) => Directory.Exists(Path.Combine(logDir, log))
        ? Directory.GetFiles(Path.Combine(logDir, log), "*.log")
            .OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f))).Select(File.ReadAllText).ToArray()
        : new string[0];

    static void Has(string[] log, string type, string text) =>
        Assert.Contains(log, e => e.Contains("EntryType: " + type + "\n") && e.Contains(text));

    static object Call(Type t, object target, string name, params object[] args) =>
        t.GetMethod(name, Any).Invoke(target, args);

    static object Field(Type t, object target, string name) => t.GetField(name, Any).GetValue(target);

    string Template(string name, bool running)
    {
        Directory.CreateDirectory(schedules);
        string file = Path.Combine(schedules, name);
        File.WriteAllText(file, "{\"IsRunning\":" + (running ? "true" : "false") +
            ",\"NextRun\":\"2020-01-13T06:00:00\",\"ResultFile\":\"" + Path.Combine(root, "out", "Weekly.csv") +
            "\",\"TagNames\":[\"Plant\\\\Tank_1.Level\"],\"DtFrom\":\"2020-01-06T00:00:00\",\"DtTo\":\"2020-01-13T00:00:00\"}");
        return file;
    }

    // The installer installs the service under the name it runs with, and sets up
    // the event source the service logs to.
    [Fact]
    public void InstallerInstallsTheServiceUnderItsOwnName()
    {
        using (var installer = new ExportArchiveDataService.ProjectInstaller())
        {
            // Checked before the service exists, whose constructor creates the same source.
            Assert.True(EventLog.SourceExists("EAD_Scheduler"));
            using (var svc = new Service(false, subdir))
                Assert.Equal(svc.ServiceName, installer.Installers.OfType<System.ServiceProcess.ServiceInstaller>().Single().ServiceName);
            Assert.Contains(installer.Installers.Cast<object>(), i => i is System.ServiceProcess.ServiceProcessInstaller);
        }
    }

    // Service start creates the schedules folder, logs the start and runs the 20 s timer;
    // an expired subscription (bStopExecuting true) stops it again at once.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ServiceStartCreatesFolderLogsAndStopsWhenExpired(bool expired)
    {
        using (var svc = new Service(expired, subdir))
        {
            Call(typeof(Service), svc, "OnStart", (object)new string[0]);
            var timer = (System.Timers.Timer)Field(typeof(Service), svc, "timer");
            Assert.Equal(!expired, timer.Enabled);
            timer.Stop();
        }
        Assert.True(Directory.Exists(schedules));
        string[] log = Log("EAD_Scheduler_Log");
        Has(log, "4", "Export Archive Data Scheduler service started");
        Has(log, "4", "Schedules subdirectory has been created");
        Assert.Equal(expired, log.Any(e => e.Contains("service stopped")));
    }

    // Service start-up: ResetIsRunning clears IsRunning left by an interrupted run and skips
    // files that are not JSON or empty.
    [Fact]
    public void ResetIsRunningClearsLeftFlagsAndSkipsBadFiles()
    {
        string running = Template("Weekly.json", true), idle = Template("Idle.json", false);
        File.WriteAllText(Path.Combine(schedules, "Broken.json"), "not json");
        File.WriteAllText(Path.Combine(schedules, "Empty.json"), "");
        string idleText = File.ReadAllText(idle);
        var field = ProgramType.GetField("subdirSchedules", Any);
        object saved = field.GetValue(null);
        field.SetValue(null, subdir);
        try { Call(ProgramType, null, "ResetIsRunning"); } finally { field.SetValue(null, saved); }

        var json = JObject.Parse(File.ReadAllText(running));
        Assert.False((bool)json["IsRunning"]);
        Assert.Equal(new DateTime(2020, 1, 6), (DateTime)json["DtFrom"]);
        Assert.Equal(idleText, File.ReadAllText(idle));
        Assert.Equal("not json", File.ReadAllText(Path.Combine(schedules, "Broken.json")));
        Assert.Equal("", File.ReadAllText(Path.Combine(schedules, "Empty.json")));
    }

    // The service tick's WinCC check cannot reach WinCC (no COM under Mono), logs why and
    // goes to sleep; no due schedule is started.
    [Fact]
    public void TickWithoutWinccLogsAndStartsNothing()
    {
        string due = Template("Due.json", false), before = File.ReadAllText(due);
        using (var svc = new Service(false, subdir))
        {
            Call(typeof(Service), svc, "OnStart", (object)new string[0]);
            ((System.Timers.Timer)Field(typeof(Service), svc, "timer")).Stop();
            typeof(Service).GetField("bWinccActive", Any).SetValue(svc, true);
            Call(typeof(Service), svc, "OnTimer", null, null);
            Assert.False((bool)Field(typeof(Service), svc, "bWinccActive"));
        }
        string[] log = Log("EAD_Scheduler_Log");
        Has(log, "1", "Unmanaged activation is not supported");
        Has(log, "4", "WinCC Runtime is NOT active...Scheduler is going to sleep");
        Assert.Equal(before, File.ReadAllText(due));
    }

    // Service watchdog: with two helper processes running, the one watched is killed once
    // it is older than the limit.
    [Fact]
    public void TickKillsAnOverdueHelperOfTwo()
    {
        string exe = Path.Combine(root, "ExportArchiveDataAuto");
        Directory.CreateDirectory(root);
        File.Copy("/bin/sleep", exe);
        var helpers = new[] { Process.Start(exe, "60"), Process.Start(exe, "60") };
        try
        {
            Thread.Sleep(6500);
            using (var svc = new Service(false, subdir))
            {
                typeof(Service).GetField("dblRunMaxMinutes", Any).SetValue(svc, 0.1);
                for (int i = 0; i < 3; i++) Call(typeof(Service), svc, "OnTimer", null, null);
            }
            Has(Log("EAD_Scheduler_Log"), "1", "ExportArchiveDataAuto process killed automatically");
        }
        finally { foreach (var p in helpers) { if (!p.HasExited) p.Kill(); p.Dispose(); } }
    }

    // The subscription reminder logs a warning with the expiry date and sets the
    // reminder interval to 10 minutes.
    [Fact]
    public void SubscriptionReminderWarnsWithExpiryDate()
    {
        ProgramType.GetField("dtExpireDate", Any).SetValue(null, new DateTime(2030, 5, 1));
        Call(ProgramType, null, "OnSubscriptionTimer", null, null);
        Has(Log("EAD_Scheduler_Log"), "2", "is ending on 2030-05-01");
        Assert.Equal(600000.0, ((System.Timers.Timer)Field(ProgramType, null, "timerSubscriptionInfo")).Interval);
    }

    string[] RunExporter(params string[] args)
    {
        string exe = Path.Combine(Path.GetDirectoryName(typeof(ExportArchiveDataTests).Assembly.Location), "ExportArchiveDataAuto.exe");
        var psi = new ProcessStartInfo("mono", "\"" + exe + "\"" + string.Concat(args.Select(a => " \"" + a + "\"")))
            { UseShellExecute = false };
        psi.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + logDir;
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        using (var p = Process.Start(psi))
            Assert.True(p.WaitForExit(60000));
        return Log("EAD_Auto_Log");
    }

    // Exporter: the UTC bounds are written in the query's yyyy-MM-dd HH:mm:ss form.
    [Fact]
    public void ConvertToUtcGivesQueryFormat()
    {
        var helper = Type.GetType("ArchiveDataControlLibrary.HelperClass, ExportArchiveDataAuto");
        var local = new DateTime(2020, 3, 5, 7, 4, 9, DateTimeKind.Local);
        Assert.Equal(local.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
            Call(helper, Activator.CreateInstance(helper), "ConvertToUtc", local));
    }

    // Exporter: a result file that cannot be created fails the export, so the run
    // does not move the window on.
    [Fact]
    public void ExportToMissingFolderFails()
    {
        var program = Type.GetType("ExportArchiveDataAuto.Program, ExportArchiveDataAuto");
        program.GetField("_eventLog1", Any).SetValue(null, new EventLog("EAD_Auto_Log", ".", "EAD_Auto_Log"));
        object New(string name) => Activator.CreateInstance(program.Assembly.GetType("ArchiveDataControlLibrary.HelperClasses." + name));
        object export = New("InfoWorkerExport");
        export.GetType().GetField("FileName").SetValue(export, Path.Combine(root, "out", "Weekly.csv"));
        Assert.Throws<TargetInvocationException>(() => Call(program, null, "ArchiveTagValuesToCsv", New("InfoWorker"), export));
        Has(Log("EAD_Auto_Log"), "1", "Exception in method: ArchiveTagValuesToCsv");
    }

    // Exporter: no argument or more than one logs one argument error and touches nothing.
    [Theory]
    [InlineData(0, "must be called with 1 parameters")]
    [InlineData(2, "2. param :  ")]
    public void ExporterArgumentErrorTouchesNothing(int count, string text)
    {
        string file = Template("Weekly.json", false), before = File.ReadAllText(file);
        string[] log = RunExporter(Enumerable.Repeat(file, count).ToArray());
        Assert.Single(log);
        Has(log, "1", "Argument error in call of ExportArchiveDataAuto.exe !");
        Has(log, "1", text);
        Assert.Equal(before, File.ReadAllText(file));
    }

    // Exporter: a run marks the template running, fails at the WinCC lookup (no COM here),
    // logs it, and writes the template back with IsRunning false and the window unchanged.
    [Fact]
    public void ExporterRunEndsInWinccErrorAndKeepsWindow()
    {
        string file = Template("Weekly.json", false);
        string[] log = RunExporter(file);
        Has(log, "4", "started with schedule template :\n\n" + file);
        Has(log, "1", "Unmanaged activation is not supported");
        Has(log, "1", "ExportArchiveDataAuto.exe finished with errors");
        string text = File.ReadAllText(file);
        Assert.Contains("\n  \"ViewChoice\": 0", text); // written back by the exporter, indented
        var json = JObject.Parse(text);
        Assert.False((bool)json["IsRunning"]);
        Assert.Equal(new DateTime(2020, 1, 6), (DateTime)json["DtFrom"]);
        Assert.Equal(new DateTime(2020, 1, 13), (DateTime)json["DtTo"]);
        Assert.Equal(new DateTime(2020, 1, 13, 6, 0, 0), (DateTime)json["NextRun"]);
        Assert.False(Directory.Exists(Path.Combine(root, "out")));
    }
}
