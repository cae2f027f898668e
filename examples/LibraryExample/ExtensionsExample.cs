/*
 * Shows library extensions one by one on the console, each step printing its own line from Run.
 * The nested Tag model is the only object shared across steps: its Name setter raises
 * PropertyChanged, and a handler attached early in Run prints every such event, while its private
 * field is read back later through a dynamic object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using Siemens.Collaboration.Net;
using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.Extensions.ExplicitExtensions;

// Part 007: XML, expression bindings, properties, private members, collections, drawing math and exception texts.
static class ExtensionsExample
{
    /// <summary>
    /// Setting Name raises PropertyChanged every time, also when the value does not change. Because
    /// Run reaches the private field name through dynamic, renaming that field fails only at run
    /// time, not at compile time.
    /// </summary>
    class Tag : INotifyPropertyChanged
    {
        private string name = "Temperature";
        public string Name { get => name; set { name = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name))); } }
        public event PropertyChangedEventHandler PropertyChanged;
    }

    public static void Run()
    {
        var root = new XElement("Archive");
        root.GetOrCreateSubElement(true, "Tags", "Tag");
        root.Element("Tags").AddElement("Tag").Value = "Pressure";
        Console.WriteLine($"XPath {root.Element("Tags").Elements().Last().AbsoluteXPath()}, Tag elements named Pressure: {root.Element("Tags").Elements().Where().Values("Pressure").Count()}");

        var model = new Tag();
        // The handler is attached before the binding is made, so any later set of Name is printed.
        model.PropertyChanged += (s, e) => Console.WriteLine($"PropertyChanged {e.PropertyName}");
        var binding = model.X(_ => _.Name);
        binding.Value = "Level";
        Console.WriteLine($"Bound value {binding.Value}");

        var limit = Api.Create.Property("Limit", () => 10, v => Console.WriteLine($"Limit set to {v}"));
        limit.ValueChanged += (s, e) => Console.WriteLine($"ValueChanged {e.Argument}");
        limit.Set(20);
        Console.WriteLine($"Private field via dynamic: {((dynamic)model.ToDynamic()).name}");

        var digits = Enumerable.Range(0, 10).ToList();
        digits.MoveRange(9, 2, 4);
        Console.WriteLine($"MoveRange 2..4 to the end: {string.Concat(digits)}");

        Console.WriteLine($"{Color.FromArgb(200, 100, 50).WithBrightness(0.5)}, line {string.Join(" ", new Point(0, 0).PointsOfLineTo(new Point(3, 1)))}, {(1536d).ToReadableBytesUnit()}");
        Console.WriteLine(new ApiException("Export failed", new InvalidOperationException("Archive locked")).FullMessage());
    }
}
