/*
 * Maps one row of the fcmpbcentrytemplate table to an object and back. The table's shape is built
 * once by initTableDef and stored in the static _tableDef. The typed Columns entries and
 * GetTableDefinition both hand out that stored definition. InitializeColumns binds each private
 * field to its column for the mapper. The public properties write those same fields through
 * setFieldIfDifferent, keyed by the ColumnNames strings. SetMaxnumKey fills in the primary key
 * from a legacy key generator, but only while the key is still zero.
 */
using System;
using System.Linq;
using Meldanix.Data;
using FenteLor.Common;
using static FenteLor.Common.Default;

namespace FenteLor
{
	/// <summary>
	/// A sealed DataObject whose sixteen columns appear in the same order in four places: Columns,
	/// ColumnNames, the map action and initTableDef. A column added or removed in one of them needs
	/// the same change in the other three.
	/// </summary>
	[Serializable]
	public sealed class fcmpbcentrytemplate : DataObject
	{
		#region Table Definition
		/// <summary>
		/// Every instance returns the same static definition, so nothing per object can change the
		/// table shape.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Defines the columns for the fcmpbcentrytemplate database table
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each typed column is created against _tableDef by its lowercase name, so that name
			/// must match the name given to the ColumnDefinition in initTableDef.
			/// </summary>
			public static readonly IntegerColumn FCPBCENTRYNUM = DatabaseColumn.Create<IntegerColumn>("fcpbcentrynum", _tableDef);
			public static readonly CharColumn FCTITLE = DatabaseColumn.Create<CharColumn>("fctitle", _tableDef);
			public static readonly CharColumn FCCATEGORY = DatabaseColumn.Create<CharColumn>("fccategory", _tableDef);
			public static readonly IntegerColumn FCPBCLISTNUM = DatabaseColumn.Create<IntegerColumn>("fcpbclistnum", _tableDef);
			public static readonly IntegerColumn FCDUEDAYS = DatabaseColumn.Create<IntegerColumn>("fcduedays", _tableDef);
			public static readonly IntegerColumn FCDESCRIPTIONNUM = DatabaseColumn.Create<IntegerColumn>("fcdescriptionnum", _tableDef);
			public static readonly IntegerColumn FCMNOTENUM = DatabaseColumn.Create<IntegerColumn>("fcmnotenum", _tableDef);
			public static readonly IntegerColumn FCENTITYNUM = DatabaseColumn.Create<IntegerColumn>("fcentitynum", _tableDef);
			public static readonly IntegerColumn FCCOMPANYNUM = DatabaseColumn.Create<IntegerColumn>("fccompanynum", _tableDef);
			public static readonly IntegerColumn PREPARERUSERNUM = DatabaseColumn.Create<IntegerColumn>("preparerusernum", _tableDef);
			public static readonly IntegerColumn REVIEWERUSERNUM = DatabaseColumn.Create<IntegerColumn>("reviewerusernum", _tableDef);
			public static readonly IntegerColumn REVIEWER2USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer2usernum", _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly CharColumn FCPBCAUDITORID = DatabaseColumn.Create<CharColumn>("fcpbcauditorid", _tableDef);
			public static readonly IntegerColumn FCCREATEDFROM = DatabaseColumn.Create<IntegerColumn>("fccreatedfrom", _tableDef);
			/// <summary>
			/// The aggregate lists all sixteen columns in the order initTableDef declares them.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(FCPBCENTRYNUM, FCTITLE, FCCATEGORY, FCPBCLISTNUM, FCDUEDAYS, FCDESCRIPTIONNUM, FCMNOTENUM, FCENTITYNUM, FCCOMPANYNUM, PREPARERUSERNUM, REVIEWERUSERNUM, REVIEWER2USERNUM, STATUS, FLAGS, FCPBCAUDITORID, FCCREATEDFROM);
		}

