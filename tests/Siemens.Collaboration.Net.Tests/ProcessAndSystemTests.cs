/*
 * Runs real processes through the library's process runner, mostly bash scripts, and checks
 * captured output, exit-code rules, timeouts, missing executables, session cleanup and
 * command-line building. It then checks the shared system object for free ports, operating system
 * facts, folders and environment variables. Each test builds a ProcessRunInfo with fluent With
 * calls and only then starts it, so settings must be applied before StartAndWait, StartSession or
 * Execute. The tests assume a Linux host with bash at /bin/bash and /bin/sleep present.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Siemens.Collaboration;
using Siemens.Collaboration.Net;
using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.CoreExtensions.Extensions;
using Siemens.Collaboration.Net.Extensions;
using Xunit;

// Jobs 6 and 7: the process runner (bash here) and Api.Global.System().
public class ProcessAndSystemTests
{
    /// <summary>
    /// The quotes keep the whole script as the single argument that follows -c.
    /// </summary>
    static ProcessRunInfo Bash(string script) => "bash".ToProcessStartInfo("-c", script.SurroundWithQuotes()).WithOutput();

    class UnknownHost : IProcessExecutor // another machine, whose nslookup finds no such host (exit code 1)
    {
        /// <summary>
        /// Starts nothing. When ThrowException is unset or true it throws an exit-code-1 error,
        /// because the ?? makes null count as true. Only an explicit false returns an output with
        /// ExitCode 1, so both ways a failed lookup can come back are exercised.
        /// </summary>
        public ProcessOutput Execute(ProcessRunInfo runInfo)
            => runInfo.State.ThrowException ?? true ? throw Api.Create.Exception("exited with code 1") : new ProcessOutput { ExitCode = 1 };
    }

    [Fact]
    public void ProcessRunner_CapturesStandardAndErrorOutputAndExitCode()
    {
        for (var i = 0; i < 40; i++) // output lines once went missing when the process ended first
        {
            // All three values are compared as one tuple, so a failing run reports every mismatch
            // at once.
            var output = Bash("echo hello; echo oops 1>&2").StartAndWait();
            Assert.Equal(("hello", "oops", 0), (output.Standard.Trim(), output.Error.Trim(), output.ExitCode));
        }

        var log = new System.Collections.Generic.List<string>();
        // Execute on the local executor takes the same run info as StartAndWait, and the logging
        // callback receives each log line as text.
        var executed = Api.Global.System().Local().Execute(Bash("echo a; echo b").WithProcessLogging(log.Add));
        // Line endings are normalised so the check holds for any Environment.NewLine, and the
        // trailing newline shows the output is passed through untrimmed.
        Assert.Equal("a\nb\n", executed.Standard.Replace(Environment.NewLine, "\n"));
        Assert.Contains(log, l => l.Contains("started"));

        // Arguments set on the underlying StartInfo after the run info is built are still used
        // when it starts.
        var legacy = "echo".ToProcessStartInfo().WithOutput();
        legacy.State.StartInfo.Arguments = "legacy";
        Assert.Equal("legacy", legacy.StartAndWait().Standard.Trim());
    }

    [Fact]
    public void ProcessRunner_NonZeroExitCodeIsReturnedOnlyWhenAllowed()
    {
        // Exit code 3 is in the allowed set, so it is returned instead of thrown, while
        // WithThrowException(false) accepts any code.
        Assert.Equal(3, Bash("echo x; exit 3").WithAllowedErrorCodes(3, 4).StartAndWait().ExitCode);
        Assert.Equal(3, Bash("exit 3").WithThrowException(false).StartAndWait().ExitCode);

        // Code 3 is not in the allowed set {4}, so the run throws, and its message carries both
        // the code and the output captured before the exit.
        var error = Assert.Throws<ApiException>(() => Bash("echo partial; exit 3").WithAllowedErrorCodes(4).StartAndWait());
        Assert.Contains("code 3", error.Message);
        Assert.Contains("partial", error.Message);
    }

    [Fact]
    public void ProcessRunner_TimeoutKillsTheProcessAndThrows()
    {
        var watch = Stopwatch.StartNew();
        // A 1 second timeout races a 10 second sleep. The run must throw and end bash, and the 5
        // second bound below shows it did not wait for the sleep.
        var error = Assert.Throws<ApiException>(() => Bash("sleep 10; echo late").WithTimeout(1.Seconds()).StartAndWait());
        Assert.Contains("did not exit", error.Message);
        Assert.True(watch.Elapsed < 5.Seconds());
    }

    [Fact]
    public void ProcessRunner_MissingExecutable()
    {
        // ResolveExecutable yields null rather than throwing when no file is found.
        Assert.Null("no-such-tool".ToProcessStartInfo().ResolveExecutable());
        Assert.True("bash".ToProcessStartInfo().ResolveExecutable().Exists);
        // Starting an unresolvable executable surfaces the platform's Win32Exception, not an
        // ApiException.
        Assert.Throws<Win32Exception>(() => "no-such-tool".ToProcessStartInfo().WithOutput().StartAndWait());

        "no-such-tool".ToProcessStartInfo().WithThrowException(false).StartAndWait(out var started);
        // With ThrowException off, the failed start is reported through the out flag instead of an
        // exception.
        Assert.False(started);
    }

    [Fact]
    public void ProcessRunner_SessionKillsTheProcessOnDispose()
    {
        File.Copy("/bin/sleep", Path.Combine(Path.GetTempPath(), "sleepchild"), true); // a child of the shell, chosen by name
        // The 0.7 second sleep makes the child appear only after the session has started, so the
        // selector must wait for it. The trailing true leaves a command after the child, so bash
        // stays running as its parent.
        var shell = Bash($"sleep 0.7; PATH={Path.GetTempPath()}:$PATH; sleepchild 30; true").WithChildProcessSelector("sleepchild");
        // The same checks run on a plain process and on a shell whose session must track the
        // selected child.
        foreach (var run in new[] { "sleep".ToProcessStartInfo("30"), shell })
        {
            int id;
            using (var session = run.StartSession())
            {
                id = session.Value.Id;
                Assert.False(session.Value.HasExited);
                Assert.NotEqual("bash", session.Value.ProcessName); // the child, not the shell
            }

            // Polls for up to 5 seconds until no process has the id, giving the kill on dispose
            // time to take effect.
            Assert.True(Api.Create.Function(() => Process.GetProcesses().All(p => p.Id != id)).WaitUntilTrue(5.Seconds(), null, false));
        }
        File.Delete(Path.Combine(Path.GetTempPath(), "sleepchild"));
    }

    [Fact]
    public void ProcessRunner_CommandPromptAndShellExecute()
    {
        var legacy = "/opt/my tool".ToProcessStartInfo();
        legacy.State.StartInfo.Arguments = "-x";
        // The command prompt form wraps the whole command in /s /c with outer quotes, and it
        // quotes the path because the path holds a space.
        Assert.Equal("/bin/bash /s /c \" \"/opt/my tool\" -x \"", legacy.WithCommandPrompt().GetCommandLine());

        string handed = null; // read from the command prompt's output file once the process has exited
        "echo".ToProcessStartInfo("hi").WithShellExecute(true).WithOutputRedirection(s => handed = s).WithThrowException(false).StartAndWait();
        // The callback can run after StartAndWait returns, so the test polls for it.
        Assert.True(Api.Create.Function(() => handed != null).WaitUntilTrue(5.Seconds(), null, false));
    }

    [Fact]
    public void System_FreePortFoldersEnvironmentAndOs()
    {
        var system = Api.Global.System();
        // System() returns one shared instance, so state set on it, such as the binding below, is
        // seen by every caller.
        Assert.Same(system, Api.Global.System());

        // Each port is shown to be free by binding and releasing a loopback listener on it.
        foreach (var port in new[] { system.FindFreeTcpPort(), system.FindFreeWebTcpPort() })
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            listener.Stop();
        }

        Assert.Equal(OSPlatform.Linux, system.OperatingSystem());
        Assert.False(system.OperatingSystemIsWindows());
        Assert.Equal("/bin/bash", system.ShellInfo().execInfo.FullName);
        Assert.Equal(Environment.GetEnvironmentVariable("HOME"), system.HomeDirectory().FullName);
        Assert.Equal(Path.GetTempPath(), system.TempDirectory().FullName);
        var temp = system.GetTempFile();
        Assert.True(temp.Exists);
        temp.Delete();
        // TryResolveHostEntry runs through the executor defined above, whose failed lookup must
        // come back as false.
        Assert.False(new UnknownHost().TryResolveHostEntry("no-such-host.invalid", false));

        Environment.SetEnvironmentVariable("LIBRARY_TEST_SET", "value");
        Assert.Equal("value", system.GetEnvironmentVariable("LIBRARY_TEST_SET"));
        // Passing false turns a missing variable into null, while the default throws ApiException.
        Assert.Null(system.GetEnvironmentVariable("LIBRARY_TEST_UNSET", false));
        Assert.Throws<ApiException>(() => system.GetEnvironmentVariable("LIBRARY_TEST_UNSET"));
        // Until the returned handle is disposed, the bound function supplies values for variables
        // that are not set, here the name plus '!'.
        using (system.BindToEnvironmentVariableRequested(name => name + "!"))
        {
            Assert.Equal("LIBRARY_TEST_UNSET!", system.GetEnvironmentVariable("LIBRARY_TEST_UNSET"));
        }
    }
}
