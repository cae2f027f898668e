/*
 * Holds small helpers: a wrapper that runs a cleanup callback on its item once, event args
 * carrying one typed value with implicit conversions both ways, and a property provider that
 * builds getter and setter delegates from a cached expression.
 */
using System;
using System.Dynamic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Siemens.Collaboration.Net.Extensions.ExplicitExtensions;

namespace Siemens.Collaboration.Net.CoreExtensions
{
    public class DisposableWrapper<T> : IDisposableWrapper<T>
    {
        public T Item { get; private set; }
        bool IsDisposed { get; set; }
        Action<T> OnDispose { get; set; }

        public DisposableWrapper(T item, Action<T> onDispose)
        {
            Item = item;
            OnDispose = onDispose;
        }

        public void Dispose()
        {
            // The callback runs at most once; with a null callback Dispose does nothing at all. If
            // the callback throws, IsDisposed stays false, so a later Dispose tries again.
            if (!IsDisposed && OnDispose != null)
            {
                OnDispose(Item);
                IsDisposed = true;
                OnDispose = null;
                // The item is cleared after cleanup, so a later Item read or implicit conversion
                // yields default.
                Item = default;
            }
        }

        public static implicit operator T(DisposableWrapper<T> container)
        {
            return container.Item;
        }
    }

    public class GenericEventArgs<TArgument> : EventArgs
    {
        readonly TArgument m_argument;

        public GenericEventArgs(TArgument argument)
        {
            m_argument = argument;
        }

        public TArgument Argument
        {
            get { return m_argument; }
        }

        public override string ToString()
        {
            return Argument.ToString();
        }

        public static implicit operator TArgument(GenericEventArgs<TArgument> eventArgs)
        {
            return eventArgs.Argument;
        }

        /// <summary>
        /// Lets a plain value be passed wherever these event args are expected, wrapping it in a
        /// new instance each time.
        /// </summary>
        public static implicit operator GenericEventArgs<TArgument>(TArgument argument)
        {
            return new GenericEventArgs<TArgument>(argument);
        }
    }

    class DefaultPropertyProvider<TSource> : IExpressionPropertyProvider<TSource>
    {
        public IValueProvider<TValue> AsProperty<TValue>(TSource source, IStaticCachableExpression<Func<TSource, TValue>> expression,
            Action<TSource, TValue> customSetter)
        {
            // The getter and setter are resolved on every access, not once; a non-null
            // customSetter replaces the expression's own setter.
            return new GenericProperty<TValue>(expression.SourceLocation.ExpressionText,
                () => expression.GetGetter().Invoke(source),
                v => (customSetter ?? expression.GetSetter()).Invoke(source, v));
        }
    }
}
