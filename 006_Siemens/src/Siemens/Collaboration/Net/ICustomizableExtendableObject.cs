using System.Reflection;
using System.Runtime.CompilerServices;

namespace Siemens.Collaboration.Net
{
    /// <summary>
    /// Members are read and written by name, which CallerMemberName fills in with the calling
    /// property's name when omitted.
    /// </summary>
    public interface ICustomizableExtendableObject
    {
        /// <summary>
        /// Setter
        /// </summary>
        /// <typeparam name="T">the type of the value</typeparam>
        /// <param name="value">the value</param>
        /// <param name="memberName">The name of the member the client desires to access and for which by default the member name caller information is filled.</param>
        void Set<T>(T value, [CallerMemberName] string memberName = null);
        /// <summary>
        /// Getter
        /// </summary>
        /// <typeparam name="T">the type of the value</typeparam>
        /// <param name="getDefault">a constructor function returning the default value for the specified identifier</param>
        /// <param name="memberName">The name of the member the client desires to access and for which by default the member name caller information is filled.</param>
        T Get<T>(System.Func<T> getDefault = null, [CallerMemberName] string memberName = null);
        /// <summary>
        /// Invokes a member method directly from a class instance
        /// </summary>
        /// <param name="method">The method information representing the member method to invoke</param>
        /// <param name="arguments">The array of argument valuues to pass to the invoke method</param>
        /// <returns>The returned object by the method invocation, null if void.</returns>
        object Invoke(MethodInfo method, object[] arguments);
    }
}
