namespace Meldanix.Unity
{
    /// <summary>
    /// Optional TEXT properties to pass in GetDocument, GetPages and GetPageStream methods.
    /// </summary>
    public sealed class TextGetDocumentProperties
    {
        /// <summary>
        /// Gets or sets a value indicating whether form feeds should be preserved.
        /// </summary>
        /// <value>
        /// <c>true</c> if form feeds should be preserved; otherwise, <c>false</c>.
        /// </value>
        public bool PreserveFormFeeds { get; set; }

        /// <summary>
        /// Instances are created only through TextDataProvider.CreateTextGetDocumentProperties.
        /// </summary>
        internal TextGetDocumentProperties()
        {
        }
    }
}
