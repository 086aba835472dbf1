namespace Meldanix.Common
{
    /// <summary>
    /// Notifies clients that a property value is changing, including the values involved
    /// </summary>
    public interface INotifyPropertyChangingWithValues
    {
        /// <summary>
        /// Occurs when a property value is changing.
        /// </summary>
        event PropertyChangingWithValuesEventHandler PropertyChanging;
    }

    /// <summary>
    /// Handles the <see cref="INotifyPropertyChangingWithValues.PropertyChanging"/> event
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event data.</param>
    public delegate void PropertyChangingWithValuesEventHandler(object sender, PropertyChangingWithValuesEventArgs e);
}
