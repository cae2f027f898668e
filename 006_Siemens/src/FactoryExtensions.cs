using System;
using System.Runtime.CompilerServices;
using Siemens.Collaboration.Net;
using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.Factory;

/// <summary>
/// Creation methods of the factory (<see cref="Api.Create"/>). Global namespace, so every caller sees them.
/// </summary>
public static class FactoryExtensions
{
    /// <summary>
    /// An exception for the message; the pattern is formatted only when arguments are given.
    /// </summary>
    public static ApiException Exception(this IFactory factory, string messagePattern, params object[] arguments)
        => new ApiException(arguments.Length == 0 ? messagePattern : string.Format(messagePattern, arguments), null);

    public static ApiException Exception(this IFactory factory, Exception inner, string message) => new ApiException(message, inner);

    /// <summary>
    /// A handle that runs onDispose on its first Dispose.
    /// </summary>
    public static IDisposable Disposable(this IFactory factory, Action onDispose) => new Disposable(onDispose);

    public static IDisposable<T> Disposable<T>(this IFactory factory, T value, Action onDispose) => new Disposable<T>(value, onDispose);
}

/// <summary>
/// Values kept in the cache of an <see cref="IExtendableObject"/>.
/// </summary>
public static class ExtendableObjectExtensions
{
    /// <summary>
    /// Returns the value cached under key (the calling member's name), creating it by getDefault on
    /// first call; locking on the object makes lookup and add one step.
    /// </summary>
    public static T Get<T>(this IExtendableObject source, Func<T> getDefault, [CallerMemberName] string key = null)
    {
        lock (source)
        {
            if (!source.Cache.TryGetValue(key, out var value))
            {
                source.Cache[key] = value = getDefault();
            }
            return (T)value;
        }
    }

    /// <summary>
    /// The property kept in the object's cache under the name of the method given as key (the
    /// calling accessor), created with getDefault's value on first call.
    /// </summary>
    public static IProperty<TValue> Property<TSource, TValue>(this TSource source, Func<TSource, IProperty<TValue>> key, Func<TValue> getDefault = null)
        where TSource : IExtendableObject
        => source.Get<IProperty<TValue>>(() => new Property<TValue>(getDefault == null ? default : getDefault(), key.Method.Name), key.Method.Name);
}
