/*
 * Wraps one value in a record whose equality compares that value.
 */
using System.ComponentModel;
using System.Diagnostics;

namespace Siemens.Collaboration.Net.CoreExtensions.Collections;

public record NotifyContainer<T>(T Value) : INotifyPropertyChanged
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T _value = Value;

    public T Value
    {
        get => _value;
        init => _value = value;
    }

    /// <summary>
    /// Handlers are discarded on add, so PropertyChanged never fires; the value cannot change after
    /// init anyway.
    /// </summary>
    event PropertyChangedEventHandler? INotifyPropertyChanged.PropertyChanged
    {
        add { }
        remove { }
    }
}
