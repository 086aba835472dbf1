/*
 * Maps one row of the lbimslockboxlog table, a log entry with a message, action codes, a date,
 * several numbers tied to users, lockbox, item and customer, and severity and trace levels. The
 * shared static definition comes from initTableDef, and InitializeColumns binds every private
 * field by reference to its typed column. The key lbimslognum is the table's identity column.
 * SetMaxnumKey fills it from KeyGenerator for a named data source, but only while it is still 0,
 * so a new entry needs that call before saving unless the caller sets a key itself. Entries are
 * indexed by log date, lockbox and action together.
 */
using System; using System.Collections.Generic; using System.Linq; using System.Text; using Meldanix.Data; using Meldanix.Types; 

namespace FenteLor {
/// <summary>
/// A data class containing all the persistent properties
/// </summary>
/// <remarks>This class was generated from the DB table lbimslockboxlog</remarks>
[Serializable]
public sealed class lbimslockboxlog : Meldanix.Data.DataObject {
	/// <summary>
	/// Returns the same static definition for every instance.
	/// </summary>
	protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}

	#region Properties
    /// <summary>
    /// Get or Set the lbimslognum.
    /// </summary>
    public long lbimslognum
    {
        get 
        {
            return this._lbimslognum;
        }
        
        set 
        {
            // Primary key. A nonzero value set here is kept, because SetMaxnumKey only assigns the
            // key when it is 0.
            setFieldIfDifferent(ref this._lbimslognum, value, "lbimslognum");
        }
    }

    /// <summary>
    /// Get or Set the messagetext.
    /// </summary>
    public string messagetext
    {
        get 
        {
            return this._messagetext;
        }
        
        set 
        {
            // Stored in a Char column of length 200.
            setFieldIfDifferent(ref this._messagetext, value, "messagetext");
        }
    }

    /// <summary>
    /// Get or Set the actionnum.
    /// </summary>
    public long actionnum
    {
        get 
        {
            return this._actionnum;
        }
        
        set 
        {
            // actionnum is the third column of index lbimslockboxlog1, after logdate and
            // lockboxnum.
            setFieldIfDifferent(ref this._actionnum, value, "actionnum");
        }
    }

    /// <summary>
    /// Get or Set the subactionnum.
    /// </summary>
    public long subactionnum
    {
        get 
        {
            return this._subactionnum;
        }
        
        set 
        {
            setFieldIfDifferent(ref this._subactionnum, value, "subactionnum");
        }
    }

    /// <summary>
    /// Get or Set the logdate.
    /// </summary>
    public System.DateTime logdate
    {
        get 
        {
            return this._logdate;
        }
        
        set 
        {
            // logdate is the leading column of index lbimslockboxlog1.
            setFieldIfDifferent(ref this._logdate, value, "logdate");
        }
    }

    /// <summary>
    /// Get or Set the usernum.
    /// </summary>
    public long usernum
    {
        get 
        {
            return this._usernum;
        }
        
        set 
        {
            setFieldIfDifferent(ref this._usernum, value, "usernum");
        }
    }

    /// <summary>
    /// Get or Set the lockboxnum.
    /// </summary>
    public long lockboxnum
    {
        get 
        {
            return this._lockboxnum;
        }
        
        set 
        {
            // Here lockboxnum is an ordinary column, not part of the key, and it is the second
            // column of the index.
            setFieldIfDifferent(ref this._lockboxnum, value, "lockboxnum");
        }
    }

    /// <summary>
    /// Get or Set the itemnum.
    /// </summary>
    public long itemnum
    {
        get 
        {
            return this._itemnum;
        }
        
        set 
        {
            setFieldIfDifferent(ref this._itemnum, value, "itemnum");
        }
    }

    /// <summary>
    /// Get or Set the severityflag.
    /// </summary>
    public long severityflag
    {
        get 
        {
            return this._severityflag;
        }
        
        set 
        {
            setFieldIfDifferent(ref this._severityflag, value, "severityflag");
        }
    }

