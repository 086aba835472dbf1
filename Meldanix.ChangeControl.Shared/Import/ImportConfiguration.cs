/*
 * Collects the import decisions made for a package and answers lookups against them while the
 * import runs. ImportConfiguration takes the importable instances, flattens their type and row
 * decisions, and builds its key-based lookups lazily, so each is built on first use.
 * ModifyDecisions does not edit these decisions in place; it returns a new configuration with the
 * merged decisions, and that copy builds its own lookups. ImportEventExtensions turns an
 * instance's type decision into a change-event item. MappingHelper passes target searches to a
 * data-access object, together with the type definition it was created with.
 */
namespace Meldanix.ChangeControl.Shared.Import
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.ChangeControl.Shared.TypeDefinitionHelpers;
    using Meldanix.Common.Core.ChangeControl;
    using Meldanix.Configuration.ChangeRecorder;
    using Meldanix.Localization;

    /// <summary>
    /// Holds the importable instances and the type, row and document decisions for one import.
    /// Lookups that fall back to a default when nothing was decided return DoNotImport or NoAction
    /// instead of failing.
    /// </summary>
    public class ImportConfiguration
    {
        public IEnumerable<ImportableTypeInstance> ImportableInstances { get; }

        public IEnumerable<TypeInstanceDecision> InstanceDecisions { get; }

        public IEnumerable<RowDecision> RowDecisions { get; }

        public IEnumerable<ImportDocumentResolution> DocumentDecisions { get; }

        public IEnumerable<OrphanedItem> ReparentedItems { get; }

        public IEnumerable<ImportableEnvironmentValue> EnvironmentValues { get; }

        /// <summary>
        /// The parameterless Lazy values created here are replaced in the constructor, which passes
        /// in the real factory methods.
        /// </summary>
        private readonly Lazy<IDictionary<Guid, ImportableTypeInstance>> _importableInstanceMap
            = new Lazy<IDictionary<Guid, ImportableTypeInstance>>();
        /// <summary>
        /// Keyed by each importable row's ObjectGuid, across the rows of all instances.
        /// </summary>
        private readonly Lazy<IDictionary<Guid, IEGenericDataObject>> _importableRowMap
            = new Lazy<IDictionary<Guid, IEGenericDataObject>>();
        /// <summary>
        /// Holds one decision per row GlobalId. GenerateDictionary decides which decision is kept
        /// when the same key appears more than once.
        /// </summary>
        private readonly Lazy<IDictionary<Guid, RowDecision>> _rowActionMap =
            new Lazy<IDictionary<Guid, RowDecision>>(() => new Dictionary<Guid, RowDecision>());
        private readonly Lazy<IDictionary<Guid, TypeInstanceDecision>> _instanceActionMap =
            new Lazy<IDictionary<Guid, TypeInstanceDecision>>(() => new Dictionary<Guid, TypeInstanceDecision>());
        private readonly Lazy<IDictionary<long, ImportDocumentResolution>> _documentMap =
            new Lazy<IDictionary<long, ImportDocumentResolution>>(() => new Dictionary<long, ImportDocumentResolution>());
        private readonly IMigrationLogger _logger;

        public ImportConfiguration(
            IEnumerable<ImportableTypeInstance> importableInstances,
            IEnumerable<ImportDocumentResolution> documentResolutions,
            IEnumerable<OrphanedItem> reparentedItems,
            IEnumerable<ImportableEnvironmentValue> allEnvironmentValues,
            IMigrationLogger logger)
        {
            // The constructor stores the sequences exactly as given. Anything that enumerates the
            // properties later enumerates these same sequences again.
            ImportableInstances = importableInstances;
            DocumentDecisions = documentResolutions;
            ReparentedItems = reparentedItems;
            EnvironmentValues = allEnvironmentValues;
            _importableInstanceMap = new Lazy<IDictionary<Guid, ImportableTypeInstance>>(CreateImportableInstanceMap);
            _importableRowMap = new Lazy<IDictionary<Guid, IEGenericDataObject>>(CreateImportableRowMap);
            List<RowDecision> rows = new List<RowDecision>();
            List<TypeInstanceDecision> instances = new List<TypeInstanceDecision>();
            // This loop walks importableInstances right away, so RowDecisions and
            // InstanceDecisions are filled during construction rather than on first use.
            foreach (ImportableTypeInstance typeInstance in importableInstances)
            {
                rows.AddRange(typeInstance.RowDecisions);
                instances.Add(typeInstance.TypeDecision);
            }

            RowDecisions = rows;
            InstanceDecisions = instances;
            // The lambdas capture the logger parameter, so any warnings about duplicate keys are
            // raised on the first lookup, not during construction.
            _rowActionMap = new Lazy<IDictionary<Guid, RowDecision>>(() =>
                    GenerateDictionary(RowDecisions, r => r.Row.GlobalId, d => d.Action, r => r.Row.TableName, logger));
            _documentMap = new Lazy<IDictionary<long, ImportDocumentResolution>>(() =>
                GenerateDictionary(DocumentDecisions, d => d.DocumentID, r => r.Action, d => d.DocumentID.ToString(), logger));
            _instanceActionMap = new Lazy<IDictionary<Guid, TypeInstanceDecision>>(() =>
                    GenerateDictionary(InstanceDecisions, i => i.Instance.BaseObjectGuid, d => d.Action, i => i.Instance.GetNameInstance().Display, logger));
            _logger = logger;
        }

        /// <summary>
        /// ToDictionary throws if two instances share an InstanceGuid. That exception surfaces on
        /// the first GetImportableInstance call.
        /// </summary>
        private IDictionary<Guid, ImportableTypeInstance> CreateImportableInstanceMap() =>
            ImportableInstances.ToDictionary(inst => inst.InstanceGuid);

        /// <summary>
        /// Flattens the rows of every instance into one map. The same duplicate-key rule applies as
        /// for the instance map, here across all instances together.
        /// </summary>
        private IDictionary<Guid, IEGenericDataObject> CreateImportableRowMap() =>
            ImportableInstances.SelectMany(inst => inst.ImportableRows).ToDictionary(row => row.ObjectGuid);

        /// <summary>
        /// Groups the items by key and logs a warning for each key whose items carry more than one
        /// distinct action. It then keeps the first item for each key. For example, if two row
        /// decisions share a GlobalId with actions New and Overwrite, one warning is logged and the
        /// New decision is kept. If both were New, nothing is logged.
        /// </summary>
        private IDictionary<T1, T2> GenerateDictionary<T1, T2>(
            IEnumerable<T2> items,
            Func<T2, T1> getKey,
            Func<T2, ImportAction> getAction,
            Func<T2, string> getName,
            IMigrationLogger logger)
        {
            var rowGroups = items.ToLookup(i => getKey(i));
            foreach (var rowGroup in rowGroups.Where(g => g.DistinctBy(d => getAction(d)).Count() > 1))
            {
                // The warning names the key through its first item only. How that item is named
                // depends on the getName delegate the caller passes in.
                var name = getName(rowGroup.First());
                logger.LogEvent(
                    new MessageEvent(Strings.GetString("STR_IE_IMPORT_MULTIPLEDECISIONS", name)),
                    EventSeverity.Warning);
            }

            return rowGroups.ToDictionary(g => g.Key, g => g.First());
        }

        /// <summary>
        /// A shared instance with no instances, decisions or values. Every decision lookup on it
        /// returns the default DoNotImport or NoAction result.
        /// </summary>
        public static ImportConfiguration Empty { get; } = new ImportConfiguration(
            Enumerable.Empty<ImportableTypeInstance>(),
            Enumerable.Empty<ImportDocumentResolution>(),
            Enumerable.Empty<OrphanedItem>(),
            Enumerable.Empty<ImportableEnvironmentValue>(),
            new LoggerCollection());

        /// <summary>
        /// Builds a change event with the IntegrationServer source. It queues one item for each
        /// instance that is visible on import and whose type decision yields a change item.
        /// </summary>
        public ChangeEvent GenerateChangeEvent(IUser user, string description, DateTime eventTime)
        {
            ChangeEvent changeEvent = new ChangeEvent(
                user,
                description,
                eventTime,
                ChangeEventSource.IntegrationServer);
            IEnumerable<ImportableTypeInstance> instancesVisibleOnImport =
                ImportableInstances.Where(i => i.TypeDefinition.IsVisibleOnImport(i.PackageInstance));

            foreach (ImportableTypeInstance instance in instancesVisibleOnImport)
            {
                // Instances whose action does not modify the database come back as Nothing and are
                // skipped.
                Maybe<IChangeEventItem> changeEventItem = instance.GetChangeEventItemFromTypeInstance();
                if (changeEventItem.HasValue())
                {
                    changeEvent.QueueChangeForTracking(changeEventItem.Value());
                }
            }

            return changeEvent;
        }

        /// <summary>
        /// The package row's GlobalId is looked up against the ObjectGuid keys of the importable
        /// rows.
        /// </summary>
        public IEGenericDataObject GetRowToImport(PackageRow rowFromPackage)
        {
            return GetRowToImport(rowFromPackage.GlobalId);
        }

        public IEGenericDataObject GetRowToImport(Guid rowGuid)
        {
            // The dictionary indexer throws KeyNotFoundException when the guid is not among the
            // importable rows.
            return _importableRowMap.Value[rowGuid];
        }

        public ImportableTypeInstance GetImportableInstance(TypeInstance packageInstance)
        {
            return GetImportableInstance(packageInstance.BaseObjectGuid);
        }

        public ImportableTypeInstance GetImportableInstance(Guid instanceGuid)
        {
            // Throws KeyNotFoundException for an unknown guid, unlike the decision lookups, which
            // return a default.
            return _importableInstanceMap.Value[instanceGuid];
        }

        public ImportableTypeInstance GetImportableInstance(Common.Core.ChangeControl.MigrationItemType ieType, long postImportId)
        {
            // Scans the instances in order and returns the first whose package instance has the
            // given type and whose base importable row resolves to the given post-import ID.
            ImportableTypeInstance result = ImportableInstances.Cast<ImportableTypeInstance>()
                .Where(importable => importable.PackageInstance.BusinessObjectDefinitionType == ieType && 
                                     importable.PackageInstance.TypeDefinition.GetInstanceId(importable.BaseImportableRow) == postImportId)
                .FirstOrDefault();

            // When no instance matches, an error is logged and null is returned, so callers must
            // check the result.
            if (result == null)
            {
                _logger.LogEvent(new MessageEvent($"Unable to find post import type instance for {ieType.ToString()} with ID {postImportId}"), EventSeverity.Error);
            }
            return result;
        }

        /// <summary>
        /// The instance map is checked first. A row whose GlobalId equals an instance's
        /// BaseObjectGuid takes that instance's base-row decision, even when a separate row
        /// decision exists.
        /// </summary>
        public RowDecision GetDecisionForRow(PackageRow row)
        {
            if (_instanceActionMap.Value.TryGetValue(row.GlobalId, out TypeInstanceDecision instanceDecision))
            {
                return instanceDecision.GetBaseRowDecision();
            }

            if (_rowActionMap.Value.TryGetValue(row.GlobalId, out RowDecision found))
            {
                return found;
            }

            // Rows with no decision at either level default to DoNotImport.
            return RowDecision.DoNotImport(row);
        }

        public TypeInstanceDecision GetDecisionForInstance(TypeInstance instance)
        {
            if (_instanceActionMap.Value.TryGetValue(instance.BaseObjectGuid, out TypeInstanceDecision decision))
            {
                return decision;
            }

            return TypeInstanceDecision.DoNotImport(instance);
        }

        /// <summary>
        /// Resolutions are keyed by DocumentID. Only the first is kept for a duplicate ID, and a
        /// warning is logged if the duplicates disagree.
        /// </summary>
        public ImportDocumentResolution GetDocumentResolution(long documentId)
        {
            if (!_documentMap.Value.TryGetValue(documentId, out ImportDocumentResolution resolution))
            {
                resolution = new ImportDocumentResolution(
                    documentId,
                    ImportAction.NoAction,  // If this document is not included, use the documents currently in the database
                    targetDocumentID: 0);
            }

            return resolution;
        }

        /// <summary>
        /// Create a new <see cref="ImportConfiguration"/> containing the given decisions.
        /// <br/>
        /// If any decisions conflict with any existing decisions, the new decision will override the old one.
        /// </summary>
        public ImportConfiguration ModifyDecisions(
            IEnumerable<TypeInstanceDecision> instanceDecisions,
            IEnumerable<RowDecision> rowDecisions)
        {
            // save all new decisions so we can delete them from this map when we run across them         
            Dictionary<Guid, TypeInstanceDecision> newTypeInstanceDecisionsMap =
                instanceDecisions.ToDictionary(decision => decision.Instance.BaseObjectGuid);
            // ToDictionary throws if the new row decisions contain the same GlobalId twice. The
            // same applies to the instance decisions above.
            Dictionary<Guid, RowDecision> newRowDecisions =
                rowDecisions.ToDictionary(decision => decision.Row.GlobalId);
            Dictionary<Guid, ImportableTypeInstance> updatedInstances =
                new Dictionary<Guid, ImportableTypeInstance>();

            // Each instance is checked against both sets of new decisions. The type decision is
            // applied before the row decisions, so an instance can receive both.
            foreach (ImportableTypeInstance instance in ImportableInstances)
            {
                ImportableTypeInstance newInstance = null;

                // If we have a decision for this instance, replace that decision in our total list
                if (newTypeInstanceDecisionsMap.TryGetValue(instance.InstanceGuid, out var decision))
                {
                    newInstance = instance.WithTypeDecision(decision);

                    // remove from instance map b/c we aren't going to need to iterate over it again
                    newTypeInstanceDecisionsMap.Remove(instance.InstanceGuid);
                }

                // Matching row decisions are collected first and removed from newRowDecisions only
                // afterwards. Removing them while the foreach walks its Values would throw an
                // InvalidOperationException.
                List<RowDecision> rowsForInstance = new List<RowDecision>();
                foreach (RowDecision decisionOfNewRow in newRowDecisions.Values)
                {
                    // A new row decision is given to this instance only if the instance already
                    // holds a decision for that row. Row decisions that no instance holds are left
                    // out of the result.
                    if (instance.TryGetRowDecision(decisionOfNewRow.Row.GlobalId, out _))
                    {
                        rowsForInstance.Add(decisionOfNewRow);
                    }
                }

                if (rowsForInstance.HasItems())
                {
                    newInstance = newInstance ?? instance;   // if we didn't replace the instance, then create a new instance out of the original

                    newInstance = newInstance.WithRowDecisions(rowsForInstance);
                    // Claimed row decisions are removed so that later instances do not pick them
                    // up and each loop has fewer candidates to check.
                    rowsForInstance.ForEach((decisionToRemove) => newRowDecisions.Remove(decisionToRemove.Row.GlobalId));
                }

                if (newInstance != null)
                {
                    updatedInstances.Add(newInstance.InstanceGuid, newInstance);
                }
            }

            // The Select keeps the original order of instances and swaps in the updated ones.
            // Instance decisions whose guid matches no existing instance are dropped. Document
            // decisions, reparented items, environment values and the logger carry over unchanged.
            return new ImportConfiguration(
                ImportableInstances.Select(instance => (updatedInstances.ContainsKey(instance.InstanceGuid) ?
                        updatedInstances[instance.InstanceGuid] :
                        instance)),
                DocumentDecisions,
                ReparentedItems,
                EnvironmentValues,
                _logger);
        }
    }

    /// <summary>
    /// Helpers that translate an instance's import decision into a change-tracking entry.
    /// </summary>
    internal static class ImportEventExtensions
    {
        /// <summary>
        /// Returns Nothing when the type decision's action does not modify the database. Otherwise
        /// it builds an item from the post-import name, the base table's full name, the instance ID
        /// read from the base importable row, and the type ID.
        /// </summary>
        internal static Maybe<IChangeEventItem> GetChangeEventItemFromTypeInstance(this ImportableTypeInstance instance)
        {
            if (instance.TypeDecision.Action.ActionModifiesDatabase())
            {
                // Only actions that ActionModifiesDatabase accepts reach ConvertImportAction,
                // which throws for Map and NoAction.
                ChangeType changeType = ConvertImportAction(instance.TypeDecision.Action);
                string itemID = instance.TypeDecision.GetPostImportName();
                string tableName = instance.TypeDefinition.GetBaseTable().FullName;
                long instanceID = instance.TypeDefinition.GetInstanceId(instance.BaseImportableRow);
                MigrationItemType itemType = instance.TypeDefinition.GetTypeID();

                return new ChangeEventItem(
                    changeType, itemID, tableName, instanceID, itemType).ToMaybe<IChangeEventItem>();
            }
            else
            {
                return new Nothing<IChangeEventItem>();
            }
        }

        /// <summary>
        /// Maps New to Create and Overwrite to Edit. Map and NoAction throw, and any other action
        /// value falls through to Edit.
        /// </summary>
        private static ChangeType ConvertImportAction(ImportAction action)
        {
            switch (action)
            {
                case ImportAction.New:
                    return ChangeType.Create;
                case ImportAction.Map:
                    throw new Exception($"{nameof(ImportAction)}.{nameof(ImportAction.Map)} has no {nameof(ChangeType)} equivalent");
                case ImportAction.Overwrite:
                    return ChangeType.Edit;
                case ImportAction.NoAction:
                    throw new Exception($"{nameof(ImportAction)}.{nameof(ImportAction.NoAction)} has no {nameof(ChangeType)} equivalent");
                default:
                    return ChangeType.Edit;
            }
        }
    }

    /// <summary>
    /// Wraps a data-access object and a scope function for one type definition. Most target
    /// searches pass that stored definition along with their arguments.
    /// </summary>
    public class MappingHelper
    {
        private readonly IMapTargetDataAccess _dataAccess;
        private readonly Func<TypeInstance, Maybe<ObjectIdentifier>> _getAfterImportScope;
        private readonly IETypeDefinitionBase _typeDefinition;

        public MappingHelper(IETypeDefinitionBase typeDefinition, IMapTargetDataAccess dataAccess, Func<TypeInstance, Maybe<ObjectIdentifier>> getAfterImportScope)
        {
            _dataAccess = dataAccess;
            _typeDefinition = typeDefinition;
            _getAfterImportScope = getAfterImportScope;
        }

        /// <summary>
        /// Delegates to the function given at construction, which decides the post-import scope of
        /// an instance.
        /// </summary>
        public Maybe<ObjectIdentifier> GetAfterImportScope(TypeInstance instance)
        {
            return _getAfterImportScope(instance);
        }

        /// <summary>
        /// Parses the scope's ColumnValue as a long. A value of "42" returns 42, a missing scope
        /// returns 0, and a non-numeric value makes long.Parse throw a FormatException.
        /// </summary>
        public long GetAfterImportScopeID(TypeInstance instance)
        {
            Maybe<ObjectIdentifier> scope = GetAfterImportScope(instance);
            if (!scope.IsNothing())
            {
                return long.Parse(scope.Select(m => m.ColumnValue).Value());
            }

            return 0L;
        }

        public IEnumerable<TargetAndData> GetPotentialTargets(ObjectIdentifier id)
        {
            return _dataAccess.GetIdentified(id, _typeDefinition);
        }

        /// <summary>
        /// Unlike the other searches, this one passes the caller's typeDef and the getTargets
        /// delegate on to the data access instead of the stored type definition.
        /// </summary>
        public IEnumerable<TargetAndData> GetPotentialTargetsCustom<T>(string functionIdentifier, ObjectIdentifier parameter, IETypeDefinitionBase typeDef, Func<ObjectIdentifier, IEnumerable<T>> getTargets) where T : Meldanix.Data.DataObject
        {
            return _dataAccess.GetIdentifiedCustom(functionIdentifier, parameter, typeDef, getTargets);
        }

        /// <summary>
        /// Convenience overload that packs the table, column and value into an ObjectIdentifier and
        /// searches by it.
        /// </summary>
        public IEnumerable<TargetAndData> GetPotentialTargets(string table, string column, string value)
        {
            return GetPotentialTargets(new ObjectIdentifier(table, column, value));
        }

        /// <summary>
        /// Passes both cross-reference descriptions and the parent ID to the three-type GetTargets
        /// overload, along with the stored type definition.
        /// </summary>
        public IEnumerable<TargetAndData> GetScopedTargets<TChild, TCross1, TCross2>(
            CrossReferenceInfo info1,
            CrossReferenceInfo info2,
            string parentTable,
            string parentId)
            where TChild : Meldanix.Data.DataObject, new()
            where TCross1 : Meldanix.Data.DataObject, new()
            where TCross2 : Meldanix.Data.DataObject, new()
        {
            return _dataAccess.GetTargets<TChild, TCross1, TCross2>(info1, info2, parentId, _typeDefinition);
        }

        /// <summary>
        /// Finds child targets through one cross-reference type, scoped to the given parent ID.
        /// </summary>
        public IEnumerable<TargetAndData> GetScopedTargets<TChild, TCross>(
            CrossReferenceInfo info,
            string parentId)
            where TChild : Meldanix.Data.DataObject, new()
            where TCross : Meldanix.Data.DataObject, new()
        {
            return _dataAccess.GetTargets<TChild, TCross>(info, parentId, _typeDefinition);
        }

        /// <summary>
        /// Finds child targets through a cross-reference type by matching the child column and the
        /// parent column, scoped to the parent ID.
        /// </summary>
        public IEnumerable<TargetAndData> GetScopedTargets<TChild, TCross>(
            Meldanix.Data.DatabaseColumn childColumn,
            Meldanix.Data.DatabaseColumn parentColumn,
            string parentId)
            where TChild : Meldanix.Data.DataObject, new()
            where TCross : Meldanix.Data.DataObject, new()
        {
            return _dataAccess.GetTargets<TChild, TCross>(childColumn, parentColumn, parentId, _typeDefinition);
        }

        /// <summary>
        /// Finds child targets through the parent type. The child's referenced column, the parent's
        /// referencing column and the parent ID column are passed with the parent ID.
        /// </summary>
        public IEnumerable<TargetAndData> GetScopedTargets<TChild, TParent>(
            Meldanix.Data.DatabaseColumn referencedColChild,
            Meldanix.Data.DatabaseColumn referencingColParent,
            Meldanix.Data.DatabaseColumn parentIDCol,
            string parentId)
            where TChild : Meldanix.Data.DataObject, new()
            where TParent : Meldanix.Data.DataObject, new()
        {
            return _dataAccess.GetTargets<TChild, TParent>(referencedColChild, referencingColParent, parentIDCol, parentId, _typeDefinition);
        }
    }
}
