/*
 * Connects layout items to System.Drawing: reads an item's left, top, width and height into a
 * Rectangle. It also builds a generic layout context from a surface, items and a per-item adapter,
 * or a grid over such a context with counts, bounds, margins and an optional horizontal flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.CoreExtensions.Layout;
using Siemens.Collaboration.Net.Factory;

namespace Spinnaker.Shared.Extensions.General.Layout
{
    internal static class LayoutExtensions
    {
        #region Instance members

        public static Rectangle Bounds(this ILayoutItem screenItem)
        {
            return new Rectangle(screenItem.Left.Get(), screenItem.Top.Get(), screenItem.Width.Get(), screenItem.Height.Get());
        }

        public static ILayoutContext LayoutContext<TItem>(this IFactory factory, Rectangle layoutSurface, IEnumerable<TItem> items, Func<TItem, ILayoutItem> layoutItemFactory)
        {
            return new GenericLayoutContext<TItem>(layoutSurface, items, layoutItemFactory);
        }

        /// <summary>
        /// Called as a plain static method, not an extension, because context has no this modifier.
        /// </summary>
        public static ILayoutGrid<TContext> LayoutGrid<TContext>(TContext context, int xCount, int yCount, Rectangle bounds, int marginX, int marginY, bool horizontal = false)
            where TContext : ILayoutContext
        {
            return new LayoutGrid<TContext>(context, xCount, yCount, bounds, marginX, marginY, horizontal);
        }

        #endregion
    }
}
