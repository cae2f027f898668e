namespace Siemens.Collaboration.Net.Extensions
{
    /// <summary>
    /// A process to run, configured by the With* extensions of ProcessRunInfoExtensions; all settings live in State.
    /// </summary>
    public class ProcessRunInfo
    {
        public ProcessRunInfoState State { get; } = new ProcessRunInfoState();
    }
}
