/*
 * Maps rows of the casetabs table onto a DataObject subclass; the table has thirteen columns,
 * eleven integers and two fixed-length character columns. initTableDef builds the table definition
 * once into a static field. GetTableDefinition returns that field, and every Columns handle is
 * created against it. InitializeColumns binds each private field to its handle, and each property
 * setter reports through setFieldIfDifferent with its ColumnNames constant. casetabnum is the only
 * column in these tables that is primary and has a nonzero MaxNumKey. SetMaxnumKey fills it from
 * KeyGenerator.GenerateLegacyKey while it is still zero.
 */
using Meldanix.Data;
using FenteLor;
using System;

namespace FenteLor
{
   [Serializable]
   public sealed class casetabs : DataObject
   {
	  private long _casetabnum;
	  private long _casedefnum;
	  private long _showcounts;
	  private long _tabcolor;
	  private long _sequence;
	  private long _displaytype;
	  private long _flags;
	  private long _cqnum;
	  private long _foldernum;
	  private long _statenum;
	  private long _filterid;
	  /// <summary>
	  /// TableName fills this lazily with the class name "casetabs", which matches the name passed
	  /// to TableDefinition.
	  /// </summary>
	  private static string _tableName;
	  
	  protected internal override TableDefinition GetTableDefinition()
	  {
		return _tableDef;
	  }
	  
	  public long casetabnum
	  {
	    get { return _casetabnum; }
	    set { setFieldIfDifferent(ref _casetabnum, value, ColumnNames.CASETABNUM); }
	  }

	  public long casedefnum
	  {
	    get { return _casedefnum; }
	    set { setFieldIfDifferent(ref _casedefnum, value, ColumnNames.CASEDEFNUM); }
	  }

	  public string casetabname
	  {
		get { return _casetabname; }
		set { setFieldIfDifferent(ref _casetabname, value, ColumnNames.CASETABNAME); }
	  }

	  public long showcounts
	  {
	    get { return _showcounts; }
	    set { setFieldIfDifferent(ref _showcounts, value, ColumnNames.SHOWCOUNTS); }
	  }

	  public long tabcolor
	  {
	    get { return _tabcolor; }
	    set { setFieldIfDifferent(ref _tabcolor, value, ColumnNames.TABCOLOR); }
	  }

	  public long sequence
	  {
	    get { return _sequence; }
	    set { setFieldIfDifferent(ref _sequence, value, ColumnNames.SEQUENCE); }
	  }

	  public long displaytype
	  {
	    get { return _displaytype; }
	    set { setFieldIfDifferent(ref _displaytype, value, ColumnNames.DISPLAYTYPE); }
	  }

	  public string description
	  {
		get { return _description; }
		set { setFieldIfDifferent(ref _description, value, ColumnNames.DESCRIPTION); }
	  }

	  public long flags
	  {
	    get { return _flags; }
	    set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
	  }

	  public long cqnum
	  {
	    get { return _cqnum; }
	    set { setFieldIfDifferent(ref _cqnum, value, ColumnNames.CQNUM); }
	  }

	  public long foldernum
	  {
	    get { return _foldernum; }
	    set { setFieldIfDifferent(ref _foldernum, value, ColumnNames.FOLDERNUM); }
	  }

	  public long statenum
	  {
	    get { return _statenum; }
	    set { setFieldIfDifferent(ref _statenum, value, ColumnNames.STATENUM); }
	  }

	  public long filterid
	  {
	    get { return _filterid; }
	    set { setFieldIfDifferent(ref _filterid, value, ColumnNames.FILTERID); }
	  }

	  public static string TableName
	  {
	    get
	    {
		  if (_tableName == null)
		  {
		    _tableName = typeof(casetabs).Name;
		  } 
		  return _tableName;
	    }
	  }

	  /// <summary>
	  /// The lambda runs whenever the builder invokes it and binds this object's fields by
	  /// reference each time; its order mirrors the column order in initTableDef.
	  /// </summary>
	  protected override void InitializeColumns(DatabaseColumnBuilder builder)
	  {
		 builder.SetMapAction(objectMapper =>
		 {
			objectMapper.MapColumn(ref _casetabnum, Columns.CASETABNUM);
			objectMapper.MapColumn(ref _casedefnum, Columns.CASEDEFNUM);
			objectMapper.MapColumn(ref _casetabname, Columns.CASETABNAME);
			objectMapper.MapColumn(ref _showcounts, Columns.SHOWCOUNTS);
			objectMapper.MapColumn(ref _tabcolor, Columns.TABCOLOR);
			objectMapper.MapColumn(ref _sequence, Columns.SEQUENCE);
			objectMapper.MapColumn(ref _displaytype, Columns.DISPLAYTYPE);
			objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			objectMapper.MapColumn(ref _cqnum, Columns.CQNUM);
			objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
			objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
			objectMapper.MapColumn(ref _filterid, Columns.FILTERID);
		 });
	  }

