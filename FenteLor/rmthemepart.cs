/*
 * Maps rows of the rmthemepart table, each holding an rmthemeid, an rmthemepartid, an
 * rmthemeparttypeid and a text value. The four-column definition is built once by initTableDef and
 * shared, and the nested Columns handles are resolved against it by name. InitializeColumns
 * registers a delegate that gives the mapper refs to the four private fields. The property setters
 * go through setFieldIfDifferent with the same column names. No column is primary, and the one
 * index covers rmthemeid. SetMaxnumKey is empty and UseNonStandardKeyGeneration returns true, so
 * this class produces no ids itself.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;
	using FenteLor.Common;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	
	
	[Serializable]
	public sealed class rmthemepart : DataObject  {
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		private static string _tableName;
		
		private long _rmthemeid;
		
		private long _rmthemepartid;
		
		private long _rmthemeparttypeid;
		
		/// <summary>
		/// Starts at FenteLor.Common.Default.ONBASE_DEFAULT_STRING, not null; the three long fields
		/// above start at 0.
		/// </summary>
		private System.String _rmthemepartvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		
		
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		
		public long rmthemeid {
			get {
				return _rmthemeid;
			}
			set {
				this.setFieldIfDifferent(ref _rmthemeid, value, "rmthemeid");
			}
		}
		
		public long rmthemepartid {
			get {
				return _rmthemepartid;
			}
			set {
				this.setFieldIfDifferent(ref _rmthemepartid, value, "rmthemepartid");
			}
		}
		
		public long rmthemeparttypeid {
			get {
				return _rmthemeparttypeid;
			}
			set {
				this.setFieldIfDifferent(ref _rmthemeparttypeid, value, "rmthemeparttypeid");
			}
		}
		
		/// <summary>
		/// Stored in a CHAR column of length 250, per cols[3] in initTableDef.
		/// </summary>
		public System.String rmthemepartvalue {
			get {
				return _rmthemepartvalue;
			}
			set {
				this.setFieldIfDifferent(ref _rmthemepartvalue, value, "rmthemepartvalue");
			}
		}
		
		/// <summary>
		/// Caches typeof(rmthemepart).Name, giving "rmthemepart", the same name passed to
		/// TableDefinition.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(rmthemepart).Name;
				}
				return _tableName;
			}
		}
		
		/// <summary>
		/// The delegate maps the fields in the same order as the ColumnDefinition array, and it
		/// works on the fields directly, so setFieldIfDifferent is not called for mapped values.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// custom column mapping 
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
			 #region custom mapping section
				objectMapper.MapColumn(ref this._rmthemeid, Columns.RMTHEMEID);
				objectMapper.MapColumn(ref this._rmthemepartid, Columns.RMTHEMEPARTID);
				objectMapper.MapColumn(ref this._rmthemeparttypeid, Columns.RMTHEMEPARTTYPEID);
				objectMapper.MapColumn(ref this._rmthemepartvalue, Columns.RMTHEMEPARTVALUE);
			 #endregion
			});
		}
		
		/// <summary>
		/// Does nothing, in line with every column having MaxNumKey 0 and
		/// UseNonStandardKeyGeneration being true.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}
		
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return true;
			}
		}
		
		internal static TableDefinition initTableDef() {
			// Four columns here, one more than the other tables in this group, and every one has
			// IsPrimary false.
			ColumnDefinition[] cols = new ColumnDefinition[4];
			
			cols[0] = new ColumnDefinition("rmthemeid", DataType.INTEGER);
			cols[0].Property = "_rmthemeid";
			cols[0].IsPrimary = false;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 0;
			
			cols[1] = new ColumnDefinition("rmthemepartid", DataType.INTEGER);
			cols[1].Property = "_rmthemepartid";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			
			cols[2] = new ColumnDefinition("rmthemeparttypeid", DataType.INTEGER);
			cols[2].Property = "_rmthemeparttypeid";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			
			// The only text column; its length of 250 is the bound for rmthemepartvalue.
			cols[3] = new ColumnDefinition("rmthemepartvalue", DataType.CHAR, 250);
			cols[3].Property = "_rmthemepartvalue";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			
			
			IndexDefinition[] indexes = new IndexDefinition[1];
			// Index rmthemepart1 on rmthemeid; unlike the rmtheme and rmtimeraction indexes,
			// IsUnique and IsClustered are left unset, so they take IndexDefinition's defaults.
			indexes[0] = new IndexDefinition("rmthemepart1", new ColumnDefinition[] { cols[0] }, DbSpace.DEFAULT);
			
			return new TableDefinition("rmthemepart", cols, indexes, DbSpace.DEFAULT, typeof(rmthemepart), "dranerel");
		}
		
		public static class Columns
		{
			/// <summary>
			/// Handle names must match the ColumnDefinition names exactly, and the ColumnNames
			/// constants repeat them as plain strings.
			/// </summary>
			public static readonly IntegerColumn RMTHEMEID = DatabaseColumn.Create<IntegerColumn>("rmthemeid", _tableDef);
			public static readonly IntegerColumn RMTHEMEPARTID = DatabaseColumn.Create<IntegerColumn>("rmthemepartid", _tableDef);
			public static readonly IntegerColumn RMTHEMEPARTTYPEID = DatabaseColumn.Create<IntegerColumn>("rmthemeparttypeid", _tableDef);
			public static readonly CharColumn RMTHEMEPARTVALUE = DatabaseColumn.Create<CharColumn>("rmthemepartvalue", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(
				new DatabaseColumn[]{RMTHEMEID, RMTHEMEPARTID, RMTHEMEPARTTYPEID, RMTHEMEPARTVALUE}
			);
		}
		public static class ColumnNames
		{
			public const string RMTHEMEID = "rmthemeid";
			public const string RMTHEMEPARTID = "rmthemepartid";
			public const string RMTHEMEPARTTYPEID = "rmthemeparttypeid";
			public const string RMTHEMEPARTVALUE = "rmthemepartvalue";
		}
		public rmthemepart() {
		}
	}
}