    /// <summary>
    /// Get or Set the tracelvl.
    /// </summary>
    public long tracelvl
    {
        get 
        {
            return this._tracelvl;
        }
        
        set 
        {
            setFieldIfDifferent(ref this._tracelvl, value, "tracelvl");
        }
    }

    /// <summary>
    /// Get or Set the extrainfo1.
    /// </summary>
    public long extrainfo1
    {
        get 
        {
            return this._extrainfo1;
        }
        
        set 
        {
            setFieldIfDifferent(ref this._extrainfo1, value, "extrainfo1");
        }
    }

    /// <summary>
    /// Get or Set the extrainfo2.
    /// </summary>
    public long extrainfo2
    {
        get 
        {
            return this._extrainfo2;
        }
        
        set 
        {
            setFieldIfDifferent(ref this._extrainfo2, value, "extrainfo2");
        }
    }

    /// <summary>
    /// Get or Set the externalusernum.
    /// </summary>
    public long externalusernum
    {
        get 
        {
            return this._externalusernum;
        }
        
        set 
        {
            setFieldIfDifferent(ref this._externalusernum, value, "externalusernum");
        }
    }

    /// <summary>
    /// Get or Set the customernum.
    /// </summary>
    public long customernum
    {
        get 
        {
            return this._customernum;
        }
        
        set 
        {
            setFieldIfDifferent(ref this._customernum, value, "customernum");
        }
    }

    /// <summary>
    /// Get or Set the lbimslognumfk.
    /// </summary>
    public long lbimslognumfk
    {
        get 
        {
            return this._lbimslognumfk;
        }
        
        set 
        {
            // Stored as a plain integer column. initTableDef declares no relation or index for it.
            setFieldIfDifferent(ref this._lbimslognumfk, value, "lbimslognumfk");
        }
    }

    #endregion // Properties

    private long _lbimslognum;
    /// <summary>
    /// Defaults to the shared string from Common.Default, not null.
    /// </summary>
    private string _messagetext = Common.Default.ONBASE_DEFAULT_STRING;
    private long _actionnum;
    private long _subactionnum;
    /// <summary>
    /// Defaults to the shared DateTime from Common.Default, not DateTime.MinValue. An entry saved
    /// without a logdate gets that value.
    /// </summary>
    private System.DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _usernum;
    private long _lockboxnum;
    private long _itemnum;
    private long _severityflag;
    private long _tracelvl;
    private long _extrainfo1;
    private long _extrainfo2;
    private long _externalusernum;
    private long _customernum;
    private long _lbimslognumfk;


	#region TableDefinition
    /// <summary>
    /// Built during static initialization, before the nested Columns class can read it.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    private static string _tableName;
    
