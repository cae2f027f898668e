using System;
using System.ComponentModel;

namespace Siemens.Collaboration.Net
{
    /// <summary>
    /// Hides the members every object has from IntelliSense on the interfaces that derive from it.
    /// </summary>
    public interface IHideObjectMembers
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        Type GetType();
    }

    /// <summary>
    /// Base class of the library's objects; GetType comes from object, ToString stays overridable.
    /// </summary>
    [Serializable]
    public abstract class HideObjectMembersBase : IHideObjectMembers
    {
    }
}
