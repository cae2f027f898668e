/*
 * Reports loaded name-value members on demand, and through an event as each one loads.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Collaboration.Net
{
    public interface ILoadedMembersProvider
    {
        event Action<(string Name, object Value)> MemberLoaded;
        IEnumerable<(string Name, object Value)> GetLoadedMembers();
    }
}
