using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;

namespace Meldanix.Common.Core.MedicalRecords.IHE.Model
{
    /// <summary>
    /// One stored record of an IHE transaction: the ID and kind of the row, and what the
    /// transaction did with it (added, deleted, ...).
    /// </summary>
    public class TransactionRecordModel : ITransactionRecord
    {
        public long ID { get; set; }

        public IHERecordType RecordType { get; set; }

        public IHERecordActionType RecordAction { get; set; }
    }
}
