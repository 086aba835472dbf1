/*
 * Describes one row of the folderhold table in the dranerel schema: three integers, one date-time
 * and a text description of up to 255 characters. Property setters pass writes to
 * setFieldIfDifferent along with the column name, and InitializeColumns gives the mapper the same
 * fields by reference. Every entry in Columns is built from the static definition that
 * initTableDef creates when the class is first initialized. Unlike foldereventhist and
 * folderholdhist, this definition declares an index, on foldernum.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class folderhold : DataObject
	{
		private long _foldernum;
		private long _usernum;
		private long _holdreasonnum;
		private System.DateTime _holdtime = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// The only text field; it starts from Common.Default.ONBASE_DEFAULT_STRING rather than
		/// null.
		/// </summary>
		private String _additionaldesc = Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Every instance returns the same static definition object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() 
		{
			return _tableDef; 
		} 

		public long foldernum 
		{ 
			get { return _foldernum;} 
			set { setFieldIfDifferent(ref this._foldernum, value, "foldernum"); } 
		} 

		public long usernum 
		{ 
			get { return _usernum;} 
			set { setFieldIfDifferent(ref this._usernum, value, "usernum"); } 
		} 

		public long holdreasonnum 
		{ 
			get { return _holdreasonnum;} 
			set { setFieldIfDifferent(ref this._holdreasonnum, value, "holdreasonnum"); } 
		} 

		public DateTime holdtime 
		{ 
			get { return _holdtime;} 
			set { setFieldIfDifferent(ref this._holdtime, value, "holdtime"); } 
		} 

		public string additionaldesc 
		{ 
			get { return _additionaldesc;} 
			// Passes the string through as given; nothing here compares its length with the 255
			// declared in initTableDef.
			set { setFieldIfDifferent(ref this._additionaldesc, value, "additionaldesc"); } 
		}

		private static string _tableName;
		public static string TableName
		{
			get 
			{
				// Cached after the first read as typeof(folderhold).Name, which is "folderhold"
				// and equals the table name in initTableDef.
				if (_tableName == null)
					_tableName = typeof(folderhold).Name; 
				return _tableName; 
			}
		}
		
		/// <summary>
		/// This static class contains all of the columns mapped to the external data source
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each Create call reads _tableDef, so reading Columns first runs the outer static
			/// initializer. initTableDef therefore cannot use Columns without finding _tableDef
			/// still null.
			/// </summary>
			public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>("foldernum", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn HOLDREASONNUM = DatabaseColumn.Create<IntegerColumn>("holdreasonnum", _tableDef);
			/// <summary>
			/// Defaults to : Common.Default.ONBASE_DEFAULT_DATETIME
			/// </summary>
			public static readonly DateTimeColumn HOLDTIME = DatabaseColumn.Create<DateTimeColumn>("holdtime", _tableDef);
			/// <summary>
			/// Defaults to : Common.Default.ONBASE_DEFAULT_STRING
			/// </summary>
			public static readonly CharColumn ADDITIONALDESC = DatabaseColumn.Create<CharColumn>("additionaldesc", _tableDef);
			/// <summary>
			/// Lists the five columns in the same order as columnDefs.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(FOLDERNUM, USERNUM, HOLDREASONNUM, HOLDTIME, ADDITIONALDESC);

		}

		/// <summary>
		/// This static class gives all of the Column Names of the columns mapped to the external data source
		/// </summary>
		public static class ColumnNames 
		{
			public const string FOLDERNUM = "foldernum";
			public const string USERNUM = "usernum";
			public const string HOLDREASONNUM = "holdreasonnum";
			/// <summary>
			/// Defaults to : Common.Default.ONBASE_DEFAULT_DATETIME
			/// </summary>
			public const string HOLDTIME = "holdtime";
			/// <summary>
			/// Defaults to : Common.Default.ONBASE_DEFAULT_STRING
			/// </summary>
			public const string ADDITIONALDESC = "additionaldesc";
		}

		/// <summary>
		/// Maps the record's fields to their database columns
		/// </summary>
		/// <param name="builder">column builder that receives the mapping</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Maps each field by reference rather than through the properties, so this code makes
			// no setFieldIfDifferent call for the five fields.
			builder.SetMapAction(objectMapper => 
			{
				objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _holdreasonnum, Columns.HOLDREASONNUM);
				objectMapper.MapColumn(ref _holdtime, Columns.HOLDTIME);
				objectMapper.MapColumn(ref _additionaldesc, Columns.ADDITIONALDESC);
			});
		}

		/// <summary>
		/// The body is empty, so any data source name leaves the object as it was; every column in
		/// initTableDef has MaxNumKey 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		internal static TableDefinition initTableDef() 
		{
		System.Collections.Generic.IList<ColumnDefinition> columnDefs = new ColumnDefinition[] {
			 new ColumnDefinition("foldernum", DataType.Integer) {Property="_foldernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0} 
			,new ColumnDefinition("usernum", DataType.Integer) {Property="_usernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0} 
			,new ColumnDefinition("holdreasonnum", DataType.Integer) {Property="_holdreasonnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0} 
			,new ColumnDefinition("holdtime", DataType.DateTime) {Property="_holdtime", IsPrimary=false, IsIdentity=false, MaxNumKey=0} 
			,new ColumnDefinition("additionaldesc", DataType.Char, 255) {Property="_additionaldesc", IsPrimary=false, IsIdentity=false, MaxNumKey=0} 
		};
		// The index "folderhold1" covers columnDefs[0], which is foldernum. Inserting a column
		// ahead of it in the array would quietly move the index onto the new column.
		System.Collections.Generic.IList<IndexDefinition> indexDefs = new IndexDefinition[] {
			new IndexDefinition("folderhold1", new ColumnDefinition[] {columnDefs[0]}, DbSpace.dranerelData)
		};
		// The table is placed in the dranerelData space under the "dranerel" schema, the same as the other
		// retention tables.
		return new TableDefinition("folderhold", columnDefs, indexDefs, DbSpace.dranerelData, typeof(folderhold), "dranerel");
		}
	}
}
