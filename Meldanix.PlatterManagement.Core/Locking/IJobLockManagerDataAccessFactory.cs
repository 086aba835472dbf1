/*
 * Declares creation of an IPMJobLockDataAccess for job-lock data.
 */
using Meldanix.PlatterManagement.DataAccess.Interfaces;

namespace Meldanix.PlatterManagement.Core.Locking
{
    internal interface IJobLockManagerDataAccessFactory
    {
        IPMJobLockDataAccess CreateDataAccess();
    }
}
