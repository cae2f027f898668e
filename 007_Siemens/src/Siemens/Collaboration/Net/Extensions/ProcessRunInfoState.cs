using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Siemens.Collaboration.Net.Extensions
{
    /// <summary>
    /// The settings of a <see cref="ProcessRunInfo"/> and what its run leaves behind (output, root process).
    /// </summary>
    public class ProcessRunInfoState : IDisposablesProvider
    {
        public ProcessStartInfo StartInfo { get; set; }
        /// <summary>Joined with blanks into StartInfo.Arguments when the run is finalized.</summary>
        public List<string> Arguments { get; } = new List<string>();
        public Action<string> OnStandardOutput { get; set; }
        public Action<string> OnErrorOutput { get; set; }
        /// <summary>Called unconditionally by the With* methods, so it logs nowhere until WithProcessLogging.</summary>
        public Action<string> LogMessage { get; set; } = _ => { };
        public bool ProcessLoggingInitialized { get; set; }
        public bool WaitForDebugger { get; set; }
        public Action<Process> AttachDebugger { get; set; }
        public string ExpectedProcessName { get; set; }
        public Func<IEnumerable<Process>, Process> SelectChildProcess { get; set; }
        /// <summary>Non-zero exit codes that do not count as failure.</summary>
        public int[] AllowedErrorCodes { get; set; } = Array.Empty<int>();
        public TimeSpan? Timeout { get; set; }
        /// <summary>Null counts as true.</summary>
        public bool? ThrowException { get; set; }
        public Func<string> GetErrorMessage { get; set; }
        public bool SuppressImplicitOutputRedirect { get; set; }
        public bool RequiresInteractiveSession { get; set; }
        public bool RequiresAdminRights { get; set; }
        public bool CurrentProcessIsElevated { get; set; }
        public bool? AsShellCommand { get; set; }
        public bool IsFinalized { get; set; }
        public Process RootProcess { get; set; }
        public ProcessOutput Output { get; } = new ProcessOutput();
        public DisposableContainer Disposables { get; set; } = new DisposableContainer();
    }
}
