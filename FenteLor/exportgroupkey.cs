/*
 * Maps rows of the exportgroupkey table to objects: each instance holds one row's three columns in
 * private fields, and a single static table definition built by initTableDef describes the
 * columns, the two-column primary key and its index. InitializeColumns binds each field to its
 * entry in the nested Columns class for reading rows, while Columns and ColumnNames give typed and
 * string references to the same columns. SetMaxnumKey leaves both key fields untouched, so a new
 * row's key values must come from the caller.
 */
#pragma warning disable CS1591
using System;

using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor 
{
	/// <summary>
	/// Table/Class that represents exportgroupkey records/objects.
	/// </summary>
	[Serializable]
	public sealed class exportgroupkey : DataObject
	{
		#region Private Column Variables

		// Primary Key Column
		private global::System.Int64 _exportgroupnum;

		/// <summary>
		/// Second half of the composite primary key together with _exportgroupnum; initTableDef
		/// marks both columns IsPrimary.
		/// </summary>
		private global::System.Int64 _keytypenum;

		// Nullable Columns
		private global::System.String _defaultvalue = Default.ONBASE_DEFAULT_STRING;
		#endregion // Private Column Variables

		#region Constructors

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public exportgroupkey()
		{
		}

		#endregion // Constructors

		#region Data Object Implementation

		/// <summary>
		/// Gets the Table Definition for exportgroupkey.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the one static definition, so every instance reports the same object.
			return _tableDef;
		}

		#region Column Objects

		public global::System.Int64 exportgroupnum
		{
			get { return _exportgroupnum; }
			// Each setter passes the backing field by reference with the column name, spelled the
			// same as in initTableDef and ColumnNames.
			set { this.setFieldIfDifferent(ref _exportgroupnum, value, "exportgroupnum"); }
		}

		public global::System.Int64 keytypenum
		{
			get { return _keytypenum; }
			set { this.setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
		}

		public global::System.String defaultvalue
		{
			get { return _defaultvalue; }
			set { this.setFieldIfDifferent(ref _defaultvalue, value, "defaultvalue"); }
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
					// Taken from the class name, so it reads "exportgroupkey" and follows a rename
					// of the class, while the table name in initTableDef is a separate literal.
					_tableName = typeof(exportgroupkey).Name;
				}

				return _tableName;
			}
		}
		#endregion // Table Name

		#region Columns

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The lambda works on this instance's fields by reference; each field is paired with
			// the Columns entry of the same column, so a new column needs a line here as well as
			// in initTableDef and Columns.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _exportgroupnum, Columns.EXPORTGROUPNUM);
				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref _defaultvalue, Columns.DEFAULTVALUE);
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
		/// Returns false for every instance; with SetMaxnumKey empty and MaxNumKey 0 on every
		/// column, no key value is produced for this table.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;


		#endregion // Keys

#region Table Object Creation

		internal static TableDefinition initTableDef()
		{
			// Order matters here: the index below picks columns by array position, so colDefs[0]
			// and colDefs[1] must stay the two key columns.
			ColumnDefinition[] colDefs = new ColumnDefinition[]
			{
				new ColumnDefinition("exportgroupnum", DataType.Integer)
				{
					// Property names the private field as a string, so renaming _exportgroupnum
					// means changing this text too.
					Property = "_exportgroupnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("keytypenum", DataType.Integer)
				{
					Property = "_keytypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("defaultvalue", DataType.Char, 255)
				{
					Property = "_defaultvalue",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};

			// One index, exportgroupkey1, over the composite key in the order exportgroupnum then
			// keytypenum.
			IndexDefinition[] indexDefs = new[]
			{
				new IndexDefinition("exportgroupkey1", new[]{colDefs[0], colDefs[1]}, DbSpace.Data),
			};

			return new TableDefinition("exportgroupkey", colDefs, indexDefs, DbSpace.Data, typeof(exportgroupkey), "dranerel");
		}

		#endregion // Table Object Creation

		#region Static Members

		public static class Columns
		{
			/// <summary>
			/// These fields read exportgroupkey._tableDef; first use of Columns runs the outer
			/// class's static initializer, so the definition already exists when they are created.
			/// </summary>
			public static readonly IntegerColumn EXPORTGROUPNUM = DatabaseColumn.Create<IntegerColumn>("exportgroupnum", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly CharColumn DEFAULTVALUE = DatabaseColumn.Create<CharColumn>("defaultvalue", _tableDef);
			/// <summary>
			/// All lists the columns in the same order as colDefs.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EXPORTGROUPNUM, KEYTYPENUM, DEFAULTVALUE });
		}

		public static class ColumnNames
		{
			public const string EXPORTGROUPNUM = "exportgroupnum";
			public const string KEYTYPENUM = "keytypenum";
			public const string DEFAULTVALUE = "defaultvalue";
		}

		/// <summary>
		/// Static, so one definition is built on first use of the type and shared by all instances
		/// and by Columns.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Stays null until TableName is first read.
		/// </summary>
		private static string _tableName;
		#endregion // Static Members
	}
}
#pragma warning restore CS1591
