/*
 * Writes deficiency transaction logs through a DatabaseContext passed in by the caller rather than
 * through DataAccessBase. The constructor stores that context. Insert wraps an IDeficiencyTxLog in
 * a DeficiencyTransactionLog and inserts its DataObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data;

namespace Meldanix.Core.MedicalRecords.Data
{
    using Meldanix.Common;
    using Meldanix.Data.Legacy;
    using Meldanix.Data.StaticQuery;
    using FenteLor;
    using Meldanix.Data.Legacy.Extensions;
    using Guard = Meldanix.Common.Guard;

    /// <summary>
    /// Provides data access for deficiency transaction logs.
    /// </summary>
    internal sealed class DeficiencyTransactionLogDataAccess
    {
        /// <summary>
        /// <see cref="DatabaseContext" />
        /// </summary>
        private readonly DatabaseContext _databaseContext;

        public DeficiencyTransactionLogDataAccess(DatabaseContext databaseContext)
        {
            // Rejects a null context at construction, so Insert never has to check for one.
            Guard.VerifyArgumentNotNull(databaseContext, nameof(databaseContext));

            _databaseContext = databaseContext;
        }

        /// <summary>
        /// Inserts the deficiency transaction log.
        /// </summary>
        /// <param name="log">deficiency transaction log</param>
        public void Insert(IDeficiencyTxLog log)
        {
            // The log is wrapped only to get the DataObject that the context can insert.
            DataObject obj = new DeficiencyTransactionLog(log).DataObject;
            _databaseContext.Insert(obj);
        }
    }
}
