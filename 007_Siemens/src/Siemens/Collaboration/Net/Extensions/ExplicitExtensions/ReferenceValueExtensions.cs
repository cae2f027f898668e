/*
 * Decides whether a value equals the default of its runtime type, and wraps objects for dynamic
 * member access via reflection. GetDefault looks past a reference-typed T to a boxed value type,
 * so IsDefault treats a boxed zero as default. ToDynamic wraps an instance in
 * PrivateReflectionDynamicObject with the given binding flags, which by default include non-public
 * instance members.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.Collaboration.Net.Extensions.ExplicitExtensions
{
    public static partial class ReferenceValueExtensions
    {
        public static bool IsDefault<T>(this T value)
        {
            // For example, a boxed 0 passed as object is compared with a new boxed 0 and yields
            // true, while any non-null reference-type instance yields false.
            return EqualityComparer<T>.Default.Equals(value, value.GetDefault());
        }

        public static T GetDefault<T>(this T value)
        {
            // A value-type T is already fully known at compile time, so default(T) is correct.
            if (typeof (T).IsValueType)
            {
                return default;
            }

            // T is a reference type here, such as object; a boxed struct gets a fresh zeroed
            // instance of its runtime type.
            var type = value?.GetType();
            if (type != null && type.IsValueType)
            {
                return (T) Activator.CreateInstance(type);
            }

            // Reference type or null.
            return default;
        }

        public static object ToDynamic(this object instance,
            BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
        {
            return new Core.PrivateReflectionDynamicObject(bindingFlags, instance);
        }
    }
}
