/*
 * Runs work supplied by the caller inside one database transaction. PerformTransaction opens a
 * transaction on the DatabaseContext, hands this object to the operation so it can call Insert,
 * and then commits. Any exception rolls the work back, is written to the IHE log, and triggers the
 * operation's OnRollback callback instead of being rethrown.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Data;
using Meldanix.Data.Exceptions;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Common;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Data
{
    internal class TransactionDataAccess : ITransactionDataAccess
    {
        private readonly DatabaseContext _databaseContext;

        public TransactionDataAccess(DatabaseContext context)
        {
            _databaseContext = context;
        }

        public void Insert<T>(T dataObject) where T : DataObject, IDataState, IDataLoadable, new()
        {
            _databaseContext.Insert(dataObject);
        }

        /// <summary>
        /// Each object goes through the single-item Insert in turn; if one fails, those before it
        /// remain inserted unless the surrounding transaction is rolled back.
        /// </summary>
        public void Insert<T>(IEnumerable<T> dataObjects) where T : DataObject, IDataState, IDataLoadable, new()
        {
            foreach (var dataObject in dataObjects)
            {
                Insert(dataObject);
            }
        }

        public void PerformTransaction(ITransactionOperation scopeOps)
        {
            Guard.VerifyArgumentNotNull(scopeOps, "scopeOps");

            using (var transaction = _databaseContext.BeginTransaction())
            {
                try
                {
                    // The operation receives this object, whose Insert calls use the same
                    // DatabaseContext the transaction was opened on.
                    scopeOps.BeginTransaction(this);
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();

                    // A DatabaseException carries a list of errors, and each one is logged with
                    // its native error code; any other exception is logged as a whole.
                    if (ex is DatabaseException dbException)
                    {
                        foreach (var error in dbException.Errors)
                        {
                            IHEWriter.WriteError($"Error {error.NativeError}: {error.Message}");
                        }
                    }
                    else
                    {
                        IHEWriter.WriteError(ex);
                    }

                    // Runs after the rollback and logging; the exception is not rethrown, so this
                    // callback is how the operation learns its work was undone.
                    scopeOps.OnRollback();
                }
            }
        }
    }
}
