/*
 * Maps one row of the lbexceptfields table to a serializable object with ten columns, each kept in
 * a private field behind a property whose setter passes the value and column name to
 * setFieldIfDifferent. initTableDef builds the static TableDefinition once and places the table
 * and its three indexes in DbSpace.DEVELOPER5 under the dranerel schema. The nested Columns
 * descriptors are created against that definition, and InitializeColumns binds the fields to them
 * by reference, so the field names, descriptors, ColumnNames constants and Property strings must
 * all agree. SetMaxnumKey draws exceptfieldnum from the legacy key generator only while it is 0.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// lbexceptfields table for IntelliCheck and IntelliCheckRAS.
	/// </summary>
	[Serializable]
	public sealed class lbexceptfields : DataObject
	{
		#region Properties

		/// <summary>
		/// Unique ID for row in lbexceptfields.
		/// </summary>
		public long exceptfieldnum {
			get {
				return _exceptfieldnum;
			}
			set {
				// The column name given here must match Columns, ColumnNames and initTableDef, and
				// every setter below follows the same pattern.
				this.setFieldIfDifferent(ref this._exceptfieldnum, value, "exceptfieldnum");
			}
		}

		/// <summary>
		/// Exception Record ID, to link to exceptinfo table.
		/// </summary>
		public long exceptinfonum {
			get {
				return _exceptinfonum;
			}
			set {
				this.setFieldIfDifferent(ref this._exceptinfonum, value, "exceptinfonum");
			}
		}

		/// <summary>
		/// The ID of the field. Relates to lbfields.fieldid.
		/// </summary>
		public long fieldid {
			get {
				return _fieldid;
			}
			set {
				this.setFieldIfDifferent(ref this._fieldid, value, "fieldid");
			}
		}

		/// <summary>
		/// Value of the field.
		/// </summary>
		public string fieldvalue {
			get {
				return _fieldvalue;
			}
			set {
				this.setFieldIfDifferent(ref this._fieldvalue, value, "fieldvalue");
			}
		}

		/// <summary>
		/// The type of key that this field is used for. Unused in ColorCheck.
		/// </summary>
		public long keytypenum {
			get {
				return _keytypenum;
			}
			set {
				this.setFieldIfDifferent(ref this._keytypenum, value, "keytypenum");
			}
		}

		/// <summary>
		/// Field flags.
		/// </summary>
		public long flags {
			get {
				return _flags;
			}
			set {
				this.setFieldIfDifferent(ref this._flags, value, "flags");
			}
		}

		/// <summary>
		/// Field's scanline ID.
		/// </summary>
		public long scanlineid {
			get {
				return _scanlineid;
			}
			set {
				this.setFieldIfDifferent(ref this._scanlineid, value, "scanlineid");
			}
		}

		/// <summary>
		/// Exception text box item number.
		/// </summary>
		public long itemnum {
			get {
				return _itemnum;
			}
			set {
				this.setFieldIfDifferent(ref this._itemnum, value, "itemnum");
			}
		}

		/// <summary>
		/// Exception type. 
		/// </summary>
		public long exceptiontype {
			get {
				return _exceptiontype;
			}
			set {
				this.setFieldIfDifferent(ref this._exceptiontype, value, "exceptiontype");
			}
		}

		/// <summary>
		/// Exception ID. Populated with values from lbcontrolstatus.conststatusnum.
		/// </summary>
		public long controlstatus {
			get {
				return _controlstatus;
			}
			set {
				this.setFieldIfDifferent(ref this._controlstatus, value, "controlstatus");
			}
		}

		/// <summary>
		/// The descriptors read the outer class's _tableDef, so the outer static initializer, and
		/// with it initTableDef, has run before any of them is created.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn EXCEPTFIELDNUM = DatabaseColumn.Create<IntegerColumn>("exceptfieldnum", _tableDef);
			public static readonly IntegerColumn EXCEPTINFONUM = DatabaseColumn.Create<IntegerColumn>("exceptinfonum", _tableDef);
			public static readonly IntegerColumn FIELDID = DatabaseColumn.Create<IntegerColumn>("fieldid", _tableDef);
			public static readonly CharColumn FIELDVALUE = DatabaseColumn.Create<CharColumn>("fieldvalue", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn SCANLINEID = DatabaseColumn.Create<IntegerColumn>("scanlineid", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn EXCEPTIONTYPE = DatabaseColumn.Create<IntegerColumn>("exceptiontype", _tableDef);
			public static readonly IntegerColumn CONTROLSTATUS = DatabaseColumn.Create<IntegerColumn>("controlstatus", _tableDef);

			/// <summary>
			/// Lists all ten descriptors in the same order as the columns array in initTableDef; a
			/// new column belongs here, in the mapper and in the definition.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EXCEPTFIELDNUM, EXCEPTINFONUM, FIELDID, FIELDVALUE, KEYTYPENUM, FLAGS, SCANLINEID, ITEMNUM, EXCEPTIONTYPE, CONTROLSTATUS });
		}

		public static class ColumnNames
		{
			public const string EXCEPTFIELDNUM = "exceptfieldnum";
			public const string EXCEPTINFONUM = "exceptinfonum";
			public const string FIELDID = "fieldid";
			public const string FIELDVALUE = "fieldvalue";
			public const string KEYTYPENUM = "keytypenum";
			public const string FLAGS = "flags";
			public const string SCANLINEID = "scanlineid";
			public const string ITEMNUM = "itemnum";
			public const string EXCEPTIONTYPE = "exceptiontype";
			public const string CONTROLSTATUS = "controlstatus";
		}

		public static string TableName
		{
			get
			{
				// Cached on first read; the value is the class name, lbexceptfields, which matches
				// the table name given to TableDefinition.
				if (_tableName == null)
				{
					_tableName = typeof(lbexceptfields).Name;
				}
				return _tableName;
			}
		}

		#endregion

		#region Member Variables

		/// <summary>
		/// One definition is built when the type is initialized and shared by all instances and by
		/// the Columns descriptors.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Key 0 marks the row as unassigned for SetMaxnumKey, and the other numeric fields also
		/// start at 0.
		/// </summary>
		private long _exceptfieldnum = 0;
		private long _exceptinfonum = 0;
		long _fieldid = 0;
		/// <summary>
		/// The string starts from the shared value in FenteLor.Common.Default rather than the
		/// language default.
		/// </summary>
		private string _fieldvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _keytypenum = 0;
		private long _flags = 0;
		private long _scanlineid = 0;
		private long _itemnum = 0;
		private long _exceptiontype = 0;
		private long _controlstatus = 0;
		private static string _tableName;

		#endregion

		#region Constructor

		public lbexceptfields()
			: base()
		{
		}

		#endregion
		#region methods

		/// <summary>
		/// Returns the shared static definition, so every instance reports the same object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Binds each private field by reference to its descriptor, so the binding is to the fields
		/// and not to the property setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// The order mirrors the columns array in initTableDef; a column left out here has
				// no field bound to it.
				objectMapper.MapColumn(ref this._exceptfieldnum, Columns.EXCEPTFIELDNUM);
				objectMapper.MapColumn(ref this._exceptinfonum, Columns.EXCEPTINFONUM);
				objectMapper.MapColumn(ref this._fieldid, Columns.FIELDID);
				objectMapper.MapColumn(ref this._fieldvalue, Columns.FIELDVALUE);
				objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
				objectMapper.MapColumn(ref this._scanlineid, Columns.SCANLINEID);
				objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref this._exceptiontype, Columns.EXCEPTIONTYPE);
				objectMapper.MapColumn(ref this._controlstatus, Columns.CONTROLSTATUS);
			});
		}

		/// <summary>
		/// Assigns the key from KeyGenerator.GenerateLegacyKey, using the LBExceptFields legacy
		/// key, only when exceptfieldnum is still 0. A preset key is kept, and repeated calls draw
		/// no further keys.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (exceptfieldnum == 0)
			{
				// Assigns through the property, so the change goes through setFieldIfDifferent.
				exceptfieldnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LBExceptFields);
			}
		}

		/// <summary>
		/// Fixed at false for this table; SetMaxnumKey is the only place in this class that assigns
		/// a key.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;

		#endregion
		#region TableDefinition
		/// <summary>
		/// Builds ten column definitions whose Property strings name the private backing fields,
		/// then three indexes that refer to columns by array position.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[10];
			columns[0] = new ColumnDefinition("exceptfieldnum", DataType.Integer);
			columns[0].Property = "_exceptfieldnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// Only the primary key column has a nonzero MaxNumKey; the other nine set it to 0.
			columns[0].MaxNumKey = 124;
			columns[1] = new ColumnDefinition("exceptinfonum", DataType.Integer);
			columns[1].Property = "_exceptinfonum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("fieldid", DataType.Integer);
			columns[2].Property = "_fieldid";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			// fieldvalue is the only Char column here, with a declared width of 250; the other
			// nine are Integer.
			columns[3] = new ColumnDefinition("fieldvalue", DataType.Char, 250);
			columns[3].Property = "_fieldvalue";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("keytypenum", DataType.Integer);
			columns[4].Property = "_keytypenum";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("flags", DataType.Integer);
			columns[5].Property = "_flags";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("scanlineid", DataType.Integer);
			columns[6].Property = "_scanlineid";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			columns[7] = new ColumnDefinition("itemnum", DataType.Integer);
			columns[7].Property = "_itemnum";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			columns[8] = new ColumnDefinition("exceptiontype", DataType.Integer);
			columns[8].Property = "_exceptiontype";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
			columns[9] = new ColumnDefinition("controlstatus", DataType.Integer);
			columns[9].Property = "_controlstatus";
			columns[9].IsPrimary = false;
			columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;
			// Indexes pick columns by their array position, so reordering the columns array
			// changes what each index covers.
			IndexDefinition[] indexes = new IndexDefinition[3];
			// Single-column index on the primary key, exceptfieldnum.
			indexes[0] = new IndexDefinition("lbexceptfields1", new ColumnDefinition[] {
						columns[0]}, DbSpace.DEVELOPER5);
			// Index on exceptinfonum, the column that links rows to the exceptinfo table.
			indexes[1] = new IndexDefinition("lbexceptfields2", new ColumnDefinition[] {
						columns[1]}, DbSpace.DEVELOPER5);
			// Composite index on itemnum followed by exceptiontype; under ordinary index rules,
			// lookups by itemnum alone can use it too.
			indexes[2] = new IndexDefinition("lbexceptfields3", new ColumnDefinition[] {
						columns[7],
						columns[8]}, DbSpace.DEVELOPER5);
			// Unlike lbdecisioninglog, this table and its indexes are placed in DbSpace.DEVELOPER5
			// rather than the default space.
			return new TableDefinition("lbexceptfields", columns, indexes, DbSpace.DEVELOPER5, typeof(lbexceptfields), "dranerel");
		}
		#endregion

	}

}
