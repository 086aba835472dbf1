using System.Runtime.Serialization;

namespace Meldanix.Office.Services.Office
{
    /// <summary>
    /// The optional part of an <see cref="OfficeDocument"/>: whether its document type is read
    /// only, and the template a new document is made from.
    /// </summary>
    [DataContract]
    public class OfficeDocumentOptional
    {
        [DataMember]
        public bool DocTypeReadOnly { get; set; }

        /// <summary>
        /// Always present, so its members can be set on a new description.
        /// </summary>
        [DataMember]
        public OfficeTemplateInfo Template { get; set; } = new OfficeTemplateInfo();
    }
}
