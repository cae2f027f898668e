/*
 * Holds one instance given at construction and exposes it read-only through IToContainer.
 */
namespace Siemens.Collaboration.Net.CoreExtensions
{
    class ToContainer<T> : Siemens.Collaboration.Net.CoreExtensions.IToContainer<T>
    {
        public T Instance { get; }

        public ToContainer(T instance)
        {
            this.Instance = instance;
        }
    }
}
