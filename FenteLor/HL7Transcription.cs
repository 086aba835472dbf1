using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor {
	/// <summary><para>Serializable object which represents a record pulled from the database table <c>HL7Transcription</c>.</para></summary>
	/// <remarks><para><img src="absdoc://CommonResources/hrdatabase1.gif" />&#x0009;<img src="absdoc://CommonResources/hrdatabase2.gif" />&#x0009;<img src="absdoc://CommonResources/hrdatabase3.gif" /></para><div class="note"><b>Note:&#160;</b>Any table decorated with <see cref="T:FenteLor.SchemaSpaceAttribute" /> 
	///	<c>FenteLor.Common.DbSpace.SUPPORT</c> will be removed at some point in the future.</div><br />
	/// </remarks>
	[Serializable]
	public sealed class hl7transcription : DataObject {
		/// <summary>
		/// The definition must be built before Columns, since each column object reads _tableDef
		/// when it is created.
		/// </summary>
		[field: NonSerialized]private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Return a class containing references to each <c>Meldanix.Data.DatabaseColumn</c> object used to represent the columns in this table.  The class returned
		/// contains methods to produce a collection of these columns.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>transitemtypenum</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly IntegerColumn TRANSITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TRANSITEMTYPENUM, hl7transcription._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>headerlines</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly IntegerColumn HEADERLINES = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HEADERLINES, hl7transcription._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>footerlines</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly IntegerColumn FOOTERLINES = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FOOTERLINES, hl7transcription._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>hl7messagenum</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly IntegerColumn HL7MESSAGENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7MESSAGENUM, hl7transcription._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>hl7destnum</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly IntegerColumn HL7DESTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7DESTNUM, hl7transcription._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>hl7flags</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly IntegerColumn HL7FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7FLAGS, hl7transcription._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>hl7editsavemsgnum</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly IntegerColumn HL7EDITSAVEMSGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7EDITSAVEMSGNUM, hl7transcription._tableDef);
			/// <summary>
			/// This object can be used with SelectQuery to construct a table query.  Using this object in the column collection will select or update all
			/// columns for this object.
			///	Using this object to insert will leave unspecified columns as database defaults.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{TRANSITEMTYPENUM, HEADERLINES, FOOTERLINES, HL7MESSAGENUM, HL7DESTNUM, HL7FLAGS, HL7EDITSAVEMSGNUM});
		}

        ///<summary>
        ///Static class containing a collection of column names for the table <c>hl7transcription</c>.
        ///</summary>
        public static class ColumnNames {
            public const string TRANSITEMTYPENUM = "transitemtypenum";
            public const string HEADERLINES = "headerlines";
            public const string FOOTERLINES = "footerlines";
            public const string HL7MESSAGENUM = "hl7messagenum";
            public const string HL7DESTNUM = "hl7destnum";
            public const string HL7FLAGS = "hl7flags";
            public const string HL7EDITSAVEMSGNUM = "hl7editsavemsgnum";
        }

		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		/// <summary><para>The member from the column <c>transitemtypenum</c> of this <c>hl7transcription</c></para></summary>
		/// <value><para>The member <c>transitemtypenum</c> of the current object and its linked database record in the table <c>hl7transcription</c></para></value>
		/// <example>
		/// </example>
		public long transitemtypenum {
			get {
				return this._transitemtypenum;
			}
			set {
				setFieldIfDifferent<long>(ref _transitemtypenum, value, "transitemtypenum");
			}
		}

		/// <summary><para>The member from the column <c>headerlines</c> of this <c>hl7transcription</c></para></summary>
		/// <value><para>The member <c>headerlines</c> of the current object and its linked database record in the table <c>hl7transcription</c></para></value>
		/// <example>
		/// </example>
		public long headerlines {
			get {
				return this._headerlines;
			}
			set {
				setFieldIfDifferent<long>(ref _headerlines, value, "headerlines");
			}
		}

		/// <summary><para>The member from the column <c>footerlines</c> of this <c>hl7transcription</c></para></summary>
		/// <value><para>The member <c>footerlines</c> of the current object and its linked database record in the table <c>hl7transcription</c></para></value>
		/// <example>
		/// </example>
		public long footerlines {
			get {
				return this._footerlines;
			}
			set {
				setFieldIfDifferent<long>(ref _footerlines, value, "footerlines");
			}
		}

		/// <summary><para>The member from the column <c>hl7messagenum</c> of this <c>hl7transcription</c></para></summary>
		/// <value><para>The member <c>hl7messagenum</c> of the current object and its linked database record in the table <c>hl7transcription</c></para></value>
		/// <example>
		/// </example>
		public long hl7messagenum {
			get {
				return this._hl7messagenum;
			}
			set {
				setFieldIfDifferent<long>(ref _hl7messagenum, value, "hl7messagenum");
			}
		}

		/// <summary><para>The member from the column <c>hl7destnum</c> of this <c>hl7transcription</c></para></summary>
		/// <value><para>The member <c>hl7destnum</c> of the current object and its linked database record in the table <c>hl7transcription</c></para></value>
		/// <example>
		/// </example>
		public long hl7destnum {
			get {
				return this._hl7destnum;
			}
			set {
				setFieldIfDifferent<long>(ref _hl7destnum, value, "hl7destnum");
			}
		}

		/// <summary><para>The member from the column <c>hl7flags</c> of this <c>hl7transcription</c></para></summary>
		/// <value><para>The member <c>hl7flags</c> of the current object and its linked database record in the table <c>hl7transcription</c></para></value>
		/// <example>
		/// </example>
		public long hl7flags {
			get {
				return this._hl7flags;
			}
			set {
				setFieldIfDifferent<long>(ref _hl7flags, value, "hl7flags");
			}
		}

		/// <summary><para>The member from the column <c>hl7editsavemsgnum</c> of this <c>hl7transcription</c></para></summary>
		/// <value><para>The member <c>hl7editsavemsgnum</c> of the current object and its linked database record in the table <c>hl7transcription</c></para></value>
		/// <example>
		/// </example>
		public long hl7editsavemsgnum {
			get {
				return this._hl7editsavemsgnum;
			}
			set {
				setFieldIfDifferent<long>(ref _hl7editsavemsgnum, value, "hl7editsavemsgnum");
			}
		}

		private long _transitemtypenum;
		private long _headerlines;
		private long _footerlines;
		private long _hl7messagenum;
		private long _hl7destnum;
		private long _hl7flags;
		private long _hl7editsavemsgnum;
		private static string _tableName;

		/// <summary>
		/// The name is taken from the class name on first use and then cached.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(hl7transcription).Name;
				}
				return _tableName;
			}
		}


		public hl7transcription() {}

		/// <summary>
		/// Each field is mapped by ref, and the order matches Columns.All. Every field needs a
		/// column entry in initTableDef with the same Property name.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _transitemtypenum, hl7transcription.Columns.TRANSITEMTYPENUM);
				objectMapper.MapColumn(ref _headerlines, hl7transcription.Columns.HEADERLINES);
				objectMapper.MapColumn(ref _footerlines, hl7transcription.Columns.FOOTERLINES);
				objectMapper.MapColumn(ref _hl7messagenum, hl7transcription.Columns.HL7MESSAGENUM);
				objectMapper.MapColumn(ref _hl7destnum, hl7transcription.Columns.HL7DESTNUM);
				objectMapper.MapColumn(ref _hl7flags, hl7transcription.Columns.HL7FLAGS);
				objectMapper.MapColumn(ref _hl7editsavemsgnum, hl7transcription.Columns.HL7EDITSAVEMSGNUM);
			});
		}

		/// <summary>
		/// This method is empty because no key is generated here. transitemtypenum must be set
		/// before insert.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}

		/// <summary>
		/// Returning false keeps standard key handling. With no generator, the key is whatever the
		/// caller sets.
		/// </summary>
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}

		/// <summary>
		/// Builds the layout once, when the type is first used. The Property names must match the
		/// private fields exactly.
		/// </summary>
		internal static TableDefinition initTableDef() {
			ColumnDefinition[] columns = new ColumnDefinition[]{
				new ColumnDefinition("transitemtypenum", DataType.Int32)
				, new ColumnDefinition("headerlines", DataType.Int32)
				, new ColumnDefinition("footerlines", DataType.Int32)
				, new ColumnDefinition("hl7messagenum", DataType.Int32)
				, new ColumnDefinition("hl7destnum", DataType.Int32)
				, new ColumnDefinition("hl7flags", DataType.Int32)
				, new ColumnDefinition("hl7editsavemsgnum", DataType.Int32)
			};
			columns[0].Property = "_transitemtypenum";
			// transitemtypenum is the primary key, but its MaxNumKey is 0 and SetMaxnumKey is
			// empty. The caller must supply it, so there is at most one settings row per value.
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1].Property = "_headerlines";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2].Property = "_footerlines";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3].Property = "_hl7messagenum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4].Property = "_hl7destnum";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5].Property = "_hl7flags";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6].Property = "_hl7editsavemsgnum";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			// This is the only table here placed in DbSpace.SUPPORT, and it declares no indexes,
			// not even one on the primary key. By the class remarks, tables in that space are
			// marked for future removal.
			return new TableDefinition("hl7transcription", columns, new IndexDefinition[0], DbSpace.SUPPORT, typeof(hl7transcription), "dranerel");
		}
	}
}
