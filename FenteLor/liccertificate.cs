/*
 * Maps one row of the liccertificate table to an object, in the same shape as the lease classes.
 * The difference is a long certificate text column, a fixed-width dbvalid column and no indexes.
 * The table sits in DbSpace.SYSTEM. Its key, liccertificatenum, is drawn from the key generator
 * under the Certificate legacy key when it is still zero. A column shares the class name, so its
 * property carries a trailing underscore while its field, column handle and name constant do not.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// liccertificate persistent class.
	/// </summary>
	[Serializable]
	public sealed class liccertificate : DataObject
	{
		#region table definition
		/// <summary>
		/// Built once, on first use of the type, and returned to every instance by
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
			/// Each handle is created against _tableDef, so the first read of Columns runs the
			/// outer static initializer before these fields exist.
			/// </summary>
			public static readonly IntegerColumn LICCERTIFICATENUM = DatabaseColumn.Create<IntegerColumn>("liccertificatenum", _tableDef);
			/// <summary>
			/// The handle keeps the plain column name; only the property is renamed to
			/// liccertificate_.
			/// </summary>
			public static readonly VarcharColumn LICCERTIFICATE = DatabaseColumn.Create<VarcharColumn>("liccertificate", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly CharColumn DBVALID = DatabaseColumn.Create<CharColumn>("dbvalid", _tableDef);
			public static readonly DateTimeColumn INSTALLDATE = DatabaseColumn.Create<DateTimeColumn>("installdate", _tableDef);
			public static readonly IntegerColumn LICENSETYPE = DatabaseColumn.Create<IntegerColumn>("licensetype", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(LICCERTIFICATENUM, LICCERTIFICATE, FLAGS, DBVALID, INSTALLDATE, LICENSETYPE);
		}
		/// <summary>
		/// These constants must equal the names in initTableDef and Columns, since the setters
		/// record changes under them.
		/// </summary>
		public static class ColumnNames
		{
			public const string LICCERTIFICATENUM = "liccertificatenum";
			public const string LICCERTIFICATE = "liccertificate";
			public const string FLAGS = "flags";
			public const string DBVALID = "dbvalid";
			public const string INSTALLDATE = "installdate";
			public const string LICENSETYPE = "licensetype";
		}
		#endregion

		/// <summary>
		/// Initialize the table definition object.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// liccertificatenum is the only primary key and the only column with a nonzero
			// MaxNumKey (153), so it is the one field SetMaxnumKey fills.
			var LICCERTIFICATENUM = new ColumnDefinition("liccertificatenum", DataType.INTEGER) { Property = "_liccertificatenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 153 };
			// The certificate text is declared as VARCHAR of length 64000, while dbvalid on the
			// next line is CHAR of length 50.
			var LICCERTIFICATE = new ColumnDefinition("liccertificate", DataType.VARCHAR, 64000) { Property = "_liccertificate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			var FLAGS = new ColumnDefinition("flags", DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			var DBVALID = new ColumnDefinition("dbvalid", DataType.CHAR, 50) { Property = "_dbvalid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			var INSTALLDATE = new ColumnDefinition("installdate", DataType.DATE_TIME) { Property = "_installdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			var LICENSETYPE = new ColumnDefinition("licensetype", DataType.INTEGER) { Property = "_licensetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			var columns =
			new ColumnDefinition[]
			{
				LICCERTIFICATENUM,
				LICCERTIFICATE,
				FLAGS,
				DBVALID,
				INSTALLDATE,
				LICENSETYPE
			};

			// An empty array is passed rather than null, so the definition declares no indexes at
			// all.
			IndexDefinition[] indexes = new IndexDefinition[] { };

			// Unlike the lease tables, which use DbSpace.INDEX, this table is placed in
			// DbSpace.SYSTEM.
			return new TableDefinition("liccertificate", columns, indexes, DbSpace.SYSTEM, typeof(liccertificate), "dranerel");
		}
		#endregion

		#region fields
		private long _liccertificatenum;
		/// <summary>
		/// Both string fields start from the shared default string constant, so a new object does
		/// not hold null for them.
		/// </summary>
		private string _liccertificate = Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private string _dbvalid = Default.ONBASE_DEFAULT_STRING;
		private DateTime _installdate = Default.ONBASE_DEFAULT_DATETIME;
		private long _licensetype;
		#endregion

		#region constructor(s)
		public liccertificate()
		{
		}
		#endregion

		#region properties

		public long liccertificatenum
		{
			get { return _liccertificatenum; }
			// Changes are tagged with the ColumnNames constant, which must match the name used in
			// initTableDef for the key column.
			set { setFieldIfDifferent(ref _liccertificatenum, value, ColumnNames.LICCERTIFICATENUM); }
		}

		/// <summary>
		/// The property carries a trailing underscore because a member cannot share the class's
		/// name; its change is recorded under the column name "liccertificate".
		/// </summary>
		public string liccertificate_
		{
			get { return _liccertificate; }
			// This literal equals ColumnNames.LICCERTIFICATE; change both together or the recorded
			// column name will no longer match the table definition.
			set { setFieldIfDifferent(ref _liccertificate, value, "liccertificate"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
		}

		public string dbvalid
		{
			get { return _dbvalid; }
			set { setFieldIfDifferent(ref _dbvalid, value, ColumnNames.DBVALID); }
		}

		public DateTime installdate
		{
			get { return _installdate; }
			set { setFieldIfDifferent(ref _installdate, value, ColumnNames.INSTALLDATE); }
		}

		public long licensetype
		{
			get { return _licensetype; }
			set { setFieldIfDifferent(ref _licensetype, value, ColumnNames.LICENSETYPE); }
		}
		#endregion

		#region static Serializable class info
		private static string _tableName;

		public static string TableName
		{
			get
			{
				// Cached on first read; the value is always "liccertificate", so two first callers
				// can only store the same string.
				if (_tableName == null) _tableName = typeof(liccertificate).Name;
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
				objectMapper.MapColumn(ref _liccertificatenum, liccertificate.Columns.LICCERTIFICATENUM);
				// Binds the liccertificate column to _liccertificate, the field behind
				// liccertificate_, passed by ref like every other binding here.
				objectMapper.MapColumn(ref _liccertificate, liccertificate.Columns.LICCERTIFICATE);
				objectMapper.MapColumn(ref _flags, liccertificate.Columns.FLAGS);
				objectMapper.MapColumn(ref _dbvalid, liccertificate.Columns.DBVALID);
				objectMapper.MapColumn(ref _installdate, liccertificate.Columns.INSTALLDATE);
				objectMapper.MapColumn(ref _licensetype, liccertificate.Columns.LICENSETYPE);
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
			// A nonzero key is left alone, so a caller's preset value survives and repeated calls
			// generate at most once; 0 becomes a generated key, 5 stays 5.
			if (liccertificatenum == 0)
			{
				// The key is fetched into a local first and then assigned through the property, so
				// the change is recorded under the key column's name.
				var tempLiccertificatenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.Certificate);
				liccertificatenum = tempLiccertificatenum;
			}
		}

		/// <summary>
		/// Indicates whether or not key generation is handled internally, and not
		/// externally from this object.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// Returns false, so the object does not report internal key generation and relies on
			// SetMaxnumKey for its key.
			get { return false; }
		}
		#endregion
	}
}
