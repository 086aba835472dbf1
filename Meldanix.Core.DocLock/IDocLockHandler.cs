/*
 * Declares a handler for one document lock type that decides whether a lock action is overridden
 * for a given document and session.
 */
namespace Meldanix.Core.DocLock
{
    public interface IDocLockHandler
    {
        Meldanix.DocLockLockTypes LockType { get; }

        bool IsActionOverridden(Document doc, Session session, Meldanix.DocLock.DocumentLockActions lockType);
    }
}
