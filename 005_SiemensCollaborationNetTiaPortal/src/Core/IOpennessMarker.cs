namespace Siemens.Collaboration.Net.TiaPortal.Openness.Core
{
    /// <summary>
    /// The TIA Portal Openness access point (<c>Api.Global.Openness()</c>); its extensions keep their
    /// state in its cache.
    /// </summary>
    public interface IOpennessMarker : IExtendableObject
    {
    }
}
