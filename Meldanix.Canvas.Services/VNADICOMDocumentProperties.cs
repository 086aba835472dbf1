using Meldanix.Common.Core.Model;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// The viewer's document properties of a VNA DICOM study, as those of a DICOM study.
    /// </summary>
    public class VNADICOMDocumentProperties : DICOMDocumentProperties
    {
        public VNADICOMDocumentProperties(DocumentProperties documentProperties)
            : base(documentProperties)
        {
        }
    }
}
