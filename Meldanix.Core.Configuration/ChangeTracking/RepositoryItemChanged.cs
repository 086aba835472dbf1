/*
 * Builds change-event records for repository items, each carrying an item type, name, id, change
 * type and an optional migration-type override, and exposes them through IChangeEventItem. The
 * FromCommand overloads find the id and name from a command's data objects, from a row loaded by
 * id, or directly from the caller. When a name cannot be found, the localized STR_RC_UNKNOWN
 * string is used. GetName reads the in-memory row first and falls back to a deferred query only
 * when no row is given. The command-based overload also chooses a migration type from the row's
 * scope or event source.
 */
using Meldanix.ChangeControl.Shared.Tags;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration;
using Meldanix.Configuration.ChangeRecorder;
using Meldanix.Core.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using FenteLor;

using System;
using System.Linq;

namespace Meldanix.Core.Configuration.ChangeTracking
{

	internal class RepositoryItemChanged : IChangeEventItem
	{
		private readonly RepositoryItemType _itemType;
		private readonly string _name;
		private readonly long _id;
		private ChangeType _changeType;
		private MigrationItemType? _overrideType;

		private RepositoryItemChanged(RepositoryCommandType commandType, RepositoryItemType itemType, string name, long id, MigrationItemType? overrideType = null)
		{
			_itemType = itemType;
			// The command type is converted through its GetChangeType extension, so command-based
			// and change-type-based construction end up in the same field.
			_changeType = commandType.GetChangeType();
			_name = name;
			_id = id;
			_overrideType = overrideType;
		}

		private RepositoryItemChanged(RepositoryItemType itemType, string name, long id, ChangeType changeType, MigrationItemType? overrideType = null)
		{
			_itemType = itemType;
			_changeType = changeType;
			_name = name;
			_id = id;
			_overrideType = overrideType;
		}

		public ChangeType GetChangeType()
		{
			return _changeType;
		}

		public string GetEventDescription()
		{
			// For example, an item with name "X" and id 7 produces "Item: <migration type>.X (7)"
			// on the last line.
			return String.Format("Action taken on a repository item.\nAction: {0}\nItem: {1}.{2} ({3})", GetChangeType().ToString(), GetTypeId(), GetItemName(), GetItemId());
		}

		public long GetItemId()
		{
			return _id;
		}

		public string GetItemName()
		{
			return _name;
		}

		public string GetTableName()
		{
			return _itemType.GetTable();
		}

		public MigrationItemType GetTypeId()
		{
			// A non-null override always wins over the migration type derived from the item type.
			return _overrideType != null ? _overrideType.Value : _itemType.GetMigrationType();
		}

		public static RepositoryItemChanged FromCommand(string datasource, Repository.RepositoryHandler.Command command)
		{
			// Returns null when the command carries no data objects, in which case GetId yields 0.
			DataObject baseRow = GetBaseDataObject(command);
			long id = 0;
			string name = Strings.GetString("STR_RC_UNKNOWN");

			// Any failure while reading the id or name resets both to their defaults, so the event
			// is still built.
			try
			{
				id = GetId(command.Handler.IDColumnName, baseRow);

				// Only a positive id triggers a name lookup; zero or negative keeps the unknown
				// name.
				if (id > 0)
				{
					// Deferred so the datasource is only opened if GetName has no row to read
					// from.
					Func<string> queryName = () =>
					{
						ChangeTrackingDataAccess reader = new ChangeTrackingDataAccess(datasource);
						return reader.GetSingleValue(command.Handler.DataObjectType, id, command.Handler.NameColumnName) as string;
					};

					name = GetName(command.Handler.NameColumnName, baseRow, queryName);
				}
			}
			catch (Exception)
			{
				name = Strings.GetString("STR_RC_UNKNOWN");
				id = 0;
			}

			// A null or differently typed base row makes the cast inside
			// GetMigrationItemTypeForRepoItem throw, so the fallback records item type -1 with no
			// override.
			try
			{
				var migrationType = GetMigrationItemTypeForRepoItem(command.Handler.ItemType, baseRow);
				return new RepositoryItemChanged(command.CommandType, command.Handler.ItemType, name, id, migrationType);
			}
			catch (Exception)
			{
				return new RepositoryItemChanged(command.CommandType, (RepositoryItemType)(-1), name, id, null);
			}
		}


		public static RepositoryItemChanged FromCommand<T>(RepositoryItemType repositoryType, RepositoryCommandType commandType, long itemId, SaveContext context)
			where T : DataObject, new()
		{
			return FromCommand<T>(repositoryType, commandType.GetChangeType(), itemId, context);
		}

		public static RepositoryItemChanged FromCommand<T>(RepositoryItemType repositoryType, ChangeType changeType, long itemId, SaveContext context)
			where T : DataObject, new()
		{
			TableTag tableTags = TableTagManager.GetTableTags(repositoryType.GetTable());
			string name = Strings.GetString("STR_RC_UNKNOWN");

			if (tableTags.TryGetUniqueNameColumn(out DatabaseColumn nameColumn) && tableTags.TryGetMaxNumKeyColumn(out DatabaseColumn numKeyCol))
			{
				// This row is only loaded when the table's tags define both a unique name column
				// and a numeric key column.
				var row = context.GetDataAccess<WFRepositoryDataAccess>().GetDataObjectByID<T>((string)numKeyCol, itemId);
				// If the loaded row is null, the fallback just returns the unknown name already
				// held.
				name = GetName((string)nameColumn, row, () => name);
			}

			return new RepositoryItemChanged(repositoryType, name, itemId, changeType);
		}
		public static RepositoryItemChanged FromCommand<T>(RepositoryItemType repositoryType, ChangeType changeType, long itemId, string itemName)
			where T : DataObject, new()
		{
			return new RepositoryItemChanged(repositoryType, itemName, itemId, changeType);
		}

