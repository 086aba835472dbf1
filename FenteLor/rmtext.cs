/*
 * Maps rows of the rmtext table to objects, one instance per row holding textid, sourceattrid and
 * the text value. initTableDef builds the table's column and index description once, and that
 * shared definition is what GetTableDefinition hands to the Meldanix.Data base class. The nested
 * Columns class creates typed column handles against the same definition, and InitializeColumns
 * binds each private field to one of those handles. Column names must therefore agree across
 * initTableDef, Columns, ColumnNames and the names passed by the property setters. No key values
 * are produced here: SetMaxnumKey is empty and UseNonStandardKeyGeneration returns true.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;
	using FenteLor.Common;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	
	[DoNotCreateTable("The rmtext_ADCU table is used to create the database, this column contains a varchar 8000 column that is not supported on oracle")]
	[Serializable]
	public sealed class rmtext : DataObject  {
		/// <summary>
		/// Built by initTableDef when the type is first used, and shared by every instance. Columns
		/// reads this field, and reaching it from Columns runs rmtext's static initializer first,
		/// so the handles never see it unset.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		private static string _tableName;
		
		private long _textid;
		
		private long _sourceattrid;
		
		/// <summary>
		/// Starts at FenteLor.Common.Default.ONBASE_DEFAULT_STRING rather than null, so a new
		/// object carries that value until it is set or loaded.
		/// </summary>
		private System.String _rmtext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		
		
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		
		public long textid {
			get {
				return _textid;
			}
			set {
				this.setFieldIfDifferent(ref _textid, value, "textid");
			}
		}
		
		public long sourceattrid {
			get {
				return _sourceattrid;
			}
			set {
				this.setFieldIfDifferent(ref _sourceattrid, value, "sourceattrid");
			}
		}
		
		/// <summary>
		/// The trailing underscore is needed because C# forbids a member named like its enclosing
		/// type; the setter still reports the column name "rmtext".
		/// </summary>
		public System.String rmtext_ {
			get {
				return _rmtext;
			}
			set {
				this.setFieldIfDifferent(ref _rmtext, value, "rmtext");
			}
		}
		
		/// <summary>
		/// Caches typeof(rmtext).Name on first read, which is the same text as the table name
		/// passed to TableDefinition in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(rmtext).Name;
				}
				return _tableName;
			}
		}
		
		/// <summary>
		/// Registers a delegate instead of mapping at once; the mapper gets refs to the private
		/// fields, not the properties, so mapped values skip setFieldIfDifferent.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// custom column mapping 
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
			 #region custom mapping section
				objectMapper.MapColumn(ref this._textid, Columns.TEXTID);
				objectMapper.MapColumn(ref this._sourceattrid, Columns.SOURCEATTRID);
				objectMapper.MapColumn(ref this._rmtext, Columns.RMTEXT);
			 #endregion
			});
		}
		
		/// <summary>
		/// Empty, matching a MaxNumKey of 0 on every column, so this class never assigns a textid
		/// itself.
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
			
			cols[0] = new ColumnDefinition("textid", DataType.INTEGER);
			cols[0].Property = "_textid";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 0;
			
			cols[1] = new ColumnDefinition("sourceattrid", DataType.INTEGER);
			cols[1].Property = "_sourceattrid";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			
			cols[2] = new ColumnDefinition("rmtext", DataType.VARCHAR, 8000);
			cols[2].Property = "_rmtext";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			
			
			IndexDefinition[] indexes = new IndexDefinition[1];
			// Unique clustered index on textid alone, which backs its primary-key flag so no two
			// rows share a textid.
			indexes[0] = new IndexDefinition("rmtext3", new ColumnDefinition[] { cols[0] }, DbSpace.DEFAULT);
			indexes[0].IsUnique = true;
			indexes[0].IsClustered = true;
			
			return new TableDefinition("rmtext", cols, indexes, DbSpace.DEFAULT, typeof(rmtext), "dranerel");
		}
		
		public static class Columns
		{
			/// <summary>
			/// Each handle name must equal a ColumnDefinition name in initTableDef, or the lookup
			/// against _tableDef has nothing to match.
			/// </summary>
			public static readonly IntegerColumn TEXTID = DatabaseColumn.Create<IntegerColumn>("textid", _tableDef);
			public static readonly IntegerColumn SOURCEATTRID = DatabaseColumn.Create<IntegerColumn>("sourceattrid", _tableDef);
			public static readonly VarcharColumn RMTEXT = DatabaseColumn.Create<VarcharColumn>("rmtext", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(
				new DatabaseColumn[]{TEXTID, SOURCEATTRID, RMTEXT}
			);
		}
		public static class ColumnNames
		{
			public const string TEXTID = "textid";
			public const string SOURCEATTRID = "sourceattrid";
			public const string RMTEXT = "rmtext";
		}
		public rmtext() {
		}
	}
}