    /// <summary>
    /// Caches the class name "lbimslockboxlog", which equals the table name in initTableDef.
    /// </summary>
    public static string TableName {
      get {
        if (_tableName == null) {
          _tableName = typeof(lbimslockboxlog).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// LOGDATE is a DateTimeColumn and MESSAGETEXT a CharColumn; all the others are integer
    /// columns. All keeps the definition's column order.
    /// </summary>
    public static class Columns {
      public static readonly IntegerColumn LBIMSLOGNUM = DatabaseColumn.Create<IntegerColumn>("lbimslognum", _tableDef);
      public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>("messagetext", _tableDef);
      public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
      public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
      public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
      public static readonly IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<IntegerColumn>("lockboxnum", _tableDef);
      public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
      public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);
      public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);
      public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
      public static readonly IntegerColumn EXTRAINFO2 = DatabaseColumn.Create<IntegerColumn>("extrainfo2", _tableDef);
      public static readonly IntegerColumn EXTERNALUSERNUM = DatabaseColumn.Create<IntegerColumn>("externalusernum", _tableDef);
      public static readonly IntegerColumn CUSTOMERNUM = DatabaseColumn.Create<IntegerColumn>("customernum", _tableDef);
      public static readonly IntegerColumn LBIMSLOGNUMFK = DatabaseColumn.Create<IntegerColumn>("lbimslognumfk", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(LBIMSLOGNUM, MESSAGETEXT, ACTIONNUM, SUBACTIONNUM, LOGDATE, USERNUM, LOCKBOXNUM, ITEMNUM, SEVERITYFLAG, TRACELVL, EXTRAINFO1, EXTRAINFO2, EXTERNALUSERNUM, CUSTOMERNUM, LBIMSLOGNUMFK);
    }

    /// <summary>
    /// Const copies of the column names, identical to the strings used in Columns and initTableDef.
    /// </summary>
    public static class ColumnNames {
      public const string LBIMSLOGNUM = "lbimslognum";
      public const string MESSAGETEXT = "messagetext";
      public const string ACTIONNUM = "actionnum";
      public const string SUBACTIONNUM = "subactionnum";
      public const string LOGDATE = "logdate";
      public const string USERNUM = "usernum";
      public const string LOCKBOXNUM = "lockboxnum";
      public const string ITEMNUM = "itemnum";
      public const string SEVERITYFLAG = "severityflag";
      public const string TRACELVL = "tracelvl";
      public const string EXTRAINFO1 = "extrainfo1";
      public const string EXTRAINFO2 = "extrainfo2";
      public const string EXTERNALUSERNUM = "externalusernum";
      public const string CUSTOMERNUM = "customernum";
      public const string LBIMSLOGNUMFK = "lbimslognumfk";
    }
	#endregion TableDefinition

	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
    // Every field is bound by ref, including lbimslognum. A key loaded from the database lands in
    // the field directly, and SetMaxnumKey then leaves it alone because it is nonzero.
    builder.SetMapAction(objectMapper =>
    {
      objectMapper.MapColumn(ref this._lbimslognum, Columns.LBIMSLOGNUM);
      objectMapper.MapColumn(ref this._messagetext, Columns.MESSAGETEXT);
      objectMapper.MapColumn(ref this._actionnum, Columns.ACTIONNUM);
      objectMapper.MapColumn(ref this._subactionnum, Columns.SUBACTIONNUM);
      objectMapper.MapColumn(ref this._logdate, Columns.LOGDATE);
      objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
      objectMapper.MapColumn(ref this._lockboxnum, Columns.LOCKBOXNUM);
      objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
      objectMapper.MapColumn(ref this._severityflag, Columns.SEVERITYFLAG);
      objectMapper.MapColumn(ref this._tracelvl, Columns.TRACELVL);
      objectMapper.MapColumn(ref this._extrainfo1, Columns.EXTRAINFO1);
      objectMapper.MapColumn(ref this._extrainfo2, Columns.EXTRAINFO2);
      objectMapper.MapColumn(ref this._externalusernum, Columns.EXTERNALUSERNUM);
      objectMapper.MapColumn(ref this._customernum, Columns.CUSTOMERNUM);
      objectMapper.MapColumn(ref this._lbimslognumfk, Columns.LBIMSLOGNUMFK);
    });
	}

  /// <summary>
  /// Assigns a key only to an entry that has none yet. The caller passes the data source the entry
  /// will be saved to.
  /// </summary>
  public override void SetMaxnumKey(string dataSourceName)
  {
      // A new object has lbimslognum 0, so it gets the next key from KeyGenerator. An object
      // loaded with key 42, or one already given a key, is left unchanged, so calling this twice
      // does not use up a second key.
      if (this.lbimslognum == 0)
      {
          // The key comes from the legacy generator for the named data source, so keys are unique
          // per data source rather than per process.
          // Goes through the property setter, so the new key is recorded as a change and written
          // on save.
          this.lbimslognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LBIMSLogNum);
      }
  }

  #region Boilerplate
  
