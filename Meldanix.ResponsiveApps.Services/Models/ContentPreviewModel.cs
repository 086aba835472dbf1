namespace Meldanix.ResponsiveApps.Services.Models
{
    /// <summary>
    /// Represents a Content Preview.
    /// </summary>
    public class ContentPreviewModel
    {
        /// <summary>
        /// Gets or sets MediaType.
        /// </summary>
        public string MediaType { get; set; }

        /// <summary>
        /// Gets or sets the Content Length.
        /// </summary>
        public long? ContentLength { get; set; }

        /// <summary>
        /// Gets or sets NumberParts.
        /// </summary>
        public long Parts { get; set; }
    }
}
