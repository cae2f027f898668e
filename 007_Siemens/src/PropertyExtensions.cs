/*
 * Sets a property temporarily and returns a disposable that restores its prior value.
 */
using System;
using Siemens.Collaboration.Net;
using Siemens.Collaboration.Net.CoreExtensions;

public static class PropertyExtensions
{
  public static IDisposable SetTemporary<T>(this IProperty<T> property, T value)
  {
    // Read before Set so that disposal can restore it.
    var original = property.Get();
    property.Set(value);
    return Api.Create.Disposable(() => property.Set(original));
  }
}
