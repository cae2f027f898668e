using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Siemens.Collaboration.Net;
using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.Factory;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;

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

    /// <summary>
    /// A named property reading through get and writing through set; each Set raises ValueChanged.
    /// </summary>
    public static IProperty<T> Property<T>(this IFactory factory, string name, Func<T> get, Action<T> set = null) => new GenericProperty<T>(name, get, set);

    /// <summary>
    /// The integers from one bound to the other, both included, counting down if to is below from.
    /// </summary>
    public static IEnumerable<int> Range(this IFactory factory, int from, int to)
        => Enumerable.Range(Math.Min(from, to), Math.Abs(to - from) + 1).Select(i => from <= to ? i : from + to - i);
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
    /// The property cached on the object under the name of the extension method given as key
    /// (e.g. <c>global.Property&lt;IGlobal, T&gt;(MyProperty)</c> inside MyProperty), starting with getDefault's value.
    /// </summary>
    public static IProperty<TValue> Property<TSource, TValue>(this TSource source, Func<TSource, IProperty<TValue>> key, Func<TValue> getDefault = null)
        where TSource : IExtendableObject
        => source.Get<IProperty<TValue>>(() => new Property<TValue>(getDefault == null ? default : getDefault(), key.Method.Name), key.Method.Name);

    /// <summary>
    /// The lambda as a Func, to call extensions on it (e.g. <c>Create.Function(() => ready).WaitUntilTrue(...)</c>).
    /// </summary>
    public static Func<T> Function<T>(this IFactory factory, Func<T> function) => function;

    /// <summary>
    /// An HTTP client. The server certificate is checked as usual (Default), by validateCertificate (Custom)
    /// or not at all (None); the system proxy is used when useProxy is set and no proxy is given.
    /// </summary>
    public static HttpClient HttpClient(this IFactory factory, bool useDefaultCredentials,
        CertificateCheckMode certificateCheckMode = CertificateCheckMode.Default,
        Func<X509Certificate2, bool> validateCertificate = null, bool useProxy = true, IWebProxy proxy = null)
    {
        var handler = new HttpClientHandler { UseDefaultCredentials = useDefaultCredentials, UseProxy = useProxy, Proxy = proxy };
        if (certificateCheckMode != CertificateCheckMode.Default)
        {
            handler.ServerCertificateCustomValidationCallback = (_, certificate, _, _) =>
                certificateCheckMode == CertificateCheckMode.None || validateCertificate(certificate);
        }

        return new HttpClient(handler);
    }
}
