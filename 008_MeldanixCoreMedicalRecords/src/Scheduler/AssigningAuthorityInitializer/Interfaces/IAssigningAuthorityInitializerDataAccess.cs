using BRARENEX.Interop.LeaseLocks.LeaseLock;
using Meldanix.Core.MedicalRecords.Scheduler.Processing.Interfaces;
using System;

namespace Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer.Interfaces
{
    /// <summary>
    /// Provides methods to interact with the document in the healthcare database
    /// </summary>
    internal interface IAssigningAuthorityInitializerDataAccess : IProcessingChunkDataAccessor
    {
        /// <summary>
        /// Returns the maximum ID to process from the given table.
        /// </summary>
        long GetMaximumIDForTable();

        /// <summary>
        /// Updates the given table with the minimum and maximum IDs using the IHE provider OID if there is not a value
        /// </summary>
        long UpdateTable(long minimumID, long maximumID);

        /// <summary>
        /// Retrieves the current database time.
        /// </summary>
        DateTime GetDatabaseTime();
    }
}
