namespace Siemens.Collaboration.Net.Factory
{
    /// <summary>
    /// The factory access point (<see cref="Api.Create"/>); its creation methods are extensions.
    /// </summary>
    public interface IFactory : IDefaultOfProvider
    {
    }

    /// <summary>
    /// Provides typed defaults (DefaultOf) to pick a factory mapping by type.
    /// </summary>
    public interface IDefaultOfProvider
    {
    }
}
