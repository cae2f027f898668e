namespace Siemens.Collaboration.Net.CoreExtensions
{
    /// <summary>
    /// Common base of the read-only and write-only property views.
    /// </summary>
    public interface IProperty
    {
    }

    /// <summary>
    /// A named value read by Get and written by Set, which raises ValueChanged.
    /// </summary>
    public interface IProperty<TValue> : IReadOnlyProperty<TValue>, IWriteOnlyProperty<TValue>
    {
    }
}
