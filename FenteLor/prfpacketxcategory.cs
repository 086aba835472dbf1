using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// a file associated with a packet category must be  completely defined.  A packet being placed in two categories
	/// will require two records, one for each category.  Adding a file to a category will cause the PRF to inject the
	/// associated packets.  This table is optional for installations that don't deal with packets
	/// </summary>
	[Serializable]
	public sealed class prfpacketxcategory : DataObject
	{
		#region Data Member Declarations
		// Declare the member variables that are used to store the corresponding columns of data.
		private long _prfpacketnum;
		private long _pfrpacketcatnum;
		private long _flags;

		#endregion // Data Member Declarations

		#region DataObject and IDataObject Members
		// DataObject and IDataObject member
		private static string _tableName;
		/// <summary>
		/// Returns the shared table definition built once by initTableDef.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		// DataObject and IDataObject member
		public long prfpacketnum
		{
			get { return _prfpacketnum; }
			// The name string must match the column name so the change is recorded against the
			// right column.
			set { this.setFieldIfDifferent<long>(ref this._prfpacketnum, value, "prfpacketnum"); }
		}
		// DataObject and IDataObject member
		public long pfrpacketcatnum
		{
			get { return _pfrpacketcatnum; }
			// The spelling pfrpacketcatnum is the real column name and must be kept in the field,
			// the property, the column definition, Columns and ColumnNames alike.
			set { this.setFieldIfDifferent<long>(ref this._pfrpacketcatnum, value, "pfrpacketcatnum"); }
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
				// Cached on first read. It must stay equal to the table name given in
				// initTableDef.
				if (_tableName == null)
				{
					_tableName = typeof(prfpacketxcategory).Name;
				}
				return _tableName;
			}
		}

		// DataObject member
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapping order follows the column order in initTableDef. Each defined column
			// needs a line here.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _prfpacketnum, prfpacketxcategory.Columns.PRFPACKETNUM);
				objectMapper.MapColumn(ref _pfrpacketcatnum, prfpacketxcategory.Columns.PFRPACKETCATNUM);
				objectMapper.MapColumn(ref _flags, prfpacketxcategory.Columns.FLAGS);
			});
		}

		// DataObject member
		public override void SetMaxnumKey(string dataSourceName) {
		}

		// DataObject member
		public override bool UseNonStandardKeyGeneration
		{
			// Standard key path. SetMaxnumKey assigns nothing, so both key columns must be set by
			// the caller before saving.
			get { return false; }
		}

		#endregion // DataObject and IDataObject Members

		public prfpacketxcategory() : base() { }

		#region Schema
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		// This method statically initializes the prfpacketxcategory table.
		internal static TableDefinition initTableDef() {
			// Both prfpacketnum and pfrpacketcatnum are marked primary. Together they form the
			// key, so one packet can appear once per category.
			ColumnDefinition[] columnDefs = new ColumnDefinition[3] {
				new ColumnDefinition("prfpacketnum", DataType.Integer) {
					Property = "_prfpacketnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				}, // prfpacketnum
				new ColumnDefinition("pfrpacketcatnum", DataType.Integer) {
					Property = "_pfrpacketcatnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				}, // pfrpacketcatnum
				new ColumnDefinition("flags", DataType.Integer) {
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}, // flags
			}; // columnList;
			// Non-unique index on prfpacketnum alone. It serves lookups of all categories for one
			// packet; uniqueness comes only from the two-column primary key.
			IndexDefinition[] indexDefs = new IndexDefinition[1] { 
				new IndexDefinition("prfpacketxcategory1", new ColumnDefinition[1] { 
				columnDefs[0], // prfpacketnum
				}, DbSpace.DATA) { } // index
				}; // indexList
			return new TableDefinition(
				tableName: "prfpacketxcategory",
				columns: columnDefs,
				indexes: indexDefs,
				dbspace: DbSpace.DATA,
				dataObjectType: typeof(prfpacketxcategory),
				schemaName: "dranerel");
		} // InitTableDef

		// This class provides simple references to the database column names for
		// the prfpacketxcategory table.
		public static class Columns
		{
			public static readonly IntegerColumn PRFPACKETNUM = DatabaseColumn.Create<IntegerColumn>("prfpacketnum", _tableDef);
			public static readonly IntegerColumn PFRPACKETCATNUM = DatabaseColumn.Create<IntegerColumn>("pfrpacketcatnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PRFPACKETNUM, PFRPACKETCATNUM, FLAGS });
		} // Columns

		// This class provides a way for modules to enumerate the column names in the table independent of the corresponding column objects.
		public static class ColumnNames
		{
			public const string PRFPACKETNUM = "prfpacketnum";
			public const string PFRPACKETCATNUM = "pfrpacketcatnum";
			public const string FLAGS = "flags";
		} // Column Names
		#endregion // Schema

	} // Class prfpacketxcategory
} // Namespace FenteLor
