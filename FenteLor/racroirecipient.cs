/*
 * Maps one row of the racroirecipient table onto a DataObject. Nine private fields hold the row's
 * values, and the public properties read them and pass writes to setFieldIfDifferent along with
 * the column name. InitializeColumns binds each field by reference to its Columns entry. One
 * static TableDefinition, built once by initTableDef, describes the columns, their types and
 * lengths, and a unique index; GetTableDefinition hands that shared instance to the base class.
 * Adding or renaming a column means changing its field, property, MapColumn call, Columns entry,
 * the All array, its ColumnNames constant and its ColumnDefinition together.
 */
using System;
using Meldanix.Data;
namespace FenteLor   
{
	[Serializable]
	public sealed class racroirecipient: Meldanix.Data.DataObject
	{
		public racroirecipient() : base()
		{}

		/// <summary>
		/// String fields start at the shared ONBASE_DEFAULT_STRING constant rather than null, and
		/// the long fields start at 0, so a new object that is never loaded still holds those
		/// values.
		/// </summary>
		private string _racroirecipientname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _metaautoname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _claimautoname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _cdlabeltext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _roirecipientnum = 0;
		private long _burnthreshold = 0;
		private long _outputflags = 0;
		private long _metaflags = 0;
		private long _encryptflags = 0;
		/// <summary>
		/// Filled on the first read of TableName and reused afterwards.
		/// </summary>
		private static string _tableName = null;


		/// <summary>
		/// Every instance returns the same static _tableDef, so the definition is built once per
		/// type rather than once per object.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Each setter passes its backing field by reference with a column-name string, which must
		/// stay identical to the matching ColumnNames constant, here roirecipientnum.
		/// </summary>
		public long roirecipientnum
		{
			get
			{
				return _roirecipientnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _roirecipientnum, value, "roirecipientnum");
			}
		}

		public string racroirecipientname
		{
			get
			{
				return _racroirecipientname;
			}
			set
			{
				setFieldIfDifferent<string>(ref _racroirecipientname, value, "racroirecipientname");
			}
		}

		public long burnthreshold
		{
			get
			{
				return _burnthreshold;
			}
			set
			{
				setFieldIfDifferent<long>(ref _burnthreshold, value, "burnthreshold");
			}
		}

		public long outputflags
		{
			get
			{
				return _outputflags;
			}
			set
			{
				setFieldIfDifferent<long>(ref _outputflags, value, "outputflags");
			}
		}

		public long metaflags
		{
			get
			{
				return _metaflags;
			}
			set
			{
				setFieldIfDifferent<long>(ref _metaflags, value, "metaflags");
			}
		}

		public string metaautoname
		{
			get
			{
				return _metaautoname;
			}
			set
			{
				setFieldIfDifferent<string>(ref _metaautoname, value, "metaautoname");
			}
		}

		public string claimautoname
		{
			get
			{
				return _claimautoname;
			}
			set
			{
				setFieldIfDifferent<string>(ref _claimautoname, value, "claimautoname");
			}
		}

		public string cdlabeltext
		{
			get
			{
				return _cdlabeltext;
			}
			set
			{
				setFieldIfDifferent<string>(ref _cdlabeltext, value, "cdlabeltext");
			}
		}

		public long encryptflags
		{
			get
			{
				return _encryptflags;
			}
			set
			{
				setFieldIfDifferent<long>(ref _encryptflags, value, "encryptflags");
			}
		}

