using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	///  a file associated with a packet must be  completely defined.  A packet being placed in two categories
	///  will require two records, one for each category.  Adding a file to a category will cause the PRF to inject the
	///  associated packets.  This table will be mostly populated with packets that have no category
	/// </summary>
	[Serializable]
	public sealed class prfpacketxitem : DataObject
	{
		#region Data Member Declarations
		// Declare the member variables that are used to store the corresponding columns of data.
		private long _prfpacketnum;
		private long _itemnum;
		private long _typeofitem;
		private long _seqnum;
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
		public long itemnum
		{
			get { return _itemnum; }
			set { this.setFieldIfDifferent<long>(ref this._itemnum, value, "itemnum"); }
		}
		// DataObject and IDataObject member
		public long typeofitem
		{
			get { return _typeofitem; }
			set { this.setFieldIfDifferent<long>(ref this._typeofitem, value, "typeofitem"); }
		}
		// DataObject and IDataObject member
		public long seqnum
		{
			get { return _seqnum; }
			// The name string must match the column name so the change is recorded against the
			// right column.
			set { this.setFieldIfDifferent<long>(ref this._seqnum, value, "seqnum"); }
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
			// Cached on first read. It must stay equal to the table name given in initTableDef.
			get {
				if (_tableName == null)
				{
					_tableName = typeof(prfpacketxitem).Name;
				}
				return _tableName;
			}
		}

		// DataObject member
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Five fields are mapped to the five columns of initTableDef. A column added there
			// needs a matching line here.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _prfpacketnum, prfpacketxitem.Columns.PRFPACKETNUM);
				objectMapper.MapColumn(ref _itemnum, prfpacketxitem.Columns.ITEMNUM);
				objectMapper.MapColumn(ref _typeofitem, prfpacketxitem.Columns.TYPEOFITEM);
				objectMapper.MapColumn(ref _seqnum, prfpacketxitem.Columns.SEQNUM);
				objectMapper.MapColumn(ref _flags, prfpacketxitem.Columns.FLAGS);
			});
		}

		// DataObject member
		public override void SetMaxnumKey(string dataSourceName) {
		}

		// DataObject member
		public override bool UseNonStandardKeyGeneration
		{
			// Standard key path. SetMaxnumKey is empty and no column is primary, so no key is ever
			// generated for this table.
			get { return false; }
		}

		#endregion // DataObject and IDataObject Members

		public prfpacketxitem() : base() { }

		#region Schema
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		// This method statically initializes the prfpacketxitem table.
		internal static TableDefinition initTableDef() {
			// No primary column is defined. Rows with the same packet, item and type can repeat,
			// and nothing in the schema keeps seqnum unique within a packet.
			ColumnDefinition[] columnDefs = new ColumnDefinition[5] {
				new ColumnDefinition("prfpacketnum", DataType.Integer) {
					Property = "_prfpacketnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}, // prfpacketnum
				new ColumnDefinition("itemnum", DataType.Integer) {
					Property = "_itemnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}, // itemnum
				new ColumnDefinition("typeofitem", DataType.Integer) {
					Property = "_typeofitem",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}, // typeofitem
				new ColumnDefinition("seqnum", DataType.Integer) {
					Property = "_seqnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}, // seqnum
				new ColumnDefinition("flags", DataType.Integer) {
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}, // flags
			}; // columnList;
			// Non-unique index on prfpacketnum, so all items of one packet can be fetched
			// together. Lookups by itemnum are not indexed.
			IndexDefinition[] indexDefs = new IndexDefinition[1] { 
				new IndexDefinition("prfpacketxitem1", new ColumnDefinition[1] { 
				columnDefs[0], // prfpacketnum
				}, DbSpace.DATA) { } // index
				}; // indexList
			return new TableDefinition(
				tableName: "prfpacketxitem",
				columns: columnDefs,
				indexes: indexDefs,
				dbspace: DbSpace.DATA,
				dataObjectType: typeof(prfpacketxitem),
				schemaName: "dranerel");
		} // InitTableDef

		// This class provides simple references to the database column names for
		// the prfpacketxitem table.
		public static class Columns
		{
			/// <summary>
			/// These column objects read _tableDef, which the outer class has already built by the
			/// time this nested class is first used.
			/// </summary>
			public static readonly IntegerColumn PRFPACKETNUM = DatabaseColumn.Create<IntegerColumn>("prfpacketnum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn TYPEOFITEM = DatabaseColumn.Create<IntegerColumn>("typeofitem", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PRFPACKETNUM, ITEMNUM, TYPEOFITEM, SEQNUM, FLAGS });
		} // Columns

		// This class provides a way for modules to enumerate the column names in the table independent of the corresponding column objects.
		public static class ColumnNames
		{
			public const string PRFPACKETNUM = "prfpacketnum";
			public const string ITEMNUM = "itemnum";
			public const string TYPEOFITEM = "typeofitem";
			public const string SEQNUM = "seqnum";
			public const string FLAGS = "flags";
		} // Column Names
		#endregion // Schema

	} // Class prfpacketxitem
} // Namespace FenteLor
