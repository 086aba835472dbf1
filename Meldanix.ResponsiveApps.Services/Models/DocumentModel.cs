namespace Meldanix.ResponsiveApps.Services.Models
{
    /// <summary>
    /// Represents a Document.
    /// </summary>
    public class DocumentModel
    {
        /// <summary>
        /// Gets or sets the document id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets Name.
        /// </summary>
        public string Name { get; set; }
    }
}