		public static string TableName
		{
			get
			{ 
				if (_tableName == null) 
                { 
                    // typeof(racroirecipient).Name yields racroirecipient, the same text
                    // initTableDef passes as the table name. If two threads both see null, each
                    // assigns that same string.
                    _tableName = typeof(racroirecipient).Name;
                    
                }
                
                return _tableName; 
			}
		}


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The builder stores this delegate and runs it later with a mapper. Because it
			// captures this instance, each MapColumn call reaches this object's own fields by
			// reference. The calls follow the column order of initTableDef.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _roirecipientnum, Columns.ROIRECIPIENTNUM);
				objectMapper.MapColumn(ref _racroirecipientname, Columns.RACROIRECIPIENTNAME);
				objectMapper.MapColumn(ref _burnthreshold, Columns.BURNTHRESHOLD);
				objectMapper.MapColumn(ref _outputflags, Columns.OUTPUTFLAGS);
				objectMapper.MapColumn(ref _metaflags, Columns.METAFLAGS);
				objectMapper.MapColumn(ref _metaautoname, Columns.METAAUTONAME);
				objectMapper.MapColumn(ref _claimautoname, Columns.CLAIMAUTONAME);
				objectMapper.MapColumn(ref _cdlabeltext, Columns.CDLABELTEXT);
				objectMapper.MapColumn(ref _encryptflags, Columns.ENCRYPTFLAGS);
			});
		}

		
		/// <summary>
		/// The body is empty, so dataSourceName is ignored and nothing happens;
		/// UseNonStandardKeyGeneration below also returns false.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName)
		{
		}


	/// <summary>
	/// Each entry is created against _tableDef. Reading that static field from this initializer
	/// makes racroirecipient's static initializer run first, so _tableDef is already built when
	/// these columns are created.
	/// </summary>
	public static class Columns 
	{
		public static readonly IntegerColumn ROIRECIPIENTNUM = DatabaseColumn.Create<IntegerColumn>("roirecipientnum", _tableDef);

		public static readonly CharColumn RACROIRECIPIENTNAME = DatabaseColumn.Create<CharColumn>("racroirecipientname", _tableDef);

		public static readonly IntegerColumn BURNTHRESHOLD = DatabaseColumn.Create<IntegerColumn>("burnthreshold", _tableDef);

		public static readonly IntegerColumn OUTPUTFLAGS = DatabaseColumn.Create<IntegerColumn>("outputflags", _tableDef);

		public static readonly IntegerColumn METAFLAGS = DatabaseColumn.Create<IntegerColumn>("metaflags", _tableDef);

		public static readonly CharColumn METAAUTONAME = DatabaseColumn.Create<CharColumn>("metaautoname", _tableDef);

		public static readonly CharColumn CLAIMAUTONAME = DatabaseColumn.Create<CharColumn>("claimautoname", _tableDef);

		public static readonly CharColumn CDLABELTEXT = DatabaseColumn.Create<CharColumn>("cdlabeltext", _tableDef);

		public static readonly IntegerColumn ENCRYPTFLAGS = DatabaseColumn.Create<IntegerColumn>("encryptflags", _tableDef);
		/// <summary>
		/// All lists the nine columns in the same order as the ColumnDefinition array, so a new
		/// column has to be appended here as well.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ROIRECIPIENTNUM, RACROIRECIPIENTNAME, BURNTHRESHOLD, OUTPUTFLAGS, METAFLAGS, METAAUTONAME, CLAIMAUTONAME, CDLABELTEXT, ENCRYPTFLAGS });
	}
	/// <summary>
	/// These constants repeat the names given to DatabaseColumn.Create as compile-time strings,
	/// usable where a constant is required, such as attribute arguments or switch labels.
	/// </summary>
	public static class ColumnNames
	{
		public const String ROIRECIPIENTNUM = "roirecipientnum";
		public const String RACROIRECIPIENTNAME = "racroirecipientname";
		public const String BURNTHRESHOLD = "burnthreshold";
		public const String OUTPUTFLAGS = "outputflags";
		public const String METAFLAGS = "metaflags";
		public const String METAAUTONAME = "metaautoname";
		public const String CLAIMAUTONAME = "claimautoname";
		public const String CDLABELTEXT = "cdlabeltext";
		public const String ENCRYPTFLAGS = "encryptflags";
	}
public override bool UseNonStandardKeyGeneration
{
    get { return false; }
}

[NonSerializedAttribute()]
static TableDefinition _tableDef = initTableDef();
internal static TableDefinition initTableDef()
{
    // Each Property string names the private backing field, not the public property, so keep it
    // equal to the field's name. The third argument is the character length: 100 for the name and
    // 255 for the other three text columns.
    ColumnDefinition[] columns = new ColumnDefinition[]
    {
        new ColumnDefinition("roirecipientnum", DataType.Integer)
        {
            // No column is marked primary or identity, and MaxNumKey is 0 throughout, so in this
            // definition uniqueness comes only from the index below.
            Property = "_roirecipientnum",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
        },
        new ColumnDefinition("racroirecipientname", DataType.Char, 100)
        {
            Property = "_racroirecipientname",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
        },
        new ColumnDefinition("burnthreshold", DataType.Integer)
        {
            Property = "_burnthreshold",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
        },
        new ColumnDefinition("outputflags", DataType.Integer)
        {
            Property = "_outputflags",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
        },
        new ColumnDefinition("metaflags", DataType.Integer)
        {
            Property = "_metaflags",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
        },
        new ColumnDefinition("metaautoname", DataType.Char, 255)
        {
            Property = "_metaautoname",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
        },
        new ColumnDefinition("claimautoname", DataType.Char, 255)
        {
            Property = "_claimautoname",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
        },
        new ColumnDefinition("cdlabeltext", DataType.Char, 255)
        {
            Property = "_cdlabeltext",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
        },
        new ColumnDefinition("encryptflags", DataType.Integer)
        {
            Property = "_encryptflags",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
        }
    };

    // columns[0] is chosen by position, so it is roirecipientnum only while that definition stays
    // first in the array; reordering the array moves the unique index to another column.
    IndexDefinition[] indexes = new IndexDefinition[]
    {
        new IndexDefinition("racroirecipient1", new ColumnDefinition[]
        {
            columns[0]
        }, DbSpace.BINARYINDEX)
        {
            IsUnique = true
        }
    };

    // Combines the table name, which equals TableName, the nine columns and the one index with the
    // mapped type. It uses DbSpace.BINARYINDEX for the table just as for its index.
    return new TableDefinition("racroirecipient", columns, indexes, DbSpace.BINARYINDEX, typeof(racroirecipient), "dranerel");
}

	}
}
