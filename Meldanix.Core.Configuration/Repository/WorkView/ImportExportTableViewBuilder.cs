/*
 * Builds the database work that creates or updates the tables and views behind a WorkView class,
 * returned as lists of actions. Each builder loads the class's current attributes, asks
 * WVUtilities for the class type, and yields query Execute delegates only for the types it
 * handles; any other type yields nothing. The update path compares current attributes with the
 * pre-import rmattribute list by ID. Shared IDs whose DataLen changed become column-length
 * changes, and unknown IDs become new columns and indexes. CreateInstanceTable, CreateInstanceView
 * and the private column helpers are iterators, so their lookups run only when the caller
 * enumerates the result, and each yielded action does its work only when invoked.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.WorkView;
using Meldanix.Core.Configuration.Repository.Items.WorkView.AlterQueryStructure;
using Meldanix.Core.Configuration.Repository.Items.WorkView.DataObjectContainer;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Attribute = Meldanix.WorkView.Core.Attribute;
using AttrIndexType = Meldanix.WorkView.AttributeIndexType;

#endregion Using Directives

namespace Meldanix.Core.Configuration.Repository.WorkView
{
	using Action = System.Action;
	/// <summary>
	/// Class to build (create or update) tables and views for workview classes that are being imported into a system
	/// </summary>
	public class ImportExportTableViewBuilder
	{
		/// <summary>
		/// Create the tables that back a WorkView class.
		/// </summary>
		/// <param name="dataSourceName"></param>
		/// <param name="wvClass"></param>
		/// <returns></returns>
		public static IEnumerable<Action> CreateInstanceTable(string dataSourceName, rmclass wvClass)
		{
			ImportExportDataAccess _dataAccess = new ImportExportDataAccess(dataSourceName);

			WVClass wvCls = new WVClass(wvClass);
			
			// This is a materialized list, so the ToArray below and the key filter in
			// CheckCreateKeysTable read the same attribute objects.
			var attributes = GetAttributesForClass(dataSourceName, wvClass.classid, ServiceProvider.GetRequiredService<IDataObjectHelper>());
			
			DatabaseContext creationContext = new DatabaseContext(dataSourceName);
			var classType = WVUtilities.GetClassType(wvCls, creationContext);
			// Table-backed types get a full CreateTableQuery, while the external types below get
			// only a keys table.
			switch (classType)
			{
				case WVClassType.ExtensionClass:
				case WVClassType.BaseExtensionClass:
				case WVClassType.AssociationClass:
				case WVClassType.StandardClass:
					yield return new CreateTableQuery(wvCls, attributes.ToArray(), dataSourceName).Execute;
					break;

				case WVClassType.ODBCExternalClass:
				case WVClassType.UnityScriptFilledExternal:
				case WVClassType.WCFExternalClass:
				case WVClassType.LOBBrokerExternalClass:

					yield return () =>
					{
						// The WVClass is cast back to its container so the wrapped rmclass can be
						// handed to the keys-table factory.
						CheckCreateKeysTable(dataSourceName, ((BasicDataObjectContainer<rmclass>)wvCls).DataObject, attributes);
					};
					break;
			}
		}

		/// <summary>
		/// Build the view for a WorkView class.
		/// </summary>
		/// <param name="dataSourceName"></param>
		/// <param name="wvClass"></param>
		/// <param name="originalAttributes">
		/// The rmattributes of the given WorkView class.  This is different than wvClass.rmattributes.
		/// </param>
		/// <returns></returns>
		public static IEnumerable<Action> CreateInstanceView(string dataSourceName, rmclass wvClass,
			IEnumerable<rmattribute> originalAttributes)
		{
			var helper = ServiceProvider.GetRequiredService<IDataObjectHelper>();
			// These are the class's current attributes. Their difference from originalAttributes
			// gives the attributes to add to the linked-server view.
			var postImportAttributes = GetAttributesForClass(dataSourceName, wvClass.classid, helper);
			
			WVClass cls = new WVClass(wvClass);
			ImportExportDataAccess _dataAccess = new ImportExportDataAccess(dataSourceName);
			DatabaseContext dbCtx = new DatabaseContext(dataSourceName);
			var classType = WVUtilities.GetClassType(cls, dbCtx);
			switch (classType)
			{
				// An extension class whose extendsclassid is zero or less matches no case and
				// yields no action.
				case WVClassType.ExtensionClass when wvClass.extendsclassid > 0:
					yield return new CreateExtendedInstanceViewQuery(
						wvClass.extendsclassid,
						wvClass.classid,
						postImportAttributes.ToArray(),
						dataSourceName,
						true
					).Execute;
					break;
				case WVClassType.LinkedServerExternalClass:
					yield return () =>
					{
						CheckCreateKeysTable(dataSourceName, wvClass, postImportAttributes);
					};

					// With no extended class (extendsclassid 0), the view gets no inherited
					// attributes.
					var extendedClassAttributes = wvClass.extendsclassid == 0
						? Enumerable.Empty<IAttribute>()
						: GetAttributesForClass(dataSourceName, wvClass.extendsclassid, helper);
					// New attributes are those whose ID is absent from the original list. For
					// example, original IDs {1,2} and current IDs {1,2,3} give only attribute 3.
					HashSet<long> existing = originalAttributes.Select(a => a.attributeid).ToHashSet();
					IEnumerable<IAttribute> newAttributes = postImportAttributes.Where(a => !existing.Contains(a.ID));
					var linkedServerDatabaseInformation = new Tuple<string, string>(cls.LinkedServerName, cls.LinkedServerDBName);
					yield return new AddExternalLinkedServerViewColumnQuery(
						cls,
						extendedClassAttributes.ToArray(),
						newAttributes.ToArray(),
						originalAttributes.Select(a => new Attribute(dataSourceName, a, helper)).ToArray(),
						linkedServerDatabaseInformation,
						dataSourceName
					).Execute;
					break;
			}
		}

		/// <summary>
		/// Update the WorkView class columns that may have been effected by the import.
		/// </summary>
		/// <param name="dataSourceName"></param>
		/// <param name="wvClass">The WorkView class that was just imported</param>
		/// <param name="originalAttributes">
		/// The rmattributes of the given WorkView class.  This is different than wvClass.rmattributes.
		/// </param>
		public static IEnumerable<Action> UpdateInstanceTable(string dataSourceName, rmclass wvClass,
			IEnumerable<rmattribute> originalAttributes)
		{
			WVClass cls = new WVClass(wvClass);
			var helper = ServiceProvider.GetRequiredService<IDataObjectHelper>();
			IEnumerable<IAttribute> postImportAttributes = GetAttributesForClass(dataSourceName, wvClass.classid, helper);
			// This is a lazy projection, so each enumeration builds fresh Attribute objects from
			// originalAttributes.
			IEnumerable<IAttribute> preImportAttributes = originalAttributes.Select(a => new Attribute(dataSourceName, a, helper));

			// With no attributes after import, there is nothing to resize or add.
			if (!postImportAttributes.Any())
			{
				return Enumerable.Empty<Action>();
			}
			
			IEnumerable<Action> updateColumnsActions = UpdateExistingColumns(dataSourceName, cls, postImportAttributes, preImportAttributes);
			IEnumerable<Action> addColumnsActions = AddNewColumns(cls, dataSourceName, postImportAttributes, preImportAttributes);

			// Length changes are ordered before column additions.
			return updateColumnsActions.Concat(addColumnsActions);
		}

		/// <summary>
		/// Regenerate the filter view, that is based on latest WorkView classes + automatic attributes + BusinessData.
		/// </summary>
		/// <param name="classId">Id of the WorkView class for which to regenerate the view.</param>
		/// <param name="datasource">DataSource to use.</param>
		/// <param name="session">Session to use.</param>
		public static void RegenerateFilterViews(long classId, string datasource, ISession session)
		{
			ImportExportDataAccess _dataAccess = new ImportExportDataAccess(datasource);
			// This runs immediately, unlike the builders that return deferred actions.
			_dataAccess.RegenerateFilterViewsForClass(classId, session);
		}

		private static IEnumerable<Action> UpdateExistingColumns(string dataSourceName, WVClass wvCls,
			IEnumerable<IAttribute> postImportAttributes, IEnumerable<IAttribute> preImportAttributes)
		{
			// The inner join on ID keeps only attributes present both before and after import. For
			// example, ID 7 with DataLen 50 before and 100 after yields one action, while an
			// unchanged length yields none.
			var updatedAttrs = postImportAttributes
				.Join(preImportAttributes, a => a.ID, a => a.ID, (post, pre) => new { Post = post, Pre = pre })
				.Where(t => t.Post.DataLen != t.Pre.DataLen);

			foreach (var updated in updatedAttrs)
			{
				if (updated.Post.IndexType != (long)AttrIndexType.None)
				{
					// The index is dropped before the length change and re-added after it, so the
					// column is not altered while indexed. The lambda captures this iteration's
					// updated, since foreach variables are per-iteration.
					yield return () =>
					{
						new DropColumnIndex(wvCls, updated.Post, dataSourceName).Execute();
						new UpdateAlphaNumericColumnLengthQuery(wvCls, updated.Pre, updated.Post, dataSourceName).Execute();
						new AddColumnIndex(wvCls, updated.Post, dataSourceName).Execute();
					};

					continue; // The index rebuild above already updates the column length
				}

				// Unindexed columns only need the length change.
				yield return new UpdateAlphaNumericColumnLengthQuery(wvCls, updated.Pre, updated.Post, dataSourceName).Execute;
			}
		}

		private static IEnumerable<Action> AddNewColumns(WVClass wvClass, string dataSourceName,
			IEnumerable<IAttribute> postImportAttributes, IEnumerable<IAttribute> preImportAttributes)
		{
			// These are the IDs known before import. The HashSet keeps each membership check
			// constant-time.
			HashSet<long> existing = preImportAttributes.Select(a => a.ID).ToHashSet();
			IEnumerable<IAttribute> newAttributes = postImportAttributes.Where(a => !existing.Contains(a.ID));
			
			ImportExportDataAccess _dataAccess = new ImportExportDataAccess(dataSourceName);
			DatabaseContext dbContext = new DatabaseContext(dataSourceName);
			var classType = WVUtilities.GetClassType(wvClass, dbContext);
			switch (classType)
			{
				case WVClassType.ExtensionClass:
					// No action is yielded when the import added no attributes.
					if (newAttributes.Any())
					{
						yield return new AddColumnQuery(
							wvClass,
							preImportAttributes.ToArray(),
							newAttributes.ToArray(),
							dataSourceName
						).Execute;
					}
					break;
				case WVClassType.BaseExtensionClass:
					if (newAttributes.Any())
					{
						yield return new AddColumnQuery(
							wvClass,
							preImportAttributes.ToArray(),
							newAttributes.ToArray(),
							dataSourceName
						).Execute;
					}
					break;
				case WVClassType.LinkedServerExternalClass:
					var linkedServerDatabaseInformation = new Tuple<string, string>(wvClass.LinkedServerName, wvClass.LinkedServerDBName);
					IEnumerable<IAttribute> extendedAttributes = wvClass.ExtendsClassID == 0
						? Enumerable.Empty<IAttribute>()
						: GetAttributesForClass(dataSourceName, wvClass.ExtendsClassID, ServiceProvider.GetRequiredService<IDataObjectHelper>());

					// Unlike the table-backed cases, this action is yielded even when
					// newAttributes is empty.
					yield return new AddExternalLinkedServerViewColumnQuery(
						wvClass,
						extendedAttributes.ToArray(),
						newAttributes.ToArray(),
						preImportAttributes.ToArray(),
						linkedServerDatabaseInformation,
						dataSourceName
					).Execute;
					break;
				case WVClassType.StandardClass:
					if (newAttributes.Any())
					{
						yield return new AddColumnQuery(
							wvClass,
							preImportAttributes.ToArray(),
							newAttributes.ToArray(),
							dataSourceName
						).Execute;
					}
					break;
			}

			// Index actions come after the column-add actions, so each new column exists before
			// its index is created. Only types backed by a database table get indexes.
			if (classType.BackedByDBTable())
			{
				foreach (var newIndexedAttr in newAttributes.Where(a => WorkViewUtility.AttributeUsesIndex(a.DataObject)))
				{
					yield return new AddColumnIndex(wvClass, newIndexedAttr, dataSourceName).Execute;
				}
			}
		}

		private static IEnumerable<IAttribute> GetAttributesForClass(
			string dataSourceName,
			long classId,
			IDataObjectHelper helper)
		{
			ImportExportDataAccess _dataAccess = new ImportExportDataAccess(dataSourceName);
			// ToList fixes the result, so later Any, Where and ToArray calls don't query the data
			// source again.
			return _dataAccess.GetAllAttributesForTheClass(classId).Select(a => new Attribute(dataSourceName, a, helper)).ToList();
		}

		private static void CheckCreateKeysTable(
			string dataSourceName,
			rmclass wvCls,
			IEnumerable<IAttribute> attributes)
		{
			// Only attributes with the Key index type feed the keys table; when there are none,
			// the factory is not called.
			var keys = attributes.Where(a => a.IndexType == (long)AttrIndexType.Key);

			if (keys.Any())
			{
				// create/update the backing table for this external wvClass
				ServiceProvider.GetRequiredService<IWorkViewTableFactory>().
					CreateExternalClassKeysTable(
						dataSourceName,
						wvCls,
						keys.Select(a => a.DataObject)
					);
			}
		}
	}
}
