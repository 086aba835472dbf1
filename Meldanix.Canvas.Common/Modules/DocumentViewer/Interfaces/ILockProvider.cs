/*
 * Locks and unlocks documents by lock type using the Try pattern. TryLock also returns a
 * DocumentLockStatus through its out parameter, and IsLockedByDoclock answers for a single
 * document.
 */
using Meldanix.Types;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface ILockProvider
    {
        bool TryLock(IDocument document, LockTypes lockType, out DocumentLockStatus status);
        bool TryUnlock(IDocument document, LockTypes lockType);
        bool IsLockedByDoclock(IDocument document);
    }
}
