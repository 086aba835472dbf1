/*
 * Maps one row of the cicconfigsettings table to a DataObject that holds six character fields and
 * seven integer fields. No column is marked primary and no index is declared, and nothing in the
 * class generates keys. String fields start at FenteLor.Common.Default.ONBASE_DEFAULT_STRING
 * rather than null, and integer fields start at 0. As in the two tables above, the static
 * definition is built before the Columns descriptors bind to it. InitializeColumns then links each
 * field to its descriptor for the base class.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
	[Serializable()]
	public sealed partial class cicconfigsettings : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Every instance returns the one static definition built by initTableDef.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		/// <summary>
		/// Starts at the shared default constant rather than null, so a freshly created instance
		/// reads that value. The other five string fields do the same.
		/// </summary>
		private string _cicurl = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string cicurl
		{
			get { return _cicurl; }
			// initTableDef declares this column CHAR with length 255, but nothing in this class
			// limits the length of the string being set.
			set { setFieldIfDifferent( ref _cicurl, value, "cicurl" ); }
		}
		private string _cicloginemail = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string cicloginemail
		{
			get { return _cicloginemail; }
			set { setFieldIfDifferent( ref _cicloginemail, value, "cicloginemail" ); }
		}
		private string _cicloginpassword = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string cicloginpassword
		{
			get { return _cicloginpassword; }
			set { setFieldIfDifferent( ref _cicloginpassword, value, "cicloginpassword" ); }
		}
		private string _cicorgid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string cicorgid
		{
			// cicorgid has the shortest character column, length 10, so an 11-character value is
			// longer than its column definition allows.
			get { return _cicorgid; }
			set { setFieldIfDifferent( ref _cicorgid, value, "cicorgid" ); }
		}
		private string _dsaccountid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string dsaccountid
		{
			// dsaccountid is declared CHAR with length 50.
			get { return _dsaccountid; }
			set { setFieldIfDifferent( ref _dsaccountid, value, "dsaccountid" ); }
		}
		private long _versionid;
		public long versionid
		{
			get { return _versionid; }
			// Integer fields have no initializer and start at 0, unlike the string fields above.
			set { setFieldIfDifferent( ref _versionid, value, "versionid" ); }
		}
		private long _authmethod;
		public long authmethod
		{
			get { return _authmethod; }
			set { setFieldIfDifferent( ref _authmethod, value, "authmethod" ); }
		}
		private long _flags;
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent( ref _flags, value, "flags" ); }
		}
		private long _institution;
		public long institution
		{
			get { return _institution; }
			set { setFieldIfDifferent( ref _institution, value, "institution" ); }
		}
		private long _itemtypenum;
		public long itemtypenum
		{
			get { return _itemtypenum; }
			set { setFieldIfDifferent( ref _itemtypenum, value, "itemtypenum" ); }
		}
		private long _templatekeytypenum;
		public long templatekeytypenum
		{
			get { return _templatekeytypenum; }
			set { setFieldIfDifferent( ref _templatekeytypenum, value, "templatekeytypenum" ); }
		}
		private string _initvectordata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string initvectordata
		{
			get { return _initvectordata; }
			// initvectordata is stored like the other strings, as CHAR with length 255, and it
			// maps after templatekeytypenum.
			set { setFieldIfDifferent( ref _initvectordata, value, "initvectordata" ); }
		}
		private long _cryptotype;
		public long cryptotype
		{
			get { return _cryptotype; }
			set { setFieldIfDifferent( ref _cryptotype, value, "cryptotype" ); }
		}
		private static string _tableName;
		public static new string TableName
		{
			get {
				// Filled on first read from the class name, which equals the "cicconfigsettings"
				// name passed to TableDefinition.
				if (_tableName == null)
				{
					_tableName = typeof(cicconfigsettings).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Thirteen MapColumn calls, each pairing a string field with a CharColumn descriptor
			// or a long field with an IntegerColumn descriptor, in the order of initTableDef.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _cicurl, cicconfigsettings.Columns.CICURL);
				objectMapper.MapColumn(ref _cicloginemail, cicconfigsettings.Columns.CICLOGINEMAIL);
				objectMapper.MapColumn(ref _cicloginpassword, cicconfigsettings.Columns.CICLOGINPASSWORD);
				objectMapper.MapColumn(ref _cicorgid, cicconfigsettings.Columns.CICORGID);
				objectMapper.MapColumn(ref _dsaccountid, cicconfigsettings.Columns.DSACCOUNTID);
				objectMapper.MapColumn(ref _versionid, cicconfigsettings.Columns.VERSIONID);
				objectMapper.MapColumn(ref _authmethod, cicconfigsettings.Columns.AUTHMETHOD);
				objectMapper.MapColumn(ref _flags, cicconfigsettings.Columns.FLAGS);
				objectMapper.MapColumn(ref _institution, cicconfigsettings.Columns.INSTITUTION);
				objectMapper.MapColumn(ref _itemtypenum, cicconfigsettings.Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _templatekeytypenum, cicconfigsettings.Columns.TEMPLATEKEYTYPENUM);
				objectMapper.MapColumn(ref _initvectordata, cicconfigsettings.Columns.INITVECTORDATA);
				objectMapper.MapColumn(ref _cryptotype, cicconfigsettings.Columns.CRYPTOTYPE);
			});
		}
		/// <summary>
		/// Columns' initializers read _tableDef, which runs this class's static initialization
		/// first, so the definition exists before any descriptor is created. That requires
		/// initTableDef never to read Columns.
		/// </summary>
		[NonSerialized()]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			/// <summary>
			/// Descriptor type follows each column's DataType: CHAR columns get CharColumn and
			/// INTEGER columns get IntegerColumn. A changed DataType needs a matching descriptor
			/// type here.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn CICURL = Meldanix.Data.DatabaseColumn.Create<CharColumn>("cicurl", _tableDef);
			public static readonly Meldanix.Data.CharColumn CICLOGINEMAIL = Meldanix.Data.DatabaseColumn.Create<CharColumn>("cicloginemail", _tableDef);
			public static readonly Meldanix.Data.CharColumn CICLOGINPASSWORD = Meldanix.Data.DatabaseColumn.Create<CharColumn>("cicloginpassword", _tableDef);
			public static readonly Meldanix.Data.CharColumn CICORGID = Meldanix.Data.DatabaseColumn.Create<CharColumn>("cicorgid", _tableDef);
			public static readonly Meldanix.Data.CharColumn DSACCOUNTID = Meldanix.Data.DatabaseColumn.Create<CharColumn>("dsaccountid", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn VERSIONID = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("versionid", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn AUTHMETHOD = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("authmethod", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn INSTITUTION = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn TEMPLATEKEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("templatekeytypenum", _tableDef);
			public static readonly Meldanix.Data.CharColumn INITVECTORDATA = Meldanix.Data.DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn CRYPTOTYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);
			/// <summary>
			/// All lists the thirteen descriptors in the same order as the columns array, ending
			/// with CRYPTOTYPE.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All =
				Meldanix.Data.DatabaseColumn.Create(
					new DatabaseColumn[]{
						CICURL,
						CICLOGINEMAIL,
						CICLOGINPASSWORD,
						CICORGID,
						DSACCOUNTID,
						VERSIONID,
						AUTHMETHOD,
						FLAGS,
						INSTITUTION,
						ITEMTYPENUM,
						TEMPLATEKEYTYPENUM,
						INITVECTORDATA,
						CRYPTOTYPE});
		}
		public static class ColumnNames
		{
			/// <summary>
			/// Compile-time copies of the column names. They must stay equal to the strings passed
			/// to Create and ColumnDefinition.
			/// </summary>
			public const string CICURL = "cicurl";
			public const string CICLOGINEMAIL = "cicloginemail";
			public const string CICLOGINPASSWORD = "cicloginpassword";
			public const string CICORGID = "cicorgid";
			public const string DSACCOUNTID = "dsaccountid";
			public const string VERSIONID = "versionid";
			public const string AUTHMETHOD = "authmethod";
			public const string FLAGS = "flags";
			public const string INSTITUTION = "institution";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string TEMPLATEKEYTYPENUM = "templatekeytypenum";
			public const string INITVECTORDATA = "initvectordata";
			public const string CRYPTOTYPE = "cryptotype";
		}
		/// <summary>
		/// Empty, and no column here is primary or identity, so there is no key value for this
		/// class to set.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}
		public override Boolean UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}
		internal static Meldanix.Data.TableDefinition initTableDef() {
			// Character columns take a length as a third argument: 255 for cicurl, cicloginemail,
			// cicloginpassword and initvectordata, 10 for cicorgid, and 50 for dsaccountid.
			// INTEGER columns take none.
			ColumnDefinition[] columns = new ColumnDefinition[13];
			columns[0] = new ColumnDefinition("cicurl", DataType.CHAR, 255);
			columns[0].Property = "_cicurl";
			// IsPrimary is false for every one of the thirteen columns, so the definition names no
			// primary key.
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("cicloginemail", DataType.CHAR, 255);
			columns[1].Property = "_cicloginemail";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("cicloginpassword", DataType.CHAR, 255);
			columns[2].Property = "_cicloginpassword";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("cicorgid", DataType.CHAR, 10);
			columns[3].Property = "_cicorgid";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("dsaccountid", DataType.CHAR, 50);
			columns[4].Property = "_dsaccountid";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("versionid", DataType.INTEGER);
			columns[5].Property = "_versionid";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("authmethod", DataType.INTEGER);
			columns[6].Property = "_authmethod";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			columns[7] = new ColumnDefinition("flags", DataType.INTEGER);
			columns[7].Property = "_flags";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			columns[8] = new ColumnDefinition("institution", DataType.INTEGER);
			columns[8].Property = "_institution";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
			columns[9] = new ColumnDefinition("itemtypenum", DataType.INTEGER);
			columns[9].Property = "_itemtypenum";
			columns[9].IsPrimary = false;
			columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;
			columns[10] = new ColumnDefinition("templatekeytypenum", DataType.INTEGER);
			columns[10].Property = "_templatekeytypenum";
			columns[10].IsPrimary = false;
			columns[10].IsIdentity = false;
			columns[10].MaxNumKey = 0;
			columns[11] = new ColumnDefinition("initvectordata", DataType.CHAR, 255);
			columns[11].Property = "_initvectordata";
			columns[11].IsPrimary = false;
			columns[11].IsIdentity = false;
			columns[11].MaxNumKey = 0;
			columns[12] = new ColumnDefinition("cryptotype", DataType.INTEGER);
			columns[12].Property = "_cryptotype";
			columns[12].IsPrimary = false;
			columns[12].IsIdentity = false;
			columns[12].MaxNumKey = 0;
			// The index array is empty, so this table declares no indexes, unlike the two tables
			// above, which declare one each.
			IndexDefinition[] indexes = new IndexDefinition[0];
			// Built with the same RELATIONAL_DATA space and "dranerel" argument as the other two
			// tables.
			return new TableDefinition("cicconfigsettings", columns, indexes, DbSpace.RELATIONAL_DATA, typeof(cicconfigsettings), "dranerel");
		}
	}
}