	  /// <summary>
	  /// Zero means no key has been assigned yet. A caller that already set casetabnum to, say, 42
	  /// keeps 42, while 0 is replaced by the value generated for dataSourceName. The assignment
	  /// goes through the property setter, so it is reported like any other field change.
	  /// </summary>
	  public override void SetMaxnumKey(string dataSourceName)
	  {
		if (casetabnum == 0)
		{
			casetabnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CaseTabNum);
		}
	  }

	  public override bool UseNonStandardKeyGeneration => false;

	  internal static TableDefinition initTableDef()
	  {
	    // The thirteen entries follow the same order as InitializeColumns and Columns.All.
	    // casetabname is capped at 50 characters and description at 255 by their Char definitions.
	    // The indexes below refer to positions 0 and 1, so reordering the entries shifts what they
	    // cover.
	    ColumnDefinition[] tableColumns = new ColumnDefinition[13] 
	    {
		  new ColumnDefinition("casetabnum", DataType.Integer)
		  {
		    // Property holds the backing field's name as text, so renaming the field does not
		    // update it.
		    Property = "_casetabnum",
		    IsPrimary = true,
		    IsIdentity = false,
		    MaxNumKey = 1281
		  },
		  new ColumnDefinition("casedefnum", DataType.Integer)
		  {
		    Property = "_casedefnum",
		    IsPrimary = false,
		    IsIdentity = false,
		    MaxNumKey = 0
		  },
		  new ColumnDefinition("casetabname", DataType.Char, 50)
		  {
		    Property = "_casetabname",
		    IsPrimary = false,
		    IsIdentity = false,
		    MaxNumKey = 0
		  },
		  new ColumnDefinition("showcounts", DataType.Integer)
		  {
		    Property = "_showcounts",
		    IsPrimary = false,
		    IsIdentity = false,
		    MaxNumKey = 0
		  },
		  new ColumnDefinition("tabcolor", DataType.Integer)
		  {
		    Property = "_tabcolor",
		    IsPrimary = false,
		    IsIdentity = false,
		    MaxNumKey = 0
		  },
		  new ColumnDefinition("sequence", DataType.Integer)
		  {
		    Property = "_sequence",
		    IsPrimary = false,
		    IsIdentity = false,
		    MaxNumKey = 0
		  },
		  new ColumnDefinition("displaytype", DataType.Integer)
		  {
		    Property = "_displaytype",
		    IsPrimary = false,
		    IsIdentity = false,
		    MaxNumKey = 0
		  },
		  new ColumnDefinition("description", DataType.Char, 255)
		  {
		    Property = "_description",
		    IsPrimary = false,
		    IsIdentity = false,
		    MaxNumKey = 0
		  },
		  new ColumnDefinition("flags", DataType.Integer)
		  {
		    Property = "_flags",
		    IsPrimary = false,
		    IsIdentity = false,
		    MaxNumKey = 0
		  },
		  new ColumnDefinition("cqnum", DataType.Integer)
		  {
		    Property = "_cqnum",
		    IsPrimary = false,
		    IsIdentity = false,
		    MaxNumKey = 0
		  },
		  new ColumnDefinition("foldernum", DataType.Integer)
		  {
		    Property = "_foldernum",
		    IsPrimary = false,
		    IsIdentity = false,
		    MaxNumKey = 0
		  },
		  new ColumnDefinition("statenum", DataType.Integer)
		  {
		    Property = "_statenum",
		    IsPrimary = false,
		    IsIdentity = false,
		    MaxNumKey = 0
		  },
		  new ColumnDefinition("filterid", DataType.Integer)
		  {
		    Property = "_filterid",
		    IsPrimary = false,
		    IsIdentity = false,
		    MaxNumKey = 0
		  }
		};

	     // casetabs1 covers casetabnum (position 0) and is unique, which matches its primary-key
	     // flag. casetabs2 covers casedefnum (position 1) and is not unique, so many rows may
	     // share one casedefnum.
	     IndexDefinition[] tableIndices = new IndexDefinition[2] 
	     {
		   new IndexDefinition("casetabs1", new [] { tableColumns[0] }, DbSpace.Config)
		   {
		     IsUnique = true
		   },
		   new IndexDefinition("casetabs2", new [] { tableColumns[1] }, DbSpace.Config)
   };

	    // The table and its indexes are placed in DbSpace.Config, whereas caserecentxdocs uses
	    // DbSpace.Data.
	    return new TableDefinition("casetabs", tableColumns, tableIndices, DbSpace.Config, typeof(casetabs), "dranerel");
	  }
	  
