/*
 * Declares lock administration: listing all locks, the current user's locks or abandoned locks,
 * and removing one lock by object, by ID and type, or by workflow query result.
 */
namespace Meldanix.Core.Locking;

/// <summary>
/// Contract for listing and removing locks.
/// </summary>
public interface ILockAdministrator
{
    LockedObjectList GetAllLockedObjects();

    LockedObjectList GetAllLockedObjectsForCurrentUser();

    LockedObjectList GetAbandonedLocksForUser();

    void RemoveSelectedLock(LockedObject lockedObject);

    void RemoveSelectedLock(long objectId, Meldanix.Common.Core.LockType lockType);

    void RemoveSelectedWorkflowLock(Meldanix.Common.Core.LockQueryResult lockQueryResult);
}
