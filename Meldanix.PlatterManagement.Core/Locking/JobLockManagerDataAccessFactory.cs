/*
 * Creates a new job lock data access object on each call, each bound to the data source name given
 * at construction.
 */
using Meldanix.PlatterManagement.DataAccess;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.PlatterManagement.Core.Locking
{
    [ExcludeFromCodeCoverage] // Real simple factory
    internal class JobLockManagerDataAccessFactory : IJobLockManagerDataAccessFactory
    {
        string _datasourcename;
        internal JobLockManagerDataAccessFactory(string datasourcename)
        {
            _datasourcename = datasourcename;
        }

        /// <summary>
        /// No instance is reused; JobLockManager asks for a new one for each lock attempt, each
        /// release and each heartbeat pass.
        /// </summary>
        public IPMJobLockDataAccess CreateDataAccess()
        {
            return new PMJobLockDataAccess(_datasourcename);
        }

    }
}
