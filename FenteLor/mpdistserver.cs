/*
 * Maps one row of the mpdistserver table onto an object with seven private fields, each behind a
 * property whose setter passes the field by reference and its column name to setFieldIfDifferent.
 * A static TableDefinition is built once by initTableDef and holds the column types and sizes plus
 * a unique index on the key. GetTableDefinition returns that definition, and the nested Columns
 * descriptors are created against it. InitializeColumns binds each field to its descriptor.
 * SetMaxnumKey fills mpdistservernum from KeyGenerator only while it is still 0.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class mpdistserver : DataObject
	{
		#region Properties
		/// <summary>
		/// Returns the shared static definition rather than building a new one, so every instance
		/// reports the same object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// The string given as the last argument must match the column name used in Columns,
		/// ColumnNames and initTableDef; the same holds for every property below.
		/// </summary>
		public long mpdistservernum
		{
			get { return _mpdistservernum; }
			set
			{
#pragma warning disable CS0618
				setFieldIfDifferent<long>(ref _mpdistservernum, value, "mpdistservernum");
#pragma warning restore CS0618 
			}
		}
		private long _mpdistservernum;

		public string mpdistservername
		{
			get { return _mpdistservername; }
			set
			{
#pragma warning disable CS0618
				setFieldIfDifferent<string>(ref _mpdistservername, value, "mpdistservername");
#pragma warning restore CS0618 
			}
		}
		/// <summary>
		/// String fields start at the shared default string constant rather than null. initTableDef
		/// sizes the name column at 50 characters and the address and directory columns at 100.
		/// </summary>
		private string _mpdistservername = Default.ONBASE_DEFAULT_STRING;

		public string mpappserveraddress
		{
			get { return _mpappserveraddress; }
			set
			{
#pragma warning disable CS0618
				setFieldIfDifferent<string>(ref _mpappserveraddress, value, "mpappserveraddress");
#pragma warning restore CS0618 
			}
		}
		private string _mpappserveraddress = Default.ONBASE_DEFAULT_STRING;

		public string mpcdnaddress
		{
			get { return _mpcdnaddress; }
			set
			{
#pragma warning disable CS0618
				setFieldIfDifferent<string>(ref _mpcdnaddress, value, "mpcdnaddress");
#pragma warning restore CS0618 
			}
		}
		private string _mpcdnaddress = Default.ONBASE_DEFAULT_STRING;

		public string mpcdnvirtualdir
		{
			get { return _mpcdnvirtualdir; }
			set
			{
#pragma warning disable CS0618
				setFieldIfDifferent<string>(ref _mpcdnvirtualdir, value, "mpcdnvirtualdir");
#pragma warning restore CS0618 
			}
		}
		private string _mpcdnvirtualdir = Default.ONBASE_DEFAULT_STRING;

		public long seqnum
		{
			get { return _seqnum; }
			set
			{
#pragma warning disable CS0618
				setFieldIfDifferent<long>(ref _seqnum, value, "seqnum");
#pragma warning restore CS0618 
			}
		}
		private long _seqnum;

		public long flags
		{
			get { return _flags; }
			set
			{
#pragma warning disable CS0618
				setFieldIfDifferent<long>(ref _flags, value, "flags");
#pragma warning restore CS0618 
			}
		}
		private long _flags;

		#endregion // Properties


		#region Member Variables
		/// <summary>
		/// Computed on first read from the type name, which gives "mpdistserver", the same text
		/// initTableDef passes as the table name; later reads return the cached string.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(mpdistserver).Name;
				}
				return _tableName;
			}
		}

		private static string _tableName;
		#endregion // Member Variables


		#region Constructors
		public mpdistserver()
		{
		}

		#endregion // Constructors


		#region Methods
		/// <summary>
		/// Registers a map action instead of mapping at once. The lambda keeps ref access to this
		/// instance's fields, so the mapper can read and write them directly. Each field is paired
		/// with the Columns descriptor of the same column, in the order initTableDef lists them.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
#pragma warning disable CS0618 // Type member is obsolete
				objectMapper.MapColumn(ref _mpdistservernum, Columns.MPDISTSERVERNUM);
				objectMapper.MapColumn(ref _mpdistservername, Columns.MPDISTSERVERNAME);
				objectMapper.MapColumn(ref _mpappserveraddress, Columns.MPAPPSERVERADDRESS);
				objectMapper.MapColumn(ref _mpcdnaddress, Columns.MPCDNADDRESS);
				objectMapper.MapColumn(ref _mpcdnvirtualdir, Columns.MPCDNVIRTUALDIR);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
#pragma warning restore CS0618 // Type member is obsolete
			});
		}

		/// <summary>
		/// Reading any field here first forces mpdistserver's static field initializers to run, so
		/// _tableDef is already built when these descriptors are created against it. All bundles
		/// the seven columns in table order.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn MPDISTSERVERNUM = DatabaseColumn.Create<IntegerColumn>("mpdistservernum", mpdistserver._tableDef);
			public static readonly CharColumn MPDISTSERVERNAME = DatabaseColumn.Create<CharColumn>("mpdistservername", mpdistserver._tableDef);
			public static readonly CharColumn MPAPPSERVERADDRESS = DatabaseColumn.Create<CharColumn>("mpappserveraddress", mpdistserver._tableDef);
			public static readonly CharColumn MPCDNADDRESS = DatabaseColumn.Create<CharColumn>("mpcdnaddress", mpdistserver._tableDef);
			public static readonly CharColumn MPCDNVIRTUALDIR = DatabaseColumn.Create<CharColumn>("mpcdnvirtualdir", mpdistserver._tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", mpdistserver._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", mpdistserver._tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(MPDISTSERVERNUM, MPDISTSERVERNAME, MPAPPSERVERADDRESS, MPCDNADDRESS, MPCDNVIRTUALDIR, SEQNUM, FLAGS);
		}

		/// <summary>
		/// These are compile-time constants, so code can use the column names as text without
		/// running the static initializer that builds _tableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string MPDISTSERVERNUM = "mpdistservernum";
			public const string MPDISTSERVERNAME = "mpdistservername";
			public const string MPAPPSERVERADDRESS = "mpappserveraddress";
			public const string MPCDNADDRESS = "mpcdnaddress";
			public const string MPCDNVIRTUALDIR = "mpcdnvirtualdir";
			public const string SEQNUM = "seqnum";
			public const string FLAGS = "flags";
		}


		/// <summary>
		/// Assigns a key only when none is set. A fresh object holds 0, so the first call asks
		/// KeyGenerator for a key for the given data source; if the key is already, say, 5, the
		/// call changes nothing. The assignment goes through the property setter, not the field.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (mpdistservernum == 0)
			{
				mpdistservernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MPDistributionServerNum);
			}
		}

		public override bool UseNonStandardKeyGeneration => false;

		#endregion // Methods


		#region Initialize Table Definition
		// Reduces need to boilerplate this code
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Runs once, through the static field initializer. Each ColumnDefinition ties a column
		/// name and type, plus a length for CHAR, to the backing field named in Property. That text
		/// must match the field's identifier exactly, so renaming a field means updating it here as
		/// well.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[7];
			columnDefinitions[0] = new ColumnDefinition("mpdistservernum",Meldanix.Data.DataType.INTEGER);
			columnDefinitions[0].Property="_mpdistservernum";
			columnDefinitions[0].IsPrimary=true;
			columnDefinitions[0].IsIdentity=false;
			// Only the primary key column carries a nonzero MaxNumKey; every other column here
			// sets 0.
			columnDefinitions[0].MaxNumKey=862;
			columnDefinitions[1] = new ColumnDefinition("mpdistservername",Meldanix.Data.DataType.CHAR,50);
			columnDefinitions[1].Property="_mpdistservername";
			columnDefinitions[1].IsPrimary=false;
			columnDefinitions[1].IsIdentity=false;
			columnDefinitions[1].MaxNumKey=0;
			columnDefinitions[2] = new ColumnDefinition("mpappserveraddress",Meldanix.Data.DataType.CHAR,100);
			columnDefinitions[2].Property="_mpappserveraddress";
			columnDefinitions[2].IsPrimary=false;
			columnDefinitions[2].IsIdentity=false;
			columnDefinitions[2].MaxNumKey=0;
			columnDefinitions[3] = new ColumnDefinition("mpcdnaddress",Meldanix.Data.DataType.CHAR,100);
			columnDefinitions[3].Property="_mpcdnaddress";
			columnDefinitions[3].IsPrimary=false;
			columnDefinitions[3].IsIdentity=false;
			columnDefinitions[3].MaxNumKey=0;
			columnDefinitions[4] = new ColumnDefinition("mpcdnvirtualdir",Meldanix.Data.DataType.CHAR,100);
			columnDefinitions[4].Property="_mpcdnvirtualdir";
			columnDefinitions[4].IsPrimary=false;
			columnDefinitions[4].IsIdentity=false;
			columnDefinitions[4].MaxNumKey=0;
			columnDefinitions[5] = new ColumnDefinition("seqnum",Meldanix.Data.DataType.INTEGER);
			columnDefinitions[5].Property="_seqnum";
			columnDefinitions[5].IsPrimary=false;
			columnDefinitions[5].IsIdentity=false;
			columnDefinitions[5].MaxNumKey=0;
			columnDefinitions[6] = new ColumnDefinition("flags",Meldanix.Data.DataType.INTEGER);
			columnDefinitions[6].Property="_flags";
			columnDefinitions[6].IsPrimary=false;
			columnDefinitions[6].IsIdentity=false;
			columnDefinitions[6].MaxNumKey=0;
			DbSpace DefaultDbSpace = DbSpace.Default;
			IndexDefinition[] indexDefinitions = new IndexDefinition[1];
			// Single-column index on the key, marked unique so two rows cannot share a
			// mpdistservernum.
			indexDefinitions[0] = new IndexDefinition("mpdistserver1",new ColumnDefinition[]{columnDefinitions[0]},DefaultDbSpace);
			indexDefinitions[0].IsUnique=true;
			// The table name here must agree with TableName, and the column names must agree with
			// the setters and Columns.
			return new TableDefinition("mpdistserver",columnDefinitions,indexDefinitions,DefaultDbSpace,typeof(mpdistserver),"dranerel");
		}
		#endregion // Initialize Table Definition
	}
}
