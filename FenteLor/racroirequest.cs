/*
 * Maps one row of the racroirequest table onto a DataObject. Nine private fields hold the values,
 * and properties read them and pass writes to setFieldIfDifferent with the column name.
 * InitializeColumns binds each field by reference to its Columns entry. One static TableDefinition
 * from initTableDef gives the types, character lengths and a unique index on roirequestnum, and
 * GetTableDefinition returns it to the base class. The roirecipientnum and racrecipientname
 * columns share names and, for the name, the length 100 with racroirecipient, but no relation
 * between the two tables is declared here.
 */
using System;
using Meldanix.Data;
namespace FenteLor   
{
	[Serializable]
	public sealed class racroirequest: Meldanix.Data.DataObject
	{
		public racroirequest() : base()
		{}

		/// <summary>
		/// Text fields default to ONBASE_DEFAULT_STRING and numeric fields to 0. The definitions
		/// below give lengths of 50 for racrecordid and racclaimnumber, 10 for npinumber, 255 for
		/// encryptedpassword and 100 for racrecipientname. Nothing in this class trims or checks
		/// values against those lengths.
		/// </summary>
		private string _racrecordid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _racclaimnumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _npinumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _encryptedpassword = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _racrecipientname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _roirequestnum = 0;
		/// <summary>
		/// Same column name as racroirecipient's uniquely indexed roirecipientnum; this class only
		/// stores the number and never looks up the matching row.
		/// </summary>
		private long _roirecipientnum = 0;
		private long _itemnum = 0;
		private long _racclaimid = 0;
		/// <summary>
		/// Filled on the first read of TableName and reused afterwards.
		/// </summary>
		private static string _tableName = null;


		/// <summary>
		/// All instances share this single static definition.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Every setter hands over its backing field by reference with a column-name string; that
		/// string must stay identical to the corresponding ColumnNames constant.
		/// </summary>
		public long roirequestnum
		{
			get
			{
				return _roirequestnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _roirequestnum, value, "roirequestnum");
			}
		}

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

		public string racrecordid
		{
			get
			{
				return _racrecordid;
			}
			set
			{
				setFieldIfDifferent<string>(ref _racrecordid, value, "racrecordid");
			}
		}

		public string racclaimnumber
		{
			get
			{
				return _racclaimnumber;
			}
			set
			{
				setFieldIfDifferent<string>(ref _racclaimnumber, value, "racclaimnumber");
			}
		}

		public string npinumber
		{
			get
			{
				return _npinumber;
			}
			set
			{
				setFieldIfDifferent<string>(ref _npinumber, value, "npinumber");
			}
		}

