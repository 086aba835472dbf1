namespace Meldanix.Common.Core.MedicalRecords.ROI.Models
{
    public class SaveToFileModelList
    {
    }
}
