/*
 * Carries one changed item's action, name, table, id and type, fixed at construction, and turns
 * them into the text the logging writer prints.
 */
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.Configuration.ChangeRecorder
{
	public partial class ChangeEventItem : IChangeEventItem
	{
		private readonly ChangeType _type;
		private readonly string _itemName;
		private readonly string _tableName;
		private readonly long _itemId;
		private readonly MigrationItemType _typeID;

		public ChangeEventItem(ChangeType type, string itemName, string tableName, long itemId, MigrationItemType typeId)
		{
			_type = type;
			_itemName = itemName;
			_tableName = tableName;
			_itemId = itemId;
			_typeID = typeId;
		}

		public ChangeType GetChangeType()
		{
			return _type;
		}

		/// <summary>
		/// The text the logging writer writes for this item, in the form RepositoryItemChanged uses.
		/// </summary>
		public string GetEventDescription()
		{
			// Example: Insert on item "Widget" of type None with id 42 gives "Action taken on an
			// item.\nAction: Insert\nItem: None.Widget (42)"; the table name is not part of the
			// text.
			return string.Format("Action taken on an item.\nAction: {0}\nItem: {1}.{2} ({3})", GetChangeType().ToString(), GetTypeId(), GetItemName(), GetItemId());
		}
		public long GetItemId()
		{
			return _itemId;
		}

		public string GetItemName()
		{
			return _itemName;
		}

		public string GetTableName()
		{
			return _tableName;
		}

		public MigrationItemType GetTypeId()
		{
			return _typeID;
		}
	}
}
