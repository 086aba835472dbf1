/*
 * Maps one row of the racomtracking table onto a serializable object. Ten private fields hold the
 * column values, and the public properties send every change through setFieldIfDifferent along
 * with the column's name. InitializeColumns binds each field by reference to its typed column. The
 * schema is built once by initTableDef when the class is first initialized, and GetTableDefinition
 * and the nested Columns helpers both read that shared static definition. SetMaxnumKey fills the
 * primary key from the legacy key generator only while it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
	[Serializable] public sealed class racomtracking : DataObject {
		private long _racomtrackingnum;
		private long _racclaimnum;
		private long _usernum;
		/// <summary>
		/// The date and the two strings start from the shared Common.Default values, so a new
		/// object does not begin with null strings. The long fields start at 0, which SetMaxnumKey
		/// treats as "no key yet" for racomtrackingnum.
		/// </summary>
		private DateTime _datecreated = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _racontactnum;
		private string _raccommsubject = Common.Default.ONBASE_DEFAULT_STRING;
		private string _raccommtext = Common.Default.ONBASE_DEFAULT_STRING;
		private long _ractype;
		private long _flags;
		private long _seqnum;
		/// <summary>
		/// Built by initTableDef during static initialization of the class. Columns passes this
		/// same instance to every column it creates, so the column handles and the definition
		/// describe one schema.
		/// </summary>
		[NonSerialized]  private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		/// <summary>
		/// Returns the shared static definition, so every instance reports the same schema object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// Each setter passes its field by reference together with the column's name. That name is
		/// the same text used in Columns, ColumnNames and initTableDef, so a rename has to touch
		/// all of them.
		/// </summary>
		public long racomtrackingnum { get { return _racomtrackingnum; } set { setFieldIfDifferent<long>(ref _racomtrackingnum, value, "racomtrackingnum"); } }
		public long racclaimnum { get { return _racclaimnum; } set { setFieldIfDifferent<long>(ref _racclaimnum, value, "racclaimnum"); } }
		public long usernum { get { return _usernum; } set { setFieldIfDifferent<long>(ref _usernum, value, "usernum"); } }
		public DateTime datecreated { get { return _datecreated; } set { setFieldIfDifferent<DateTime>(ref _datecreated, value, "datecreated"); } }
		public long racontactnum { get { return _racontactnum; } set { setFieldIfDifferent<long>(ref _racontactnum, value, "racontactnum"); } }
		public string raccommsubject { get { return _raccommsubject; } set { setFieldIfDifferent<string>(ref _raccommsubject, value, "raccommsubject"); } }
		public string raccommtext { get { return _raccommtext; } set { setFieldIfDifferent<string>(ref _raccommtext, value, "raccommtext"); } }
		public long ractype { get { return _ractype; } set { setFieldIfDifferent<long>(ref _ractype, value, "ractype"); } }
		public long flags { get { return _flags; } set { setFieldIfDifferent<long>(ref _flags, value, "flags"); } }
		public long seqnum { get { return _seqnum; } set { setFieldIfDifferent<long>(ref _seqnum, value, "seqnum"); } }
	#region Table/column helpers
		/// <summary>
		/// Typed column handles created against the shared table definition. All bundles the ten of
		/// them in the same order as the column definitions in initTableDef.
		/// </summary>
		public static class Columns {
			public static readonly IntegerColumn RACOMTRACKINGNUM = DatabaseColumn.Create<IntegerColumn>("racomtrackingnum", _tableDef);
			public static readonly IntegerColumn RACCLAIMNUM = DatabaseColumn.Create<IntegerColumn>("racclaimnum", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>("datecreated", _tableDef);
			public static readonly IntegerColumn RACONTACTNUM = DatabaseColumn.Create<IntegerColumn>("racontactnum", _tableDef);
			public static readonly CharColumn RACCOMMSUBJECT = DatabaseColumn.Create<CharColumn>("raccommsubject", _tableDef);
			public static readonly VarcharColumn RACCOMMTEXT = DatabaseColumn.Create<VarcharColumn>("raccommtext", _tableDef);
			public static readonly IntegerColumn RACTYPE = DatabaseColumn.Create<IntegerColumn>("ractype", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(RACOMTRACKINGNUM, RACCLAIMNUM, USERNUM, DATECREATED, RACONTACTNUM, RACCOMMSUBJECT, RACCOMMTEXT, RACTYPE, FLAGS, SEQNUM);
		}
		/// <summary>
		/// The same names as compile-time constants, usable where a constant is required, such as
		/// attribute arguments or switch labels.
		/// </summary>
		public static class ColumnNames {
			public const string RACOMTRACKINGNUM = "racomtrackingnum";
			public const string RACCLAIMNUM = "racclaimnum";
			public const string USERNUM = "usernum";
			public const string DATECREATED = "datecreated";
			public const string RACONTACTNUM = "racontactnum";
			public const string RACCOMMSUBJECT = "raccommsubject";
			public const string RACCOMMTEXT = "raccommtext";
			public const string RACTYPE = "ractype";
			public const string FLAGS = "flags";
			public const string SEQNUM = "seqnum";
		}
		/// <summary>
		/// Taken from the class name on first read and cached afterwards. This gives
		/// "racomtracking", the same text passed to the TableDefinition in initTableDef.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(racomtracking).Name;
				}
				return _tableName;
			}
		}
	#endregion
		#region InitializeColumns
		/// <summary>
		/// Registers a mapping delegate rather than mapping at once. The delegate hands the mapper
		/// each private field by reference paired with its column, so the mapper works on the
		/// fields themselves, not on the properties.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _racomtrackingnum, Columns.RACOMTRACKINGNUM);
				objectMapper.MapColumn(ref _racclaimnum, Columns.RACCLAIMNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _datecreated, Columns.DATECREATED);
				objectMapper.MapColumn(ref _racontactnum, Columns.RACONTACTNUM);
				objectMapper.MapColumn(ref _raccommsubject, Columns.RACCOMMSUBJECT);
				objectMapper.MapColumn(ref _raccommtext, Columns.RACCOMMTEXT);
				objectMapper.MapColumn(ref _ractype, Columns.RACTYPE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			});
		}
		#endregion
		#region MaxnumKey Implementation
		/// <summary>
		/// Assigns a key only when racomtrackingnum is 0, so a key set by a caller or loaded from
		/// the table is kept. For example, a new object holding 0 gets a number from
		/// GenerateLegacyKey for dataSourceName, while one loaded with 17 stays 17. The assignment
		/// goes through the property, so it is recorded by setFieldIfDifferent like any other edit.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (racomtrackingnum == 0)
			{
				racomtrackingnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RACOMTrackingNum);
			}
		}
		#endregion
		#region UseNonStandardKeyGeneration Implementation
		/// <summary>
		/// Fixed at false for this class; no instance can change it.
		/// </summary>
		public override Boolean UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion
		#region TableDefinition
		/// <summary>
		/// Builds the schema: ten column definitions in the same order as the fields, each naming
		/// its backing field through Property. racomtrackingnum is the only primary key column and
		/// the only one with a nonzero MaxNumKey. Two indexes follow, and both they and the table
		/// are placed in dbspace10.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// The array length must equal the number of columns filled below. Adding a column
			// without growing it throws during static initialization of the class.
			ColumnDefinition[] colDefs = new ColumnDefinition[10];
			colDefs[0] = new ColumnDefinition("racomtrackingnum", DataType.Integer);
			colDefs[0].Property = "_racomtrackingnum";
			colDefs[0].IsPrimary = true;
			colDefs[0].IsIdentity = false;
			colDefs[0].MaxNumKey = 450;
			colDefs[1] = new ColumnDefinition("racclaimnum", DataType.Integer);
			colDefs[1].Property = "_racclaimnum";
			colDefs[1].IsPrimary = false;
			colDefs[1].IsIdentity = false;
			colDefs[1].MaxNumKey = 0;
			colDefs[2] = new ColumnDefinition("usernum", DataType.Integer);
			colDefs[2].Property = "_usernum";
			colDefs[2].IsPrimary = false;
			colDefs[2].IsIdentity = false;
			colDefs[2].MaxNumKey = 0;
			colDefs[3] = new ColumnDefinition("datecreated", DataType.DateTime);
			colDefs[3].Property = "_datecreated";
			colDefs[3].IsPrimary = false;
			colDefs[3].IsIdentity = false;
			colDefs[3].MaxNumKey = 0;
			colDefs[4] = new ColumnDefinition("racontactnum", DataType.Integer);
			colDefs[4].Property = "_racontactnum";
			colDefs[4].IsPrimary = false;
			colDefs[4].IsIdentity = false;
			colDefs[4].MaxNumKey = 0;
			// The subject is a fixed Char column of length 200, while the text below is a Varchar
			// of length 64000.
			colDefs[5] = new ColumnDefinition("raccommsubject", DataType.Char, 200);
			colDefs[5].Property = "_raccommsubject";
			colDefs[5].IsPrimary = false;
			colDefs[5].IsIdentity = false;
			colDefs[5].MaxNumKey = 0;
			colDefs[6] = new ColumnDefinition("raccommtext", DataType.Varchar, 64000);
			colDefs[6].Property = "_raccommtext";
			colDefs[6].IsPrimary = false;
			colDefs[6].IsIdentity = false;
			colDefs[6].MaxNumKey = 0;
			colDefs[7] = new ColumnDefinition("ractype", DataType.Integer);
			colDefs[7].Property = "_ractype";
			colDefs[7].IsPrimary = false;
			colDefs[7].IsIdentity = false;
			colDefs[7].MaxNumKey = 0;
			colDefs[8] = new ColumnDefinition("flags", DataType.Integer);
			colDefs[8].Property = "_flags";
			colDefs[8].IsPrimary = false;
			colDefs[8].IsIdentity = false;
			colDefs[8].MaxNumKey = 0;
			colDefs[9] = new ColumnDefinition("seqnum", DataType.Integer);
			colDefs[9].Property = "_seqnum";
			colDefs[9].IsPrimary = false;
			colDefs[9].IsIdentity = false;
			colDefs[9].MaxNumKey = 0;
			IndexDefinition[] indexDefs = new IndexDefinition[2];
			// racomtracking1 covers only the primary key and is marked unique. racomtracking2
			// covers racclaimnum alone and has no uniqueness set here.
			indexDefs[0] = new IndexDefinition("racomtracking1", new ColumnDefinition[] { colDefs[0] }, DbSpace.dbspace10);
			indexDefs[0].IsUnique = true;
			indexDefs[1] = new IndexDefinition("racomtracking2", new ColumnDefinition[] { colDefs[1] }, DbSpace.dbspace10);
			return new TableDefinition("racomtracking", colDefs, indexDefs, DbSpace.dbspace10, typeof(racomtracking), "dranerel");
		}
		#endregion
	}
}
