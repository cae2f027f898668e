/*
 * Wraps a getter and an optional setter delegate as a named, bindable property that raises change
 * notifications. In AbstractGenericProperty, Set passes the value to the setter and then always
 * raises ValueChanged and PropertyChanged("Value"), even when no setter was given. GenericProperty
 * also exposes itself as an object-typed property by casting values to TValue, and adds its own
 * object-typed ValueChanged event. Property keeps the value in an auto-property instead of
 * delegates and notifies only when Set receives a value that differs under the default equality
 * comparer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using IHasName = Siemens.Collaboration.Net.CoreExtensions.INameProvider;


namespace Siemens.Collaboration.Net.CoreExtensions
{
    public abstract class AbstractGenericProperty<TValue> : IBindableProperty<TValue>
    {
        /// <summary>
        /// Every Get calls this delegate, so reads always reflect the current source rather than a
        /// cached value.
        /// </summary>
        private readonly Func<TValue> m_get;
        /// <summary>
        /// May be null, which makes the property effectively read-only while Set still raises
        /// notifications.
        /// </summary>
        private readonly Action<TValue> m_set;
        public CoreBindingCollection Bindings { get; } = new CoreBindingCollection();

        protected AbstractGenericProperty(string name, Func<TValue> get, Action<TValue> set = null)
        {
            m_get = get;
            m_set = set;
            this.Name = name;
        }

        public virtual TValue Value
        {
            get => Get();

            set => Set(value);
        }

        public string Name { get; }

        public event EventHandler<GenericEventArgs<TValue>> ValueChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual TValue Get()
        {
            return m_get.Invoke();
        }

        public void RaiseChanged()
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Value"));
        }

        public virtual void Set(TValue value)
        {
            // Notification follows the write, so handlers that read Value see the new state.
            m_set?.Invoke(value);
            this.OnValueChanged(value);
        }

        /// <summary>
        /// Raises the typed event first and then the "Value" PropertyChanged; subclasses override
        /// this to add further events.
        /// </summary>
        protected virtual void OnValueChanged(TValue value)
        {
            ValueChanged?.Invoke(this, value);
            this.RaiseChanged();
        }

        public void Dispose() => this.Bindings.Dispose();
    }

    /// <summary>
    /// Cast to type  IProperty<object> to work around covariance limitation
    /// </summary>
    public class GenericProperty<TValue> : AbstractGenericProperty<TValue>, IBindableProperty<object>
    {
        public GenericProperty(string name, Func<TValue> get, Action<TValue> set = null) : base(name, get, set)
        {
        }

        /// <summary>
        /// The cast throws if value is not a TValue, so callers using the object view must pass a
        /// matching type.
        /// </summary>
        void IWriteOnlyProperty<object>.Set(object value)
        {
            base.Set((TValue) value);
        }

        /// <summary>
        /// Hides the base event: subscribers reached through a base-typed reference get the TValue
        /// event, and those reached through this type get this one.
        /// </summary>
        public new event EventHandler<GenericEventArgs<object>> ValueChanged;

        object IReadOnlyProperty<object>.Get()
        {
            return this.Get();
        }

        protected override void OnValueChanged(TValue value)
        {
            // Runs the base notifications before the object-typed event, so all three fire in a
            // fixed order for each change.
            base.OnValueChanged(value);
            this.ValueChanged?.Invoke(this, value);
        }

        object IValueProvider<object>.Value
        {
            get => Get();
            set => Set((TValue) value);
        }

        object IReadOnlyValueProvider<object>.Value => Get();
    }


    public class Property<TValue> : GenericProperty<TValue>
    {
        public Property(TValue defaultValue, string name) : base(name, null, null)
        {
            Value = defaultValue;
        }

        /// <summary>
        /// Sealed and stored directly: assigning Value skips Set and raises no events, and the base
        /// delegates stay null because Get is overridden.
        /// </summary>
        public sealed override TValue Value { get; set; }

        public override void Set(TValue value)
        {
            TValue oldValue = this.Value;
            this.Value = value;
            // For example, calling Set(3) while Value is 3 stores the value without notifying, and
            // Set(4) then raises the events.
            if (!EqualityComparer<TValue>.Default.Equals(oldValue, value))
            {
                OnValueChanged(value);
            }
        }

        public override TValue Get()
        {
            return Value;
        }
    }
}
