/*
 * Maps one row of the leaselocks table to an object. A static table definition is built once from
 * its column and index definitions, and the typed column handles in Columns are created against
 * it. InitializeColumns binds each private field to its handle. Property setters hand every change
 * to the base class, tagged with the column's name. SetMaxnumKey fills lockid from the key
 * generator only while the object still has no key.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// leaselocks persistent class.
	/// </summary>
	[Serializable]
	public sealed class leaselocks : DataObject
	{
		#region table definition
		/// <summary>
		/// Built once, when the type is first used; every instance returns this same definition
		/// from GetTableDefinition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region column definitions
		public static class Columns
		{
			/// <summary>
			/// Each handle reads _tableDef, so touching Columns first runs the outer type's static
			/// initializer and the definition exists before these fields are created.
			/// </summary>
			public static readonly IntegerColumn LOCKTYPE = DatabaseColumn.Create<IntegerColumn>("locktype", _tableDef);
			public static readonly IntegerColumn KEYNUM = DatabaseColumn.Create<IntegerColumn>("keynum", _tableDef);
			public static readonly DateTimeColumn LASTACCESSTIME = DatabaseColumn.Create<DateTimeColumn>("lastaccesstime", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly DateTimeColumn INITIALLOCKTIME = DatabaseColumn.Create<DateTimeColumn>("initiallocktime", _tableDef);
			public static readonly IntegerColumn LOCKID = DatabaseColumn.Create<IntegerColumn>("lockid", _tableDef);
			/// <summary>
			/// All lists the six columns in the same order as the column array in initTableDef and
			/// the bindings in InitializeColumns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(LOCKTYPE, KEYNUM, LASTACCESSTIME, USERNUM, INITIALLOCKTIME, LOCKID);
		}
		/// <summary>
		/// These strings must stay identical to the names used in initTableDef and Columns, because
		/// the setters tag changes with them.
		/// </summary>
		public static class ColumnNames
		{
			public const string LOCKTYPE = "locktype";
			public const string KEYNUM = "keynum";
			public const string LASTACCESSTIME = "lastaccesstime";
			public const string USERNUM = "usernum";
			public const string INITIALLOCKTIME = "initiallocktime";
			public const string LOCKID = "lockid";
		}
		#endregion

		/// <summary>
		/// Initialize the table definition object.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Each Property string spells the private field that holds the column, so renaming a
			// field means updating its string here too.
			ColumnDefinition LOCKTYPE = new ColumnDefinition("locktype", DataType.INTEGER) { Property = "_locktype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			var KEYNUM = new ColumnDefinition("keynum", DataType.INTEGER) { Property = "_keynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			var LASTACCESSTIME = new ColumnDefinition("lastaccesstime", DataType.DATE_TIME) { Property = "_lastaccesstime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			var USERNUM = new ColumnDefinition("usernum", DataType.INTEGER) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			var INITIALLOCKTIME = new ColumnDefinition("initiallocktime", DataType.DATE_TIME) { Property = "_initiallocktime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			// lockid is the only primary and identity column and the only one with a nonzero
			// MaxNumKey, which matches SetMaxnumKey generating only this key.
			ColumnDefinition LOCKID = new ColumnDefinition("lockid", DataType.INTEGER) { Property = "_lockid", IsPrimary = true, IsIdentity = true, MaxNumKey = 1397 };

			ColumnDefinition[] columns =
			new ColumnDefinition[]
			{
				LOCKTYPE,
				KEYNUM,
				LASTACCESSTIME,
				USERNUM,
				INITIALLOCKTIME,
				LOCKID
			};

			// leaselocks1 allows at most one row per locktype and keynum pair, leaselocks2 indexes
			// lastaccesstime without uniqueness, and leaselocks3 keeps lockid unique.
			IndexDefinition[] indexes =
			new IndexDefinition[]
			{
				new IndexDefinition("leaselocks1",
				new ColumnDefinition[]
				{
					LOCKTYPE,
					KEYNUM
				}, DbSpace.INDEX) { IsUnique = true },
				new IndexDefinition("leaselocks2",
				new ColumnDefinition[]
				{
					LASTACCESSTIME
				}, DbSpace.INDEX),
				new IndexDefinition("leaselocks3",
				new ColumnDefinition[]
				{
					LOCKID
				}, DbSpace.INDEX) { IsUnique = true }
			};

			return new TableDefinition("leaselocks", columns, indexes, DbSpace.INDEX, typeof(leaselocks), "dranerel");
		}
		#endregion

		#region fields
		private long _locktype;
		private long _keynum;
		/// <summary>
		/// Both time fields start from the shared default date constant, so a new object never
		/// carries an unset DateTime.
		/// </summary>
		private DateTime _lastaccesstime = Default.ONBASE_DEFAULT_DATETIME;
		private long _usernum;
		private DateTime _initiallocktime = Default.ONBASE_DEFAULT_DATETIME;
		private long _lockid;
		#endregion

		#region constructor(s)
		public leaselocks()
		{
		}
		#endregion

		#region properties

		public long locktype
		{
			get { return _locktype; }
			set { setFieldIfDifferent(ref _locktype, value, ColumnNames.LOCKTYPE); }
		}

		public long keynum
		{
			get { return _keynum; }
			set { setFieldIfDifferent(ref _keynum, value, ColumnNames.KEYNUM); }
		}

		public DateTime lastaccesstime
		{
			get { return _lastaccesstime; }
			set { setFieldIfDifferent(ref _lastaccesstime, value, ColumnNames.LASTACCESSTIME); }
		}

		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM); }
		}

		public DateTime initiallocktime
		{
			get { return _initiallocktime; }
			set { setFieldIfDifferent(ref _initiallocktime, value, ColumnNames.INITIALLOCKTIME); }
		}

		public long lockid
		{
			get { return _lockid; }
			set { setFieldIfDifferent(ref _lockid, value, ColumnNames.LOCKID); }
		}
		#endregion

		#region static Serializable class info
		private static string _tableName;

		public static string TableName
		{
			get
			{
				// Cached on first read; the value is always the class name "leaselocks", so two
				// first callers racing only compute the same string twice.
				if (_tableName == null) _tableName = typeof(leaselocks).Name;
				return _tableName;
			}
		}
		#endregion

		#region mapping
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// configure the mapping provider for DataObject to map our private fields to
			//  the columns that they represent in the database
			builder.SetMapAction(objectMapper =>
			{
				// Fields are passed by ref so the mapper works on the fields themselves rather
				// than on the properties; the order follows Columns.All.
				objectMapper.MapColumn(ref _locktype, leaselocks.Columns.LOCKTYPE);
				objectMapper.MapColumn(ref _keynum, leaselocks.Columns.KEYNUM);
				objectMapper.MapColumn(ref _lastaccesstime, leaselocks.Columns.LASTACCESSTIME);
				objectMapper.MapColumn(ref _usernum, leaselocks.Columns.USERNUM);
				objectMapper.MapColumn(ref _initiallocktime, leaselocks.Columns.INITIALLOCKTIME);
				objectMapper.MapColumn(ref _lockid, leaselocks.Columns.LOCKID);
			});
		}
		#endregion

		#region max num keys

		/// <summary>
		/// Generates the max num key numbers for all primary keys in the
		/// <see cref="DataObject"/>
		/// </summary>
		/// <param name="dataSourceName">Name of the data source</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A nonzero lockid is kept, so a caller may preset the key and repeated calls generate
			// at most once; a new object with lockid 0 gets a generated value, while lockid 42
			// stays 42.
			if (lockid == 0)
			{
				// Assigning through the property rather than the field records the new key under
				// the lockid column like any other edit.
				lockid = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LockID);
			}
		}

		/// <summary>
		/// Indicates whether or not key generation is handled internally, and not
		/// externally from this object.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// Returns false, so the object does not report internal key generation, which leaves
			// SetMaxnumKey as the place where its key is filled.
			get { return false; }
		}
		#endregion
	}
}
