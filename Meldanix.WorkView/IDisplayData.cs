namespace Meldanix.WorkView
{
    /// <summary>
    /// Abstracts display data and required rendering parameters.
    /// </summary>
    public interface IDisplayData
    {
        /// <summary>
        /// Gets or sets the content dispostion of the display data.
        /// </summary>
        string ContentDispostion { get; set; }
        /// <summary>
        /// Gets or sets the <see cref="DisplayDataContentType"/> of the display data.
        /// </summary>
        DisplayDataContentType ContentType { get; set; }
        /// <summary>
        /// Gets or sets the actual content type of the display data.
        /// </summary>
        string ContentTypeLiteral { get; set; }
        /// <summary>
        /// Gets or sets the content of the display data.
        /// </summary>
        string Data { get; set; }
        /// <summary>
        /// Gets or sets the UI actions to be performed.
        /// </summary>
        ICoreObjectList<IUIAction> UIActions { get; set; }
    }
}
