namespace Siemens.Collaboration.Net.Factory.Provider
{
    /// <summary>
    /// An object that gives access to the factory through <see cref="FactoryProviderExtensions.Create"/>.
    /// </summary>
    public interface IFactoryProvider
    {
    }
}
