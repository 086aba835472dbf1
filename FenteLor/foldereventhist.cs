/*
 * Describes one row of the foldereventhist table in the dranerel schema as a DataObject with eight
 * columns: five integers and three date-times. Each public property reads its private field and
 * passes writes to setFieldIfDifferent along with the column name. InitializeColumns gives the
 * mapper the same fields by reference through the typed entries in Columns. Every entry in Columns
 * is built against the static definition that initTableDef produces when the class is first
 * initialized. The column names and field names therefore have to stay in step across the setters,
 * Columns, ColumnNames, the map action and initTableDef.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Each instance holds one row's eight values, while the schema is shared by all instances
	/// through the static _tableDef.
	/// </summary>
	[Serializable]
	public sealed class foldereventhist : DataObject
	{
		/// <summary>
		/// The long fields have no initializer, so they start at 0. The date-time fields below
		/// start at the shared default from Common.Default instead.
		/// </summary>
		private long _foldernum;
		private long _usernum;
		private System.DateTime _eventexecuted = Common.Default.ONBASE_DEFAULT_DATETIME;
		private System.DateTime _eventdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _rimeventnum;
		private System.DateTime _eventeffectdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _newfolderstatus;
		private long _foldereventnum;

		/// <summary>
		/// Returns the single static definition, so every instance reports the same object and none
		/// of them rebuilds the schema.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() 
		{
			return _tableDef; 
		} 

		public long foldernum 
		{ 
			get { return _foldernum;} 
			// The third argument is the column name as a plain string and must match the name used
			// in Columns, ColumnNames and initTableDef. The compiler cannot catch a mismatch here.
			set { setFieldIfDifferent(ref this._foldernum, value, "foldernum"); } 
		} 

		public long usernum 
		{ 
			get { return _usernum;} 
			set { setFieldIfDifferent(ref this._usernum, value, "usernum"); } 
		} 

		public DateTime eventexecuted 
		{ 
			get { return _eventexecuted;} 
			set { setFieldIfDifferent(ref this._eventexecuted, value, "eventexecuted"); } 
		} 

		public DateTime eventdate 
		{ 
			get { return _eventdate;} 
			set { setFieldIfDifferent(ref this._eventdate, value, "eventdate"); } 
		} 

		public long rimeventnum 
		{ 
			get { return _rimeventnum;} 
			set { setFieldIfDifferent(ref this._rimeventnum, value, "rimeventnum"); } 
		} 

		public DateTime eventeffectdate 
		{ 
			get { return _eventeffectdate;} 
			set { setFieldIfDifferent(ref this._eventeffectdate, value, "eventeffectdate"); } 
		} 

		public long newfolderstatus 
		{ 
			get { return _newfolderstatus;} 
			set { setFieldIfDifferent(ref this._newfolderstatus, value, "newfolderstatus"); } 
		} 

		public long foldereventnum 
		{ 
			get { return _foldereventnum;} 
			set { setFieldIfDifferent(ref this._foldereventnum, value, "foldereventnum"); } 
		}

		private static string _tableName;
		/// <summary>
		/// Computed on first read from the type name, which gives "foldereventhist", and then
		/// cached. If two threads read it first at the same moment, each computes the same string,
		/// so the outcome does not depend on which one stores it.
		/// </summary>
		public static string TableName
		{
			get 
			{
				if (_tableName == null)
					_tableName = typeof(foldereventhist).Name; 
				return _tableName; 
			}
		}
		
		/// <summary>
		/// This static class contains all of the columns mapped to the external data source
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each Create call reads the static _tableDef, so touching Columns first forces the
			/// outer class's static initializer to run initTableDef. initTableDef must not refer to
			/// Columns, because a nested initializer started from inside it would still see
			/// _tableDef as null.
			/// </summary>
			public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>("foldernum", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			/// <summary>
			/// Defaults to : Common.Default.ONBASE_DEFAULT_DATETIME
			/// </summary>
			public static readonly DateTimeColumn EVENTEXECUTED = DatabaseColumn.Create<DateTimeColumn>("eventexecuted", _tableDef);
			/// <summary>
			/// Defaults to : Common.Default.ONBASE_DEFAULT_DATETIME
			/// </summary>
			public static readonly DateTimeColumn EVENTDATE = DatabaseColumn.Create<DateTimeColumn>("eventdate", _tableDef);
			public static readonly IntegerColumn RIMEVENTNUM = DatabaseColumn.Create<IntegerColumn>("rimeventnum", _tableDef);
			/// <summary>
			/// Defaults to : Common.Default.ONBASE_DEFAULT_DATETIME
			/// </summary>
			public static readonly DateTimeColumn EVENTEFFECTDATE = DatabaseColumn.Create<DateTimeColumn>("eventeffectdate", _tableDef);
			public static readonly IntegerColumn NEWFOLDERSTATUS = DatabaseColumn.Create<IntegerColumn>("newfolderstatus", _tableDef);
			public static readonly IntegerColumn FOLDEREVENTNUM = DatabaseColumn.Create<IntegerColumn>("foldereventnum", _tableDef);
			/// <summary>
			/// Lists the eight columns in the same order as columnDefs in initTableDef; a new
			/// column belongs in both lists.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(FOLDERNUM, USERNUM, EVENTEXECUTED, EVENTDATE, RIMEVENTNUM, EVENTEFFECTDATE, NEWFOLDERSTATUS, FOLDEREVENTNUM);

		}

		/// <summary>
		/// This static class gives all of the Column Names of the columns mapped to the external data source
		/// </summary>
		public static class ColumnNames 
		{
			/// <summary>
			/// Plain constants, so they can be used wherever a compile-time string is required.
			/// They repeat the names passed to DatabaseColumn.Create in Columns.
			/// </summary>
			public const string FOLDERNUM = "foldernum";
			public const string USERNUM = "usernum";
			/// <summary>
			/// Defaults to : Common.Default.ONBASE_DEFAULT_DATETIME
			/// </summary>
			public const string EVENTEXECUTED = "eventexecuted";
			/// <summary>
			/// Defaults to : Common.Default.ONBASE_DEFAULT_DATETIME
			/// </summary>
			public const string EVENTDATE = "eventdate";
			public const string RIMEVENTNUM = "rimeventnum";
			/// <summary>
			/// Defaults to : Common.Default.ONBASE_DEFAULT_DATETIME
			/// </summary>
			public const string EVENTEFFECTDATE = "eventeffectdate";
			public const string NEWFOLDERSTATUS = "newfolderstatus";
			public const string FOLDEREVENTNUM = "foldereventnum";
		}

		/// <summary>
		/// Maps the record's fields to their database columns
		/// </summary>
		/// <param name="builder">column builder that receives the mapping</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The lambda takes each private field by reference instead of going through the public
			// properties. As a result, this code makes no setFieldIfDifferent call for values
			// moved in or out by the mapper.
			builder.SetMapAction(objectMapper => 
			{
				objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _eventexecuted, Columns.EVENTEXECUTED);
				objectMapper.MapColumn(ref _eventdate, Columns.EVENTDATE);
				objectMapper.MapColumn(ref _rimeventnum, Columns.RIMEVENTNUM);
				objectMapper.MapColumn(ref _eventeffectdate, Columns.EVENTEFFECTDATE);
				objectMapper.MapColumn(ref _newfolderstatus, Columns.NEWFOLDERSTATUS);
				objectMapper.MapColumn(ref _foldereventnum, Columns.FOLDEREVENTNUM);
			});
		}

		/// <summary>
		/// The body is empty, so a call with any data source name leaves the object unchanged.
		/// initTableDef gives every column MaxNumKey 0 and marks none as primary or identity.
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
		/// Runs once, from the static field initializer. It builds eight columns whose Property
		/// strings repeat the backing field names, so renaming a field means editing its string
		/// here too.
		/// </summary>
		internal static TableDefinition initTableDef() 
		{
		System.Collections.Generic.IList<ColumnDefinition> columnDefs = new ColumnDefinition[] {
			 new ColumnDefinition("foldernum", DataType.Integer) {Property="_foldernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0} 
			,new ColumnDefinition("usernum", DataType.Integer) {Property="_usernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0} 
			,new ColumnDefinition("eventexecuted", DataType.DateTime) {Property="_eventexecuted", IsPrimary=false, IsIdentity=false, MaxNumKey=0} 
			,new ColumnDefinition("eventdate", DataType.DateTime) {Property="_eventdate", IsPrimary=false, IsIdentity=false, MaxNumKey=0} 
			,new ColumnDefinition("rimeventnum", DataType.Integer) {Property="_rimeventnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0} 
			,new ColumnDefinition("eventeffectdate", DataType.DateTime) {Property="_eventeffectdate", IsPrimary=false, IsIdentity=false, MaxNumKey=0} 
			,new ColumnDefinition("newfolderstatus", DataType.Integer) {Property="_newfolderstatus", IsPrimary=false, IsIdentity=false, MaxNumKey=0} 
			,new ColumnDefinition("foldereventnum", DataType.Integer) {Property="_foldereventnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0} 
		};
		// An empty array rather than null, so the definition declares zero indexes for this table.
		System.Collections.Generic.IList<IndexDefinition> indexDefs = new IndexDefinition[] {
		};
		// The table is placed in the dranerelData space under the "dranerel" schema. The "foldereventhist"
		// table name must stay equal to the class name used by TableName.
		return new TableDefinition("foldereventhist", columnDefs, indexDefs, DbSpace.dranerelData, typeof(foldereventhist), "dranerel");
		}
	}
}
