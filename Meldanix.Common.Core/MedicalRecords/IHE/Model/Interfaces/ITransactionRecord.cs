using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces
{
    /// <summary>One stored record of an IHE transaction (document entry, submission set, association, ...).</summary>
    public interface ITransactionRecord
    {
        long ID { get; }

        IHERecordType RecordType { get; }
    }
}
