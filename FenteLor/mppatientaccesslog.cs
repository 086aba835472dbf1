/*
 * Maps one row of the mppatientaccesslog table. It has the same eight columns as mppatientaccess,
 * in the same order, plus dateremoved and accessbegindate. Each field holds one column, and each
 * property writes through setFieldIfDifferent with that column's name. InitializeColumns binds the
 * fields to typed handles built against the single static definition from initTableDef. Unlike
 * mppatientaccess, the table and its index are placed in DbSpace.AuditDb. There is no primary key
 * and SetMaxnumKey does nothing, so every value, including mpinum and usernum, comes from the
 * caller.
 */
using System;
using Meldanix.Types;
using Meldanix.Data;
#pragma warning disable 1591

namespace FenteLor
{
	[Serializable]
	public sealed class mppatientaccesslog : DataObject
	{
		/// <summary>
		/// All instances share the one static definition, which places this table in
		/// DbSpace.AuditDb.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
		/// <summary>
		/// The handle names must match the columns declared in initTableDef. The first eight mirror
		/// mppatientaccess.Columns name for name, but each is bound to this class's own definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly DateTimeColumn ACCESSEXPIREDATE = DatabaseColumn.Create<DateTimeColumn>("accessexpiredate", _tableDef);
			public static readonly DateTimeColumn DATEADDED = DatabaseColumn.Create<DateTimeColumn>("dateadded", _tableDef);
			public static readonly IntegerColumn ACCESSTYPE = DatabaseColumn.Create<IntegerColumn>("accesstype", _tableDef);
			public static readonly CharColumn ACCESSREQUESTREASON = DatabaseColumn.Create<CharColumn>("accessrequestreason", _tableDef);
			public static readonly IntegerColumn CHTACCREASONNUM = DatabaseColumn.Create<IntegerColumn>("chtaccreasonnum", _tableDef);
			public static readonly IntegerColumn GRANTINGUSERNUM = DatabaseColumn.Create<IntegerColumn>("grantingusernum", _tableDef);
			/// <summary>
			/// These two handles are the columns this table adds beyond mppatientaccess.
			/// </summary>
			public static readonly DateTimeColumn DATEREMOVED = DatabaseColumn.Create<DateTimeColumn>("dateremoved", _tableDef);
			public static readonly DateTimeColumn ACCESSBEGINDATE = DatabaseColumn.Create<DateTimeColumn>("accessbegindate", _tableDef);
			/// <summary>
			/// All lists the ten handles in the same order as the column array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(MPINUM,USERNUM,ACCESSEXPIREDATE,DATEADDED,ACCESSTYPE,ACCESSREQUESTREASON,CHTACCREASONNUM,GRANTINGUSERNUM,DATEREMOVED,ACCESSBEGINDATE);
		}
		/// <summary>
		/// Each setter passes one of these constants to setFieldIfDifferent to name the column it
		/// writes.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>The column name for mpinum</summary>
			public const string MPINUM = "mpinum";
			/// <summary>The column name for usernum</summary>
			public const string USERNUM = "usernum";
			/// <summary>The column name for accessexpiredate</summary>
			public const string ACCESSEXPIREDATE = "accessexpiredate";
			/// <summary>The column name for dateadded</summary>
			public const string DATEADDED = "dateadded";
			/// <summary>The column name for accesstype</summary>
			public const string ACCESSTYPE = "accesstype";
			/// <summary>The column name for accessrequestreason</summary>
			public const string ACCESSREQUESTREASON = "accessrequestreason";
			/// <summary>The column name for chtaccreasonnum</summary>
			public const string CHTACCREASONNUM = "chtaccreasonnum";
			/// <summary>The column name for grantingusernum</summary>
			public const string GRANTINGUSERNUM = "grantingusernum";
			/// <summary>The column name for dateremoved</summary>
			public const string DATEREMOVED = "dateremoved";
			/// <summary>The column name for accessbegindate</summary>
			public const string ACCESSBEGINDATE = "accessbegindate";
		}
		/// <summary>
		/// Stays null until TableName is first read, then caches the class name.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Built once during type initialization. It is set before Columns creates its handles,
		/// because reading it from Columns triggers this class's static initialization first.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private long _mpinum;
		private long _usernum;
		/// <summary>
		/// Date and string fields start from the shared defaults in FenteLor.Common.Default, while
		/// the long fields start at 0.
		/// </summary>
		private DateTime _accessexpiredate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _dateadded = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _accesstype;
		private string _accessrequestreason = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _chtaccreasonnum;
		private long _grantingusernum;
		/// <summary>
		/// The two extra dates also start from the shared default, so a row never given a
		/// dateremoved or accessbegindate carries that default rather than DateTime.MinValue.
		/// </summary>
		private DateTime _dateremoved = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _accessbegindate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		public mppatientaccesslog()
		{
		}
		/// <summary>
		/// Each property returns its field and routes writes through setFieldIfDifferent with its
		/// column name. The same pattern repeats for all ten properties.
		/// </summary>
		public long mpinum
		{
			get { return _mpinum; }
			set { setFieldIfDifferent(ref _mpinum, value, ColumnNames.MPINUM); }
		}
		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM); }
		}
		public DateTime accessexpiredate
		{
			get { return _accessexpiredate; }
			set { setFieldIfDifferent(ref _accessexpiredate, value, ColumnNames.ACCESSEXPIREDATE); }
		}
		public DateTime dateadded
		{
			get { return _dateadded; }
			set { setFieldIfDifferent(ref _dateadded, value, ColumnNames.DATEADDED); }
		}
		public long accesstype
		{
			get { return _accesstype; }
			set { setFieldIfDifferent(ref _accesstype, value, ColumnNames.ACCESSTYPE); }
		}
		public string accessrequestreason
		{
			get { return _accessrequestreason; }
			set { setFieldIfDifferent(ref _accessrequestreason, value, ColumnNames.ACCESSREQUESTREASON); }
		}
		public long chtaccreasonnum
		{
			get { return _chtaccreasonnum; }
			set { setFieldIfDifferent(ref _chtaccreasonnum, value, ColumnNames.CHTACCREASONNUM); }
		}
		public long grantingusernum
		{
			get { return _grantingusernum; }
			set { setFieldIfDifferent(ref _grantingusernum, value, ColumnNames.GRANTINGUSERNUM); }
		}
		/// <summary>
		/// dateremoved and accessbegindate use the same field-and-setter pattern as the columns
		/// shared with mppatientaccess.
		/// </summary>
		public DateTime dateremoved
		{
			get { return _dateremoved; }
			set { setFieldIfDifferent(ref _dateremoved, value, ColumnNames.DATEREMOVED); }
		}
		public DateTime accessbegindate
		{
			get { return _accessbegindate; }
			set { setFieldIfDifferent(ref _accessbegindate, value, ColumnNames.ACCESSBEGINDATE); }
		}
 		/// <summary>
 		/// Evaluates to the class name, which matches the table name given in initTableDef.
 		/// </summary>
 		public static string TableName { get { if (_tableName == null) { _tableName = typeof(mppatientaccesslog).Name; } return _tableName; } }
		/// <summary>
		/// Binds all ten backing fields by reference to their typed columns. Any added column needs
		/// a line here as well as a field, a property, handles and a ColumnDefinition.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _mpinum, Columns.MPINUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _accessexpiredate, Columns.ACCESSEXPIREDATE);
				objectMapper.MapColumn(ref _dateadded, Columns.DATEADDED);
				objectMapper.MapColumn(ref _accesstype, Columns.ACCESSTYPE);
				objectMapper.MapColumn(ref _accessrequestreason, Columns.ACCESSREQUESTREASON);
				objectMapper.MapColumn(ref _chtaccreasonnum, Columns.CHTACCREASONNUM);
				objectMapper.MapColumn(ref _grantingusernum, Columns.GRANTINGUSERNUM);
				// These two mappings have no counterpart in mppatientaccess, so code copying a row
				// from that table must set these fields separately.
				objectMapper.MapColumn(ref _dateremoved, Columns.DATEREMOVED);
				objectMapper.MapColumn(ref _accessbegindate, Columns.ACCESSBEGINDATE);
			});
		}
		/// <summary>
		/// Left empty because no column is primary or carries a MaxNumKey, so no key is generated
		/// for this table.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
   		public override bool UseNonStandardKeyGeneration { get { return false; } }
		/// <summary>
		/// The Property strings must match the private field names exactly. accessrequestreason is
		/// the only sized column, at 255 characters, as in mppatientaccess.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var mpinum = new ColumnDefinition("mpinum",DataType.Integer) { Property = "_mpinum" };
			var usernum = new ColumnDefinition("usernum",DataType.Integer) { Property = "_usernum" };
			var accessexpiredate = new ColumnDefinition("accessexpiredate",DataType.DateTime) { Property = "_accessexpiredate" };
			var dateadded = new ColumnDefinition("dateadded",DataType.DateTime) { Property = "_dateadded" };
			var accesstype = new ColumnDefinition("accesstype",DataType.Integer) { Property = "_accesstype" };
			var accessrequestreason = new ColumnDefinition("accessrequestreason",DataType.Char,255) { Property = "_accessrequestreason" };
			var chtaccreasonnum = new ColumnDefinition("chtaccreasonnum",DataType.Integer) { Property = "_chtaccreasonnum" };
			var grantingusernum = new ColumnDefinition("grantingusernum",DataType.Integer) { Property = "_grantingusernum" };
			// The two added date columns are declared without a length.
			var dateremoved = new ColumnDefinition("dateremoved",DataType.DateTime) { Property = "_dateremoved" };
			var accessbegindate = new ColumnDefinition("accessbegindate",DataType.DateTime) { Property = "_accessbegindate" };
			// The one index is non-unique over (mpinum, usernum), so many rows may share a pair,
			// and it sits in DbSpace.AuditDb like the table.
			var indexes = new IndexDefinition[] {
				new IndexDefinition("mppatientaccesslog1", new ColumnDefinition[] { mpinum, usernum }, DbSpace.AuditDb )
			};
			// The column array follows the same order as Columns.All and the mapping in
			// InitializeColumns.
			return new TableDefinition("mppatientaccesslog", new ColumnDefinition[] { mpinum, usernum, accessexpiredate, dateadded, accesstype, accessrequestreason, chtaccreasonnum, grantingusernum, dateremoved, accessbegindate
			}, indexes, DbSpace.AuditDb, typeof(FenteLor.mppatientaccesslog), "dranerel");
		}
	}
}
