namespace Meldanix.Common.Core.MedicalRecords.IHE.Model
{
    public class TransactionInfo
    {
    }
}
