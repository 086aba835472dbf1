/*
 * AnalysisParameters bundles everything needed to analyze one decided type instance, and
 * GenericImportAnalysis is the default IImportAnalysis built on it. Its AnalyzeTypeInstance does
 * nothing and GetUpdatedDecision offers no replacement, so its only real work is
 * GetInvalidCrossrows. That method takes rows from cross-reference tables and checks each one
 * against every compound index of its table through IsCrossReferenceValid. A row is invalid when a
 * referenced row is absent from the package or would be ignored.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.ChangeControl.Shared.Import;
using Meldanix.ChangeControl.Shared.Tags;
using Meldanix.ChangeControl.Shared.TypeDefinitionHelpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Data;
using FenteLor;
using ColumnTag = Meldanix.ChangeControl.Shared.Tags.ColumnTag;

namespace Meldanix.ChangeControl.Shared
{
    public class AnalysisParameters
    {
        public IPackageItemView Package { get; }
        public LoggerCollection Logger { get; }
        public ISession Session { get; }
        public DatabaseContext DbContext { get; }
        public IEngineReader DataAccess { get; }
        public IOnBaseCoreWrapper OnBaseCore { get; }
        public TypeInstanceDecision InstanceDecision { get; }
        /// <summary>
        /// Read through InstanceDecision on every access, so a null decision passed to the
        /// constructor surfaces here as a NullReferenceException.
        /// </summary>
        public TypeInstance Instance => InstanceDecision.Instance;
        public ImportConfiguration Configuration { get; }
        public IMapTargetDataAccess MapTargetData { get; }

        public AnalysisParameters(
            IPackageItemView package,
            LoggerCollection logger,
            ISession session,
            DatabaseContext dbContext,
            TypeInstanceDecision decisionedInstance,
            ImportConfiguration configuration,
            IEngineReader dataAccess,
            IOnBaseCoreWrapper obCore,
            IMapTargetDataAccess mapTargetData)
        {
            Package = package;
            Session = session;
            DbContext = dbContext;
            Logger = logger;
            InstanceDecision = decisionedInstance;
            Configuration = configuration;
            DataAccess = dataAccess;
            OnBaseCore = obCore;
            MapTargetData = mapTargetData;
        }
    }

    public class GenericImportAnalysis : IImportAnalysis
    {
        public virtual void AnalyzeTypeInstance(AnalysisParameters parameters)
        {
        }

        public virtual IEnumerable<PackageRow> GetInvalidCrossrows(AnalysisParameters parameters)
        {
            var decisionedInstance = parameters.InstanceDecision;
            // When the action does not modify the database, the cross rows are never checked and
            // the result is empty.
            if (!decisionedInstance.Action.ActionModifiesDatabase())
            {
                return Enumerable.Empty<PackageRow>();
            }

            // Rows are grouped by table name and only cross tables are kept; a row is yielded once
            // for each compound index it fails, so one row can appear more than once.
            return from t in decisionedInstance.Instance.AssociatedObjects.GroupBy(associated => associated.TableName).Select(associatedTable => associatedTable).Where(table => CrossReferenceIndex.IsCrossTable(table.Key))
                let indexes = CrossReferenceIndex.GetCompoundIndexes(t.Key)
                from index in indexes
                from row in t
                where !IsCrossReferenceValid(row, index, parameters.Package, parameters.Configuration)
                select row;
        }

        public virtual Maybe<TypeInstanceDecision> GetUpdatedDecision(AnalysisParameters parameters)
        {
            // The default supplies no new decision; subclasses override this to return one.
            return new Nothing<TypeInstanceDecision>();
        }

        protected bool IsCrossReferenceValid(PackageRow row, IndexDefinition index,
            IPackageItemView package, ImportConfiguration configuration)
        {
            // For each reference column of the row's table that belongs to the index, the row's
            // value is matched against the referenced table's max-num key column in the package;
            // the first match or null is kept.
            IEnumerable<PackageRow> referencedRows = TableTagManager.GetTableTags(row.TableName).AllReferences
                                      .Where(t => index.Columns.Select(c => c.ColumnName).Contains(t.Name))
                                      .Select(column => new
                                      {
                                          column,
                                          value = row.Data.GetColumnAsString(column.Name)
                                      })
                                      .Select(a => { return new { a.column, a.value, referenced = package.GetMatchingObjects(a.column.ReferencedTable.TableName, a.column.ReferencedTable.GetMaxNumKeyColumn(), a.value).FirstOrDefault() }; })
                                      .Select(a => a.referenced);

            // If no index column is a reference column, the sequence is empty and the row counts
            // as valid.
            if (referencedRows.All(r => r != null))
            {
                // One referenced row decided as Ignore is enough to make the cross row invalid.
                return referencedRows.Select(r => r.GetDecision(configuration)).All(r => r.Action != ImportAction.Ignore);
            }

            return false;
        }
    }
}
