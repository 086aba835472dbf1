using System;
using System.Collections.Generic;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Configuration.Repository;
using Meldanix.Data;

namespace Meldanix.Core.Configuration.ChangeTracking
{
	/// <summary>
	/// What a change record needs to know of a repository item type: the table its rows live in
	/// and the migration type the change is filed under.
	/// </summary>
	internal static class RepositoryItemTypeChangeExtensions
	{
		/// <summary>
		/// The data object type each item type's handler is declared with (its RepositoryItem
		/// attribute); the first declaration of an item type wins.
		/// </summary>
		private static readonly Lazy<Dictionary<RepositoryItemType, Type>> _dataObjectTypes =
			new Lazy<Dictionary<RepositoryItemType, Type>>(() =>
			{
				var map = new Dictionary<RepositoryItemType, Type>();
				foreach (Type type in typeof(RepositoryItemAttribute).Assembly.GetTypes())
				{
					foreach (RepositoryItemAttribute attribute in type.GetCustomAttributes(typeof(RepositoryItemAttribute), true))
					{
						if (attribute.DataObjectType != null && !map.ContainsKey(attribute.ItemType))
						{
							map.Add(attribute.ItemType, attribute.DataObjectType);
						}
					}
				}
				return map;
			});

		/// <summary>
		/// The table of the data object type the item type's handler is declared with, or an
		/// empty string when no handler declares the item type.
		/// </summary>
		public static string GetTable(this RepositoryItemType itemType)
		{
			Type dataObjectType;
			if (!_dataObjectTypes.Value.TryGetValue(itemType, out dataObjectType))
			{
				return string.Empty;
			}
			DataObject row = (DataObject)Activator.CreateInstance(dataObjectType);
			return TableDefinitionManager.GetTableDefinition(row).TableName;
		}

		/// <summary>
		/// The migration type of the item type: the repository's business object map first, then
		/// the migration type of the same name, else Unknown.
		/// </summary>
		public static MigrationItemType GetMigrationType(this RepositoryItemType itemType)
		{
			MigrationItemType migrationType;
			if (Meldanix.Configuration.Repository.RepositoryItemExtensions.RepoItemToBusinessObjectMap.TryGetValue(itemType, out migrationType))
			{
				return migrationType;
			}
			return Enum.TryParse(itemType.ToString(), out migrationType) ? migrationType : MigrationItemType.Unknown;
		}
	}
}
