/*
 * Maps one row of the repcaprequestaudit table to an object with eighteen fields, built on the
 * Meldanix.Data DataObject base. The static initTableDef builds the table layout once. Columns
 * turns that layout into typed column handles, and ColumnNames gives the same names as constants.
 * InitializeColumns hands each backing field, by reference, to the mapper together with its
 * handle. Property setters go through setFieldIfDifferent with the column name, while SetMaxnumKey
 * does nothing and UseNonStandardKeyGeneration reports false.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Marked [Serializable], so the instance fields travel with a serialized object; the table
	/// definition and the name cache are static and so are not part of that data.
	/// </summary>
	[Serializable]
	public sealed class repcaprequestaudit : DataObject
	{
		/// <summary>
		/// Long fields start at 0. The three string fields and the two DateTime fields start at the
		/// shared defaults from Common.Default, so a new object that has not been loaded already
		/// holds those values.
		/// </summary>
		private long _rcrequestnum;
		private long _rcbatchnum;
		private long _seqnum;
		private long _rcstate;
		private long _status;
		private long _extsystemnum;
		private string _rcimportername = Common.Default.ONBASE_DEFAULT_STRING;
		private long _extdoccount;
		private System.DateTime _datecreated = Common.Default.ONBASE_DEFAULT_DATETIME;
		private System.DateTime _lastmodified = Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _rcextuser = Common.Default.ONBASE_DEFAULT_STRING;
		private long _createdusernum;
		private long _lastmodifiedusernum;
		private long _availabilityid;
		private long _useractionid;
		private string _changereason = Common.Default.ONBASE_DEFAULT_STRING;
		private long _rcdeleted;
		private long _facilitynum;
		/// <summary>
		/// The static initializer builds this once, on first use of the type, and every instance
		/// returns this same object from GetTableDefinition. Each Columns handle reads it, so
		/// initTableDef must not touch Columns: it would then see this field still null.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Stays null until the first read of TableName fills it.
		/// </summary>
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
		    return _tableDef;
		}

		/// <summary>
		/// Typed handles created against _tableDef by column name, and each name must be one that
		/// initTableDef defines. C# runs static initializers in textual order, so All must stay
		/// last: moved above the handles, it would take nulls into its array.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn RCREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("rcrequestnum", _tableDef);
			public static readonly IntegerColumn RCBATCHNUM = DatabaseColumn.Create<IntegerColumn>("rcbatchnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn RCSTATE = DatabaseColumn.Create<IntegerColumn>("rcstate", _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
			public static readonly IntegerColumn EXTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("extsystemnum", _tableDef);
			public static readonly CharColumn RCIMPORTERNAME = DatabaseColumn.Create<CharColumn>("rcimportername", _tableDef);
			public static readonly IntegerColumn EXTDOCCOUNT = DatabaseColumn.Create<IntegerColumn>("extdoccount", _tableDef);
			public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>("datecreated", _tableDef);
			public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);
			public static readonly CharColumn RCEXTUSER = DatabaseColumn.Create<CharColumn>("rcextuser", _tableDef);
			public static readonly IntegerColumn CREATEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("createdusernum", _tableDef);
			public static readonly IntegerColumn LASTMODIFIEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("lastmodifiedusernum", _tableDef);
			public static readonly IntegerColumn AVAILABILITYID = DatabaseColumn.Create<IntegerColumn>("availabilityid", _tableDef);
			public static readonly IntegerColumn USERACTIONID = DatabaseColumn.Create<IntegerColumn>("useractionid", _tableDef);
			public static readonly CharColumn CHANGEREASON = DatabaseColumn.Create<CharColumn>("changereason", _tableDef);
			public static readonly IntegerColumn RCDELETED = DatabaseColumn.Create<IntegerColumn>("rcdeleted", _tableDef);
			public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{RCREQUESTNUM, RCBATCHNUM, SEQNUM, RCSTATE, STATUS, EXTSYSTEMNUM, RCIMPORTERNAME, EXTDOCCOUNT, DATECREATED, LASTMODIFIED, RCEXTUSER, CREATEDUSERNUM, LASTMODIFIEDUSERNUM, AVAILABILITYID, USERACTIONID, CHANGEREASON, RCDELETED, FACILITYNUM});
		}

		/// <summary>
		/// Constant copies of the same names for places that need a compile-time value. They are
		/// separate literals, so renaming a column means changing this class, Columns, the property
		/// setter string and initTableDef together.
		/// </summary>
		public static class ColumnNames
		{
			public const string RCREQUESTNUM = "rcrequestnum";
			public const string RCBATCHNUM = "rcbatchnum";
			public const string SEQNUM = "seqnum";
			public const string RCSTATE = "rcstate";
			public const string STATUS = "status";
			public const string EXTSYSTEMNUM = "extsystemnum";
			public const string RCIMPORTERNAME = "rcimportername";
			public const string EXTDOCCOUNT = "extdoccount";
			public const string DATECREATED = "datecreated";
			public const string LASTMODIFIED = "lastmodified";
			public const string RCEXTUSER = "rcextuser";
			public const string CREATEDUSERNUM = "createdusernum";
			public const string LASTMODIFIEDUSERNUM = "lastmodifiedusernum";
			public const string AVAILABILITYID = "availabilityid";
			public const string USERACTIONID = "useractionid";
			public const string CHANGEREASON = "changereason";
			public const string RCDELETED = "rcdeleted";
			public const string FACILITYNUM = "facilitynum";
		}

		/// <summary>
		/// Each setter passes the backing field by reference, the new value and the column name to
		/// the base class's setFieldIfDifferent; the name text is the same as its ColumnNames
		/// entry.
		/// </summary>
		public long rcrequestnum { get { return _rcrequestnum; } set { setFieldIfDifferent<long>(ref _rcrequestnum, value, "rcrequestnum"); } }

		public long rcbatchnum { get { return _rcbatchnum; } set { setFieldIfDifferent<long>(ref _rcbatchnum, value, "rcbatchnum"); } }

		public long seqnum { get { return _seqnum; } set { setFieldIfDifferent<long>(ref _seqnum, value, "seqnum"); } }

		public long rcstate { get { return _rcstate; } set { setFieldIfDifferent<long>(ref _rcstate, value, "rcstate"); } }

		public long status { get { return _status; } set { setFieldIfDifferent<long>(ref _status, value, "status"); } }

		public long extsystemnum { get { return _extsystemnum; } set { setFieldIfDifferent<long>(ref _extsystemnum, value, "extsystemnum"); } }

		public string rcimportername { get { return _rcimportername; } set { setFieldIfDifferent<string>(ref _rcimportername, value, "rcimportername"); } }

		public long extdoccount { get { return _extdoccount; } set { setFieldIfDifferent<long>(ref _extdoccount, value, "extdoccount"); } }

		public System.DateTime datecreated { get { return _datecreated; } set { setFieldIfDifferent<System.DateTime>(ref _datecreated, value, "datecreated"); } }

		public System.DateTime lastmodified { get { return _lastmodified; } set { setFieldIfDifferent<System.DateTime>(ref _lastmodified, value, "lastmodified"); } }

		public string rcextuser { get { return _rcextuser; } set { setFieldIfDifferent<string>(ref _rcextuser, value, "rcextuser"); } }

		public long createdusernum { get { return _createdusernum; } set { setFieldIfDifferent<long>(ref _createdusernum, value, "createdusernum"); } }

		public long lastmodifiedusernum { get { return _lastmodifiedusernum; } set { setFieldIfDifferent<long>(ref _lastmodifiedusernum, value, "lastmodifiedusernum"); } }

		public long availabilityid { get { return _availabilityid; } set { setFieldIfDifferent<long>(ref _availabilityid, value, "availabilityid"); } }

		public long useractionid { get { return _useractionid; } set { setFieldIfDifferent<long>(ref _useractionid, value, "useractionid"); } }

		public string changereason { get { return _changereason; } set { setFieldIfDifferent<string>(ref _changereason, value, "changereason"); } }

		public long rcdeleted { get { return _rcdeleted; } set { setFieldIfDifferent<long>(ref _rcdeleted, value, "rcdeleted"); } }

		public long facilitynum { get { return _facilitynum; } set { setFieldIfDifferent<long>(ref _facilitynum, value, "facilitynum"); } }

		/// <summary>
		/// Fills the cache with typeof(repcaprequestaudit).Name, which is "repcaprequestaudit", the
		/// same text initTableDef passes as the table name. Renaming the class would change this
		/// value but not the table name.
		/// </summary>
		public static string TableName { get { if(_tableName == null) { _tableName = typeof(repcaprequestaudit).Name; } return _tableName; } }

		/// <summary>
		/// Registers one map action that pairs each backing field, by reference, with its Columns
		/// handle. The eighteen calls follow the same order as the cols array in initTableDef.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction( objectMapper =>
			{
				objectMapper.MapColumn( ref _rcrequestnum, Columns.RCREQUESTNUM );
				objectMapper.MapColumn( ref _rcbatchnum, Columns.RCBATCHNUM );
				objectMapper.MapColumn( ref _seqnum, Columns.SEQNUM );
				objectMapper.MapColumn( ref _rcstate, Columns.RCSTATE );
				objectMapper.MapColumn( ref _status, Columns.STATUS );
				objectMapper.MapColumn( ref _extsystemnum, Columns.EXTSYSTEMNUM );
				objectMapper.MapColumn( ref _rcimportername, Columns.RCIMPORTERNAME );
				objectMapper.MapColumn( ref _extdoccount, Columns.EXTDOCCOUNT );
				objectMapper.MapColumn( ref _datecreated, Columns.DATECREATED );
				objectMapper.MapColumn( ref _lastmodified, Columns.LASTMODIFIED );
				objectMapper.MapColumn( ref _rcextuser, Columns.RCEXTUSER );
				objectMapper.MapColumn( ref _createdusernum, Columns.CREATEDUSERNUM );
				objectMapper.MapColumn( ref _lastmodifiedusernum, Columns.LASTMODIFIEDUSERNUM );
				objectMapper.MapColumn( ref _availabilityid, Columns.AVAILABILITYID );
				objectMapper.MapColumn( ref _useractionid, Columns.USERACTIONID );
				objectMapper.MapColumn( ref _changereason, Columns.CHANGEREASON );
				objectMapper.MapColumn( ref _rcdeleted, Columns.RCDELETED );
				objectMapper.MapColumn( ref _facilitynum, Columns.FACILITYNUM );
			});
		}

		/// <summary>
		/// Empty, so no key value is assigned here; UseNonStandardKeyGeneration below also reports
		/// false.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }

		/// <summary>
		/// Builds eighteen column definitions, each with a database name, a type and the backing
		/// field's name as Property. It then adds one index, placing the table in DbSpace.DATA and
		/// the index in DbSpace.INDEX. No column here sets IsPrimary, unlike repcaprequestparam.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
		// Property names the private field "_rcrequestnum", not the public property, so renaming a
		// backing field means changing this string as well.
		ColumnDefinition _rcrequestnumColumnDef = new ColumnDefinition("rcrequestnum", DataType.INTEGER){Property = "_rcrequestnum"};
		ColumnDefinition _rcbatchnumColumnDef = new ColumnDefinition("rcbatchnum", DataType.INTEGER){Property = "_rcbatchnum"};
		ColumnDefinition _seqnumColumnDef = new ColumnDefinition("seqnum", DataType.INTEGER){Property = "_seqnum"};
		ColumnDefinition _rcstateColumnDef = new ColumnDefinition("rcstate", DataType.INTEGER){Property = "_rcstate"};
		ColumnDefinition _statusColumnDef = new ColumnDefinition("status", DataType.INTEGER){Property = "_status"};
		ColumnDefinition _extsystemnumColumnDef = new ColumnDefinition("extsystemnum", DataType.INTEGER){Property = "_extsystemnum"};
		// CHAR columns carry a length: 20 here and for rcextuser, and 250 for changereason. The
		// string setters do not check these lengths.
		ColumnDefinition _rcimporternameColumnDef = new ColumnDefinition("rcimportername", DataType.CHAR, 20){Property = "_rcimportername"};
		ColumnDefinition _extdoccountColumnDef = new ColumnDefinition("extdoccount", DataType.INTEGER){Property = "_extdoccount"};
		ColumnDefinition _datecreatedColumnDef = new ColumnDefinition("datecreated", DataType.DATETIME){Property = "_datecreated"};
		ColumnDefinition _lastmodifiedColumnDef = new ColumnDefinition("lastmodified", DataType.DATETIME){Property = "_lastmodified"};
		ColumnDefinition _rcextuserColumnDef = new ColumnDefinition("rcextuser", DataType.CHAR, 20){Property = "_rcextuser"};
		ColumnDefinition _createdusernumColumnDef = new ColumnDefinition("createdusernum", DataType.INTEGER){Property = "_createdusernum"};
		ColumnDefinition _lastmodifiedusernumColumnDef = new ColumnDefinition("lastmodifiedusernum", DataType.INTEGER){Property = "_lastmodifiedusernum"};
		ColumnDefinition _availabilityidColumnDef = new ColumnDefinition("availabilityid", DataType.INTEGER){Property = "_availabilityid"};
		ColumnDefinition _useractionidColumnDef = new ColumnDefinition("useractionid", DataType.INTEGER){Property = "_useractionid"};
		ColumnDefinition _changereasonColumnDef = new ColumnDefinition("changereason", DataType.CHAR, 250){Property = "_changereason"};
		ColumnDefinition _rcdeletedColumnDef = new ColumnDefinition("rcdeleted", DataType.INTEGER){Property = "_rcdeleted"};
		ColumnDefinition _facilitynumColumnDef = new ColumnDefinition("facilitynum", DataType.INTEGER){Property = "_facilitynum"};
		// The index is over rcrequestnum then lastmodified and has an empty initializer, so it is
		// not unique. With no primary column either, one request number can appear on many rows,
		// and the index orders them by modification time within each request.
		IndexDefinition idx_repcaprequestaudit_1 = new IndexDefinition( "repcaprequestaudit1", new ColumnDefinition[]{_rcrequestnumColumnDef, _lastmodifiedColumnDef}, DbSpace.INDEX ){};
			// The order here matches Columns.All and the map action in InitializeColumns.
			ColumnDefinition[] cols = new ColumnDefinition[]{_rcrequestnumColumnDef, _rcbatchnumColumnDef, _seqnumColumnDef, _rcstateColumnDef, _statusColumnDef, _extsystemnumColumnDef, _rcimporternameColumnDef, _extdoccountColumnDef, _datecreatedColumnDef, _lastmodifiedColumnDef, _rcextuserColumnDef, _createdusernumColumnDef, _lastmodifiedusernumColumnDef, _availabilityidColumnDef, _useractionidColumnDef, _changereasonColumnDef, _rcdeletedColumnDef, _facilitynumColumnDef};
			IndexDefinition[] indexes = new IndexDefinition[]{idx_repcaprequestaudit_1};
			// "dranerel" is passed through with the table name; the same value appears in all three
			// tables.
			return new TableDefinition( "repcaprequestaudit", cols, indexes, DbSpace.DATA, typeof(repcaprequestaudit), "dranerel");
		}
	}
}
