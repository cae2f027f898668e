using Siemens.Collaboration.Net.Factory;

namespace Siemens.Collaboration.Net
{
    /// <summary> Provides access to the factory via <see cref="Factory.IFactory">IFactory</see> interface and to the <see cref="Api.Global"/> access point </summary>
    public class Api : ExtendableObject, IFactory, IDefaultOfProvider, IGlobal
    {
        /// <summary> Private access to the Api </summary>
        private Api() { }
        /// <summary>
        /// The single instance behind both Create and Global, so factory access and the global
        /// cache share one object and one Cache dictionary.
        /// </summary>
        private static readonly Api instance = new Api();
        /// <summary> The factory access interface to create abstract objects </summary>
        public static IFactory Create => instance;
        /// <summary> Global temporary access point </summary>
        public static IGlobal Global => instance;
    }
}
