/*
 * Maps rows of the exportmanagerkey table to objects: each instance keeps one row's three columns
 * in private fields, and a static definition built by initTableDef describes the columns, the
 * two-column primary key and its index. InitializeColumns ties each field to the matching Columns
 * entry for reading rows, and Columns and ColumnNames offer typed and string references to the
 * same columns. SetMaxnumKey does nothing, so both key values of a new row come from the caller.
 */
#pragma warning disable CS1591
using System;

using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor 
{
	/// <summary>
	/// Table/Class that represents exportmanagerkey records/objects.
	/// </summary>
	[Serializable]
	public sealed class exportmanagerkey : DataObject
	{
		#region Private Column Variables

		// Primary Key Column
		private global::System.Int64 _exportmgrnum;

		/// <summary>
		/// Pairs with _exportmgrnum to form the composite primary key; both columns are IsPrimary
		/// in initTableDef.
		/// </summary>
		private global::System.Int64 _keytypenum;

		// Nullable Columns
		private global::System.String _defaultvalue = Default.ONBASE_DEFAULT_STRING;
		#endregion // Private Column Variables

		#region Constructors

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public exportmanagerkey()
		{
		}

		#endregion // Constructors

		#region Data Object Implementation

		/// <summary>
		/// Gets the Table Definition for exportmanagerkey.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the shared static definition, the same object for every instance.
			return _tableDef;
		}

		#region Column Objects

		public global::System.Int64 exportmgrnum
		{
			get { return _exportmgrnum; }
			// Setters hand the backing field by reference and the column name, matching the names
			// used in initTableDef and ColumnNames.
			set { this.setFieldIfDifferent(ref _exportmgrnum, value, "exportmgrnum"); }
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
					// Follows the class name, so it yields "exportmanagerkey"; the literal in
					// initTableDef is kept separately.
					_tableName = typeof(exportmanagerkey).Name;
				}

				return _tableName;
			}
		}
		#endregion // Table Name

		#region Columns

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is paired with its Columns entry; adding a column needs a line here as
			// well as in initTableDef and Columns.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _exportmgrnum, Columns.EXPORTMGRNUM);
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
		/// Returns false for every instance; with MaxNumKey 0 on all columns and SetMaxnumKey
		/// empty, nothing here assigns a key.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;


		#endregion // Keys

#region Table Object Creation

		internal static TableDefinition initTableDef()
		{
			// The index below selects columns by position, so the two key columns must stay first
			// and second in this array.
			ColumnDefinition[] colDefs = new ColumnDefinition[]
			{
				new ColumnDefinition("exportmgrnum", DataType.Integer)
				{
					// Property holds the private field's name as text, so renaming _exportmgrnum
					// means editing this string.
					Property = "_exportmgrnum",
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

			// Index exportmanagerkey1 covers the composite key in the order exportmgrnum then
			// keytypenum.
			IndexDefinition[] indexDefs = new[]
			{
				new IndexDefinition("exportmanagerkey1", new[]{colDefs[0], colDefs[1]}, DbSpace.Data),
			};

			return new TableDefinition("exportmanagerkey", colDefs, indexDefs, DbSpace.Data, typeof(exportmanagerkey), "dranerel");
		}

		#endregion // Table Object Creation

		#region Static Members

		public static class Columns
		{
			/// <summary>
			/// These read exportmanagerkey._tableDef; first use of Columns runs the outer class's
			/// static initializer first, so the definition is never missing here.
			/// </summary>
			public static readonly IntegerColumn EXPORTMGRNUM = DatabaseColumn.Create<IntegerColumn>("exportmgrnum", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly CharColumn DEFAULTVALUE = DatabaseColumn.Create<CharColumn>("defaultvalue", _tableDef);
			/// <summary>
			/// All keeps the same column order as colDefs.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EXPORTMGRNUM, KEYTYPENUM, DEFAULTVALUE });
		}

		public static class ColumnNames
		{
			public const string EXPORTMGRNUM = "exportmgrnum";
			public const string KEYTYPENUM = "keytypenum";
			public const string DEFAULTVALUE = "defaultvalue";
		}

		/// <summary>
		/// Static, so one definition is built on first use of the type and shared by every
		/// instance.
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
