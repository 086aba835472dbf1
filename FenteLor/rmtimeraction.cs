/*
 * Maps rows of the rmtimeraction table, six columns keyed by timeractionid, with action fields and
 * a timernum. initTableDef builds the shared definition once: one primary integer key, four more
 * integer columns and one CHAR(255) parameter column, plus a unique index on the key. The Columns
 * handles are resolved against that definition. InitializeColumns gives the mapper refs to all six
 * private fields. Each property setter routes through setFieldIfDifferent with its column name, so
 * column names must agree across the definition, handles, ColumnNames and setters. SetMaxnumKey is
 * empty and UseNonStandardKeyGeneration returns true, so timeractionid has to come from outside
 * this class.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;
	using FenteLor.Common;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	
	
	[Serializable]
	public sealed class rmtimeraction : DataObject  {
		/// <summary>
		/// Shared by every instance and read by the nested Columns class when its handles are
		/// created.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		private static string _tableName;
		
		private long _timeractionid;
		
		private long _actionflags;
		
		private long _actionid;
		
		/// <summary>
		/// The only non-numeric field; it starts at FenteLor.Common.Default.ONBASE_DEFAULT_STRING,
		/// while the five long fields start at 0.
		/// </summary>
		private System.String _actionparams = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private long _actiontype;
		
		private long _timernum;
		
		
		
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		
		/// <summary>
		/// The primary-key column of the table; setting it goes through setFieldIfDifferent like
		/// every other column.
		/// </summary>
		public long timeractionid {
			get {
				return _timeractionid;
			}
			set {
				this.setFieldIfDifferent(ref _timeractionid, value, "timeractionid");
			}
		}
		
		/// <summary>
		/// Stored as a plain INTEGER column; no bit values are defined in this class.
		/// </summary>
		public long actionflags {
			get {
				return _actionflags;
			}
			set {
				this.setFieldIfDifferent(ref _actionflags, value, "actionflags");
			}
		}
		
		public long actionid {
			get {
				return _actionid;
			}
			set {
				this.setFieldIfDifferent(ref _actionid, value, "actionid");
			}
		}
		
		public System.String actionparams {
			get {
				return _actionparams;
			}
			set {
				this.setFieldIfDifferent(ref _actionparams, value, "actionparams");
			}
		}
		
		public long actiontype {
			get {
				return _actiontype;
			}
			set {
				this.setFieldIfDifferent(ref _actiontype, value, "actiontype");
			}
		}
		
		public long timernum {
			get {
				return _timernum;
			}
			set {
				this.setFieldIfDifferent(ref _timernum, value, "timernum");
			}
		}
		
		/// <summary>
		/// Caches the class name "rmtimeraction" on first read; it matches the table name in
		/// initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(rmtimeraction).Name;
				}
				return _tableName;
			}
		}
		
		/// <summary>
		/// Six MapColumn calls, one per ColumnDefinition and in the same order; a column added to
		/// initTableDef needs a field, a handle and a line here.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// custom column mapping 
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
			 #region custom mapping section
				objectMapper.MapColumn(ref this._timeractionid, Columns.TIMERACTIONID);
				objectMapper.MapColumn(ref this._actionflags, Columns.ACTIONFLAGS);
				objectMapper.MapColumn(ref this._actionid, Columns.ACTIONID);
				objectMapper.MapColumn(ref this._actionparams, Columns.ACTIONPARAMS);
				objectMapper.MapColumn(ref this._actiontype, Columns.ACTIONTYPE);
				objectMapper.MapColumn(ref this._timernum, Columns.TIMERNUM);
			 #endregion
			});
		}
		
		/// <summary>
		/// Empty, so no key is assigned here; every column's MaxNumKey stays 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}
		
		/// <summary>
		/// Returning true goes with the empty SetMaxnumKey: this class itself produces no
		/// timeractionid.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return true;
			}
		}
		
		internal static TableDefinition initTableDef() {
			// Array size must match the number of columns filled in below; six entries, indexes 0
			// to 5.
			ColumnDefinition[] cols = new ColumnDefinition[6];
			
			cols[0] = new ColumnDefinition("timeractionid", DataType.INTEGER);
			cols[0].Property = "_timeractionid";
			// The only primary column, backed by the unique index rmtimeraction1 below.
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 0;
			
			cols[1] = new ColumnDefinition("actionflags", DataType.INTEGER);
			cols[1].Property = "_actionflags";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			
			cols[2] = new ColumnDefinition("actionid", DataType.INTEGER);
			cols[2].Property = "_actionid";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			
			// CHAR of length 255 bounds actionparams.
			cols[3] = new ColumnDefinition("actionparams", DataType.CHAR, 255);
			cols[3].Property = "_actionparams";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			
			cols[4] = new ColumnDefinition("actiontype", DataType.INTEGER);
			cols[4].Property = "_actiontype";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			
			cols[5] = new ColumnDefinition("timernum", DataType.INTEGER);
			cols[5].Property = "_timernum";
			cols[5].IsPrimary = false;
			cols[5].IsIdentity = false;
			cols[5].MaxNumKey = 0;
			
			
			IndexDefinition[] indexes = new IndexDefinition[1];
			// Unique index over timeractionid alone, so two actions cannot share an id; it is not
			// marked clustered.
			indexes[0] = new IndexDefinition("rmtimeraction1", new ColumnDefinition[] { cols[0] }, DbSpace.DEFAULT);
			indexes[0].IsUnique = true;
			
			return new TableDefinition("rmtimeraction", cols, indexes, DbSpace.DEFAULT, typeof(rmtimeraction), "dranerel");
		}
		
		public static class Columns
		{
			public static readonly IntegerColumn TIMERACTIONID = DatabaseColumn.Create<IntegerColumn>("timeractionid", _tableDef);
			public static readonly IntegerColumn ACTIONFLAGS = DatabaseColumn.Create<IntegerColumn>("actionflags", _tableDef);
			public static readonly IntegerColumn ACTIONID = DatabaseColumn.Create<IntegerColumn>("actionid", _tableDef);
			public static readonly CharColumn ACTIONPARAMS = DatabaseColumn.Create<CharColumn>("actionparams", _tableDef);
			public static readonly IntegerColumn ACTIONTYPE = DatabaseColumn.Create<IntegerColumn>("actiontype", _tableDef);
			public static readonly IntegerColumn TIMERNUM = DatabaseColumn.Create<IntegerColumn>("timernum", _tableDef);
			/// <summary>
			/// All lists the six handles in the same order as the columns in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				new DatabaseColumn[]{TIMERACTIONID, ACTIONFLAGS, ACTIONID, ACTIONPARAMS, ACTIONTYPE, TIMERNUM}
			);
		}
		public static class ColumnNames
		{
			/// <summary>
			/// Constant copies of the column names, which must stay equal to the names used in
			/// initTableDef and the setters.
			/// </summary>
			public const string TIMERACTIONID = "timeractionid";
			public const string ACTIONFLAGS = "actionflags";
			public const string ACTIONID = "actionid";
			public const string ACTIONPARAMS = "actionparams";
			public const string ACTIONTYPE = "actiontype";
			public const string TIMERNUM = "timernum";
		}
		public rmtimeraction() {
		}
	}
}
