namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels
{
    public class EbRIMSlotModel
    {
    }
}
