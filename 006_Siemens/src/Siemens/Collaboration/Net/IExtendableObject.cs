using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Siemens.Collaboration.Net
{
    /// <summary>
    /// Each implementing object owns a string-keyed bag where extensions store their own state, for
    /// example the global stacktrace property.
    /// </summary>
    public interface IExtendableObject : IHideObjectMembers
    {
        /// <summary>
        /// Cache dictionary holding type dependent values
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IDictionary<string, object> Cache { get; }
    }

    /// <summary>
    /// Exposes an extendable object that carries the cache, rather than the dictionary itself.
    /// </summary>
    public interface IExtendableObjectProvider
    {
        IExtendableObject Cache { get; }
    }

    /// <summary>
    /// An extendable object typed by the source it extends.
    /// </summary>
    public interface IExtendableObject<TSource> : IExtendableObject
    {
    }
}
