/*
 * Raises a collection-changed event by calling each subscribed handler one at a time, so a custom
 * dispatcher can route each call separately. With no dispatcher, handlers run inline on the
 * calling thread; a null handler chain returns at once.
 */
using System;
using System.Collections.Specialized;

namespace Siemens.Collaboration.Net.CoreExtensions.Collections
{
  internal static class NotifyCollectionChangedExtensions
  {
    internal static void HandleCollectionChanged(
      this INotifyCollectionChanged collection,
      NotifyCollectionChangedEventHandler eventHandler,
      NotifyCollectionChangedEventArgs eventArgs,
      Action<(object, Action)> customDispatch = null)
    {
      if (eventHandler == null)
        return;
      foreach (var @delegate in eventHandler.GetInvocationList())
      {
        var notifyHandler = (NotifyCollectionChangedEventHandler) @delegate;
        if (customDispatch == null)
        {
          notifyHandler.Invoke(collection, eventArgs);
        }
        else
        {
          // The dispatcher receives the handler's target object together with a closure that
          // performs the call, and it decides when and where to run it.
          customDispatch.Invoke((@delegate.Target, () => notifyHandler.Invoke(collection, eventArgs)));
        }
      }
    }
  }
}
