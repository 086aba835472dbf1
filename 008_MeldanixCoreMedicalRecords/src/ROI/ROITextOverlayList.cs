using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// A list of text overlays.
    /// </summary>
    public class ROITextOverlayList
        : DataObjectList<ROITextOverlay>
    {
        public ROITextOverlayList()
            : base()
        {
        }
    }
}
