/*
 * What a transaction did with a stored record, as TransactionRecordModel.RecordAction holds it.
 */
namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    public enum IHERecordActionType
    {
        Add,
        Delete
    }
}
