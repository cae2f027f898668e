using System;
using System.Collections.Generic;

namespace Siemens.Collaboration.Net.OperatingSystem.Windows.ScheduledTasks
{
    /// <summary>
    /// Base of the task XML types: keeps the values of their complex members by name.
    /// </summary>
    [SerializableAttribute()]
    public class Model
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Model" /> class.
        /// </summary>
        public Model()
        {
        }

        /// <summary>
        /// Gets the value stored under the name, or the type's default when none is.
        /// </summary>
        protected T Get<T>(string name)
        {
            return this._values.TryGetValue(name, out var value) ? (T)value : default(T);
        }

        /// <summary>
        /// Stores the value under the name.
        /// </summary>
        protected void Set<T>(T value, string name)
        {
            this._values[name] = value;
        }
    }
}
