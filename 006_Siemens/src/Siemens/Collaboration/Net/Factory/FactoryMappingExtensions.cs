using Siemens.Collaboration.Net.Factory.Core;
using Siemens.Collaboration.Net.Factory.Mapping;

namespace Siemens.Collaboration.Net.Factory
{
    /// <summary>
    /// Extensions for IFactoryMapping which is used internally by the API factory and the mapping configurator for public mapping of classes.
    /// </summary>
    public static class FactoryMappingExtensions
    {
        /// <summary>
        /// Creates the default or customized implementation object for a specific mapping and the default object configured in the mapping
        /// Creates a default or custom (with only one constructor, default public ctor) object
        /// The creation of a default object can be configured by subscribing to the <see cref="DefaultFactory{TInterface}.BeforeObjectCreated"/> of the factory
        /// where a custom instance can be set/assigned to the <see cref="BeforeObjectCreateEventArgs{TInterface}.ReplacedObject"/> object of the event handler invoke parameters
        /// </summary>
        /// <typeparam name="TDefault">The type of the implementation mapped to the interface defined in the factory mapping</typeparam>
        /// <typeparam name="TInterface">The interface type of the mapping for the returned object</typeparam>
        /// <param name="factoryMapping">The factory mapping configuration</param>
        public static TInterface Create<TDefault, TInterface>(this IFactoryMapping<TDefault, TInterface> factoryMapping)
            where TDefault : TInterface, new()
            where TInterface : class
        {
            // Each TDefault/TInterface pair has its own factory and its own creation path.
            var factory = DefaultFactory<TDefault, TInterface>.Instance;
            // A BeforeObjectCreated handler for TInterface can replace the created object;
            // otherwise a new TDefault is built.
            return factory.Create();
        }

        /// <summary>
        /// Creates the default or customized implementation object using a specific parameter for construction an default object configured in the mapping
        /// Create a default object which implements a mapped parameter initializable interface <see cref="IInitialize{TParameter}"/>
        /// The parameter on initialization allows the inheriting class to have only one parameter constructor and have the same versatility as a parameter constructor 
        /// The creation of a default object can be configured by subscribing to the <see cref="DefaultFactory{TInterface}.BeforeObjectCreated"/> of the factory
        /// where a custom instance can be set/assigned to the <see cref="BeforeObjectCreateEventArgs{TInterface}.ReplacedObject"/> object of the event handler invoke parameters
        /// </summary>
        /// <typeparam name="TDefault"> The type of the implementation mapped to the interface defined in the factory mapping</typeparam>
        /// <typeparam name="TInterface">The interface type of the mapping for the returned object</typeparam>
        /// <typeparam name="TParameter">The type of the contructor parameter for constructing the object</typeparam>
        /// <param name="factoryMapping">The factory mapping configuration</param>
        /// <param name="parameter">The parameter required for the contrete object construction</param>
        public static TInterface Create<TDefault, TInterface, TParameter>(this IFactoryMapping<TDefault, TInterface, TParameter> factoryMapping, TParameter parameter)
            where TDefault : TInterface, IInitialize<TParameter>, new()
            where TInterface : class
        {
            // Same creation path as the parameterless overload, with initialization added
            // afterwards.
            var factory = DefaultFactory<TDefault, TInterface>.Instance;
            var instance = factory.Create();
            // Initialize runs only when the result is a TDefault. A replacement object of another
            // type is returned uninitialized.
            if (instance is TDefault defaultInstance)
            { defaultInstance.Initialize(parameter); }
            return instance;
        }
    }
}
