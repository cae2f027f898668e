/*
 * Tests the X helper, which turns a property lambda on a model into an endpoint with a value that
 * can be read and written. It also tests the expression utilities for member chains, setters and a
 * compiler that can be swapped. Model raises PropertyChanged from its Name setter, so a test can
 * count the writes made through an endpoint.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Siemens.Collaboration.Net;
using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.Extensions;
using Xunit;

public class ExpressionTests
{
    public class Model : INotifyPropertyChanged
    {
        private string name;
        public string Name { get => name; set { name = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name))); } }
        public Model Child { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
    }

    [Fact]
    public void X_GivesGetterSetterAndBindingCachedPerCallSite()
    {
        var model = new Model { Name = "a" };
        var changed = 0;
        model.PropertyChanged += (s, e) => changed++;

        var binding = model.X(_ => _.Name);
        Assert.Equal("a", binding.Value);
        // Writing through the endpoint runs the property setter, so PropertyChanged fires exactly
        // once.
        binding.Value = "b";
        Assert.Equal(("b", 1), (model.Name, changed));

        IStaticCachableExpression<Func<Model, string>> first = null;
        // The same lambda at one call site gives the same cached expression on every pass. The
        // lambda at another call site, behind binding, gets its own.
        for (var i = 0; i < 2; i++)
        {
            var endpoint = new Model().X(_ => _.Name);
            first = first ?? endpoint.CachedExpression;
            Assert.Same(first, endpoint.CachedExpression);
        }
        Assert.NotSame(first, binding.CachedExpression);

        // Toggle sets the value for the using block and puts back the earlier value when it is
        // disposed.
        using (model.X(_ => _.Name).Toggle("t")) Assert.Equal("t", model.Name);
        Assert.Equal("b", model.Name);

        // The explicit setter appends "!", so writing "c" reads back "c!".
        var fast = model.XFast(s => s.X(_ => _.Name, (m, v) => m.Name = v + "!"));
        fast.Value = "c";
        Assert.Equal("c!", fast.Value);
    }

    [Fact]
    public void Expressions_MemberChainsSettersAndCustomCompiler()
    {
        Expression<Func<Model, int>> chain = _ => _.Child.Name.Length;
        // Members come back in order from the parameter outward.
        Assert.Equal(new[] { "Child", "Name", "Length" }, chain.GetMemberInfos().Select(m => m.Name));
        // For this chain, ToSetter(false) gives null instead of a setter.
        Assert.Null(chain.ToSetter(false));

        Expression<Func<Model, string>> name = _ => _.Name;
        var compiled = 0;
        // SetTemporary swaps the compiler for the using block only, and the default one is back
        // afterwards.
        using (Api.Global.ExpressionCompiler().SetTemporary(new CountingCompiler(() => compiled++)))
        {
            var model = new Model();
            name.ToSetter().CustomCompile()(model, "set");
            Assert.Equal(("set", 1), (model.Name, compiled));
        }
        Assert.IsType<DefaultExpressionCompiler>(Api.Global.ExpressionCompiler().Get());
    }

    /// <summary>
    /// The interface method is re-implemented explicitly. It counts each compile and then defers to
    /// the inherited Compile.
    /// </summary>
    class CountingCompiler : DefaultExpressionCompiler, IExpressionCompiler
    {
        private readonly Action onCompile;
        public CountingCompiler(Action onCompile) => this.onCompile = onCompile;
        TDelegate IExpressionCompiler.Compile<TDelegate>(Expression<TDelegate> expression) { onCompile(); return Compile(expression); }
    }
}