		/// <summary>
		/// Defines the column names for the fcmpbcentrytemplate database table
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Plain string copies of the column names, used by the property setters, where a
			/// constant string is needed rather than a column object.
			/// </summary>
			public const string FCPBCENTRYNUM = "fcpbcentrynum";
			public const string FCTITLE = "fctitle";
			public const string FCCATEGORY = "fccategory";
			public const string FCPBCLISTNUM = "fcpbclistnum";
			public const string FCDUEDAYS = "fcduedays";
			public const string FCDESCRIPTIONNUM = "fcdescriptionnum";
			public const string FCMNOTENUM = "fcmnotenum";
			public const string FCENTITYNUM = "fcentitynum";
			public const string FCCOMPANYNUM = "fccompanynum";
			public const string PREPARERUSERNUM = "preparerusernum";
			public const string REVIEWERUSERNUM = "reviewerusernum";
			public const string REVIEWER2USERNUM = "reviewer2usernum";
			public const string STATUS = "status";
			public const string FLAGS = "flags";
			public const string FCPBCAUDITORID = "fcpbcauditorid";
			public const string FCCREATEDFROM = "fccreatedfrom";
		}
		#endregion // Table Definition

		#region Static Fields
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Stays null until the TableName getter first runs.
		/// </summary>
		private static string _tableName;
		#endregion // Static Fields
		#region Fields
		/// <summary>
		/// A long starts at 0, and SetMaxnumKey reads 0 as "no key assigned yet".
		/// </summary>
		private long _fcpbcentrynum;
		/// <summary>
		/// The string fields start at the shared default string constant rather than null.
		/// _fccategory and _fcpbcauditorid below do the same.
		/// </summary>
		private string _fctitle = ONBASE_DEFAULT_STRING;
		private string _fccategory = ONBASE_DEFAULT_STRING;
		private long _fcpbclistnum;
		private long _fcduedays;
		private long _fcdescriptionnum;
		private long _fcmnotenum;
		private long _fcentitynum;
		private long _fccompanynum;
		private long _preparerusernum;
		private long _reviewerusernum;
		private long _reviewer2usernum;
		private long _status;
		private long _flags;
		private string _fcpbcauditorid = ONBASE_DEFAULT_STRING;
		private long _fccreatedfrom;
		#endregion // Fields

		#region Mapped Fields
		/// <summary>
		/// Each setter passes its backing field by reference to setFieldIfDifferent, together with
		/// the new value and the ColumnNames constant for that column. Assign through these
		/// properties rather than the fields so the base class sees the write.
		/// </summary>
		public long fcpbcentrynum
		{
			get { return _fcpbcentrynum; }
			set { setFieldIfDifferent(ref _fcpbcentrynum, value, ColumnNames.FCPBCENTRYNUM); }
		}
		public string fctitle
		{
			get { return _fctitle; }
			set { setFieldIfDifferent(ref _fctitle, value, ColumnNames.FCTITLE); }
		}
		public string fccategory
		{
			get { return _fccategory; }
			set { setFieldIfDifferent(ref _fccategory, value, ColumnNames.FCCATEGORY); }
		}
		public long fcpbclistnum
		{
			get { return _fcpbclistnum; }
			set { setFieldIfDifferent(ref _fcpbclistnum, value, ColumnNames.FCPBCLISTNUM); }
		}
		public long fcduedays
		{
			get { return _fcduedays; }
			set { setFieldIfDifferent(ref _fcduedays, value, ColumnNames.FCDUEDAYS); }
		}
		public long fcdescriptionnum
		{
			get { return _fcdescriptionnum; }
			set { setFieldIfDifferent(ref _fcdescriptionnum, value, ColumnNames.FCDESCRIPTIONNUM); }
		}
		public long fcmnotenum
		{
			get { return _fcmnotenum; }
			set { setFieldIfDifferent(ref _fcmnotenum, value, ColumnNames.FCMNOTENUM); }
		}
		public long fcentitynum
		{
			get { return _fcentitynum; }
			set { setFieldIfDifferent(ref _fcentitynum, value, ColumnNames.FCENTITYNUM); }
		}
		public long fccompanynum
		{
			get { return _fccompanynum; }
			set { setFieldIfDifferent(ref _fccompanynum, value, ColumnNames.FCCOMPANYNUM); }
		}
		public long preparerusernum
		{
			get { return _preparerusernum; }
			set { setFieldIfDifferent(ref _preparerusernum, value, ColumnNames.PREPARERUSERNUM); }
		}
		public long reviewerusernum
		{
			get { return _reviewerusernum; }
			set { setFieldIfDifferent(ref _reviewerusernum, value, ColumnNames.REVIEWERUSERNUM); }
		}
		public long reviewer2usernum
		{
			get { return _reviewer2usernum; }
			set { setFieldIfDifferent(ref _reviewer2usernum, value, ColumnNames.REVIEWER2USERNUM); }
		}
		public long status
		{
			get { return _status; }
			set { setFieldIfDifferent(ref _status, value, ColumnNames.STATUS); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
		}
		public string fcpbcauditorid
		{
			get { return _fcpbcauditorid; }
			set { setFieldIfDifferent(ref _fcpbcauditorid, value, ColumnNames.FCPBCAUDITORID); }
		}
		public long fccreatedfrom
		{
			get { return _fccreatedfrom; }
			set { setFieldIfDifferent(ref _fccreatedfrom, value, ColumnNames.FCCREATEDFROM); }
		}
		#endregion // Mapped Fields

		#region Custom Fields
		/// <summary>
		/// Filled lazily from the CLR type name, which here equals the table name passed to
		/// TableDefinition in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(fcmpbcentrytemplate).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// The map action hands each backing field by reference to the mapper with its typed
		/// column, covering all sixteen columns in declaration order.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _fcpbcentrynum, Columns.FCPBCENTRYNUM);
				objectMapper.MapColumn(ref _fctitle, Columns.FCTITLE);
				objectMapper.MapColumn(ref _fccategory, Columns.FCCATEGORY);
				objectMapper.MapColumn(ref _fcpbclistnum, Columns.FCPBCLISTNUM);
				objectMapper.MapColumn(ref _fcduedays, Columns.FCDUEDAYS);
				objectMapper.MapColumn(ref _fcdescriptionnum, Columns.FCDESCRIPTIONNUM);
				objectMapper.MapColumn(ref _fcmnotenum, Columns.FCMNOTENUM);
				objectMapper.MapColumn(ref _fcentitynum, Columns.FCENTITYNUM);
				objectMapper.MapColumn(ref _fccompanynum, Columns.FCCOMPANYNUM);
				objectMapper.MapColumn(ref _preparerusernum, Columns.PREPARERUSERNUM);
				objectMapper.MapColumn(ref _reviewerusernum, Columns.REVIEWERUSERNUM);
				objectMapper.MapColumn(ref _reviewer2usernum, Columns.REVIEWER2USERNUM);
				objectMapper.MapColumn(ref _status, Columns.STATUS);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _fcpbcauditorid, Columns.FCPBCAUDITORID);
				objectMapper.MapColumn(ref _fccreatedfrom, Columns.FCCREATEDFROM);
			});
		}

		/// <summary>
		/// Builds the column list, the indexes and the table once, for _tableDef. Each Property
		/// string matches a private field name exactly, so renaming a field means editing the
		/// matching string here too.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// The only primary column and the only one with a nonzero MaxNumKey. It is not an
			// identity column, so its value comes from SetMaxnumKey rather than from the database.
			ColumnDefinition colfcpbcentrynum = new ColumnDefinition("fcpbcentrynum", DataType.Integer) { Property = "_fcpbcentrynum", IsPrimary = true, IsIdentity = false, MaxNumKey = 680 };
			// Char columns carry explicit widths: 255 for fctitle, 100 for fccategory and 50 for
			// fcpbcauditorid.
			ColumnDefinition colfctitle = new ColumnDefinition("fctitle", DataType.Char, 255L) { Property = "_fctitle", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, };
			ColumnDefinition colfccategory = new ColumnDefinition("fccategory", DataType.Char, 100L) { Property = "_fccategory", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, };
			ColumnDefinition colfcpbclistnum = new ColumnDefinition("fcpbclistnum", DataType.Integer) { Property = "_fcpbclistnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition colfcduedays = new ColumnDefinition("fcduedays", DataType.Integer) { Property = "_fcduedays", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition colfcdescriptionnum = new ColumnDefinition("fcdescriptionnum", DataType.Integer) { Property = "_fcdescriptionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition colfcmnotenum = new ColumnDefinition("fcmnotenum", DataType.Integer) { Property = "_fcmnotenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition colfcentitynum = new ColumnDefinition("fcentitynum", DataType.Integer) { Property = "_fcentitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition colfccompanynum = new ColumnDefinition("fccompanynum", DataType.Integer) { Property = "_fccompanynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition colpreparerusernum = new ColumnDefinition("preparerusernum", DataType.Integer) { Property = "_preparerusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition colreviewerusernum = new ColumnDefinition("reviewerusernum", DataType.Integer) { Property = "_reviewerusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition colreviewer2usernum = new ColumnDefinition("reviewer2usernum", DataType.Integer) { Property = "_reviewer2usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition colstatus = new ColumnDefinition("status", DataType.Integer) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition colflags = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition colfcpbcauditorid = new ColumnDefinition("fcpbcauditorid", DataType.Char, 50L) { Property = "_fcpbcauditorid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, };
			ColumnDefinition colfccreatedfrom = new ColumnDefinition("fccreatedfrom", DataType.Integer) { Property = "_fccreatedfrom", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			// Index 1 is unique on the primary key. Index 2 is non-unique on fcpbclistnum, so many
			// rows may share one value there.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("fcmpbcentrytemplate1",new ColumnDefinition[]{colfcpbcentrynum},DbSpace.Index ){IsUnique = true},
				new IndexDefinition("fcmpbcentrytemplate2",new ColumnDefinition[]{colfcpbclistnum},DbSpace.Index ){IsUnique = false},
			};
			// The table, its indexes and their storage all use DbSpace.Index, under the named
			// schema.
			return new TableDefinition("fcmpbcentrytemplate", new ColumnDefinition[] { colfcpbcentrynum,colfctitle,colfccategory,colfcpbclistnum,colfcduedays,colfcdescriptionnum,colfcmnotenum,colfcentitynum,colfccompanynum,colpreparerusernum,colreviewerusernum,colreviewer2usernum,colstatus,colflags,colfcpbcauditorid,colfccreatedfrom }, indexes, DbSpace.Index, typeof(fcmpbcentrytemplate), schemaName: "dranerel");
		}

		public fcmpbcentrytemplate() {}

		/// <summary>
		/// Assigns a key only when fcpbcentrynum is 0. A caller that has already set a key, whether
		/// 42 or even a negative value, keeps it. Calling this twice generates at most one key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (fcpbcentrynum == 0)
			{
				// The generated key goes through the property setter, so it travels the same
				// setFieldIfDifferent path as any other assignment.
				fcpbcentrynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCPBCEntryNum);
			}
		}

		/// <summary>
		/// Always false, so key assignment is left to the standard path and not to a custom scheme.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion // Methods
	}
}
