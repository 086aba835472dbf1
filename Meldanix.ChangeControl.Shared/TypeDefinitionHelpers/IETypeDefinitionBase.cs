using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Meldanix.ChangeControl.Shared.Graph;
using Meldanix.ChangeControl.Shared.Import;
using Meldanix.ChangeControl.Shared.Tags;
using Meldanix.ChangeControl.Shared.TypeDefinitionHelpers.Events;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Data;
using Meldanix.Localization;
using MeldanixConvert = Meldanix.Common.Utility.Convert;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
	/// <summary>
	/// The type definition interface is the main way to define an importable/exportable type
	/// back to the core ImportExport code.  This interface defines all of the methods that must
	/// be implemented in order to use a type definition.
	/// </summary>
	[DebuggerDisplay("{GetTypeID()}")]
	public abstract class IETypeDefinitionBase : ITypeDefinitionInitialization
	{
		/// <summary>
		/// A single shared no-op handler that every definition without its own events handler uses.
		/// </summary>
		private static readonly TypeDefinitionEventsBase EventPlaceholder = TypeDefinitionEventsBase.CreateEmptyEventHandler();
		private static readonly IImportAnalysis AnalysisPlaceholder = new DefaultImportAnalysis();
		/// <summary>
		/// Lists every action except Map; it is exposed only through AllActions.
		/// </summary>
		private static readonly ImportAction[] _allActions = new ImportAction[]
		{
			ImportAction.Install,
			ImportAction.Overwrite,
			ImportAction.New,
			ImportAction.Merge,
			ImportAction.Ignore
		};

		private long _maxNameLength;
		private DatabaseColumn _nameColumn;
		private TableDefinition _baseTableDef;
		private readonly HashSet<string> _associatedTables;

		/// <summary>
		/// Documents of these types are only ever imported as new and are never compared with
		/// existing files.
		/// </summary>
		private static readonly HashSet<SystemDocumentTypes> _autoResolvedDocTypes = new HashSet<SystemDocumentTypes>
		{
			SystemDocumentTypes.ArchivedOnBaseGraphicFile,
			SystemDocumentTypes.ArchivedOnBaseImageFile
		};

		/// <summary>
		/// Returns the Data.TableName for the base table.
		/// This cannot be null
		/// </summary>
		/// <returns></returns>
		public abstract Type GetBaseTable();

		/// <summary>
		/// Returns a list of AssociatedItemDefinition
		/// This cannot be null
		/// </summary>
		public abstract IEnumerable<AssociatedItemDefinition> AssociatedItems { get; }

		/// <summary>
		/// Returns the migration item type handled by this type definition.
		/// </summary>
		public abstract MigrationItemType GetTypeID();

		/// <summary>
		/// Gets the Session assigned to this type definition instance
		/// </summary>
		public ISession Session { get; private set; }

		/// <summary>
		/// Gets the DatabaseContext associated with this type definition.
		/// </summary>
		public DatabaseContext DbContext { get; private set; }

		/// <summary>
		/// Gets the IMigrationLogger associated with this type definition.
		/// </summary>
		public IMigrationLogger Logger { get; private set; }

		/// <summary>
		/// Gets the Import/Export Context associated with this type definition.
		/// </summary>
		public IImportExportContextWrapper Context { get; private set; }

		/// <summary>
		/// Gets the package currently being imported, if applicable.
		/// </summary>
		public IPackageItemView Package { get; private set; }

		/// <summary>
		/// Gets the type definition index containing all definitions for this import/export operation.
		/// </summary>
		public TypeDefinitionIndex Index { get; private set; }

		/// <summary>
		/// Gets the backup manager associated with this type definition.
		/// </summary>
		public IEBackupManager BackupManager { get; private set; }

		/// <summary>
		/// Gets the facade for OnBase Core dependant options
		/// </summary>
		public IOnBaseCoreWrapper OnBaseCore { get; private set; }

		/// <summary>
		/// Returns the user readable name of this type
		/// </summary>
		/// <returns></returns>
		public string GetFriendlyName()
		{
			// The name follows the current UI culture, so it can differ between users and should
			// not be used as a key.
			return GetTypeID().GetTranslatedString(CultureInfo.CurrentUICulture);
		}

		/// <summary>
		/// Returns a list of things to declare at the top of the export file itself, not specific to any row.
		/// </summary>
		/// <returns></returns>
		public virtual List<ExportableItem> GetExportableItems()
		{
			return new List<ExportableItem>();
		}

		/// <summary>
		/// Check if a type definition is licensed.  Type definitions should use
		/// IsLicensedForExport instead when it has a pre-defined set of module
		/// codes that the module needs to be licensed for.
		/// License helper can provide licensing for a single module. obContext
		/// will provide a more robust way to check license.
		/// </summary>
		/// <param name="licenseHelper"></param>
		/// <returns>Licensing status</returns>
		public virtual bool IsLicensedForExport(ILicenseHelper licenseHelper)
		{
			return true;
		}

		/// <summary>
		/// Returns true if the given PackageRow and query object are of this 
		/// migration item type. Base implementation delegates to IReadOnlyRow.
		/// </summary>
		/// <param name="gdo"></param>
		/// <param name="query"></param>
		/// <returns></returns>
		public virtual bool IsDataObjectOfThisType(IReadOnlyRow gdo, IPackageRowQuery query)
		{
			// A row without a table name is never of this type; the table name comparison ignores
			// case.
			return gdo.TableName != null && gdo.TableName.Equals(this.BaseTableDefinition.TableName, StringComparison.InvariantCultureIgnoreCase);
		}

		/// <summary>
		/// Returns a list of ImportActions that are valid for this type.
		/// The base implementation allows ignoring and mapping.
		/// </summary>
		public virtual IEnumerable<ImportAction> AllowedActions => new[] { ImportAction.Ignore, ImportAction.Map };
		
		/// <summary>
		/// Returns whether or not the importable item should be displayed to the user.
		/// </summary>
		/// <param name="importableItem">The instance to determine visibility.</param>
		/// <returns>True if the item should be visible to the user.</returns>
		public virtual bool IsVisibleOnImport(TypeInstance importableItem)
		{
			return true;
		}

		/// <summary>
		/// This method allows you to control how linked child items
		/// are handled during import.  It is easier to have a parent
		/// generate the child list.  Do not use this to return associated
		/// object items, just linked items.
		/// Linked items are items that the parent refers to directly.
		/// Associated items are linked items that the parent refers to
		/// indirectly. AddComponent crossrefs, workflow refrences in app
		/// server configs, etc... are examples of associated items. AGDocTypeDef.AGDocTypeID
		/// is an  example of a linked item.
		/// </summary>
		/// <param name="decisionedInstance">The decision instance to get the child items for.</param>
		/// <param name="decisionInformation">The package decision information pertaining to this migration.</param>
		/// <returns>All linked items for the given instance.</returns>
		public virtual IEnumerable<TypeInstanceDecision> GetCustomDecisionsForReferencedItems(TypeInstanceDecision decisionedInstance, PackageDecisionInformation decisionInformation)
		{
			return Enumerable.Empty<TypeInstanceDecision>();
		}

		/// <summary>
		/// This method allows you to control how document items are  handled during import.
		/// </summary>
		/// <param name="decisionedInstance">The decision instance to get the child items for.</param>
		/// <param name="decisionInformation">The package decision information pertaining to this migration.</param>
		/// <returns>All document resolutions that should be used by import for the given instance.</returns>
		public virtual IEnumerable<ImportDocumentResolution> GetCustomDecisionsForDocuments(TypeInstanceDecision decisionedInstance, PackageDecisionInformation decisionInformation)
		{
			return Enumerable.Empty<ImportDocumentResolution>();
		}

		/// <summary>
		/// This method allows you to control how associated child items
		/// are handled during import.  It is easier to have a parent
		/// generate the child list.  Do not use this to return linked object items,
		/// just associated items.
		/// Linked items are items that the parent refers to directly.
		/// Associated items are linked items that the parent refers to
		/// indirectly. This will be noted in the UI differently than a linked
		/// child item such as MAP or secondary Queue for dual keyword types
		/// </summary>
		/// <param name="decisionedInstance">The decision instance to get the associated items for.</param>
		/// <param name="decisionInformation">The package decision information pertaining to this migration.</param>
		/// <returns>All associated items for the given instance.</returns>
		public virtual IEnumerable<RowDecision> GetCustomDecisionsForAssociatedItems(TypeInstanceDecision decisionedInstance, PackageDecisionInformation decisionInformation)
		{
			return Enumerable.Empty<RowDecision>();
		}

		/// <summary>
		/// Returns an appropriate event handling class for this type definition. If an implemenation does not
		/// define a custom event class this will return a placeholder that does nothing.
		/// </summary>
		/// <returns>The type definition event class.</returns>
		public virtual TypeDefinitionEventsBase GetEventsHandler()
		{
			return EventPlaceholder;
		}

		/// <summary>
		/// Returns an appropriate analysis class for this type defintion. Type definitions may choose
		/// to override the default implementation to enable a custom user experience in the
		/// import wizard.
		/// </summary>
		/// <param name="package">The package that is currently being imported.</param>
		/// <returns>The analysis class for the given definition.</returns>
		public virtual IImportAnalysis GetAnalysisHandler(IPackageItemView package)
		{
			return AnalysisPlaceholder;
		}
		
		/// <summary>
		/// In the event of a delete, backup, or upgrade, this method should return
		/// a set of table names with an appropriate WHERE clause for a given replaced row.
		/// Unlike GetChildrenToDelete, this method should only return deletes for rows that are being replaced.
		/// For example, the implementation will return all MAPs for a given AG document that is being replaced.
		/// The image files for that document will be replaced externally, so should not be included.  However, the MAPS should
		/// always be deleted for replaced documents.
		/// This does not have to handle deletions from associated items, those are pulled from the
		/// GetAssociatedItemDefinition method.
		/// </summary>
		/// <param name="replacedObject">The identifier that indicates what is being replaced.</param>
		/// <param name="typeInstance">The type instance that is being replaced.</param>
		/// <param name="configuration">Import configuration for evaluation shared type instances</param>
		/// <returns>A list of TableWheres to delete for the given identifier.</returns>
		public virtual IEnumerable<ObjectIdentifier> GetChildrenToReplace(ObjectIdentifier replacedObject, TypeInstance typeInstance, ImportConfiguration configuration)
		{
			return Enumerable.Empty<ObjectIdentifier>();
		}

		/// <summary>
		/// Returns a list of map targets that already exist in the target system. The ObjectIDs are used for exportable
		/// types (AGTest, AGTestSuite), where the name isn't important, just the number.
		/// </summary>
		/// <param name="instance">The current item being processed by import. May or may not be instance-specific.
		/// If it is, this is only used for scope evaluation </param>
		/// <param name="metadata">The import metadata, for ordering and debugging.</param>
		/// <returns>A list of IDs and Names for each target.</returns>
		public virtual IEnumerable<TargetAndData> GetAvailableTargets(TypeInstance instance, MappingHelper metadata)
		{
			return instance.TypeDefinition.GetScopeDefinition(instance).GetAvailableTargets(instance, metadata);
		}

		/// <summary>
		/// Given a map target, returns a valid real name for the item in the target system. 
		/// This is guaranteed to be unique per type definition.
		/// </summary>
		/// <param name="tableName">The table name of the item being mapped.</param>
		/// <param name="target">The target, queried from Available Targets.</param>
		/// <returns>The real name of an item, limited to the import/export restrictions for names.</returns>
		public virtual Name GetMapTargetName(string tableName, DatabaseRow target)
		{
			string name = target.GetColumnAsString(NameColumn);
			// An empty name is logged as an error and replaced with the localized unknown-item
			// string, so the mapping can still go ahead.
			if (!name.Any())
			{
				Logger.LogEvent(new MessageEvent($"Unable to construct a name for a target in table {tableName}"), EventSeverity.Error);
				name = Strings.GetString("STR_RC_UNKNOWNITEM");
			}

			// Throws if the table has no numeric key column, since the serial is mandatory here.
			DatabaseColumn idColumn = tableName.GetTableTags().GetMaxNumKeyColumn();
			long targetSerial = target.GetColumnAsLong((string)idColumn);
			// The display name appends the target's numeric key for uniqueness, while the bare
			// name is kept separately. Example: name "Invoice" with serial 42 gives "Invoice
			// (42)".
			return new Name(name + " (" + MeldanixConvert.ConvertToStringInvariantCulture(targetSerial) + ")", name);
		}

		/// <summary>
		/// Return the string name of the column that stores the instance name.
		/// </summary>
		public virtual string NameColumn
		{
			get
			{
				if (_nameColumn == null)
				{
					// When the table has no unique name column, _nameColumn stays null, the lookup
					// is repeated on every access, and the property returns null.
					BaseTableDefinition.TableName.GetTableTags().TryGetUniqueNameColumn(out _nameColumn);
				}

				// Goes through DatabaseColumn's explicit string conversion.
				return (string)_nameColumn;
			}
		}

		/// <summary>
		/// Will return true unless overridden.
		/// AGObjectTypeDef has a name key that is non unique, so this
		/// has to be overridden AGObjectTypeDef uses this function
		/// to determine how to match.  This does not affect the uniqueness of
		/// the DB, only how we determine if an object that does not have
		/// a guid vs the DB exists or not.  This will cause problems if your
		/// type definition has a name key defined that is not unique.
		/// </summary>
		public virtual bool NamesAreUnique => true;
		
		/// <summary>
		/// Returns the maximum length of the name column for this instance.
		/// Returns 0 (unlimited) when no length is known.
		/// </summary>
		public virtual long MaxNameLength
		{
			get
			{
				// Zero doubles as both "not yet read" and "unlimited"; a missing column definition
				// or a column length of 0 causes the lookup to run again on every access.
				if (_maxNameLength == 0L)
				{
					ColumnDefinition nameDefinition = BaseTableDefinition.GetColumnDefinition(NameColumn);
					if (nameDefinition != null)
					{
						_maxNameLength = nameDefinition.ColumnLength;
					}
				}

				return _maxNameLength;
			}
		}

		/// <summary>
		/// Gets the instance name of the name column for this instance.
		/// </summary>
		public virtual Name GetInstanceName(TypeInstance instance)
		{
			object name;
			// A null NameColumn or a missing value falls back to the localized unknown-item string
			// instead of throwing.
			if (NameColumn == null || !instance.BaseObject.Data.TryGetValue(NameColumn, out name))
			{
				name = Strings.GetString("STR_UNKNOWN");
			}

			return new Name(name.ToString());
		}

		/// <summary>
		/// Sets the name of the importable instance - based on its decisions.
		/// MenuItems has to override this as it violates the uniqueness of names.
		/// </summary>
		public virtual void SetInstanceName(ImportableTypeInstance importableInstance)
		{
			importableInstance.SetBaseValue(NameColumn, importableInstance.TypeDecision.GetPostImportName());
		}
		/// <summary>
		/// Returns object name restrictions
		/// </summary>
		public virtual Restrictions GetInstanceNameRestrictions(TypeInstance instance)
		{
			return Restrictions.NoRestrictions;
		}

		/// <summary>
		/// Checks to see if the given instance violates the unique name restriction of this migration item type.
		/// The mapping helper is the current helper for the import operation.
		/// </summary>
		/// <param name="instance"></param>
		/// <param name="helper"></param>
		/// <returns></returns>
		public virtual Maybe<UniqueNameViolation> GetUniqueNameViolation(PostImportTypeInstance instance, MappingHelper helper)
		{
			IEnumerable<TargetAndData> targetList = GetAvailableTargets(instance, helper);
			return GetUniqueNameViolation(instance, targetList);
		}

		/// <summary>
		/// Some dynamic system types (such as system libraries/texts) can be uniquely 
		/// identified by something other than their guids. For example, a system library 
		/// would be identified by a "TableName": "QUEUE_TABLE" import element at the root
		/// of the definition row element. 
		/// </summary>
		/// <param name="objectDefinition"></param>
		/// <param name="importPackage"></param>
		/// <returns>False unless overridden.</returns>
		public virtual bool IsDynamicSystemItem(PackageRow objectDefinition, IPackageItemView importPackage)
		{
			return false;
		}

		/// <summary>
		/// When the type is dynamic, the package row's guid may not match 
		/// the target identifier's Guid.  Some dynamic system types (such as system libraries/texts) 
		/// do not declare their guid paths.  This function is called only in that case to identify 
		/// whether the rows refer to the same root object. This function is a third check in ImportRowObjectArray.cs.
		/// </summary>
		/// <param name="session">Session to the OB database.</param>
		/// <param name="importedDefinition">The package row that contains the information pulled from the import package.</param>
		/// <param name="targetIdentifier">The identifier which holds the information on data in OB.</param>
		/// <param name="importPackage">The import package itself (specific type may be package or backup).</param>
		/// <returns>False unless overridden.</returns>
		public virtual bool DynamicSystemTypesMatch(ISession session, PackageRow importedDefinition, ObjectIdentifier targetIdentifier, IPackageItemView importPackage)
		{
			return false;
		}

		/// <summary>
		/// Indicates if this type can be revisioned. If not, the refresh revison option will be hidden.
		/// KeypadExports do not.
		/// </summary>
		/// <param name="decisionedInstance"></param>
		/// <returns></returns>
		public virtual RevisionBehavior GetRevisionBehavior(TypeInstanceDecision decisionedInstance)
		{
			// Any column tagged RevisionRoot on the base table makes the type revisable; the
			// decision argument is not used.
			KeyValuePair<string, ColumnTag>[] revRootCols = GetBaseTable().ToString().GetTableTags().Columns
				.Where(c => c.Value.TagType == ImportExportTag.RevisionRoot)
				.ToArray();

			if (revRootCols.Any())
			{
				return RevisionBehavior.CreateNewRevision;
			}
			return RevisionBehavior.NotRevisable;
		}

		/// <summary>
		/// Gets the new revision number for rows being revisioned by this type definition.
		/// </summary>
		/// <param name="decisionedInstance"></param>
		/// <returns></returns>
		public virtual long? GetNewRevisionNumber(TypeInstanceDecision decisionedInstance)
		{
			return null;
		}

		/// <summary>
		/// Indicates whether the root table has an internal ID column used for indexing.
		/// </summary>
		/// <returns></returns>
		public bool HasDatabaseId()
		{
			return BaseTableDefinition.TableName.GetTableTags().TryGetMaxNumKeyColumn(out DatabaseColumn _);
		}
		
		/// <summary>
		/// Returns the file definition associated with the given instance of type definition
		/// </summary>
		/// <param name="instance"></param>
		/// <param name="fileDirectory"></param>
		public virtual IFileDefinition GetFileDefinition(TypeInstance instance, string fileDirectory)
		{
			return new GenericFileDefinition(Logger, fileDirectory);
		}
		
		/// <summary>
		/// Returns the reparent definition associated with the type definition
		/// </summary>
		public virtual IReparentDefinition GetReparentDefinition()
		{
			return new NoReparenting();
		}

		/// <summary>
		/// Returns the scope definition associated with the type definition
		/// </summary>
		public virtual IScopeDefinitionBase GetScopeDefinition(TypeInstance instance)
		{
			return new NoScopeDefinition();
		}

		/// <summary>
		/// Some types can't always have their documents automatically resolved; for example,
		/// MAP documents, which are based on the Etude region, can not be overwritten. If
		/// the document cannot be resolved automatically, then the user must be prompted 
		/// to make a manual Install/New determination on the file import page.
		/// </summary>
		/// <param name="documentInfo"></param>
		/// <returns></returns>
		public virtual bool IsDocumentResolutionRequiredByUser(PackageDocumentInstance documentInfo)
		{
			return true;
		}

		/// <summary>
		/// Determines whether the item should be listed in the report.  
		/// </summary>
		public virtual bool IsVisibleOnReport()
		{
			return true;
		}

		/// <summary>
		/// Returns all of the documents for modification and creation by this type definition in the import package.
		/// This does not need to include associated documents; they will be provided by the CreateAssociated docs method.
		/// </summary>
		/// <param name="decisionInformation"></param>
		/// <param name="decisionedInstance"></param>
		/// <param name="itemtype"></param>
		/// <param name="getMapTargets"></param>
		/// <returns></returns>
		public IEnumerable<ImportDocumentResolution> ImportAllDocuments(PackageDecisionInformation decisionInformation, TypeInstanceDecision decisionedInstance, SystemDocumentTypes itemtype, Func<long, IEnumerable<DocumentMapTarget>> getMapTargets)
		{
			// Actions that leave the database untouched get no document resolutions whatsoever.
			if (!decisionedInstance.ActionModifiesDatabase())
			{
				return Enumerable.Empty<ImportDocumentResolution>();
			}
			
			// Evaluation is deferred, so the package is walked again on each enumeration of the
			// result. The cast to DocumentColumn is unchecked, so every ValidDocuments entry is
			// expected to be a DocumentColumn; any other type leaves casted null, and reading
			// DocID then throws when the query runs.
			return decisionedInstance.Instance.GetAllPackageObjects()
				.SelectMany(row => row.ValidDocuments, (row, column) => new { row, column })
				.Select(a => new { a, casted = a.column as DocumentColumn })
				.SelectMany(a => decisionInformation.GetDocumentInfo(a.casted.DocID), (a, docInfo) => new { a, docInfo })
				.Where(a => a.docInfo.DocumentTypeId == (long)itemtype)
				.Select(a => a.a.casted)
				.Select(c => MapOrCreateBackingDocuments(c, getMapTargets, decisionInformation));
		}

		private readonly Func<IETypeDefinitionBase, TableGraph> _retrieveGraph = SharedExtensions.Memoize<IETypeDefinitionBase, TableGraph, MigrationItemType>(TableGraph.GenerateGraph, (IETypeDefinitionBase typeDef) => typeDef.GetTypeID());

		/// <summary>
		/// Creates the documents that should exist on the associated item.
		/// The RowDecision is passed in as well so associated documents can be associated with the target item correctly.
		/// </summary>
		/// <param name="decisionInformation"></param>
		/// <param name="decisionedInstance"></param>
		/// <param name="tableName"></param>
		/// <returns></returns>
		public IEnumerable<ImportDocumentResolution> CreateAssociatedDocumentsForTable(PackageDecisionInformation decisionInformation, TypeInstanceDecision decisionedInstance, string tableName)
		{
			// The column name is the only thing taken from each document column here; the actual
			// documents are gathered from every package definition of tableName that has a column
			// of that name, so the same documents can come back once per matching column. Passing
			// 0 as the document type creates each backing document with type 0.
			IEnumerable<ImportDocumentResolution> fromBase = decisionedInstance.Instance.BaseObject.ValidDocuments
				.SelectMany(docCol => CreateAssociatedDocumentsForColumn(decisionInformation, decisionedInstance, tableName, docCol.ColumnName, 0L), (docCol, decision) => decision);

			IEnumerable<ImportDocumentResolution> fromAssociatedObjects =  decisionedInstance.Instance.AssociatedObjects
				.SelectMany(associated => associated.ValidDocuments, (associated, docCol) => new { associated, docCol })
				.SelectMany(a => CreateAssociatedDocumentsForColumn(decisionInformation, decisionedInstance, tableName, a.docCol.ColumnName, 0L), (a, decision) => decision);

			return fromBase.Concat(fromAssociatedObjects);
		}

		/// <summary>
		/// Creates all backing docs for a given column name, looking at all possible associated row of that table name.
		/// </summary>
		/// <param name="decisionInformation"></param>
		/// <param name="decisionedInstance"></param>
		/// <param name="tableName"></param>
		/// <param name="columnName"></param>
		/// <param name="newDocTypeID"></param>
		/// <returns></returns>
		public IEnumerable<ImportDocumentResolution> CreateAssociatedDocumentsForColumn(PackageDecisionInformation decisionInformation, TypeInstanceDecision decisionedInstance, string tableName, string columnName, long newDocTypeID)
		{
			// Only create new docs when the item is new.  When the item exists, it shares its documents with the other object
			if (decisionedInstance.Action != ImportAction.New && decisionedInstance.Action != ImportAction.Install)
			{
				yield break;
			}

			// A tableName absent from the package yields nothing rather than throwing.
			if (!decisionInformation.PackageContainsTable(tableName))
			{
				yield break;
			}

			IEnumerable<IDocumentColumn> docs = decisionInformation.GetObjectDefinitionsForTable(tableName)
				.SelectMany(definition => definition.ValidDocuments, (definition, column) => new { definition, column })
				.Where(a => a.column.ColumnName.Equals(columnName, StringComparison.OrdinalIgnoreCase))
				.Select(a => a.column);

			foreach (IDocumentColumn d in docs)
			{
				yield return CreateBackingDocument(d.DocID, newDocTypeID);
			}
		}

		/// <summary>
		/// Returns whether or not a row should be deleted based on its content.
		/// This method should be used for deciding whether it is permissible to delete a certain row, not for whether or not a backup should be made.
		/// Determining if a backup should be made is up to the individual installations based on their application of the product.
		/// For example, a custom environment would not need to back up menu items, since they are all the same between environments.
		/// </summary>
		/// <param name="instance">The instance that would be part of the import.</param>
		/// <param name="currentRow">The current row to evaluate against.  This "row" may be a missing row.</param>
		/// <returns>False if the row should not attempt to be deleted based on its content.</returns>
		public virtual bool ShouldRunPreImport(ImportableTypeInstance instance, PackageRow currentRow)
		{
			return instance.TypeDecision.ActionModifiesDatabase();
		}

		/// <summary>
		/// Updates the sequences for all rows of the given cross reference relationship, using predictions calculated with the given decision.
		/// This should only be used when a cross reference in memory exists such that the actual row where it should be placed is different.
		/// For example, bulk menus: MenuItems doesn't exist so the crossrefs are actually stored under the package object.
		/// </summary>
		/// <param name="crossReference">The crossreference we want to manually update.</param>
		/// <param name="decisionedInstance">The decision instance, which still uses the package guid as its identifier.</param>
		/// <param name="idColumn">The cross reference's ID column name.</param>
		/// <param name="sequenceColumn">The cross reference's sequence column name.</param>
		/// <param name="information"></param>
		/// <returns></returns>
		public IEnumerable<RowDecision> UpdateSequencedCrossRows(CrossReferenceRelationship crossReference,
			TypeInstanceDecision decisionedInstance, string idColumn, string sequenceColumn, PackageDecisionInformation information)
		{
			// Deferred query: every enumeration of crossRows calls
			// CreateAndPreserveCrossReferences and GetMatchingObject again.
			IEnumerable<PackageRow> crossRows = crossReference.CreateAndPreserveCrossReferences(information, decisionedInstance)
				.Select(r => information.GetMatchingObject(r.Data.ObjectGuid));

			// Numbering starts past the target's current maximum sequence when a map target
			// exists, otherwise at 1. Example: with an existing maximum of 4 and three cross rows,
			// the rows receive 5, 6 and 7 in order of their current sequence value.
			long seq = 0L;
			if (!decisionedInstance.Target.IsNothing())
			{
				seq = CrossReferenceRelationship.GetMaxSeqNum(
					decisionedInstance.GetMapTargetID().ToString(), sequenceColumn,
					crossReference.Info, information.Reader);
			}

			var sequencedUpdates = new List<RowDecision>();
			IOrderedEnumerable<PackageRow> sortedCrossRows = crossRows.OrderBy(r => r.Data.GetColumnAsLong(sequenceColumn));
			foreach (PackageRow sortedCrossRow in sortedCrossRows)
			{
				var setter = new ImportValueSetter(sequenceColumn, ++seq);
				sequencedUpdates.Add(RowDecision.CreateAndSetValues(sortedCrossRow, setter.AsEnumerable()));
			}

			return sequencedUpdates;
		}		

		/// <summary>
		/// Returns the action that should be used for an import.
		/// </summary>
		public virtual IEnumerable<ImportAction> DefaultActions => AllowedActions;

		/// <summary>
		/// Returns whether the populist can pull the entire table out at the same time.
		/// </summary>
		public virtual bool CanExportEntireTable()
		{
			return false;
		}

		/// <summary>
		/// Returns a set of custom rows that the given item should be installed with.
		/// This is typically for special items such as keywordsets.  It is not used very
		/// often.
		/// </summary>
		public virtual IEnumerable<IEGenericDataObject> GetCustomRowsToImport(ImportableTypeInstance instance, ImportConfiguration configuration, IEngineReader dbReader)
		{
			return Enumerable.Empty<IEGenericDataObject>();
		}

		/// <summary>
		/// Allows type types to import items after the fact to meet potential non nullable references.
		/// see documents and crossrefs that are part of KTConfigs.
		/// </summary>
		public virtual IEnumerable<ConditionalLinkDefinition> GetConditionalLinks()
		{
			// By default this returns a single ConditionalLinkDefinition built with its default
			// constructor, not an empty sequence.
			return new ConditionalLinkDefinition().AsEnumerable();
		}
		
		/// <summary>
		/// Indicates if this instance is protected from modification.  Certain items (queues for example) are protected from modification
		/// in certain scenarios.
		/// </summary>
		/// <param name="instance"></param>
		/// <param name="package"></param>
		/// <returns></returns>
		public virtual bool IsProtected(TypeInstance instance, IPackageItemView package)
		{
			return false;
		}

		/// <summary>
		/// Indicates if the chosen action for the given instance should be respected or overwritten with an Ignore action.
		/// This should only be used when doing full import, not when modification only.
		/// </summary>
		/// <param name="decisionedInstance">The current decision instance to evaluate.</param>
		/// <returns>True if the decisioned action is default and user-changeable. False if the action for this instance should be overwritten with Ignore.</returns>
		public virtual bool IsLocked(TypeInstanceDecision decisionedInstance)
		{
			return false;
		}

		/// <summary>
		/// Returns the action to use when an importing instance matches an existing target.
		/// </summary>
		public virtual ImportAction GetActionForResolutionMatch(IPackageItemView package, TypeInstance importingInstance, ObjectIdentifier target)
		{
			return ImportAction.Map;
		}

		/// <summary>
		/// Returns the action to use when an instance is resolved automatically.
		/// </summary>
		public virtual ImportAction GetActionForAutoResolve(TypeInstance instance)
		{
			return ImportAction.Map;
		}

		/// <summary>
		/// Gets the instance Id from a "_GDO"
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		public virtual long GetInstanceId(IReadOnlyRow row)
		{
			// Rows without a numeric ID column cause this to throw InvalidOperationException
			// instead of returning a default.
			if (!TableTagManager.TryGetMaxNumValue(row, out long serial))
			{
				throw new InvalidOperationException("No ID column found in " + row.TableName);
			}

			return serial;
		}

		#region IEInitialization methods

		/// <summary>
		/// Protected constructor
		/// </summary>
		protected IETypeDefinitionBase()
		{
			// Runs inside the base constructor, before any derived constructor body, so an
			// AssociatedItems override must not rely on fields the derived class sets in its own
			// constructor; those are still unset here. Duplicate table names collapse into one
			// entry, and the set compares names with the default case-sensitive string comparer.
			_associatedTables = new HashSet<string>(AssociatedItems.Select(i => i.TableName));
		}

		/// <summary>
		/// Retreives the database table definition for the root table assigned to this definition.
		/// </summary>
		public TableDefinition BaseTableDefinition
		{
			get
			{
				// A missing definition comes back as null rather than throwing, and a null result
				// is looked up again on the next access.
				if (_baseTableDef == null)
				{
					_baseTableDef = TableDefinitionManager.DoesTableDefinitionExist(GetBaseTable()) ? TableDefinitionManager.GetTableDefinition(GetBaseTable()) : null;
				}
				return _baseTableDef;
			}
		}

		/// <summary>
		/// Indicates whether this definition associates with a particular table.
		/// </summary>
		/// <param name="tableName">The table to evaluate.</param>
		/// <returns>True if this definition associates with the provided table.</returns>
		public bool IsAssociatedTable(string tableName)
		{
			return _associatedTables.Contains(tableName);
		}

		/// <summary>
		/// Indicates whether or not the import/export context allows exporting of this migration item type.
		/// </summary>
		public bool IsExportable()
		{
			// The license check runs only when the context allows the type, so OnBaseCore is not
			// touched for types that are not exportable.
			bool exportable = Context.IsTypeExportable(this.GetTypeID());
			if (exportable)
			{
				exportable = IsLicensedForExport(OnBaseCore.GetLicenseHelper());
			}

			return exportable;
		}

		/// <summary>
		/// Contains the event handler for this type definition.
		/// </summary>
		public TypeDefinitionEventsBase Events { get; private set; }

		/// <summary>
		/// Returns all of the tables that this type definition associates with.
		/// </summary>
		public IEnumerable<string> AssociatedTables => _associatedTables;

		/// <summary>
		/// Returns the types that will be automatically resolved, that is doc types whose documents
		/// will never be evaluated against an existing file and only imported as new.
		/// </summary>
		public IEnumerable<SystemDocumentTypes> AutomaticallyResolvedDocumentTypes => _autoResolvedDocTypes;

		/// <summary>
		/// Checks to see if the given instance violates the unique name restriction of this migration item type.
		/// </summary>
		/// <param name="instance"></param>
		/// <param name="targetList"></param>
		/// <returns></returns>
		public Maybe<UniqueNameViolation> GetUniqueNameViolation(PostImportTypeInstance instance, IEnumerable<TargetAndData> targetList)
		{
			// Only the first target with an equal name is reported, and Name's own Equals decides
			// what counts as equal.
			return targetList
					.FirstOrDefault(t => t.Target.Name.Equals(instance.Name))
					.ToMaybe()
					.Select(c => new UniqueNameViolation(c));
		}

		/// <summary>
		/// Gets the scope identifier for the given instance after import. If the instance does not use a strong scope, this will throw.
		/// </summary>
		/// <param name="instance"></param>
		/// <param name="config"></param>
		/// <returns></returns>
		public Maybe<ObjectIdentifier> GetAfterImportScope(TypeInstance instance, ImportConfiguration config)
		{
			// Only instances that require a scope have a post-import scope; calling this for any
			// other instance throws ArgumentException.
			if (!instance.IsScopeRequired)
			{
				throw new System.ArgumentException("Attempted to retrieve the post import scope for a non strict scope.");
			}

			// Single() throws unless the instance has exactly one parent. The scope is the target
			// of that parent's decision, and it is empty when the parent has no target.
			return config.GetDecisionForInstance(instance.Parents.Single()).Target.Select(t => t.ToIdentifier());
		}

		/// <summary>
		/// Gets the targets in the target system for this instance type. The instance may or may not be instance-specific, and is only used for scope evaluation.
		/// </summary>
		/// <param name="instance"></param>
		/// <param name="metadata"></param>
		/// <returns></returns>
		public IEnumerable<MapTarget> GetTargetsForInstance(TypeInstance instance, MappingHelper metadata)
		{
			return GetAvailableTargets(instance, metadata).Select(t => t.Target);
		}

		/// <summary>
		/// Returns a list of map targets that already exist in the target system. The ObjectIDs are used for exportable
		/// types (AGTest, AGTestSuite), where the name isn't important, just the number.
		/// </summary>
		/// <param name="instance"></param>
		/// <param name="metadata"></param>
		/// <returns></returns>
		public IEnumerable<TargetAndData> GetAvailableTargets(PostImportTypeInstance instance, MappingHelper metadata)
		{
			return GetAvailableTargets(instance.GetFullInstance(), metadata);
		}

		/// <summary> Gets the actions belonging to the decisions for associated items of the decisioned instance
		/// It is important to note that the actions returned by the virtual GetCustomDecisionsForAssociatedItems
		/// are essential to the PostImportValues instance. Without them, it is very difficult to figure out
		/// how change the name of an association.
		/// </summary>
		/// <param name="decisionedInstance"></param>
		/// <param name="decisionInformation"></param>
		/// <returns></returns>
		public IEnumerable<RowDecision> GetDecisionsForAssociatedItems(TypeInstanceDecision decisionedInstance, PackageDecisionInformation decisionInformation)
		{
			IEnumerable<RowDecision> baseAssoc = AssociatedItems.SelectMany(
				associated => associated.GetActionsForItem(decisionInformation, Logger, decisionedInstance),
				(associated, action) => action);

			IEnumerable<RowDecision> definitionAssoc = GetCustomDecisionsForAssociatedItems(decisionedInstance, decisionInformation);

			return baseAssoc.Concat(definitionAssoc);
		}

		/// <summary>
		/// Returns a full and complete list of document resolutions that should be used for the given instance. By default, this
		/// will call the custom decisions for documents method be default.
		/// </summary>
		/// <param name="decisionedInstance"></param>
		/// <param name="decisionInformation"></param>
		/// <returns></returns>
		public IEnumerable<ImportDocumentResolution> GetDecisionsForAssociatedDocuments(TypeInstanceDecision decisionedInstance,
			PackageDecisionInformation decisionInformation)
		{
			// The resolutions come back in a fixed order: Etude region files, then plain files,
			// then the type-specific custom ones.
			IEnumerable<ImportDocumentResolution> etude = ImportAllDocuments(decisionInformation, decisionedInstance,
				SystemDocumentTypes.EtudeRegionFile, decisionInformation.GetDocumentMapTargets);

			IEnumerable<ImportDocumentResolution> file = ImportAllDocuments(decisionInformation, decisionedInstance,
				SystemDocumentTypes.File, decisionInformation.GetDocumentMapTargets);

			IEnumerable<ImportDocumentResolution> custom = GetCustomDecisionsForDocuments(decisionedInstance, decisionInformation);

			return etude.Concat(file).Concat(custom);
		}

		/// <summary>
		/// Gets a full and complete set of decisions for items referenced by the given instance.
		/// </summary>
		/// <param name="decision"></param>
		/// <param name="decisionInformation"></param>
		/// <returns></returns>
		public IEnumerable<TypeInstanceDecision> GetDecisionsForReferencedItems(TypeInstanceDecision decision, PackageDecisionInformation decisionInformation)
		{
			IEnumerable<TypeInstanceDecision> conditionalDecisions = GetDecisionsForLinkedItems(decision, decisionInformation);
			IEnumerable<TypeInstanceDecision> customDecisions = GetCustomDecisionsForReferencedItems(decision, decisionInformation);
			return conditionalDecisions.Concat(customDecisions);
		}

		/// <summary>
		/// Sets the name of the importable instance - based on its decisions.
		/// </summary>
		/// <param name="importableInstance"></param>
		public void SetInstanceNameInternal(ImportableTypeInstance importableInstance)
		{
			TypeInstanceDecision decision = importableInstance.TypeDecision;
			TypeInstance instance = decision.Instance;
			string postImportName = decision.GetPostImportName();

			Maybe<MapTarget> targeted = decision.Target;
			// An invalid name is still accepted when it is exactly, by ordinal comparison, the
			// real name of the mapped target; otherwise a warning is logged and the name is left
			// unset.
			if (!instance.GetNameRestrictions().IsNameValid(postImportName))
			{
				// Because we had to truncate the name to refer to the target, but have no maxed out name, the names
				// both look like they differ. Do a quick case sensitive check to ensure they are not the same exact string.
				if (targeted.IsNothing() || !targeted.Value().RealName.Equals(postImportName, StringComparison.Ordinal))
				{
					Logger.LogEvent(LogHelper.CreateItemSpecificEvent(instance, ImportErrorType.NameRestrictionBroken, "STR_IE_INVALIDNAMESPECIFIC", postImportName),
						EventSeverity.Warning);
					return;
				}
			}

			SetInstanceName(importableInstance);
		} 
		#endregion

		/// <summary>
		/// Gets a list of ObjectIdentifiers that should be deleted because a given identifier has been replaced. This can
		/// include linked, nested, and conditional link identifiers.
		/// </summary>
		/// <param name="replacedObject"></param>
		/// <param name="instanceBeingReplaced"></param>
		/// <param name="configuration"></param>
		/// <param name="reader"></param>
		/// <returns></returns>
		public IEnumerable<ObjectIdentifier> GetRowsToDeleteForReplace(ObjectIdentifier replacedObject, TypeInstance instanceBeingReplaced, ImportConfiguration configuration, IEngineReader reader)
		{
			// The graph for each migration item type is built once and memoized by GetTypeID, so
			// every instance of a given type shares the same graph. It is looked up through the
			// replaced instance's type definition, which need not be this one.
			IEnumerable<ObjectIdentifier> gdos = _retrieveGraph(instanceBeingReplaced.TypeDefinition).GetIdentifiersToDelete(replacedObject, reader);

			IEnumerable<ObjectIdentifier> children = GetChildrenToReplace(replacedObject, instanceBeingReplaced, configuration);

			IEnumerable<ObjectIdentifier> linked = GetLinkedIdentifiersToDelete(instanceBeingReplaced.BaseObjectGuid, configuration);

			// Union drops duplicate identifiers across the three sources, using ObjectIdentifier's
			// own equality.
			return gdos.Union(children).Union(linked);
		}

		private IEnumerable<ObjectIdentifier> GetLinkedIdentifiersToDelete(Guid itemBeingReplaced, ImportConfiguration configuration)
		{
			var toDelete = new List<ObjectIdentifier>();
			// The instance being replaced has to be importable within this configuration; its
			// package instance supplies the conditional link guids.
			var sourceItemPackageRow = configuration.GetImportableInstance(itemBeingReplaced);

			foreach (Guid conditionallyLinkedGuid in GetConditionallyLinkedGuids(sourceItemPackageRow.PackageInstance))
			{
				ImportableTypeInstance conditionallyLinkedInstance = configuration.GetImportableInstance(conditionallyLinkedGuid);
				foreach (ConditionalLinkDefinition conditionalLink in conditionallyLinkedInstance.TypeDefinition.GetConditionalLinks())
				{
					// Only links that create a linked type, and whose linked table matches the
					// linked row's table case-insensitively, produce a delete identifier. That
					// identifier is built from the type column and id column values read as
					// strings.
					if (conditionalLink.Behavior == ConditionalLinkDefinition.ImportBehavior.CreateLinkedType
						&& conditionalLink.LinkedTable.EqualsIgnoreCultureIgnoreCase(conditionallyLinkedInstance.BaseImportableRow.TableName))
					{
						var conditionalId = new ObjectIdentifier(conditionalLink.LinkedTable);
						conditionalId.AddColumn(conditionalLink.TypeColumnName, conditionallyLinkedInstance.BaseImportableRow.GetColumnAsString(conditionalLink.TypeColumnName));
						conditionalId.AddColumn(conditionalLink.IdColumnName, conditionallyLinkedInstance.BaseImportableRow.GetColumnAsString(conditionalLink.IdColumnName));
						toDelete.Add(conditionalId);
					}
				}
			}

			return toDelete;
		}

		#region Hidden functions

		/// <summary>
		/// Sets the Session variable for use within the type definition
		/// </summary>
		public void SetSession(ISession session)
		{
			Session = session;
		}

		void ITypeDefinitionInitialization.SetDbContext(DatabaseContext dbContext)
		{
			DbContext = dbContext;
		}

		void ITypeDefinitionInitialization.SetContext(IImportExportContextWrapper context)
		{
			Context = context;
		}

		void ITypeDefinitionInitialization.SetLogger(IMigrationLogger logger)
		{
			Logger = logger;
		}

		void ITypeDefinitionInitialization.SetTypeDefinitionIndex(TypeDefinitionIndex index)
		{
			Index = index;
		}

		void ITypeDefinitionInitialization.SetImportPackage(IPackageItemView package)
		{
			Package = package;
		}

		void ITypeDefinitionInitialization.SetBackupManager(IEBackupManager backups)
		{
			BackupManager = backups;
		}

		void ITypeDefinitionInitialization.SetOnBaseCore(IOnBaseCoreWrapper obCore)
		{
			OnBaseCore = obCore;
		}

		void ITypeDefinitionInitialization.InitializeEvents()
		{
			// Events must come after every other initialization setter, because it passes Session,
			// DbContext, Context, Logger, BackupManager and OnBaseCore along as they stand at this
			// point; any setter called afterwards never reaches the handler.
			Events = GetEventsHandler();
			IEventInitialization events = Events;
			events.SetSession(Session);
			events.SetDbContext(DbContext);
			events.SetContext(Context);
			events.SetLogger(Logger);
			// The handler receives the type id, not this instance.
			events.SetTypeDefinition(GetTypeID());
			events.SetBackupManager(BackupManager);
			events.SetOnBaseCore(OnBaseCore);
		}
		#endregion

		#region All possible source import actions
		/// <summary>
		/// All possible import actions for this definition.
		/// </summary>
		protected IEnumerable<ImportAction> AllActions()
		{
			return _allActions;
		}
		#endregion

		#region Private Helper Functions

		private IEnumerable<TypeInstanceDecision> GetDecisionsForLinkedItems(TypeInstanceDecision decision, PackageDecisionInformation decisionInformation)
		{
			// Decisions whose action leaves the database unchanged yield no linked decisions.
			if (decision.Action.ActionModifiesDatabase())
			{
				foreach (Guid conditionalLink in GetConditionallyLinkedGuids(decision.Instance))
				{
					TypeInstance referencedInstance = decisionInformation.GetInstanceForBaseGuid(conditionalLink);
					// Only the first conditional link definition of the referenced type is
					// considered; if it is not CreateLinkedType, no decision is yielded for that
					// guid, even when a later definition would qualify.
					ConditionalLinkDefinition definition = referencedInstance.TypeDefinition.GetConditionalLinks().FirstOrDefault();
					
					if (definition != null && definition.Behavior == ConditionalLinkDefinition.ImportBehavior.CreateLinkedType)
					{
						yield return TypeInstanceDecision.Create(referencedInstance);
					}
				}
			}
		}

		private IEnumerable<Guid> GetConditionallyLinkedGuids(TypeInstance sourceItemInstance)
		{
			foreach (PackageRow row in sourceItemInstance.GetAllPackageObjects())
			{
				// Every package object of the instance contributes its links, so a guid shared by
				// several rows is yielded more than once.
				foreach (Guid conditionalLinkGuid in row.Data.ConditionalLinks)
				{
					yield return conditionalLinkGuid;
				}
			}
		}

		private ImportDocumentResolution MapOrCreateBackingDocuments(DocumentColumn column, Func<long, IEnumerable<DocumentMapTarget>> getMapTargets, PackageDecisionInformation decisionInfo)
		{
			Maybe<PackageDocumentInstance> document = decisionInfo.GetDocumentInfo(column.DocID);
			if (!document.IsNothing())
			{
				PackageDocumentInstance doc = document.Value();
				long itemType = doc.DocumentTypeId;
				IEnumerable<DocumentMapTarget> targets = getMapTargets(itemType);

				DocumentMapTarget target;
				// A matching existing document is mapped to its DocumentID; otherwise a new
				// backing document is created with the package's document type.
				if (TryGetMatchingTarget(doc, targets, out target))
				{
					return new ImportDocumentResolution(column.DocID, ImportAction.Map, doc.DocumentTypeId) { MappedDocumentID = target.DocumentID };
				}

				return CreateBackingDocument(column.DocID, doc.DocumentTypeId);
			}

			// Item truly does not exist. Ignore, no second opinions.
			return new ImportDocumentResolution(column.DocID, ImportAction.Ignore, 0L);
		}
		
		private bool TryGetMatchingTarget(PackageDocumentInstance document, IEnumerable<DocumentMapTarget> mapTargets, out DocumentMapTarget match)
		{
			// The first matching target wins, in whatever order getMapTargets yields them. A null
			// return from FirstOrDefault is what tells the caller that no match was found.
			IEnumerable<DocumentMapTarget> matches = mapTargets.Where(target => IsMatch(document, target));
			match = matches.FirstOrDefault();
			return match != null;
		}

		private bool IsMatch(PackageDocumentInstance document, DocumentMapTarget mapTarget)
		{
			// Keywords whose TypeId is 1 are read as the stored document extension. When none
			// exists, or the target carries no description, matching falls back to comparing names
			// case-insensitively.
			string targetStoredDocExtension = document.Keywords.Where(k => k.TypeId == 1)?.FirstOrDefault()?.Value;

			// The extension comparison takes precedence; once both values are present, the item
			// name is not consulted at all.
			if ((targetStoredDocExtension != null) && mapTarget.TryGetDescription(out string targetDescription))
			{
				return targetStoredDocExtension.Equals(targetDescription, StringComparison.InvariantCultureIgnoreCase);
			}

			return document.ItemName.Equals(mapTarget.Name, StringComparison.InvariantCultureIgnoreCase);
		}

		private ImportDocumentResolution CreateBackingDocument(long originalDocumentId, long newDocTypeID)
		{
			return new ImportDocumentResolution(originalDocumentId, ImportAction.New, newDocTypeID);
		}
		#endregion
	}
}
