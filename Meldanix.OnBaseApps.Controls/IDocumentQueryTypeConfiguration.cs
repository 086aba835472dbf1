namespace Meldanix.OnBaseApps.Controls
{
    /// <summary>
    /// A section relating to the document queries that the component will act on.
    /// </summary>
    public interface IDocumentQueryTypeConfiguration
    {
        /// <summary>
        /// The type of document query.
        /// </summary>
        string Type { get; set; }

        /// <summary>
        /// The ID of the document query.
        /// </summary>
        string ID { get; set; }
    }
}
