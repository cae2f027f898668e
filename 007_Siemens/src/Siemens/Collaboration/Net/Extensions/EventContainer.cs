using System;
using System.Threading.Tasks;

namespace Siemens.Collaboration.Net.Extensions
{
    /// <summary>
    /// Waits for events of the source (see ExplicitExtensions.Events).
    /// </summary>
    public class EventContainer<TSource>
    {
        public EventContainer(TSource item)
        {
            Item = item;
        }

        public TSource Item { get; }

        /// <summary>
        /// Subscribes the handler made by createHandler, completes with the result the handler sets
        /// and unsubscribes again; a timeout that passes first throws a TimeoutException.
        /// </summary>
        public async Task<TResult> WaitForEventAsync<THandler, TResult>(
            Func<TaskCompletionSource<TResult>, THandler> createHandler,
            Action<(TSource item, THandler eventHandler)> subscribe,
            Action<(TSource item, THandler eventHandler)> unsubscribe,
            TimeSpan? timeout = null)
        {
            var completion = new TaskCompletionSource<TResult>();
            var handler = createHandler(completion);
            subscribe((Item, handler));
            try
            {
                if (timeout != null && await Task.WhenAny(completion.Task, Task.Delay(timeout.Value)) != completion.Task)
                {
                    throw new TimeoutException($"The event did not fire within {timeout}.");
                }
                return await completion.Task;
            }
            finally
            {
                unsubscribe((Item, handler));
            }
        }
    }
}
