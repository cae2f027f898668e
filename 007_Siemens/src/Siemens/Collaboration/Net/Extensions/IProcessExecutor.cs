/*
 * Runs a process described by a ProcessRunInfo and returns a ProcessOutput.
 */
namespace Siemens.Collaboration.Net.Extensions
{
    public interface IProcessExecutor
    {
        ProcessOutput Execute(ProcessRunInfo runInfo);
    }
}
