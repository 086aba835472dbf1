/*
 * Maps one row of the s3dgabadfile table onto a serializable DataObject with five columns, keyed
 * by filenum. Static initialization calls initTableDef once, and the Columns constants are then
 * bound to that shared definition. InitializeColumns gives the mapper a ref to each private field,
 * while the public setters pass changes to the base class along with the column name. SetMaxnumKey
 * is empty, so this class never produces a filenum and the value has to come from the caller.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;
	using Meldanix.Core;
	using FenteLor.Common;

	/// <summary>
	/// This class represents the s3dgabadfile table in OnBase. 
	/// </summary>
	/// <remarks>
	/// THIS CLASS HAS BEEN AUTO-GENERATED. DO NOT MODIFY THIS FILE DIRECTLY.
	/// </remarks>
	[global::System.Serializable()]
	public sealed class s3dgabadfile : DataObject {
		#region Public

		/// <summary>
		/// This class contains a set of constants representing all the columns in the table.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Each constant is created against _tableDef, so reaching Columns for the first time
			/// forces the outer class's static initialization, and initTableDef has finished before
			/// any of these fields exist.
			/// </summary>
			public static readonly IntegerColumn FILENUM = DatabaseColumn.Create<IntegerColumn>("filenum", _tableDef);
			public static readonly IntegerColumn S3DGAJOBNUM = DatabaseColumn.Create<IntegerColumn>("s3dgajobnum", _tableDef);
			public static readonly DateTimeColumn DATEFOUND = DatabaseColumn.Create<DateTimeColumn>("datefound", _tableDef);
			public static readonly IntegerColumn ERRORTYPE = DatabaseColumn.Create<IntegerColumn>("errortype", _tableDef);
			public static readonly CharColumn LASTERROR = DatabaseColumn.Create<CharColumn>("lasterror", _tableDef);
			
			/// <summary>
			/// All holds the five columns in the same order as the definition array built in
			/// initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FILENUM, S3DGAJOBNUM, DATEFOUND, ERRORTYPE, LASTERROR });
		}

		/// <summary>
		/// These are plain const strings with the same values passed to DatabaseColumn.Create and
		/// to the setters, so they can be used where a compile-time constant is required.
		/// </summary>
		public static class ColumnNames {
			public const string FILENUM = "filenum";
			public const string S3DGAJOBNUM = "s3dgajobnum";
			public const string DATEFOUND = "datefound";
			public const string ERRORTYPE = "errortype";
			public const string LASTERROR = "lasterror";
		}

		/// <summary>
		/// Every instance returns the one static definition; no per-object copy is made.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		// Properties ---------------------------------------------------- 

		public long filenum {
			get { return _filenum; }
			// The name passed here is the same string as ColumnNames.FILENUM, which ties the
			// change to its column in the base class.
			set { setFieldIfDifferent<long>(ref _filenum, value, "filenum"); }
		}

		public long s3dgajobnum {
			get { return _s3dgajobnum; }
			set { setFieldIfDifferent<long>(ref _s3dgajobnum, value, "s3dgajobnum"); }
		}

		public DateTime datefound {
			get { return _datefound; }
			set { setFieldIfDifferent<global::System.DateTime>(ref _datefound, value, "datefound"); }
		}

		public long errortype {
			get { return _errortype; }
			set { setFieldIfDifferent<long>(ref _errortype, value, "errortype"); }
		}

		public string lasterror {
			get { return _lasterror; }
			set { setFieldIfDifferent<string>(ref _lasterror, value, "lasterror"); }
		}

		/// <summary>
		/// TableName is read from the type's simple name on first use, giving "s3dgabadfile", and
		/// cached. initTableDef reads it while _tableDef is being initialized; the cached value
		/// survives because _tableName has no initializer of its own to run after that in textual
		/// order.
		/// </summary>
		public static string TableName {
			get {
				if (null == _tableName) {
					_tableName = typeof(s3dgabadfile).Name;
				} 
				return _tableName;
			}
		}

		// Column Initializer --------------------------------------------

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Create mappings
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				// The mapper receives refs to the private fields rather than the properties, so
				// any value it writes reaches the field without passing through
				// setFieldIfDifferent.
				objectMapper.MapColumn(ref _filenum, Columns.FILENUM);
				objectMapper.MapColumn(ref _s3dgajobnum, Columns.S3DGAJOBNUM);
				objectMapper.MapColumn(ref _datefound, Columns.DATEFOUND);
				objectMapper.MapColumn(ref _errortype, Columns.ERRORTYPE);
				objectMapper.MapColumn(ref _lasterror, Columns.LASTERROR);
			});
		}

		/// <summary>
		/// This override is empty, so filenum, whose MaxNumKey is 0, stays at whatever the caller
		/// set, which is 0 on a new object.
		/// </summary>
		public sealed override void SetMaxnumKey(string dataSourceName) {
		}

		public sealed override bool UseNonStandardKeyGeneration {
			get { return false; }
		}
		#endregion

		#region Private
		[global::System.NonSerialized()]
		static private TableDefinition _tableDef = initTableDef();
		static private string _tableName;
		private long _filenum;
		private long _s3dgajobnum;
		private long _errortype;
		/// <summary>
		/// New objects start from the shared defaults instead of DateTime.MinValue or null, while
		/// the three long fields start at 0.
		/// </summary>
		private DateTime _datefound = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _lasterror = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		// Class Methods ------------------------------------------------
		internal static TableDefinition initTableDef() {
			// Runs once during static initialization. Each Property string names the private field
			// behind that column.
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[5];
			columnDefinitions[0] = new ColumnDefinition("filenum", DataType.INTEGER);
			columnDefinitions[0].Property = "_filenum";
			// filenum is the only column marked primary.
			columnDefinitions[0].IsPrimary = true;
			columnDefinitions[0].IsIdentity = false;
			columnDefinitions[0].MaxNumKey = 0;
			columnDefinitions[1] = new ColumnDefinition("s3dgajobnum", DataType.INTEGER);
			columnDefinitions[1].Property = "_s3dgajobnum";
			columnDefinitions[1].IsPrimary = false;
			columnDefinitions[1].IsIdentity = false;
			columnDefinitions[1].MaxNumKey = 0;
			columnDefinitions[2] = new ColumnDefinition("datefound", DataType.DATETIME);
			columnDefinitions[2].Property = "_datefound";
			columnDefinitions[2].IsPrimary = false;
			columnDefinitions[2].IsIdentity = false;
			columnDefinitions[2].MaxNumKey = 0;
			columnDefinitions[3] = new ColumnDefinition("errortype", DataType.INTEGER);
			columnDefinitions[3].Property = "_errortype";
			columnDefinitions[3].IsPrimary = false;
			columnDefinitions[3].IsIdentity = false;
			columnDefinitions[3].MaxNumKey = 0;
			// 255 is the declared length of the lasterror char column.
			columnDefinitions[4] = new ColumnDefinition("lasterror", DataType.CHAR, 255);
			columnDefinitions[4].Property = "_lasterror";
			columnDefinitions[4].IsPrimary = false;
			columnDefinitions[4].IsIdentity = false;
			columnDefinitions[4].MaxNumKey = 0;
			
			// Create index definitions.
			IndexDefinition[] indices = new IndexDefinition[2];
			// The first index covers the key column and is marked unique. The second, on
			// s3dgajobnum, leaves IsUnique unset.
			indices[0] = new IndexDefinition("s3dgabadfile1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.DRANEREL_OTHER_INDEX);
			indices[0].IsUnique = true;
			indices[1] = new IndexDefinition("s3dgabadfile2", new ColumnDefinition[] { columnDefinitions[1] }, DbSpace.DRANEREL_OTHER_INDEX);

			//Create the table
			return new TableDefinition(TableName, columnDefinitions, indices, DbSpace.DRANEREL_TABLE, typeof(s3dgabadfile), "dranerel");
		}
		#endregion
	}
}
