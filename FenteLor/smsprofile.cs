/*
 * Maps one row of the smsprofile table onto six fields. Rows are loaded through the map action set
 * in InitializeColumns, and changes go through the property setters. The shared table definition
 * is built once by initTableDef, and the Columns handles are created against it. No key is
 * generated here, so smsprofilenum must be set before a new row is stored.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// An SMS profile: its account, sender number, server URL and flags.
	/// </summary>
	[System.Serializable()]
	public sealed class smsprofile : DataObject
	{
		private long _smsprofilenum;
		/// <summary>
		/// Text fields start at the shared default string rather than null, so a record that is
		/// never filled in still maps a defined value.
		/// </summary>
		private string _profilename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _smsacctnum;
		private string _fromphonenumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _tmburl = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			/// <summary>
			/// Each name must match a ColumnDefinition name in initTableDef, or the handle has no
			/// column to bind to.
			/// </summary>
			public static readonly IntegerColumn SMSPROFILENUM = DatabaseColumn.Create<IntegerColumn>("smsprofilenum", _tableDef);
			public static readonly CharColumn PROFILENAME = DatabaseColumn.Create<CharColumn>("profilename", _tableDef);
			public static readonly IntegerColumn SMSACCTNUM = DatabaseColumn.Create<IntegerColumn>("smsacctnum", _tableDef);
			public static readonly CharColumn FROMPHONENUMBER = DatabaseColumn.Create<CharColumn>("fromphonenumber", _tableDef);
			public static readonly CharColumn TMBURL = DatabaseColumn.Create<CharColumn>("tmburl", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Lists the six handles in the same order as the columns in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SMSPROFILENUM, PROFILENAME, SMSACCTNUM, FROMPHONENUMBER, TMBURL, FLAGS });
		}

		public static class ColumnNames
		{
			public const string SMSPROFILENUM = "smsprofilenum";
			public const string PROFILENAME = "profilename";
			public const string SMSACCTNUM = "smsacctnum";
			public const string FROMPHONENUMBER = "fromphonenumber";
			public const string TMBURL = "tmburl";
			public const string FLAGS = "flags";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	public long smsprofilenum {
		get { return _smsprofilenum; }
		set { setFieldIfDifferent<long>(ref _smsprofilenum, value, "smsprofilenum"); }
	}
	public string profilename {
		get { return _profilename; }
		set { setFieldIfDifferent<string>(ref _profilename, value, "profilename"); }
	}
	public long smsacctnum {
		get { return _smsacctnum; }
		set { setFieldIfDifferent<long>(ref _smsacctnum, value, "smsacctnum"); }
	}
	public string fromphonenumber {
		get { return _fromphonenumber; }
		set { setFieldIfDifferent<string>(ref _fromphonenumber, value, "fromphonenumber"); }
	}
	public string tmburl {
		get { return _tmburl; }
		set { setFieldIfDifferent<string>(ref _tmburl, value, "tmburl"); }
	}
	public long flags {
		get { return _flags; }
		set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
	}

	public static string TableName {
		// Caches the class name, which is currently the same as the "smsprofile" table name.
		// Renaming the class would change this value but not the definition.
		get { if (_tableName  == null) {_tableName = typeof(smsprofile).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		// Writes the fields by reference, so loading a row skips the setters. A column without a
		// line here is never loaded or saved.
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _smsprofilenum, Columns.SMSPROFILENUM);
			objectMapper.MapColumn(ref _profilename, Columns.PROFILENAME);
			objectMapper.MapColumn(ref _smsacctnum, Columns.SMSACCTNUM);
			objectMapper.MapColumn(ref _fromphonenumber, Columns.FROMPHONENUMBER);
			objectMapper.MapColumn(ref _tmburl, Columns.TMBURL);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
		});
	}

	/// <summary>
	/// Empty: the key columns are given by the caller.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
	}

	public override bool UseNonStandardKeyGeneration {
		get { return false; }
	}

	internal static TableDefinition initTableDef() {
		// Every MaxNumKey is 0, so no counter is tied to the primary key. This matches the empty
		// SetMaxnumKey. fromphonenumber allows 50 characters, and the other text columns allow
		// 255.
		var columns = new ColumnDefinition[6] {
				new ColumnDefinition("smsprofilenum",DataType.Integer) {Property = "_smsprofilenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("profilename",DataType.Char,255) {Property = "_profilename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("smsacctnum",DataType.Integer) {Property = "_smsacctnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("fromphonenumber",DataType.Char,50) {Property = "_fromphonenumber", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("tmburl",DataType.Char,255) {Property = "_tmburl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("flags",DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// Passes an empty index array and DbSpace.None, so this table gets no index on its key.
		return new TableDefinition("smsprofile", columns, new IndexDefinition[0], DbSpace.None, typeof(smsprofile), "dranerel");
	}

	public smsprofile() {
	}
  }
}
