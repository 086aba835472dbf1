/*
 * Maps rows of the exportmgrxgroup table, each holding only a pair of exportmgrnum and
 * exportgroupnum values; both columns share names with the key columns of exportmanager and
 * exportgroupkey in this document. The two columns together form the primary key and its one
 * index, described by a static definition built once by initTableDef. InitializeColumns binds the
 * two fields to their Columns entries, and SetMaxnumKey is empty, so both values of a new row must
 * be set by the caller.
 */
#pragma warning disable CS1591
using System;

using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor 
{
	/// <summary>
	/// Table/Class that represents exportmgrxgroup records/objects.
	/// </summary>
	[Serializable]
	public sealed class exportmgrxgroup : DataObject
	{
		#region Private Column Variables

		// Primary Key Column
		private global::System.Int64 _exportmgrnum;

		/// <summary>
		/// Second half of the composite key; together with _exportmgrnum it identifies the row.
		/// </summary>
		private global::System.Int64 _exportgroupnum;
		#endregion // Private Column Variables

		#region Constructors

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public exportmgrxgroup()
		{
		}

		#endregion // Constructors

		#region Data Object Implementation

		/// <summary>
		/// Gets the Table Definition for exportmgrxgroup.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the single static definition shared by all instances.
			return _tableDef;
		}

		#region Column Objects

		public global::System.Int64 exportmgrnum
		{
			get { return _exportmgrnum; }
			// Setters pass the field by reference with the column name used in initTableDef and
			// ColumnNames.
			set { this.setFieldIfDifferent(ref _exportmgrnum, value, "exportmgrnum"); }
		}

		public global::System.Int64 exportgroupnum
		{
			get { return _exportgroupnum; }
			set { this.setFieldIfDifferent(ref _exportgroupnum, value, "exportgroupnum"); }
		}

		#endregion // Column Objects

		#endregion // Data Object Implementation

		#region Table Name
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Follows the class name and yields "exportmgrxgroup", apart from the literal
					// in initTableDef.
					_tableName = typeof(exportmgrxgroup).Name;
				}

				return _tableName;
			}
		}
		#endregion // Table Name

		#region Columns

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds the two key fields to their Columns entries; no other column exists to map.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _exportmgrnum, Columns.EXPORTMGRNUM);
				objectMapper.MapColumn(ref _exportgroupnum, Columns.EXPORTGROUPNUM);
			});
		}

		#endregion // Columns

		#region Max Keys Methods

		///<summary>
		/// Calculates and sets max num keys for the current object.
		///</summary>
		///<param name="dataSourceName">Data source associated with the maxnum key calculation.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// Returns false for every instance; with SetMaxnumKey empty and MaxNumKey 0, no key is
		/// assigned here.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;


		#endregion // Keys

#region Table Object Creation

		internal static TableDefinition initTableDef()
		{
			// Both columns are primary, and the index below picks them by position, so this array
			// order must match the index.
			ColumnDefinition[] colDefs = new ColumnDefinition[]
			{
				new ColumnDefinition("exportmgrnum", DataType.Integer)
				{
					Property = "_exportmgrnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("exportgroupnum", DataType.Integer)
				{
					Property = "_exportgroupnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};

			// Index exportmgrxgroup1 spans the whole row: exportmgrnum then exportgroupnum.
			IndexDefinition[] indexDefs = new[]
			{
				new IndexDefinition("exportmgrxgroup1", new[]{colDefs[0], colDefs[1]}, DbSpace.Data),
			};

			return new TableDefinition("exportmgrxgroup", colDefs, indexDefs, DbSpace.Data, typeof(exportmgrxgroup), "dranerel");
		}

		#endregion // Table Object Creation

		#region Static Members

		public static class Columns
		{
			/// <summary>
			/// Reads exportmgrxgroup._tableDef; first use of Columns triggers the outer static
			/// initializer, so the definition is already built.
			/// </summary>
			public static readonly IntegerColumn EXPORTMGRNUM = DatabaseColumn.Create<IntegerColumn>("exportmgrnum", _tableDef);
			public static readonly IntegerColumn EXPORTGROUPNUM = DatabaseColumn.Create<IntegerColumn>("exportgroupnum", _tableDef);
			/// <summary>
			/// All lists both columns in colDefs order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EXPORTMGRNUM, EXPORTGROUPNUM });
		}

		public static class ColumnNames
		{
			public const string EXPORTMGRNUM = "exportmgrnum";
			public const string EXPORTGROUPNUM = "exportgroupnum";
		}

		/// <summary>
		/// Static, so the definition is built once on first use of the type and shared by all
		/// instances.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Null until TableName is first read.
		/// </summary>
		private static string _tableName;
		#endregion // Static Members
	}
}
#pragma warning restore CS1591
