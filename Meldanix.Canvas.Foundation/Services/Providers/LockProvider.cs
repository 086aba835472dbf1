/*
 * Locks and unlocks viewer documents by casting them to the core Document type and translating the
 * core lock status into the viewer's status type.
 */
using Meldanix.Common;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Core;
using DocumentLockStatus = Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces.DocumentLockStatus;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class LockProvider : ILockProvider
    {
        public bool TryLock(IDocument document, LockTypes lockType, out DocumentLockStatus status)
        {
            Guard.VerifyArgumentNotNull(document, nameof(document));

            var meldanixDocument = (Document)document;
            // The status is copied field by field whether or not the lock was obtained, so the
            // caller still receives fields such as UserWithLock when it fails.
            bool lockObtained = meldanixDocument.TryLock(lockType, out var meldanixStatus);

            status = new DocumentLockStatus(
                meldanixStatus.UserWithLock,
                meldanixStatus.Status,
                meldanixStatus.DocLockLocks);

            return lockObtained;
        }

        public bool TryUnlock(IDocument document, LockTypes lockType)
        {
            Guard.VerifyArgumentNotNull(document, nameof(document));

            var meldanixDocument = (Document)document;
            return meldanixDocument.TryUnlock(lockType);
        }

        public bool IsLockedByDoclock(IDocument document)
        {
            // Unlike the other methods there is no null guard here, and only the DocumentLock type
            // is checked.
            var meldanixDocument = (Document)document;
            return meldanixDocument.IsLocked(LockTypes.DocumentLock);
        }
    }
}
