/*
 * Maps one row of the dranerel-owned vnaaccess table to a serializable DataObject with twelve
 * fields: four integer number columns, three timestamps and five integer code columns.
 * initTableDef builds the table definition once, when the type is initialized. The nested Columns
 * class builds typed column handles from that definition, InitializeColumns binds each backing
 * field to its handle by reference, and the property setters report changes by column name.
 * SetMaxnumKey fills the primary key vnaaccessnum from the legacy key generator only while it is
 * still zero. The column order is the same in initTableDef, Columns.All, ColumnNames and the map
 * action.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;
	/// <summary>
	/// Generated from dranerel.vnaaccess
	/// </summary>		
	[Serializable]
	public sealed class vnaaccess : DataObject
	{
		/// <summary>
		/// initTableDef builds _tableDef when the type is initialized, and every instance shares
		/// it. GetTableDefinition returns it and the Columns handles are created from it, so it has
		/// to be assigned before any handle exists.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Returns the shared static definition, so every instance reports the same table layout.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		/// <summary>
		/// These backing fields go by ref both to setFieldIfDifferent in the setters and to
		/// MapColumn in InitializeColumns. Each field name here matches a Property string in
		/// initTableDef.
		/// </summary>
		private long _vnaaccessnum;
		private long _vnarevnum;
		private long _vnaaccesssrcnum;
		private long _vnaaccesssitenum;
		/// <summary>
		/// The timestamps start at the shared Common.Default value rather than default(DateTime),
		/// so a time that is never set on a new object holds that value.
		/// </summary>
		private System.DateTime _vnaaccessstarttime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private System.DateTime _vnaaccessendtime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private System.DateTime _vnaaccesstofrtime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _vnaaccesseventaction;
		private long _vnaaccesseventoutcome;
		private long _vnaaccessoutcomereason;
		private long _vnaaccesseventtypecode;
		private long _vnaaccesseventidcode;
		/// <summary>
		/// TableName fills this on its first read. It is static, so one value serves all instances.
		/// </summary>
		private static string _tableName;


		/// <summary>
		/// Each setter passes its backing field by ref to setFieldIfDifferent, together with the
		/// column name. That name is the same string as the ColumnNames constant, so keep the two
		/// identical when renaming.
		/// </summary>
		public long vnaaccessnum
		{
			get { return _vnaaccessnum; }
			set { setFieldIfDifferent(ref _vnaaccessnum, value, "vnaaccessnum"); }
		}

		public long vnarevnum
		{
			get { return _vnarevnum; }
			set { setFieldIfDifferent(ref _vnarevnum, value, "vnarevnum"); }
		}

		public long vnaaccesssrcnum
		{
			get { return _vnaaccesssrcnum; }
			set { setFieldIfDifferent(ref _vnaaccesssrcnum, value, "vnaaccesssrcnum"); }
		}

		public long vnaaccesssitenum
		{
			get { return _vnaaccesssitenum; }
			set { setFieldIfDifferent(ref _vnaaccesssitenum, value, "vnaaccesssitenum"); }
		}

		public System.DateTime vnaaccessstarttime
		{
			get { return _vnaaccessstarttime; }
			set { setFieldIfDifferent(ref _vnaaccessstarttime, value, "vnaaccessstarttime"); }
		}

		public System.DateTime vnaaccessendtime
		{
			get { return _vnaaccessendtime; }
			set { setFieldIfDifferent(ref _vnaaccessendtime, value, "vnaaccessendtime"); }
		}

		public System.DateTime vnaaccesstofrtime
		{
			get { return _vnaaccesstofrtime; }
			set { setFieldIfDifferent(ref _vnaaccesstofrtime, value, "vnaaccesstofrtime"); }
		}

		public long vnaaccesseventaction
		{
			get { return _vnaaccesseventaction; }
			set { setFieldIfDifferent(ref _vnaaccesseventaction, value, "vnaaccesseventaction"); }
		}

		public long vnaaccesseventoutcome
		{
			get { return _vnaaccesseventoutcome; }
			set { setFieldIfDifferent(ref _vnaaccesseventoutcome, value, "vnaaccesseventoutcome"); }
		}

		public long vnaaccessoutcomereason
		{
			get { return _vnaaccessoutcomereason; }
			set { setFieldIfDifferent(ref _vnaaccessoutcomereason, value, "vnaaccessoutcomereason"); }
		}

		public long vnaaccesseventtypecode
		{
			get { return _vnaaccesseventtypecode; }
			set { setFieldIfDifferent(ref _vnaaccesseventtypecode, value, "vnaaccesseventtypecode"); }
		}

		public long vnaaccesseventidcode
		{
			get { return _vnaaccesseventidcode; }
			set { setFieldIfDifferent(ref _vnaaccesseventidcode, value, "vnaaccesseventidcode"); }
		}

		/// <summary>
		/// Returns the CLR type name "vnaaccess", which is the same string initTableDef gives as
		/// the table name. Two threads reading it first at the same time can both assign it, but
		/// they store the same string.
		/// </summary>
		public static string TableName
		{
			get 
			{
				if (_tableName == null)
				{
					_tableName = typeof(vnaaccess).Name;
				}
				return _tableName; 
			}
		}

		/// <summary>
		/// Contains the list of statically named columns for this table
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each handle is created from _tableDef, so reading any field here first runs the
			/// vnaaccess type initializer and builds the table definition.
			/// </summary>
			public static readonly IntegerColumn VNAACCESSNUM = DatabaseColumn.Create<IntegerColumn>("vnaaccessnum", _tableDef);
			public static readonly IntegerColumn VNAREVNUM = DatabaseColumn.Create<IntegerColumn>("vnarevnum", _tableDef);
			public static readonly IntegerColumn VNAACCESSSRCNUM = DatabaseColumn.Create<IntegerColumn>("vnaaccesssrcnum", _tableDef);
			public static readonly IntegerColumn VNAACCESSSITENUM = DatabaseColumn.Create<IntegerColumn>("vnaaccesssitenum", _tableDef);
			public static readonly DateTimeColumn VNAACCESSSTARTTIME = DatabaseColumn.Create<DateTimeColumn>("vnaaccessstarttime", _tableDef);
			public static readonly DateTimeColumn VNAACCESSENDTIME = DatabaseColumn.Create<DateTimeColumn>("vnaaccessendtime", _tableDef);
			public static readonly DateTimeColumn VNAACCESSTOFRTIME = DatabaseColumn.Create<DateTimeColumn>("vnaaccesstofrtime", _tableDef);
			public static readonly IntegerColumn VNAACCESSEVENTACTION = DatabaseColumn.Create<IntegerColumn>("vnaaccesseventaction", _tableDef);
			public static readonly IntegerColumn VNAACCESSEVENTOUTCOME = DatabaseColumn.Create<IntegerColumn>("vnaaccesseventoutcome", _tableDef);
			public static readonly IntegerColumn VNAACCESSOUTCOMEREASON = DatabaseColumn.Create<IntegerColumn>("vnaaccessoutcomereason", _tableDef);
			public static readonly IntegerColumn VNAACCESSEVENTTYPECODE = DatabaseColumn.Create<IntegerColumn>("vnaaccesseventtypecode", _tableDef);
			public static readonly IntegerColumn VNAACCESSEVENTIDCODE = DatabaseColumn.Create<IntegerColumn>("vnaaccesseventidcode", _tableDef);
			/// <summary>
			/// All lists the twelve handles in the same order as colDefs in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { VNAACCESSNUM, VNAREVNUM, VNAACCESSSRCNUM, VNAACCESSSITENUM, VNAACCESSSTARTTIME, VNAACCESSENDTIME, VNAACCESSTOFRTIME, VNAACCESSEVENTACTION, VNAACCESSEVENTOUTCOME, VNAACCESSOUTCOMEREASON, VNAACCESSEVENTTYPECODE, VNAACCESSEVENTIDCODE });
		}

		/// <summary>
		/// Contains the list of named column names as constants of the generated DataObject instance
		/// </summary>
		public static class ColumnNames
		{
			public const string VNAACCESSNUM = "vnaaccessnum";
			public const string VNAREVNUM = "vnarevnum";
			public const string VNAACCESSSRCNUM = "vnaaccesssrcnum";
			public const string VNAACCESSSITENUM = "vnaaccesssitenum";
			public const string VNAACCESSSTARTTIME = "vnaaccessstarttime";
			public const string VNAACCESSENDTIME = "vnaaccessendtime";
			public const string VNAACCESSTOFRTIME = "vnaaccesstofrtime";
			public const string VNAACCESSEVENTACTION = "vnaaccesseventaction";
			public const string VNAACCESSEVENTOUTCOME = "vnaaccesseventoutcome";
			public const string VNAACCESSOUTCOMEREASON = "vnaaccessoutcomereason";
			public const string VNAACCESSEVENTTYPECODE = "vnaaccesseventtypecode";
			public const string VNAACCESSEVENTIDCODE = "vnaaccesseventidcode";
		}

		/// <summary>
		/// Initializes overrides for the map action to this objects local values
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapper receives each backing field by reference rather than going through its
			// property, and each field is paired with its column handle in colDefs order.
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _vnaaccessnum, Columns.VNAACCESSNUM);
				objectMapper.MapColumn(ref _vnarevnum, Columns.VNAREVNUM);
				objectMapper.MapColumn(ref _vnaaccesssrcnum, Columns.VNAACCESSSRCNUM);
				objectMapper.MapColumn(ref _vnaaccesssitenum, Columns.VNAACCESSSITENUM);
				objectMapper.MapColumn(ref _vnaaccessstarttime, Columns.VNAACCESSSTARTTIME);
				objectMapper.MapColumn(ref _vnaaccessendtime, Columns.VNAACCESSENDTIME);
				objectMapper.MapColumn(ref _vnaaccesstofrtime, Columns.VNAACCESSTOFRTIME);
				objectMapper.MapColumn(ref _vnaaccesseventaction, Columns.VNAACCESSEVENTACTION);
				objectMapper.MapColumn(ref _vnaaccesseventoutcome, Columns.VNAACCESSEVENTOUTCOME);
				objectMapper.MapColumn(ref _vnaaccessoutcomereason, Columns.VNAACCESSOUTCOMEREASON);
				objectMapper.MapColumn(ref _vnaaccesseventtypecode, Columns.VNAACCESSEVENTTYPECODE);
				objectMapper.MapColumn(ref _vnaaccesseventidcode, Columns.VNAACCESSEVENTIDCODE);
			});
		}

		/// <summary>
		/// Makes sure that the legacy keys increments(if any) are set for the vnaaccess, if they exist.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero is treated as unassigned. A new object with vnaaccessnum 0 gets a generated
			// value, while one already holding 42 keeps 42.
			if (vnaaccessnum == 0) 
			{
				// The generated key is assigned through the property, so it passes through
				// setFieldIfDifferent like any other change.
				vnaaccessnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VendorNeutralArchiveAccessNum);
			}
		}

		/// <summary>
		/// Gets whether or not the vnaaccess DataObject uses non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get 
			{
				return false;
			}
		}

		/// <summary>
		/// This is used to create the base table definition, which defines how the 
		/// dataobject gets transformed to an actual table in the database.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Array positions matter here. The index definitions below pick their columns by
			// position, so inserting or reordering entries changes which column each index covers.
			ColumnDefinition[] colDefs = new ColumnDefinition[12];
			colDefs[0] = new ColumnDefinition("vnaaccessnum", DataType.Integer);
			colDefs[0].Property = "_vnaaccessnum";
			colDefs[0].IsPrimary = true;
			colDefs[0].IsIdentity = false;
			// vnaaccessnum is the only primary column and the only one with a nonzero MaxNumKey;
			// every other entry uses 0.
			colDefs[0].MaxNumKey = 1255;
			colDefs[1] = new ColumnDefinition("vnarevnum", DataType.Integer);
			colDefs[1].Property = "_vnarevnum";
			colDefs[1].IsPrimary = false;
			colDefs[1].IsIdentity = false;
			colDefs[1].MaxNumKey = 0;
			colDefs[2] = new ColumnDefinition("vnaaccesssrcnum", DataType.Integer);
			colDefs[2].Property = "_vnaaccesssrcnum";
			colDefs[2].IsPrimary = false;
			colDefs[2].IsIdentity = false;
			colDefs[2].MaxNumKey = 0;
			colDefs[3] = new ColumnDefinition("vnaaccesssitenum", DataType.Integer);
			colDefs[3].Property = "_vnaaccesssitenum";
			colDefs[3].IsPrimary = false;
			colDefs[3].IsIdentity = false;
			colDefs[3].MaxNumKey = 0;
			// Positions 4 to 6 are the DataType.DateTime columns behind the three timestamp
			// fields, and position 4 is the one indexed by vnaaccess2.
			colDefs[4] = new ColumnDefinition("vnaaccessstarttime", DataType.DateTime);
			colDefs[4].Property = "_vnaaccessstarttime";
			colDefs[4].IsPrimary = false;
			colDefs[4].IsIdentity = false;
			colDefs[4].MaxNumKey = 0;
			colDefs[5] = new ColumnDefinition("vnaaccessendtime", DataType.DateTime);
			colDefs[5].Property = "_vnaaccessendtime";
			colDefs[5].IsPrimary = false;
			colDefs[5].IsIdentity = false;
			colDefs[5].MaxNumKey = 0;
			colDefs[6] = new ColumnDefinition("vnaaccesstofrtime", DataType.DateTime);
			colDefs[6].Property = "_vnaaccesstofrtime";
			colDefs[6].IsPrimary = false;
			colDefs[6].IsIdentity = false;
			colDefs[6].MaxNumKey = 0;
			colDefs[7] = new ColumnDefinition("vnaaccesseventaction", DataType.Integer);
			colDefs[7].Property = "_vnaaccesseventaction";
			colDefs[7].IsPrimary = false;
			colDefs[7].IsIdentity = false;
			colDefs[7].MaxNumKey = 0;
			colDefs[8] = new ColumnDefinition("vnaaccesseventoutcome", DataType.Integer);
			colDefs[8].Property = "_vnaaccesseventoutcome";
			colDefs[8].IsPrimary = false;
			colDefs[8].IsIdentity = false;
			colDefs[8].MaxNumKey = 0;
			colDefs[9] = new ColumnDefinition("vnaaccessoutcomereason", DataType.Integer);
			colDefs[9].Property = "_vnaaccessoutcomereason";
			colDefs[9].IsPrimary = false;
			colDefs[9].IsIdentity = false;
			colDefs[9].MaxNumKey = 0;
			colDefs[10] = new ColumnDefinition("vnaaccesseventtypecode", DataType.Integer);
			colDefs[10].Property = "_vnaaccesseventtypecode";
			colDefs[10].IsPrimary = false;
			colDefs[10].IsIdentity = false;
			colDefs[10].MaxNumKey = 0;
			colDefs[11] = new ColumnDefinition("vnaaccesseventidcode", DataType.Integer);
			colDefs[11].Property = "_vnaaccesseventidcode";
			colDefs[11].IsPrimary = false;
			colDefs[11].IsIdentity = false;
			colDefs[11].MaxNumKey = 0;

			// There are four indexes. vnaaccess1 is unique over the primary key. The other three
			// cover start time (colDefs[4]), event type code (colDefs[10]) and event id code
			// (colDefs[11]), and they leave IsUnique unset.
			IndexDefinition[] indDefs = new IndexDefinition[4];
			indDefs[0] = new IndexDefinition("vnaaccess1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Index);
			indDefs[0].IsUnique = true;
			indDefs[1] = new IndexDefinition("vnaaccess2", new ColumnDefinition[] { colDefs[4] }, DbSpace.Index);
			indDefs[2] = new IndexDefinition("vnaaccess3", new ColumnDefinition[] { colDefs[10] }, DbSpace.Index);
			indDefs[3] = new IndexDefinition("vnaaccess4", new ColumnDefinition[] { colDefs[11] }, DbSpace.Index);

			// The table is created in the data space and its indexes in the index space, under the
			// "dranerel" owner.
			return new TableDefinition("vnaaccess", colDefs, indDefs, DbSpace.Data, typeof(vnaaccess), "dranerel");
		}


	}
}
