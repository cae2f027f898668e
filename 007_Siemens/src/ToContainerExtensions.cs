/*
 * Extension methods that await a PropertyChanged event whose property name matches a wildcard
 * pattern, and that walk a chain of parents upward.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

using Siemens.Collaboration.Net.Extensions;


public static class ToContainerExtensions
{

    public static async Task<string?> AwaitPropertyChangedAsync<TSource>(this EventContainer<TSource> notifyObject, string? propertyNamePattern = null, TimeSpan? timeout = null) where TSource : INotifyPropertyChanged
    {
        try
        {
            // The first lambda gets the completion source s and builds a handler that completes it
            // with the first matching arguments; the other two attach and detach that handler on
            // the wrapped item.
            var receivedArguments = await notifyObject.WaitForEventAsync<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                    (s) => (_, args) =>
                    {
                        // A null pattern accepts any property name.
                        if (propertyNamePattern == null || args.PropertyName.CompareByWildcard(propertyNamePattern))
                            s.TrySetResult(args); // a second match before the wait goes on changes nothing
                    },
                           x => x.item.PropertyChanged += x.eventHandler,
                           x => x.item.PropertyChanged -= x.eventHandler, timeout);

            return receivedArguments.PropertyName;
        }
        catch (Exception e)
        {
            // Any exception from the wait is rethrown wrapped, with the pattern in its message.
            throw Siemens.Collaboration.Net.Api.Create.Exception(e, $"PropertyChanged event for '{propertyNamePattern}' did not fire");
        }
    }

    public static IEnumerable<T> Parents<T>(this T child, bool includeSelf = false) where T : IHasParent<T>
    {
        if (includeSelf)
            yield return child;
        // For a chain root→mid→leaf, starting at leaf yields mid, then root; with includeSelf,
        // leaf comes first.
        while (child.Parent != null)
        {
            yield return child.Parent;
            child = child.Parent;
        }
    }
}
