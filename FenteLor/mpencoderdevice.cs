/*
 * Maps the mpencoderdevice table, in which each row is a device linked by mpencodernum to an
 * encoder. The row holds a generated key, a name, a long path and a source type. Setters pass the
 * field and column name to setFieldIfDifferent. The static definition from initTableDef drives
 * GetTableDefinition and the Columns descriptors, and InitializeColumns binds fields to those
 * descriptors. SetMaxnumKey assigns mpencodrdevicenum from KeyGenerator only while it is 0.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;
using Meldanix.ADCU;

namespace FenteLor
{
	[Serializable]
	public sealed class mpencoderdevice : DataObject
	{
		#region Properties
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// The key column is spelled mpencodrdevicenum in every place it appears: the setter,
		/// Columns, ColumnNames and initTableDef. Changing the spelling in only one of them would
		/// break the match.
		/// </summary>
		public long mpencodrdevicenum
		{
			get { return _mpencodrdevicenum; }
			set
			{
#pragma warning disable CS0618
				setFieldIfDifferent<long>(ref _mpencodrdevicenum, value, "mpencodrdevicenum");
#pragma warning restore CS0618 
			}
		}
		private long _mpencodrdevicenum;

		/// <summary>
		/// Holds an mpencoder key; initTableDef gives this column its own index, mpencoderdevice2.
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

		public string mpdevicename
		{
			get { return _mpdevicename; }
			set
			{
#pragma warning disable CS0618
				setFieldIfDifferent<string>(ref _mpdevicename, value, "mpdevicename");
#pragma warning restore CS0618 
			}
		}
		private string _mpdevicename = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// The only VARCHAR column in these tables, defined with length 64000 and mapped through a
		/// VarcharColumn rather than a CharColumn.
		/// </summary>
		public string mpdevicepath
		{
			get { return _mpdevicepath; }
			set
			{
#pragma warning disable CS0618
				setFieldIfDifferent<string>(ref _mpdevicepath, value, "mpdevicepath");
#pragma warning restore CS0618 
			}
		}
		private string _mpdevicepath = Default.ONBASE_DEFAULT_STRING;

		public long mpsourcetype
		{
			get { return _mpsourcetype; }
			set
			{
#pragma warning disable CS0618
				setFieldIfDifferent<long>(ref _mpsourcetype, value, "mpsourcetype");
#pragma warning restore CS0618 
			}
		}
		private long _mpsourcetype;

		#endregion // Properties


		#region Member Variables
		/// <summary>
		/// Caches the type name, "mpencoderdevice", which matches the table name in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(mpencoderdevice).Name;
				}
				return _tableName;
			}
		}

		private static string _tableName;
		#endregion // Member Variables


		#region Constructors
		public mpencoderdevice()
		{
		}

		#endregion // Constructors


		#region Methods
		/// <summary>
		/// Binds the five fields by reference, in the column order of initTableDef.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
#pragma warning disable CS0618 // Type member is obsolete
				objectMapper.MapColumn(ref _mpencodrdevicenum, Columns.MPENCODRDEVICENUM);
				objectMapper.MapColumn(ref _mpencodernum, Columns.MPENCODERNUM);
				objectMapper.MapColumn(ref _mpdevicename, Columns.MPDEVICENAME);
				objectMapper.MapColumn(ref _mpdevicepath, Columns.MPDEVICEPATH);
				objectMapper.MapColumn(ref _mpsourcetype, Columns.MPSOURCETYPE);
#pragma warning restore CS0618 // Type member is obsolete
			});
		}

		/// <summary>
		/// Creating these descriptors reads _tableDef, and that read runs mpencoderdevice's static
		/// initializer first. The descriptor type per column matches its definition: Integer, Char
		/// or Varchar.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn MPENCODRDEVICENUM = DatabaseColumn.Create<IntegerColumn>("mpencodrdevicenum", mpencoderdevice._tableDef);
			public static readonly IntegerColumn MPENCODERNUM = DatabaseColumn.Create<IntegerColumn>("mpencodernum", mpencoderdevice._tableDef);
			public static readonly CharColumn MPDEVICENAME = DatabaseColumn.Create<CharColumn>("mpdevicename", mpencoderdevice._tableDef);
			public static readonly VarcharColumn MPDEVICEPATH = DatabaseColumn.Create<VarcharColumn>("mpdevicepath", mpencoderdevice._tableDef);
			public static readonly IntegerColumn MPSOURCETYPE = DatabaseColumn.Create<IntegerColumn>("mpsourcetype", mpencoderdevice._tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(MPENCODRDEVICENUM, MPENCODERNUM, MPDEVICENAME, MPDEVICEPATH, MPSOURCETYPE);
		}

		public static class ColumnNames
		{
			public const string MPENCODRDEVICENUM = "mpencodrdevicenum";
			public const string MPENCODERNUM = "mpencodernum";
			public const string MPDEVICENAME = "mpdevicename";
			public const string MPDEVICEPATH = "mpdevicepath";
			public const string MPSOURCETYPE = "mpsourcetype";
		}


		/// <summary>
		/// A new device has a key of 0 and gets one generated for dataSourceName; a nonzero key is
		/// left untouched, so calling this again does not replace it.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (mpencodrdevicenum == 0)
			{
				mpencodrdevicenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MPEncoderDeviceNum);
			}
		}

		public override bool UseNonStandardKeyGeneration => false;

		#endregion // Methods


		#region Initialize Table Definition
		// Reduces need to boilerplate this code
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Property must hold each backing field's exact identifier. Only the key column is primary
		/// with a nonzero MaxNumKey.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[5];
			columnDefinitions[0] = new ColumnDefinition("mpencodrdevicenum",Meldanix.Data.DataType.INTEGER);
			columnDefinitions[0].Property="_mpencodrdevicenum";
			columnDefinitions[0].IsPrimary=true;
			columnDefinitions[0].IsIdentity=false;
			columnDefinitions[0].MaxNumKey=859;
			columnDefinitions[1] = new ColumnDefinition("mpencodernum",Meldanix.Data.DataType.INTEGER);
			columnDefinitions[1].Property="_mpencodernum";
			columnDefinitions[1].IsPrimary=false;
			columnDefinitions[1].IsIdentity=false;
			columnDefinitions[1].MaxNumKey=0;
			columnDefinitions[2] = new ColumnDefinition("mpdevicename",Meldanix.Data.DataType.CHAR,250);
			columnDefinitions[2].Property="_mpdevicename";
			columnDefinitions[2].IsPrimary=false;
			columnDefinitions[2].IsIdentity=false;
			columnDefinitions[2].MaxNumKey=0;
			columnDefinitions[3] = new ColumnDefinition("mpdevicepath",Meldanix.Data.DataType.VARCHAR,64000);
			columnDefinitions[3].Property="_mpdevicepath";
			columnDefinitions[3].IsPrimary=false;
			columnDefinitions[3].IsIdentity=false;
			columnDefinitions[3].MaxNumKey=0;
			columnDefinitions[4] = new ColumnDefinition("mpsourcetype",Meldanix.Data.DataType.INTEGER);
			columnDefinitions[4].Property="_mpsourcetype";
			columnDefinitions[4].IsPrimary=false;
			columnDefinitions[4].IsIdentity=false;
			columnDefinitions[4].MaxNumKey=0;
			DbSpace DefaultDbSpace = DbSpace.Default;
			IndexDefinition[] indexDefinitions = new IndexDefinition[2];
			indexDefinitions[0] = new IndexDefinition("mpencoderdevice1",new ColumnDefinition[]{columnDefinitions[0]},DefaultDbSpace);
			indexDefinitions[0].IsUnique=true;
			// A second index on mpencodernum alone, with IsUnique not set, so only the first index
			// is marked unique here.
			indexDefinitions[1] = new IndexDefinition("mpencoderdevice2",new ColumnDefinition[]{columnDefinitions[1]},DefaultDbSpace);
			return new TableDefinition("mpencoderdevice",columnDefinitions,indexDefinitions,DefaultDbSpace,typeof(mpencoderdevice),"dranerel");
		}
		#endregion // Initialize Table Definition
	}
}
