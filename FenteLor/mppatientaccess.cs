/*
 * Maps one row of the mppatientaccess table onto a DataObject. Each private field holds one
 * column, and each public property returns that field and sends writes through setFieldIfDifferent
 * with the column's name. InitializeColumns binds the same fields to the typed column handles for
 * the object mapper. The static initTableDef builds the schema once, when the type is initialized,
 * and GetTableDefinition, Columns and the mapper all read that one shared definition. No column is
 * marked primary and SetMaxnumKey does nothing, so callers supply every value themselves.
 */
using System;
using Meldanix.Types;
using Meldanix.Data;
#pragma warning disable 1591

namespace FenteLor
{
	[Serializable]
	public sealed class mppatientaccess : DataObject
	{
		/// <summary>
		/// Every instance returns the same static definition built by initTableDef, so the schema
		/// is shared across rows and never rebuilt per object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
		/// <summary>
		/// Each name string here must match a column declared in initTableDef, and All lists the
		/// handles in the same order as the table's column array.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef forces the outer class's static initialization to run first, so
			/// each handle is created against the built definition rather than an unset field.
			/// </summary>
			public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly DateTimeColumn ACCESSEXPIREDATE = DatabaseColumn.Create<DateTimeColumn>("accessexpiredate", _tableDef);
			public static readonly DateTimeColumn DATEADDED = DatabaseColumn.Create<DateTimeColumn>("dateadded", _tableDef);
			public static readonly IntegerColumn ACCESSTYPE = DatabaseColumn.Create<IntegerColumn>("accesstype", _tableDef);
			public static readonly CharColumn ACCESSREQUESTREASON = DatabaseColumn.Create<CharColumn>("accessrequestreason", _tableDef);
			public static readonly IntegerColumn CHTACCREASONNUM = DatabaseColumn.Create<IntegerColumn>("chtaccreasonnum", _tableDef);
			public static readonly IntegerColumn GRANTINGUSERNUM = DatabaseColumn.Create<IntegerColumn>("grantingusernum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(MPINUM,USERNUM,ACCESSEXPIREDATE,DATEADDED,ACCESSTYPE,ACCESSREQUESTREASON,CHTACCREASONNUM,GRANTINGUSERNUM);
		}
		/// <summary>
		/// These constants are what each property setter passes to setFieldIfDifferent to name the
		/// column being written.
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
		}
		/// <summary>
		/// Stays null until TableName is first read, then holds the cached class name.
		/// </summary>
		private static string _tableName;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private long _mpinum;
		private long _usernum;
		/// <summary>
		/// The date and string fields start from the shared defaults in FenteLor.Common.Default
		/// rather than DateTime.MinValue or null, while the long fields start at 0.
		/// </summary>
		private DateTime _accessexpiredate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _dateadded = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _accesstype;
		private string _accessrequestreason = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _chtaccreasonnum;
		private long _grantingusernum;
		public mppatientaccess()
		{
		}
		/// <summary>
		/// Each property returns its field directly and routes writes through setFieldIfDifferent
		/// with its ColumnNames constant. Every property below follows the same pattern.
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
 		/// Evaluates to the class name, which equals the table name given in initTableDef. Renaming
 		/// the class would change this value but not the schema.
 		/// </summary>
 		public static string TableName { get { if (_tableName == null) { _tableName = typeof(mppatientaccess).Name; } return _tableName; } }
		/// <summary>
		/// Binds each backing field by reference to its typed column. A new column needs a field, a
		/// property, a Columns entry, a ColumnNames constant, a ColumnDefinition and a line here.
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
			});
		}
		/// <summary>
		/// Left empty because no column here is marked primary or given a MaxNumKey, so there is no
		/// key to generate.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
   		public override bool UseNonStandardKeyGeneration { get { return false; } }
		/// <summary>
		/// Each Property string must match the private field's name exactly, so renaming a field
		/// means changing its string here too. accessrequestreason is the only sized column, at 255
		/// characters.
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
			// This is one non-unique index over the pair (mpinum, usernum), so the same pair may
			// appear in more than one row.
			var indexes = new IndexDefinition[] {
				new IndexDefinition("mppatientaccess1", new ColumnDefinition[] { mpinum, usernum }, DbSpace.Permanent )
			};
			// Both the table and its index are placed in DbSpace.Permanent, and the column array
			// follows the same order as Columns.All.
			return new TableDefinition("mppatientaccess", new ColumnDefinition[] { mpinum, usernum, accessexpiredate, dateadded, accesstype, accessrequestreason, chtaccreasonnum, grantingusernum
			}, indexes, DbSpace.Permanent, typeof(FenteLor.mppatientaccess), "dranerel");
		}
	}
}
