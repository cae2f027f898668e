namespace Siemens.Collaboration.Net.CoreExtensions
{
    /// <summary>
    /// A named property. Minimal form (only the members called so far) until GenericEventArgs.cs and
    /// GenericProperty.cs build, which shape it further.
    /// </summary>
    public interface IProperty : INameProvider
    {
    }

    public interface IProperty<TValue> : IProperty
    {
        TValue Get();

        void Set(TValue value);
    }
}
