/*
 * Places layout items into a grid that divides Bounds into XCount by YCount equal slots. Layout
 * creates a DefaultLayoutManager, optionally switches autosize on and applies a per-item
 * modification. It then frees the rectangles the items themselves occupy and places the items one
 * by one. Each placement sizes the item and moves it to the first slot, in sorted order, whose
 * margin-enlarged rectangle overlaps no occupied rectangle. The chosen rectangle is then recorded
 * so that later items skip it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Siemens.Collaboration.Net.CoreExtensions.Layout
{
    internal class LayoutGrid<TLayoutContext> : ILayoutGrid<TLayoutContext>
        where TLayoutContext : ILayoutContext
    {
        /// <summary>
        /// Backs Slots; Bounds, the counts and Horizontal never change, so the slot list stays
        /// valid.
        /// </summary>
        private IExtendableObject Cache { get; } = new ExtendableObject();

        private int m_counter;

        public LayoutGrid(TLayoutContext screenOrTemplate, int xCount, int yCount, Rectangle bounds, int marginX,
            int marginY, bool horizontal = false)
        {
            Screen = screenOrTemplate;
            Bounds = bounds;
            XCount = xCount;
            YCount = yCount;
            MarginX = marginX;
            MarginY = marginY;
            Horizontal = horizontal;
        }

        public Rectangle Bounds { get; }

        private int XCount { get; }

        private int YCount { get; }

        public TLayoutContext Screen { get; }

        private int MarginX { get; }

        private int MarginY { get; }
        private bool Horizontal { get; }

        /// <summary>
        /// Horizontal false sorts by X then Y, filling column by column; true sorts by Y then X,
        /// filling row by row. For Bounds 0,0,200,100 with 2x2 slots, false gives
        /// (0,0),(0,50),(100,0),(100,50), and true gives (0,0),(100,0),(0,50),(100,50).
        /// </summary>
        private IEnumerable<Point> Slots => Cache.Get(() =>
        {
            return CreateSlots()
                .OrderBy(r => Horizontal ? r.Y : r.X)
                .ThenBy(r => Horizontal ? r.X : r.Y)
                .ToArray();
        });

        /// <summary>
        /// Slot size minus margins, so the control plus its margins fills exactly one slot: a
        /// 100x50 slot with margins 10 and 5 gives 90x45.
        /// </summary>
        private Size DefaultControlSize
        {
            get
            {
                var width = DefaultSlotSize.Width - MarginX;
                var height = DefaultSlotSize.Height - MarginY;

                return new Size(width, height);
            }
        }

        /// <summary>
        /// Integer division drops leftover pixels (205/2 is 102), and an XCount or YCount of zero
        /// throws DivideByZeroException.
        /// </summary>
        private Size DefaultSlotSize
        {
            get
            {
                var width = Bounds.Width / XCount;
                var height = Bounds.Height / YCount;

                return new Size(width, height);
            }
        }

        /// <summary>
        /// Only slots lying fully inside Bounds are produced: width 205 with slot width 102 gives x
        /// of 0 and 102, since 204 exceeds 103. Points are shifted by the Bounds origin.
        /// </summary>
        private IEnumerable<Point> CreateSlots()
        {
            var slotSize = this.DefaultSlotSize;
            for (var x = 0; x <= Bounds.Width - slotSize.Width; x += slotSize.Width)
            for (var y = 0; y <= Bounds.Height - slotSize.Height; y += slotSize.Height)
            {
                yield return new Point(x + Bounds.X, y + Bounds.Y);
            }
        }

        private ILayoutManager CreateLayoutManager(TLayoutContext screen)
        {
            return new DefaultLayoutManager(screen, MarginX, MarginY);
        }

        public void Layout<TScreenItem>(
            TScreenItem[] items,
            Size? customSize,
            bool? fit,
            Action<TScreenItem, ILayoutManager, int> modification
        )
            where TScreenItem : ILayoutItem
        {
            var screen = Screen;
            using var layoutManager = CreateLayoutManager(screen);

            // A null array means every context item of type TScreenItem.
            items = items ?? screen.LayoutItems.OfType<TScreenItem>().ToArray();

            // Autosize is switched on before the modification runs, so the modification sees the
            // autosized values.
            if (fit == null || fit == true)
            {
                items.ForEach(it => layoutManager.SetFit(it, true));
            }

            if (modification != null)
            {
                items.ForEach((it, i) => modification(it, layoutManager, i));
            }

            // Entries whose name matches an item being laid out are removed, so items do not block
            // their own old positions; this also frees any other entry with the same name.
            var itemNames = items.Select(i => i.Name.Get()).ToArray();
            var occupiedLocationList = layoutManager.OccupiedLocationList;
            occupiedLocationList.RemoveRange(
                occupiedLocationList
                    .Where(l => itemNames.Any(id => id == l.id))
                    .ToArray());
            // Items are placed in array order, each one seeing the slots taken by those before it.
            items.ForEach(it => LayoutItem(layoutManager, it, customSize, fit));
        }


        private void LayoutItem<TScreenItem>(
            ILayoutManager layoutManager,
            TScreenItem screenItem,
            Size? customSize = null,
            bool? fit = null
        ) where TScreenItem : ILayoutItem
        {
            var size = customSize ?? DefaultControlSize;
            var fitSize = SetSize(layoutManager, screenItem, size, fit, customSize);

            // Matches the margin enlargement in OccupiedLocationList, so the new and the existing
            // rectangles are compared alike.
            var slotSize = new Size(fitSize.Width + MarginX, fitSize.Height + MarginY);

            var occupiedLocationList = layoutManager.OccupiedLocationList;
            // Only slot positions are tried; an item larger than one slot needs several adjacent
            // free slots to avoid overlap.
            var freePoint = Slots.First(s =>
                    !occupiedLocationList.Any(il => il.rectangle.IntersectsWith(new Rectangle(s, slotSize))),
                "No free slot could be found. Screen grid is full.");

            layoutManager.SetPosition(screenItem, freePoint);

            var newRectangle = new Rectangle(freePoint, slotSize);
            // Recording the rectangle in the shared list keeps later items in the same call from
            // taking it.
            occupiedLocationList.Add((screenItem.Name.Get(), newRectangle));
            m_counter++;
        }

        private Size SetSize(
            ILayoutManager layoutManager,
            ILayoutItem item,
            Size proposedSize,
            bool? fit,
            Size? maxFitSize
        )
        {
            // A null fit leaves the item's autosize setting unchanged.
            if (fit != null)
            {
                layoutManager.SetFit(item, fit.Value);
            }

            // With autosize off, the proposed size is applied and used as is.
            if (fit == false)
            {
                layoutManager.SetSize(item, proposedSize.Width, proposedSize.Height);
                return proposedSize;
            }

            // Otherwise the item's current size is used, which may be the autosized size.
            var fitSize = layoutManager.GetSize(item);
            // Only customSize limits the size; the default control size never clamps it.
            if (maxFitSize != null)
            {
                var screenSize = maxFitSize.Value;
                // Each dimension is clamped and autosize is switched off so the size holds:
                // autosized 150x30 with customSize 120x40 becomes 120x30.
                if (fitSize.Width > screenSize.Width || fitSize.Height > screenSize.Height)
                {
                    layoutManager.SetFit(item, false);
                    fitSize = new Size(Math.Min(fitSize.Width, screenSize.Width),
                        Math.Min(fitSize.Height, screenSize.Height));
                    layoutManager.SetSize(item, fitSize.Width, fitSize.Height);
                }
            }

            return fitSize;
        }
    }
}
