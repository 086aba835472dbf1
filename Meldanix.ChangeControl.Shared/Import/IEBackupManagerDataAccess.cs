using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.Import
{
    internal class IEBackupManagerDataAccess
    {
        // Disposable Context
        private readonly DatabaseContext _dbContext;

        // Queries
        private static readonly IQuery _getImportedTables =
            Select.From<obimporttables>().Where.Column(obimporttables.Columns.OBIMPORTNUM).Equals.Value.EndQuery;

        /// <summary>
        /// The bound value is the flags value (0 for undetermined); newest import number first, so
        /// FirstOrDefault yields the latest.
        /// </summary>
        private static readonly IQuery _getLatestUnCommitted =
                Select.From<obimportlog>()
                    .Where.Column(obimportlog.Columns.FLAGS)
                    .Equals.Value
                    .OrderDescendingBy.Column(obimportlog.Columns.OBIMPORTNUM)
                    .EndQuery;

        private static readonly IQuery _getImportLog =
                Select.From<obimportlog>()
                    .Where.Column(obimportlog.Columns.OBIMPORTNUM)
                    .Equals.Value
                    .EndQuery;

        /// <summary>
        /// Matches imports not yet purged that have left the undetermined state (flags other than
        /// 0).
        /// </summary>
        private static readonly IQuery _getUnPurgedImports =
                Select.From<obimportlog>()
                    .Where.Column(obimportlog.Columns.OBPURGED)
                    .Equals.ConstantValue(0L)
                    .And.Column(obimportlog.Columns.FLAGS)
                    .NotEquals.ConstantValue(0L)
                    .EndQuery;

        private static readonly IQuery _getAllImportLogs =
                Select.From<obimportlog>()
                    .EndQuery;

        /// <summary>
        /// Parameters in order: the new flags value, then the import number.
        /// </summary>
        private static readonly IModifierQuery<obimportlog> _updateImportLogFlag =
                Update<obimportlog>.
                    Set.Column(obimportlog.Columns.FLAGS).Equals.Value
                    .Where.Column(obimportlog.Columns.OBIMPORTNUM).Equals.Value
                    .EndQuery;

        private static readonly IModifierQuery<obimportlog> _updateImportLogPurged =
                    Update<obimportlog>.
                        Set.Column(obimportlog.Columns.OBPURGED).Equals.Value
                        .Where.Column(obimportlog.Columns.OBIMPORTNUM).Equals.Value
                        .EndQuery;

        public IEBackupManagerDataAccess(DatabaseContext context)
        {
            _dbContext = context;
        }

        /// <summary>
        /// Retrieves the list of tables from the obimporttables table backup table that are currently store for a given import.
        /// </summary>
        /// <param name="obImportNum">The import number to determine the rollback list for</param>
        /// <returns>An <see cref="IEnumerable{obimporttables}" /> that is mapped to all current entries for the import num provided.</returns>
        public IEnumerable<obimporttables> GetImportedTables(long obImportNum)
        {
            List<object> queryParameters = new List<object>();
            queryParameters.Add(obImportNum);

            return _dbContext.Execute(_getImportedTables, queryParameters.ToArray())
                .Select(ado => ado.GetDataObject<obimporttables>());
        }

        /// <summary>
        /// Inserts a data object defining the state of an import to the database for use with history within the add on
        /// </summary>
        /// <param name="obImportLog">The obimportlog data object to insert</param>
        public void CreateImportLogEntry(obimportlog obImportLog)
        {
            _dbContext.Insert(obImportLog);
        }

        /// <summary>
        /// Inserts a data object defining the original table location for a given import object
        /// </summary>
        /// <param name="obImportTable">The obimporttables data object to insert</param>
        public void CreateImportTableEntry(obimporttables obImportTable)
        {
            _dbContext.Insert(obImportTable);
        }

        /// <summary>
        /// Flags values used by this class: 0 undetermined, 1 reverted, 2 committed. Reverting
        /// overwrites the flags of any import number given, whatever its current state.
        /// </summary>
        public void UpdateImportLogAsReverted(long obimportnum)
        {
            _dbContext.Execute(_updateImportLogFlag, 1L, obimportnum);
        }

        public void UpdateImportLogAsCommitted(long obimportnum)
        {
            _dbContext.Execute(_updateImportLogFlag, 2L, obimportnum);
        }

        public void UpdateImportLogAsPurged(long obimportnum)
        {
            _dbContext.Execute(_updateImportLogPurged, (long)IEBackupManager.ImportLogPurged.Yes, obimportnum);
        }

        public obimportlog GetLatestUndeterminedOBImportLog()
        {
            // Only the first row is mapped; null when no import is undetermined.
            return _dbContext.Execute(_getLatestUnCommitted, 0L).FirstOrDefault()?.GetDataObject<obimportlog>();
        }

        public IEnumerable<obimportlog> GetUnPurgedImports()
        {
            // The result is lazily evaluated, so the query runs when enumerated; PurgeOldBackups
            // enumerates it once while updating rows it selected.
            return _dbContext.Execute(_getUnPurgedImports).Select(ado => ado.GetDataObject<obimportlog>());
        }

        internal IEnumerable<obimportlog> GetAllOBImportLogs()
        {
            return _dbContext.Execute(_getAllImportLogs).Select(ado => ado.GetDataObject<obimportlog>());
        }
    }
}
