using Newtonsoft.Json;

namespace Meldanix.OnBaseApps.Controls
{
    /// <summary>
    /// Document retrieval configuration to specify document type 
    /// </summary>
    public class DocumentRetrievalConfiguration : IDocumentQueryTypeConfiguration
    {
        /// <summary>
        /// ID to be used by server for retrieval purposes
        /// Doc type ID for the document retrieval config
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// Document query type = document-retrieval for specific document type
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; } = "document-retrieval";
    }
}
