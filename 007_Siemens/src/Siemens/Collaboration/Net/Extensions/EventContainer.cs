using System;
using System.Threading.Tasks;

namespace Siemens.Collaboration.Net.Extensions
{
    /// <summary>
    /// The events of one object (<c>source.Events()</c>), to be awaited.
    /// </summary>
    public class EventContainer<TSource>
    {
        public TSource Source { get; }

        public EventContainer(TSource source)
        {
            this.Source = source;
        }

        /// <summary>
        /// Subscribes the handler made by getSetResultHandler, waits until it sets the result or the timeout
        /// (null: no timeout) runs out, and unsubscribes on the way out. A timeout throws.
        /// </summary>
        public async Task<TEventArgs> WaitForEventAsync<TEventHandler, TEventArgs>(
            Func<TaskCompletionSource<TEventArgs>, TEventHandler> getSetResultHandler,
            Action<(TSource item, TEventHandler eventHandler)> add,
            Action<(TSource item, TEventHandler eventHandler)> remove,
            TimeSpan? timeout = null)
        {
            var resultSource = new TaskCompletionSource<TEventArgs>();
            var handler = (Source, getSetResultHandler(resultSource));
            add(handler);
            try
            {
                if (timeout != null && await Task.WhenAny(resultSource.Task, Task.Delay(timeout.Value)) != resultSource.Task)
                {
                    throw Api.Create.Exception("The event has not been raised within the specified timeout");
                }

                return await resultSource.Task;
            }
            finally
            {
                remove(handler);
            }
        }
    }
}
