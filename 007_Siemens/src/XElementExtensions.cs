using System;
using System.Linq;
using System.Xml.Linq;

public static class XElementExtensions
{
    /// <summary>
    /// Gets the absolute xpath of the specified element.
    /// </summary>
    /// <param name="element">The element to get the absolute xpath for.</param>
    /// <returns> A <see cref="string"/> represents the absolute xpath.</returns>
    public static string AbsoluteXPath(this XElement element)
    {
        if (element == null)
        {
            throw new ArgumentNullException("element");
        }

        // Builds one path step per element; an element without a parent (the root) gets no index,
        // so the path starts with "/rootName".
        Func<XElement, string> relativeXPath = e =>
                {
                    // Index comes from IndexPosition, counted among same-named siblings only and
                    // one-based as XPath counts, so "/a/b[2]" means the second b under a.
                    var position = e.IndexPosition();
                    var name = e.Name.LocalName;
                    return position == -1 ? "/" + name : "/" + name + "[" + (position + 1).ToString() + "]";
                };

        // Ancestors yields nearest parent first, so the steps are reversed before joining to run
        // from the root downwards.
        var ancestorsPath = from e in element.Ancestors() select relativeXPath(e);
        return string.Concat(ancestorsPath.Reverse().ToArray()) + relativeXPath(element);
    }

    /// <summary>
    /// Return the index position amongst its siblings.
    /// </summary>
    /// <param name="element"><see cref="XElement"/> that the indexposition has to be calculated.</param>
    public static int IndexPosition(this XElement element)
    {
        if (element == null)
        {
            throw new ArgumentNullException("element");
        }

        // A detached element or a root has no siblings to count against; -1 tells AbsoluteXPath to
        // omit the bracket.
        if (element.Parent == null)
        {
            return -1;
        }

        // Only siblings with the same expanded name are searched, so the result is a zero-based
        // position within that name group.
        return element.Parent.Elements(element.Name).IndexOf(element, true);
    }

    /// <summary>
    /// Gets the sub element with the specified name or creates it if not found and chosen so.
    /// </summary>
    /// <param name="element">The parent element.</param>
    /// <param name="createIfNotExists">if set to <c>true</c> creates the element if not existing.</param>
    /// <param name="subNames">Names of the nested sub elements to get or create.</param>
    /// <returns>The found sub element or null</returns>
    /// <exception cref="ArgumentNullException">element</exception>
    public static XElement GetOrCreateSubElement(this XElement element, bool createIfNotExists, params XName[] subNames)
    {
        if (element == null) { throw new ArgumentNullException("element"); }

        // Each name is resolved under the element found for the previous name; without
        // createIfNotExists a missing level yields null and every later step also returns null
        // instead of throwing.
        return subNames.Aggregate(element, (current, subName) => current.AddOrGetElement(subName, createIfNotExists));
    }

    /// <summary>
    /// Gets by name
    /// </summary>
    /// <param name="elements">The elements.</param>
    /// <param name="name">The name.</param>
    /// <exception cref="System.ArgumentNullException">elements</exception>
    public static XElement ByName(this System.Collections.Generic.IEnumerable<XElement> elements, string name)
    {
        if (elements == null) { throw new ArgumentNullException("elements"); }

        // Single throws when no element or more than one element has this local name; namespaces
        // are ignored in the comparison.
        return elements.Single(el => el.Name.LocalName.Equals(name));
    }

    /// <summary>
    /// Tries to add or get XAttribute value by name. If not exists (<paramref name="createIfNotExists"/> is <c>TRUE</c>) creates the new XAttribute element and then returns it.
    /// </summary>
    /// <param name="element">The current element.</param>
    /// <param name="name">Name of the xattribute to find or create.</param>
    /// <param name="createIfNotExists">if set to <c>true</c> creates the element if not found.</param>
    /// <exception cref="System.ArgumentNullException">element</exception>
    public static XAttribute AddOrGetAttribute(this XElement element, XName name, bool createIfNotExists)
    {
        // A null element with no request to create is treated as "not found" and returns null,
        // which lets chained lookups pass null through.
        if (element == null && !createIfNotExists) { return null; }
        if (element == null) { throw new ArgumentNullException("element"); }

        var result = element.Attribute(name);

        if (result == null && createIfNotExists)
        {
            // Setting an empty value is what creates the attribute; it is then read back so the
            // caller gets the live attribute object.
            element.SetAttributeValue(name, string.Empty);
            result = element.Attribute(name);
        }

        return result;
    }

