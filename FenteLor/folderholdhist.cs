/*
 * Describes one row of the folderholdhist table in the dranerel schema, seven columns in all. It
 * has the same five columns as folderhold plus a release date-time and a release user number.
 * Property setters pass writes to setFieldIfDifferent along with the column name, and
 * InitializeColumns hands the mapper the fields by reference. Columns builds each typed column
 * from the static definition that initTableDef creates when the class is first initialized. Unlike
 * folderhold, the definition declares no index.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class folderholdhist : DataObject
	{
		private long _foldernum;
		private long _usernum;
		private long _holdreasonnum;
		private System.DateTime _holdtime = Common.Default.ONBASE_DEFAULT_DATETIME;
		private String _additionaldesc = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// DateTime and long are value types, so the release fields never hold null. They start at
		/// the shared default date-time and at 0.
		/// </summary>
		private System.DateTime _holdreleasedate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _releaseusernum;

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
			set { setFieldIfDifferent(ref this._additionaldesc, value, "additionaldesc"); } 
		} 

		public DateTime holdreleasedate 
		{ 
			get { return _holdreleasedate;} 
			set { setFieldIfDifferent(ref this._holdreleasedate, value, "holdreleasedate"); } 
		} 

		public long releaseusernum 
		{ 
			get { return _releaseusernum;} 
			// The name string must match RELEASEUSERNUM in Columns and ColumnNames and the entry
			// in initTableDef, because the compiler does not check it.
			set { setFieldIfDifferent(ref this._releaseusernum, value, "releaseusernum"); } 
		}

		private static string _tableName;
		public static string TableName
		{
			get 
			{
				// Computed once as typeof(folderholdhist).Name, "folderholdhist", the same text
				// passed to TableDefinition below.
				if (_tableName == null)
					_tableName = typeof(folderholdhist).Name; 
				return _tableName; 
			}
		}
		
		/// <summary>
		/// This static class contains all of the columns mapped to the external data source
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each Create call reads _tableDef, which forces the outer static initializer to run
			/// first. initTableDef must not refer to Columns, or Columns would see _tableDef as
			/// null.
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
			/// Defaults to : Common.Default.ONBASE_DEFAULT_DATETIME
			/// </summary>
			public static readonly DateTimeColumn HOLDRELEASEDATE = DatabaseColumn.Create<DateTimeColumn>("holdreleasedate", _tableDef);
			public static readonly IntegerColumn RELEASEUSERNUM = DatabaseColumn.Create<IntegerColumn>("releaseusernum", _tableDef);
			/// <summary>
			/// Lists the seven columns in the same order as columnDefs in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(FOLDERNUM, USERNUM, HOLDREASONNUM, HOLDTIME, ADDITIONALDESC, HOLDRELEASEDATE, RELEASEUSERNUM);

		}

		/// <summary>
		/// This static class gives all of the Column Names of the columns mapped to the external data source
		/// </summary>
		public static class ColumnNames 
		{
			/// <summary>
			/// Compile-time copies of the names passed to DatabaseColumn.Create in Columns.
			/// </summary>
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
			/// <summary>
			/// Defaults to : Common.Default.ONBASE_DEFAULT_DATETIME
			/// </summary>
			public const string HOLDRELEASEDATE = "holdreleasedate";
			public const string RELEASEUSERNUM = "releaseusernum";
		}

		/// <summary>
		/// Maps the record's fields to their database columns
		/// </summary>
		/// <param name="builder">column builder that receives the mapping</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Works on the fields by reference, bypassing the properties, so this code makes no
			// setFieldIfDifferent call for the seven fields.
			builder.SetMapAction(objectMapper => 
			{
				objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _holdreasonnum, Columns.HOLDREASONNUM);
				objectMapper.MapColumn(ref _holdtime, Columns.HOLDTIME);
				objectMapper.MapColumn(ref _additionaldesc, Columns.ADDITIONALDESC);
				objectMapper.MapColumn(ref _holdreleasedate, Columns.HOLDRELEASEDATE);
				objectMapper.MapColumn(ref _releaseusernum, Columns.RELEASEUSERNUM);
			});
		}

		/// <summary>
		/// The body is empty, so any data source name leaves the object unchanged; each column
		/// below has MaxNumKey 0.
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

		/// <summary>
		/// Builds seven columns, none primary or identity, and each Property string names its
		/// backing field. additionaldesc uses the same Char length of 255 as in folderhold,
		/// although nothing ties the two values together.
		/// </summary>
		internal static TableDefinition initTableDef() 
		{
		System.Collections.Generic.IList<ColumnDefinition> columnDefs = new ColumnDefinition[] {
			 new ColumnDefinition("foldernum", DataType.Integer) {Property="_foldernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0} 
			,new ColumnDefinition("usernum", DataType.Integer) {Property="_usernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0} 
			,new ColumnDefinition("holdreasonnum", DataType.Integer) {Property="_holdreasonnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0} 
			,new ColumnDefinition("holdtime", DataType.DateTime) {Property="_holdtime", IsPrimary=false, IsIdentity=false, MaxNumKey=0} 
			,new ColumnDefinition("additionaldesc", DataType.Char, 255) {Property="_additionaldesc", IsPrimary=false, IsIdentity=false, MaxNumKey=0} 
			,new ColumnDefinition("holdreleasedate", DataType.DateTime) {Property="_holdreleasedate", IsPrimary=false, IsIdentity=false, MaxNumKey=0} 
			,new ColumnDefinition("releaseusernum", DataType.Integer) {Property="_releaseusernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0} 
		};
		// An empty array, not null, so no index is declared for this table.
		System.Collections.Generic.IList<IndexDefinition> indexDefs = new IndexDefinition[] {
		};
		return new TableDefinition("folderholdhist", columnDefs, indexDefs, DbSpace.dranerelData, typeof(folderholdhist), "dranerel");
		}
	}
}
