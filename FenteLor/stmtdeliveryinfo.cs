/*
 * Maps rows of the stmtdeliveryinfo table onto a DataObject with sixteen columns: an integer key,
 * a name, a subject and a long message, flags, an institution number, three attachment slots and a
 * one-character mask field. Each attachment slot is a parallel triple of item number, name and
 * format, and slots 1 to 3 are defined, mapped and listed the same way. A single static
 * TableDefinition holds the column types and widths; InitializeColumns binds fields to the Columns
 * objects built from that definition, and SetMaxnumKey assigns a key from the legacy generator
 * only while the key is still zero. String fields start at a shared default constant rather than
 * null.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;


	/// <summary>
	/// 	
	/// 	 This table describes the way in which statements are to be delivered to an
	/// 	 institution -- using things like mail, fax, attachment, or message
	/// 	 services. It also describes the information needed to communicate with
	/// 	 those services, like the message subject to be sent with an attachment.
	/// 	
	/// </summary>
	[Serializable]
	public sealed class stmtdeliveryinfo : DataObject {
		/// <summary>
		/// Primary key; zero marks an object that has not yet been given a key and is what
		/// SetMaxnumKey checks.
		/// </summary>
		private long _stmtdelivinfonum;
		/// <summary>
		/// Each string field starts at the shared default constant, so a new object carries that
		/// value instead of null until a setter or the mapper replaces it.
		/// </summary>
		private string _stmtdelivinfoname	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _longsubject			= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _longmessage			= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Integer flag column for the delivery record; the bits are interpreted outside this
		/// class.
		/// </summary>
		private long _stmtdelinfoflags;
		/// <summary>
		/// Institution number stored as a plain integer column with no index of its own in this
		/// table.
		/// </summary>
		private long _institution;
		/// <summary>
		/// First of three attachment slots; attachitemnumN, attachnameN and attachformatN with the
		/// same N describe one attachment.
		/// </summary>
		private long _attachitemnum1;
		private long _attachitemnum2;
		private long _attachitemnum3;
		private string _attachname1			= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _attachname2			= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _attachname3			= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _attachformat1;
		private long _attachformat2;
		private long _attachformat3;
		/// <summary>
		/// Backed by a column only one character wide, though held in a string field.
		/// </summary>
		private string _maskchar			= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Cache for TableName, filled on first read.
		/// </summary>
		private static string _tableName;


		#region "Class Interface"
		/// <summary>
		/// All instances share the one static definition built by initTableDef.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		public long stmtdelivinfonum {
			get { return _stmtdelivinfonum; }
			// Every setter passes the field by reference plus the column name, which must match
			// the name in initTableDef and ColumnNames.
			set { setFieldIfDifferent(ref _stmtdelivinfonum, value, "stmtdelivinfonum"); }
		}
		public string stmtdelivinfoname {
			get { return _stmtdelivinfoname; }
			set { setFieldIfDifferent(ref _stmtdelivinfoname, value, "stmtdelivinfoname"); }
		}
		public string longsubject {
			get { return _longsubject; }
			set { setFieldIfDifferent(ref _longsubject, value, "longsubject"); }
		}
		public string longmessage {
			get { return _longmessage; }
			set { setFieldIfDifferent(ref _longmessage, value, "longmessage"); }
		}
		public long stmtdelinfoflags {
			get { return _stmtdelinfoflags; }
			set { setFieldIfDifferent(ref _stmtdelinfoflags, value, "stmtdelinfoflags"); }
		}
		public long institution {
			get { return _institution; }
			set { setFieldIfDifferent(ref _institution, value, "institution"); }
		}
		public long attachitemnum1 {
			get { return _attachitemnum1; }
			set { setFieldIfDifferent(ref _attachitemnum1, value, "attachitemnum1"); }
		}
		public long attachitemnum2 {
			get { return _attachitemnum2; }
			set { setFieldIfDifferent(ref _attachitemnum2, value, "attachitemnum2"); }
		}
		public long attachitemnum3 {
			get { return _attachitemnum3; }
			set { setFieldIfDifferent(ref _attachitemnum3, value, "attachitemnum3"); }
		}
		public string attachname1 {
			get { return _attachname1; }
			set { setFieldIfDifferent(ref _attachname1, value, "attachname1"); }
		}
		public string attachname2 {
			get { return _attachname2; }
			set { setFieldIfDifferent(ref _attachname2, value, "attachname2"); }
		}
		public string attachname3 {
			get { return _attachname3; }
			set { setFieldIfDifferent(ref _attachname3, value, "attachname3"); }
		}
		public long attachformat1 {
			get { return _attachformat1; }
			set { setFieldIfDifferent(ref _attachformat1, value, "attachformat1"); }
		}
		public long attachformat2 {
			get { return _attachformat2; }
			set { setFieldIfDifferent(ref _attachformat2, value, "attachformat2"); }
		}
		public long attachformat3 {
			get { return _attachformat3; }
			set { setFieldIfDifferent(ref _attachformat3, value, "attachformat3"); }
		}
		public string maskchar {
			get { return _maskchar; }
			set { setFieldIfDifferent(ref _maskchar, value, "maskchar"); }
		}

		/// <summary>
		/// Returns the class name, spelled the same as the table name given to TableDefinition;
		/// computed once and then cached.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName==null) {
					_tableName = typeof(stmtdeliveryinfo).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Binds all sixteen backing fields to their column objects, string fields to
			// CharColumn or VarcharColumn and integer fields to IntegerColumn, matching the types
			// declared in initTableDef.
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _stmtdelivinfonum, Columns.STMTDELIVINFONUM);
				objectMapper.MapColumn(ref _stmtdelivinfoname, Columns.STMTDELIVINFONAME);
				objectMapper.MapColumn(ref _longsubject, Columns.LONGSUBJECT);
				objectMapper.MapColumn(ref _longmessage, Columns.LONGMESSAGE);
				objectMapper.MapColumn(ref _stmtdelinfoflags, Columns.STMTDELINFOFLAGS);
				objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
				objectMapper.MapColumn(ref _attachitemnum1, Columns.ATTACHITEMNUM1);
				objectMapper.MapColumn(ref _attachitemnum2, Columns.ATTACHITEMNUM2);
				objectMapper.MapColumn(ref _attachitemnum3, Columns.ATTACHITEMNUM3);
				objectMapper.MapColumn(ref _attachname1, Columns.ATTACHNAME1);
				objectMapper.MapColumn(ref _attachname2, Columns.ATTACHNAME2);
				objectMapper.MapColumn(ref _attachname3, Columns.ATTACHNAME3);
				objectMapper.MapColumn(ref _attachformat1, Columns.ATTACHFORMAT1);
				objectMapper.MapColumn(ref _attachformat2, Columns.ATTACHFORMAT2);
				objectMapper.MapColumn(ref _attachformat3, Columns.ATTACHFORMAT3);
				objectMapper.MapColumn(ref _maskchar, Columns.MASKCHAR);
			});
		}

        /// <summary>
        /// Fills the key only when it is zero: a new object with stmtdelivinfonum 0 receives the
        /// next StmtDelivInfoNum legacy key for the data source, while one holding 40 keeps 40.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (stmtdelivinfonum == 0)
            {
                stmtdelivinfonum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.StmtDelivInfoNum);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;
		#endregion

		#region "Table Definition"
		/// <summary>
		/// Created during static initialization; the Columns class reads it, and that read forces
		/// this class's initializer to run first.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		internal  static TableDefinition initTableDef() {
			// Sixteen entries, one per column below; the count must change together with the
			// column list.
			var c = new ColumnDefinition[16];

			//_stmtdelivinfonum
			c[0] = new ColumnDefinition("stmtdelivinfonum", DataType.INT);
			c[0].Property = "_stmtdelivinfonum";
			c[0].IsPrimary = true;
			c[0].IsIdentity = false;
			// Only the primary key column has a nonzero MaxNumKey; the rest set 0.
			c[0].MaxNumKey = 93;

			//_stmtdelivinfoname
			c[1] = new ColumnDefinition("stmtdelivinfoname", DataType.CHAR, 50);
			c[1].Property = "_stmtdelivinfoname";
			c[1].IsPrimary = false;
			c[1].IsIdentity = false;
			c[1].MaxNumKey = 0;

			//_longsubject
			c[2] = new ColumnDefinition("longsubject", DataType.CHAR, 255);
			c[2].Property = "_longsubject";
			c[2].IsPrimary = false;
			c[2].IsIdentity = false;
			c[2].MaxNumKey = 0;

			//_longmessage
			c[3] = new ColumnDefinition("longmessage", DataType.VARCHAR, 64000);
			c[3].Property = "_longmessage";
			c[3].IsPrimary = false;
			c[3].IsIdentity = false;
			c[3].MaxNumKey = 0;

			//_stmtdelinfoflags
			c[4] = new ColumnDefinition("stmtdelinfoflags", DataType.INT);
			c[4].Property = "_stmtdelinfoflags";
			c[4].IsPrimary = false;
			c[4].IsIdentity = false;
			c[4].MaxNumKey = 0;

			//_institution
			c[5] = new ColumnDefinition("institution", DataType.INT);
			c[5].Property = "_institution";
			c[5].IsPrimary = false;
			c[5].IsIdentity = false;
			c[5].MaxNumKey = 0;

			//_attachitemnum1
			c[6] = new ColumnDefinition("attachitemnum1", DataType.INT);
			c[6].Property = "_attachitemnum1";
			c[6].IsPrimary = false;
			c[6].IsIdentity = false;
			c[6].MaxNumKey = 0;

			//_attachitemnum2
			c[7] = new ColumnDefinition("attachitemnum2", DataType.INT);
			c[7].Property = "_attachitemnum2";
			c[7].IsPrimary = false;
			c[7].IsIdentity = false;
			c[7].MaxNumKey = 0;

			//_attachitemnum3
			c[8] = new ColumnDefinition("attachitemnum3", DataType.INT);
			c[8].Property = "_attachitemnum3";
			c[8].IsPrimary = false;
			c[8].IsIdentity = false;
			c[8].MaxNumKey = 0;

			//_attachname1
			c[9] = new ColumnDefinition("attachname1", DataType.CHAR, 150);
			c[9].Property = "_attachname1";
			c[9].IsPrimary = false;
			c[9].IsIdentity = false;
			c[9].MaxNumKey = 0;

			//_attachname2
			c[10] = new ColumnDefinition("attachname2", DataType.CHAR, 150);
			c[10].Property = "_attachname2";
			c[10].IsPrimary = false;
			c[10].IsIdentity = false;
			c[10].MaxNumKey = 0;

			//_attachname3
			c[11] = new ColumnDefinition("attachname3", DataType.CHAR, 150);
			c[11].Property = "_attachname3";
			c[11].IsPrimary = false;
			c[11].IsIdentity = false;
			c[11].MaxNumKey = 0;

			//_attachformat1
			c[12] = new ColumnDefinition("attachformat1", DataType.INT);
			c[12].Property = "_attachformat1";
			c[12].IsPrimary = false;
			c[12].IsIdentity = false;
			c[12].MaxNumKey = 0;

			//_attachformat2
			c[13] = new ColumnDefinition("attachformat2", DataType.INT);
			c[13].Property = "_attachformat2";
			c[13].IsPrimary = false;
			c[13].IsIdentity = false;
			c[13].MaxNumKey = 0;

			//_attachformat3
			c[14] = new ColumnDefinition("attachformat3", DataType.INT);
			c[14].Property = "_attachformat3";
			c[14].IsPrimary = false;
			c[14].IsIdentity = false;
			c[14].MaxNumKey = 0;

			//_maskchar
			c[15] = new ColumnDefinition("maskchar", DataType.CHAR, 1);
			c[15].Property = "_maskchar";
			c[15].IsPrimary = false;
			c[15].IsIdentity = false;
			c[15].MaxNumKey = 0;

			var i = new IndexDefinition[1];
			// The only index is on the primary key column alone, in the MAIN space.
			i[0] = new IndexDefinition("stmtdeliveryinfo1", new ColumnDefinition[] { c[0]}, DbSpace.MAIN);

			// This table and its index live in DbSpace.MAIN, while the other two tables in this
			// namespace use DbSpace.SA8.
			return new TableDefinition("stmtdeliveryinfo", c, i, DbSpace.MAIN, typeof(stmtdeliveryinfo), "dranerel");
		}

		public static class Columns {
			/// <summary>
			/// Column objects are found by name in _tableDef, so each string must equal a name
			/// declared in initTableDef.
			/// </summary>
			public static readonly IntegerColumn STMTDELIVINFONUM = DatabaseColumn.Create<IntegerColumn>("stmtdelivinfonum", _tableDef);
			public static readonly CharColumn STMTDELIVINFONAME = DatabaseColumn.Create<CharColumn>("stmtdelivinfoname", _tableDef);
			public static readonly CharColumn LONGSUBJECT = DatabaseColumn.Create<CharColumn>("longsubject", _tableDef);
			/// <summary>
			/// The column class follows the declared type: VarcharColumn for the one VARCHAR
			/// column, CharColumn for CHAR, IntegerColumn for INT.
			/// </summary>
			public static readonly VarcharColumn LONGMESSAGE = DatabaseColumn.Create<VarcharColumn>("longmessage", _tableDef);
			public static readonly IntegerColumn STMTDELINFOFLAGS = DatabaseColumn.Create<IntegerColumn>("stmtdelinfoflags", _tableDef);
			public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
			public static readonly IntegerColumn ATTACHITEMNUM1 = DatabaseColumn.Create<IntegerColumn>("attachitemnum1", _tableDef);
			public static readonly IntegerColumn ATTACHITEMNUM2 = DatabaseColumn.Create<IntegerColumn>("attachitemnum2", _tableDef);
			public static readonly IntegerColumn ATTACHITEMNUM3 = DatabaseColumn.Create<IntegerColumn>("attachitemnum3", _tableDef);
			public static readonly CharColumn ATTACHNAME1 = DatabaseColumn.Create<CharColumn>("attachname1", _tableDef);
			public static readonly CharColumn ATTACHNAME2 = DatabaseColumn.Create<CharColumn>("attachname2", _tableDef);
			public static readonly CharColumn ATTACHNAME3 = DatabaseColumn.Create<CharColumn>("attachname3", _tableDef);
			public static readonly IntegerColumn ATTACHFORMAT1 = DatabaseColumn.Create<IntegerColumn>("attachformat1", _tableDef);
			public static readonly IntegerColumn ATTACHFORMAT2 = DatabaseColumn.Create<IntegerColumn>("attachformat2", _tableDef);
			public static readonly IntegerColumn ATTACHFORMAT3 = DatabaseColumn.Create<IntegerColumn>("attachformat3", _tableDef);
			public static readonly CharColumn MASKCHAR = DatabaseColumn.Create<CharColumn>("maskchar", _tableDef);
			/// <summary>
			/// All gathers the sixteen column objects in the same order as the definition array.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {STMTDELIVINFONUM, STMTDELIVINFONAME, LONGSUBJECT, LONGMESSAGE, STMTDELINFOFLAGS, INSTITUTION, ATTACHITEMNUM1, ATTACHITEMNUM2, ATTACHITEMNUM3, ATTACHNAME1, ATTACHNAME2, ATTACHNAME3, ATTACHFORMAT1, ATTACHFORMAT2, ATTACHFORMAT3, MASKCHAR});
		}

		public static class ColumnNames {
			/// <summary>
			/// The same names as compile-time constants for code that needs a constant string.
			/// </summary>
			public const string STMTDELIVINFONUM = "stmtdelivinfonum";
			public const string STMTDELIVINFONAME = "stmtdelivinfoname";
			public const string LONGSUBJECT = "longsubject";
			public const string LONGMESSAGE = "longmessage";
			public const string STMTDELINFOFLAGS = "stmtdelinfoflags";
			public const string INSTITUTION = "institution";
			public const string ATTACHITEMNUM1 = "attachitemnum1";
			public const string ATTACHITEMNUM2 = "attachitemnum2";
			public const string ATTACHITEMNUM3 = "attachitemnum3";
			public const string ATTACHNAME1 = "attachname1";
			public const string ATTACHNAME2 = "attachname2";
			public const string ATTACHNAME3 = "attachname3";
			public const string ATTACHFORMAT1 = "attachformat1";
			public const string ATTACHFORMAT2 = "attachformat2";
			public const string ATTACHFORMAT3 = "attachformat3";
			public const string MASKCHAR = "maskchar";
		}
		#endregion
	}
}
