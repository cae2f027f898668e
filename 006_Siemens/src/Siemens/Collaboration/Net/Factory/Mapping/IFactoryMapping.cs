namespace Siemens.Collaboration.Net.Factory.Mapping
{
    /// <summary>
    /// Maps an interface to its default implementation, created by FactoryMappingExtensions.Create.
    /// </summary>
    public interface IFactoryMapping<TDefault, TInterface> where TDefault : TInterface
    {
    }

    /// <summary>
    /// A mapping whose default implementation is initialized with a parameter after construction.
    /// </summary>
    public interface IFactoryMapping<TDefault, TInterface, TParameter> where TDefault : TInterface
    {
    }
}
