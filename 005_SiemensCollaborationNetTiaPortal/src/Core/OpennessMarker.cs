namespace Siemens.Collaboration.Net.TiaPortal.Openness.Core
{
    /// <summary>
    /// Declares no members of its own; everything comes from ExtendableObject and IOpennessMarker.
    /// </summary>
    class OpennessMarker : ExtendableObject, IOpennessMarker
    {
    }
}
