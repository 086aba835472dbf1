using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	///  ProductionFileMaintenance:  Packet Category table for each enviromnent (eg Clinical, RCM)
	/// </summary>
	[Serializable]
	public sealed class prfpacketcategory : DataObject
	{
		#region Data Member Declarations
		// Declare the member variables that are used to store the corresponding columns of data.
		private long _prfpacketcatnum;
		/// <summary>
		/// Starts at the library's default string rather than null, so a new row that never sets a
		/// name still maps a value.
		/// </summary>
		private string _prfpacketcatname = Default.ONBASE_DEFAULT_STRING;
		private long _flags;

		#endregion // Data Member Declarations

		#region DataObject and IDataObject Members
		// DataObject and IDataObject member
		private static string _tableName;
		/// <summary>
		/// Returns the one table definition shared by every instance, built once when the type is
		/// first used.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		// DataObject and IDataObject member
		public long prfpacketcatnum
		{
			get { return _prfpacketcatnum; }
			// The string passed here has to stay equal to the column name so that change tracking
			// reports the right column.
			set { this.setFieldIfDifferent<long>(ref this._prfpacketcatnum, value, "prfpacketcatnum"); }
		}
		// DataObject and IDataObject member
		public string prfpacketcatname
		{
			get { return _prfpacketcatname; }
			set { this.setFieldIfDifferent<string>(ref this._prfpacketcatname, value, "prfpacketcatname"); }
		}
		// DataObject and IDataObject member
		public long flags
		{
			get { return _flags; }
			set { this.setFieldIfDifferent<long>(ref this._flags, value, "flags"); }
		}

		// DataObject and IDataObject member
		public static string TableName
		{
			get {
				// Cached on first read. It relies on the class name matching the table name given
				// in initTableDef; renaming either one breaks that match.
				if (_tableName == null)
				{
					_tableName = typeof(prfpacketcategory).Name;
				}
				return _tableName;
			}
		}

		// DataObject member
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is bound by reference to its column object. A column added to
			// initTableDef also needs a line here, or it is never read or written.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _prfpacketcatnum, prfpacketcategory.Columns.PRFPACKETCATNUM);
				objectMapper.MapColumn(ref _prfpacketcatname, prfpacketcategory.Columns.PRFPACKETCATNAME);
				objectMapper.MapColumn(ref _flags, prfpacketcategory.Columns.FLAGS);
			});
		}

		// DataObject member
		public override void SetMaxnumKey(string dataSourceName) {
			// A key is drawn only while the row still has the default of 0. A key set by the
			// caller, or an earlier call, is kept, so calling this twice does not use up a second
			// key.
			if( prfpacketcatnum == 0 )
			{
				// The key comes from the shared legacy counter for packet categories in the named
				// data source, not from the database. That is why IsIdentity is false.
				prfpacketcatnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PRFPacketCategoryNum);
			}
		}

		// DataObject member
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#endregion // DataObject and IDataObject Members

		public prfpacketcategory() : base() { }

		#region Schema
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		// This method statically initializes the prfpacketcategory table.
		internal static TableDefinition initTableDef() {
			// The column order here is what Columns and the columnDefs[0] index entry refer to, so
			// reordering it changes which column the index covers.
			ColumnDefinition[] columnDefs = new ColumnDefinition[3] {
				new ColumnDefinition("prfpacketcatnum", DataType.Integer) {
					// Property names the private field, not the public property. It has to match
					// the field name exactly.
					Property = "_prfpacketcatnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 1288
				}, // prfpacketcatnum
				new ColumnDefinition("prfpacketcatname", DataType.Char, 255) {
					Property = "_prfpacketcatname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}, // prfpacketcatname
				new ColumnDefinition("flags", DataType.Integer) {
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}, // flags
			}; // columnList;
			// A unique index on the key column only; category names are not kept unique by the
			// schema.
			IndexDefinition[] indexDefs = new IndexDefinition[1] { 
				new IndexDefinition("prfpacketcategory1", new ColumnDefinition[1] { 
				columnDefs[0], // prfpacketcatnum
				}, DbSpace.DATA) { IsUnique = true } // index
				}; // indexList
			return new TableDefinition(
				tableName: "prfpacketcategory",
				columns: columnDefs,
				indexes: indexDefs,
				dbspace: DbSpace.DATA,
				dataObjectType: typeof(prfpacketcategory),
				schemaName: "dranerel");
		} // InitTableDef

		// This class provides simple references to the database column names for
		// the prfpacketcategory table.
		public static class Columns
		{
			public static readonly IntegerColumn PRFPACKETCATNUM = DatabaseColumn.Create<IntegerColumn>("prfpacketcatnum", _tableDef);
			public static readonly CharColumn PRFPACKETCATNAME = DatabaseColumn.Create<CharColumn>("prfpacketcatname", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PRFPACKETCATNUM, PRFPACKETCATNAME, FLAGS });
		} // Columns

		// This class provides a way for modules to enumerate the column names in the table independent of the corresponding column objects.
		public static class ColumnNames
		{
			public const string PRFPACKETCATNUM = "prfpacketcatnum";
			public const string PRFPACKETCATNAME = "prfpacketcatname";
			public const string FLAGS = "flags";
		} // Column Names
		#endregion // Schema

	} // Class prfpacketcategory
} // Namespace FenteLor
