namespace Meldanix.Common.MedicalRecords.ROI
{
    public class FacilityXml
    {
    }
}
