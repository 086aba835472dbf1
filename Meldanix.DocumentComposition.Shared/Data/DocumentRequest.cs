using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.DocumentComposition;

namespace Meldanix.DocumentComposition.Shared.Data
{
    /// <summary>
    /// A class that defines a DocumentRequest.
    /// </summary>
    public class DocumentRequest
    {
        /// <summary>
        /// Initializes a new instance of the DocumentRequest.
        /// </summary>
        /// <param name="data">Defined data.</param>
        public DocumentRequest(DocumentRequestData data)
        {
            // The data object is held by reference, not copied, so later changes made through it
            // show up in this request.
            RequestData = data;
        }

        /// <summary>
        /// Gets the RequestData.
        /// </summary>
        /// <value>The RequestData.</value>
        public DocumentRequestData RequestData { get; }

        /// <summary>
        /// Gets or sets the Keywords.
        /// </summary>
        /// <value>The Keywords.</value>
        public KeywordRecordList Keywords { get; set; } = new KeywordRecordList();

        /// <summary>
        /// Gets or sets the DocumentResults.
        /// Contains bytes representing MergeDocument output file.
        /// </summary>
        /// <value>The DocumentResults.</value>
        public byte[] DocumentResults { get; set; }

        /// <summary>
        /// Gets or sets the AccessToken.
        /// Needed to publish session properties, if used
        /// </summary>
        /// <value>The AccessToken.</value>
        public string AccessToken { get; set; }

        /// <summary>
        /// Gets or sets the ScopedPropertyBag.
        /// </summary>
        /// <value>The ScopedPropertyBag.</value>
        public string ScopedPropertyBag { get; set; }
    }
}
