namespace Siemens.Collaboration.Net.CoreExtensions.Collections
{
    /// <summary>
    /// A collection which allows to sort its elements.
    /// </summary>
    public interface ISortableCollection<T>
    {
        /// <summary>
        /// Sorts an element defined by its old index in the list to a new index position returning the element which was moved.
        /// The source or target may be out of range.
        /// The index given points to the item position if the item doesn't exist.
        /// If the item at oldIndex doesn't exist, null is returned.
        /// </summary>
        /// <param name="oldIndex">The current index of the item.</param>
        /// <param name="newIndex">The new index position for the item.</param>
        /// <returns>The moved item or null if the item was not sorted.</returns>
        T Move(int oldIndex, int newIndex);

        /// <summary>
        /// Sorts an element to the end of the list.
        /// If the item doesn't exist nothing happens.
        /// </summary>
        /// <param name="element">The element.</param>
        void MoveToEnd(T element);
    }
}
