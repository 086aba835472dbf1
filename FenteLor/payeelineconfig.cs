/*
 * Maps one row of a table keyed by the pair accountnum and abanumber onto a serializable data
 * object. A static TableDefinition built by initTableDef describes the twenty columns, their types
 * and sizes, and the composite key. The Columns and ColumnNames classes expose that same schema as
 * typed column handles and as plain strings. Property setters route every change through
 * setFieldIfDifferent with the column name, and InitializeColumns registers a callback that binds
 * each private field by reference to its column. The schema, the fields, the column handles and
 * the mapping list must therefore change together whenever a column is added, renamed or removed.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{   //start class 

   /// <summary>
   /// Marked serializable so instances can go through standard .NET serialization; only instance
   /// fields travel, while the static schema and cached table name stay with the type.
   /// </summary>
   [Serializable]
   public sealed class payeelineconfig : Meldanix.Data.DataObject //start class payeelineconfig
   {   

	#region Class Members

	/// <summary>
	/// Both key strings start at the shared default string constant, the same starting value every
	/// string column in this class uses, so a new object does not start with null in its key
	/// columns unless that constant is itself null.
	/// </summary>
	private string _accountnum = Common.Default.ONBASE_DEFAULT_STRING;
	private string _abanumber = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Integer columns are held as long fields and start at 0 until a setter or the mapper
		/// assigns them.
		/// </summary>
		private long _payeeleft;
private long _payeeright;
private long _payeetop;
private long _payeebottom;
private long _configtype;
private long _itemnum;
private long _origwidth;
private long _origheight;
	private string _minserial = Common.Default.ONBASE_DEFAULT_STRING;
	private string _maxserial = Common.Default.ONBASE_DEFAULT_STRING;
		private long _imageprocess1;
private long _imageprocess2;
private long _imageprocess3;
	private string _anchortext = Common.Default.ONBASE_DEFAULT_STRING;
		private long _createdusernum;
	/// <summary>
	/// The two date fields start at the shared default DateTime constant rather than at
	/// default(DateTime), so code that tests for an unset date must compare against that constant.
	/// </summary>
	private DateTime _createddate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _lastmodifieduser;
	private DateTime _lastmodifieddate = Common.Default.ONBASE_DEFAULT_DATETIME;
	#endregion

	#region Public Interface

	/// <summary>
	/// Leaves every field at the value given by its initializer; values arrive afterwards through
	/// the setters or the mapping callback.
	/// </summary>
	public payeelineconfig() //payeelineconfig
	{
	}

	/// <summary>
	/// Built once during the type's static initialization and shared by all instances;
	/// NonSerialized keeps it out of serialized state, and every Columns handle is created against
	/// this same object.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	/// <summary>
	/// Returns the cached definition instead of rebuilding it, so each caller sees the exact object
	/// the Columns handles were created from.
	/// </summary>
	protected internal override TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}
	
    /// <summary>
    /// Typed column handles for queries and mapping; reading _tableDef here forces the outer
    /// class's static initialization to finish first, so these handles never see a null definition.
    /// </summary>
    public static class Columns //start colclass
    {
        /// <summary>
        /// Each name here is a separate string literal rather than a ColumnNames constant, so it
        /// must match the name used in initTableDef exactly; for example "accountnum" pairs with
        /// the 20-character CHAR definition built from ColumnNames.ACCOUNTNUM.
        /// </summary>
        public static readonly CharColumn ACCOUNTNUM = DatabaseColumn.Create<CharColumn>("accountnum", _tableDef);

        public static readonly CharColumn ABANUMBER = DatabaseColumn.Create<CharColumn>("abanumber", _tableDef);

        public static readonly IntegerColumn PAYEELEFT = DatabaseColumn.Create<IntegerColumn>("payeeleft", _tableDef);

        public static readonly IntegerColumn PAYEERIGHT = DatabaseColumn.Create<IntegerColumn>("payeeright", _tableDef);

        public static readonly IntegerColumn PAYEETOP = DatabaseColumn.Create<IntegerColumn>("payeetop", _tableDef);

        public static readonly IntegerColumn PAYEEBOTTOM = DatabaseColumn.Create<IntegerColumn>("payeebottom", _tableDef);

        public static readonly IntegerColumn CONFIGTYPE = DatabaseColumn.Create<IntegerColumn>("configtype", _tableDef);

        public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

        public static readonly IntegerColumn ORIGWIDTH = DatabaseColumn.Create<IntegerColumn>("origwidth", _tableDef);

        public static readonly IntegerColumn ORIGHEIGHT = DatabaseColumn.Create<IntegerColumn>("origheight", _tableDef);

        public static readonly CharColumn MINSERIAL = DatabaseColumn.Create<CharColumn>("minserial", _tableDef);

        public static readonly CharColumn MAXSERIAL = DatabaseColumn.Create<CharColumn>("maxserial", _tableDef);

        public static readonly IntegerColumn IMAGEPROCESS1 = DatabaseColumn.Create<IntegerColumn>("imageprocess1", _tableDef);

        public static readonly IntegerColumn IMAGEPROCESS2 = DatabaseColumn.Create<IntegerColumn>("imageprocess2", _tableDef);

        public static readonly IntegerColumn IMAGEPROCESS3 = DatabaseColumn.Create<IntegerColumn>("imageprocess3", _tableDef);

        public static readonly CharColumn ANCHORTEXT = DatabaseColumn.Create<CharColumn>("anchortext", _tableDef);

        public static readonly IntegerColumn CREATEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("createdusernum", _tableDef);

        public static readonly DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>("createddate", _tableDef);

        public static readonly IntegerColumn LASTMODIFIEDUSER = DatabaseColumn.Create<IntegerColumn>("lastmodifieduser", _tableDef);

        public static readonly DateTimeColumn LASTMODIFIEDDATE = DatabaseColumn.Create<DateTimeColumn>("lastmodifieddate", _tableDef);

        /// <exclude/>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
			ACCOUNTNUM, 
			ABANUMBER, 
			PAYEELEFT, 
			PAYEERIGHT, 
			PAYEETOP, 
			PAYEEBOTTOM, 
			CONFIGTYPE, 
			ITEMNUM, 
			ORIGWIDTH, 
			ORIGHEIGHT, 
			MINSERIAL, 
			MAXSERIAL, 
			IMAGEPROCESS1, 
			IMAGEPROCESS2, 
			IMAGEPROCESS3, 
			ANCHORTEXT, 
			CREATEDUSERNUM, 
			CREATEDDATE, 
			LASTMODIFIEDUSER, 
			LASTMODIFIEDDATE			});
    } //end colclass

    /// <summary>
    /// These constants are what initTableDef uses to name each column, so renaming one changes the
    /// schema but not the matching literal in Columns, and the two would then point at different
    /// names.
    /// </summary>
    public static class ColumnNames //start colnameclass
    {
        public const string ACCOUNTNUM = "accountnum";

        public const string ABANUMBER = "abanumber";

        public const string PAYEELEFT = "payeeleft";

        public const string PAYEERIGHT = "payeeright";

        public const string PAYEETOP = "payeetop";

        public const string PAYEEBOTTOM = "payeebottom";

        public const string CONFIGTYPE = "configtype";

        public const string ITEMNUM = "itemnum";

        public const string ORIGWIDTH = "origwidth";

        public const string ORIGHEIGHT = "origheight";

        public const string MINSERIAL = "minserial";

        public const string MAXSERIAL = "maxserial";

        public const string IMAGEPROCESS1 = "imageprocess1";

        public const string IMAGEPROCESS2 = "imageprocess2";

        public const string IMAGEPROCESS3 = "imageprocess3";

        public const string ANCHORTEXT = "anchortext";

        public const string CREATEDUSERNUM = "createdusernum";

        public const string CREATEDDATE = "createddate";

        public const string LASTMODIFIEDUSER = "lastmodifieduser";

        public const string LASTMODIFIEDDATE = "lastmodifieddate";

    } //end colnameclass

    #endregion //Public Interface

    #region Public Properties

	
	#region accountnum
	
	/// <summary>
	/// Readable/Writeable public property 'accountnum'.
	/// </summary>
	public string accountnum
	{
		// The setter passes the backing field by reference, the new value and the column name to
		// setFieldIfDifferent in the base class, so the base routine can assign the field in place
		// and tie the change to that column; every property in this class follows the same
		// pattern, and the name string must equal the column name.
		set 
		{
			
			setFieldIfDifferent<string>(ref _accountnum, value, "accountnum");
		}
		get 
		{
			return _accountnum;
		} //end get
	} 
	#endregion

	
	#region abanumber
	
	/// <summary>
	/// Readable/Writeable public property 'abanumber'.
	/// </summary>
	public string abanumber
	{
		set 
		{
			
			setFieldIfDifferent<string>(ref _abanumber, value, "abanumber");
		}
		get 
		{
			return _abanumber;
		} //end get
	} 
	#endregion

	
	#region payeeleft
	
	/// <summary>
	/// Readable/Writeable public property 'payeeleft'.
	/// </summary>
	public long payeeleft
	{
		set 
		{
			
			// This is one of four edge values, together with payeeright, payeetop and payeebottom;
			// each is stored as given, with no check that left is below right or top above bottom.
			setFieldIfDifferent<long>(ref _payeeleft, value, "payeeleft");
		}
		get 
		{
			return _payeeleft;
		} //end get
	} 
	#endregion

	
	#region payeeright
	
	/// <summary>
	/// Readable/Writeable public property 'payeeright'.
	/// </summary>
	public long payeeright
	{
		set 
		{
			
			setFieldIfDifferent<long>(ref _payeeright, value, "payeeright");
		}
		get 
		{
			return _payeeright;
		} //end get
	} 
	#endregion

	
	#region payeetop
	
	/// <summary>
	/// Readable/Writeable public property 'payeetop'.
	/// </summary>
	public long payeetop
	{
		set 
		{
			
			setFieldIfDifferent<long>(ref _payeetop, value, "payeetop");
		}
		get 
		{
			return _payeetop;
		} //end get
	} 
	#endregion

	
	#region payeebottom
	
	/// <summary>
	/// Readable/Writeable public property 'payeebottom'.
	/// </summary>
	public long payeebottom
	{
		set 
		{
			
			setFieldIfDifferent<long>(ref _payeebottom, value, "payeebottom");
		}
		get 
		{
			return _payeebottom;
		} //end get
	} 
	#endregion

	
	#region configtype
	
	/// <summary>
	/// Readable/Writeable public property 'configtype'.
	/// </summary>
	public long configtype
	{
		set 
		{
			
			setFieldIfDifferent<long>(ref _configtype, value, "configtype");
		}
		get 
		{
			return _configtype;
		} //end get
	} 
	#endregion

	
	#region itemnum
	
	/// <summary>
	/// Readable/Writeable public property 'itemnum'.
	/// </summary>
	public long itemnum
	{
		set 
		{
			
			setFieldIfDifferent<long>(ref _itemnum, value, "itemnum");
		}
		get 
		{
			return _itemnum;
		} //end get
	} 
	#endregion

	
	#region origwidth
	
	/// <summary>
	/// Readable/Writeable public property 'origwidth'.
	/// </summary>
	public long origwidth
	{
		set 
		{
			
			// Stored on its own, independent of the four payee edges; no code in this class
			// relates the two sizes to the edges or scales one by the other.
			setFieldIfDifferent<long>(ref _origwidth, value, "origwidth");
		}
		get 
		{
			return _origwidth;
		} //end get
	} 
	#endregion

	
	#region origheight
	
	/// <summary>
	/// Readable/Writeable public property 'origheight'.
	/// </summary>
	public long origheight
	{
		set 
		{
			
			setFieldIfDifferent<long>(ref _origheight, value, "origheight");
		}
		get 
		{
			return _origheight;
		} //end get
	} 
	#endregion

	
	#region minserial
	
	/// <summary>
	/// Readable/Writeable public property 'minserial'.
	/// </summary>
	public string minserial
	{
		set 
		{
			
			// The value is stored in a 20-character CHAR column; nothing in this class checks that
			// it sorts at or below maxserial, and any comparison made on the raw strings would be
			// textual.
			setFieldIfDifferent<string>(ref _minserial, value, "minserial");
		}
		get 
		{
			return _minserial;
		} //end get
	} 
	#endregion

	
	#region maxserial
	
	/// <summary>
	/// Readable/Writeable public property 'maxserial'.
	/// </summary>
	public string maxserial
	{
		set 
		{
			
			setFieldIfDifferent<string>(ref _maxserial, value, "maxserial");
		}
		get 
		{
			return _maxserial;
		} //end get
	} 
	#endregion

	
	#region imageprocess1
	
	/// <summary>
	/// Readable/Writeable public property 'imageprocess1'.
	/// </summary>
	public long imageprocess1
	{
		set 
		{
			
			setFieldIfDifferent<long>(ref _imageprocess1, value, "imageprocess1");
		}
		get 
		{
			return _imageprocess1;
		} //end get
	} 
	#endregion

	
	#region imageprocess2
	
	/// <summary>
	/// Readable/Writeable public property 'imageprocess2'.
	/// </summary>
	public long imageprocess2
	{
		set 
		{
			
			setFieldIfDifferent<long>(ref _imageprocess2, value, "imageprocess2");
		}
		get 
		{
			return _imageprocess2;
		} //end get
	} 
	#endregion

	
	#region imageprocess3
	
	/// <summary>
	/// Readable/Writeable public property 'imageprocess3'.
	/// </summary>
	public long imageprocess3
	{
		set 
		{
			
			setFieldIfDifferent<long>(ref _imageprocess3, value, "imageprocess3");
		}
		get 
		{
			return _imageprocess3;
		} //end get
	} 
	#endregion

	
	#region anchortext
	
	/// <summary>
	/// Readable/Writeable public property 'anchortext'.
	/// </summary>
	public string anchortext
	{
		set 
		{
			
			// Backed by a 50-character CHAR column, the widest string column in this table; the
			// setter performs no length check against that size.
			setFieldIfDifferent<string>(ref _anchortext, value, "anchortext");
		}
		get 
		{
			return _anchortext;
		} //end get
	} 
	#endregion

	
	#region createdusernum
	
	/// <summary>
	/// Readable/Writeable public property 'createdusernum'.
	/// </summary>
	public long createdusernum
	{
		set 
		{
			
			// The four audit values (creator, creation date, last modifier, last modification
			// date) are ordinary settable properties; nothing in this class fills them in
			// automatically on insert or update.
			setFieldIfDifferent<long>(ref _createdusernum, value, "createdusernum");
		}
		get 
		{
			return _createdusernum;
		} //end get
	} 
	#endregion

	
	#region createddate
	
	/// <summary>
	/// Readable/Writeable public property 'createddate'.
	/// </summary>
	public DateTime createddate
	{
		set 
		{
			
			setFieldIfDifferent<DateTime>(ref _createddate, value, "createddate");
		}
		get 
		{
			return _createddate;
		} //end get
	} 
	#endregion

	
	#region lastmodifieduser
	
	/// <summary>
	/// Readable/Writeable public property 'lastmodifieduser'.
	/// </summary>
	public long lastmodifieduser
	{
		set 
		{
			
			setFieldIfDifferent<long>(ref _lastmodifieduser, value, "lastmodifieduser");
		}
		get 
		{
			return _lastmodifieduser;
		} //end get
	} 
	#endregion

	
	#region lastmodifieddate
	
	/// <summary>
	/// Readable/Writeable public property 'lastmodifieddate'.
	/// </summary>
	public DateTime lastmodifieddate
	{
		set 
		{
			
			setFieldIfDifferent<DateTime>(ref _lastmodifieddate, value, "lastmodifieddate");
		}
		get 
		{
			return _lastmodifieddate;
		} //end get
	} 
	#endregion

	/// <summary>
	/// Holds the lazily computed table name; it stays null until TableName is first read.
	/// </summary>
	private static string _tableName;
	public static string TableName
	{
		get
		{
			// On first read the name is taken from the runtime type and then reused, so this
			// returns "payeelineconfig", the same text nameof gives to the TableDefinition;
			// renaming the class changes both together.
			if (_tableName == null)
			{
				_tableName = typeof(payeelineconfig).Name;
			}
			return _tableName;
		}
	}

    #endregion //Public Properties

	#region Methods
	
	/// <summary>
	/// Registers a map action rather than mapping at once; when run, the callback hands each
	/// private field by reference together with its typed column handle, so the mapper can read or
	/// assign the field directly.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{

builder.SetMapAction((objectMapper)  =>
{
								// The list must cover the same twenty fields as initTableDef; a
								// field left out here is neither filled from nor written to its
								// column by this callback.
								objectMapper.MapColumn(ref _accountnum ,payeelineconfig.Columns.ACCOUNTNUM);
								objectMapper.MapColumn(ref _abanumber ,payeelineconfig.Columns.ABANUMBER);
								objectMapper.MapColumn(ref _payeeleft ,payeelineconfig.Columns.PAYEELEFT);
								objectMapper.MapColumn(ref _payeeright ,payeelineconfig.Columns.PAYEERIGHT);
								objectMapper.MapColumn(ref _payeetop ,payeelineconfig.Columns.PAYEETOP);
								objectMapper.MapColumn(ref _payeebottom ,payeelineconfig.Columns.PAYEEBOTTOM);
								objectMapper.MapColumn(ref _configtype ,payeelineconfig.Columns.CONFIGTYPE);
								objectMapper.MapColumn(ref _itemnum ,payeelineconfig.Columns.ITEMNUM);
								objectMapper.MapColumn(ref _origwidth ,payeelineconfig.Columns.ORIGWIDTH);
								objectMapper.MapColumn(ref _origheight ,payeelineconfig.Columns.ORIGHEIGHT);
								objectMapper.MapColumn(ref _minserial ,payeelineconfig.Columns.MINSERIAL);
								objectMapper.MapColumn(ref _maxserial ,payeelineconfig.Columns.MAXSERIAL);
								objectMapper.MapColumn(ref _imageprocess1 ,payeelineconfig.Columns.IMAGEPROCESS1);
								objectMapper.MapColumn(ref _imageprocess2 ,payeelineconfig.Columns.IMAGEPROCESS2);
								objectMapper.MapColumn(ref _imageprocess3 ,payeelineconfig.Columns.IMAGEPROCESS3);
								objectMapper.MapColumn(ref _anchortext ,payeelineconfig.Columns.ANCHORTEXT);
								objectMapper.MapColumn(ref _createdusernum ,payeelineconfig.Columns.CREATEDUSERNUM);
								objectMapper.MapColumn(ref _createddate ,payeelineconfig.Columns.CREATEDDATE);
								objectMapper.MapColumn(ref _lastmodifieduser ,payeelineconfig.Columns.LASTMODIFIEDUSER);
								objectMapper.MapColumn(ref _lastmodifieddate ,payeelineconfig.Columns.LASTMODIFIEDDATE);
	});
	}

	/// <exclude/>
	public override void SetMaxnumKey(string dataSourceName)
	{
		// not implemented for this type
	}

	/// <exclude/>
	public override bool UseNonStandardKeyGeneration 
	{ 
		// Returning false selects the base class's standard key path; with SetMaxnumKey left
		// empty, this type numbers no keys of its own, and its key is the two character columns
		// marked primary.
		get { return false; } 
	} 
        
        /// <summary>
        /// Called once from the _tableDef initializer. It builds twenty column definitions in field
        /// order, each linking a column name to its private field through the Property string, then
        /// one index over the first two columns.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
			// Only accountnum and abanumber are marked primary, which makes the key composite; no
			// column is an identity, and every MaxNumKey is 0. Because each Property value is a
			// plain string, renaming a field without updating it breaks the link between column
			// and field.
			var columns = new ColumnDefinition[] {
				new ColumnDefinition(ColumnNames.ACCOUNTNUM, DataType.CHAR, 20) { Property = "_accountnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.ABANUMBER, DataType.CHAR, 20) { Property = "_abanumber", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.PAYEELEFT, DataType.INTEGER) { Property = "_payeeleft", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.PAYEERIGHT, DataType.INTEGER) { Property = "_payeeright", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.PAYEETOP, DataType.INTEGER) { Property = "_payeetop", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.PAYEEBOTTOM, DataType.INTEGER) { Property = "_payeebottom", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.CONFIGTYPE, DataType.INTEGER) { Property = "_configtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.ITEMNUM, DataType.INTEGER) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.ORIGWIDTH, DataType.INTEGER) { Property = "_origwidth", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.ORIGHEIGHT, DataType.INTEGER) { Property = "_origheight", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.MINSERIAL, DataType.CHAR, 20) { Property = "_minserial", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.MAXSERIAL, DataType.CHAR, 20) { Property = "_maxserial", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.IMAGEPROCESS1, DataType.INTEGER) { Property = "_imageprocess1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.IMAGEPROCESS2, DataType.INTEGER) { Property = "_imageprocess2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.IMAGEPROCESS3, DataType.INTEGER) { Property = "_imageprocess3", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.ANCHORTEXT, DataType.CHAR, 50) { Property = "_anchortext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.CREATEDUSERNUM, DataType.INTEGER) { Property = "_createdusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.CREATEDDATE, DataType.DATETIME) { Property = "_createddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.LASTMODIFIEDUSER, DataType.INTEGER) { Property = "_lastmodifieduser", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.LASTMODIFIEDDATE, DataType.DATETIME) { Property = "_lastmodifieddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

			// The index picks its columns by array position, so columns[0] and columns[1] mean
			// accountnum and abanumber; inserting a definition ahead of them would point the index
			// at different columns without any compile error.
			var indexes = new IndexDefinition[] {					new IndexDefinition("payeelineconfig1", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.Table),
};

            // The schema name "dranerel" and DbSpace.Table are given here along with the type, so each
            // row is materialized as a payeelineconfig.
            return new TableDefinition(nameof(payeelineconfig), columns, indexes, DbSpace.Table, typeof(payeelineconfig), "dranerel");
        }
	#endregion
    }   //end class
}   // end namespace
