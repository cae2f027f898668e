/*
 * Holds one value per managed thread id in a single dictionary shared by all threads, with every
 * access locked on that dictionary. A thread that has never written reads default(T). Entries stay
 * after a thread ends and are removed only by Clear, which empties the values of all threads at
 * once. All returns a list copied under the lock, so later writes do not change it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Siemens.Collaboration.Net.CoreExtensions
{
    public class ThreadStaticValue<T>
    {
        public T Value
        {
            get
            {
                lock (instances)
                {
                    if (!this.instances.TryGetValue(Thread.CurrentThread.ManagedThreadId, out var v))
                    {
                        return default(T);
                    }
                    return v;
                }
            }
            set
            {
                lock (instances)
                {
                    int threadId = Thread.CurrentThread.ManagedThreadId;
                    // Writes from one thread never touch another thread's entry, because the key
                    // is the calling thread's id.
                    if (instances.ContainsKey(threadId))
                    {
                        instances[threadId] = value;
                    }
                    else
                    {
                        instances.Add(threadId, value);
                    }
                }
            }
        }

        public void Clear()
        {
            lock (instances)
            {
                instances.Clear();
            }
        }

        /// <summary>
        /// Returns a copy of the values, taken under the lock.
        /// </summary>
        public IEnumerable<T> All { get { lock (instances) { return instances.Values.ToList(); } } }

        /// <summary>
        /// Key is ManagedThreadId; the same field instance serves as the lock object.
        /// </summary>
        private readonly Dictionary<int, T> instances = new Dictionary<int, T>();
    }
}
