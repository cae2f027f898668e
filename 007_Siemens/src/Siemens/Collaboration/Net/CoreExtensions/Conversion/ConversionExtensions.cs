/*
 * As returns the instance unchanged but typed as the explicitly given type, so only implicit
 * conversions compile; To wraps any value in a new ToContainer.
 */
namespace Siemens.Collaboration.Net.CoreExtensions.Conversion
{
    public static class ConversionExtensions
    {
        public static TSafeCast As<TSafeCast>(this TSafeCast instance)
        {
            return instance;
        }

        public static IToContainer<T> To<T>(this T instance)
        {
            return new ToContainer<T>(instance);
        }
    }
}
