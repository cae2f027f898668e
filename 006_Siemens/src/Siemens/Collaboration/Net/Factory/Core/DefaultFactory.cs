using System;

namespace Siemens.Collaboration.Net.Factory.Core
{
    /// <summary>
    /// Handlers can only write ReplacedObject, and only this library reads it back. The other two
    /// values are filled in by the factory.
    /// </summary>
    public class BeforeObjectCreateEventArgs<TInterface> : EventArgs
    {
        public TInterface ReplacedObject { internal get; set; }
        public Func<TInterface> GetDefaultObject { get; internal set; }
        public Type DefaultObjectType { get; internal set; }
    }

    /// <summary> Base object factory providing the event raised before object creation </summary>
    public abstract class DefaultFactory<TInterface>
    {
        /// <summary> Event invoked before the defualt object is created </summary>
        public static event EventHandler<BeforeObjectCreateEventArgs<TInterface>> BeforeObjectCreated;
        /// <summary>
        /// Calls the onBeforeCreated event invokes subscribed client handlers
        /// Returns an object to use instead of the parameter object if set by a subscribed event handler
        /// </summary>
        /// <param name="factory">The factory raising the event</param>
        /// <param name="defaultObjectType">The default type to create</param>
        /// <param name="createFunction">The function creating the default object</param>
        protected static TInterface OnBeforeObjectCreated(DefaultFactory<TInterface> factory, Type defaultObjectType, Func<TInterface> createFunction)
        {
            // With no subscribers, default is returned, which tells the caller to build the
            // default object itself.
            if (BeforeObjectCreated != null)
            {
                var eventArgs = new BeforeObjectCreateEventArgs<TInterface>
                {
                    DefaultObjectType = defaultObjectType,
                    GetDefaultObject = createFunction,
                };

                // All handlers share one args object, so the last handler that sets ReplacedObject
                // wins.
                BeforeObjectCreated(factory, eventArgs);

                // A null ReplacedObject means no handler replaced the object.
                return eventArgs.ReplacedObject;
            }
            return default;
        }

        /// <summary>
        /// Returns true if there is at least one subscribed object to the <see cref="BeforeObjectCreated"/> event of the Factory.
        /// </summary>
        public static bool BeforeObjectCreatedIsHandled { get => BeforeObjectCreated != null; }
    }

    /// <summary>
    /// Default object factory implementation using a singleton
    /// Also has a possibility to invoke an event on object creation with implementation type and default object initializer subscribed 
    /// by clients of the factory do configure/set custom creations by the client instead a default creation.
    /// </summary>
    public class DefaultFactory<TDefault, TInterface> : DefaultFactory<TInterface>
        where TDefault : TInterface, new()
        where TInterface : class
    {
        /// <summary> The singleton instance. </summary>
        private static DefaultFactory<TDefault, TInterface> _instance;

        /// <summary> instance of the singleton pattern of this factory. </summary>
        internal static DefaultFactory<TDefault, TInterface> Instance => _instance ?? (_instance = new DefaultFactory<TDefault, TInterface>());
        /// <summary>
        /// The creation delegate is cached per generic pair, so one instance is reused for every
        /// call.
        /// </summary>
        private static Func<TInterface> _createFunction;
        private static Func<TInterface> CreateFunction => _createFunction ?? (_createFunction = () => new TDefault());

        /// <summary> Initializes a new instance of the DefaultFactory class. </summary>
        private DefaultFactory()
        {
        }

        /// <summary> Creates the DefaultObject instance of the factory type </summary>
        /// <returns> The created object. </returns>
        internal TInterface Create()
        {
            // Handlers receive CreateFunction so they can build the default object and adapt it. A
            // null result falls back to a fresh TDefault.
            return OnBeforeObjectCreated(this, typeof(TDefault), CreateFunction) ?? CreateFunction();
        }
    }
}
