using Meldanix.ChangeControl.Shared.Tags;
using Meldanix.Common.Core.ChangeControl;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Meldanix.ChangeControl.Shared
{
	/// <summary>
	/// A class to represent the connection between a type and a PackageContent row.
	/// </summary>
	public class ConditionalLinkDefinition
	{
		/// <summary>
		/// Defines how the conditional link handles importing each linked row.
		/// </summary>
		public enum ImportBehavior
		{
			/// <summary>
			/// During import the package content row should be ignored and
			/// should not be inserted or updated.
			/// </summary>
			DoNothing,

			/// <summary>
			/// During import the package content row should be created and
			/// linked to the source type.
			/// </summary>
			CreateLinkedType
		}

		internal string LinkedTable { get; }
		internal string TypeColumnName { get; }
		internal string IdColumnName { get; }

		/// <summary>
		/// Whether the linked table, type column and id column are set and at least one link target was added.
		/// </summary>
		public bool IsConfigured => StringUtils.IsNotNullOrEmpty(LinkedTable)
			&& StringUtils.IsNotNullOrEmpty(TypeColumnName)
			&& StringUtils.IsNotNullOrEmpty(IdColumnName)
			&& _linkTargets.HasItems();

		internal ImportBehavior Behavior { get; }

		private class ConditionalLinkTarget
		{
			internal string TypeColumnValue { get; }
			internal string SourceTable { get; }

			internal ConditionalLinkTarget(string sourceTable, string correspondingTypeColumnValue)
			{
				SourceTable = sourceTable;
				TypeColumnValue = correspondingTypeColumnValue;
			}
		}

		/// <summary>
		/// Link targets are kept in insertion order and duplicates are not filtered, so adding the
		/// same target twice yields duplicate instances.
		/// </summary>
		private List<ConditionalLinkTarget> _linkTargets = new List<ConditionalLinkTarget>();
		internal ConditionalLinkDefinition() { }

		/// <summary>
		/// Represents a conditional link such as:
		/// LifecycleKeywordOptions.ParentType == 1 REFERENCES KeywordTypes.KeywordTypeId where
		/// tableName = KeywordTypes, typeColumnName = LifecycleKeywordOptions.ParentType, idColumnName = LifecycleKeywordOptions.ParentID
		/// </summary>
		public ConditionalLinkDefinition(string tableName, string typeColumnName, string idColumnName, ImportBehavior behavior)
		{
			LinkedTable = tableName;
			TypeColumnName = typeColumnName;
			IdColumnName = idColumnName;
			Behavior = behavior;
		}

		/// <summary>
		/// Adds a link instance to the Definition. This will only allow enum types to represent the instance column values.
		/// </summary>
		/// <typeparam name="T">The Enum instance type.</typeparam>
		/// <param name="linkedTable">The table name to represent the SourceTableName column value.</param>
		/// <param name="correspondingTypeColumnValue">The T instance to represent the ParentType column value.</param>
		public void AddLinkedType<T>(string linkedTable, T correspondingTypeColumnValue)
			where T : Enum
		{
			// The "D" format writes the enum's numeric value, for example an enum member equal to
			// 1 is stored as "1", which is how the type column is matched.
			_linkTargets.Add(new ConditionalLinkTarget(linkedTable, correspondingTypeColumnValue.ToString("D",
				CultureInfo.InvariantCulture)));
		}

		/// <summary>
		/// Adds a link instance to the Definition. This will require the consuming module to know
		/// the fairly undocumented non-enum representation of the key columns, hence the above
		/// overload specifying enum types exclusively.
		/// </summary>
		/// <param name="linkedTable">The table name to represent the SourceTableName column value.</param>
		/// <param name="typeColumnValue">A value representing the ParentType column value.</param>
		public void AddLinkedType(string linkedTable, string typeColumnValue)
		{
			_linkTargets.Add(new ConditionalLinkTarget(linkedTable, typeColumnValue));
		}

		/// <summary>
		/// Gets the instances contained in the supplied exported items lookup.
		/// </summary>
		/// <param name="exportedItems">A lookup of exported package content rows of the target table.</param>
		/// <returns>The link instances found for the exported rows.</returns>
		public IEnumerable<ConditionalLinkInstance> GetLinkInstances(ILookup<string, IEGenericDataObject> exportedItems)
		{
			// A source table without a max-num-key column, or missing from the lookup, is skipped
			// silently, so an empty result may mean either case.
			var instances = new List<ConditionalLinkInstance>();

			foreach (ConditionalLinkTarget linkTarget in _linkTargets)
			{
				if (TableTagManager.GetTableTags(linkTarget.SourceTable)
					.TryGetMaxNumKeyColumn(out var primaryKey)
					&& exportedItems.Contains(linkTarget.SourceTable))
				{
					foreach (IEGenericDataObject row in exportedItems[linkTarget.SourceTable]
						.Where(row => !row.IsMapOnly))
					{
						string sourceId = row.GetColumnAsString(primaryKey);

						// The identifier addresses a linked-table row by both the type column
						// value and the source row's key, for example a type column of "1" and an
						// id column holding the source id.
						var identifier = new ObjectIdentifier(LinkedTable);
						identifier.AddColumn(TypeColumnName, linkTarget.TypeColumnValue);
						identifier.AddColumn(IdColumnName, sourceId);

						// The reference points back at the source row's table by its max-num key
						// through the id column.
						var condRef = new ConditionalReference()
						{
							ReferencedType = ConditionalReference.ReferenceType.MaxNumKey,
							ReferencedTable = row.TableName,
							ColumnName = IdColumnName
						};

						instances.Add(new ConditionalLinkInstance(identifier, condRef, row));
					}
				}
			}

			return instances;
		}
	}

	/// <summary>
	/// An instance of the ConditionalLink - providing the object identifer found in the export and the source row in the
	/// PropertiesDependencies document, and the data being transferred to the linked table.
	/// </summary>
	public class ConditionalLinkInstance
	{
		/// <summary>
		/// The ObjectIdentifier specifying the row in a linked table that the reference points to.
		/// </summary>
		public ObjectIdentifier Identifier { get; set; }

		/// <summary>
		/// The ConditionalReference pointing out the referenced row in the ImportExportTableMapping or similar.
		/// </summary>
		public ConditionalReference ReferenceToLinkedRow { get; set; }

		/// <summary>
		/// The data object that is being linked to.
		/// </summary>
		public IEGenericDataObject LinkedRow { get; set; }

		internal ConditionalLinkInstance(ObjectIdentifier ident, ConditionalReference condRef, IEGenericDataObject row)
		{
			Identifier = ident;
			ReferenceToLinkedRow = condRef;
			LinkedRow = row;
		}
	}
}
