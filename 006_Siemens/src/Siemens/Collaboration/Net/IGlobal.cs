namespace Siemens.Collaboration.Net
{
    /// <summary>
    /// The global access point (<see cref="Api.Global"/>); extensions keep their state in its cache.
    /// </summary>
    public interface IGlobal : IExtendableObject
    {
    }
}
