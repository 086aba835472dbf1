/*
 * Exposes BeginTransaction and two parameterless non-query executes; the update returns a long and
 * the insert a bool.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Data
{
    public interface ILockManagerDataAccess
    {
        ITransaction BeginTransaction();

        long ExecuteUpdateNonQuery();

        bool ExecuteInsertNonQuery();
    }
}
