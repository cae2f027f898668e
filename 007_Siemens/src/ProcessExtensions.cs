using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Siemens.Collaboration.Net;

/// <summary>
/// Process and port helpers of the process runner (global namespace, so every caller sees them).
/// </summary>
public static class ProcessExtensions
{
    /// <summary>The executable the process runs, or null when it cannot be read (e.g. a process of another user).</summary>
    public static FileInfo ExecutableFile(this Process process)
    {
        try
        {
            return process.MainModule?.FileName.ToFileInfo();
        }
        catch (Exception e) when (e is InvalidOperationException || e is System.ComponentModel.Win32Exception || e is NotSupportedException)
        {
            return null;
        }
    }

    /// <summary>Passes each line the process writes to standard output to onOutput.</summary>
    public static IDisposable OutputDataReceivedRegistration(this Process process, Action<string> onOutput)
        => DataReceivedRegistration(h => process.OutputDataReceived += h, h => process.OutputDataReceived -= h, onOutput);

    public static IDisposable ErrorDataReceivedRegistration(this Process process, Action<string> onError)
        => DataReceivedRegistration(h => process.ErrorDataReceived += h, h => process.ErrorDataReceived -= h, onError);

    /// <summary>
    /// The runner disposes the registration when the process exits, which can be before its output has been
    /// read: disposed before the end of the output, the handler stays until that end, so no line is lost.
    /// </summary>
    static IDisposable DataReceivedRegistration(Action<DataReceivedEventHandler> add, Action<DataReceivedEventHandler> remove, Action<string> onData)
    {
        var state = 0; // 1: disposed, 2: end of output seen
        DataReceivedEventHandler handler = null;
        handler = (_, e) =>
        {
            if (e.Data != null) onData(e.Data);
            else if (Interlocked.Exchange(ref state, 2) == 1) remove(handler);
        };
        add(handler);
        return Api.Create.Disposable(() => { if (Interlocked.Exchange(ref state, 1) == 2) remove(handler); });
    }

    public static IDisposable ExitedRegistration(this Process process, Action onExited)
    {
        EventHandler handler = (_, _) => onExited();
        process.Exited += handler;
        return Api.Create.Disposable(() => process.Exited -= handler);
    }

    /// <summary>
    /// Waits for the exit (without end when timeout is null) and returns the exit code. A process still running
    /// at the timeout is killed when killOnTimeout is set. With allowThrowException, a timeout or an exit code
    /// other than 0 and the allowed codes throws, with the text of getErrorMessage appended.
    /// </summary>
    public static int WaitForExit(this Process process, TimeSpan? timeout = null, bool killOnTimeout = true, bool allowThrowException = true,
        Func<string> getErrorMessage = null, params int[] allowedErrorCodes)
    {
        var milliseconds = timeout == null || timeout.Value.TotalMilliseconds >= int.MaxValue ? -1 : (int)timeout.Value.TotalMilliseconds;
        var fileName = process.StartInfo.FileName;
        var exited = process.WaitForExit(milliseconds);
        if (exited || killOnTimeout)
        {
            if (!exited) process.Kill();
            // Waiting without a timeout also lets the asynchronous output handlers finish; after a
            // kill the wait is bounded, since a child of the killed process may hold the output open.
            if (exited) process.WaitForExit(); else process.WaitForExit(1000);
        }

        if (!exited && allowThrowException)
        {
            throw Api.Create.Exception($"The process '{fileName}' did not exit within {timeout}. {getErrorMessage?.Invoke()}");
        }

        if (!exited && !killOnTimeout)
        {
            return -1;
        }

        var exitCode = process.ExitCode;
        if (exited && allowThrowException && exitCode != 0 && !(allowedErrorCodes ?? Array.Empty<int>()).Contains(exitCode))
        {
            throw Api.Create.Exception($"The process '{fileName}' exited with code {exitCode}. {getErrorMessage?.Invoke()}");
        }

        return exitCode;
    }

    /// <summary>True when nothing can listen on the end point (it is taken or reserved).</summary>
    public static bool IsPortBlocked(this IPEndPoint endPoint)
    {
        var listener = new TcpListener(endPoint);
        try
        {
            listener.Start();
            return false;
        }
        catch (SocketException)
        {
            return true;
        }
        finally
        {
            listener.Stop();
        }
    }
}
