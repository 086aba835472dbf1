/*
 * Runs the hl7root initialization for one table type on one key range, with three statements
 * inside one transaction. First, blank rows whose identifier no other row already holds with the
 * default value get the default. Next, blank rows that do clash are logged under the step type.
 * Last, those logged rows get 'CONFLICT' plus their key. The table name and key column come from
 * PrimaryTable's table definition, and the identifier column and default come from the metadata.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer.Interfaces;
using Meldanix.Core.MedicalRecords.Scheduler.Processing.Interfaces;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.Data.AssigningAuthorityInitializer
{
    /// <summary>
    /// Fills hl7root on PrimaryTable rows in a key range with the default assigning authority and
    /// records identifiers that conflict in dranerel.hl7rootinitializererror.
    /// </summary>
    internal class MedicalTableUpdateDataAccess<PrimaryTable> : AssigningAuthorityInitializerDataAccess,
        IAssigningAuthorityInitializerDataAccess, IProcessingChunkDataAccessor
        where PrimaryTable:DataObject, new()
    {
        /// <summary>
        /// The first primary key column of the table definition is the chunk key. The step type is
        /// stored as mridentifiertype, which keeps conflict rows apart per step.
        /// </summary>
        public MedicalTableUpdateDataAccess(string dataSourceName, IAssigningAuthorityMetaData metaData, AssigningAuthorityInitializerStepType stepType) : base(dataSourceName)
        {
            TableDefinition tblDef = TableDefinitionManager.GetTableDefinition<PrimaryTable>(false);
            _primaryTableName = tblDef.TableName;
            _primaryColumnName = DatabaseColumn.Create(tblDef.GetPrimaryColumnDefs().FirstOrDefault().ColumnName, tblDef);
            _primaryIdentifierColumnName = metaData.PrimaryIDColumn;
            _defaultAssigningAuthorityValue = metaData.DefaultAssigningAuthorityValue;
            _stepType = stepType;
        }

        public IList<long> GetIDRanges(long primaryID, long minID, long chunkSize)
        {
            return getIDRanges(_primaryTableName, _primaryColumnName, minID, chunkSize);
        }

        /// <summary>
        /// A fresh PrimaryTable instance names the table for the MAX query.
        /// </summary>
        public long GetMaximumIDForTable()
        {
            return getMaximumIDForTable(new PrimaryTable(), _primaryColumnName, NewDataOperation());
        }

        /// <summary>
        /// Returns the rows filled with the default plus the rows marked as conflicts, over the
        /// range (minimumID, maximumID].
        /// </summary>
        public long UpdateTable(long minimumID, long maximumID)
        {
            long rowsUpdated = 0;

            // Commit is reached only if all three statements succeed.
            using (TransactionScope txnScope = ObtainTransactionScope())
            {
                // Added to the initial update to reduce the number of rows hit by the table merge later on.
                rowsUpdated = updateNonConflicts(minimumID, maximumID);

                // Must run after updateNonConflicts, which has already filled the clean rows, and
                // before updatePrimaryConflicts, which selects its targets from the error rows
                // written here. Its row count is not added to the result.
                updateErrorTable(minimumID, maximumID);

                rowsUpdated += updatePrimaryConflicts(minimumID, maximumID);

                txnScope.Commit();
            }
            return rowsUpdated;
        }

        /// <summary>
        /// A blank hl7root means '', ' ' or NULL. Candidates are the blank rows in the range, minus
        /// (MINUS on Oracle, EXCEPT elsewhere) the blank rows that share their identifier with any
        /// row in the table, in range or not, that already holds the default. Example: keys 5 and 9
        /// both have identifier A, key 9 holds the default and key 5 is blank, so key 5 is left for
        /// the conflict steps.
        /// </summary>
        private long updateNonConflicts(long minimumID, long maximumID)
        {
            StringBuilder sqlBuilder = new StringBuilder();

            sqlBuilder.Append("UPDATE dranerel." + _primaryTableName + " ");
            sqlBuilder.Append("SET hl7root = ? ");
            sqlBuilder.Append(string.Format("WHERE {0} > ? AND {1} <= ? AND (hl7root = '' OR hl7root = ' ' OR hl7root IS NULL) AND {2} IN ( ", _primaryColumnName, _primaryColumnName, _primaryColumnName));
            sqlBuilder.Append(string.Format("SELECT {0} FROM dranerel.{1} ", _primaryColumnName, _primaryTableName));
            sqlBuilder.Append(string.Format("WHERE {0} > ? AND {1} <= ? AND (hl7root = '' OR hl7root = ' ' OR hl7root IS NULL) ", _primaryColumnName, _primaryColumnName));

            if (this.Database.Properties.DatabaseProvider == DatabaseProvider.Oracle)
                sqlBuilder.Append("MINUS ");
            else
                sqlBuilder.Append("EXCEPT ");

            sqlBuilder.Append(string.Format("SELECT tbl1.{0} FROM dranerel.{1} tbl1 ", _primaryColumnName, _primaryTableName));
            sqlBuilder.Append("LEFT JOIN dranerel." + _primaryTableName + " tbl2 ON tbl2." + _primaryIdentifierColumnName + " = tbl1." + _primaryIdentifierColumnName + " ");
            sqlBuilder.Append("WHERE tbl2.hl7root = ? AND (tbl1.hl7root = '' OR tbl1.hl7root = ' ' OR tbl1.hl7root IS NULL) )");

            // Six placeholders in text order: the new value, the outer range, the subquery range,
            // then the default tested on tbl2.
            IList<ParameterInfo> paramList = new List<ParameterInfo>();
            paramList.Add(new ParameterInfo(DataType.ShortString, 120, _defaultAssigningAuthorityValue));
            paramList.Add(new ParameterInfo(DataType.PrimaryKey, 0, minimumID));
            paramList.Add(new ParameterInfo(DataType.PrimaryKey, 0, maximumID));
            paramList.Add(new ParameterInfo(DataType.PrimaryKey, 0, minimumID));
            paramList.Add(new ParameterInfo(DataType.PrimaryKey, 0, maximumID));
            paramList.Add(new ParameterInfo(DataType.ShortString, 120, _defaultAssigningAuthorityValue));

            CompiledOperation stmt = new CompiledOperation(sqlBuilder, paramList);

            return NewDataOperation().ExecuteNonQuery(stmt, new object[] { paramList });
        }

        /// <summary>
        /// Logs each conflicting blank row once per step. The source is grouped by key and
        /// identifier because the self-join yields one row per matching tbl2. WHEN NOT MATCHED
        /// inserts only keys not yet logged for this step type, so running a range again adds
        /// nothing. The stored hl7root is 'CONFLICT' followed by the key cast to CHAR(20).
        /// </summary>
        private long updateErrorTable(long minimumID, long maximumID)
        {
            string tsString = "GETDATE()";
            string statementTerminator = ";";

            // Oracle uses SYSDATE and takes no trailing semicolon, while other providers get
            // GETDATE() and a semicolon ending the MERGE.
            if (this.Database.Properties.DatabaseProvider == DatabaseProvider.Oracle)
            {
                tsString = "SYSDATE";
                statementTerminator = string.Empty;
            }

            StringBuilder sqlBuilder = new StringBuilder();
            sqlBuilder.Append("MERGE INTO dranerel.hl7rootinitializererror USING( ");
            sqlBuilder.Append(string.Format("SELECT tbl1.{0}, tbl1.{1} FROM dranerel.{2} tbl1 ", _primaryColumnName, _primaryIdentifierColumnName, _primaryTableName));
            sqlBuilder.Append("LEFT JOIN dranerel." + _primaryTableName + " tbl2 ON tbl2." + _primaryIdentifierColumnName + " = tbl1." + _primaryIdentifierColumnName + " ");
            // tbl2 is not limited to the range, so a clash with a row outside the chunk also
            // counts.
            sqlBuilder.Append(string.Format("WHERE tbl1.{0} > ? AND tbl1.{1} <= ? AND tbl2.hl7root = ? ", _primaryColumnName, _primaryColumnName));
            sqlBuilder.Append("AND (tbl1.hl7root = '' OR tbl1.hl7root = ' ' OR tbl1.hl7root IS NULL) ");
            sqlBuilder.Append(string.Format("GROUP BY tbl1.{0}, tbl1.{1}", _primaryColumnName, _primaryIdentifierColumnName));
            sqlBuilder.Append(string.Format(") tmpTable ON (dranerel.hl7rootinitializererror.mridentifiernum = tmpTable.{0} AND dranerel.hl7rootinitializererror.mridentifiertype = ?) ", _primaryColumnName));
            sqlBuilder.Append("WHEN NOT MATCHED THEN ");
            sqlBuilder.Append("INSERT (mridentifiertype, mridentifiernum, idnumber, hl7root, errortime, flags) ");
            sqlBuilder.Append(string.Format("VALUES (?, tmptable.{0}, tmptable.{1}, CONCAT('CONFLICT', CAST(tmptable.{2} AS CHAR(20))), {3}, 0){4}",
                _primaryColumnName, _primaryIdentifierColumnName, _primaryColumnName, tsString, statementTerminator));

            // Parameters follow the placeholders: the range, the default, the step type in the ON
            // test, then the step type in the inserted row.
            IList<ParameterInfo> paramList = new List<ParameterInfo>();
            paramList.Add(new ParameterInfo(DataType.PrimaryKey, 0, minimumID));
            paramList.Add(new ParameterInfo(DataType.PrimaryKey, 0, maximumID));
            paramList.Add(new ParameterInfo(DataType.ShortString, 120, _defaultAssigningAuthorityValue));
            paramList.Add(new ParameterInfo(DataType.PrimaryKey, 0, (long)_stepType));
            paramList.Add(new ParameterInfo(DataType.PrimaryKey, 0, (long)_stepType));

            CompiledOperation stmt = new CompiledOperation(sqlBuilder, paramList);
            return NewDataOperation().ExecuteNonQuery(stmt, new object[] { paramList });
        }

        /// <summary>
        /// Sets hl7root to 'CONFLICT' plus the key on rows in the range that are blank, clash on
        /// identifier and are logged for this step type. On Oracle, a COUNT of those logged rows
        /// runs first; it becomes the return value, and the MERGE is skipped when it is zero.
        /// Elsewhere rowsAffected stays null, so the MERGE always runs and its own affected count
        /// is returned.
        /// </summary>
        private long updatePrimaryConflicts(long minimumID, long maximumID)
        {
            long? rowsAffected = null;
            string statementTerminator = ";";

            if (this.Database.Properties.DatabaseProvider == DatabaseProvider.Oracle)
            {
                statementTerminator = string.Empty;

                StringBuilder sqlBuilder = new StringBuilder();
                sqlBuilder.Append("SELECT COUNT(dranerel.hl7rootinitializererror.mridentifiernum) FROM dranerel.hl7rootinitializererror ");
                sqlBuilder.Append(string.Format("INNER JOIN dranerel.{0} ON dranerel.{1}.{2} = dranerel.hl7rootinitializererror.mridentifiernum ", _primaryTableName, _primaryTableName, _primaryColumnName));
                sqlBuilder.Append("WHERE dranerel.hl7rootinitializererror.mridentifiernum IN ( ");
                sqlBuilder.Append(string.Format("SELECT tbl1.{0} FROM dranerel.{1} tbl1 ", _primaryColumnName, _primaryTableName));
                sqlBuilder.Append("LEFT JOIN dranerel." + _primaryTableName + " tbl2 ON tbl2." + _primaryIdentifierColumnName + " = tbl1." + _primaryIdentifierColumnName + " ");
                sqlBuilder.Append(string.Format("WHERE dranerel.hl7rootinitializererror.mridentifiertype = ? AND tbl1.{0} > ? AND tbl1.{1} <= ? AND ", _primaryColumnName, _primaryColumnName));
                sqlBuilder.Append("tbl2.hl7root = ? AND (tbl1.hl7root = '' OR tbl1.hl7root = ' ' OR tbl1.hl7root IS NULL)) ");

                IList<ParameterInfo> paramList = new List<ParameterInfo>();
                paramList.Add(new ParameterInfo(DataType.PrimaryKey, 0, (long)_stepType));
                paramList.Add(new ParameterInfo(DataType.PrimaryKey, 0, minimumID));
                paramList.Add(new ParameterInfo(DataType.PrimaryKey, 0, maximumID));
                paramList.Add(new ParameterInfo(DataType.ShortString, 120, _defaultAssigningAuthorityValue));

                CompiledOperation stmt = new CompiledOperation(sqlBuilder, paramList);
                rowsAffected = Convert.ToInt64(NewDataOperation().ExecuteScalar(stmt, new object[] { paramList }));
            }

            if (!rowsAffected.HasValue || rowsAffected.Value > 0)
            {
                StringBuilder sqlBuilder = new StringBuilder();
                sqlBuilder.Append("MERGE INTO dranerel." + _primaryTableName + " USING( ");
                sqlBuilder.Append("SELECT dranerel.hl7rootinitializererror.mridentifiernum FROM dranerel.hl7rootinitializererror ");
                sqlBuilder.Append(string.Format("INNER JOIN dranerel.{0} ON dranerel.{1}.{2} = dranerel.hl7rootinitializererror.mridentifiernum ", _primaryTableName, _primaryTableName, _primaryColumnName));
                sqlBuilder.Append("WHERE dranerel.hl7rootinitializererror.mridentifiernum IN( ");
                sqlBuilder.Append(string.Format("SELECT tbl1.{0} FROM dranerel.{1} tbl1 ", _primaryColumnName, _primaryTableName));
                sqlBuilder.Append("LEFT JOIN dranerel." + _primaryTableName + " tbl2 ON tbl2." + _primaryIdentifierColumnName + " = tbl1." + _primaryIdentifierColumnName + " ");
                sqlBuilder.Append(string.Format("WHERE dranerel.hl7rootinitializererror.mridentifiertype = ? AND tbl1.{0} > ? AND tbl1.{1} <= ? AND ", _primaryColumnName, _primaryColumnName));
                sqlBuilder.Append("tbl2.hl7root = ? AND (tbl1.hl7root = '' OR tbl1.hl7root = ' ' OR tbl1.hl7root IS NULL)) ");
                // Grouping leaves one source row per key, since MERGE rejects matching the same
                // target row more than once.
                sqlBuilder.Append("GROUP BY dranerel.hl7rootinitializererror.mridentifiernum");
                sqlBuilder.Append(string.Format(") tmpTable ON (tmpTable.mridentifiernum = dranerel.{0}.{1}) ", _primaryTableName, _primaryColumnName));
                sqlBuilder.Append("WHEN MATCHED THEN ");
                sqlBuilder.Append(string.Format("UPDATE SET hl7root = CONCAT('CONFLICT', CAST({0} AS CHAR(20))){1}", _primaryColumnName, statementTerminator));

                // Four placeholders: step type, the two range bounds and the default, in the same
                // order as in the COUNT query.
                IList<ParameterInfo> paramList = new List<ParameterInfo>();
                paramList.Add(new ParameterInfo(DataType.PrimaryKey, 0, (long)_stepType));
                paramList.Add(new ParameterInfo(DataType.PrimaryKey, 0, minimumID));
                paramList.Add(new ParameterInfo(DataType.PrimaryKey, 0, maximumID));
                paramList.Add(new ParameterInfo(DataType.ShortString, 120, _defaultAssigningAuthorityValue));

                CompiledOperation stmt = new CompiledOperation(sqlBuilder, paramList);
                long rowsUpdated = NewDataOperation().ExecuteNonQuery(stmt, new object[] { paramList });

                if (this.Database.Properties.DatabaseProvider != DatabaseProvider.Oracle)
                {
                    rowsAffected = rowsUpdated;
                }
            }

            return rowsAffected.Value;
        }

        DateTime IAssigningAuthorityInitializerDataAccess.GetDatabaseTime()
        {
            return base.GetDatabaseTime();
        }

        #region Fields
        private readonly string _primaryTableName;
        private readonly DatabaseColumn _primaryColumnName;
        /// <summary>
        /// Column compared between tbl1 and tbl2 to find rows that share an identifier.
        /// </summary>
        private readonly string _primaryIdentifierColumnName;
        /// <summary>
        /// Value written into blank rows and tested on tbl2 as the clash condition.
        /// </summary>
        private readonly string _defaultAssigningAuthorityValue;
        private readonly AssigningAuthorityInitializerStepType _stepType;
        #endregion
    }
}
