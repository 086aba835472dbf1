namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer
{
    /// <summary>
    /// Represents a value that tracks whether it has been modified.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    public interface IModified<T>
    {
        /// <summary>
        /// Gets a value indicating whether the value has been modified.
        /// </summary>
        bool modified { get; }

        /// <summary>
        /// Gets the value.
        /// </summary>
        T Value { get; }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The new value.</param>
        void Set(T value);
    }
}
