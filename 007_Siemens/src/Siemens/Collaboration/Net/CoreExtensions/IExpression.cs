/*
 * Pairs a cached expression with the source object it applies to, plus an internal setter
 * delegate.
 */
using System;
using System.Linq.Expressions;

namespace Siemens.Collaboration.Net.CoreExtensions
{
  public interface IExpression<out TSource, TDelegate>
  {
    IStaticCachableExpression<TDelegate> CachedExpression { get; }
    TSource Source { get; }
    internal Delegate CustomSetter { get; }
  }
}
