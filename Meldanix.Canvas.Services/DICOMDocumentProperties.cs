using Meldanix.Common.Core;
using Meldanix.Common.Core.Model;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// The viewer's document properties of a DICOM study: the document's properties with the URL and
    /// content type its first page is shown at. They share the document properties' element.
    /// </summary>
    public class DICOMDocumentProperties : ModelBase
    {
        public DICOMDocumentProperties(DocumentProperties documentProperties)
            : base(documentProperties.BackingElement)
        {
        }

        public string Url
        {
            get { return GetValue<string>("Url"); }
            set { SetValue("Url", value); }
        }

        public string ContentType
        {
            get { return GetValue<string>("ContentType"); }
            set { SetValue("ContentType", value); }
        }
    }
}
