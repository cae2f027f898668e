/*
 * Property contracts split into read-only, write-only and read-write value access. The bindable
 * form adds change notification, manual raising of that notification, a binding collection and
 * disposal.
 */
using System;
using System.ComponentModel;

namespace Siemens.Collaboration.Net.CoreExtensions
{
  public interface IBindableProperty<TValue> : IProperty<TValue>, IValueProvider<TValue>, INotifyPropertyChanged, IDisposable
  {
    /// <summary>
    /// Raises the property changed event for this property
    /// </summary>
    void RaiseChanged();
    CoreBindingCollection Bindings { get; }
  }

  public interface IReadOnlyProperty<out TValue> : IProperty
  {
    TValue Get();
  }

  public interface IWriteOnlyProperty<TValue> : IProperty
  {
    void Set(TValue value);
    event EventHandler<GenericEventArgs<TValue>> ValueChanged;
  }

  public interface IReadOnlyValueProvider<out TValue>
  {
    TValue Value { get; }
  }

  public interface IValueProvider<TValue> : IReadOnlyValueProvider<TValue>
  {
    /// <summary>
    /// Hides the inherited read-only Value with a settable one.
    /// </summary>
    new TValue Value { get; set; }
  }
}
