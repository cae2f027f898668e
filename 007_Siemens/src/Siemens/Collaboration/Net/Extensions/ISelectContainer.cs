namespace Siemens.Collaboration.Net.Extensions
{
    /// <summary>
    /// A sequence that the Select extensions of its item type apply to.
    /// </summary>
    public interface ISelectContainer<out T> : ISequenceContainer<T>
    {
    }
}