		/// <summary>
		/// The change of an item whose id and name the caller already has; no row is read.
		/// </summary>
		public static RepositoryItemChanged FromCommand(RepositoryItemType repositoryType, ChangeType changeType, long itemId, string itemName)
		{
			return new RepositoryItemChanged(repositoryType, itemName, itemId, changeType);
		}

		/// <summary>
		/// The override replaces the item type's own migration type in GetTypeId.
		/// </summary>
		public static RepositoryItemChanged FromCommand<T>(RepositoryItemType repositoryType, ChangeType changeType, long itemId, string itemName, MigrationItemType overrideType)
			where T : DataObject, new()
		{
			return new RepositoryItemChanged(repositoryType, itemName, itemId, changeType, overrideType);
		}

		public static RepositoryItemChanged FromCommand<T>(RepositoryItemType repositoryType, RepositoryCommandType commandType, DataObject baseRow, string datasource)
			where T : DataObject, new()
		{
			TableTag tableTags = TableTagManager.GetTableTags(repositoryType.GetTable());

			long id = 0;
			if (tableTags.TryGetMaxNumKeyColumn(out DatabaseColumn idColumn))
			{
				// With no base row GetId returns 0, which then skips the name lookup below.
				id = GetId((string)idColumn, baseRow);
			}

			string name = Strings.GetString("STR_RC_UNKNOWN");
			if (tableTags.TryGetUniqueNameColumn(out DatabaseColumn nameColumn) && id != 0)
			{
				ChangeTrackingDataAccess reader = new ChangeTrackingDataAccess(datasource);
				// The typed read is used only when GetName gets a null row.
				Func<string> queryName = () => reader.GetSingleValue<T>(id, (string)nameColumn);

				name = GetName((string)nameColumn, baseRow, queryName);
			}

			return new RepositoryItemChanged(commandType, repositoryType, name, id);
		}

		private static DataObject GetBaseDataObject(Repository.RepositoryHandler.Command command)
		{
			if (!((Meldanix.Configuration.Repository.RepositoryItemData)command.CommandData).DataObjects.Any())
				return null;

			string baseTable = command.Handler.ItemType.GetTable();
			// SingleOrDefault throws if more than one data object maps to the base table; the
			// table names are compared case-insensitively.
			return ((Meldanix.Configuration.Repository.RepositoryItemData)command.CommandData).DataObjects.SingleOrDefault(d => GetTableName(d).Equals(baseTable, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// A null row defers to the query, an empty column name gives the literal "Unknown", and
		/// otherwise the column value's text is returned. Single throws if the column is missing or
		/// repeated.
		/// </summary>
		private static string GetName(string nameColumn, DataObject baseDataObject, Func<string> queryName)
		{
			if (baseDataObject == null)
				return queryName();

			if (!nameColumn.IsNotNullOrEmpty())
				return ("Unknown");

			return (baseDataObject.ColumnValues.Single(c => c.ColumnName.Equals(nameColumn, StringComparison.OrdinalIgnoreCase)).Value).ToString();
		}

		private static long GetId(string idColumn, DataObject baseDataObject)
		{
			if (baseDataObject == null)
				return 0;

			// An empty column name parses "0". Non-numeric text makes long.Parse throw, which the
			// first FromCommand catches.
			return long.Parse(idColumn.IsNotNullOrEmpty() ? baseDataObject.ColumnValues.Single(c => c.ColumnName.Equals(idColumn, StringComparison.OrdinalIgnoreCase)).Value.ToString() : "0");
		}

		private static string GetTableName(DataObject row)
		{
			// Takes the table name from the first column value, so a row without column values
			// throws.
			return row.ColumnValues.First().TableName;
		}

		/// <summary>
		/// Business rules, actions and queues map scope -2, -1 and 0 to fixed migration types, and
		/// any other scope uses the item type's default. For example, an action with scope -1
		/// yields (MigrationItemType)95, and with scope 3 it yields type.GetMigrationType().
		/// </summary>
		private static MigrationItemType GetMigrationItemTypeForRepoItem(RepositoryItemType type, DataObject dataObject)
		{
			switch (type)
			{
				case RepositoryItemType.BusinessRule:
					switch (((ruletable)dataObject).scope)
					{
						case -2L:
							return (MigrationItemType)257;
						case -1L:
							return (MigrationItemType)96;
						case 0L:
							return (MigrationItemType)76;
						default:
							return type.GetMigrationType();
					}	
				case RepositoryItemType.Action:
					switch (((action)dataObject).scope)
					{
						case -2L:
							return (MigrationItemType)256;
						case -1L:
							return (MigrationItemType)95;
						case 0L:
							return (MigrationItemType)75;
						default:
							return type.GetMigrationType();
					}
				case RepositoryItemType.Queue:
					switch (((tasklist)dataObject).scope)
					{
						case -2L:
							return (MigrationItemType)258;
						case -1L:
							return (MigrationItemType)94;
						case 0L:
							return (MigrationItemType)74;
						default:
							return type.GetMigrationType();
					}
				case RepositoryItemType.WorkflowEvent:
					// Event source 1 and 2 choose assignment and attribute event types; 0 or any
					// other value gives WFEvent.
					switch (((wfevent)dataObject).wfeventsource)
					{
						case 1:
							return MigrationItemType.WFEventAssignment;
						case 2:
							return MigrationItemType.WFEventAttribute;
						case 0:
						default:
							return MigrationItemType.WFEvent;
					}

				default:
					return type.GetMigrationType();
			}
		}
	}
}