	  /// <summary>
	  /// Columns reads this field, so initTableDef must not reference Columns, or Columns would
	  /// read it while it is still null.
	  /// </summary>
	  [NonSerialized]
	  private static TableDefinition _tableDef = initTableDef();
	  
      /// <summary>
      /// Both string fields start from the shared default string, so a fresh object does not hold
      /// null in them before assignment.
      /// </summary>
      private string _casetabname = Common.Default.ONBASE_DEFAULT_STRING;
      private string _description = Common.Default.ONBASE_DEFAULT_STRING;

	  /// <summary>
	  /// This only calls the base constructor; the two string field initializers above run before
	  /// it.
	  /// </summary>
	  public casetabs () : base() {

	  
	  }

	  /// <summary>
	  /// Every handle is created against _tableDef, so touching Columns first triggers the static
	  /// initialization of casetabs.
	  /// </summary>
	  public static class Columns
	  {
	    public static readonly IntegerColumn CASETABNUM = DatabaseColumn.Create<IntegerColumn>("casetabnum", _tableDef);
	    public static readonly IntegerColumn CASEDEFNUM = DatabaseColumn.Create<IntegerColumn>("casedefnum", _tableDef);
	    public static readonly CharColumn CASETABNAME = DatabaseColumn.Create<CharColumn>("casetabname", _tableDef);
	    public static readonly IntegerColumn SHOWCOUNTS = DatabaseColumn.Create<IntegerColumn>("showcounts", _tableDef);
	    public static readonly IntegerColumn TABCOLOR = DatabaseColumn.Create<IntegerColumn>("tabcolor", _tableDef);
	    public static readonly IntegerColumn SEQUENCE = DatabaseColumn.Create<IntegerColumn>("sequence", _tableDef);
	    public static readonly IntegerColumn DISPLAYTYPE = DatabaseColumn.Create<IntegerColumn>("displaytype", _tableDef);
	    public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
	    public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
	    public static readonly IntegerColumn CQNUM = DatabaseColumn.Create<IntegerColumn>("cqnum", _tableDef);
	    public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>("foldernum", _tableDef);
	    public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);
	    public static readonly IntegerColumn FILTERID = DatabaseColumn.Create<IntegerColumn>("filterid", _tableDef);
	    /// <summary>
	    /// All lists the thirteen handles in definition order and must stay below them, because
	    /// static readonly fields initialize top to bottom.
	    /// </summary>
	    public static readonly AllColumns All = DatabaseColumn.Create(CASETABNUM, CASEDEFNUM, CASETABNAME, SHOWCOUNTS, TABCOLOR, SEQUENCE, DISPLAYTYPE, DESCRIPTION, FLAGS, CQNUM, FOLDERNUM, STATENUM, FILTERID);
	  }
	  
	  public static class ColumnNames
	  {
	    /// <summary>
	    /// These literals repeat the names used in initTableDef and Columns, so a renamed column
	    /// must be changed in all three places.
	    /// </summary>
	    public const string CASETABNUM = "casetabnum";
	    public const string CASEDEFNUM = "casedefnum";
	    public const string CASETABNAME = "casetabname";
	    public const string SHOWCOUNTS = "showcounts";
	    public const string TABCOLOR = "tabcolor";
	    public const string SEQUENCE = "sequence";
	    public const string DISPLAYTYPE = "displaytype";
	    public const string DESCRIPTION = "description";
	    public const string FLAGS = "flags";
	    public const string CQNUM = "cqnum";
	    public const string FOLDERNUM = "foldernum";
	    public const string STATENUM = "statenum";
	    public const string FILTERID = "filterid";
	  }
   }
}
