/*
 * Represents one row of the mpprovider table as a serializable DataObject. Nine private fields
 * hold the values, each property writes through setFieldIfDifferent, and the map action registered
 * in InitializeColumns binds each field by reference to its column object. The static table
 * definition is built once by initTableDef when the type initializes, and both GetTableDefinition
 * and the nested Columns class read it, so it has to exist before any column object is created.
 * SetMaxnumKey fills a zero provider number from a legacy key series and leaves a nonzero number
 * as it is.
 */
using System;
using FenteLor.Common;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
	/// <summary>
	/// Standard data object for mpprovider
	/// </summary>
	[Serializable]
	public sealed class mpprovider : DataObject
	{
		/// <summary>
		/// The provider number is the primary key and the only column of the unique index; it
		/// starts at zero, which SetMaxnumKey reads as not yet assigned.
		/// </summary>
		private long _mpprovidernum;
		/// <summary>
		/// Text fields default to the shared default string so an unset value is never null when
		/// saved.
		/// </summary>
		private string _mpprovidername = Default.ONBASE_DEFAULT_STRING;
		private string _mpauthname = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// The password and init vector values are held as ordinary strings in CHAR(255) columns;
		/// this class applies no encoding of its own, so whatever the caller assigns is what gets
		/// mapped.
		/// </summary>
		private string _mppassword = Default.ONBASE_DEFAULT_STRING;
		private string _initvectordata = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// This class stores cryptotype and mpvendor as plain integers and attaches no meaning to
		/// their values.
		/// </summary>
		private long _cryptotype;
		private long _mpvendor;
		private string _mpserviceaddress = Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		/// <summary>
		/// The static table definition is left out of serialized instances and rebuilt per process.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// Returns the shared static definition, so every instance reports the same object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		/// <summary>
		/// The name passed for each column must match a name given in initTableDef, or the lookup
		/// against _tableDef has nothing to resolve to.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// These static columns read _tableDef, so the table definition must be built before
			/// them.
			/// </summary>
			public static readonly IntegerColumn MPPROVIDERNUM = DatabaseColumn.Create<IntegerColumn>("mpprovidernum", _tableDef);
			public static readonly CharColumn MPPROVIDERNAME = DatabaseColumn.Create<CharColumn>("mpprovidername", _tableDef);
			public static readonly CharColumn MPAUTHNAME = DatabaseColumn.Create<CharColumn>("mpauthname", _tableDef);
			public static readonly CharColumn MPPASSWORD = DatabaseColumn.Create<CharColumn>("mppassword", _tableDef);
			public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);
			public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);
			public static readonly IntegerColumn MPVENDOR = DatabaseColumn.Create<IntegerColumn>("mpvendor", _tableDef);
			public static readonly CharColumn MPSERVICEADDRESS = DatabaseColumn.Create<CharColumn>("mpserviceaddress", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All lists the nine columns in the same order as the definitions and the map action.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
			    MPPROVIDERNUM,
			    MPPROVIDERNAME,
			    MPAUTHNAME,
			    MPPASSWORD,
			    INITVECTORDATA,
			    CRYPTOTYPE,
			    MPVENDOR,
			    MPSERVICEADDRESS,
			    FLAGS});
		}
		
		/// <summary>
		/// These repeat the column names as compile-time constants for code that needs a string; a
		/// renamed column has to change here, in Columns and in initTableDef alike.
		/// </summary>
		public static class ColumnNames
		{
			public const string MPPROVIDERNUM = "mpprovidernum";
			public const string MPPROVIDERNAME = "mpprovidername";
			public const string MPAUTHNAME = "mpauthname";
			public const string MPPASSWORD = "mppassword";
			public const string INITVECTORDATA = "initvectordata";
			public const string CRYPTOTYPE = "cryptotype";
			public const string MPVENDOR = "mpvendor";
			public const string MPSERVICEADDRESS = "mpserviceaddress";
			public const string FLAGS = "flags";
		}
		
		#region Properties
		public long mpprovidernum
		{
			get { return _mpprovidernum; }
			// The name passed as a string is what the setter records with the change, so it must
			// keep matching the column name.
			set { setFieldIfDifferent<long>(ref _mpprovidernum, value, "mpprovidernum"); }
		}
		
		public string mpprovidername
		{
			get { return _mpprovidername; }
			set { setFieldIfDifferent<string>(ref _mpprovidername, value, "mpprovidername"); }
		}
		
		public string mpauthname
		{
			get { return _mpauthname; }
			set { setFieldIfDifferent<string>(ref _mpauthname, value, "mpauthname"); }
		}
		
		public string mppassword
		{
			get { return _mppassword; }
			set { setFieldIfDifferent<string>(ref _mppassword, value, "mppassword"); }
		}
		
		public string initvectordata
		{
			get { return _initvectordata; }
			set { setFieldIfDifferent<string>(ref _initvectordata, value, "initvectordata"); }
		}
		
		public long cryptotype
		{
			get { return _cryptotype; }
			set { setFieldIfDifferent<long>(ref _cryptotype, value, "cryptotype"); }
		}
		
		public long mpvendor
		{
			get { return _mpvendor; }
			set { setFieldIfDifferent<long>(ref _mpvendor, value, "mpvendor"); }
		}
		
		public string mpserviceaddress
		{
			get { return _mpserviceaddress; }
			set { setFieldIfDifferent<string>(ref _mpserviceaddress, value, "mpserviceaddress"); }
		}
		
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
		}
		#endregion

		#region Static
		private static string _tableName = null;
		/// <summary>
		/// The name is computed lazily from the type, giving "mpprovider", the same name passed to
		/// TableDefinition; concurrent first calls would each compute that same string.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(mpprovider).Name;
				}
				
				return _tableName;
			}
		}
		#endregion

		/// <summary>
		/// Only the lambda is registered here; it runs later whenever the mapper invokes it,
		/// reading or writing the fields of this particular instance.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				// The mapping order matches the column definitions; every column added there needs
				// a line here.
				objectMapper.MapColumn(ref _mpprovidernum, Columns.MPPROVIDERNUM);
				objectMapper.MapColumn(ref _mpprovidername, Columns.MPPROVIDERNAME);
				objectMapper.MapColumn(ref _mpauthname, Columns.MPAUTHNAME);
				objectMapper.MapColumn(ref _mppassword, Columns.MPPASSWORD);
				objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
				objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
				objectMapper.MapColumn(ref _mpvendor, Columns.MPVENDOR);
				objectMapper.MapColumn(ref _mpserviceaddress, Columns.MPSERVICEADDRESS);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		
		#region Initialization
		/// <summary>
		/// This function sets the maxnum key for any keys set to MAXNUM_KEY.
		/// </summary>
		/// <param name="dataSourceName">The data source for accessing the database.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A key is drawn only while the number is still zero, so saving an existing provider
			// keeps its key.
			if(mpprovidernum == 0)
			{
				// The provider key comes from its own legacy key series for the given data source.
				this.mpprovidernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MPProviderNum);
			}
		}

		/// <summary>
		/// Returns false, so this type does not request non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
	    {
		    get  { return false; }
		}

		/// <summary>
		/// Builds nine column definitions in field order; only the first is primary, none is an
		/// identity column, and the text columns carry their CHAR lengths, 128 for the name and 255
		/// for the rest.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefs = new ColumnDefinition[]
			{
				new ColumnDefinition("mpprovidernum", DataType.INTEGER)
				{
					// Each Property string is the exact name of a private field above, so renaming
					// a field leaves its string pointing at the old name.
					Property = "_mpprovidernum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 1337
				},
				new ColumnDefinition("mpprovidername", DataType.CHAR, 128)
				{
					Property = "_mpprovidername",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("mpauthname", DataType.CHAR, 255)
				{
					Property = "_mpauthname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("mppassword", DataType.CHAR, 255)
				{
					Property = "_mppassword",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("initvectordata", DataType.CHAR, 255)
				{
					Property = "_initvectordata",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("cryptotype", DataType.INTEGER)
				{
					Property = "_cryptotype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("mpvendor", DataType.INTEGER)
				{
					Property = "_mpvendor",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("mpserviceaddress", DataType.CHAR, 255)
				{
					Property = "_mpserviceaddress",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("flags", DataType.INTEGER)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			
			
			// The one index covers columnDefs[0] with IsUnique set, so two rows cannot share a
			// provider number.
			IndexDefinition[] indexDefs = new IndexDefinition[]
			{
				new IndexDefinition("mpprovider1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.HistoryFileSpace) { IsUnique = true }
			};
			
			
			// Providers and their index are stored in the history file space.
			return new TableDefinition("mpprovider", columnDefs, indexDefs, DbSpace.HistoryFileSpace, typeof(mpprovider), "dranerel");
		}
		#endregion

		/// <summary>
		/// The constructor does nothing; a new provider gets number zero and the default strings
		/// from the field initializers until its properties are set.
		/// </summary>
		public mpprovider()
		{
		}
	}
}
