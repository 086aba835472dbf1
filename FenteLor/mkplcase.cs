/*
 * Maps one row of the mkplcase table onto an object. initTableDef builds a single static table
 * definition, the Columns handles are created from it, and InitializeColumns binds each private
 * field to its handle. Each field is passed by reference to an IDataObjectMapper, so values can
 * move between row and object. SetMaxnumKey is the only place a value is filled in for the caller.
 * Every other field keeps its starting default until a setter or a load replaces it.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
/// <summary>
/// One marketplace case. Its primary key mkplcasenum is assigned from a legacy key counter in
/// SetMaxnumKey, not by a database identity column.
/// </summary>
[Serializable]
public sealed class mkplcase : DataObject
{
//******************************** Static properties and fields *******************************************

public static class Columns
{
  /// <summary>
  /// Reading _tableDef here makes C# run the outer class's static initializer first if it has not
  /// yet run, so initTableDef has always finished before any handle is created. Each name string
  /// must match a ColumnDefinition name in initTableDef.
  /// </summary>
  public static readonly IntegerColumn MKPLCASENUM = DatabaseColumn.Create<IntegerColumn>("mkplcasenum", _tableDef);
  public static readonly CharColumn EXTQUOTEID = DatabaseColumn.Create<CharColumn>("extquoteid", _tableDef);
  public static readonly CharColumn ACCOUNTID = DatabaseColumn.Create<CharColumn>("accountid", _tableDef);
  public static readonly CharColumn EXTCASEID = DatabaseColumn.Create<CharColumn>("extcaseid", _tableDef);
  public static readonly IntegerColumn MKPLCASETYPE = DatabaseColumn.Create<IntegerColumn>("mkplcasetype", _tableDef);
  public static readonly CurrencyColumn TOTALAMOUNT = DatabaseColumn.Create<CurrencyColumn>("totalamount", _tableDef);
  public static readonly CurrencyColumn NEEDEDAMOUNT = DatabaseColumn.Create<CurrencyColumn>("neededamount", _tableDef);
  public static readonly IntegerColumn AMOUNTTYPE = DatabaseColumn.Create<IntegerColumn>("amounttype", _tableDef);
  public static readonly CharColumn ISOCURRENCYNAME = DatabaseColumn.Create<CharColumn>("isocurrencyname", _tableDef);
  public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
  public static readonly DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>("createddate", _tableDef);
  public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>("datemodified", _tableDef);
  public static readonly CurrencyColumn CASECOST = DatabaseColumn.Create<CurrencyColumn>("casecost", _tableDef);
  public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
  public static readonly CharColumn CASETITLE = DatabaseColumn.Create<CharColumn>("casetitle", _tableDef);
  /// <summary>
  /// The handles are listed in the same order as the cols array in initTableDef. Keep the two
  /// orders aligned when a column is added or moved.
  /// </summary>
  public static readonly AllColumns All = DatabaseColumn.Create(MKPLCASENUM, EXTQUOTEID, ACCOUNTID, EXTCASEID, MKPLCASETYPE, TOTALAMOUNT, NEEDEDAMOUNT, AMOUNTTYPE, ISOCURRENCYNAME, STATUS, CREATEDDATE, DATEMODIFIED, CASECOST, USERNUM, CASETITLE);
}

/// <summary>
/// These constants repeat the strings used in Columns and initTableDef, but nothing ties them
/// together at compile time. A renamed column has to be changed in all three places.
/// </summary>
public static class ColumnNames
{
  public const string MKPLCASENUM = "mkplcasenum";
  public const string EXTQUOTEID = "extquoteid";
  public const string ACCOUNTID = "accountid";
  public const string EXTCASEID = "extcaseid";
  public const string MKPLCASETYPE = "mkplcasetype";
  public const string TOTALAMOUNT = "totalamount";
  public const string NEEDEDAMOUNT = "neededamount";
  public const string AMOUNTTYPE = "amounttype";
  public const string ISOCURRENCYNAME = "isocurrencyname";
  public const string STATUS = "status";
  public const string CREATEDDATE = "createddate";
  public const string DATEMODIFIED = "datemodified";
  public const string CASECOST = "casecost";
  public const string USERNUM = "usernum";
  public const string CASETITLE = "casetitle";
}

/// <summary>
/// Marked NonSerialized and built once per type; every instance shares it through
/// GetTableDefinition.
/// </summary>
[NonSerialized]
private static TableDefinition _tableDef = initTableDef();

//******************************** Private fields and auto-properties ***********************************
private string _extquoteid = Common.Default.ONBASE_DEFAULT_STRING;
/// <summary>
/// Like _extquoteid above, each string field starts from the shared Common.Default string value. A
/// new object reports that value until a setter or a load replaces it.
/// </summary>
private string _accountid = Common.Default.ONBASE_DEFAULT_STRING;
private string _extcaseid = Common.Default.ONBASE_DEFAULT_STRING;
private string _isocurrencyname = Common.Default.ONBASE_DEFAULT_STRING;
/// <summary>
/// No member of this class ever assigns createddate or datemodified. They keep the shared default
/// date unless a caller sets them or a load fills them.
/// </summary>
private DateTime _createddate = Common.Default.ONBASE_DEFAULT_DATETIME;
private DateTime _datemodified = Common.Default.ONBASE_DEFAULT_DATETIME;
private string _casetitle = Common.Default.ONBASE_DEFAULT_STRING;
/// <summary>
/// Numeric fields start at 0. A zero mkplcasenum is what tells SetMaxnumKey a key is still needed.
/// </summary>
private long _mkplcasenum;
private long _mkplcasetype;
/// <summary>
/// The amount fields are decimal because their columns use DataType.Currency. Like the other
/// numeric fields, they start at 0.
/// </summary>
private decimal _totalamount;
private decimal _neededamount;
private long _amounttype;
private long _status;
private decimal _casecost;
private long _usernum;

//******************************** Public Properties ********************************************

protected internal override TableDefinition GetTableDefinition()
{
  // Every instance returns the same static definition object, so there is only one definition for
  // the type.
  return _tableDef;
}

public long mkplcasenum
{
  get 
  { 
    return _mkplcasenum; 
  }
  set 
  { 
    // setFieldIfDifferent is used by every setter, so assigning an unchanged value does not mark
    // the field as changed.
    base.setFieldIfDifferent(ref _mkplcasenum, value, "mkplcasenum"); 
  }
}

public string extquoteid
{
  get 
  { 
    return _extquoteid; 
  }
  set 
  { 
    base.setFieldIfDifferent(ref _extquoteid, value, "extquoteid"); 
  }
}

public string accountid
{
  get 
  { 
    return _accountid; 
  }
  set 
  { 
    base.setFieldIfDifferent(ref _accountid, value, "accountid"); 
  }
}

public string extcaseid
{
  get 
  { 
    return _extcaseid; 
  }
  set 
  { 
    base.setFieldIfDifferent(ref _extcaseid, value, "extcaseid"); 
  }
}

public long mkplcasetype
{
  get 
  { 
    return _mkplcasetype; 
  }
  set 
  { 
    base.setFieldIfDifferent(ref _mkplcasetype, value, "mkplcasetype"); 
  }
}

public decimal totalamount
{
  get 
  { 
    return _totalamount; 
  }
  set 
  { 
    base.setFieldIfDifferent(ref _totalamount, value, "totalamount"); 
  }
}

public decimal neededamount
{
  get 
  { 
    return _neededamount; 
  }
  set 
  { 
    base.setFieldIfDifferent(ref _neededamount, value, "neededamount"); 
  }
}

public long amounttype
{
  get 
  { 
    return _amounttype; 
  }
  set 
  { 
    base.setFieldIfDifferent(ref _amounttype, value, "amounttype"); 
  }
}

public string isocurrencyname
{
  get 
  { 
    return _isocurrencyname; 
  }
  set 
  { 
    // The column holds 3 characters, so only a three-letter code fits here.
    base.setFieldIfDifferent(ref _isocurrencyname, value, "isocurrencyname"); 
  }
}

/// <summary>
/// status is the second column of the non-unique index mkplcase2, which initTableDef builds as
/// (usernum, status).
/// </summary>
public long status
{
  get 
  { 
    return _status; 
  }
  set 
  { 
    base.setFieldIfDifferent(ref _status, value, "status"); 
  }
}

public DateTime createddate
{
  get 
  { 
    return _createddate; 
  }
  set 
  { 
    base.setFieldIfDifferent(ref _createddate, value, "createddate"); 
  }
}

public DateTime datemodified
{
  get 
  { 
    return _datemodified; 
  }
  set 
  { 
    base.setFieldIfDifferent(ref _datemodified, value, "datemodified"); 
  }
}

public decimal casecost
{
  get 
  { 
    return _casecost; 
  }
  set 
  { 
    base.setFieldIfDifferent(ref _casecost, value, "casecost"); 
  }
}

/// <summary>
/// usernum is the leading column of index mkplcase2, so a lookup by user alone, or by user and
/// status, matches that index's column order.
/// </summary>
public long usernum
{
  get 
  { 
    return _usernum; 
  }
  set 
  { 
    base.setFieldIfDifferent(ref _usernum, value, "usernum"); 
  }
}

public string casetitle
{
  get 
  { 
    return _casetitle; 
  }
  set 
  { 
    base.setFieldIfDifferent(ref _casetitle, value, "casetitle"); 
  }
}

private static string _tableName;

/// <summary>
/// The name comes from typeof(mkplcase).Name and is cached in _tableName on the first read. It
/// equals the "mkplcase" passed to TableDefinition only as long as the class name and the table
/// name stay the same.
/// </summary>
public static string TableName
{
  get { return _tableName ?? (_tableName = typeof(mkplcase).Name); }
}




protected override void InitializeColumns(DatabaseColumnBuilder builder)
{
  // Each MapColumn pairs a field with its column handle; adding a column means adding it here, in
  // Columns, ColumnNames and initTableDef together.
  builder.SetMapAction(
    delegate(IDataObjectMapper objectMapper)
    {
      // Because the field itself is passed by ref, the mapper can read or assign it directly
      // without going through the property setter.
      objectMapper.MapColumn(ref _mkplcasenum, Columns.MKPLCASENUM);
      objectMapper.MapColumn(ref _extquoteid, Columns.EXTQUOTEID);
      objectMapper.MapColumn(ref _accountid, Columns.ACCOUNTID);
      objectMapper.MapColumn(ref _extcaseid, Columns.EXTCASEID);
      objectMapper.MapColumn(ref _mkplcasetype, Columns.MKPLCASETYPE);
      objectMapper.MapColumn(ref _totalamount, Columns.TOTALAMOUNT);
      objectMapper.MapColumn(ref _neededamount, Columns.NEEDEDAMOUNT);
      objectMapper.MapColumn(ref _amounttype, Columns.AMOUNTTYPE);
      objectMapper.MapColumn(ref _isocurrencyname, Columns.ISOCURRENCYNAME);
      objectMapper.MapColumn(ref _status, Columns.STATUS);
      objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
      objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
      objectMapper.MapColumn(ref _casecost, Columns.CASECOST);
      objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
      objectMapper.MapColumn(ref _casetitle, Columns.CASETITLE);
    });
}

/// <summary>
/// Runs a key lookup only when mkplcasenum is still 0, so a record that already has a number keeps
/// it on later saves. Setting it by hand to a nonzero value skips the generator.
/// </summary>
public override void SetMaxnumKey(string dataSourceName)
{
  if (this.mkplcasenum == 0)
  {
    // Uses the MarketPlaceCaseNum counter, which matches MaxNumKey 1174 on the key column below.
    this.mkplcasenum = KeyGenerator.GenerateLegacyKey(dataSourceName, global::FenteLor.LegacyKeys.MarketPlaceCaseNum);
  }
}

public override bool UseNonStandardKeyGeneration
{
    get { return false; }
}


//************************ Class Methods and Static Methods *********************************

internal static TableDefinition initTableDef() {
    // The position of each entry matters, because idxs below refers to columns by index into this
    // array rather than by name.
    ColumnDefinition[] cols = {
        new ColumnDefinition("mkplcasenum", DataType.Integer) { Property = "_mkplcasenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1174  },
        new ColumnDefinition("extquoteid", DataType.Char, 50) { Property = "_extquoteid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
        new ColumnDefinition("accountid", DataType.Char, 50) { Property = "_accountid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
        new ColumnDefinition("extcaseid", DataType.Char, 50) { Property = "_extcaseid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
        new ColumnDefinition("mkplcasetype", DataType.Integer) { Property = "_mkplcasetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
        new ColumnDefinition("totalamount", DataType.Currency) { Property = "_totalamount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
        new ColumnDefinition("neededamount", DataType.Currency) { Property = "_neededamount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
        new ColumnDefinition("amounttype", DataType.Integer) { Property = "_amounttype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
        new ColumnDefinition("isocurrencyname", DataType.Char, 3) { Property = "_isocurrencyname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
        new ColumnDefinition("status", DataType.Integer) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
        new ColumnDefinition("createddate", DataType.DateTime) { Property = "_createddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
        new ColumnDefinition("datemodified", DataType.DateTime) { Property = "_datemodified", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
        new ColumnDefinition("casecost", DataType.Currency) { Property = "_casecost", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
        new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
        new ColumnDefinition("casetitle", DataType.Char, 255) { Property = "_casetitle", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
    };

    // cols[13] is usernum and cols[9] is status, so mkplcase2 covers (usernum, status). Inserting
    // a column before either of them would shift these positions and silently index different
    // columns.
    IndexDefinition[] idxs = {
        new IndexDefinition("mkplcase1", new[] { cols[0] }, DbSpace.Default) { IsUnique = true },
        new IndexDefinition("mkplcase2", new[] { cols[13],cols[9] }, DbSpace.Default) { IsUnique = false },
    };

    // The string "mkplcase" must equal TableName and the type argument must be this class. Lookups
    // that go by name or by type then find the same definition.
    return new TableDefinition("mkplcase", cols, idxs, DbSpace.Default, typeof(mkplcase), "dranerel");

}

} // end class mkplcase

} // end namespace FenteLor
