/*
 * Checks LayoutGrid filling a 3 by 2 grid of 100-pixel cells on a 300 by 200 surface at (100,100),
 * with a spacing of 10. Item exposes its plain fields through property wrappers built from a
 * getter and a setter lambda. The layout therefore writes straight into X, Y, W, H and Fit, and
 * the test reads those fields.
 */
using System.Drawing;
using System.Linq;
using Siemens.Collaboration.Net;
using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.CoreExtensions.Layout;
using Spinnaker.Shared.Extensions.General.Layout;
using Xunit;

public class LayoutTests
{
    // A host's screen item: its layout values live in plain fields.
    class Item : ILayoutItem
    {
        public int X, Y, W = 30, H = 20; public string Id; public bool Fit;
        public Item(string id, int x = 0, int y = 0) { Id = id; X = x; Y = y; }
        /// <summary>
        /// Each access builds a new wrapper, and the wrappers share nothing but the fields.
        /// </summary>
        public IProperty<int> Top => Api.Create.Property("Top", () => Y, v => Y = v);
        public IProperty<int> Left => Api.Create.Property("Left", () => X, v => X = v);
        public IProperty<int> Width => Api.Create.Property("Width", () => W, v => W = v);
        public IProperty<int> Height => Api.Create.Property("Height", () => H, v => H = v);
        public IProperty<string> Name => Api.Create.Property("Name", () => Id, v => Id = v);
        public IProperty<bool> AutoSize => Api.Create.Property("AutoSize", () => Fit, v => Fit = v);
    }

    static ILayoutGrid<ILayoutContext> Grid(Item[] items, bool horizontal = false)
    {
        var surface = new Rectangle(100, 100, 300, 200);
        return LayoutExtensions.LayoutGrid(Api.Create.LayoutContext(surface, items, i => (ILayoutItem)i), 3, 2, surface, 10, 10, horizontal);
    }

    [Fact]
    public void LayoutGrid_PlacesItemsInFreeSlots()
    {
        var fixedItem = new Item("fixed", 105, 105);
        var items = new[] { new Item("a", 200, 100), new Item("b", 200, 100), new Item("c", 200, 100) };
        // The fixed item at (105,105) takes the first cell, so the others fill the free cells down
        // each column: (100,200), then (200,100), then (200,200). Each gets the cell size minus
        // the spacing, 90 by 90.
        Grid(items.Append(fixedItem).ToArray()).Layout(items, fit: false);
        Assert.Equal(new[] { (100, 200), (200, 100), (200, 200) }, items.Select(i => (i.X, i.Y)));
        Assert.All(items, i => Assert.Equal((90, 90, false), (i.W, i.H, i.Fit)));

        // Row by row; fitted items keep their size unless a custom size is smaller.
        var wide = new[] { new Item("a"), new Item("b") { W = 120 } };
        // When horizontal, cells fill row by row, so b lands at (200,100). a keeps its width of 30
        // because that is below the custom 100. b's 120 is cut to 100, and its Fit stays false.
        Grid(wide, horizontal: true).Layout<Item>(customSize: new Size(100, 50), fit: true);
        Assert.Equal(new[] { (100, 100, 30, true), (200, 100, 100, false) }, wide.Select(i => (i.X, i.Y, i.W, i.Fit)));
    }

    [Fact]
    public void LayoutGrid_FullGridThrows()
    {
        // Seven items do not fit into six cells, so Layout throws.
        var items = Enumerable.Range(0, 7).Select(i => new Item("i" + i)).ToArray();
        var error = Assert.Throws<ApiException>(() => Grid(items).Layout(items, fit: false));
        Assert.Contains("grid is full", error.Message);
    }
}
