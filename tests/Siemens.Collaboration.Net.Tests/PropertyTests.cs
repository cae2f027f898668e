/*
 * Checks the library's property objects: value access through delegates, typed and object-typed
 * change events, a global property created once and restored by temporary sets, and a property
 * stored in a cache object. It then checks reflection helpers that read and write private fields,
 * properties and methods. The property tests read back through Get after each Set, so the backing
 * store and the events are checked together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Siemens.Collaboration.Net;
using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.Extensions.ExplicitExtensions;
using Xunit;

public static class PropertyTestExtensions
{
    /// <summary>
    /// The method group Counter itself is passed as the key, so every call resolves to the same
    /// stored property, whose first value comes from the 42 factory.
    /// </summary>
    public static IProperty<int> Counter(this IGlobal global) => global.Property<IGlobal, int>(Counter, () => 42);
}

public class PropertyTests
{
    class Base { private int secret = 1; }
    class Derived : Base { private string Hidden { get; set; } = "h"; private int Twice(int v) => 2 * v; }

    readonly ExtendableObject cache = new ExtendableObject();
    readonly List<string> named = new List<string>();
#pragma warning disable CS0618
    /// <summary>
    /// The getter runs on each access, but the value lives in cache, so a Set is seen by a later
    /// Get. The last delegate receives the name and the new value.
    /// </summary>
    IProperty<string> Label => this.ExtensionProperty(cache, _ => _.Label, () => "none", (n, v) => named.Add(n + "=" + v));
#pragma warning restore CS0618

    [Fact]
    public void Properties_SetGetAndRaiseValueChanged()
    {
        var backing = 1;
        var property = Api.Create.Property("P", () => backing, v => backing = v);
        var seen = new List<object>();
        property.ValueChanged += (s, e) => seen.Add(e.Argument);
        ((GenericProperty<int>)property).ValueChanged += (s, e) => seen.Add("object " + e.Argument);
        property.Set(5);
        Assert.Equal((5, 5), (backing, property.Get()));
        Assert.Equal(new object[] { 5, "object 5" }, seen);

        // Property<T> keeps its value and reports only real changes.
        var counter = Api.Global.Counter();
        Assert.Same(counter, Api.Global.Counter());
        var changes = 0;
        counter.ValueChanged += (s, e) => changes++;
        // Setting the value it already holds raises nothing. Setting 7 raises one change, and
        // restoring 42 on disposal raises the second, which gives 2.
        using (counter.SetTemporary(42)) Assert.Equal(0, changes);
        using (counter.SetTemporary(7)) Assert.Equal(7, Api.Global.Counter().Get());
        Assert.Equal((42, 2), (counter.Get(), changes));

        // Extension property kept in a given cache under the calling member's name.
        Assert.Equal("none", Label.Get());
        Label.Set("x");
        Assert.Equal(("x", "Label=x"), (Label.Get(), named.Single()));
    }

    [Fact]
    public void Reflection_ReadsAndWritesPrivateMembers()
    {
        var instance = new Derived();
        // The dynamic view reaches the private field declared on Base through a Derived instance,
        // as well as the private members of Derived.
        dynamic view = instance.ToDynamic();
        Assert.Equal(1, (int)view.secret);
        view.Hidden = "x";
        Assert.Equal("x", instance.GetProperty<string>("Hidden").Get());
        Assert.Equal(6, (int)view.Twice(3));

        // GetField returns a live accessor: Set writes into the instance, and the dynamic view
        // then reads 9.
        var field = instance.GetField<int>("secret");
        field.Set(9);
        Assert.Equal(9, (int)view.secret);

        // A missing name fails at once with an ApiException that quotes it, while the dynamic view
        // fails only on access, with the runtime binder's exception.
        var error = Assert.Throws<ApiException>(() => instance.GetField<int>("missing"));
        Assert.Contains("'missing'", error.Message);
        Assert.Throws<Microsoft.CSharp.RuntimeBinder.RuntimeBinderException>(() => view.missing);
        Assert.Throws<ApiException>(() => ((string)null).NotNull("for {0}", "x"));
    }
}
