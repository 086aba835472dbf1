using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor {
	/// <summary><para>Serializable object which represents a record pulled from the database table <c>HL7RootInitializer</c>.</para></summary>
	/// <remarks><para><img src="absdoc://CommonResources/hrdatabase1.gif" />&#x0009;<img src="absdoc://CommonResources/hrdatabase2.gif" />&#x0009;<img src="absdoc://CommonResources/hrdatabase3.gif" /></para><div class="note"><b>Note:&#160;</b>Any table decorated with <see cref="T:FenteLor.SchemaSpaceAttribute" /> 
	///	<c>FenteLor.Common.DbSpace.SUPPORT</c> will be removed at some point in the future.</div><br />
	/// </remarks>
	[Serializable]
	public sealed class hl7rootinitializer : DataObject {
		/// <summary>
		/// The table definition must be built before the Columns class, since every column object
		/// reads _tableDef when it is created.
		/// </summary>
		[field: NonSerialized]private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Return a class containing references to each <c>Meldanix.Data.DatabaseColumn</c> object used to represent the columns in this table.  The class returned
		/// contains methods to produce a collection of these columns.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>hl7rootinitnum</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly IntegerColumn HL7ROOTINITNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7ROOTINITNUM, hl7rootinitializer._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>hl7rootinitgrpnum</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly IntegerColumn HL7ROOTINITGRPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7ROOTINITGRPNUM, hl7rootinitializer._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>schedtasknum</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCHEDTASKNUM, hl7rootinitializer._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>starttime</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly DateTimeColumn STARTTIME = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.STARTTIME, hl7rootinitializer._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>endtime</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly DateTimeColumn ENDTIME = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ENDTIME, hl7rootinitializer._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>elapsedtime</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly IntegerColumn ELAPSEDTIME = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ELAPSEDTIME, hl7rootinitializer._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>processingstep</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly IntegerColumn PROCESSINGSTEP = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PROCESSINGSTEP, hl7rootinitializer._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>executionstatus</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly IntegerColumn EXECUTIONSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXECUTIONSTATUS, hl7rootinitializer._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>recordcount</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly IntegerColumn RECORDCOUNT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RECORDCOUNT, hl7rootinitializer._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>flags</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, hl7rootinitializer._tableDef);
			/// <summary>
			/// This object can be used with SelectQuery to construct a table query.  Using this object in the column collection will select or update all
			/// columns for this object.
			///	Using this object to insert will leave unspecified columns as database defaults.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{HL7ROOTINITNUM, HL7ROOTINITGRPNUM, SCHEDTASKNUM, STARTTIME, ENDTIME, ELAPSEDTIME, PROCESSINGSTEP, EXECUTIONSTATUS, RECORDCOUNT, FLAGS});
		}

        ///<summary>
        ///Static class containing a collection of column names for the table <c>hl7rootinitializer</c>.
        ///</summary>
        public static class ColumnNames {
            public const string HL7ROOTINITNUM = "hl7rootinitnum";
            public const string HL7ROOTINITGRPNUM = "hl7rootinitgrpnum";
            public const string SCHEDTASKNUM = "schedtasknum";
            public const string STARTTIME = "starttime";
            public const string ENDTIME = "endtime";
            public const string ELAPSEDTIME = "elapsedtime";
            public const string PROCESSINGSTEP = "processingstep";
            public const string EXECUTIONSTATUS = "executionstatus";
            public const string RECORDCOUNT = "recordcount";
            public const string FLAGS = "flags";
        }

		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		/// <summary><para>The member from the column <c>hl7rootinitnum</c> of this <c>hl7rootinitializer</c></para></summary>
		/// <value><para>The member <c>hl7rootinitnum</c> of the current object and its linked database record in the table <c>hl7rootinitializer</c></para></value>
		/// <example>
		/// </example>
		public long hl7rootinitnum {
			get {
				return this._hl7rootinitnum;
			}
			set {
				setFieldIfDifferent<long>(ref _hl7rootinitnum, value, "hl7rootinitnum");
			}
		}

		/// <summary><para>The member from the column <c>hl7rootinitgrpnum</c> of this <c>hl7rootinitializer</c></para></summary>
		/// <value><para>The member <c>hl7rootinitgrpnum</c> of the current object and its linked database record in the table <c>hl7rootinitializer</c></para></value>
		/// <example>
		/// </example>
		public long hl7rootinitgrpnum {
			get {
				return this._hl7rootinitgrpnum;
			}
			set {
				setFieldIfDifferent<long>(ref _hl7rootinitgrpnum, value, "hl7rootinitgrpnum");
			}
		}

		/// <summary><para>The member from the column <c>schedtasknum</c> of this <c>hl7rootinitializer</c></para></summary>
		/// <value><para>The member <c>schedtasknum</c> of the current object and its linked database record in the table <c>hl7rootinitializer</c></para></value>
		/// <example>
		/// </example>
		public long schedtasknum {
			get {
				return this._schedtasknum;
			}
			set {
				setFieldIfDifferent<long>(ref _schedtasknum, value, "schedtasknum");
			}
		}

		/// <summary><para>The member from the column <c>starttime</c> of this <c>hl7rootinitializer</c></para></summary>
		/// <value><para>The member <c>starttime</c> of the current object and its linked database record in the table <c>hl7rootinitializer</c></para></value>
		/// <example>
		/// </example>
		public DateTime starttime {
			get {
				return this._starttime;
			}
			set {
				setFieldIfDifferent<DateTime>(ref _starttime, value, "starttime");
			}
		}

		/// <summary><para>The member from the column <c>endtime</c> of this <c>hl7rootinitializer</c></para></summary>
		/// <value><para>The member <c>endtime</c> of the current object and its linked database record in the table <c>hl7rootinitializer</c></para></value>
		/// <example>
		/// </example>
		public DateTime endtime {
			get {
				return this._endtime;
			}
			set {
				setFieldIfDifferent<DateTime>(ref _endtime, value, "endtime");
			}
		}

		/// <summary><para>The member from the column <c>elapsedtime</c> of this <c>hl7rootinitializer</c></para></summary>
		/// <value><para>The member <c>elapsedtime</c> of the current object and its linked database record in the table <c>hl7rootinitializer</c></para></value>
		/// <example>
		/// </example>
		public long elapsedtime {
			get {
				return this._elapsedtime;
			}
			set {
				setFieldIfDifferent<long>(ref _elapsedtime, value, "elapsedtime");
			}
		}

		/// <summary><para>The member from the column <c>processingstep</c> of this <c>hl7rootinitializer</c></para></summary>
		/// <value><para>The member <c>processingstep</c> of the current object and its linked database record in the table <c>hl7rootinitializer</c></para></value>
		/// <example>
		/// </example>
		public long processingstep {
			get {
				return this._processingstep;
			}
			set {
				setFieldIfDifferent<long>(ref _processingstep, value, "processingstep");
			}
		}

		/// <summary><para>The member from the column <c>executionstatus</c> of this <c>hl7rootinitializer</c></para></summary>
		/// <value><para>The member <c>executionstatus</c> of the current object and its linked database record in the table <c>hl7rootinitializer</c></para></value>
		/// <example>
		/// </example>
		public long executionstatus {
			get {
				return this._executionstatus;
			}
			set {
				setFieldIfDifferent<long>(ref _executionstatus, value, "executionstatus");
			}
		}

		/// <summary><para>The member from the column <c>recordcount</c> of this <c>hl7rootinitializer</c></para></summary>
		/// <value><para>The member <c>recordcount</c> of the current object and its linked database record in the table <c>hl7rootinitializer</c></para></value>
		/// <example>
		/// </example>
		public long recordcount {
			get {
				return this._recordcount;
			}
			set {
				setFieldIfDifferent<long>(ref _recordcount, value, "recordcount");
			}
		}

		/// <summary><para>The member from the column <c>flags</c> of this <c>hl7rootinitializer</c></para></summary>
		/// <value><para>The member <c>flags</c> of the current object and its linked database record in the table <c>hl7rootinitializer</c></para></value>
		/// <example>
		/// </example>
		public long flags {
			get {
				return this._flags;
			}
			set {
				setFieldIfDifferent<long>(ref _flags, value, "flags");
			}
		}

		private long _hl7rootinitnum;
		private long _hl7rootinitgrpnum;
		private long _schedtasknum;
		private long _elapsedtime;
		private long _processingstep;
		private long _executionstatus;
		private long _recordcount;
		private long _flags;
		private static string _tableName;

		/// <summary>
		/// The name is taken from the class name on first use and then cached.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(hl7rootinitializer).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Both times start at the shared default date rather than DateTime.MinValue, so an unset
		/// start or end time maps that default value.
		/// </summary>
		private DateTime _starttime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _endtime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;


		public hl7rootinitializer() {}

		/// <summary>
		/// The order here matches the order in Columns.All. Every field listed needs a column entry
		/// in initTableDef with the same Property name.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _hl7rootinitnum, hl7rootinitializer.Columns.HL7ROOTINITNUM);
				objectMapper.MapColumn(ref _hl7rootinitgrpnum, hl7rootinitializer.Columns.HL7ROOTINITGRPNUM);
				objectMapper.MapColumn(ref _schedtasknum, hl7rootinitializer.Columns.SCHEDTASKNUM);
				objectMapper.MapColumn(ref _starttime, hl7rootinitializer.Columns.STARTTIME);
				objectMapper.MapColumn(ref _endtime, hl7rootinitializer.Columns.ENDTIME);
				objectMapper.MapColumn(ref _elapsedtime, hl7rootinitializer.Columns.ELAPSEDTIME);
				objectMapper.MapColumn(ref _processingstep, hl7rootinitializer.Columns.PROCESSINGSTEP);
				objectMapper.MapColumn(ref _executionstatus, hl7rootinitializer.Columns.EXECUTIONSTATUS);
				objectMapper.MapColumn(ref _recordcount, hl7rootinitializer.Columns.RECORDCOUNT);
				objectMapper.MapColumn(ref _flags, hl7rootinitializer.Columns.FLAGS);
			});
		}

		/// <summary>
		/// A key is generated only while hl7rootinitnum is still 0. A number set by the caller, or
		/// loaded from an existing row, is kept and never replaced.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			if (hl7rootinitnum == 0) {
				// The key comes from the legacy counter for this table in the named data source.
				// The counter is independent of the database, so it is drawn only when the record
				// has no number.
				this.hl7rootinitnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7RootInitializerNum);
			}
		}

		/// <summary>
		/// Returning false keeps standard key handling. The key for this table is still filled in
		/// by SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}

		/// <summary>
		/// Builds the layout once, when the type is first used. Each column's Property string must
		/// name its backing field exactly, and the order of the array entries is what the numeric
		/// indexes refer to.
		/// </summary>
		internal static TableDefinition initTableDef() {
			ColumnDefinition[] columns = new ColumnDefinition[]{
				new ColumnDefinition("hl7rootinitnum", DataType.Int32)
				, new ColumnDefinition("hl7rootinitgrpnum", DataType.Int32)
				, new ColumnDefinition("schedtasknum", DataType.Int32)
				, new ColumnDefinition("starttime", DataType.DateTime)
				, new ColumnDefinition("endtime", DataType.DateTime)
				, new ColumnDefinition("elapsedtime", DataType.Int32)
				, new ColumnDefinition("processingstep", DataType.Int32)
				, new ColumnDefinition("executionstatus", DataType.Int32)
				, new ColumnDefinition("recordcount", DataType.Int32)
				, new ColumnDefinition("flags", DataType.Int32)
			};
			columns[0].Property = "_hl7rootinitnum";
			// hl7rootinitnum is the primary key, and index hl7rootinitializer1 below repeats it as
			// a unique index.
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// This is the only column in these tables with a nonzero MaxNumKey. It ties the
			// primary key to the legacy key counter used by SetMaxnumKey.
			columns[0].MaxNumKey = 1339;
			columns[1].Property = "_hl7rootinitgrpnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2].Property = "_schedtasknum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3].Property = "_starttime";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4].Property = "_endtime";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5].Property = "_elapsedtime";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6].Property = "_processingstep";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			columns[7].Property = "_executionstatus";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			columns[8].Property = "_recordcount";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
			columns[9].Property = "_flags";
			columns[9].IsPrimary = false;
			columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;
			// The second index, on hl7rootinitgrpnum, is not unique, so many runs can share one
			// group number.
			IndexDefinition[] indexes = new IndexDefinition[]{
				new IndexDefinition("hl7rootinitializer1", new ColumnDefinition[]{columns[0]}, DbSpace.DEFAULT)
				, new IndexDefinition("hl7rootinitializer2", new ColumnDefinition[]{columns[1]}, DbSpace.DEFAULT)
			};
			indexes[0].IsUnique = true;
			return new TableDefinition("hl7rootinitializer", columns, indexes, DbSpace.DEFAULT, typeof(hl7rootinitializer), "dranerel");
		}
	}
}
