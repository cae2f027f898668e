namespace Siemens.Collaboration.Net.Logging
{
    /// <summary>
    /// Marks a type that gets its logger by source.Log() (LogProviderExtensions.Log).
    /// </summary>
    public interface ILogProvider
    {
    }
}
