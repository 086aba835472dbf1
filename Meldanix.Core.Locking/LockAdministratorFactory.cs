/*
 * Hands out an ILockAdministrator by wrapping the given session in a new LockAdministrator.
 */
using Meldanix.Core.Locking.Implementation;

namespace Meldanix.Core.Locking
{
    public static class LockAdministratorFactory
    {
        public static ILockAdministrator Create(Session session)
        {
            return new LockAdministrator(session);
        }
    }
}
