using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Siemens.Collaboration.Net.CoreExtensions.ExplicitExtensions
{
    /// <summary>
    /// Helpers that await one event or property change, subscribing before the wait and
    /// unsubscribing once it ends.
    /// </summary>
    public static class ExplicitTaskExtensions
    {
        /// <summary>
        /// Awaits a given event with a certain timeout. 
        /// </summary>
        /// <param name="defaultArgs">Simply pass an empty event args or null</param>
        /// <param name="eventSource">The object that raises the event.</param>
        /// <param name="add">{0} object that raises the event. {1} Event handler action.</param>
        /// <param name="remove">{0} The object that raises the event. {1} Event handler action</param>
        /// <param name="timeout">The timeout until which the event must occur. If null, timeout is infinity.</param>
        /// <typeparam name="TEventArgs">Type of the event argument</typeparam>
        /// <typeparam name="TSource">The type of the object raises the event.</typeparam>
        /// <returns>the event argument if it occurs within the timeout, else null.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("use source.Events().AwaitEventAsync(...) instead.")]
        public static async Task<TEventArgs> AwaitEventAsync<TEventArgs, TSource>(
            this TEventArgs defaultArgs,
            TSource eventSource,
            Action<TSource, EventHandler<TEventArgs>> add,
            Action<TSource, EventHandler<TEventArgs>> remove,
            TimeSpan? timeout = null
        ) where TEventArgs : EventArgs
        {
            // defaultArgs is never read; it only lets the compiler infer TEventArgs.
            return await WaitForEventAsync(eventSource, add, remove, timeout);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("use source.Events().AwaitEventAsync(...) instead.")]
        public static async Task<TEventArgs> AwaitEventAsync<TEventArgs, TSource>(
            this TEventArgs defaultArgs,
            TSource eventSource,
            Action<TSource, Action<TEventArgs>> add,
            Action<TSource, Action<TEventArgs>> remove,
            TimeSpan? timeout = null
        )
        {
            // Same as above, for events whose handler is a plain Action.
            return await WaitForEventAsync(eventSource, add, remove, timeout);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("use source.Events().AwaitPropertyChangedAsync(...) instead.")]
        public static async Task<string> AwaitPropertyChangedAsync(
            this INotifyPropertyChanged notifyObject,
            string propertyNamePattern = null, TimeSpan? timeout = null)
        {
            try
            {
                // The handler completes the wait only for a property name matching the wildcard
                // pattern, or for any name when the pattern is null. Other changes are ignored and
                // the wait goes on.
                var receivedArguments = await WaitForEventAsync<INotifyPropertyChanged, PropertyChangedEventHandler,
                    PropertyChangedEventArgs>(
                    notifyObject,
                    s => (_, args) => s.SetResult(args,
                        x => propertyNamePattern == null || x.PropertyName.CompareByWildcard(propertyNamePattern)),
                    (s, eh) => s.PropertyChanged += eh,
                    (s, eh) => s.PropertyChanged -= eh,
                    timeout);

                return receivedArguments.PropertyName;
            }
            catch (Exception e)
            {
                // Every failure, including a timeout, is rethrown wrapped with the pattern in its
                // message.
                throw Api.Create.Exception(e, $"PropertyChanged event for '{propertyNamePattern}' did not fire");
            }
        }

        /// <param name="taskCompletionSource">A completion source.</param>
        /// <param name="result">The result which is set if the condition succeeds.</param>
        /// <param name="condition">The condition which must succed to actually finish the task.</param>
        /// <typeparam name="TResult">The type of the result.</typeparam>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Makes no sense, will be removed")]
        static void SetResult<TResult>(this TaskCompletionSource<TResult> taskCompletionSource, TResult result,
            Func<TResult, bool> condition = null)
        {
            // A null condition counts as met. A later call, before the wait has removed the handler,
            // changes nothing.
            if (condition?.Invoke(result) ?? true)
            {
                taskCompletionSource.TrySetResult(result);
            }
        }

        /// <summary>
        /// Waits asynchronously for an event with a timeout.
        /// </summary>
        /// <param name="source">The event emitter.</param>
        /// <param name="add">A delegate setting the actual event handler to the emitting object.</param>
        /// <param name="remove">D delegate removing the actual event handler from the emitting object.</param>
        /// <param name="timeout">Maximum waiting time for the event to occur. Default value is infinitive.</param>
        /// <typeparam name="TSource">The emitter.</typeparam>
        /// <typeparam name="TEventArgs">The arg object of the event.</typeparam>
        /// <returns>The args of the event.</returns>
        /// <exception cref="Exception">When timeout was given but not reached.</exception>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("use source.Events().WaitForEventAsync(...) instead.")]
        public static async Task<TEventArgs> WaitForEventAsync<TSource, TEventArgs>(
            this TSource source,
            Action<TSource, EventHandler<TEventArgs>> add,
            Action<TSource, EventHandler<TEventArgs>> remove,
            TimeSpan? timeout = null
        ) where TEventArgs : EventArgs
        {
            // Completes on the first raise, whatever the arguments.
            return await WaitForEventAsync<TSource, EventHandler<TEventArgs>, TEventArgs>(source,
                s => (_, args) => s.TrySetResult(args),
                add, remove, timeout);
        }


        /// <summary>
        /// Waits asynchronously for an event with a timeout.
        /// </summary>
        /// <param name="source">The event emitter.</param>
        /// <param name="add">A delegate setting the actual event handler to the emitting object.</param>
        /// <param name="remove">D delegate removing the actual event handler from the emitting object.</param>
        /// <param name="timeout">Maximum waiting time for the event to occur. Default value is infinitive.</param>
        /// <typeparam name="TSource">The emitter.</typeparam>
        /// <returns>The args of the event.</returns>
        /// <exception cref="Exception">When timeout was given but not reached.</exception>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("use source.Events().WaitForEventAsync(...) instead.")]
        public static async Task<TEventData> WaitForEventAsync<TSource, TEventData>(
            this TSource source,
            Action<TSource, Action<TEventData>> add,
            Action<TSource, Action<TEventData>> remove,
            TimeSpan? timeout = null
        )
        {
            // Completes on the first call, with its argument as the result.
            return await WaitForEventAsync<TSource, Action<TEventData>, TEventData>(source,
                s => x => s.TrySetResult(x),
                add, remove, timeout);
        }

        /// <summary>
        /// Waits asynchronously for an event with a timeout.
        /// </summary>
        /// <param name="source">The event emitter.</param>
        /// <param name="add">A delegate setting the actual event handler to the emitting object.</param>
        /// <param name="remove">D delegate removing the actual event handler from the emitting object.</param>
        /// <param name="timeout">Maximum waiting time for the event to occur. Default value is infinitive.</param>
        /// <typeparam name="TSource">The emitter.</typeparam>
        /// <returns>The args of the event.</returns>
        /// <exception cref="Exception">When timeout was given but not reached.</exception>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("use source.Events().WaitForEventAsync(...) instead.")]
        public static async Task WaitForEventAsync<TSource>(
            this TSource source,
            Action<TSource, EventHandler> add,
            Action<TSource, EventHandler> remove,
            TimeSpan? timeout = null
        )
        {
            // Event arguments are typed as object here and dropped, so callers only learn that the
            // event fired.
            await WaitForEventAsync<TSource, EventHandler, object>(source,
                s => (_, args) => s.TrySetResult(args),
                add, remove, timeout);
        }

        /// <summary>
        /// Waits asynchronously for an event with a timeout.
        /// </summary>
        /// <param name="source">The event emitter.</param>
        /// <param name="getsetResultHandler">A detegate that supplies the event with a handler that sets the result of the task.</param>
        /// <param name="add">A delegate setting the actual event handler to the emitting object.</param>
        /// <param name="remove">D delegate removing the actual event handler from the emitting object.</param>
        /// <param name="timeout">Maximum waiting time for the event to occur. Default value is infinitive.</param>
        /// <typeparam name="TSource">The emitter.</typeparam>
        /// <typeparam name="TEventHandler">THe type of the event handler.</typeparam>
        /// <typeparam name="TEventArgs">The args of the event.</typeparam>
        /// <returns>The args of the event.</returns>
        /// <exception cref="Exception">When timeout was given but not reached.</exception>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("moved to eventContainer")]
        private static async Task<TEventArgs> WaitForEventAsync<TSource, TEventHandler, TEventArgs>(
            this TSource source,
            Func<TaskCompletionSource<TEventArgs>, TEventHandler> getsetResultHandler,
            Action<TSource, TEventHandler> add,
            Action<TSource, TEventHandler> remove,
            TimeSpan? timeout = null
        )
        {
            // The using block removes the handler whenever the method leaves, whether by result,
            // timeout or exception.
            var responseReceivedSource = new TaskCompletionSource<TEventArgs>();
            using (source.BindToEvent(getsetResultHandler(responseReceivedSource), add, remove))
            {
                // With no timeout, the wait lasts for as long as the event takes.
                if (timeout == null)
                {
                    return await responseReceivedSource.Task;
                }

                // Task.Delay rejects negative spans other than -1 ms. The delay is not cancelled
                // when the event comes first; it simply runs out.
                var timeoutTask = Task.Delay(timeout.Value);
                var completedTask = await Task.WhenAny(responseReceivedSource.Task, timeoutTask);
                // Only a timeout that completes first throws. The handler is removed on the way
                // out, so a later event changes nothing.
                if (completedTask == timeoutTask)
                {
                    throw Api.Create.Exception("The response has not been received within the specified timeout");
                }

                // The task has already completed here; awaiting it returns the arguments or
                // rethrows its exception.
                return await responseReceivedSource.Task;
            }
        }

        /// <summary>
        /// Subscribes at once. The returned disposable unsubscribes the same handler instance,
        /// which is what lets delegate removal find it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("use source.Events().BindTo(... instead)")]
        public static IDisposable BindToEvent<TSource, TEventHandler>(this TSource source, TEventHandler handler,
            Action<TSource, TEventHandler> add, Action<TSource, TEventHandler> remove)
        {
            add(source, handler);
            return Api.Create.Disposable(() => remove(source, handler));
        }
    }
}
