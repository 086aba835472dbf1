/*
 * Maps one row of the leases table to an object, with the same layout as leaselocks: a static
 * table definition, typed column handles built from it, and private fields bound to those handles.
 * Its key is leasenum rather than lockid. SetMaxnumKey draws leasenum from the key generator under
 * the LeaseNum legacy key only while it is still zero. Every property setter passes the change to
 * the base class with the matching ColumnNames constant.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// leases persistent class.
	/// </summary>
	[Serializable]
	public sealed class leases : DataObject
	{
		#region table definition
		/// <summary>
		/// Built once, when the type is first used, and shared by every instance through
		/// GetTableDefinition.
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
			/// Created against _tableDef, so reading any handle first forces the outer type's
			/// static initializer to build the definition.
			/// </summary>
			public static readonly IntegerColumn LEASENUM = DatabaseColumn.Create<IntegerColumn>("leasenum", _tableDef);
			public static readonly IntegerColumn LOCKTYPE = DatabaseColumn.Create<IntegerColumn>("locktype", _tableDef);
			public static readonly IntegerColumn KEYNUM = DatabaseColumn.Create<IntegerColumn>("keynum", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly DateTimeColumn INITIALLOCKTIME = DatabaseColumn.Create<DateTimeColumn>("initiallocktime", _tableDef);
			public static readonly DateTimeColumn LASTACCESSTIME = DatabaseColumn.Create<DateTimeColumn>("lastaccesstime", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(LEASENUM, LOCKTYPE, KEYNUM, USERNUM, INITIALLOCKTIME, LASTACCESSTIME);
		}
		/// <summary>
		/// Must match the names in initTableDef and Columns exactly, since the setters tag their
		/// changes with these constants.
		/// </summary>
		public static class ColumnNames
		{
			public const string LEASENUM = "leasenum";
			public const string LOCKTYPE = "locktype";
			public const string KEYNUM = "keynum";
			public const string USERNUM = "usernum";
			public const string INITIALLOCKTIME = "initiallocktime";
			public const string LASTACCESSTIME = "lastaccesstime";
		}
		#endregion

		/// <summary>
		/// Initialize the table definition object.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// leasenum is the primary key but, unlike lockid in leaselocks, not an identity
			// column; its MaxNumKey of 1404 is the only nonzero one in this table.
			var LEASENUM = new ColumnDefinition("leasenum", DataType.INTEGER) { Property = "_leasenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1404 };
			var LOCKTYPE = new ColumnDefinition("locktype", DataType.INTEGER) { Property = "_locktype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			var KEYNUM = new ColumnDefinition("keynum", DataType.INTEGER) { Property = "_keynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			var USERNUM = new ColumnDefinition("usernum", DataType.INTEGER) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			var INITIALLOCKTIME = new ColumnDefinition("initiallocktime", DataType.DATE_TIME) { Property = "_initiallocktime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			var LASTACCESSTIME = new ColumnDefinition("lastaccesstime", DataType.DATE_TIME) { Property = "_lastaccesstime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			// The order here is leasenum first, which Columns.All and the InitializeColumns
			// bindings repeat.
			var columns =
			new ColumnDefinition[]
			{
				LEASENUM,
				LOCKTYPE,
				KEYNUM,
				USERNUM,
				INITIALLOCKTIME,
				LASTACCESSTIME
			};

			// leases1 keeps leasenum unique, leases2 allows one row per locktype and keynum pair,
			// and leases3 indexes lastaccesstime without uniqueness.
			IndexDefinition[] indexes =
			new IndexDefinition[]
			{
				new IndexDefinition("leases1",
				new ColumnDefinition[]
				{
					LEASENUM
				}, DbSpace.INDEX) { IsUnique = true },
				new IndexDefinition("leases2",
				new ColumnDefinition[]
				{
					LOCKTYPE,
					KEYNUM
				}, DbSpace.INDEX) { IsUnique = true },
				new IndexDefinition("leases3",
				new ColumnDefinition[]
				{
					LASTACCESSTIME
				}, DbSpace.INDEX)
			};

			// The table and all three of its indexes are placed in DbSpace.INDEX.
			return new TableDefinition("leases", columns, indexes, DbSpace.INDEX, typeof(leases), "dranerel");
		}
		#endregion

		#region fields
		private long _leasenum;
		private long _locktype;
		private long _keynum;
		private long _usernum;
		/// <summary>
		/// New objects start both time columns at the shared default date constant rather than an
		/// unset DateTime.
		/// </summary>
		private DateTime _initiallocktime = Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _lastaccesstime = Default.ONBASE_DEFAULT_DATETIME;
		#endregion

		#region constructor(s)
		public leases()
		{
		}
		#endregion

		#region properties

		public long leasenum
		{
			get { return _leasenum; }
			set { setFieldIfDifferent(ref _leasenum, value, ColumnNames.LEASENUM); }
		}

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

		public DateTime lastaccesstime
		{
			get { return _lastaccesstime; }
			set { setFieldIfDifferent(ref _lastaccesstime, value, ColumnNames.LASTACCESSTIME); }
		}
		#endregion

		#region static Serializable class info
		private static string _tableName;

		public static string TableName
		{
			get
			{
				// Cached on first read; the result is always "leases", so a race between first
				// callers yields the same string.
				if (_tableName == null) _tableName = typeof(leases).Name;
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
				// The ref bindings let the mapper reach the private fields directly; keep one line
				// per column, in the order of Columns.All.
				objectMapper.MapColumn(ref _leasenum, leases.Columns.LEASENUM);
				objectMapper.MapColumn(ref _locktype, leases.Columns.LOCKTYPE);
				objectMapper.MapColumn(ref _keynum, leases.Columns.KEYNUM);
				objectMapper.MapColumn(ref _usernum, leases.Columns.USERNUM);
				objectMapper.MapColumn(ref _initiallocktime, leases.Columns.INITIALLOCKTIME);
				objectMapper.MapColumn(ref _lastaccesstime, leases.Columns.LASTACCESSTIME);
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
			// Only a zero leasenum triggers generation, so a preset key survives and calling this
			// twice draws at most one key, e.g. 0 becomes a generated number while 7 stays 7.
			if (leasenum == 0)
			{
				// Writing through the property tags the new key with the leasenum column name, as
				// a caller's own assignment would.
				leasenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LeaseNum);
			}
		}

		/// <summary>
		/// Indicates whether or not key generation is handled internally, and not
		/// externally from this object.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// Returns false, so the object does not report internal key generation and
			// SetMaxnumKey remains where leasenum is filled.
			get { return false; }
		}
		#endregion
	}
}
