/*
 * Maps rows of the amkeywordmap table, four integer columns with no primary key, onto a
 * DataObject. Properties pass each write, with its name, to setFieldIfDifferent, and
 * InitializeColumns binds the four private fields by reference to their column objects.
 * initTableDef builds the schema once; GetTableDefinition and the nested Columns share it. Because
 * no column is primary, SetMaxnumKey does nothing, and the caller must supply every value.
 */
using Meldanix.Data;
using System;
using System.Xml.Serialization;

namespace FenteLor {
	/// <summary>
	/// Only the four instance fields take part in runtime serialization.
	/// </summary>
	[Serializable()]
	public sealed class amkeywordmap : DataObject {

		#region Fields
		/// <summary>
		/// No field here is filled automatically: SetMaxnumKey is empty, so each field stays 0
		/// until it is set through its property or the mapper.
		/// </summary>
		private long _ammeetingtypenum;
		private long _keytypenum;
		private long _meetingfieldid;
		private long _flags;
		#endregion

		#region Auto Fields
		/// <summary>
		/// See ONBASE_AMKEYWORDMAP::AMMEETINGTYPENUM
		/// </summary>
		public long ammeetingtypenum {
			get { return _ammeetingtypenum; }
			set { setFieldIfDifferent(ref this._ammeetingtypenum, value, "ammeetingtypenum"); }
		}
		
		/// <summary>
		/// See ONBASE_AMKEYWORDMAP::KEYTYPENUM
		/// </summary>
		public long keytypenum {
			get { return _keytypenum; }
			set { setFieldIfDifferent(ref this._keytypenum, value, "keytypenum"); }
		}
		
		/// <summary>
		/// See ONBASE_AMKEYWORDMAP::FIELDID
		/// </summary>
		public long meetingfieldid {
			get { return _meetingfieldid; }
			set { setFieldIfDifferent(ref this._meetingfieldid, value, "meetingfieldid"); }
		}
		
		/// <summary>
		/// See ONBASE_AMKEYWORDMAP::FLAGS
		/// </summary>
		public long flags {
			get { return _flags; }
			// Stored as a plain long; this class gives its bits no meaning.
			set { setFieldIfDifferent(ref this._flags, value, "flags"); }
		}
		
		#endregion

		#region Overrides
		private static string _tableName;
		public static string TableName {
			get {
				if (_tableName == null) {
					// Gives "amkeywordmap", the same text as the TableDefinition name.
					_tableName = typeof(amkeywordmap).Name;
				}
				return _tableName;
			}
		}

		/// <summary>Returns the table definition for AMKEYWORDMAP.</summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		/// <summary>
		/// Initializes the given builder to define a row uniquely identified by no column.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Four mappings, in the same order as Columns.All and initTableDef.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _ammeetingtypenum, Columns.AMMEETINGTYPENUM);
				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref _meetingfieldid, Columns.MEETINGFIELDID);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		///<summary>No Primary Key</summary>
		public override void SetMaxnumKey(string dataSourceName) { }

		/// <summary>no support for enclosing ComputePartition</summary>
		public override bool UseNonStandardKeyGeneration {
			get { return false; }
		}
		#endregion

		#region Class Columns
		/// <summary/>
		public static class Columns {
			/// <summary/>
			public static readonly IntegerColumn AMMEETINGTYPENUM = DatabaseColumn.Create<IntegerColumn>("ammeetingtypenum", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn MEETINGFIELDID = DatabaseColumn.Create<IntegerColumn>("meetingfieldid", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>A collection of all columns applicable to this class</summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AMMEETINGTYPENUM, KEYTYPENUM, MEETINGFIELDID, FLAGS });
		}
		#endregion
		#region Column Names
		/// <summary/>
		public static class ColumnNames {
			/// <summary/>
			public const string AMMEETINGTYPENUM = "ammeetingtypenum";
			/// <summary/>
			public const string KEYTYPENUM = "keytypenum";
			/// <summary/>
			public const string MEETINGFIELDID = "meetingfieldid";
			/// <summary/>
			public const string FLAGS = "flags";
		}
		#endregion

		#region Class Initialization
		/// <summary>
		/// Set during type initialization, before GetTableDefinition or the Columns fields can read
		/// it.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>Constructor.</summary>
		public amkeywordmap() {
		}
		
		/// <summary>
		/// Builds four non-primary columns, each with MaxNumKey 0, then one index, then the table.
		/// </summary>
		internal static TableDefinition initTableDef() {
			ColumnDefinition pAMMEETINGTYPENUM = new ColumnDefinition("ammeetingtypenum", DataType.INTEGER);
			pAMMEETINGTYPENUM.Property = "_ammeetingtypenum";
			// Every column here sets IsPrimary to false, which is why SetMaxnumKey has nothing to
			// fill.
			pAMMEETINGTYPENUM.IsPrimary = false;
			pAMMEETINGTYPENUM.IsIdentity = false;
			pAMMEETINGTYPENUM.MaxNumKey = 0;
			ColumnDefinition pKEYTYPENUM = new ColumnDefinition("keytypenum", DataType.INTEGER);
			pKEYTYPENUM.Property = "_keytypenum";
			pKEYTYPENUM.IsPrimary = false;
			pKEYTYPENUM.IsIdentity = false;
			pKEYTYPENUM.MaxNumKey = 0;
			ColumnDefinition pMEETINGFIELDID = new ColumnDefinition("meetingfieldid", DataType.INTEGER);
			pMEETINGFIELDID.Property = "_meetingfieldid";
			pMEETINGFIELDID.IsPrimary = false;
			pMEETINGFIELDID.IsIdentity = false;
			pMEETINGFIELDID.MaxNumKey = 0;
			ColumnDefinition pFLAGS = new ColumnDefinition("flags", DataType.INTEGER);
			pFLAGS.Property = "_flags";
			pFLAGS.IsPrimary = false;
			pFLAGS.IsIdentity = false;
			pFLAGS.MaxNumKey = 0;
			// The only index covers ammeetingtypenum and leaves IsUnique unset; it lives on
			// DbSpace.Metadata, unlike the indexes of ameventlog and amitemhistory, which use
			// AuditingIndex.
			IndexDefinition i1 = new IndexDefinition("amkeywordmap1", new ColumnDefinition[] { pAMMEETINGTYPENUM }, DbSpace.Metadata);
			// The table and its index both go on DbSpace.Metadata.
			return new TableDefinition("amkeywordmap", new ColumnDefinition[] {
				pAMMEETINGTYPENUM, pKEYTYPENUM, pMEETINGFIELDID, pFLAGS, }, 
				 new IndexDefinition[] { 
					 i1, }, 
				 DbSpace.Metadata, typeof(amkeywordmap), "dranerel");
		}
		#endregion
	}
}
