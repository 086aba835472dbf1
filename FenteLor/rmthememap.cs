/*
 * Maps rows of the rmthememap table, each pairing an rmobjecttype and rmobjectkey with an
 * rmthemeid. All three columns are integers, and none is a primary key. The static definition from
 * initTableDef is shared by all instances, and the Columns handles are built against it.
 * InitializeColumns binds the private fields by reference to those handles, while the setters
 * report the same column names through setFieldIfDifferent. Keys are not generated here:
 * SetMaxnumKey is empty and UseNonStandardKeyGeneration returns true.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;
	using FenteLor.Common;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	
	
	[Serializable]
	public sealed class rmthememap : DataObject  {
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		private static string _tableName;
		
		/// <summary>
		/// None of the three long fields has an initializer, so a new instance starts with 0 in
		/// each until set or loaded.
		/// </summary>
		private long _rmobjecttype;
		
		private long _rmobjectkey;
		
		private long _rmthemeid;
		
		
		
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		
		/// <summary>
		/// Each setter passes its column name, and that name must match the ColumnDefinition and
		/// ColumnNames entry.
		/// </summary>
		public long rmobjecttype {
			get {
				return _rmobjecttype;
			}
			set {
				this.setFieldIfDifferent(ref _rmobjecttype, value, "rmobjecttype");
			}
		}
		
		public long rmobjectkey {
			get {
				return _rmobjectkey;
			}
			set {
				this.setFieldIfDifferent(ref _rmobjectkey, value, "rmobjectkey");
			}
		}
		
		public long rmthemeid {
			get {
				return _rmthemeid;
			}
			set {
				this.setFieldIfDifferent(ref _rmthemeid, value, "rmthemeid");
			}
		}
		
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(rmthememap).Name;
				}
				return _tableName;
			}
		}
		
		/// <summary>
		/// Fields are handed to the mapper by ref in definition order, bypassing the property
		/// setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// custom column mapping 
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
			 #region custom mapping section
				objectMapper.MapColumn(ref this._rmobjecttype, Columns.RMOBJECTTYPE);
				objectMapper.MapColumn(ref this._rmobjectkey, Columns.RMOBJECTKEY);
				objectMapper.MapColumn(ref this._rmthemeid, Columns.RMTHEMEID);
			 #endregion
			});
		}
		
		/// <summary>
		/// Empty; no column here has a MaxNumKey other than 0.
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
			ColumnDefinition[] cols = new ColumnDefinition[3];
			
			cols[0] = new ColumnDefinition("rmobjecttype", DataType.INTEGER);
			cols[0].Property = "_rmobjecttype";
			cols[0].IsPrimary = false;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 0;
			
			cols[1] = new ColumnDefinition("rmobjectkey", DataType.INTEGER);
			cols[1].Property = "_rmobjectkey";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			
			cols[2] = new ColumnDefinition("rmthemeid", DataType.INTEGER);
			cols[2].Property = "_rmthemeid";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			
			
			// A zero-length array, so the definition declares no index at all. With no primary
			// column either, nothing in this definition stops two identical rows.
			IndexDefinition[] indexes = new IndexDefinition[0];
			
			// Table name "rmthememap" matches what TableName returns from typeof(rmthememap).Name.
			return new TableDefinition("rmthememap", cols, indexes, DbSpace.DEFAULT, typeof(rmthememap), "dranerel");
		}
		
		public static class Columns
		{
			/// <summary>
			/// These handles read _tableDef, which is set by rmthememap's static initializer before
			/// this nested class can use it.
			/// </summary>
			public static readonly IntegerColumn RMOBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("rmobjecttype", _tableDef);
			public static readonly IntegerColumn RMOBJECTKEY = DatabaseColumn.Create<IntegerColumn>("rmobjectkey", _tableDef);
			public static readonly IntegerColumn RMTHEMEID = DatabaseColumn.Create<IntegerColumn>("rmthemeid", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(
				new DatabaseColumn[]{RMOBJECTTYPE, RMOBJECTKEY, RMTHEMEID}
			);
		}
		public static class ColumnNames
		{
			public const string RMOBJECTTYPE = "rmobjecttype";
			public const string RMOBJECTKEY = "rmobjectkey";
			public const string RMTHEMEID = "rmthemeid";
		}
		public rmthememap() {
		}
	}
}
