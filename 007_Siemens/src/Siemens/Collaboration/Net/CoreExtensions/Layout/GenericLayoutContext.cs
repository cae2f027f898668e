/*
 * Adapts any collection of items to ILayoutContext by pairing a surface rectangle with a factory
 * that turns each item into an ILayoutItem.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Siemens.Collaboration.Net.CoreExtensions.Layout
{
    internal class GenericLayoutContext<TItem> : ILayoutContext
    {
        public GenericLayoutContext(
            Rectangle surface,
            IEnumerable<TItem> items,
            Func<TItem, ILayoutItem> layoutItemFactory)
        {
            Surface = surface;
            Items = items;
            LayoutItemFactory = layoutItemFactory;
        }

        /// <summary>
        /// Lazy: every enumeration runs the factory again and may yield new wrapper objects.
        /// </summary>
        public IEnumerable<ILayoutItem> LayoutItems => Items.Select(LayoutItemFactory);
        public Rectangle Surface { get; }
        public IEnumerable<TItem> Items { get; }
        private Func<TItem, ILayoutItem> LayoutItemFactory { get; }
    }
}
