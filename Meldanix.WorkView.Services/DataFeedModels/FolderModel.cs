/*
 * Serializable folder that holds its documents keyed by string.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class FolderModel
    {
        [DataMember(EmitDefaultValue = false, Name = "documents")]
        public IDictionary<string, FolderDocumentModel> Documents { get; set; }

        /// <summary>
        /// Starts with an empty dictionary, so "documents" appears as an empty object unless it is
        /// set to null.
        /// </summary>
        public FolderModel()
        {
            Documents = new Dictionary<string, FolderDocumentModel>();
        }
    }
}
