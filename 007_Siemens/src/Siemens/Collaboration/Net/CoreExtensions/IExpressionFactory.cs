/*
 * Takes lambda expressions over a source type for value-returning and action forms, returning
 * expression trees.
 */
using System;
using System.Linq.Expressions;

namespace Siemens.Collaboration.Net.CoreExtensions
{
  public interface IExpressionFactory<TSource>
  {
    Expression<Func<TSource, TValue>> X<TValue>(Expression<Func<TSource, TValue>> expression);
    Expression<Action<TSource>> X(Expression<Action<TSource>> expression);
  }
}
