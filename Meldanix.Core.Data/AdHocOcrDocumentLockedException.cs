/*
 * Signals that an ad hoc OCR document is locked: the message carries the document's ID, the error
 * code is fixed, and the constructor records the optional lock type.
 */
using Meldanix.Common.Core;
using Meldanix.Types;

namespace Meldanix.Core.Data
{
    public class AdHocOcrDocumentLockedException : MeldanixException
    {
        const string _errorCode = "AD_HOC_OCR_DOCUMENT_LOCKED";

        public LockType? LockType;
        public LockableItemList LockableItemList;

        public AdHocOcrDocumentLockedException(AdHocOcrDocument adHocOcrDocument, LockType? lockType)
            : base($"Document #{adHocOcrDocument.ID} is locked for Ad Hoc OCR.", _errorCode, 0)
        {
            LockType = lockType;
        }
    }
}
