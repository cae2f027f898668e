using System;
using System.Collections.Generic;
using System.Drawing;

namespace Siemens.Collaboration.Net.CoreExtensions.Layout
{
    /// <summary>
    /// Disposable, so the caller must dispose of a manager once layout is finished.
    /// </summary>
    public interface ILayoutManager : IDisposable
    {
        /// <summary>
        /// Gets the occupied location list.
        /// </summary>
        /// <value>
        /// The occupied location list.
        /// </value>
        IList<(string id, Rectangle rectangle)> OccupiedLocationList { get; }

        /// <summary>
        /// Sets the position.
        /// </summary>
        /// <param name="screenItem">The screen item.</param>
        /// <param name="position">The position.</param>
        void SetPosition(ILayoutItem screenItem, Point position);

        /// <summary>
        /// Sets the fit.
        /// </summary>
        /// <param name="screenItem">The screen item.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        void SetFit(ILayoutItem screenItem, bool value);

        /// <summary>
        /// Sets the size.
        /// </summary>
        /// <param name="screenItem">The screen item.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        void SetSize(ILayoutItem screenItem, int? width = null, int? height = null);

        /// <summary>
        /// Gets the size.
        /// </summary>
        /// <param name="screenItem">The screen item.</param>
        /// <returns>Returns the size.</returns>
        Size GetSize(ILayoutItem screenItem);

        /// <summary>
        /// Sets the name.
        /// </summary>
        /// <param name="screenItem">The screen item.</param>
        /// <param name="name">The name to set.</param>
        void SetName(ILayoutItem screenItem, string name);
    }
}
