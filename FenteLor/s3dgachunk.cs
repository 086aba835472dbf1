/*
 * Maps one row of the s3dgachunk table onto a serializable DataObject with nine columns, keyed by
 * s3dgachunknum and carrying an s3dgajobnum column of the same name as the s3dgajob key. A single
 * static TableDefinition, built by initTableDef during type initialization, supplies the metadata
 * that the Columns constants bind to. InitializeColumns registers a delegate that hands the mapper
 * a ref to every private field. The public setters pass each change to the base class with its
 * column name. SetMaxnumKey fills in the key from KeyGenerator only while the key is still 0, so
 * an object that already carries a key keeps it.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;
	using Meldanix.Core;
	using FenteLor.Common;

	/// <summary>
	/// This class represents the s3dgachunk table in OnBase. 
	/// </summary>
	/// <remarks>
	/// THIS CLASS HAS BEEN AUTO-GENERATED. DO NOT MODIFY THIS FILE DIRECTLY.
	/// </remarks>
	[global::System.Serializable()]
	public sealed class s3dgachunk : DataObject {
		#region Public

		/// <summary>
		/// This class contains a set of constants representing all the columns in the table.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Each constant is built from _tableDef, so touching Columns first triggers the outer
			/// class's static initializer, and the definition is complete before any column object
			/// is created.
			/// </summary>
			public static readonly IntegerColumn S3DGACHUNKNUM = DatabaseColumn.Create<IntegerColumn>("s3dgachunknum", _tableDef);
			public static readonly IntegerColumn S3DGAJOBNUM = DatabaseColumn.Create<IntegerColumn>("s3dgajobnum", _tableDef);
			public static readonly IntegerColumn CHUNKSTATUS = DatabaseColumn.Create<IntegerColumn>("chunkstatus", _tableDef);
			public static readonly DateTimeColumn STARTCRITERIA = DatabaseColumn.Create<DateTimeColumn>("startcriteria", _tableDef);
			public static readonly DateTimeColumn ENDCRITERIA = DatabaseColumn.Create<DateTimeColumn>("endcriteria", _tableDef);
			public static readonly IntegerColumn FILESPROCESSED = DatabaseColumn.Create<IntegerColumn>("filesprocessed", _tableDef);
			public static readonly IntegerColumn BADFILESFOUND = DatabaseColumn.Create<IntegerColumn>("badfilesfound", _tableDef);
			public static readonly IntegerColumn KBYTESDOWNLOADED = DatabaseColumn.Create<IntegerColumn>("kbytesdownloaded", _tableDef);
			public static readonly IntegerColumn MISSINGCHECKSUMS = DatabaseColumn.Create<IntegerColumn>("missingchecksums", _tableDef);
			
			/// <summary>
			/// All lists the nine columns in the same order as the definition array in
			/// initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { S3DGACHUNKNUM, S3DGAJOBNUM, CHUNKSTATUS, STARTCRITERIA, ENDCRITERIA, FILESPROCESSED, BADFILESFOUND, KBYTESDOWNLOADED, MISSINGCHECKSUMS });
		}

		/// <summary>
		/// These const strings repeat the names used in Columns and in the setters, for places that
		/// need a compile-time constant.
		/// </summary>
		public static class ColumnNames {
			public const string S3DGACHUNKNUM = "s3dgachunknum";
			public const string S3DGAJOBNUM = "s3dgajobnum";
			public const string CHUNKSTATUS = "chunkstatus";
			public const string STARTCRITERIA = "startcriteria";
			public const string ENDCRITERIA = "endcriteria";
			public const string FILESPROCESSED = "filesprocessed";
			public const string BADFILESFOUND = "badfilesfound";
			public const string KBYTESDOWNLOADED = "kbytesdownloaded";
			public const string MISSINGCHECKSUMS = "missingchecksums";
		}

		/// <summary>
		/// All instances share one definition object, the one created during static initialization.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		// Properties ---------------------------------------------------- 

		public long s3dgachunknum {
			get { return _s3dgachunknum; }
			// Each setter passes its column name to setFieldIfDifferent; the string matches the
			// ColumnNames constant for that column.
			set { setFieldIfDifferent<long>(ref _s3dgachunknum, value, "s3dgachunknum"); }
		}

		public long s3dgajobnum {
			get { return _s3dgajobnum; }
			set { setFieldIfDifferent<long>(ref _s3dgajobnum, value, "s3dgajobnum"); }
		}

		public long chunkstatus {
			get { return _chunkstatus; }
			set { setFieldIfDifferent<long>(ref _chunkstatus, value, "chunkstatus"); }
		}

		public DateTime startcriteria {
			get { return _startcriteria; }
			// The DateTime setters use the same call with the fully qualified type as the generic
			// argument.
			set { setFieldIfDifferent<global::System.DateTime>(ref _startcriteria, value, "startcriteria"); }
		}

		public DateTime endcriteria {
			get { return _endcriteria; }
			set { setFieldIfDifferent<global::System.DateTime>(ref _endcriteria, value, "endcriteria"); }
		}

		public long filesprocessed {
			get { return _filesprocessed; }
			set { setFieldIfDifferent<long>(ref _filesprocessed, value, "filesprocessed"); }
		}

		public long badfilesfound {
			get { return _badfilesfound; }
			set { setFieldIfDifferent<long>(ref _badfilesfound, value, "badfilesfound"); }
		}

		public long kbytesdownloaded {
			get { return _kbytesdownloaded; }
			set { setFieldIfDifferent<long>(ref _kbytesdownloaded, value, "kbytesdownloaded"); }
		}

		public long missingchecksums {
			get { return _missingchecksums; }
			set { setFieldIfDifferent<long>(ref _missingchecksums, value, "missingchecksums"); }
		}

		/// <summary>
		/// TableName is taken from the type's simple name on first read, giving "s3dgachunk", and
		/// then reused. initTableDef calls this getter while _tableDef is initializing, and the
		/// value is kept because _tableName has no initializer that could run later and overwrite
		/// it.
		/// </summary>
		public static string TableName {
			get {
				if (null == _tableName) {
					_tableName = typeof(s3dgachunk).Name;
				} 
				return _tableName;
			}
		}

		// Column Initializer --------------------------------------------

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Create mappings
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				// The mapper works on refs to the private fields, so values it assigns bypass the
				// property setters.
				objectMapper.MapColumn(ref _s3dgachunknum, Columns.S3DGACHUNKNUM);
				objectMapper.MapColumn(ref _s3dgajobnum, Columns.S3DGAJOBNUM);
				objectMapper.MapColumn(ref _chunkstatus, Columns.CHUNKSTATUS);
				objectMapper.MapColumn(ref _startcriteria, Columns.STARTCRITERIA);
				objectMapper.MapColumn(ref _endcriteria, Columns.ENDCRITERIA);
				objectMapper.MapColumn(ref _filesprocessed, Columns.FILESPROCESSED);
				objectMapper.MapColumn(ref _badfilesfound, Columns.BADFILESFOUND);
				objectMapper.MapColumn(ref _kbytesdownloaded, Columns.KBYTESDOWNLOADED);
				objectMapper.MapColumn(ref _missingchecksums, Columns.MISSINGCHECKSUMS);
			});
		}

		/// <summary>
		/// The key is assigned only while s3dgachunknum is still 0, the default for a new object.
		/// For example, on a new chunk the generated value is assigned through the setter. A second
		/// call, or a call on a row that already has key 57, leaves the key unchanged.
		/// </summary>
		public sealed override void SetMaxnumKey(string dataSourceName) {
			if (s3dgachunknum == 0L) {
				// The key comes from the legacy generator, using the data source the caller named
				// and the LegacyKeys entry for this table.
				s3dgachunknum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.S3DGAChunkNum);
			}
		}

		public sealed override bool UseNonStandardKeyGeneration {
			get { return false; }
		}
		#endregion

		#region Private
		[global::System.NonSerialized()]
		static private TableDefinition _tableDef = initTableDef();
		static private string _tableName;
		private long _s3dgachunknum;
		private long _s3dgajobnum;
		private long _chunkstatus;
		private long _filesprocessed;
		private long _badfilesfound;
		private long _kbytesdownloaded;
		private long _missingchecksums;
		/// <summary>
		/// Both criteria dates start at the shared default rather than DateTime.MinValue. The seven
		/// long fields start at 0, and SetMaxnumKey depends on that 0 for the key.
		/// </summary>
		private DateTime _startcriteria = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _endcriteria = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		// Class Methods ------------------------------------------------
		internal static TableDefinition initTableDef() {
			// The array holds nine entries, one per column, in the order used by Columns.All and
			// the mapping delegate.
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[9];
			columnDefinitions[0] = new ColumnDefinition("s3dgachunknum", DataType.INTEGER);
			columnDefinitions[0].Property = "_s3dgachunknum";
			// s3dgachunknum is the only primary column, and it is the only one here given a
			// non-zero MaxNumKey.
			columnDefinitions[0].IsPrimary = true;
			columnDefinitions[0].IsIdentity = false;
			columnDefinitions[0].MaxNumKey = 1393;
			columnDefinitions[1] = new ColumnDefinition("s3dgajobnum", DataType.INTEGER);
			columnDefinitions[1].Property = "_s3dgajobnum";
			columnDefinitions[1].IsPrimary = false;
			columnDefinitions[1].IsIdentity = false;
			columnDefinitions[1].MaxNumKey = 0;
			columnDefinitions[2] = new ColumnDefinition("chunkstatus", DataType.INTEGER);
			columnDefinitions[2].Property = "_chunkstatus";
			columnDefinitions[2].IsPrimary = false;
			columnDefinitions[2].IsIdentity = false;
			columnDefinitions[2].MaxNumKey = 0;
			columnDefinitions[3] = new ColumnDefinition("startcriteria", DataType.DATETIME);
			columnDefinitions[3].Property = "_startcriteria";
			columnDefinitions[3].IsPrimary = false;
			columnDefinitions[3].IsIdentity = false;
			columnDefinitions[3].MaxNumKey = 0;
			columnDefinitions[4] = new ColumnDefinition("endcriteria", DataType.DATETIME);
			columnDefinitions[4].Property = "_endcriteria";
			columnDefinitions[4].IsPrimary = false;
			columnDefinitions[4].IsIdentity = false;
			columnDefinitions[4].MaxNumKey = 0;
			columnDefinitions[5] = new ColumnDefinition("filesprocessed", DataType.INTEGER);
			columnDefinitions[5].Property = "_filesprocessed";
			columnDefinitions[5].IsPrimary = false;
			columnDefinitions[5].IsIdentity = false;
			columnDefinitions[5].MaxNumKey = 0;
			columnDefinitions[6] = new ColumnDefinition("badfilesfound", DataType.INTEGER);
			columnDefinitions[6].Property = "_badfilesfound";
			columnDefinitions[6].IsPrimary = false;
			columnDefinitions[6].IsIdentity = false;
			columnDefinitions[6].MaxNumKey = 0;
			columnDefinitions[7] = new ColumnDefinition("kbytesdownloaded", DataType.INTEGER);
			columnDefinitions[7].Property = "_kbytesdownloaded";
			columnDefinitions[7].IsPrimary = false;
			columnDefinitions[7].IsIdentity = false;
			columnDefinitions[7].MaxNumKey = 0;
			columnDefinitions[8] = new ColumnDefinition("missingchecksums", DataType.INTEGER);
			columnDefinitions[8].Property = "_missingchecksums";
			columnDefinitions[8].IsPrimary = false;
			columnDefinitions[8].IsIdentity = false;
			columnDefinitions[8].MaxNumKey = 0;
			
			// Create index definitions.
			IndexDefinition[] indices = new IndexDefinition[2];
			// The first index covers the key and is unique. The second covers s3dgajobnum and
			// leaves IsUnique unset, so chunk rows can be looked up by their job number.
			indices[0] = new IndexDefinition("s3dgachunk1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.DRANEREL_OTHER_INDEX);
			indices[0].IsUnique = true;
			indices[1] = new IndexDefinition("s3dgachunk2", new ColumnDefinition[] { columnDefinitions[1] }, DbSpace.DRANEREL_OTHER_INDEX);

			//Create the table
			return new TableDefinition(TableName, columnDefinitions, indices, DbSpace.DRANEREL_TABLE, typeof(s3dgachunk), "dranerel");
		}
		#endregion
	}
}
