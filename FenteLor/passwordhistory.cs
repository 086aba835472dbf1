/*
 * Maps one row of the passwordhistory table onto a DataObject. A row holds a user number, a
 * modification timestamp, an encryption type code, and two strings with the initialization vector
 * data and the encrypted password. The layout comes from the static initTableDef, Columns resolves
 * typed columns from it by name, and InitializeColumns binds the five private fields by reference.
 * The key is the pair usernum and datemodified, and nothing here generates either value, so
 * callers must set both before saving.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A user's earlier password, encrypted, with when it was set.
	/// </summary>
	[System.Serializable()]
	public sealed class passwordhistory : DataObject
	{
		private long _usernum;
		/// <summary>
		/// Starts at the shared default date; because this field is half of the primary key, a row
		/// saved without setting it carries that default as part of its key.
		/// </summary>
		private DateTime _datemodified = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// Kept as a plain integer code; nothing in this class reads or interprets it.
		/// </summary>
		private long _pswdencrypttype;
		/// <summary>
		/// Both strings map to 255-character columns, so the stored initialization vector text and
		/// encrypted password text must fit that length.
		/// </summary>
		private string _initvectordata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _encryptedpassword = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			/// <summary>
			/// Each typed column is found by name in _tableDef, so these strings must match the
			/// names in initTableDef exactly.
			/// </summary>
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>("datemodified", _tableDef);
			public static readonly IntegerColumn PSWDENCRYPTTYPE = DatabaseColumn.Create<IntegerColumn>("pswdencrypttype", _tableDef);
			public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);
			public static readonly CharColumn ENCRYPTEDPASSWORD = DatabaseColumn.Create<CharColumn>("encryptedpassword", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERNUM, DATEMODIFIED, PSWDENCRYPTTYPE, INITVECTORDATA, ENCRYPTEDPASSWORD });
		}

		public static class ColumnNames
		{
			public const string USERNUM = "usernum";
			public const string DATEMODIFIED = "datemodified";
			public const string PSWDENCRYPTTYPE = "pswdencrypttype";
			public const string INITVECTORDATA = "initvectordata";
			public const string ENCRYPTEDPASSWORD = "encryptedpassword";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	public long usernum {
		get { return _usernum; }
		set { setFieldIfDifferent<long>(ref _usernum, value, "usernum"); }
	}
	public DateTime datemodified {
		get { return _datemodified; }
		set { setFieldIfDifferent<DateTime>(ref _datemodified, value, "datemodified"); }
	}
	public long pswdencrypttype {
		get { return _pswdencrypttype; }
		set { setFieldIfDifferent<long>(ref _pswdencrypttype, value, "pswdencrypttype"); }
	}
	public string initvectordata {
		get { return _initvectordata; }
		set { setFieldIfDifferent<string>(ref _initvectordata, value, "initvectordata"); }
	}
	public string encryptedpassword {
		get { return _encryptedpassword; }
		set { setFieldIfDifferent<string>(ref _encryptedpassword, value, "encryptedpassword"); }
	}

	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(passwordhistory).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
			objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
			objectMapper.MapColumn(ref _pswdencrypttype, Columns.PSWDENCRYPTTYPE);
			objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
			objectMapper.MapColumn(ref _encryptedpassword, Columns.ENCRYPTEDPASSWORD);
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
		// Two columns are IsPrimary, so one user may have many history rows as long as their
		// datemodified values differ. Example: rows (7, t1) and (7, t2) can both exist, while a
		// second (7, t1) repeats an existing key.
		var columns = new ColumnDefinition[5] {
				new ColumnDefinition("usernum",DataType.Integer) {Property = "_usernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("datemodified",DataType.DateTime) {Property = "_datemodified", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("pswdencrypttype",DataType.Integer) {Property = "_pswdencrypttype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("initvectordata",DataType.Char,255) {Property = "_initvectordata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("encryptedpassword",DataType.Char,255) {Property = "_encryptedpassword", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// Defined with an empty index array and DbSpace.None; the table name matches the class
		// name that TableName caches.
		return new TableDefinition("passwordhistory", columns, new IndexDefinition[0], DbSpace.None, typeof(passwordhistory), "dranerel");
	}

	public passwordhistory() {
	}
  }
}
