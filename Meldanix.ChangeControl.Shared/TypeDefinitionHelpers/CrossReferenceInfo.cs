using Meldanix.ChangeControl.Shared.Tags;
using Meldanix.Data;

using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
	/// <summary>
	/// Provides information about how to decide a cross reference table
	/// </summary>
	public sealed class CrossReferenceInfo
	{
		/// <summary>
		/// Creates a <see cref="CrossReferenceInfo"/> assuming a standard AnyWorks cross table, which has multiple FKs/links
		/// </summary>
		/// <remarks>
		/// A standard AnyWorks cross table is one where there are multiple FKs to the same table, and there is no explicit column used to map which FK is a parent
		/// </remarks>
		public static CrossReferenceInfo StandardTable(string crossTableName)
		{
			var table = TableTagManager.GetTableTags(crossTableName);
			var keyColumns = table.Columns.Where(c => c.Value.TagType == ImportExportTag.Link);
			var referenceColumns = table.Columns.Where(c => c.Value.TagType == ImportExportTag.Reference);

			// More than one link or reference column would make Single below ambiguous; if there
			// are none, Single throws InvalidOperationException instead.
			if (keyColumns.Count() > 1 || referenceColumns.Count() > 1)
			{
				throw new System.ArgumentException($"Cross table {crossTableName} has multiple linked or referenced tables.");
			}

			// Single throws when the table has no Link or no Reference column.
			DatabaseColumn linkColumn = keyColumns.Single().Value.Name;
			string referenceTable = referenceColumns.Single().Value.ReferencedTable.TableName;
			DatabaseColumn referenceColumn = referenceColumns.Single().Value.Name;

			return new CrossReferenceInfo(crossTableName, linkColumn, referenceTable, referenceColumn);
		}

		/// <summary>
		/// Creates a <see cref="CrossReferenceInfo"/> assuming a scoped cross table 
		/// </summary>
		/// <remarks>
		/// A scoped cross table is one where there are multiple FKs to the same table, and there is a column used to decide which FK is a parent
		/// </remarks>
		public static CrossReferenceInfo ScopedCrossTable(string crossTableName)
		{
			var table = TableTagManager.GetTableTags(crossTableName);
			var keyColumns = table.Columns.Where(c => c.Value.TagType == ImportExportTag.Link);
			var mapColumns = table.Columns.Where(c => c.Value.TagType == ImportExportTag.MapOnlyLink);

			// The map-only column tells which FK is the parent, so both must be unique.
			if (keyColumns.Count() > 1 || mapColumns.Count() > 1)
			{
				throw new System.ArgumentException("Cross table has multiple linked or referenced tables");
			}

			DatabaseColumn linkColumn = keyColumns.Single().Value.Name;
			DatabaseColumn referenceColumn = mapColumns.Single().Value.Name;
			string referenceTable = keyColumns.Single().Value.ReferencedTable.TableName;

			// The argument order differs from StandardTable: the map-only column becomes
			// LinkColumn, the Link column becomes ReferencingColumn, and the referenced table is
			// taken from the Link column.
			return new CrossReferenceInfo(crossTableName, referenceColumn, referenceTable, linkColumn);
		}

		/// <summary>
		/// The name of the cross table
		/// </summary>
		public string CrossTable { get; }
		/// <summary>
		/// The name of the column which links to the referenced (parent) object
		/// </summary>
		public DatabaseColumn LinkColumn { get; }
		/// <summary>
		/// The name of the referenced (parent) table
		/// </summary>
		public string ReferencedTable { get; }
		/// <summary>
		/// The name of the column which contains the identifier for the comparing table reference
		/// </summary>
		public DatabaseColumn ReferencingColumn { get; }

		/// <summary>
		/// The name of the column which contains the identifier for the referenced (parent) object
		/// </summary>
		public DatabaseColumn ReferencedIdColumn => TableTagManager.GetTableTags(ReferencedTable).GetMaxNumKeyColumn();

		/// <summary>
		/// The columns in the cross table that should not be exported as part of it
		/// </summary>
		public IReadOnlyCollection<string> ExcludedColumns { get; }

		/// <summary>
		/// The referencing column is always added to the exclusions; the set removes duplicates and
		/// compares by string form.
		/// </summary>
		private CrossReferenceInfo(string crossTable, DatabaseColumn linkColumn, string referencedTable, DatabaseColumn referencingColumn, IEnumerable<DatabaseColumn> excludedColumns)
		{
			CrossTable = crossTable;
			LinkColumn = linkColumn;
			ReferencedTable = referencedTable;
			ReferencingColumn = referencingColumn;
			var allExcluded = excludedColumns.Concat(Enumerable.Repeat(referencingColumn, 1));
			ExcludedColumns = new HashSet<string>(allExcluded.Select(c => c.ToString()));
		}

		/// <summary>
		/// Creates a <see cref="CrossReferenceInfo"/> with the <paramref name="linkColumn"/> being the foreign key referencing the parent and the <paramref name="referencingColumn"/> being the identifier in <paramref name="referencedTable"/> of this cross reference object (usually the value used in the link column)
		/// </summary>
		public CrossReferenceInfo(string crossTable, DatabaseColumn linkColumn, string referencedTable, DatabaseColumn referencingColumn) :
			this(crossTable, linkColumn, referencedTable, referencingColumn, Enumerable.Empty<DatabaseColumn>())
		{ }

		/// <summary>
		/// Returns a new instance excluding only columnName plus the referencing column; earlier
		/// exclusions are not carried over, so chained calls keep only the last one.
		/// </summary>
		public CrossReferenceInfo ExcludeColumn(DatabaseColumn columnName) => 
			new CrossReferenceInfo(CrossTable, LinkColumn, ReferencedTable, ReferencingColumn, Enumerable.Repeat(columnName, 1));
	}
}
