/*
 * Lazily creates one shared property per global access point, stored in its cache under the
 * method's name, that holds a function turning an exception into a (Box, Context) pair for callers
 * to set and read.
 */
using System;
using Siemens.Collaboration.Net;

public static class GlobalExtensions
{
    public static GlobalProperty<Func<Exception, (string Box, string Context)>> OptimizeStacktraceFactory(this IGlobal global)
    {
        // Locking keeps the lookup and the add together, so concurrent first calls all get the
        // same property object.
        lock (global)
        {
            if (!global.Cache.TryGetValue(nameof(OptimizeStacktraceFactory), out object objectProperty))
            {
                objectProperty = new GlobalProperty<Func<Exception, (string Box, string Context)>>();
                global.Cache.Add(nameof(OptimizeStacktraceFactory), objectProperty);
            }
            return (GlobalProperty<Func<Exception, (string Box, string Context)>>)objectProperty;
        }
    }
    public class GlobalProperty<T>
    {
        private T Value { get; set; } = default;

        public T Get() => Value;
        public void Set(T value) => Value = value;
    }
}
