using System.Runtime.Serialization;

namespace Meldanix.Office.Services.Office
{
    /// <summary>
    /// The document template a new Office document is made from.
    /// </summary>
    [DataContract]
    public class OfficeTemplateInfo
    {
        [DataMember]
        public long ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public long DefaultDocTypeId { get; set; }

        /// <summary>
        /// The template's document, copied to make the new document.
        /// </summary>
        [DataMember]
        public long DocumentId { get; set; }

        [DataMember]
        public bool OnlyDefaultDocType { get; set; }
    }
}
