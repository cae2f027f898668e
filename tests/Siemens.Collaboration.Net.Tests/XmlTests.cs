/*
 * Checks the XElement helpers: creating or finding nested elements and attributes, and building
 * index-qualified XPath paths that XPathSelectElement resolves back to the same element. It also
 * covers filtering by attribute, name or value, saving to a file, and how missing names give null
 * or throw.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Xunit;

public class XmlTests
{
    [Fact]
    public void XElement_BuildsQueriesAndSavesDocument()
    {
        var root = new XElement("root");
        // Creates each missing step of the path a/b and returns the last one, and the repeat call
        // finds the same nodes instead of adding new ones.
        var b = root.GetOrCreateSubElement(true, "a", "b");
        Assert.Same(b, root.GetOrCreateSubElement(true, "a", "b"));
        var a = root.Element("a");
        var secondB = a.AddElement("b");
        var c = a.AddOrGetElement("c", true, null, "b");
        c.AddOrGetAttribute("id", true).Value = "7";
        secondB.Value = "text";

        // The order c, b, b shows that c was placed ahead of the existing b elements.
        Assert.Equal(new[] { "c", "b", "b" }, a.Elements().Select(e => e.Name.LocalName));
        // Indices are 1-based positions among siblings of the same name, and the root carries
        // none.
        Assert.Equal("/root/a[1]/b[2]", secondB.AbsoluteXPath());
        Assert.Same(secondB, new XDocument(root).XPathSelectElement(secondB.AbsoluteXPath()));
        Assert.Equal("/root", root.AbsoluteXPath());
        // Attribute matches when the value equals any one of the listed values.
        Assert.Same(c, a.Elements().Where().Attribute("id", "5", "7").Single());
        Assert.Equal(2, a.Elements().Where().Names("b").Count());
        Assert.Same(secondB, a.Elements().Where().Values("text").Single());

        var file = new FileInfo(Path.GetTempFileName());
        new XDocument(root).SaveTo(file);
        Assert.Equal("7", XDocument.Load(file.FullName).Root.Element("a").Element("c").Attribute("id").Value);
        file.Delete();
    }

    [Fact]
    public void XElement_MissingNamesGiveNullOrThrow()
    {
        var root = new XElement("root", new XElement("a"));
        // With create set to false, a missing path or attribute gives null and adds nothing.
        Assert.Null(root.GetOrCreateSubElement(false, "x", "y"));
        Assert.Null(root.AddOrGetAttribute("id", false));
        Assert.Single(root.Elements()); // nothing created
        Assert.Throws<InvalidOperationException>(() => root.Elements().ByName("x"));
        // An element without a parent reports -1.
        Assert.Equal(-1, root.IndexPosition());
    }
}
