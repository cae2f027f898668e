/*
 * Turns a cached expression over a source into a readable and writable value provider.
 */
using System;

namespace Siemens.Collaboration.Net.CoreExtensions
{
  public interface IExpressionPropertyProvider<TSource>
  {
    IValueProvider<TValue> AsProperty<TValue>(TSource source, IStaticCachableExpression<Func<TSource, TValue>> expression, Action<TSource, TValue> customSetter = null);
  }
}
