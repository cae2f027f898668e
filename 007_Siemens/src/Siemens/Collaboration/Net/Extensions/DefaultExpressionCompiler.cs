/*
 * Turns lambda expression trees into delegates; each call compiles the tree afresh and caches
 * nothing, so callers should keep the delegate.
 */
using System;
using System.Linq.Expressions;

namespace Siemens.Collaboration.Net.Extensions
{
    /// <summary>
    /// Compiles with the framework's expression compiler.
    /// </summary>
    public class DefaultExpressionCompiler : IExpressionCompiler
    {
        public TDelegate Compile<TDelegate>(Expression<TDelegate> expression) where TDelegate : class => expression.Compile();

        /// <summary>
        /// The untyped lambda gives a plain Delegate, which callers cast or call through
        /// DynamicInvoke.
        /// </summary>
        public Delegate Compile(LambdaExpression expression) => expression.Compile();
    }
}
