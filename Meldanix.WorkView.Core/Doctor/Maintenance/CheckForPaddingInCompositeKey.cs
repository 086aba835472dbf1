/*
 * Finds objects of external classes whose composite key values differ only by leading or trailing
 * spaces, and in repair mode merges them, on Oracle only. RunAsync gathers external classes
 * referenced by an attribute, keeps those that have a keys table, and scans each keys table for
 * rows whose trimmed composite keys repeat. Each later duplicate is paired with the lowest object
 * id sharing its key. In SaveChanges mode the pairs drive one transaction that redirects
 * referencing fk columns in other classes' instance tables, deletes the duplicate key rows and
 * trims every key column, copying each table before changing it. Results go into one top-level log
 * item, which is added to the log at the end or when a class fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using DynFactory = FenteLor.dyn_rmobjectinstance;
using DynExtFactory = FenteLor.dyn_rmexternalkeys;

using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.Database;
using Meldanix.Common.Core;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView.Core.Data;
using Meldanix.WorkView.Core.Services;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Data;

namespace Meldanix.WorkView.Core.Doctor.Maintenance
{
    internal class CheckForPaddingInCompositeKey : WorkViewDoctorTestBase, IWorkViewDoctorTest
    {

		private ISession _session;
		/// <summary>
		/// Supplies the transaction scope in updateRmTableReferencesInTransaction; RunAsync
		/// declares a local of the same name, which hides this field inside that method.
		/// </summary>
		private readonly IMetadataListDataAccess _dataAccess;

        /// <summary>
        /// Returns class id and name for each class with a non-empty external table name that is
        /// the related class of some attribute; the join yields one row per such attribute, so a
        /// class can appear more than once.
        /// </summary>
        private IQuery _queryRelatedExtClassIds = Meldanix.Data.StaticQuery.Select.Columns(rmclass.Columns.CLASSID, rmclass.Columns.CLASSNAME)
                                                        .From<rmclass>()
                                                        .InnerJoin<rmattribute>()
                                                        .On
                                                        .Column(rmclass.Columns.CLASSID)
                                                        .Equals
                                                        .Column(rmattribute.Columns.RELATEDCLASSID)
                                                        .Where
                                                        .Column(rmclass.Columns.EXTTABLENAME)
                                                        .IsNot
                                                        .NullOrEmpty
                                                        .OrderAscendingBy
                                                        .Column(rmclass.Columns.CLASSID)
                                                        .EndQuery;

        /// <summary>
        /// Formatted with a class id; a count above zero means that class's keys table exists in
        /// the current Oracle schema, where unquoted table names are stored in upper case.
        /// </summary>
        private string _queryKeysTableExist = "SELECT COUNT(*) FROM user_tables WHERE table_name = 'RMOBJECTINSTANCE{0}_KEYS'";

        /// <summary>
        /// Takes the related class id as its one value and lists every (class id, class attribute
        /// id) whose attribute points at that class; these locate the fk columns that can hold
        /// duplicate ids.
        /// </summary>
        private IQuery _queryTargetedIdsInRmAttribute = Meldanix.Data.StaticQuery.Select.Columns(rmclassattributes.Columns.CLASSID, rmclassattributes.Columns.CLASSATTRIBUTEID)
                                                              .From<rmclassattributes>()
                                                              .InnerJoin<rmattribute>()
                                                              .On
                                                              .Column(rmclassattributes.Columns.ATTRIBUTEID)
                                                              .Equals
                                                              .Column(rmattribute.Columns.ATTRIBUTEID)
                                                              .Where
                                                              .Column(rmattribute.Columns.RELATEDCLASSID)
                                                              .Equals
                                                              .Value
                                                              .OrderAscendingBy
                                                              .Column(rmclassattributes.Columns.CLASSID)
                                                              .EndQuery;

        /// <summary>
        /// Placeholders are {0} class id, {1} fk column, {2} a run of WHEN objectid THEN value
        /// clauses and {3} comma-separated object ids; ELSE keeps the old value and the IN list
        /// limits the rows touched.
        /// </summary>
        private string _updateRmObjectInstanceFk  = "UPDATE dranerel.rmobjectinstance{0} SET {1} = CASE objectid {2} ELSE {1} END WHERE objectid IN({3})";
        /// <summary>
        /// Trims column {1} on both ends in every row of the keys table of class {0}.
        /// </summary>
        private string _updateCompositeKeys     = "UPDATE dranerel.rmobjectinstance{0}_keys SET {1} = LTRIM(RTRIM({1}))";
        /// <summary>
        /// Deletes the keys rows whose object ids are listed in {1}.
        /// </summary>
        private string _deleteFromRmKeyTableById  = "DELETE FROM dranerel.rmobjectinstance{0}_keys WHERE objectid IN({1})";

        public CheckForPaddingInCompositeKey( ISession session
                                            , ICoreAbsStrings coreAbsStrings
                                            , IMetadataListDataAccess dataAccess) : base( coreAbsStrings)
        {
            _session = session;
            _dataAccess = dataAccess;
        }

        /// <summary>
        /// Builds a query on the class's keys table that returns objectid followed by one column
        /// per composite key component, sorted by objectid ascending;
        /// traceReplaceableIdsFromKeysTable relies on that sort so the first occurrence of a key
        /// carries the lowest id.
        /// </summary>
        private Meldanix.Data.DynamicQuery.DynamicQuery buildDynQueryForRmObjInstKey(long classId)
        {
            var compiledClassName = Meldanix.Common.Core.ServiceProvider
                                          .GetRequiredService<Meldanix.WorkView.Providers.IClassProvider>()
                                          .FromID(_session, classId);

            dyn_rmexternalkeys dynRmTable = new DynExtFactory( _session.DataSourceName
                                                             , compiledClassName.DataObject
                                                             , compiledClassName.CompositeKeyComponents.Select(o => o.DataObject).ToArray()); 

            List<DatabaseColumn> colList = new List<DatabaseColumn>() { DatabaseColumn.Create("objectid", dynRmTable.TableDefinition) };

            foreach (IAttribute col in compiledClassName.CompositeKeyComponents)
            {
                colList.Add(DatabaseColumn.Create(col.ColumnName, dynRmTable.TableDefinition));
            }

            Meldanix.Data.DynamicQuery.DynamicQuery dynQuery = new Meldanix.Data.DynamicQuery.DynamicQuery();

            dynQuery.Add(Meldanix.Data.DynamicQuery.Select.Columns(colList.ToArray())
                               .From(dynRmTable)
                               .End);

            dynQuery.Add(Meldanix.Data.DynamicQuery.Order.AscendingBy.Column(colList.Find(item => item.Name == "objectid")).End);

            return dynQuery;
        }

        /// <summary>
        /// Builds a query on the instance table of class classId that returns objectid and the
        /// column named fkColName, sorted by objectid. The table definition lists every attribute
        /// of the class so the fk column can be found among them; if no attribute has that name,
        /// only objectid is selected.
        /// </summary>
        private Meldanix.Data.DynamicQuery.DynamicQuery buildDynQueryForRmObjInstance(string fkColName, long classId)
        {
            var compiledClassName = Meldanix.Common.Core.ServiceProvider
                                          .GetRequiredService<Meldanix.WorkView.Providers.IClassProvider>()
                                          .FromID(_session, classId);

            var institutionService = Meldanix.Common.Core.ServiceProvider
                                           .GetRequiredService<Meldanix.WorkView.Core.Services.IInstitutionService>();

            dyn_rmobjectinstance dynRmTable = new DynFactory( _session.DataSourceName
                                                            , compiledClassName.DataObject
                                                            , compiledClassName.Attributes.Select(o => o.DataObject)
                                                            , DynFactory.IncludeStockAttributes.None
                                                            , institutionService.IsInstitutionalLevel3(_session.DataSourceName, null));

            List<DatabaseColumn> colList = new List<DatabaseColumn>() { DatabaseColumn.Create("objectid", dynRmTable.TableDefinition) };

            foreach (IAttribute col in compiledClassName.Attributes)
            {
                colList.Add(DatabaseColumn.Create(col.ColumnName, dynRmTable.TableDefinition));
            }

            Meldanix.Data.DynamicQuery.DynamicQuery dynQuery = new Meldanix.Data.DynamicQuery.DynamicQuery();

            dynQuery.Add(Meldanix.Data.DynamicQuery.Select.Columns(colList.Where(i => i.Name == "objectid" || i.Name == fkColName).ToArray())
                               .From(dynRmTable)
                               .End);

            dynQuery.Add(Meldanix.Data.DynamicQuery.Order.AscendingBy.Column(colList.Find(item => item.Name == "objectid")).End);

            return dynQuery;
        }

		public Task RunAsync( IProgress<WVDoctorProgressInfo> progress,
							  WVResultsLog log,
							  WorkViewDoctorMode mode,
							  CancellationToken cancellation )
		{
			WriteProgressToClient( progress, 
								   Strings.GetString("STR_WV_DOC_FINDING_ATTRIBUTES_ELLIPSIS"), 
								   0);

			var classobj = new List<Tuple<IClass, WVResultsLogItem>>();
			var topLevelLogItem = buildLog( Strings.GetString("STR_WV_DOC_MISCELLANEOUS_MAINTENANCE")
											, classobj);

			// The test runs Oracle-specific SQL (user_tables, CREATE TABLE AS SELECT), so any
			// other provider gets an information entry and returns at once.
			if (DatabasePropertiesCache.GetDatabaseProvider(_session.DataSourceName) != DatabaseProvider.Oracle)
			{
				topLevelLogItem.Children.Add(new WVResultsLogItem(Strings.GetString("STR_WV_DOC_ORACLE_TEST_SKIP"), WVLogIconType.Information));
				log.Items.Add(topLevelLogItem);
				return Task.CompletedTask;
			}

			// Only used to open the DataOperation that runs the raw SQL strings below.
			var _dataAccess = new GenericDataAccess(_session.DataSourceName);
			var _dop = _dataAccess.NewDataOperation();
			var _dbCtx = new DatabaseContext(_session.DataSourceName);

			// Keeps (classid, classname) pairs so log entries can name a class from its id;
			// repeated rows from the join are kept.
			var externalClassIdList = _dbCtx.Execute(_queryRelatedExtClassIds).Select(t => t.GetDataObject<rmclass>()).Select(ob => (ob.classid, ob.classname)).ToList();
			var filteredExternalClassIdList = new List<long>();

			filterExternalClassIds(_dop, externalClassIdList.Select(i => i.classid), filteredExternalClassIdList, cancellation);

			// Only SaveChanges writes to the database; every other mode only reports.
			var isRepairMode = mode == WorkViewDoctorMode.SaveChanges ? true : false;
			WriteProgressToClient(progress, Strings.GetString("STR_WV_DOC_FINDING_ATTRIBUTES_ELLIPSIS"), filteredExternalClassIdList.Count * 100 / 4);
			// The counter starts at a third of the class count and rises once per class with
			// issues; with 6 classes it starts at 2, and the first class with issues reports 100 *
			// 3 / 6 = 50.
			int progressCounter = filteredExternalClassIdList.Count / 3;
			bool isIssuedFound = false;

			foreach (long eid in filteredExternalClassIdList)
			{
				// A fresh list per class, so pairs from one keys table never reach another class's
				// repair.
				List<(long orgId, long dupId)> checkListForDuplicates = new List<(long orgId, long dupId)>();

				try
				{
					traceReplaceableIdsFromKeysTable(eid, checkListForDuplicates, cancellation);
				}
				catch
				{
					// A scan failure records an error naming the class, attaches the log item so
					// results so far stay visible, and rethrows, which ends the run.
					topLevelLogItem.Children.Add(new WVResultsLogItem(Strings.GetString("STR_WV_DOC_ORACLE_PROCESS_FAIL", externalClassIdList.Where(a => a.classid == eid)
																																			  .Select(i => i.classname).FirstOrDefault(), eid), WVLogIconType.Error));
					log.Items.Add(topLevelLogItem);
					throw;
				}

				if (checkListForDuplicates.Count > 0)
				{
					isIssuedFound = true;

					if (!isRepairMode)
					{
						topLevelLogItem.Children.Add(new WVResultsLogItem(Strings.GetString("STR_WV_DOC_ORACLE_ISSUE_FOUND", externalClassIdList.Where(a => a.classid == eid)
																																				 .Select(i => i.classname).FirstOrDefault(), eid), WVLogIconType.Warning));
					}
					else
					{
						// Fetched per class, so the repair only touches fk columns that point at
						// this class.
						var dboListTarget = _dbCtx.Execute(_queryTargetedIdsInRmAttribute, eid);

						if (updateRmTableReferencesInTransaction(eid, _dop, checkListForDuplicates, dboListTarget))
						{
							topLevelLogItem.Children.Add(new WVResultsLogItem(Strings.GetString("STR_WV_DOC_ORACLE_ISSUE_FIXED", externalClassIdList.Where(a => a.classid == eid).Select(i => i.classname).FirstOrDefault(), eid), WVLogIconType.Information));
						}
						else
						{
							topLevelLogItem.Children.Add(new WVResultsLogItem(Strings.GetString("STR_WV_DOC_ORACLE_PROCESS_FAIL", externalClassIdList.Where(a => a.classid == eid).Select(i => i.classname).FirstOrDefault(), eid), WVLogIconType.Error));
						}
					}

					// Progress advances only for classes with issues.
					WriteProgressToClient(progress, Strings.GetString("STR_WV_DOC_FINDING_ATTRIBUTES_ELLIPSIS"), 100 * ++progressCounter / filteredExternalClassIdList.Count);
				}

				// Cancellation is checked after each class once its work is finished.
				cancellation.ThrowIfCancellationRequested();
			}

			if(!isIssuedFound)
            {
				topLevelLogItem.Children.Add(new WVResultsLogItem(Strings.GetString("STR_WV_DOC_NO_ISSUES_FOUND")));
			}

			log.Items.Add(topLevelLogItem);
			return Task.CompletedTask;
		}

        /// <summary>
        /// Appends to filteredExternalClassIds, in input order, each class id whose keys table
        /// exists; a NULL count or no returned row leaves the id out, and a repeated input id is
        /// appended again.
        /// </summary>
        private void filterExternalClassIds(DataOperation dop, IEnumerable<long> externalClassIds, List<long> filteredExternalClassIds, CancellationToken cancellation)
        {
            foreach (long classId in externalClassIds)
            {
                CompiledOperation dopQuery = new CompiledOperation(string.Format(_queryKeysTableExist, classId));

                using (var dbReader = dop.ExecuteReader(dopQuery))
                {
                    if (dbReader.Read())
                    {
                        if ((dbReader.IsDBNull(0) ? 0 : Convert.ToInt32(dbReader.GetValue(0))) > 0)
                        {
                            filteredExternalClassIds.Add(classId);
                        }

                        cancellation.ThrowIfCancellationRequested();
                    }
                }

                cancellation.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// Reads the whole keys table and appends one (orgId, dupId) pair for each row whose
        /// trimmed composite key equals that of an earlier row.
        /// </summary>
        private void traceReplaceableIdsFromKeysTable( long classId, List<(long orgId, long dupId)> checkListForDuplicates, CancellationToken cancellation)
        {
            var ckDynQuery = buildDynQueryForRmObjInstKey(classId).Compile();
            var dbCtx = new DatabaseContext(_session.DataSourceName);

            using (DataTable ckValueTable = dbCtx.ExecuteDataTable(ckDynQuery))
            {
                foreach (DataColumn ckCol in ckValueTable.Columns)
                {
                    if (!ckCol.ColumnName.Equals("objectid", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // All key columns are compared together as one composite value, so the
                        // scan runs once, on the first key column.
                        List<(long objId, string ckValue)> ckELe = new List<(long objId, string ckValue)>();

                        foreach (DataRow row in ckValueTable.Rows)
                        {
                            cancellation.ThrowIfCancellationRequested();

                            long nextObjId = row.Field<long>("objectid");
                            // Each key column is trimmed on both ends and the columns are joined
                            // with a NUL separator, so (" A", "B ") and ("A", "B") give the same
                            // value while ("AB", "") and ("A", "B") stay apart.
                            string nextCkValue = string.Join("\0", ckValueTable.Columns.Cast<DataColumn>()
                                                                      .Where(c => !c.ColumnName.Equals("objectid", StringComparison.InvariantCultureIgnoreCase))
                                                                      .Select(c => row.Field<string>(c.ColumnName).TrimStart().TrimEnd()));

                            // Rows arrive by ascending objectid and a repeated key is never added
                            // to ckELe, so the match is the first id seen; keys " X" at id 5, "X "
                            // at 9 and "X" at 12 give (5, 9) and (5, 12).
                            if (ckELe.Count > 0)
                            {
                                if (ckELe.Select(item => item.ckValue).Contains(nextCkValue))
                                {
                                    long previousObjId = ckELe.Where(c => c.ckValue.Equals(nextCkValue)).Select(item => item.objId).FirstOrDefault();
                                    long currentObjId = nextObjId;

                                    // A pair is recorded only when the later id is higher; equal
                                    // ids add nothing.
                                    if (currentObjId > previousObjId)
                                    {
                                        checkListForDuplicates.Add((previousObjId, currentObjId));
                                    }

                                    continue;
                                }
                            }

                            ckELe.Add((nextObjId, nextCkValue));
                        }

                        cancellation.ThrowIfCancellationRequested();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the instance-table rewrite, then the keys-table cleanup, inside one transaction
        /// scope and commits only when both report success; otherwise the scope is disposed without
        /// Commit. The keys table is touched only after the fk rewrite has succeeded.
        /// </summary>
        private bool updateRmTableReferencesInTransaction(long classId, DataOperation dop, List<(long orgId, long dupId)> checkListForDuplicates, IEnumerable<AggregateDataObject> dboListTarget)
        {
            bool isSuccess = false;

            using (var scope = _dataAccess.ObtainTransactionScope(_session.DataSourceName))
            {
                isSuccess = updateRmObjectInstanceTable(dop, checkListForDuplicates, dboListTarget);

                if (isSuccess)
                {
                    isSuccess = updateRmObjectKeyTable(classId, dop, checkListForDuplicates);
                }
                
                if (isSuccess)
                {
                    scope.Commit();
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Copies the keys table, deletes every dupId row, then trims each key column; a failed
        /// step returns false or skips the steps after it. Pairs (5, 9) and (5, 12) delete rows 9
        /// and 12 and leave row 5 to be trimmed.
        /// </summary>
        private bool updateRmObjectKeyTable(long classId, DataOperation dop, List<(long orgId, long dupId)> checkListForDuplicates)
        {
            bool isSuccess = backupRmTable($"rmobjectinstance{classId}_Keys", dop);

            CompiledOperation dopQuery = new CompiledOperation(string.Format(_deleteFromRmKeyTableById, classId, string.Join(",", checkListForDuplicates.Select(i => i.dupId))));

            try
            {
                if (isSuccess)
                {
                    dop.ExecuteNonQuery(dopQuery);
                }
            }
            catch
            {
                isSuccess = false;
            }

            if(!isSuccess)
            {
                return false;
            }

            // The key query is run again only to learn the key column names.
            var ckDynQuery = buildDynQueryForRmObjInstKey(classId).Compile();
            var dbCtx = new DatabaseContext(_session.DataSourceName);

            using (DataTable ckValueTable = dbCtx.ExecuteDataTable(ckDynQuery))
            {
                foreach (DataColumn ckCol in ckValueTable.Columns)
                {
                    if (!ckCol.ColumnName.Equals("objectid", StringComparison.InvariantCultureIgnoreCase))
                    {
                        dopQuery = new CompiledOperation(string.Format(_updateCompositeKeys, classId, ckCol.ColumnName));

                        try
                        {
                            // Once one trim fails, the remaining columns are left unchanged.
                            if (isSuccess)
                            {
                                dop.ExecuteNonQuery(dopQuery);
                            }
                        }
                        catch
                        {
                            isSuccess = false;
                        }
                    }
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// For each class attribute pointing at the repaired class, finds instance rows of the
        /// owning class whose fk holds a duplicate id and points them at the kept id. A failure
        /// sets the result to false but the loop continues; since the copy sits behind isSuccess
        /// &amp;&amp;, no later table is copied or updated after one fails.
        /// </summary>
        private bool updateRmObjectInstanceTable(DataOperation dop, List<(long orgId, long dupId)> checkListForDuplicates, IEnumerable<AggregateDataObject> dboList)
        {
            bool isSuccess = true;

            // The fk column name is built from the class attribute id, so class attribute 7 gives
            // column fk7 in the owning class's instance table.
            var targetIdList = dboList.Select(t => t.GetDataObject<rmclassattributes>()).Select(ob => (ob.classid, $"fk{ob.classattributeid}")).ToList();
            var dbCtx = new DatabaseContext(_session.DataSourceName);

            foreach (var nextRmTableRef in targetIdList)
            {
                try
                {
                    var rmObjInstDynQuery = buildDynQueryForRmObjInstance( nextRmTableRef.Item2, nextRmTableRef.Item1).Compile();
                    List<string> updateRmInstStatStrLi = new List<string>();
                    List<long> updateRmInstParamLi = new List<long>();

                    using (DataTable rmtable = dbCtx.ExecuteDataTable(rmObjInstDynQuery))
                    {
                        foreach (DataRow row in rmtable.Rows)
                        {
                            // Stored fk values are compared after negation and written back
                            // negated, so -9 matches dupId 9 and becomes -5 when orgId is 5; NULL
                            // is read as 0.
                            long fkIdToBeVerified = (row.Field<long?>(nextRmTableRef.Item2) ?? 0) * -1;

                            if (checkListForDuplicates.Select(item => item.dupId).Contains(fkIdToBeVerified))
                            {
                                long objectId = row.Field<long>("objectid");

                                // For object 40 this produces "WHEN 40 THEN -5", giving UPDATE ...
                                // SET fk7 = CASE objectid WHEN 40 THEN -5 ELSE fk7 END WHERE
                                // objectid IN(40).
                                updateRmInstStatStrLi.Add($"WHEN {objectId} THEN {checkListForDuplicates.Where(c=>c.dupId == fkIdToBeVerified).Select(item => -1 * item.orgId).FirstOrDefault()}");
                                updateRmInstParamLi.Add(objectId);
                            }
                        }
                    }

                    // Tables with no matching rows are neither copied nor updated.
                    if (updateRmInstParamLi.Count == 0)
                    {
                        continue;
                    }

                    var updateRmInstQuery = string.Format(_updateRmObjectInstanceFk,
                                                                        nextRmTableRef.Item1,
                                                                        nextRmTableRef.Item2,
                                                                        string.Join(" ", updateRmInstStatStrLi),
                                                                        string.Join(",", updateRmInstParamLi));

                    // The instance table is copied before its update, and the update runs only if
                    // that copy succeeded.
                    isSuccess = isSuccess && backupRmTable($"rmobjectinstance{nextRmTableRef.Item1}", dop);
                    var rmObjInstQuery = new CompiledOperation(updateRmInstQuery);

                    if (isSuccess)
                    {
                        dop.ExecuteNonQuery(rmObjInstQuery);

                        // Each updated object gets its own change history entry.
                        foreach (var paramObjId in updateRmInstParamLi)
                        {
                            saveChangeHistory(nextRmTableRef.Item1, paramObjId);
                        }
                    }
                }
                catch
                {
                    isSuccess = false;
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Copies a table into dranerel.{name}_{n} with CREATE TABLE AS SELECT and returns whether
        /// that succeeded. n is one more than the count of user tables matching the upper-cased
        /// name followed by "_" and anything, where "_" in LIKE also matches any single character;
        /// two matching copies make the next one _3, and with no returned row n stays 0.
        /// </summary>
        private bool backupRmTable(string targetTableName, DataOperation dop)
        {
            long tableCounter = 0;

            CompiledOperation dopQuery = new CompiledOperation($"SELECT COUNT(*) FROM user_tables WHERE table_name Like '" + targetTableName.ToUpper() + "_%'");

            using (var dbReader = dop.ExecuteReader(dopQuery))
            {
                if (dbReader.Read())
                {
                    tableCounter = (dbReader.IsDBNull(0) ? 0 : Convert.ToInt64(dbReader.GetValue(0)));
                    ++tableCounter;
                }
            }

            dopQuery = new CompiledOperation($"CREATE TABLE dranerel.{targetTableName}_{tableCounter} AS SELECT * FROM {targetTableName}");
            try
            {
                dop.ExecuteNonQuery(dopQuery);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reloads the object with change history and saves an entry from its previous and current
        /// attribute values, so the fk rewrite on that object is recorded; it is called while the
        /// caller's transaction scope is still open.
        /// </summary>
        private void saveChangeHistory(long classId, long objectId)
        {
            var classService = Meldanix.Common.Core.ServiceProvider
                                     .GetRequiredService<Meldanix.WorkView.Providers.IClassProvider>();

            var classobj = classService.FromID(_session, classId);

            var objectService = Meldanix.Common.Core.ServiceProvider
                                      .GetRequiredService<Meldanix.WorkView.Providers.IObjectProvider>();

            var objectData = objectService.GetObject(_session, classobj, objectId, GetObjectFlags.ChangeHistory);

            var objectHisotyService = Meldanix.Common.Core.ServiceProvider
                                            .GetRequiredService<Meldanix.WorkView.Services.IObjectHistoryService>();

            objectHisotyService.SaveChangeHistory(_session, objectData.PreviousAttributeValues, objectData.AttributeValues, objectData, false);
        }
    }
}
