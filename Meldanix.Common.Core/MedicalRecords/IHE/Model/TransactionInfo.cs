using System.Collections.Generic;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels;

namespace Meldanix.Common.Core.MedicalRecords.IHE.Model
{
    /// <summary>
    /// The state of one IHE transaction: the document it concerns, its audit data, the error it
    /// ended with and the warnings it collected.
    /// </summary>
    public class TransactionInfo
    {
        private readonly List<string> _documentUniqueIds = new List<string>();

        public TransactionInfo(bool isFromSourceTransaction)
        {
            IsFromSourceTransaction = isFromSourceTransaction;
            ATNAEvent = new ATNAEventModel();
            Warnings = new List<RegistryErrorModel>();
        }

        /// <summary>True when the transaction was started here, as a document source.</summary>
        public bool IsFromSourceTransaction { get; private set; }

        public ATNAEventModel ATNAEvent { get; private set; }

        /// <summary>The action this transaction performs, as set by SetIHETransactionEvent.</summary>
        public IHEEventAction InternalEventAction { get; private set; }

        public IHEStatusType ErrorType { get; set; }

        public string ErrorMessage { get; set; }

        public long DocumentID { get; set; }

        public long RevisionID { get; set; }

        public long FileTypeID { get; set; }

        public long UserID { get; set; }

        public string CurrentDocumentUniqueId { get; set; }

        /// <summary>Every document unique ID the transaction handled, in order.</summary>
        public IEnumerable<string> DocumentUniqueIds
        {
            get { return _documentUniqueIds; }
        }

        public List<RegistryErrorModel> Warnings { get; private set; }

        /// <summary>Sets the action of the transaction and of its audit event.</summary>
        public void SetIHETransactionEvent(IHEEventAction eventAction)
        {
            InternalEventAction = eventAction;
            ATNAEvent.EventAction = eventAction;
        }

        public void AddAndSetCurrentDocumentUniqueId(string documentUniqueId)
        {
            _documentUniqueIds.Add(documentUniqueId);
            CurrentDocumentUniqueId = documentUniqueId;
        }

        public void SetPatientIdForTransaction(string patientId)
        {
            ATNAEvent.PatientId = patientId;
        }
    }
}
