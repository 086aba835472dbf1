using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor {
	/// <summary><para>Serializable object which represents a record pulled from the database table <c>HL7RecvQueueMsgData</c>.</para></summary>
	/// <remarks><para><img src="absdoc://CommonResources/hrdatabase1.gif" />&#x0009;<img src="absdoc://CommonResources/hrdatabase2.gif" />&#x0009;<img src="absdoc://CommonResources/hrdatabase3.gif" /></para><div class="note"><b>Note:&#160;</b>Any table decorated with <see cref="T:FenteLor.SchemaSpaceAttribute" /> 
	///	<c>FenteLor.Common.DbSpace.SUPPORT</c> will be removed at some point in the future.</div><br />
	/// </remarks>
	[Serializable]
	public sealed class hl7recvqueuemsgdata : DataObject {
		/// <summary>
		/// The static field initializer must stay above the nested Columns class, because every
		/// column object is created from _tableDef and would receive null if the definition were
		/// not built first.
		/// </summary>
		[field: NonSerialized]private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Return a class containing references to each <c>Meldanix.Data.DatabaseColumn</c> object used to represent the columns in this table.  The class returned
		/// contains methods to produce a collection of these columns.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>hl7recvqueuenum</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly IntegerColumn HL7RECVQUEUENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7RECVQUEUENUM, hl7recvqueuemsgdata._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>seqnum</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, hl7recvqueuemsgdata._tableDef);
			/// <summary>
			/// This static object is used by the stored procedure framework.  It represent the <c>hl7data</c> column.  This object can be used
			/// with SelectQuery to construct a table query.
			/// </summary>
			public static readonly VarcharColumn HL7DATA = DatabaseColumn.Create<VarcharColumn>(ColumnNames.HL7DATA, hl7recvqueuemsgdata._tableDef);
			/// <summary>
			/// This object can be used with SelectQuery to construct a table query.  Using this object in the column collection will select or update all
			/// columns for this object.
			///	Using this object to insert will leave unspecified columns as database defaults.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{HL7RECVQUEUENUM, SEQNUM, HL7DATA});
		}

        ///<summary>
        ///Static class containing a collection of column names for the table <c>hl7recvqueuemsgdata</c>.
        ///</summary>
        public static class ColumnNames {
            public const string HL7RECVQUEUENUM = "hl7recvqueuenum";
            public const string SEQNUM = "seqnum";
            public const string HL7DATA = "hl7data";
        }

		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		/// <summary><para>The member from the column <c>hl7recvqueuenum</c> of this <c>hl7recvqueuemsgdata</c></para></summary>
		/// <value><para>The member <c>hl7recvqueuenum</c> of the current object and its linked database record in the table <c>hl7recvqueuemsgdata</c></para></value>
		/// <example>
		/// </example>
		public long hl7recvqueuenum {
			get {
				return this._hl7recvqueuenum;
			}
			set {
				setFieldIfDifferent<long>(ref _hl7recvqueuenum, value, "hl7recvqueuenum");
			}
		}

		/// <summary><para>The member from the column <c>seqnum</c> of this <c>hl7recvqueuemsgdata</c></para></summary>
		/// <value><para>The member <c>seqnum</c> of the current object and its linked database record in the table <c>hl7recvqueuemsgdata</c></para></value>
		/// <example>
		/// </example>
		public long seqnum {
			get {
				return this._seqnum;
			}
			set {
				setFieldIfDifferent<long>(ref _seqnum, value, "seqnum");
			}
		}

		/// <summary><para>The member from the column <c>hl7data</c> of this <c>hl7recvqueuemsgdata</c></para></summary>
		/// <value><para>The member <c>hl7data</c> of the current object and its linked database record in the table <c>hl7recvqueuemsgdata</c></para></value>
		/// <example>
		/// </example>
		public string hl7data {
			get {
				return this._hl7data;
			}
			set {
				setFieldIfDifferent<string>(ref _hl7data, value, "hl7data");
			}
		}

		private long _hl7recvqueuenum;
		private long _seqnum;
		private static string _tableName;

		/// <summary>
		/// The table name is taken from the class name on first use and then cached. Renaming the
		/// class changes the name this property returns.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(hl7recvqueuemsgdata).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// hl7data starts at the shared default string rather than null, so a new record that never
		/// sets it still maps a value. The column is declared as Varchar with a length of 64000.
		/// </summary>
		private string _hl7data = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;


		public hl7recvqueuemsgdata() {}

		/// <summary>
		/// Each field is passed by ref so the mapper can read and write it in place. Every mapped
		/// field needs a matching entry in initTableDef.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _hl7recvqueuenum, hl7recvqueuemsgdata.Columns.HL7RECVQUEUENUM);
				objectMapper.MapColumn(ref _seqnum, hl7recvqueuemsgdata.Columns.SEQNUM);
				objectMapper.MapColumn(ref _hl7data, hl7recvqueuemsgdata.Columns.HL7DATA);
			});
		}

		/// <summary>
		/// This method is empty because the table has no generated key. Callers must set both
		/// hl7recvqueuenum and seqnum before inserting.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}

		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}

		/// <summary>
		/// Builds the table layout once, when the type is first used. Each entry's Property string
		/// must name the private field exactly, and the array order must match the indexes used
		/// below.
		/// </summary>
		internal static TableDefinition initTableDef() {
			ColumnDefinition[] columns = new ColumnDefinition[]{
				new ColumnDefinition("hl7recvqueuenum", DataType.Int32)
				, new ColumnDefinition("seqnum", DataType.Int32)
				, new ColumnDefinition("hl7data", DataType.Varchar, 64000)
			};
			columns[0].Property = "_hl7recvqueuenum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1].Property = "_seqnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2].Property = "_hl7data";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			// The table has no primary key. Rows are told apart only by the unique pair of queue
			// number and sequence number, so two rows with the same pair are refused.
			IndexDefinition[] indexes = new IndexDefinition[]{
				new IndexDefinition("hl7recvqueuemsgdata1", new ColumnDefinition[]{columns[0], columns[1]}, DbSpace.DEFAULT)
			};
			// Uniqueness applies to the pair, not to either column alone. One queue number may
			// appear with many sequence numbers.
			indexes[0].IsUnique = true;
			return new TableDefinition("hl7recvqueuemsgdata", columns, indexes, DbSpace.DEFAULT, typeof(hl7recvqueuemsgdata), "dranerel");
		}
	}
}
