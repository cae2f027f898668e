namespace Siemens.Collaboration.Net.Extensions
{
    /// <summary>
    /// A filter deciding which objects and properties are serialized.
    /// </summary>
    public interface ISerializationFilter<TOptions>
    {
        /// <summary>
        /// The same options value is passed to all three calls during a single serialization.
        /// </summary>
        bool SkipObject(TOptions filterOptions);
        bool SkipProperty(SerializationFilterContext context, TOptions filterOptions);
        void OnSerialized(TOptions filterOptions);
    }
}
