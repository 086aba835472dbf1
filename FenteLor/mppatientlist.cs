/*
 * Maps one row of the mppatientlist table, whose primary key is patlistnum, alongside patlistname,
 * patlisttype, usernum and ispublic. Properties write through setFieldIfDifferent,
 * InitializeColumns binds the fields to typed columns, and initTableDef builds the shared static
 * definition once. SetMaxnumKey is what lets a new row leave its key unset: while patlistnum is
 * zero, it takes a key from KeyGenerator.
 */
using System;
using Meldanix.Types;
using Meldanix.Data;
#pragma warning disable 1591

namespace FenteLor
{
	[Serializable]
	public sealed class mppatientlist : DataObject
	{
		/// <summary>
		/// Returns the one static definition shared by every instance.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
		public static class Columns
		{
			/// <summary>
			/// Handle names must match the columns in initTableDef, and All keeps the same order.
			/// </summary>
			public static readonly IntegerColumn PATLISTNUM = DatabaseColumn.Create<IntegerColumn>("patlistnum", _tableDef);
			public static readonly CharColumn PATLISTNAME = DatabaseColumn.Create<CharColumn>("patlistname", _tableDef);
			public static readonly IntegerColumn PATLISTTYPE = DatabaseColumn.Create<IntegerColumn>("patlisttype", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn ISPUBLIC = DatabaseColumn.Create<IntegerColumn>("ispublic", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(PATLISTNUM,PATLISTNAME,PATLISTTYPE,USERNUM,ISPUBLIC);
		}
		public static class ColumnNames
		{
			/// <summary>The column name for patlistnum</summary>
			public const string PATLISTNUM = "patlistnum";
			/// <summary>The column name for patlistname</summary>
			public const string PATLISTNAME = "patlistname";
			/// <summary>The column name for patlisttype</summary>
			public const string PATLISTTYPE = "patlisttype";
			/// <summary>The column name for usernum</summary>
			public const string USERNUM = "usernum";
			/// <summary>The column name for ispublic</summary>
			public const string ISPUBLIC = "ispublic";
		}
		private static string _tableName;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// patlistnum starts at 0, and SetMaxnumKey treats 0 as "no key yet".
		/// </summary>
		private long _patlistnum;
		/// <summary>
		/// patlistname starts from the shared default string rather than null, and its column holds
		/// up to 100 characters.
		/// </summary>
		private string _patlistname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _patlisttype;
		private long _usernum;
		private long _ispublic;
		public mppatientlist()
		{
		}
		public long patlistnum
		{
			get { return _patlistnum; }
			set { setFieldIfDifferent(ref _patlistnum, value, ColumnNames.PATLISTNUM); }
		}
		public string patlistname
		{
			get { return _patlistname; }
			set { setFieldIfDifferent(ref _patlistname, value, ColumnNames.PATLISTNAME); }
		}
		public long patlisttype
		{
			get { return _patlisttype; }
			set { setFieldIfDifferent(ref _patlisttype, value, ColumnNames.PATLISTTYPE); }
		}
		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM); }
		}
		/// <summary>
		/// ispublic is stored as an integer column, not a bool, so callers write a long value here.
		/// </summary>
		public long ispublic
		{
			get { return _ispublic; }
			set { setFieldIfDifferent(ref _ispublic, value, ColumnNames.ISPUBLIC); }
		}
 		/// <summary>
 		/// Evaluates to the class name, which matches the table name in initTableDef, and is cached
 		/// after the first read.
 		/// </summary>
 		public static string TableName { get { if (_tableName == null) { _tableName = typeof(mppatientlist).Name; } return _tableName; } }
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds the five backing fields by reference to their typed columns for the object
			// mapper.
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _patlistnum, Columns.PATLISTNUM);
				objectMapper.MapColumn(ref _patlistname, Columns.PATLISTNAME);
				objectMapper.MapColumn(ref _patlisttype, Columns.PATLISTTYPE);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _ispublic, Columns.ISPUBLIC);
			});
		}
		/// <summary>
		/// Only a zero patlistnum counts as unset. A new object still at 0 gets a generated key,
		/// while an object already holding 42 keeps 42.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (patlistnum == 0)
			{
				// The key comes from GenerateLegacyKey for LegacyKeys.PatientListNum against the
				// given data source. The property setter then records it like any other write.
				patlistnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PatientListNum);
			}
		}
   		public override bool UseNonStandardKeyGeneration { get { return false; } }
		internal static TableDefinition initTableDef()
		{
			// Marked primary with MaxNumKey 887. The unique index mppatientlist1 on the same
			// column also rejects duplicate patlistnum values.
			var patlistnum = new ColumnDefinition("patlistnum",DataType.Integer) { Property = "_patlistnum", IsPrimary = true, MaxNumKey = 887 };
			var patlistname = new ColumnDefinition("patlistname",DataType.Char,100) { Property = "_patlistname" };
			var patlisttype = new ColumnDefinition("patlisttype",DataType.Integer) { Property = "_patlisttype" };
			var usernum = new ColumnDefinition("usernum",DataType.Integer) { Property = "_usernum" };
			var ispublic = new ColumnDefinition("ispublic",DataType.Integer) { Property = "_ispublic" };
			// Besides the unique key index, single-column non-unique indexes cover usernum,
			// patlisttype and ispublic. All of them are placed in DbSpace.Permanent.
			var indexes = new IndexDefinition[] {
				new IndexDefinition("mppatientlist1", new ColumnDefinition[] { patlistnum }, DbSpace.Permanent ) { IsUnique = true },
				new IndexDefinition("mppatientlist2", new ColumnDefinition[] { usernum }, DbSpace.Permanent ),
				new IndexDefinition("mppatientlist3", new ColumnDefinition[] { patlisttype }, DbSpace.Permanent ),
				new IndexDefinition("mppatientlist4", new ColumnDefinition[] { ispublic }, DbSpace.Permanent )
			};
			// The column array follows the same order as Columns.All.
			return new TableDefinition("mppatientlist", new ColumnDefinition[] { patlistnum, patlistname, patlisttype, usernum, ispublic
			}, indexes, DbSpace.Permanent, typeof(FenteLor.mppatientlist), "dranerel");
		}
	}
}
