namespace Siemens.Collaboration.Net.Extensions
{
    /// <summary>
    /// The entry of the system extensions (<c>Api.Global.System()</c>); its cache holds what they look up once.
    /// </summary>
    public interface ISystemMarker : IExtendableObject
    {
    }
}
