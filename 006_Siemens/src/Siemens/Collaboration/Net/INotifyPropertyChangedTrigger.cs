namespace Siemens.Collaboration.Net
{
    /// <summary>
    /// Raises the change notification for a named property on demand.
    /// </summary>
    public interface INotifyPropertyChangedTrigger
    {
        /// <summary> Triggers the property changed event manually if the property changed event handler has been subscribed </summary>
        /// <param name="propertyName"> Name of the property. </param>
        void RaisePropertyChanged(string propertyName, bool clearMember = false);
    }
}
