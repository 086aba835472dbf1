/*
 * Maps the mpencoder table: a long key, four text columns and a modification timestamp, each held
 * in a private field behind a property whose setter passes the field and column name to
 * setFieldIfDifferent. The static definition from initTableDef supplies column types, sizes and a
 * unique index on the key, and both GetTableDefinition and the nested Columns descriptors use it.
 * InitializeColumns binds the fields to those descriptors, and SetMaxnumKey fills mpencodernum
 * from KeyGenerator only while it is 0. The mpencoderdevice and mpencoderxdistserver tables have
 * columns of the same name.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;
using Meldanix.ADCU;

namespace FenteLor
{
	[Serializable]
	public sealed class mpencoder : DataObject
	{
		#region Properties
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Key column. A value of 0 means no key has been assigned, and that is the condition
		/// SetMaxnumKey tests.
		/// </summary>
		public long mpencodernum
		{
			get { return _mpencodernum; }
			set
			{
#pragma warning disable CS0618
				setFieldIfDifferent<long>(ref _mpencodernum, value, "mpencodernum");
#pragma warning restore CS0618 
			}
		}
		private long _mpencodernum;

		public string mpencodername
		{
			get { return _mpencodername; }
			set
			{
#pragma warning disable CS0618
				setFieldIfDifferent<string>(ref _mpencodername, value, "mpencodername");
#pragma warning restore CS0618 
			}
		}
		/// <summary>
		/// Text fields start at the shared default string constant. The name column is sized at 50
		/// characters and the website columns at 100.
		/// </summary>
		private string _mpencodername = Default.ONBASE_DEFAULT_STRING;

		public string mpwebsitename
		{
			get { return _mpwebsitename; }
			set
			{
#pragma warning disable CS0618
				setFieldIfDifferent<string>(ref _mpwebsitename, value, "mpwebsitename");
#pragma warning restore CS0618 
			}
		}
		private string _mpwebsitename = Default.ONBASE_DEFAULT_STRING;

		public string mpwebsiteaddress
		{
			get { return _mpwebsiteaddress; }
			set
			{
#pragma warning disable CS0618
				setFieldIfDifferent<string>(ref _mpwebsiteaddress, value, "mpwebsiteaddress");
#pragma warning restore CS0618 
			}
		}
		private string _mpwebsiteaddress = Default.ONBASE_DEFAULT_STRING;

		public string mpwebsitevirtualdir
		{
			get { return _mpwebsitevirtualdir; }
			set
			{
#pragma warning disable CS0618
				setFieldIfDifferent<string>(ref _mpwebsitevirtualdir, value, "mpwebsitevirtualdir");
#pragma warning restore CS0618 
			}
		}
		private string _mpwebsitevirtualdir = Default.ONBASE_DEFAULT_STRING;

		public System.DateTime datemodified
		{
			get { return _datemodified; }
			set
			{
#pragma warning disable CS0618
				setFieldIfDifferent<DateTime>(ref _datemodified, value, "datemodified");
#pragma warning restore CS0618 
			}
		}
		/// <summary>
		/// Starts at the shared default date constant. No code in this class refreshes it when
		/// other properties change.
		/// </summary>
		private DateTime _datemodified = Default.ONBASE_DEFAULT_DATETIME;

		#endregion // Properties


		#region Member Variables
		/// <summary>
		/// Caches the type name, "mpencoder", which matches the table name passed in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(mpencoder).Name;
				}
				return _tableName;
			}
		}

		private static string _tableName;
		#endregion // Member Variables


		#region Constructors
		public mpencoder()
		{
		}

		#endregion // Constructors


		#region Methods
		/// <summary>
		/// The lambda captures ref access to the six fields, so the mapper can read and write them
		/// directly. The pairing follows the column order of initTableDef.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
#pragma warning disable CS0618 // Type member is obsolete
				objectMapper.MapColumn(ref _mpencodernum, Columns.MPENCODERNUM);
				objectMapper.MapColumn(ref _mpencodername, Columns.MPENCODERNAME);
				objectMapper.MapColumn(ref _mpwebsitename, Columns.MPWEBSITENAME);
				objectMapper.MapColumn(ref _mpwebsiteaddress, Columns.MPWEBSITEADDRESS);
				objectMapper.MapColumn(ref _mpwebsitevirtualdir, Columns.MPWEBSITEVIRTUALDIR);
				objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
#pragma warning restore CS0618 // Type member is obsolete
			});
		}

		/// <summary>
		/// Reading any descriptor first runs mpencoder's static field initializers, so _tableDef is
		/// built before it is passed in here. DATEMODIFIED uses DateTimeColumn to match the
		/// DATETIME definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn MPENCODERNUM = DatabaseColumn.Create<IntegerColumn>("mpencodernum", mpencoder._tableDef);
			public static readonly CharColumn MPENCODERNAME = DatabaseColumn.Create<CharColumn>("mpencodername", mpencoder._tableDef);
			public static readonly CharColumn MPWEBSITENAME = DatabaseColumn.Create<CharColumn>("mpwebsitename", mpencoder._tableDef);
			public static readonly CharColumn MPWEBSITEADDRESS = DatabaseColumn.Create<CharColumn>("mpwebsiteaddress", mpencoder._tableDef);
			public static readonly CharColumn MPWEBSITEVIRTUALDIR = DatabaseColumn.Create<CharColumn>("mpwebsitevirtualdir", mpencoder._tableDef);
			public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>("datemodified", mpencoder._tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(MPENCODERNUM, MPENCODERNAME, MPWEBSITENAME, MPWEBSITEADDRESS, MPWEBSITEVIRTUALDIR, DATEMODIFIED);
		}

		/// <summary>
		/// Constants, so using them does not trigger the static table setup.
		/// </summary>
		public static class ColumnNames
		{
			public const string MPENCODERNUM = "mpencodernum";
			public const string MPENCODERNAME = "mpencodername";
			public const string MPWEBSITENAME = "mpwebsitename";
			public const string MPWEBSITEADDRESS = "mpwebsiteaddress";
			public const string MPWEBSITEVIRTUALDIR = "mpwebsitevirtualdir";
			public const string DATEMODIFIED = "datemodified";
		}


		/// <summary>
		/// With a fresh object, mpencodernum is 0, so a key is requested for dataSourceName and
		/// stored through the setter. A key that is already nonzero, for example one loaded or set
		/// by the caller, is kept as it is.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (mpencodernum == 0)
			{
				mpencodernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MPEncoderNum);
			}
		}

		public override bool UseNonStandardKeyGeneration => false;

		#endregion // Methods


		#region Initialize Table Definition
		// Reduces need to boilerplate this code
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Property holds each backing field's identifier as text and must be kept in step if a
		/// field is renamed. CHAR columns take a length argument; INTEGER and DATETIME do not.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[6];
			columnDefinitions[0] = new ColumnDefinition("mpencodernum",Meldanix.Data.DataType.INTEGER);
			columnDefinitions[0].Property="_mpencodernum";
			columnDefinitions[0].IsPrimary=true;
			columnDefinitions[0].IsIdentity=false;
			// As in mpdistserver, only the key column has a nonzero MaxNumKey, though the value
			// differs from that table's.
			columnDefinitions[0].MaxNumKey=860;
			columnDefinitions[1] = new ColumnDefinition("mpencodername",Meldanix.Data.DataType.CHAR,50);
			columnDefinitions[1].Property="_mpencodername";
			columnDefinitions[1].IsPrimary=false;
			columnDefinitions[1].IsIdentity=false;
			columnDefinitions[1].MaxNumKey=0;
			columnDefinitions[2] = new ColumnDefinition("mpwebsitename",Meldanix.Data.DataType.CHAR,100);
			columnDefinitions[2].Property="_mpwebsitename";
			columnDefinitions[2].IsPrimary=false;
			columnDefinitions[2].IsIdentity=false;
			columnDefinitions[2].MaxNumKey=0;
			columnDefinitions[3] = new ColumnDefinition("mpwebsiteaddress",Meldanix.Data.DataType.CHAR,100);
			columnDefinitions[3].Property="_mpwebsiteaddress";
			columnDefinitions[3].IsPrimary=false;
			columnDefinitions[3].IsIdentity=false;
			columnDefinitions[3].MaxNumKey=0;
			columnDefinitions[4] = new ColumnDefinition("mpwebsitevirtualdir",Meldanix.Data.DataType.CHAR,100);
			columnDefinitions[4].Property="_mpwebsitevirtualdir";
			columnDefinitions[4].IsPrimary=false;
			columnDefinitions[4].IsIdentity=false;
			columnDefinitions[4].MaxNumKey=0;
			columnDefinitions[5] = new ColumnDefinition("datemodified",Meldanix.Data.DataType.DATETIME);
			columnDefinitions[5].Property="_datemodified";
			columnDefinitions[5].IsPrimary=false;
			columnDefinitions[5].IsIdentity=false;
			columnDefinitions[5].MaxNumKey=0;
			DbSpace DefaultDbSpace = DbSpace.Default;
			IndexDefinition[] indexDefinitions = new IndexDefinition[1];
			// Unique index on the key column alone, so no two encoders can share a mpencodernum.
			indexDefinitions[0] = new IndexDefinition("mpencoder1",new ColumnDefinition[]{columnDefinitions[0]},DefaultDbSpace);
			indexDefinitions[0].IsUnique=true;
			return new TableDefinition("mpencoder",columnDefinitions,indexDefinitions,DefaultDbSpace,typeof(mpencoder),"dranerel");
		}
		#endregion // Initialize Table Definition
	}
}