    /// <summary>
    /// Tries to get or add the <see cref="XElement" /> based on its name. If it doesn't exists and <paramref name="createIfNotExists"/> is <c>TRUE</c> the element will create it and then return it to the caller.
    /// </summary>
    /// <param name="element">The base xml element.</param>
    /// <param name="name">Name of the xelement to find or create.</param>
    /// <param name="createIfNotExists">if set to <c>true</c> creates the sub element if not found.</param>
    /// <param name="nextSiblingNames">Names of the next sibling names in order to tell the element on which next name it has to added.</param>
    /// <returns>The found <see cref="XElement" /> or the newly created <see cref="XElement" />. If not found and <paramref name="createIfNotExists" /> is <c>FALSE</c> the return value is null.</returns>
    /// <exception cref="System.ArgumentNullException">element</exception>
    public static XElement AddOrGetElement(this XElement element, XName name, bool createIfNotExists, params XName[] nextSiblingNames)
    {
        // Same null pass-through as AddOrGetAttribute so that GetOrCreateSubElement can continue
        // after a missing level.
        if (element == null && !createIfNotExists) { return null; }
        if (element == null) { throw new ArgumentNullException("element"); }

        // Element returns the first match only; creation happens only when no child of that name
        // exists.
        return element.Element(name) ?? (createIfNotExists ? element.AddElement(name, nextSiblingNames) : null);
    }

    /// <summary>
    /// Tries to get or add the <see cref="XElement" /> based on its name. If it doesn't exists and <paramref name="createIfNotExists"/> is <c>TRUE</c> the element will create it and then return it to the caller.
    /// </summary>
    /// <param name="element">The base xml element.</param>
    /// <param name="name">Name of the xelement to find or create.</param>
    /// <param name="createIfNotExists">if set to <c>true</c> creates the sub element if not found.</param>
    /// <param name="namespaceName">Name of the namespace. If not set the namespace of the containing element is used.</param>
    /// <param name="nextSiblingNames">Names of the next sibling names in order to tell the element on which next name it has to added.</param>
    /// <returns> The found <see cref="XElement" /> or the newly created <see cref="XElement" />. If not found and <paramref name="createIfNotExists" /> is <c>FALSE</c> the return value is null.</returns>
    public static XElement AddOrGetElement(this XElement element, string name, bool createIfNotExists, string namespaceName = null, params string[] nextSiblingNames)
    {
        // A null element with createIfNotExists set is not caught here and fails when CreateXName
        // reads its name.
        if (element == null && !createIfNotExists) { return null; }

        // Sibling names use the same namespace rule as the new name, so they match only siblings
        // in that namespace.
        return element.AddOrGetElement(
            element.CreateXName(name, namespaceName),
            createIfNotExists,
            nextSiblingNames.Select(siblingName => element.CreateXName(siblingName, namespaceName)).ToArray());
    }

    /// <summary>
    /// Adds the new sub element <paramref name="name"/> to the current element context.
    /// </summary>
    /// <param name="element">The base element.</param>
    /// <param name="name">The name of the new element to add.</param>
    /// <param name="nextSiblingNames">Names of the next sibling elements in relative to the new element.</param>
    /// <returns>The newly created <see cref="XElement"/>.</returns>
    public static XElement AddElement(this XElement element, XName name, params XName[] nextSiblingNames)
    {
        var resultElement = new XElement(name);
        // The first listed sibling name that exists wins; the new element goes before it,
        // otherwise it is appended as the last child.
        var nextSibling = nextSiblingNames.Select(element.Element).FirstOrDefault(e => e != null);

        if (nextSibling == null)
        {
            element.Add(resultElement);
        }
        else
        {
            nextSibling.AddBeforeSelf(resultElement);
        }

        return resultElement;
    }

    public static XElement AddElement(this XElement element, string name, string nextSiblingName = null, string namespaceName = null)
    {
        return element.AddElement(
            element.CreateXName(name, namespaceName),
            new [] {nextSiblingName == null ? null : element.CreateXName(nextSiblingName, namespaceName) });
    }

    public static XName CreateXName(this XElement element, string name, string namespaceName = null)
    {
        // Without an explicit namespace the new name inherits the parent's namespace, so
        // unqualified names stay in the same XML namespace as the parent.
        return XName.Get(name, namespaceName ?? element.Name.NamespaceName);
    }

}
