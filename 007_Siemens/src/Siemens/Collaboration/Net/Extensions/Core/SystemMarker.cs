/*
 * Declares an ExtendableObject that implements ISystemMarker and adds no members of its own.
 */
using Siemens.Collaboration.Net.CoreExtensions;

namespace Siemens.Collaboration.Net.Extensions.Core
{
    class SystemMarker : ExtendableObject, ISystemMarker
    {
    }
}
