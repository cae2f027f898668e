namespace Siemens.Collaboration.Net.CoreExtensions
{
    /// <summary>
    /// A property that holds its own value. Minimal form of Property&lt;TValue&gt; in GenericProperty.cs
    /// (not built yet): drop this file when that one builds.
    /// </summary>
    public class Property<TValue> : IProperty<TValue>
    {
        public Property(TValue defaultValue, string name)
        {
            Value = defaultValue;
            Name = name;
        }

        public string Name { get; }

        public TValue Value { get; set; }

        public TValue Get() => Value;

        public void Set(TValue value) => Value = value;
    }
}