		public long itemnum
		{
			get
			{
				return _itemnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _itemnum, value, "itemnum");
			}
		}

		/// <summary>
		/// The value is stored and returned exactly as given; no code in this class encrypts or
		/// decrypts it.
		/// </summary>
		public string encryptedpassword
		{
			get
			{
				return _encryptedpassword;
			}
			set
			{
				setFieldIfDifferent<string>(ref _encryptedpassword, value, "encryptedpassword");
			}
		}

		public string racrecipientname
		{
			get
			{
				return _racrecipientname;
			}
			set
			{
				setFieldIfDifferent<string>(ref _racrecipientname, value, "racrecipientname");
			}
		}

		public long racclaimid
		{
			get
			{
				return _racclaimid;
			}
			set
			{
				setFieldIfDifferent<long>(ref _racclaimid, value, "racclaimid");
			}
		}

		public static string TableName
		{
			get
			{ 
				if (_tableName == null) 
                { 
                    // Yields racroirequest, the same text initTableDef gives as the table name.
                    _tableName = typeof(racroirequest).Name;
                    
                }
                
                return _tableName; 
			}
		}


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate captures this instance, so when the builder later runs it, each
			// MapColumn call reads or writes this object's own fields; the call order matches the
			// column array.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _roirequestnum, Columns.ROIREQUESTNUM);
				objectMapper.MapColumn(ref _roirecipientnum, Columns.ROIRECIPIENTNUM);
				objectMapper.MapColumn(ref _racrecordid, Columns.RACRECORDID);
				objectMapper.MapColumn(ref _racclaimnumber, Columns.RACCLAIMNUMBER);
				objectMapper.MapColumn(ref _npinumber, Columns.NPINUMBER);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _encryptedpassword, Columns.ENCRYPTEDPASSWORD);
				objectMapper.MapColumn(ref _racrecipientname, Columns.RACRECIPIENTNAME);
				objectMapper.MapColumn(ref _racclaimid, Columns.RACCLAIMID);
			});
		}

		
		/// <summary>
		/// The body is empty, so dataSourceName is ignored; key generation here also reports false
		/// through UseNonStandardKeyGeneration.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName)
		{
		}


	/// <summary>
	/// Reading _tableDef from these initializers forces racroirequest's static initialization
	/// first, so every column is created against a built definition.
	/// </summary>
	public static class Columns 
	{
		public static readonly IntegerColumn ROIREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("roirequestnum", _tableDef);

		public static readonly IntegerColumn ROIRECIPIENTNUM = DatabaseColumn.Create<IntegerColumn>("roirecipientnum", _tableDef);

		public static readonly CharColumn RACRECORDID = DatabaseColumn.Create<CharColumn>("racrecordid", _tableDef);

		public static readonly CharColumn RACCLAIMNUMBER = DatabaseColumn.Create<CharColumn>("racclaimnumber", _tableDef);

		public static readonly CharColumn NPINUMBER = DatabaseColumn.Create<CharColumn>("npinumber", _tableDef);

		public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

		public static readonly CharColumn ENCRYPTEDPASSWORD = DatabaseColumn.Create<CharColumn>("encryptedpassword", _tableDef);

		public static readonly CharColumn RACRECIPIENTNAME = DatabaseColumn.Create<CharColumn>("racrecipientname", _tableDef);

		public static readonly IntegerColumn RACCLAIMID = DatabaseColumn.Create<IntegerColumn>("racclaimid", _tableDef);
		/// <summary>
		/// Keep All in the same order as the ColumnDefinition array and extend it whenever a column
		/// is added.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ROIREQUESTNUM, ROIRECIPIENTNUM, RACRECORDID, RACCLAIMNUMBER, NPINUMBER, ITEMNUM, ENCRYPTEDPASSWORD, RACRECIPIENTNAME, RACCLAIMID });
	}
	/// <summary>
	/// Compile-time copies of the names given to DatabaseColumn.Create, for places that need
	/// constant strings.
	/// </summary>
	public static class ColumnNames
	{
		public const String ROIREQUESTNUM = "roirequestnum";
		public const String ROIRECIPIENTNUM = "roirecipientnum";
		public const String RACRECORDID = "racrecordid";
		public const String RACCLAIMNUMBER = "racclaimnumber";
		public const String NPINUMBER = "npinumber";
		public const String ITEMNUM = "itemnum";
		public const String ENCRYPTEDPASSWORD = "encryptedpassword";
		public const String RACRECIPIENTNAME = "racrecipientname";
		public const String RACCLAIMID = "racclaimid";
	}
public override bool UseNonStandardKeyGeneration
{
    get { return false; }
}

[NonSerializedAttribute()]
static TableDefinition _tableDef = initTableDef();
internal static TableDefinition initTableDef()
{
    // Each Property string must equal the private field name. None of the columns is primary or
    // identity, and MaxNumKey is 0 for all of them.
    ColumnDefinition[] columns = new ColumnDefinition[]
    {
        new ColumnDefinition("roirequestnum", DataType.Integer)
        {
            Property = "_roirequestnum",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
        },
        new ColumnDefinition("roirecipientnum", DataType.Integer)
        {
            Property = "_roirecipientnum",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
        },
        new ColumnDefinition("racrecordid", DataType.Char, 50)
        {
            Property = "_racrecordid",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
        },
        new ColumnDefinition("racclaimnumber", DataType.Char, 50)
        {
            Property = "_racclaimnumber",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
        },
        new ColumnDefinition("npinumber", DataType.Char, 10)
        {
            Property = "_npinumber",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
        },
        new ColumnDefinition("itemnum", DataType.Integer)
        {
            Property = "_itemnum",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
        },
        new ColumnDefinition("encryptedpassword", DataType.Char, 255)
        {
            Property = "_encryptedpassword",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
        },
        new ColumnDefinition("racrecipientname", DataType.Char, 100)
        {
            Property = "_racrecipientname",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
        },
        new ColumnDefinition("racclaimid", DataType.Integer)
        {
            Property = "_racclaimid",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
        }
    };

    // The unique index takes columns[0] by position, which is roirequestnum only while that
    // definition stays first.
    IndexDefinition[] indexes = new IndexDefinition[]
    {
        new IndexDefinition("racroirequest1", new ColumnDefinition[]
        {
            columns[0]
        }, DbSpace.BINARYINDEX)
        {
            IsUnique = true
        }
    };

    // Packs the table name, the columns, the single index and DbSpace.BINARYINDEX together with
    // the mapped racroirequest type.
    return new TableDefinition("racroirequest", columns, indexes, DbSpace.BINARYINDEX, typeof(racroirequest), "dranerel");
}

	}
}
