/*
 * Declares a grid with Bounds and a covariant Screen value that can lay out items of any
 * ILayoutItem type.
 */
using System;
using System.Drawing;

namespace Siemens.Collaboration.Net.CoreExtensions.Layout
{
    public interface ILayoutGrid<out TScreen>
    {
        Rectangle Bounds { get; }

        TScreen Screen { get; }

        /// <summary>
        /// Every parameter is optional; the modification callback takes an item, an ILayoutManager
        /// and an int.
        /// </summary>
        void Layout<TScreenItem>(TScreenItem[] items = null, Size? customSize = null, bool? fit = false, Action<TScreenItem, ILayoutManager, int> modification = null) where TScreenItem : ILayoutItem;
    }
}
