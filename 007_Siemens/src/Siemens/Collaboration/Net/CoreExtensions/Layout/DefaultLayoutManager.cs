/*
 * Implements ILayoutManager for one ILayoutContext by reading and writing each item's Width,
 * Height, Left, Top, Name and AutoSize values. It also reports the rectangles that the context's
 * items already cover. LayoutGrid removes entries from that list and adds new ones between reads,
 * so it depends on Cache.Get returning the same list each time.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Spinnaker.Shared.Extensions.General.Layout;

namespace Siemens.Collaboration.Net.CoreExtensions.Layout
{
    internal class DefaultLayoutManager : ILayoutManager
    {
        private ILayoutContext Screen { get; }
        public int MarginX { get; }
        public int MarginY { get; }

        /// <summary>
        /// Created per instance, so every manager builds its occupied list afresh from the current
        /// items.
        /// </summary>
        private IExtendableObject Cache { get; } = new ExtendableObject();

        public DefaultLayoutManager(ILayoutContext screen, int marginX, int marginY)
        {
            Screen = screen;
            MarginX = marginX;
            MarginY = marginY;
        }

        /// <summary>
        /// Each entry pairs an item's name with its bounds, enlarged by MarginX and MarginY so that
        /// neighbours keep that gap. For example, a 100x20 item with margins 10 and 5 occupies
        /// 110x25.
        /// </summary>
        public IList<(string, Rectangle)> OccupiedLocationList => Cache.Get(() =>
        {
            var screenControls = Screen.LayoutItems.ToArray();

            var screenDesignerLocation = Screen.Surface.Location;
            return screenControls.Select(i =>
                    {
                        var bounds = i.Bounds();
                        bounds.Offset(screenDesignerLocation.X, screenDesignerLocation.Y);

                        // Subtracting the surface origin again undoes the offset, so the rectangle
                        // stays in the items' coordinates, those of the grid slots.
                        var rectangle = new Rectangle(bounds.X - screenDesignerLocation.X, bounds.Y - screenDesignerLocation.Y, bounds.Width + MarginX, bounds.Height + MarginY);
                        var name = i.Name.Get();
                        return (name, rectangle);
                    }
                ).ToList();
        });

        /// <summary>
        /// A null width or height leaves that dimension as it is.
        /// </summary>
        public void SetSize(ILayoutItem item, int? width, int? height)
        {
            if (width != null) item.Width.Set(width.Value);

            if (height != null) item.Height.Set(height.Value);
        }

        /// <summary>
        /// Items without an AutoSize value are left untouched.
        /// </summary>
        public void SetFit(ILayoutItem screenItem, bool value) => screenItem.AutoSize?.Set(value);

        public Size GetSize(ILayoutItem screenItem)
        {
            return new Size(screenItem.Width.Get(), screenItem.Height.Get());
        }

        public void SetPosition(ILayoutItem screenItem, Point position)
        {
            screenItem.Left.Set(position.X);
            screenItem.Top.Set(position.Y);
        }

        public void SetName(ILayoutItem screenItem, string name) => screenItem.Name.Set(name);

        /// <summary>
        /// The manager holds no resources, so the using block in LayoutGrid ends without any
        /// effect.
        /// </summary>
        public void Dispose() { }
    }
}