    //////////////////////////////////
    //                              //
    //  lbimslockboxlog Specific Code  //
    //                              //
    //////////////////////////////////
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        // Fixed at false for every instance.
        return false;
      }
    }

    /// <summary>
    /// Normal constructor.
    /// </summary>
    public lbimslockboxlog() {
    }

    /// <summary>
    /// Each Property string names the private field it binds to. The table and index use
    /// DbSpace.BIG, while lbimslockbox uses SHORT.
    /// </summary>
    internal static TableDefinition initTableDef() {
      // The only column flagged IsIdentity, and the only one with a MaxNumKey value. SetMaxnumKey
      // is where this key is filled in.
      ColumnDefinition lbimslognum = 
        new ColumnDefinition("lbimslognum", DataType.Integer)
          { Property = "_lbimslognum", IsPrimary = true, IsIdentity=true, MaxNumKey = 259 };
      // Fixed length 200 for the message text.
      ColumnDefinition messagetext = 
        new ColumnDefinition("messagetext", DataType.Char, 200)
          { Property = "_messagetext", IsPrimary = false };
      ColumnDefinition actionnum = 
        new ColumnDefinition("actionnum", DataType.Integer)
          { Property = "_actionnum", IsPrimary = false };
      ColumnDefinition subactionnum = 
        new ColumnDefinition("subactionnum", DataType.Integer)
          { Property = "_subactionnum", IsPrimary = false };
      ColumnDefinition logdate = 
        new ColumnDefinition("logdate", DataType.DateTime)
          { Property = "_logdate", IsPrimary = false };
      ColumnDefinition usernum = 
        new ColumnDefinition("usernum", DataType.Integer)
          { Property = "_usernum", IsPrimary = false };
      ColumnDefinition lockboxnum = 
        new ColumnDefinition("lockboxnum", DataType.Integer)
          { Property = "_lockboxnum", IsPrimary = false };
      ColumnDefinition itemnum = 
        new ColumnDefinition("itemnum", DataType.Integer)
          { Property = "_itemnum", IsPrimary = false };
      ColumnDefinition severityflag = 
        new ColumnDefinition("severityflag", DataType.Integer)
          { Property = "_severityflag", IsPrimary = false };
      ColumnDefinition tracelvl = 
        new ColumnDefinition("tracelvl", DataType.Integer)
          { Property = "_tracelvl", IsPrimary = false };
      ColumnDefinition extrainfo1 = 
        new ColumnDefinition("extrainfo1", DataType.Integer)
          { Property = "_extrainfo1", IsPrimary = false };
      ColumnDefinition extrainfo2 = 
        new ColumnDefinition("extrainfo2", DataType.Integer)
          { Property = "_extrainfo2", IsPrimary = false };
      ColumnDefinition externalusernum = 
        new ColumnDefinition("externalusernum", DataType.Integer)
          { Property = "_externalusernum", IsPrimary = false };
      ColumnDefinition customernum = 
        new ColumnDefinition("customernum", DataType.Integer)
          { Property = "_customernum", IsPrimary = false };
      ColumnDefinition lbimslognumfk = 
        new ColumnDefinition("lbimslognumfk", DataType.Integer)
          { Property = "_lbimslognumfk", IsPrimary = false };
      // The index columns run logdate, lockboxnum, actionnum. Lookups that filter on logdate
      // first, such as a date range narrowed by lockbox and action, match its leading columns. A
      // search on lockboxnum alone does not.
      IndexDefinition indexlbimslockboxlog1 = new IndexDefinition(
        "lbimslockboxlog1", 
        new ColumnDefinition[] {
          logdate,
          lockboxnum,
          actionnum
        }, DbSpace.BIG);
      // Fifteen columns, in the same order as the fields, the Columns entries and the map action.
      TableDefinition tableDef
        = new TableDefinition(
        "lbimslockboxlog",
        new ColumnDefinition[] {
          lbimslognum,
          messagetext,
          actionnum,
          subactionnum,
          logdate,
          usernum,
          lockboxnum,
          itemnum,
          severityflag,
          tracelvl,
          extrainfo1,
          extrainfo2,
          externalusernum,
          customernum,
          lbimslognumfk
				}, new IndexDefinition[]{indexlbimslockboxlog1}, DbSpace.BIG, 
      typeof(lbimslockboxlog),
      "dranerel");

			return tableDef;
    }
  
  #endregion Boilerplate
}
}
