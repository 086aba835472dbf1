/*
 * Maps one row of the s3dgajob table onto a serializable DataObject with eleven columns, keyed by
 * s3dgajobnum. That key column name also appears in the s3dgachunk and s3dgabadfile classes.
 * initTableDef runs once during static initialization and builds the shared TableDefinition that
 * the Columns constants are created against and that GetTableDefinition returns. InitializeColumns
 * registers a delegate giving the mapper a ref to each private field. The setters pass changes to
 * the base class with the column name. SetMaxnumKey asks KeyGenerator for a key only while
 * s3dgajobnum is still 0.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;
	using Meldanix.Core;
	using FenteLor.Common;

	/// <summary>
	/// This class represents the s3dgajob table in OnBase. 
	/// </summary>
	/// <remarks>
	/// THIS CLASS HAS BEEN AUTO-GENERATED. DO NOT MODIFY THIS FILE DIRECTLY.
	/// </remarks>
	[global::System.Serializable()]
	public sealed class s3dgajob : DataObject {
		#region Public

		/// <summary>
		/// This class contains a set of constants representing all the columns in the table.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Each constant is created against _tableDef, so first use of Columns forces the outer
			/// class's static initializer to run initTableDef beforehand.
			/// </summary>
			public static readonly IntegerColumn S3DGAJOBNUM = DatabaseColumn.Create<IntegerColumn>("s3dgajobnum", _tableDef);
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly DateTimeColumn STARTCRITERIA = DatabaseColumn.Create<DateTimeColumn>("startcriteria", _tableDef);
			public static readonly DateTimeColumn ENDCRITERIA = DatabaseColumn.Create<DateTimeColumn>("endcriteria", _tableDef);
			public static readonly IntegerColumn ANALYSISTYPE = DatabaseColumn.Create<IntegerColumn>("analysistype", _tableDef);
			public static readonly IntegerColumn ANALYSISFLAGS = DatabaseColumn.Create<IntegerColumn>("analysisflags", _tableDef);
			public static readonly IntegerColumn PROCESSINGSTATUS = DatabaseColumn.Create<IntegerColumn>("processingstatus", _tableDef);
			public static readonly DateTimeColumn JOBSTARTED = DatabaseColumn.Create<DateTimeColumn>("jobstarted", _tableDef);
			public static readonly DateTimeColumn LASTACTIVITY = DatabaseColumn.Create<DateTimeColumn>("lastactivity", _tableDef);
			public static readonly IntegerColumn COMPLETIONSTATUS = DatabaseColumn.Create<IntegerColumn>("completionstatus", _tableDef);
			public static readonly CharColumn LASTERROR = DatabaseColumn.Create<CharColumn>("lasterror", _tableDef);
			
			/// <summary>
			/// All holds the eleven columns in the same order as the definition array and the
			/// mapping delegate.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { S3DGAJOBNUM, DISKGROUPNUM, STARTCRITERIA, ENDCRITERIA, ANALYSISTYPE, ANALYSISFLAGS, PROCESSINGSTATUS, JOBSTARTED, LASTACTIVITY, COMPLETIONSTATUS, LASTERROR });
		}

		/// <summary>
		/// These const strings match the names given to DatabaseColumn.Create and to the setters,
		/// for use where a constant expression is needed.
		/// </summary>
		public static class ColumnNames {
			public const string S3DGAJOBNUM = "s3dgajobnum";
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string STARTCRITERIA = "startcriteria";
			public const string ENDCRITERIA = "endcriteria";
			public const string ANALYSISTYPE = "analysistype";
			public const string ANALYSISFLAGS = "analysisflags";
			public const string PROCESSINGSTATUS = "processingstatus";
			public const string JOBSTARTED = "jobstarted";
			public const string LASTACTIVITY = "lastactivity";
			public const string COMPLETIONSTATUS = "completionstatus";
			public const string LASTERROR = "lasterror";
		}

		/// <summary>
		/// This returns the one static definition shared by every s3dgajob instance.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		// Properties ---------------------------------------------------- 

		public long s3dgajobnum {
			get { return _s3dgajobnum; }
			// The setter hands the field by ref to setFieldIfDifferent along with its column name,
			// which is the same string as ColumnNames.S3DGAJOBNUM.
			set { setFieldIfDifferent<long>(ref _s3dgajobnum, value, "s3dgajobnum"); }
		}

		public long diskgroupnum {
			get { return _diskgroupnum; }
			set { setFieldIfDifferent<long>(ref _diskgroupnum, value, "diskgroupnum"); }
		}

		public DateTime startcriteria {
			get { return _startcriteria; }
			// DateTime setters use the same base call, with the fully qualified type as the
			// generic argument.
			set { setFieldIfDifferent<global::System.DateTime>(ref _startcriteria, value, "startcriteria"); }
		}

		public DateTime endcriteria {
			get { return _endcriteria; }
			set { setFieldIfDifferent<global::System.DateTime>(ref _endcriteria, value, "endcriteria"); }
		}

		public long analysistype {
			get { return _analysistype; }
			set { setFieldIfDifferent<long>(ref _analysistype, value, "analysistype"); }
		}

		/// <summary>
		/// The column is declared INTEGER like the other numeric columns and is held as a long.
		/// </summary>
		public long analysisflags {
			get { return _analysisflags; }
			set { setFieldIfDifferent<long>(ref _analysisflags, value, "analysisflags"); }
		}

		public long processingstatus {
			get { return _processingstatus; }
			set { setFieldIfDifferent<long>(ref _processingstatus, value, "processingstatus"); }
		}

		public DateTime jobstarted {
			get { return _jobstarted; }
			set { setFieldIfDifferent<global::System.DateTime>(ref _jobstarted, value, "jobstarted"); }
		}

		public DateTime lastactivity {
			get { return _lastactivity; }
			set { setFieldIfDifferent<global::System.DateTime>(ref _lastactivity, value, "lastactivity"); }
		}

		public long completionstatus {
			get { return _completionstatus; }
			set { setFieldIfDifferent<long>(ref _completionstatus, value, "completionstatus"); }
		}

		public string lasterror {
			get { return _lasterror; }
			// lasterror is the only string property, and its column is declared CHAR with length
			// 255 in initTableDef.
			set { setFieldIfDifferent<string>(ref _lasterror, value, "lasterror"); }
		}

		/// <summary>
		/// TableName is built from the simple type name on first read, giving "s3dgajob", and
		/// cached. initTableDef calls it while _tableDef is initializing, and the cache stays set
		/// because _tableName has no initializer that runs after that.
		/// </summary>
		public static string TableName {
			get {
				if (null == _tableName) {
					_tableName = typeof(s3dgajob).Name;
				} 
				return _tableName;
			}
		}

		// Column Initializer --------------------------------------------

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Create mappings
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				// The mapper receives refs to the private fields, so values it writes reach them
				// directly rather than through the setters.
				objectMapper.MapColumn(ref _s3dgajobnum, Columns.S3DGAJOBNUM);
				objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
				objectMapper.MapColumn(ref _startcriteria, Columns.STARTCRITERIA);
				objectMapper.MapColumn(ref _endcriteria, Columns.ENDCRITERIA);
				objectMapper.MapColumn(ref _analysistype, Columns.ANALYSISTYPE);
				objectMapper.MapColumn(ref _analysisflags, Columns.ANALYSISFLAGS);
				objectMapper.MapColumn(ref _processingstatus, Columns.PROCESSINGSTATUS);
				objectMapper.MapColumn(ref _jobstarted, Columns.JOBSTARTED);
				objectMapper.MapColumn(ref _lastactivity, Columns.LASTACTIVITY);
				objectMapper.MapColumn(ref _completionstatus, Columns.COMPLETIONSTATUS);
				objectMapper.MapColumn(ref _lasterror, Columns.LASTERROR);
			});
		}

		/// <summary>
		/// A key is generated only when s3dgajobnum is 0, the default for a new object. On a new
		/// job the generated value is assigned through the setter. A call on a job already holding
		/// key 12, or a repeat call, changes nothing.
		/// </summary>
		public sealed override void SetMaxnumKey(string dataSourceName) {
			if (s3dgajobnum == 0L) {
				// The generator takes the caller's data source name and the LegacyKeys entry for
				// this table.
				s3dgajobnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.S3DGAJobNum);
			}
		}

		/// <summary>
		/// Always false for this table.
		/// </summary>
		public sealed override bool UseNonStandardKeyGeneration {
			get { return false; }
		}
		#endregion

		#region Private
		[global::System.NonSerialized()]
		static private TableDefinition _tableDef = initTableDef();
		static private string _tableName;
		/// <summary>
		/// The six long fields start at 0. For the key, that 0 is what SetMaxnumKey treats as not
		/// yet assigned.
		/// </summary>
		private long _s3dgajobnum;
		private long _diskgroupnum;
		private long _analysistype;
		private long _analysisflags;
		private long _processingstatus;
		private long _completionstatus;
		/// <summary>
		/// The four dates start at the shared default instead of DateTime.MinValue, and lasterror
		/// starts at the shared default string rather than null.
		/// </summary>
		private DateTime _startcriteria = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _endcriteria = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _jobstarted = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _lastactivity = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _lasterror = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		// Class Methods ------------------------------------------------
		internal static TableDefinition initTableDef() {
			// There are eleven column definitions, one per property, in the order used by
			// Columns.All.
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[11];
			columnDefinitions[0] = new ColumnDefinition("s3dgajobnum", DataType.INTEGER);
			columnDefinitions[0].Property = "_s3dgajobnum";
			// s3dgajobnum is the only primary column and the only one given a non-zero MaxNumKey.
			columnDefinitions[0].IsPrimary = true;
			columnDefinitions[0].IsIdentity = false;
			columnDefinitions[0].MaxNumKey = 1392;
			columnDefinitions[1] = new ColumnDefinition("diskgroupnum", DataType.INTEGER);
			columnDefinitions[1].Property = "_diskgroupnum";
			columnDefinitions[1].IsPrimary = false;
			columnDefinitions[1].IsIdentity = false;
			columnDefinitions[1].MaxNumKey = 0;
			columnDefinitions[2] = new ColumnDefinition("startcriteria", DataType.DATETIME);
			columnDefinitions[2].Property = "_startcriteria";
			columnDefinitions[2].IsPrimary = false;
			columnDefinitions[2].IsIdentity = false;
			columnDefinitions[2].MaxNumKey = 0;
			columnDefinitions[3] = new ColumnDefinition("endcriteria", DataType.DATETIME);
			columnDefinitions[3].Property = "_endcriteria";
			columnDefinitions[3].IsPrimary = false;
			columnDefinitions[3].IsIdentity = false;
			columnDefinitions[3].MaxNumKey = 0;
			columnDefinitions[4] = new ColumnDefinition("analysistype", DataType.INTEGER);
			columnDefinitions[4].Property = "_analysistype";
			columnDefinitions[4].IsPrimary = false;
			columnDefinitions[4].IsIdentity = false;
			columnDefinitions[4].MaxNumKey = 0;
			columnDefinitions[5] = new ColumnDefinition("analysisflags", DataType.INTEGER);
			columnDefinitions[5].Property = "_analysisflags";
			columnDefinitions[5].IsPrimary = false;
			columnDefinitions[5].IsIdentity = false;
			columnDefinitions[5].MaxNumKey = 0;
			columnDefinitions[6] = new ColumnDefinition("processingstatus", DataType.INTEGER);
			columnDefinitions[6].Property = "_processingstatus";
			columnDefinitions[6].IsPrimary = false;
			columnDefinitions[6].IsIdentity = false;
			columnDefinitions[6].MaxNumKey = 0;
			columnDefinitions[7] = new ColumnDefinition("jobstarted", DataType.DATETIME);
			columnDefinitions[7].Property = "_jobstarted";
			columnDefinitions[7].IsPrimary = false;
			columnDefinitions[7].IsIdentity = false;
			columnDefinitions[7].MaxNumKey = 0;
			columnDefinitions[8] = new ColumnDefinition("lastactivity", DataType.DATETIME);
			columnDefinitions[8].Property = "_lastactivity";
			columnDefinitions[8].IsPrimary = false;
			columnDefinitions[8].IsIdentity = false;
			columnDefinitions[8].MaxNumKey = 0;
			columnDefinitions[9] = new ColumnDefinition("completionstatus", DataType.INTEGER);
			columnDefinitions[9].Property = "_completionstatus";
			columnDefinitions[9].IsPrimary = false;
			columnDefinitions[9].IsIdentity = false;
			columnDefinitions[9].MaxNumKey = 0;
			// The lasterror column is declared with length 255.
			columnDefinitions[10] = new ColumnDefinition("lasterror", DataType.CHAR, 255);
			columnDefinitions[10].Property = "_lasterror";
			columnDefinitions[10].IsPrimary = false;
			columnDefinitions[10].IsIdentity = false;
			columnDefinitions[10].MaxNumKey = 0;
			
			// Create index definitions.
			IndexDefinition[] indices = new IndexDefinition[2];
			// The first index covers the key and is unique. The second covers diskgroupnum and
			// leaves IsUnique unset, so several jobs can share one disk group number.
			indices[0] = new IndexDefinition("s3dgajob1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.DRANEREL_OTHER_INDEX);
			indices[0].IsUnique = true;
			indices[1] = new IndexDefinition("s3dgajob2", new ColumnDefinition[] { columnDefinitions[1] }, DbSpace.DRANEREL_OTHER_INDEX);

			//Create the table
			return new TableDefinition(TableName, columnDefinitions, indices, DbSpace.DRANEREL_TABLE, typeof(s3dgajob), "dranerel");
		}
		#endregion
	}
}
