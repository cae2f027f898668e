namespace Siemens.Collaboration
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using Siemens.Collaboration.Net;
    using Siemens.Collaboration.Net.Extensions.ExplicitExtensions;
    using Siemens.Collaboration.Net.Extensions;
    using Siemens.Collaboration.Net.CoreExtensions.Extensions;
    using static Siemens.Collaboration.Net.Api;

    public static class ProcessRunInfoExtensions
    {
        public static FileInfo ResolveExecutable(this ProcessRunInfo runInfo)
        {
            return ResolveExecutable(runInfo.State.StartInfo.FileName);
        }

        private static FileInfo ResolveExecutable(this string commandOrFilePath)
        {
            if (commandOrFilePath.Contains(Path.DirectorySeparatorChar))
            {
                var executable = commandOrFilePath.ToFileInfo();
                return executable != null && executable.Exists ? executable : null;
            }

            var paths = Global.System().GetEnvironmentVariable("PATH", true, true);

            foreach (var path in paths.Split(Path.PathSeparator))
            {
                var fullPath = Path.Combine(path, commandOrFilePath);
                if (File.Exists(fullPath))
                    return fullPath.ToFileInfo();

                if (File.Exists(fullPath + ".exe"))
                {
                    return (fullPath + ".exe").ToFileInfo();
                }
            }

            return null;
        }

        public static Process[] GetProcessByExecutable(this FileInfo executable)
        {
            return Process.GetProcesses().Where(p => p.ExecutableFile()?.FullName == executable.FullName).ToArray();
        }

        public static ProcessRunInfo ToProcessStartInfo(this string shellCommandOrFileToExecute, params string[] arguments)
        {
            var startInfo = new ProcessStartInfo(shellCommandOrFileToExecute);

            var processInfo = new ProcessRunInfo();
            processInfo.State.StartInfo = startInfo;

            if (arguments != null)
            {
                processInfo.State.Arguments.AddRange(arguments);
            }

            return processInfo;
        }

        public static ProcessRunInfo WithInputRedirection(this ProcessRunInfo runInfo)
        {
            runInfo.State.StartInfo.RedirectStandardInput = true;

            return runInfo;
        }

        public static ProcessRunInfo WithOutputRedirection(this ProcessRunInfo runInfo, Action<string> standardOutput, Action<string> errorOutput = null)
        {
            runInfo.State.OnStandardOutput = runInfo.State.OnStandardOutput.Merge(standardOutput);
            runInfo.State.OnErrorOutput = runInfo.State.OnErrorOutput.Merge(errorOutput ?? standardOutput);
            return runInfo;
        }

        public static ProcessRunInfo WithProcessLogging(this ProcessRunInfo runInfo, Action<string> log)
        {
            if (runInfo.State.ProcessLoggingInitialized == false)
            {
                runInfo.State.ProcessLoggingInitialized = true;
                runInfo.State.LogMessage = log;

                log($"Prepare process run '{runInfo.State.StartInfo.FileName}' with arguments '{runInfo.State.StartInfo.Arguments.NullIfEmpty()  ?? runInfo.State.Arguments.Aggregate(" ")}'.");
            }
            return runInfo;
        }

        [Obsolete("Use with debugger instead.")]
        public static ProcessRunInfo WithDebuggerSignal(this ProcessRunInfo runInfo, bool? signalAttachment = null)
        {
            runInfo.State.WaitForDebugger = signalAttachment ?? Debugger.IsAttached;
            if (runInfo.State.WaitForDebugger)
            {
                runInfo.WithEnvironmentVariables((DebuggerSignalEnvVariableName, "true"));
            }
            else
            {
                runInfo.State.StartInfo.EnvironmentVariables.Remove(DebuggerSignalEnvVariableName);
            }

            return runInfo;
        }

        public static ProcessRunInfo WithChildProcessSelector(this ProcessRunInfo runInfo, Func<IEnumerable<Process>, Process> selectChildProcess = null, [System.Runtime.CompilerServices.CallerArgumentExpression("selectChildProcess")] string selectChildProcessExpression = null)
        {
            runInfo.State.LogMessage.Invoke($"  With {nameof(ProcessRunInfoState.ExpectedProcessName)} '{selectChildProcessExpression}'");
            runInfo.State.SelectChildProcess = selectChildProcess;

            return runInfo;
        }

        public static ProcessRunInfo WithChildProcessSelector(this ProcessRunInfo runInfo, string expectedChildProcessName = null)
        {
            runInfo.State.LogMessage.Invoke($"  With {nameof(ProcessRunInfoState.ExpectedProcessName)} '{expectedChildProcessName}'");
            runInfo.State.ExpectedProcessName = expectedChildProcessName;

            return runInfo;
        }

        public static ProcessRunInfo WithDebugger(this ProcessRunInfo runInfo, Action<Process> attachDebugger, bool? waitForDebugger = null)
        {
            runInfo.State.WaitForDebugger = waitForDebugger ?? Debugger.IsAttached;
            if (runInfo.State.WaitForDebugger)
            {
                runInfo.State.AttachDebugger = attachDebugger;
            }

            runInfo.State.LogMessage.Invoke($"  With {nameof(ProcessRunInfoState.WaitForDebugger)} '{runInfo.State.WaitForDebugger}'");
            if (runInfo.State.WaitForDebugger)
            {
                runInfo.WithEnvironmentVariables((DebuggerSignalEnvVariableName, "true"));
            }
            else
            {
                runInfo.State.StartInfo.EnvironmentVariables.Remove(DebuggerSignalEnvVariableName);
            }

            return runInfo;
        }

        public static ProcessRunInfo WithConfiguration(this ProcessRunInfo runInfo, Func<ProcessRunInfo, ProcessRunInfo> configure = null)
        {
            runInfo.State.LogMessage.Invoke($"  With Additional Configuration Set");
            configure?.Invoke(runInfo);
            return runInfo;
        }

        public static bool HasDebuggerSignal(this System.Diagnostics.ProcessStartInfo startInfo) => startInfo.EnvironmentVariables.ContainsKey(DebuggerSignalEnvVariableName);

        public static void WaitForDebuggerIfRequested(this IGlobal global, TimeSpan? timeout = null)
        {
            var signalValue = Global.System().GetEnvironmentVariable(DebuggerSignalEnvVariableName, false, true);
            if (signalValue?.TryToBoolean() == true)
            {
                var waitInSeconds = timeout ?? 10.Seconds();
                Create.Function(() => Debugger.IsAttached).WaitUntilTrue(
                    waitInSeconds, 500.Milliseconds(), true,
                    "The Debugger didn't attach within the given timeout");
            }
        }

        public static ProcessRunInfo WithUser(this ProcessRunInfo runInfo, string userName)
        {
            runInfo.State.StartInfo.Verb = "runas";
            runInfo.State.StartInfo.UserName = userName;
            runInfo.State.LogMessage.Invoke($"  With user {userName}");
            return runInfo;
        }

        public static ProcessRunInfo WithAllowedErrorCodes(this ProcessRunInfo runInfo, params int[] allowedErrorCodes)
        {
            runInfo.State.AllowedErrorCodes = allowedErrorCodes;
            runInfo.State.LogMessage.Invoke($"  With AllowedErrorCodes {allowedErrorCodes.Aggregate(", ")}");

            return runInfo;
        }

        public static ProcessRunInfo WithTimeout(this ProcessRunInfo runInfo, TimeSpan? timeout)
        {
            runInfo.State.Timeout = timeout;
            runInfo.State.LogMessage.Invoke($"  With {nameof(ProcessRunInfoState.Timeout)} {timeout}");
            return runInfo;
        }

        public static ProcessRunInfo WithThrowException(this ProcessRunInfo runInfo, bool? throwException)
        {
            runInfo.State.ThrowException = throwException;
            runInfo.State.LogMessage.Invoke($"  With {nameof(ProcessRunInfoState.ThrowException)} {throwException}");
            return runInfo;
        }

        [Obsolete("Not used internally")]
        public static ProcessRunInfo WithErrorMessage(this ProcessRunInfo runInfo, Func<string> getErrorMessage)
        {
            runInfo.State.GetErrorMessage = getErrorMessage;
            return runInfo;
        }

        public static ProcessRunInfo WithJsonArguments(this ProcessRunInfo runInfo, string argsAsJson)
        {
            var base64String = argsAsJson.ToBase64String();
            runInfo.State.Arguments.Add($"{CommandLineArgumentsAsBase64JsonString}={base64String}");
            return runInfo;
        }

        private const string CommandLineArgumentsAsBase64JsonString = "--ArgumentsAsBase64Json";
        private const string DebuggerSignalEnvVariableName = "SignalDebuggerAttachment";

        public static bool TryGetJsonArguments(this string[] arguments, out byte[] result)
        {
            var argument = arguments.FirstOrDefault(x => x.StartsWith(CommandLineArgumentsAsBase64JsonString, StringComparison.OrdinalIgnoreCase));
            if (argument.IsNullOrEmpty())
            {
                result = Array.Empty<byte>();
                return false;
            }

            var base64String = argument.Replace($"{CommandLineArgumentsAsBase64JsonString}=", string.Empty);
            return base64String.TryFromBase64String(out result);
        }

        public static bool TryGetJsonArguments(this string[] arguments, out string result)
        {
            if (arguments.TryGetJsonArguments(out byte[] bytes))
            {
                result = System.Text.Encoding.UTF8.GetString(bytes);
                return true;
            }

            result = string.Empty;

            return false;
        }

        public static ProcessRunInfo WithoutImplicitOutputRedirect(this ProcessRunInfo runInfo)
        {
            runInfo.State.SuppressImplicitOutputRedirect = true;
            runInfo.State.LogMessage.Invoke($"  Without implicit output redirect");
            return runInfo;
        }

        public static ProcessRunInfo WithInteractiveSession(this ProcessRunInfo runInfo)
        {
            runInfo.State.RequiresInteractiveSession = true;
            runInfo.State.LogMessage.Invoke($"  With interactive session requirement");

            return runInfo;
        }

        public static ProcessRunInfo WithOutput(this ProcessRunInfo runInfo, bool withOutput = true)
        {
            if (withOutput)
            {
                runInfo.State.Output.Standard = string.Empty;
                runInfo.State.Output.Error = string.Empty;
                runInfo
                    .WithHiddenWindow().WithOutputRedirection(
                        s => runInfo.State.Output.Standard += s + Environment.NewLine,
                        e => runInfo.State.Output.Error += e + Environment.NewLine);
            }

            return runInfo;
        }

        public static ProcessRunInfo WithAdminRights(this ProcessRunInfo runInfo, bool currentProcessIsElevated, bool adminRights = true)
        {
            runInfo.State.RequiresAdminRights = adminRights;
            runInfo.State.CurrentProcessIsElevated = currentProcessIsElevated;
            runInfo.State.LogMessage.Invoke($"  With admin rights: {adminRights}");

            return runInfo;
        }

        public static ProcessRunInfo WithWindow(this ProcessRunInfo runInfo, ProcessWindowStyle windowStyle = ProcessWindowStyle.Normal)
        {
            runInfo.State.StartInfo.CreateNoWindow = false;
            runInfo.State.StartInfo.UseShellExecute = true;
            runInfo.State.AsShellCommand = true;
            runInfo.State.StartInfo.WindowStyle = windowStyle;

            runInfo.State.LogMessage.Invoke($"  With Window {nameof(ProcessWindowStyle)} '{windowStyle}'");
            return runInfo;
        }

        public static ProcessRunInfo WithHiddenWindow(this ProcessRunInfo runInfo)
        {
            runInfo.State.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            runInfo.State.StartInfo.CreateNoWindow = true;
            runInfo.State.LogMessage.Invoke($"  With hidden window");
            return runInfo;
        }

        public static ProcessRunInfo WithWorkingDirectory(this ProcessRunInfo runInfo, DirectoryInfo workingDirectory = null)
        {
            if (workingDirectory != null)
            {
                runInfo.State.StartInfo.WorkingDirectory = workingDirectory.FullName;
                runInfo.State.LogMessage.Invoke("  With working directory '" + workingDirectory.FullName + "'");
            }

            return runInfo;
        }

        public static ProcessRunInfo WithShellExecute(this ProcessRunInfo runInfo, bool shellExecute)
        {
            runInfo.State.AsShellCommand = shellExecute;
            runInfo.State.LogMessage.Invoke($"  With {nameof(ProcessRunInfoState.AsShellCommand)} '{shellExecute}'");
            return runInfo;
        }

        public static ProcessRunInfo WithEnvironmentVariables(this ProcessRunInfo runInfo, params (string Name, string Value)[] environmentVariables)
        {
            environmentVariables.ForEach((kvp) => runInfo.State.StartInfo.EnvironmentVariables[kvp.Name] = kvp.Value);
            string envVarsString = environmentVariables.Select((kvp) => "Name='" + kvp.Name + "', Value ='" + kvp.Value + "'").Aggregate(Environment.NewLine);
            runInfo.State.LogMessage.Invoke($"  With environment variables: " + envVarsString.SurroundWithNewline());
            return runInfo;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Obsolete("Use processInfo.WithOutputRedirection(...).Start(...) insetad.")]
        public static Process Start(
            this ProcessRunInfo runInfo,
            Action<string> onError,
            Action<string> onStandardOut = null,
            bool redirectStandardInput = false)
        {
            return runInfo.WithOutputRedirection(onStandardOut, onError).Start(redirectStandardInput);
        }

        public static string GetCommandLine(
            this ProcessRunInfo runInfo)
        {
            var ps = runInfo.Finalize().State.StartInfo;
            var commandLine = string.Empty;

            if (ps.Verb == "runas" && !ps.UserName.IsNullOrEmpty())
            {
                commandLine += $"runas /username:{ps.UserName} /savecred ";
            }

            commandLine += $"{ps.FileName} {ps.Arguments}";

            return commandLine;
        }

        public static ProcessRunInfo WithCommandPrompt(
            this ProcessRunInfo runInfo,
            Action<string> onCommandPromptStandardOutput,
            Action<string> onCommandPromptErrorOutput = null,
            bool escapeQuotes = true)
        {
            var standardOutputFile = onCommandPromptStandardOutput == null ? null : Global.System().GetTempFile();
            var errorOutputFile = onCommandPromptErrorOutput == null ? null : Global.System().GetTempFile();
            runInfo.State.Disposables += () =>
            {
                if (onCommandPromptStandardOutput != null && standardOutputFile != null)
                {
                    var output = standardOutputFile.ReadContent();
                    onCommandPromptStandardOutput(output);
                    standardOutputFile.Delete();
                }

                if (onCommandPromptErrorOutput != null && errorOutputFile != null)
                {
                    var errors = errorOutputFile.ReadContent();
                    onCommandPromptErrorOutput?.Invoke(errors);
                    errorOutputFile.Delete();
                }
            };

            return runInfo.WithCommandPrompt(standardOutputFile, errorOutputFile, true, null, escapeQuotes);
        }

        public static ProcessRunInfo WithCommandPrompt(
            this ProcessRunInfo runInfo,
            FileInfo standardOutputFile = null,
            FileInfo errorOutputFile = null,
            bool changeToCommandLineRun = true,
            string input = null,
            bool escapeQuotes = false)
        {
            var state = runInfo.State;
            var startInfo = state.StartInfo;

            if (input != null)
            {
                state.Arguments.Insert(0, input + "| " + state.StartInfo.FileName);
                state.StartInfo.FileName = "echo";
            }

            if (changeToCommandLineRun)
            {
                var cmd = Global.System().ShellInfo().execInfo.FullName;
                if (cmd == startInfo.FileName)
                {
                    return runInfo;
                }
                var fileName = startInfo.FileName.Contains(' ') ? startInfo.FileName.SurroundWithQuotes() : startInfo.FileName;
                startInfo.FileName = cmd;


                if (!state.Arguments.Any() && !startInfo.Arguments.IsNullOrEmpty())
                {
                    state.Arguments.Add(startInfo.Arguments);
                    startInfo.Arguments = string.Empty;
                }

                var completeArgs = escapeQuotes ? state.Arguments.Select((x) => x.Replace(@"""", @"\""")).ToArray() : state.Arguments.ToArray();
                state.Arguments.Clear();
                state.Arguments.Add($"/s /c \" {fileName} {completeArgs.Aggregate(" ")} \"");
            }

            if (standardOutputFile != null)
            {
                state.Arguments.Add(" 1> " + standardOutputFile.FullName.SurroundWithQuotes());
            }

            if (errorOutputFile != null)
            {
                state.Arguments.Add(" 2> " + errorOutputFile.FullName.SurroundWithQuotes());
            }

            state.LogMessage.Invoke($"  With command window: FileName={startInfo.FileName} Arguments={startInfo.Arguments}");

            return runInfo;
        }

        public static ProcessRunInfo Finalize(this ProcessRunInfo runInfo, bool forceCommandOutputBinding = false)
        {
            if (runInfo.State.IsFinalized)
            {
                return runInfo;
            }

            var startInfo = runInfo.State.StartInfo;
            if (runInfo.State.RequiresAdminRights && !runInfo.State.CurrentProcessIsElevated)
            {
                if (runInfo.State.AsShellCommand == false)
                {
                    throw Create.Exception("running as elevated process requires to start it as shell command");
                }
                runInfo.State.AsShellCommand = true;
                startInfo.Verb = "runas";
            }

            startInfo.UseShellExecute = runInfo.State.AsShellCommand == true;
            var errorBindingNecessary = runInfo.State.OnErrorOutput != null;
            var standardOutBindingNecessary = runInfo.State.OnStandardOutput != null;
            if ((forceCommandOutputBinding || startInfo.UseShellExecute) && (errorBindingNecessary || standardOutBindingNecessary))
            {
                // shell execute requires commandLine binding (cmd.exe) in order to redirect output
                errorBindingNecessary = false;
                standardOutBindingNecessary = false;

                if (!startInfo.FileName.Equals(Global.System().ShellInfo().execInfo.FullName))
                {
                    runInfo.WithCommandPrompt(runInfo.State.OnStandardOutput, runInfo.State.OnErrorOutput);
                }
            }

            if (runInfo.State.Arguments.Any() && !startInfo.Arguments.IsNullOrEmpty())
            {
                throw Create.Exception("Invalid state: Only legacy OR new argument handling is permitted.");
            }

            if (runInfo.State.Arguments != null && startInfo.Arguments.IsNullOrEmpty())
            {
                startInfo.Arguments = runInfo.State.Arguments.Aggregate(" ");
            }

            startInfo.RedirectStandardError = errorBindingNecessary;
            startInfo.RedirectStandardOutput = standardOutBindingNecessary;
            
            runInfo.State.IsFinalized = true;

            return runInfo;
        }


        public static (string ErrorOutput, string StandardOutput) SendCommand(this Process process, string command, TimeSpan timeout)
        {
            process.StandardInput.WriteLine(command);
            Create.Function(() => process.WaitForInputIdle()).WaitUntilTrue(
                timeout, null, true, null);

            var output = process.StandardOutput.ReadToEnd();
            var error = process.StandardError.ReadToEnd();
            return
                (error, output);
        }


        public static ProcessOutput StartAndWait(this ProcessRunInfo runInfo)
        {
            return runInfo.StartAndWait(out var _);
        }

        public static ProcessOutput StartAndWait(
            this ProcessRunInfo runInfo,
            out bool started)
        {
            var process = runInfo.Start(out started);
            if (started)
            {
                var timeout = runInfo.State.Timeout ?? TimeSpan.MaxValue;
                var allowedErrorCodes = runInfo.State.AllowedErrorCodes;
                runInfo.State.LogMessage.Invoke($"  wait for process exit with timeout '{timeout}'");
                runInfo.State.Output.ExitCode = process.WaitForExit(
                    timeout,
                    true,
                    runInfo.State.ThrowException ?? true,
                    () =>
                    {
                        string message = null;
                        var standardOutput = runInfo.State.Output.Standard;
                        if (standardOutput != null)
                        {
                            message += $"The standard output was (reduced to 500 characters):" + standardOutput.Shrink(500, true, false).SurroundWithNewline();
                        }

                        var errorOutput = runInfo.State.Output.Error;
                        if (errorOutput != null)
                        {
                            message += $"The error output was:" + errorOutput.SurroundWithNewline();
                        }

                        return message;
                    },
                    allowedErrorCodes);

                runInfo.State.LogMessage.Invoke($"Process exited with code '{runInfo.State.Output.ExitCode}'. Allowed error codes are: '{allowedErrorCodes.Aggregate(", ")}',");
                return runInfo.State.Output;
            }
            else
            {
                process?.Dispose();
                return runInfo.State.Output;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Obsolete("Use .WithTimeout().WithOutput().WithAllowedErrorCodes().StartAndWait() instead.")]
        public static (string Error, string StandardOutput, int ExitCode) StartAndWait(
            this ProcessRunInfo runInfo,
            TimeSpan? timeout = null,
            params int[] allowedErrorCodes)
        {
            var codes = allowedErrorCodes ?? Array.Empty<int>();
            if (allowedErrorCodes is not { Length: > 0 })
            {
                codes = runInfo.State.AllowedErrorCodes;
            }

            var standard = string.Empty;
            var error = string.Empty;
            var process = runInfo.WithOutputRedirection(s => standard += s.SurroundWithNewline(0), e => error += e.SurroundWithNewline(0)).Start();
            var exitCode = process.WaitForExit(
                timeout ?? runInfo.State.Timeout ?? 10.Seconds(),
                true,
                true,
                () => ("The standard output was (reduced to 500 characters):" + standard.Shrink(500, true, false).SurroundWithNewline() + " The error output was:" + error.SurroundWithNewline()).SurroundWithNewline(),
                codes);

            return (error, standard, exitCode);
        }

        public static Process Start(this ProcessRunInfo runInfo)
        {
            var process = runInfo.Start(out var started);
            if (started == false && runInfo.State.ThrowException != false)
            {
                throw Create.Exception("Process could not be started");
            }

            return process;
        }

        public static IDisposable<System.Diagnostics.Process> StartSession(this ProcessRunInfo processInfo)
        {
            var potentialChildProcess = processInfo.Start();

            return Create.Disposable(potentialChildProcess, () => 
            {
                // stop process chain
                var rootProcess = processInfo.State.RootProcess;
                var rootProcessId = rootProcess?.Id;
                var childProcessId = potentialChildProcess.Id;
                
                // stop child process
                potentialChildProcess.Stop(processInfo.State.LogMessage);
                
                // stop the root process if it wasn't used as child process
                if (rootProcessId.HasValue && rootProcessId != childProcessId)
                {
                    rootProcess.Stop(processInfo.State.LogMessage);
                }
            });
        }


        private static void Stop(this Process process, Action<string> log = null)
        {
            var stopped = process.HasExited;
            log?.Invoke($"Process with id '{process.Id}' is '{(stopped ? "stopped" : "running")}.");
            if (!stopped)
            {
                log?.Invoke($"Kill process with id '{process.Id}'.");
                process.Kill();
                process.Dispose();
            }
        }

        public static Process Start(this ProcessRunInfo runInfo, out bool started)
        {
            started = false;

            var startInfo = runInfo.Finalize().State.StartInfo;
            var process = new Process();
            var disposables = runInfo.State.Disposables.Clone();
            if (startInfo.RedirectStandardError)
            {
                disposables += process.ErrorDataReceivedRegistration(runInfo.State.OnErrorOutput);
            }

            if (startInfo.RedirectStandardOutput)
            {
                disposables += process.OutputDataReceivedRegistration(runInfo.State.OnStandardOutput);
            }

            process.StartInfo = startInfo;
            process.EnableRaisingEvents = true;
            disposables
                .Add(
                    process.ExitedRegistration(() =>
                    {
                        try
                        {
                            if (!process.WaitForExit(60 * 1000))
                            {
                                throw Create.Exception("The process didn't exit properly within 1 minute.");
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            disposables.Dispose();
                        }
                    }));
      
            runInfo.State.LogMessage($"  Start with error output binding '{startInfo.RedirectStandardError}', " +
                                        $"standard output binding '{startInfo.RedirectStandardOutput}' and input binding '{startInfo.RedirectStandardInput}'");

            try
            {
                runInfo.State.RootProcess = process;
                var childProcess = StartAndSelectProcess(process, runInfo.State.ExpectedProcessName, runInfo.State.SelectChildProcess);
                if (childProcess == null && runInfo.State.ThrowException != false)
                {
                    throw Create.Exception($"Failed to start the process: {runInfo.State.StartInfo.FileName}");
                }

                if (childProcess != null)
                {
                    started = true;
                    if (startInfo.RedirectStandardError)
                    {
                        process.BeginErrorReadLine();
                    }

                    if (startInfo.RedirectStandardOutput)
                    {
                        process.BeginOutputReadLine();
                    }

                    runInfo.State.AttachDebugger?.Invoke(childProcess);
                    runInfo.State.LogMessage($"Process with id Process'{process.Id}' and Child process '{childProcess?.Id}' started.");
                    return childProcess;
                }
            }
            catch (Exception)
            {
                if (runInfo.State.ThrowException != false)
                {
                    throw;
                }
            }

            return null;
        }

        private static Process StartAndSelectProcess(Process configuredProcess, string expectedProcessName = null, Func<IEnumerable<Process>, Process> childProcessSelector = null)
        {
            if (childProcessSelector == null && expectedProcessName == null)
            {
                return configuredProcess.Start() ? configuredProcess : null;
            }

            childProcessSelector ??= (p) => p.SingleOrDefault((x) => expectedProcessName.NotNull().Equals(x.ProcessName, StringComparison.InvariantCultureIgnoreCase), "There were multiple processes started with the expected name '" + expectedProcessName + "'");

            Process[] GetAppProcesses() => (expectedProcessName != null ? Process.GetProcessesByName(expectedProcessName).NullIfEmpty()?.ToArray() : null) ?? Process.GetProcesses();
            var appProcessesBefore = GetAppProcesses();

            var started = configuredProcess.Start();
            if (started == false)
            {
                return null;
            }

            Process[] lastProcesses = null;
            return Create.Function(() => childProcessSelector((lastProcesses = GetAppProcesses()).Except(appProcessesBefore, p => p.Id))).WaitUntil(
                (p) => p != null,
                20.Seconds(),
                500.Milliseconds(),
                true,
                "The expected process has not been started. The processes recently found are: {0}", Create.Function(() => lastProcesses.Select((x) => (x.Id, ProcessName: x.ProcessName)).Aggregate(Environment.NewLine).SurroundWithNewline())
                );
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Obsolete("Use WithInputRedirection() and the other Start overload instead.")]
        public static Process Start(this ProcessRunInfo runInfo, bool redirectStandardInput)
        {
            if (redirectStandardInput)
            {
                runInfo = runInfo.WithInputRedirection();
            }

            return runInfo.Start();
        }
    }
}
