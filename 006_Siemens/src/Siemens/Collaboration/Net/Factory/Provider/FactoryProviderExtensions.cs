/*
 * Gives any IFactoryProvider access to the shared Api factory instance.
 */
namespace Siemens.Collaboration.Net.Factory.Provider
{
    public static class FactoryProviderExtensions
    {
        public static IFactory Create(this IFactoryProvider provider) => Api.Create;
    }
}
