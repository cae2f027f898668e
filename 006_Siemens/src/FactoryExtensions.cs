using System;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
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
}
