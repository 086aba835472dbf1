using System.Runtime.Serialization;

namespace Meldanix.Core.Forms.Models
{
    /// <summary>
    /// Parameter passed from EForms client side controller to the
    /// service
    /// </summary>
    [DataContract]
    public class EFormsDocumentModel
    {
        /// <summary> doc type Id </summary>
        [DataMember(Name = "documentTypeId")]
        public string DocumentTypeId { get; set; }

        /// <summary> document id </summary>
        [DataMember(Name = "documentId")]
        public string DocumentId { get; set; }

        /// <summary> document content </summary>
        [DataMember(Name = "documentContent")]
        public string DocumentContent { get; set; }

        /// <summary> content type </summary>
        [DataMember(Name = "contentType")]
        public string ContentType { get; set; }

        /// <summary> Primary value found in EForms with multiple autofill results </summary>
        [DataMember(Name = "primaryValueWithMultipleAutofillResults")]
        public string PrimaryValueWithMultipleAutofillResults { get; set; }

        /// <summary> Readonly flag if the doc is currently checked out</summary>
        [DataMember(Name = "readOnly")]
        public bool ReadOnly { get; set; }

        /// <summary> flag if client can obtain lock</summary>
        [DataMember(Name = "obtainedLock")]
        public bool ObtainedLock { get; set; }

        /// <summary> Username if document is currently checked out</summary>
        [DataMember(Name = "lockedByUser")]
        public string LockedByUser { get; set; }

        /// <summary> Error type</summary>
        [DataMember(Name = "errorType")]
        public string ErrorType { get; set; }
    }
}
