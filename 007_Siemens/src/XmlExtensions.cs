using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Siemens.Collaboration.Net.Extensions;

public static class XmlExtensions
{
    public static void SaveTo(this XDocument document, FileInfo file, string indentChars = "\t")
    {
        // Indentation is always on; only the indent string varies, a tab by default.
        SaveTo(document, file, new XmlWriterSettings {Indent = true, IndentChars = indentChars});
    }

    public static void SaveTo(this XDocument document, FileInfo file, XmlWriterSettings settings)
    {
        // FileMode.Create truncates an existing file, so the file holds only this document
        // afterwards.
        using (var fileStream = File.Open(file.FullName, FileMode.Create))
        using (var writer = XmlWriter.Create(fileStream, settings))
        {
            document.Save(writer);
        }
    }

    /// <summary>
    /// Finds an attribute by using its name and the specified enumerable values.
    /// </summary>
    /// <param name="elements">The source</param>
    /// <param name="attributeName">The attribute name.</param>
    /// <param name="attributeValues">The attribute values.</param>
    /// <returns>Enumerable XElements</returns>
    public static System.Collections.Generic.IEnumerable<XElement> Attribute(this IWhereContainer<XElement> elements, string attributeName, params string[] attributeValues)
    {
        return elements.Sequence.Where(e =>
            {
                // Attribute lookup uses a name with no namespace, so namespaced attributes are
                // never matched.
                var attribute = e.Attribute(XName.Get(attributeName));
                // Matching is ordinal and case-sensitive; elements lacking the attribute are
                // skipped rather than throwing.
                return attribute != null && attributeValues.Any(v => attribute.Value.Equals(v));
            });
    }

    /// <summary>
    /// Filters the source by the names.
    /// </summary>
    /// <param name="elements">The source.</param>
    /// <param name="names">The names.</param>
    /// <returns>Enumerable XElements</returns>
    public static System.Collections.Generic.IEnumerable<XElement> Names(this IWhereContainer<XElement> elements, params string[] names)
    {
        // Only the local name is compared, so elements with the same local name in any namespace
        // pass the filter.
        return elements.Sequence.Where(e => names.Any(n => e.Name.LocalName.Equals(n)));
    }

    /// <summary>
    /// Filters the source by the values.
    /// </summary>
    /// <param name="elements">The source.</param>
    /// <param name="values">The values.</param>
    /// <returns>Enumerable XElements</returns>
    public static System.Collections.Generic.IEnumerable<XElement> Values(this IWhereContainer<XElement> elements, params string[] values)
    {
        // Value is the concatenated text of the element and all descendants, so nested elements
        // are compared by their combined text.
        return elements.Sequence.Where(e => values.Any(v => e.Value.Equals(v)));
    }
}
