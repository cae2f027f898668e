namespace Siemens.Collaboration.Net.Extensions
{
    /// <summary>
    /// What a process run gave back; Standard and Error stay null unless the output was captured (WithOutput).
    /// </summary>
    public class ProcessOutput
    {
        public string Standard { get; set; }
        public string Error { get; set; }
        public int ExitCode { get; set; }
    }
}
