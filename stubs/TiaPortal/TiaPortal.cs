// Stand-in for the engineering API assembly of a TIA Portal V16 installation (Siemens.Engineering.dll,
// assembly version 16.0.0.0, file version 1600): only its name and versions, and one type to look at.
using System.Reflection;

[assembly: AssemblyVersion("16.0.0.0")]
[assembly: AssemblyFileVersion("1600.0.0.0")]

namespace Siemens.Engineering
{
    public sealed class TiaPortal
    {
    }
}
