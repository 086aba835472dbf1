using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Data;
using Meldanix.Data.DatabaseTableFactory;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.Import
{
    /// <summary>
    /// This manager is responsible for backing up and restoring tables to allow for rollbacks
    /// to occur on unwanted imports.
    /// </summary>
    public class IEBackupManager
    {
        #region Fields

        // Determines whether the manager was prepared for a new import
        private bool _initialized;
        private readonly DatabaseContext _dbContext;
        private readonly IMigrationLogger _logger;
        private IEBackupManagerDataAccess _backupManagerDataAccess;
        private FenteLor.obimportlog _obimportlog;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the date of the import.
        /// </summary>
        public DateTime ImportDate { get; set; }

        /// <summary>
        /// Gets any tables that failed to back up.
        /// </summary>
        public ReadOnlyCollection<string> FailedBackupTables
        {
            get { return _failedBackupTables.FailedTables; }
        }

        /// <summary>
        /// Returns <see langword="true" /> if any of the tables failed to back up.
        /// </summary>
        /// <returns>True if there were any failed backed up tables.</returns>
        public bool HasFailedBackupTables()
        {
            return _failedBackupTables.FailedTables.Count > 0;
        }

        /// <summary>
        /// Gets the import number associated with the import being tracked.
        /// </summary>
        public long ImportNum
        {
            get { return (_obimportlog == null) ? 0 : _obimportlog.obimportnum; }
        }

        /// <summary>
        /// Gets the collection of objects that are backed up due to the changes made with our tables.
        /// </summary>
        public BackupTableInfoCollection Tables { get; } = new BackupTableInfoCollection();

        private BackupResults _failedBackupTables = new BackupResults();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IEBackupManager" /> class.
        /// </summary>
        /// <param name="context">The database context to operate on.</param>
        // ReSharper disable once SuggestBaseTypeForParameter
        public IEBackupManager(DatabaseContext context, IMigrationLogger logger)
        {
            _dbContext = context;
            _logger = logger;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Initializes the state of the backup manager to make sure all Backups are done under the same
        /// <see cref="ImportNum"/>
        /// </summary>
        /// <param name="dateOfImport">The import date to use when creating new import data.</param>
        /// <param name="userID">The user ID being used to import. Not necessarily related to Meldanix.Core.OnBaseUser.</param>
        /// <param name="context">The import context that is operating.</param>
        /// <returns><see langword="true"/> if ready to track backup tables for import.</returns>
        public bool InitializeForNewImport(DateTime dateOfImport, long userID, ImportExportContext context)
        {
            // A second initialization without Reset would orphan the log entry already created for
            // the current import, so it is refused outright.
            if (_initialized)
            {
                throw new InvalidOperationException("IEBackupManager already initialized - call Reset() before Init()");
            }

            ImportDate = dateOfImport;
            // Stale entries from an earlier import are cleared here so BackupTable does not treat
            // those tables as already backed up under the new import number.
            Tables.Clear();
            _failedBackupTables.Clear();

            // Check to make sure the user has the correct permissions on the database to create backup tables before allowing the import to begin.
            // If we don't catch them before they get started, the tables will be marked as having a failed backup even if they don't and likely
            // the new feature rollback won't work as expected.
            if (CanBackupTable() && _obimportlog == null)
            {
                _backupManagerDataAccess = new IEBackupManagerDataAccess(_dbContext);
                _obimportlog = new FenteLor.obimportlog()
                                                {
                                                    dateimported = ImportDate, 
                                                    usernum = userID,
                                                    importcontext = (long)context
                                                };
                // The log row is inserted before any table is backed up, so ImportNum reflects the
                // stored obimportnum that every obimporttables row and backup table suffix uses.
                _backupManagerDataAccess.CreateImportLogEntry(_obimportlog);
                _initialized = true;
            }
            return _initialized;
        }

        /// <summary>
        /// Probes DDL permission by creating and dropping a throwaway backup of obimportconfig with
        /// suffix "0". Only a failure to create throws; a failed drop is logged but still counts as
        /// success.
        /// </summary>
        private bool CanBackupTable()
        {
            bool backup = false;

            try
            {
                TableDefinition tableDefinition = TableDefinitionManager.GetTableDefinition("obimportconfig", false);
                string backupTable = TableFactory.CreateBackupTable(_dbContext, tableDefinition, "0");
                var droppableObject = DroppableDataObject.CreateObject(_dbContext.DataSourceName, tableDefinition, backupTable);
                if (droppableObject == null || !TableFactory.DropBackupTable(_dbContext, droppableObject))
                {
                    _logger.LogEvent(new MessageEvent("Error while trying to remove backup table: {0}", backupTable), EventSeverity.Error);
                }

                // Reached only when creating the probe table did not throw, regardless of whether
                // it was dropped.
                backup = true;
            }
            catch (Exception ex)
            {
                _logger.LogEvent(new MessageEvent("Unable to backup tables. Verify the database user has the necessary permissions. Reason: {0}", ex.Message), EventSeverity.Error);
                _logger.LogEvent(new MessageEvent("Exception when attempting to backup table: {0}", ex.ToString()), EventSeverity.Info);
            }

            return backup;
        }
        #endregion

        /// <summary>
        /// Backs up the specified table.
        /// </summary>
        /// <param name="tableName">The name of the table to backup.</param>
        /// <returns><see langword="true" /> if backup completes successfully.</returns>
        public bool BackupTable(string tableName)
        {
            bool backupSucceeded = false;

            // Backups taken without an import log entry could never be tied to an import number,
            // so they are refused.
            if (!_initialized)
            {
                _logger.LogEvent(new MessageEvent("Backup Manager not initialized"), EventSeverity.Error);
                return backupSucceeded;
            }

            // A table is backed up at most once per import; repeat requests succeed without
            // copying again, so the backup keeps the state from before the first change.
            if (Tables.Contains(tableName))
            {
                backupSucceeded = true;
                return backupSucceeded;
            }

            try
            {
                var tableDefinition = TableDefinitionManager.GetTableDefinition(tableName, false);

                if (tableDefinition != null)
                {
                    // ImportNum is the backup name suffix, so backups from different imports of
                    // the same table do not collide.
                    var backupTableName = TableFactory.CreateBackupTable
                        (_dbContext, tableDefinition, ImportNum.ToString());

                    if (StringUtils.IsNotNullOrEmpty(backupTableName))
                    {
                        var importTable = new obimporttables();

                        importTable.obimportnum = ImportNum;
                        importTable.obtablename = tableName;
                        importTable.backuptablename = backupTableName;

                        // The tracking row is written before the in-memory entry; RollbackTables
                        // and PurgeOldBackups read only these rows, not Tables.
                        _backupManagerDataAccess.CreateImportTableEntry(importTable);
                        Tables.Add(new BackupTableInfo(tableName, backupTableName));
                        backupSucceeded = true;
                    }
                    else
                    {
                        _failedBackupTables.AddFailedTable(tableName);

                        _logger.LogEvent(new MessageEvent
                         ("Error while trying to create backup of table '{0}'", tableName),
                         EventSeverity.Error);

                        backupSucceeded = false;
                    }
                }
                else
                {
                    _failedBackupTables.AddFailedTable(tableName);

                    _logger.LogEvent(new MessageEvent
                         ("Table definition not found for table : {0}", tableName),
                         EventSeverity.Error);

                    backupSucceeded = false;
                }
            }
            catch (Exception ex)
            {
                _failedBackupTables.AddFailedTable(tableName);

                _logger.LogEvent(new MessageEvent
                         ("Error while trying to create backup of table '{0}':{1}", tableName, ex.ToString())
                         , EventSeverity.Error);

                backupSucceeded = false;
            }

            return backupSucceeded;
        }

        /// <summary>
        /// Uses a list of <see cref="obimporttables" /> and sends each item to TableFactory
        /// to restore the table.
        /// </summary>
        /// <param name="importTableList">A collection of <see cref="obimporttables" />
        /// that will be restored from their backup tables.</param>
        /// <returns>Returns a <see cref="BackupResults" /> item with any failed tables.
        /// This may include a result of <see cref="Meldanix.Common.Core.ChangeControl.BackupResultsReturnValue.InternalError" /></returns>
        private BackupResults RollbackTablesInList(IEnumerable<obimporttables> importTableList)
        {
            BackupResults results = new BackupResults();
            try
            {
                // A table without a definition is logged but not added to the failed list, so it
                // does not by itself change the result.
                foreach (obimporttables tableInfo in importTableList)
                {
                    TableDefinition tableDefinition = TableDefinitionManager.GetTableDefinition(tableInfo.obtablename, false);
                    if (tableDefinition != null)
                    {
                        var droppableObject = DroppableDataObject.CreateObject(_dbContext.DataSourceName, tableDefinition, tableInfo.backuptablename);
                        if (droppableObject == null || !TableFactory.RollbackTable(_dbContext, droppableObject))
                        {
                            results.AddFailedTable(tableInfo.obtablename);
                            _logger.LogEvent(new MessageEvent(
                                "Error while trying to revert backup table : {0} to {1}",
                                tableInfo.backuptablename, tableInfo.obtablename),
                                EventSeverity.Error);
                        }
                    }
                    else
                    {
                        _logger.LogEvent(new MessageEvent(
                         "Table definition not found for table : {0}", tableInfo.obtablename)
                         , EventSeverity.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogEvent(new MessageEvent(
                                     "Error while trying to revert backup tables: {0}", ex.ToString()
                                     ), EventSeverity.Error);
                // An exception stops the loop, so tables after the failing one are not restored.
                results.Result = BackupResultsReturnValue.InternalError;
            }

            return results;
        }

        /// <summary>
        /// Gets the information about the database tables that were created for the latest uncommitted import.
        /// Passes this information to <see cref="RollbackTablesInList(System.Collections.Generic.IEnumerable{FenteLor.obimporttables})"/> and uses the result.
        /// Actions performed after are updating the import log to reflect a reverted import and resetting the manager.
        /// </summary>
        /// <returns>If there was an issue during the process it will be reflected in the return value <see cref="Meldanix.Common.Core.ChangeControl.BackupResults.Result"/> of <see cref="Meldanix.Common.Core.ChangeControl.BackupResultsReturnValue.InternalError"/></returns>
        public BackupResults RollbackTables()
        {
            BackupResults results = new BackupResults();

            try
            {
                IEBackupManagerDataAccess dataAccess = new IEBackupManagerDataAccess(_dbContext);

                // Only the newest import whose flags are still 0 is considered; with none, this
                // returns a fresh, unchanged result and the manager is not reset.
                var obImportLog = dataAccess.GetLatestUndeterminedOBImportLog();

                if (obImportLog != null)
                {
                    results = RollbackTablesInList(dataAccess.GetImportedTables(obImportLog.obimportnum));
                    // The log is marked reverted even when some tables failed to restore, so a
                    // second call moves on to the next older undetermined import instead of
                    // retrying this one.
                    dataAccess.UpdateImportLogAsReverted(obImportLog.obimportnum);

                    // Resetting here lets a new import be initialized on this same instance.
                    Reset();

                    if (results.Result == BackupResultsReturnValue.Successful)
                    {
                        _logger.LogEvent(new MessageEvent(
                                         "Revert has completed successfully for import {0}", obImportLog.obimportnum.ToString()), EventSeverity.Info);
                    }
                    else
                    {
                        _logger.LogEvent(new MessageEvent(
                                         "Revert completed with errors for import {0}", obImportLog.obimportnum.ToString()), EventSeverity.Info);
                    }
                }

            }
            catch (Exception ex)
            {
                _logger.LogEvent(new MessageEvent(
                                     "Error while trying to revert backup tables: {0}", ex.ToString()
                                     ), EventSeverity.Error);
                results.Result = BackupResultsReturnValue.InternalError;
            }

            return results;
        }

        /// <summary>
        /// Finds the latest uncommitted import in the item type import history and commits the backup rows 
        /// so they will be purgeable. Then resets the manager to clear the current
        /// backup information.
        /// </summary>
        /// <returns>
        /// True if the manager was committed.
        /// </returns>
        public bool Commit()
        {
            bool committed = false;
            IEBackupManagerDataAccess dataAccess = new IEBackupManagerDataAccess(_dbContext);

            // Commits the newest undetermined import in the database, which need not be the one
            // this instance created.
            var latestLog = dataAccess.GetLatestUndeterminedOBImportLog();

            if (latestLog != null)
            {
                dataAccess.UpdateImportLogAsCommitted(latestLog.obimportnum);
                committed = true;
                _logger.LogEvent(new MessageEvent("Commit succeeded for {0}", latestLog.obimportnum.ToString()), EventSeverity.Info);
            }
            else
            {
                _logger.LogEvent(new MessageEvent("Commit failed. Unable to find the latest uncommitted import."), EventSeverity.Error);
            }

            // Reset runs even when nothing was found, so a failed commit still discards the
            // tracked state.
            Reset();

            return committed;
        }

        /// <summary>
        /// Resets the current instance of the backup manager.
        /// </summary>
        public void Reset()
        {
            Tables.Clear();
            _failedBackupTables.Clear();
            _obimportlog = null;
            _initialized = false;
        }

        /// <summary>
        /// Deletes backup tables for successful imports that are no longer needed.
        /// </summary>
        public void PurgeOldBackups()
        {
            try
            {
                IEBackupManagerDataAccess dataAccess = new IEBackupManagerDataAccess(_dbContext);
                var purgeCount = 0;
                // Drops run on a separate context for the same data source, while the log queries
                // and updates stay on _dbContext.
                var contextForDrop = new DatabaseContext(_dbContext.DataSourceName); // Create work item requires Ddl permission, so create new context

                // Imports with nonzero flags, reverted or committed, both qualify here, so backups
                // of reverted imports are removed too.
                foreach (var obImportLog in dataAccess.GetUnPurgedImports())
                {
                    foreach (var tableInfo in dataAccess.GetImportedTables(obImportLog.obimportnum))
                    {
                        TableDefinition tableDefinition = TableDefinitionManager.GetTableDefinition(tableInfo.obtablename, false);
                        if (tableDefinition != null)
                        {
                            var backupTable = DroppableDataObject.CreateObject(_dbContext.DataSourceName, tableDefinition, tableInfo.backuptablename);
                            if (backupTable == null || !TableFactory.DropBackupTable(contextForDrop, backupTable))
                            {
                                _logger.LogEvent(new MessageEvent(
                                    "Error while trying to purge backup table : {0}",
                                    tableInfo.backuptablename),
                                    EventSeverity.Error);
                            }
                        }
                        else
                        {
                            _logger.LogEvent(new MessageEvent(
                             "Table definition not found for table : {0}", tableInfo.obtablename)
                             , EventSeverity.Error);
                        }
                    }

                    // An import is marked purged even when some of its drops failed, so those
                    // backup tables are not retried on a later purge.
                    dataAccess.UpdateImportLogAsPurged(obImportLog.obimportnum);
                    purgeCount++;
                }
                _logger.LogEvent(new GenericSecurityEvent(
                    "STR_IE_BACKUP_PURGED", purgeCount.ToString()), EventSeverity.Info);
            }
            catch (Exception ex)
            {
                _logger.LogEvent(new MessageEvent(
                                     "Error while trying to purge backup tables: {0}", ex.ToString()), EventSeverity.Error);
            }
        }

        public static FenteLor.obimportlog GetLatestUndeterminedImportLog(DatabaseContext context)
        {
            var dataAccess = new IEBackupManagerDataAccess(context);

            return dataAccess.GetLatestUndeterminedOBImportLog();
        }

        public static IEnumerable<FenteLor.obimportlog> GetAllImportHistory(DatabaseContext context)
        {
            var dataAccess = new IEBackupManagerDataAccess(context);

            return dataAccess.GetAllOBImportLogs();
        }

        /// <summary>
        /// Values stored in obimportlog's purged column; the unpurged query compares against the
        /// literal 0.
        /// </summary>
        public enum ImportLogPurged
        {
            No = 0,
            Yes = 1
        }
    }
}
