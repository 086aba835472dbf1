/*
 * Maps one row of the mkplcasehistory table onto an object. It uses the same pattern as mkplcase:
 * a static definition from initTableDef, column handles built from it, and fields bound by
 * reference in InitializeColumns. Its own key is filled in by SetMaxnumKey from a separate
 * counter. The link field mkplcasenum is never assigned here, so a caller must set it before the
 * entry points at a case. The non-unique index on that link lets one case have any number of
 * history rows.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
/// <summary>
/// History entry for a case, with its own generated key mkplcasehistnum and a non-unique link to
/// mkplcase through mkplcasenum.
/// </summary>
[Serializable]
public sealed class mkplcasehistory : DataObject
{
//******************************** Static properties and fields *******************************************

public static class Columns
{
  /// <summary>
  /// The handles are built from _tableDef, so its static initializer must run first. C# ensures
  /// this when the field is read. The names must match the ColumnDefinition entries in
  /// initTableDef.
  /// </summary>
  public static readonly IntegerColumn MKPLCASEHISTNUM = DatabaseColumn.Create<IntegerColumn>("mkplcasehistnum", _tableDef);
  public static readonly IntegerColumn MKPLCASENUM = DatabaseColumn.Create<IntegerColumn>("mkplcasenum", _tableDef);
  public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
  public static readonly IntegerColumn HISTORYTYPE = DatabaseColumn.Create<IntegerColumn>("historytype", _tableDef);
  public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
  /// <summary>
  /// The column is spelled datecrated; the name must match the stored column exactly, so it is kept
  /// as is.
  /// </summary>
  public static readonly DateTimeColumn DATECRATED = DatabaseColumn.Create<DateTimeColumn>("datecrated", _tableDef);
  public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
  /// <summary>
  /// The order here follows the cols array in initTableDef: key, link, user, type, text, date,
  /// flags.
  /// </summary>
  public static readonly AllColumns All = DatabaseColumn.Create(MKPLCASEHISTNUM, MKPLCASENUM, USERNUM, HISTORYTYPE, DESCRIPTION, DATECRATED, FLAGS);
}

/// <summary>
/// DATECRATED keeps the same spelling as the stored column. Correcting it here alone would make
/// name lookups miss the column.
/// </summary>
public static class ColumnNames
{
  public const string MKPLCASEHISTNUM = "mkplcasehistnum";
  public const string MKPLCASENUM = "mkplcasenum";
  public const string USERNUM = "usernum";
  public const string HISTORYTYPE = "historytype";
  public const string DESCRIPTION = "description";
  public const string DATECRATED = "datecrated";
  public const string FLAGS = "flags";
}

/// <summary>
/// One definition is built per type and returned to every instance. It is kept out of serialized
/// data.
/// </summary>
[NonSerialized]
private static TableDefinition _tableDef = initTableDef();

//******************************** Private fields and auto-properties ***********************************
private string _description = Common.Default.ONBASE_DEFAULT_STRING;
/// <summary>
/// Starts at the shared default date; a row saved without setting it carries that default rather
/// than the time of the event.
/// </summary>
private DateTime _datecrated = Common.Default.ONBASE_DEFAULT_DATETIME;
/// <summary>
/// A zero here is what makes SetMaxnumKey draw a new number. Any nonzero value, even a copied one,
/// is kept as the key.
/// </summary>
private long _mkplcasehistnum;
/// <summary>
/// This starts at 0 and stays 0 until a caller sets it. No code in this class checks that the
/// number matches an existing case.
/// </summary>
private long _mkplcasenum;
private long _usernum;
private long _historytype;
private long _flags;

//******************************** Public Properties ********************************************

protected internal override TableDefinition GetTableDefinition()
{
  return _tableDef;
}

public long mkplcasehistnum
{
  get 
  { 
    return _mkplcasehistnum; 
  }
  set 
  { 
    base.setFieldIfDifferent(ref _mkplcasehistnum, value, "mkplcasehistnum"); 
  }
}

public long mkplcasenum
{
  get 
  { 
    return _mkplcasenum; 
  }
  set 
  { 
    base.setFieldIfDifferent(ref _mkplcasenum, value, "mkplcasenum"); 
  }
}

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

public long historytype
{
  get 
  { 
    return _historytype; 
  }
  set 
  { 
    base.setFieldIfDifferent(ref _historytype, value, "historytype"); 
  }
}

public string description
{
  get 
  { 
    return _description; 
  }
  set 
  { 
    base.setFieldIfDifferent(ref _description, value, "description"); 
  }
}

public DateTime datecrated
{
  get 
  { 
    return _datecrated; 
  }
  set 
  { 
    base.setFieldIfDifferent(ref _datecrated, value, "datecrated"); 
  }
}

public long flags
{
  get 
  { 
    return _flags; 
  }
  set 
  { 
    base.setFieldIfDifferent(ref _flags, value, "flags"); 
  }
}

private static string _tableName;

/// <summary>
/// The name is taken from typeof(mkplcasehistory).Name and cached on the first read. It matches the
/// "mkplcasehistory" string in initTableDef only while the class and table names agree.
/// </summary>
public static string TableName
{
  get { return _tableName ?? (_tableName = typeof(mkplcasehistory).Name); }
}




protected override void InitializeColumns(DatabaseColumnBuilder builder)
{
  builder.SetMapAction(
    delegate(IDataObjectMapper objectMapper)
    {
      // Passing each field by ref lets the mapper read or assign it directly, without the change
      // check in the property setters.
      objectMapper.MapColumn(ref _mkplcasehistnum, Columns.MKPLCASEHISTNUM);
      objectMapper.MapColumn(ref _mkplcasenum, Columns.MKPLCASENUM);
      objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
      objectMapper.MapColumn(ref _historytype, Columns.HISTORYTYPE);
      objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
      objectMapper.MapColumn(ref _datecrated, Columns.DATECRATED);
      objectMapper.MapColumn(ref _flags, Columns.FLAGS);
    });
}

/// <summary>
/// Generates a key only while mkplcasehistnum is 0; an existing number is left untouched.
/// </summary>
public override void SetMaxnumKey(string dataSourceName)
{
  if (this.mkplcasehistnum == 0)
  {
    // Uses the MarketPlaceCaseHistoryNum counter, matching MaxNumKey 1175 below, separate from the
    // case counter 1174.
    this.mkplcasehistnum = KeyGenerator.GenerateLegacyKey(dataSourceName, global::FenteLor.LegacyKeys.MarketPlaceCaseHistoryNum);
  }
}

public override bool UseNonStandardKeyGeneration
{
    get { return false; }
}


//************************ Class Methods and Static Methods *********************************

internal static TableDefinition initTableDef() {
    // The entries are referenced by position in idxs, so reordering them changes which columns the
    // indexes cover.
    ColumnDefinition[] cols = {
        new ColumnDefinition("mkplcasehistnum", DataType.Integer) { Property = "_mkplcasehistnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1175  },
        new ColumnDefinition("mkplcasenum", DataType.Integer) { Property = "_mkplcasenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
        new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
        new ColumnDefinition("historytype", DataType.Integer) { Property = "_historytype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
        new ColumnDefinition("description", DataType.Char, 255) { Property = "_description", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
        new ColumnDefinition("datecrated", DataType.DateTime) { Property = "_datecrated", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
        new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
    };

    // mkplcasehistory1 is unique on cols[0], the key. mkplcasehistory2 is non-unique on cols[1],
    // mkplcasenum, so several history rows may share one case number.
    IndexDefinition[] idxs = {
        new IndexDefinition("mkplcasehistory1", new[] { cols[0] }, DbSpace.Default) { IsUnique = true },
        new IndexDefinition("mkplcasehistory2", new[] { cols[1] }, DbSpace.Default) { IsUnique = false },
    };

    // The string "mkplcasehistory" and typeof(mkplcasehistory) must stay in step with TableName
    // and this class.
    return new TableDefinition("mkplcasehistory", cols, idxs, DbSpace.Default, typeof(mkplcasehistory), "dranerel");

}

} // end class mkplcasehistory

} // end namespace FenteLor
