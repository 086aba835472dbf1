namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    public class IHEPendingItemModel
    {
    }
}
