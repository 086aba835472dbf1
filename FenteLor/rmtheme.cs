/*
 * Maps rows of the rmtheme table to objects holding rmthemeid, rmthemename and lastmodified.
 * initTableDef builds the table description once as static state, and the Columns handles are
 * created against it. InitializeColumns registers a delegate that binds each private field by
 * reference to its handle, while the property setters pass the matching column names to
 * setFieldIfDifferent. The column names in initTableDef, Columns and ColumnNames must stay
 * identical. This class generates no keys: SetMaxnumKey does nothing and
 * UseNonStandardKeyGeneration returns true.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;
	using FenteLor.Common;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	
	
	[Serializable]
	public sealed class rmtheme : DataObject  {
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		private static string _tableName;
		
		private long _rmthemeid;
		
		/// <summary>
		/// Defaults to FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME instead of
		/// DateTime.MinValue, so an unset date holds that shared value.
		/// </summary>
		private System.String _rmthemename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private System.DateTime _lastmodified = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		
		
		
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
		
		/// <summary>
		/// Backed by a CHAR column of length 75 (see initTableDef).
		/// </summary>
		public System.String rmthemename {
			get {
				return _rmthemename;
			}
			set {
				this.setFieldIfDifferent(ref _rmthemename, value, "rmthemename");
			}
		}
		
		public System.DateTime lastmodified {
			get {
				return _lastmodified;
			}
			set {
				this.setFieldIfDifferent(ref _lastmodified, value, "lastmodified");
			}
		}
		
		/// <summary>
		/// Lazily caches the class name "rmtheme", which matches the first argument given to
		/// TableDefinition.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(rmtheme).Name;
				}
				return _tableName;
			}
		}
		
		/// <summary>
		/// The mapper receives refs to the fields, not the properties, so values it moves bypass
		/// setFieldIfDifferent.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// custom column mapping 
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
			 #region custom mapping section
				objectMapper.MapColumn(ref this._rmthemeid, Columns.RMTHEMEID);
				objectMapper.MapColumn(ref this._rmthemename, Columns.RMTHEMENAME);
				objectMapper.MapColumn(ref this._lastmodified, Columns.LASTMODIFIED);
			 #endregion
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName) {
		}
		
		/// <summary>
		/// Returning true, together with the empty SetMaxnumKey, leaves rmthemeid to be supplied
		/// from outside this class.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return true;
			}
		}
		
		internal static TableDefinition initTableDef() {
			ColumnDefinition[] cols = new ColumnDefinition[3];
			
			cols[0] = new ColumnDefinition("rmthemeid", DataType.INTEGER);
			cols[0].Property = "_rmthemeid";
			// No column is flagged primary, so row identity here rests only on the unique index
			// rmtheme1.
			cols[0].IsPrimary = false;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 0;
			
			cols[1] = new ColumnDefinition("rmthemename", DataType.CHAR, 75);
			cols[1].Property = "_rmthemename";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			
			cols[2] = new ColumnDefinition("lastmodified", DataType.DATETIME);
			cols[2].Property = "_lastmodified";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			
			
			IndexDefinition[] indexes = new IndexDefinition[1];
			// Unique over rmthemeid, so two rows cannot share an id; unlike the rmtext index, it
			// is not marked clustered.
			indexes[0] = new IndexDefinition("rmtheme1", new ColumnDefinition[] { cols[0] }, DbSpace.DEFAULT);
			indexes[0].IsUnique = true;
			
			return new TableDefinition("rmtheme", cols, indexes, DbSpace.DEFAULT, typeof(rmtheme), "dranerel");
		}
		
		public static class Columns
		{
			/// <summary>
			/// Handle order matches the column order in initTableDef, and All lists the same three.
			/// </summary>
			public static readonly IntegerColumn RMTHEMEID = DatabaseColumn.Create<IntegerColumn>("rmthemeid", _tableDef);
			public static readonly CharColumn RMTHEMENAME = DatabaseColumn.Create<CharColumn>("rmthemename", _tableDef);
			public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(
				new DatabaseColumn[]{RMTHEMEID, RMTHEMENAME, LASTMODIFIED}
			);
		}
		public static class ColumnNames
		{
			public const string RMTHEMEID = "rmthemeid";
			public const string RMTHEMENAME = "rmthemename";
			public const string LASTMODIFIED = "lastmodified";
		}
		public rmtheme() {
		}
	}
}
