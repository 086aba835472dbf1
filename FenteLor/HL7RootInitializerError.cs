using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor {
	/// <summary><para>Serializable object which represents a record pulled from the database table <c>HL7RootInitializerError</c>.</para></summary>
	/// <remarks><para><img src="absdoc://CommonResources/hrdatabase1.gif" />&#x0009;<img src="absdoc://CommonResources/hrdatabase2.gif" />&#x0009;<img src="absdoc://CommonResources/hrdatabase3.gif" /></para><div class="note"><b>Note:&#160;</b>Any table decorated with <see cref="T:FenteLor.SchemaSpaceAttribute" /> 
	///	<c>FenteLor.Common.DbSpace.SUPPORT</c> will be removed at some point in the future.</div><br />
	/// </remarks>
	[Serializable]
	public sealed class hl7rootinitializererror : DataObject {
		/// <summary>
		/// The definition must exist before Columns is initialised, because each column object is
		/// built from _tableDef.
		/// </summary>
		[field: NonSerialized]private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Return a class containing references to each <c>Meldanix.Data.DatabaseColumn</c> object used to represent the columns in this table.  The class returned
		/// contains methods to produce a collection of these columns.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>mridentifiertype</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly IntegerColumn MRIDENTIFIERTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MRIDENTIFIERTYPE, hl7rootinitializererror._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>mridentifiernum</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly IntegerColumn MRIDENTIFIERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MRIDENTIFIERNUM, hl7rootinitializererror._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>idnumber</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly CharColumn IDNUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.IDNUMBER, hl7rootinitializererror._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>hl7root</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly CharColumn HL7ROOT = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7ROOT, hl7rootinitializererror._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>errortime</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly DateTimeColumn ERRORTIME = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ERRORTIME, hl7rootinitializererror._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>flags</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, hl7rootinitializererror._tableDef);
			/// <summary>
			/// This object can be used with SelectQuery to construct a table query.  Using this object in the column collection will select or update all
			/// columns for this object.
			///	Using this object to insert will leave unspecified columns as database defaults.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{MRIDENTIFIERTYPE, MRIDENTIFIERNUM, IDNUMBER, HL7ROOT, ERRORTIME, FLAGS});
		}

        ///<summary>
        ///Static class containing a collection of column names for the table <c>hl7rootinitializererror</c>.
        ///</summary>
        public static class ColumnNames {
            public const string MRIDENTIFIERTYPE = "mridentifiertype";
            public const string MRIDENTIFIERNUM = "mridentifiernum";
            public const string IDNUMBER = "idnumber";
            public const string HL7ROOT = "hl7root";
            public const string ERRORTIME = "errortime";
            public const string FLAGS = "flags";
        }

		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		/// <summary><para>The member from the column <c>mridentifiertype</c> of this <c>hl7rootinitializererror</c></para></summary>
		/// <value><para>The member <c>mridentifiertype</c> of the current object and its linked database record in the table <c>hl7rootinitializererror</c></para></value>
		/// <example>
		/// </example>
		public long mridentifiertype {
			get {
				return this._mridentifiertype;
			}
			set {
				setFieldIfDifferent<long>(ref _mridentifiertype, value, "mridentifiertype");
			}
		}

		/// <summary><para>The member from the column <c>mridentifiernum</c> of this <c>hl7rootinitializererror</c></para></summary>
		/// <value><para>The member <c>mridentifiernum</c> of the current object and its linked database record in the table <c>hl7rootinitializererror</c></para></value>
		/// <example>
		/// </example>
		public long mridentifiernum {
			get {
				return this._mridentifiernum;
			}
			set {
				setFieldIfDifferent<long>(ref _mridentifiernum, value, "mridentifiernum");
			}
		}

		/// <summary><para>The member from the column <c>idnumber</c> of this <c>hl7rootinitializererror</c></para></summary>
		/// <value><para>The member <c>idnumber</c> of the current object and its linked database record in the table <c>hl7rootinitializererror</c></para></value>
		/// <example>
		/// </example>
		public string idnumber {
			get {
				return this._idnumber;
			}
			set {
				setFieldIfDifferent<string>(ref _idnumber, value, "idnumber");
			}
		}

		/// <summary><para>The member from the column <c>hl7root</c> of this <c>hl7rootinitializererror</c></para></summary>
		/// <value><para>The member <c>hl7root</c> of the current object and its linked database record in the table <c>hl7rootinitializererror</c></para></value>
		/// <example>
		/// </example>
		public string hl7root {
			get {
				return this._hl7root;
			}
			set {
				setFieldIfDifferent<string>(ref _hl7root, value, "hl7root");
			}
		}

		/// <summary><para>The member from the column <c>errortime</c> of this <c>hl7rootinitializererror</c></para></summary>
		/// <value><para>The member <c>errortime</c> of the current object and its linked database record in the table <c>hl7rootinitializererror</c></para></value>
		/// <example>
		/// </example>
		public DateTime errortime {
			get {
				return this._errortime;
			}
			set {
				setFieldIfDifferent<DateTime>(ref _errortime, value, "errortime");
			}
		}

		/// <summary><para>The member from the column <c>flags</c> of this <c>hl7rootinitializererror</c></para></summary>
		/// <value><para>The member <c>flags</c> of the current object and its linked database record in the table <c>hl7rootinitializererror</c></para></value>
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

		private long _mridentifiertype;
		private long _mridentifiernum;
		private long _flags;
		private static string _tableName;

		/// <summary>
		/// The name is taken from the class name on first use and then cached.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(hl7rootinitializererror).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// The two text fields start at the shared default string rather than null. idnumber is
		/// Char with length 20 and hl7root is Char with length 120.
		/// </summary>
		private string _idnumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _hl7root = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// errortime starts at the shared default date, so an error row whose time is never set
		/// keeps that value.
		/// </summary>
		private DateTime _errortime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;


		public hl7rootinitializererror() {}

		/// <summary>
		/// Each field is mapped by ref, and the order matches Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _mridentifiertype, hl7rootinitializererror.Columns.MRIDENTIFIERTYPE);
				objectMapper.MapColumn(ref _mridentifiernum, hl7rootinitializererror.Columns.MRIDENTIFIERNUM);
				objectMapper.MapColumn(ref _idnumber, hl7rootinitializererror.Columns.IDNUMBER);
				objectMapper.MapColumn(ref _hl7root, hl7rootinitializererror.Columns.HL7ROOT);
				objectMapper.MapColumn(ref _errortime, hl7rootinitializererror.Columns.ERRORTIME);
				objectMapper.MapColumn(ref _flags, hl7rootinitializererror.Columns.FLAGS);
			});
		}

		/// <summary>
		/// This method is empty because the table has no generated key. Every column value has to
		/// come from the caller.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}

		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}

		/// <summary>
		/// Builds the layout once, when the type is first used. The Property names must match the
		/// private fields, and the numeric indexes refer to positions in this array.
		/// </summary>
		internal static TableDefinition initTableDef() {
			ColumnDefinition[] columns = new ColumnDefinition[]{
				new ColumnDefinition("mridentifiertype", DataType.Int32)
				, new ColumnDefinition("mridentifiernum", DataType.Int32)
				, new ColumnDefinition("idnumber", DataType.Char, 20)
				, new ColumnDefinition("hl7root", DataType.Char, 120)
				, new ColumnDefinition("errortime", DataType.DateTime)
				, new ColumnDefinition("flags", DataType.Int32)
			};
			columns[0].Property = "_mridentifiertype";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1].Property = "_mridentifiernum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2].Property = "_idnumber";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3].Property = "_hl7root";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4].Property = "_errortime";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5].Property = "_flags";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			// The index leads with errortime and then mridentifiertype, in that order. It suits
			// lookups by error time first, and it is not unique, so duplicate rows are allowed.
			IndexDefinition[] indexes = new IndexDefinition[]{
				new IndexDefinition("hl7rootinitializererror1", new ColumnDefinition[]{columns[4], columns[0]}, DbSpace.DEFAULT)
			};
			// No primary key is declared and SetMaxnumKey is empty. Rows in this table have no
			// generated identity.
			return new TableDefinition("hl7rootinitializererror", columns, indexes, DbSpace.DEFAULT, typeof(hl7rootinitializererror), "dranerel");
		}
	}
}
