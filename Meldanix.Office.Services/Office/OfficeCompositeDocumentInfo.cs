using System.Runtime.Serialization;

namespace Meldanix.Office.Services.Office
{
    /// <summary>
    /// A composite Office document as the add-in sees it: its ID, file name, and its direct
    /// children and parents (those listed one level deep, with no children or parents of their
    /// own).
    /// </summary>
    [DataContract]
    public class OfficeCompositeDocumentInfo
    {
        [DataMember]
        public long ID { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public OfficeCompositeDocumentInfoList Children { get; set; }

        [DataMember]
        public OfficeCompositeDocumentInfoList Parents { get; set; }
    }
}
