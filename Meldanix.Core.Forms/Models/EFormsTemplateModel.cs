using System.Runtime.Serialization;

namespace Meldanix.Core.Forms.Models
{
    /// <summary>
    /// Parameter passed from EForms client side controller to the
    /// service
    /// </summary>
    [DataContract]
    public class EFormsTemplateModel
    {
        /// <summary> template Id </summary>
        [DataMember(Name = "templateId")]
        public string TemplateId { get; set; }

        /// <summary> doc type Id </summary>
        [DataMember(Name = "documentTypeId")]
        public string DocumentTypeId { get; set; }

        /// <summary> document content </summary>
        [DataMember(Name = "documentContent")]
        public string DocumentContent { get; set; }

        /// <summary> content type </summary>
        [DataMember(Name = "contentType")]
        public string ContentType { get; set; }

        /// <summary> Institution Id </summary>
        [DataMember(Name = "institutionId")]
        public string InstitutionId { get; set; }

        /// <summary> Primary value found in EForms with multiple autofill results </summary>
        [DataMember(Name = "primaryValueWithMultipleAutofillResults")]
        public string PrimaryValueWithMultipleAutofillResults { get; set; }

        /// <summary> Error type</summary>
        [DataMember(Name = "errorType")]
        public string ErrorType { get; set; }
    }
}
