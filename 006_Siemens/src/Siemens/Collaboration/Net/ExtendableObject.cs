/*
 * Gives each extendable object a private string-keyed dictionary that is reachable only through
 * the explicit IExtendableObject.Cache implementation; the generic subclass adds nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Siemens.Collaboration.Net
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Will be removed. Use IExtendableObject instead.")]
    public class ExtendableObject<TSource> : ExtendableObject, IExtendableObject<TSource>
    {
    }

    [Serializable]
    public class ExtendableObject : HideObjectMembersBase, IExtendableObject
    {
        IDictionary<string, object> IExtendableObject.Cache => Cache;

        private IDictionary<string, object> Cache { get; } = new Dictionary<string, object>();
    }
}
