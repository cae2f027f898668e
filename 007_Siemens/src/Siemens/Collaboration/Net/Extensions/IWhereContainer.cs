namespace Siemens.Collaboration.Net.Extensions
{
    /// <summary>
    /// A sequence that the Where extensions of its item type apply to.
    /// </summary>
    public interface IWhereContainer<out T> : ISequenceContainer<T>
    {
    }
}
