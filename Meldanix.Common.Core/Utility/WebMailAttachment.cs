using System;
using Newtonsoft.Json;

namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// A file attachment of a Microsoft 365 mail message, named as the mail REST API names it.
    /// </summary>
    [Serializable]
    public class WebMailAttachment
    {
        [JsonProperty("@odata.type")]
        public string odataType = "#microsoft.graph.fileAttachment";

        public string name { get; set; }

        public string contentType { get; set; }

        /// <summary>The file in base 64.</summary>
        public string contentBytes { get; set; }
    }
}
