using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Siemens.Collaboration.Net
{
    /// <summary>
    /// A container for dynamic member values caching.
    /// Once accessed, the value is cached for the dynamic member in the container and not recalculated.
    /// If a dynamic member is set, the cache is updated for the member not recalculated.
    /// All members calls are handled in a thread-safe manner.
    /// </summary>
    public class ExtendableCache<TKey>
    {
        /// <summary>
        /// Applies to every Lazy the cache creates, including those made by Set.
        /// </summary>
        private readonly LazyThreadSafetyMode _valueAccessThreadSafetyMode;
        private ConcurrentDictionary<TKey, object> InnerCache { get; } = new ConcurrentDictionary<TKey, object>();

        /// <summary>
        /// The constructor takes in the thread safety mode for the value accessor of the containing <see cref="Lazy{T}"/> instance.
        /// </summary>
        /// <param name="valueAccessThreadSafetyMode">The thread safety mode</param>
        public ExtendableCache(LazyThreadSafetyMode valueAccessThreadSafetyMode = LazyThreadSafetyMode.PublicationOnly)
        {
            _valueAccessThreadSafetyMode = valueAccessThreadSafetyMode;
        }

        /// <summary> Returns the lazy evaluated member value for the key, creating it with the default value accessor if not cached yet </summary>
        /// <typeparam name="TValue"> the value type for the dynamic member</typeparam>
        /// <param name="key"> the value key</param>
        /// <param name="getDefault"> The default value accessor</param>
        /// <param name="onValueAdded"> Action containing the key and new value</param>
        public Lazy<TValue> Get<TValue>(TKey key, Func<TKey, TValue> getDefault, Action<TKey, TValue> onValueAdded = null)
        {
            // GetOrAdd may call the factory on several threads at once, but only one Lazy is
            // stored. Because getDefault runs inside the Lazy, only the stored one evaluates it.
            // With PublicationOnly, competing first reads may still each call getDefault.
            return (Lazy<TValue>)InnerCache.GetOrAdd(key, k =>
                new Lazy<TValue>(() =>
                {
                    // Without a getDefault, the cached value is the default of TValue, for example
                    // null or 0.
                    var result = getDefault == null ? default : getDefault(k);
                    // Runs on first evaluation, not when the entry is added. A Get that never
                    // reads Value never triggers it.
                    onValueAdded?.Invoke(k, result);
                    return result;
                }, _valueAccessThreadSafetyMode));
        }

        /// <summary>
        /// Removes a value in the cache for the specified key
        /// </summary>
        /// <param name="key">the key for the value which cache should be reset</param>
        /// <returns> true if a value was removed</returns>
        public bool Reset(TKey key)
        {
            // After a reset, the next Get recomputes the value with its getDefault.
            return InnerCache.TryRemove(key, out _);
        }

        /// <summary>
        /// Sets a value in the cache for a key
        /// </summary>
        /// <typeparam name="TValue">the type of the value</typeparam>
        /// <param name="key">the value key</param>
        /// <param name="value">the value</param>
        public void Set<TValue>(TKey key, TValue value, Func<TKey, Lazy<TValue>> init = null, bool evaluateOnInit = true, Action<(TValue OldValue, TValue NewValue)> onValueChanged = null)
        {
            // These captured locals are written inside the AddOrUpdate delegates. The notification
            // is decided after the call returns, outside the dictionary operation.
            var changed = false;
            TValue oldValue = default;
            InnerCache.AddOrUpdate(key,
                k =>
                {
                    //value by default init
                    var defaultValue = init?.Invoke(k);
                    //Evaluate the value is desired by settings before reaching the return expression below
                    if (evaluateOnInit && init != null)
                    {
                        // Reading Value here forces the init value so it can be compared. For
                        // example, init giving 5 and value 5 means no change is reported.
                        oldValue = defaultValue.Value;
                        changed = !EqualityComparer<TValue>.Default.Equals(oldValue, value);
                    }
                    else
                    {
                        // Without an evaluated init there is nothing to compare, so a new key
                        // always counts as changed.
                        changed = true;
                    }
                    return new Lazy<TValue>(() => value, _valueAccessThreadSafetyMode);
                },
                (_, v) =>
                {
                    // Forces any pending lazy value, which may run its getDefault and
                    // onValueAdded, before the old value is compared.
                    oldValue = ((Lazy<TValue>)v).Value;
                    changed = !EqualityComparer<TValue>.Default.Equals(value, oldValue);
                    // The stored Lazy wraps the new value directly, so it never calls a getDefault
                    // later.
                    return new Lazy<TValue>(() => value, _valueAccessThreadSafetyMode);
                });
            // AddOrUpdate may retry a delegate under contention, so changed and oldValue come from
            // the last attempt that ran.
            if (changed)
            {
                onValueChanged?.Invoke((oldValue, value));
            }
        }
    }
}
