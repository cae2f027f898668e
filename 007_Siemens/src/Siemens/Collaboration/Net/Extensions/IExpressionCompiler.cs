using System;
using System.Linq.Expressions;

namespace Siemens.Collaboration.Net.Extensions
{
    /// <summary>
    /// Turns lambda expressions into delegates, in a typed and an untyped form.
    /// </summary>
    public interface IExpressionCompiler
    {
        /// <summary>
        /// Handles the specified expression.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <returns>Returns a compiled delegate representing the lambda expression.</returns>
        TDelegate Compile<TDelegate>(Expression<TDelegate> expression)
            where TDelegate : class;

        /// <summary>
        /// Handles the specified expression.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <returns>Returns a compiled delegate representing the lambda expression.</returns>
        Delegate Compile(LambdaExpression expression);
    }
}
