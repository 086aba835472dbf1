using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	///  Defines the packets that will be shared between the source and target PRF's, for each department you have data for
	/// </summary>
	[Serializable]
	public sealed class prfpacketxdept : DataObject
	{
		#region Data Member Declarations
		// Declare the member variables that are used to store the corresponding columns of data.
		private long _dptnum;
		private long _prfpacketnum;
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
		public long dptnum
		{
			get { return _dptnum; }
			// The name string must match the column name so the change is recorded against the
			// right column.
			set { this.setFieldIfDifferent<long>(ref this._dptnum, value, "dptnum"); }
		}
		// DataObject and IDataObject member
		public long prfpacketnum
		{
			get { return _prfpacketnum; }
			set { this.setFieldIfDifferent<long>(ref this._prfpacketnum, value, "prfpacketnum"); }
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
					_tableName = typeof(prfpacketxdept).Name;
				}
				return _tableName;
			}
		}

		// DataObject member
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Every column defined in initTableDef needs a MapColumn line here, or it is never
			// read or written.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _dptnum, prfpacketxdept.Columns.DPTNUM);
				objectMapper.MapColumn(ref _prfpacketnum, prfpacketxdept.Columns.PRFPACKETNUM);
				objectMapper.MapColumn(ref _flags, prfpacketxdept.Columns.FLAGS);
			});
		}

		// DataObject member
		public override void SetMaxnumKey(string dataSourceName) {
		}

		// DataObject member
		public override bool UseNonStandardKeyGeneration
		{
			// Standard key path. SetMaxnumKey is empty, and with no primary column there is no key
			// to generate.
			get { return false; }
		}

		#endregion // DataObject and IDataObject Members

		public prfpacketxdept() : base() { }

		#region Schema
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		// This method statically initializes the prfpacketxdept table.
		internal static TableDefinition initTableDef() {
			// No column is marked primary, so the schema does not stop the same department and
			// packet pair from being stored twice.
			ColumnDefinition[] columnDefs = new ColumnDefinition[3] {
				new ColumnDefinition("dptnum", DataType.Integer) {
					Property = "_dptnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}, // dptnum
				new ColumnDefinition("prfpacketnum", DataType.Integer) {
					Property = "_prfpacketnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}, // prfpacketnum
				new ColumnDefinition("flags", DataType.Integer) {
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}, // flags
			}; // columnList;
			// Non-unique index on dptnum only, for finding all packets of one department. Lookups
			// by prfpacketnum are not indexed.
			IndexDefinition[] indexDefs = new IndexDefinition[1] { 
				new IndexDefinition("prfpacketxdept1", new ColumnDefinition[1] { 
				columnDefs[0], // dptnum
				}, DbSpace.DATA) { } // index
				}; // indexList
			return new TableDefinition(
				tableName: "prfpacketxdept",
				columns: columnDefs,
				indexes: indexDefs,
				dbspace: DbSpace.DATA,
				dataObjectType: typeof(prfpacketxdept),
				schemaName: "dranerel");
		} // InitTableDef

		// This class provides simple references to the database column names for
		// the prfpacketxdept table.
		public static class Columns
		{
			public static readonly IntegerColumn DPTNUM = DatabaseColumn.Create<IntegerColumn>("dptnum", _tableDef);
			public static readonly IntegerColumn PRFPACKETNUM = DatabaseColumn.Create<IntegerColumn>("prfpacketnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DPTNUM, PRFPACKETNUM, FLAGS });
		} // Columns

		// This class provides a way for modules to enumerate the column names in the table independent of the corresponding column objects.
		public static class ColumnNames
		{
			public const string DPTNUM = "dptnum";
			public const string PRFPACKETNUM = "prfpacketnum";
			public const string FLAGS = "flags";
		} // Column Names
		#endregion // Schema

	} // Class prfpacketxdept
} // Namespace FenteLor
