namespace Siemens.Collaboration.Net.Extensions
{
    /// <summary>
    /// A sequence that the As extensions of its item type apply to.
    /// </summary>
    public interface IAsContainer<out T> : ISequenceContainer<T>
    {
    }
}
