using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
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
