/*
 * Pairs a sequence of layout items with a Surface rectangle, exposed read-only.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Siemens.Collaboration.Net.CoreExtensions.Layout
{
    public interface ILayoutContext
    {
        IEnumerable<ILayoutItem> LayoutItems { get; }

        Rectangle Surface { get; }
    }
}
