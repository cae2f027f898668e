/*
 * Describes an element's position, size, name and auto-size flag, each held in an IProperty of its
 * value type.
 */
namespace Siemens.Collaboration.Net.CoreExtensions.Layout
{
    public interface ILayoutItem
    {
        IProperty<int> Top { get; }

        IProperty<int> Left { get; }

        IProperty<int> Width { get; }

        IProperty<int> Height { get; }

        IProperty<string> Name { get; }

        IProperty<bool> AutoSize { get; }
    }
}
