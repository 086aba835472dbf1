/*
 * Maps a fourteen-column log table whose rows are numbered by processinglognum and carry user,
 * register, date, message text and several integer codes and references. initTableDef builds one
 * static TableDefinition with four indexes, none marked unique, all in the data source space. The
 * nested Columns objects are created from that definition using the ColumnNames strings, and
 * InitializeColumns binds each backing field by reference to its column. SetMaxnumKey replaces a
 * zero log number with one drawn from the legacy counter for the given data source, and each
 * property setter passes through setFieldIfDifferent.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  [Serializable]
  public sealed class processinglog : DataObject
  {
    #region Table Definition
    /// <summary>
    /// Kept out of serialization because the definition is shared by all instances and rebuilt when
    /// the type loads.
    /// </summary>
    [NonSerialized]
    static private TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Hands the base class the single static definition, so all instances describe the same table.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
    #endregion
    #region Property
    private long _processinglognum;
    public long processinglognum
    {
      get
      {
        return _processinglognum;
      }
      set
      {
        // Passes the property name "processinglognum", whereas the column definition's Property
        // holds the field name "_processinglognum". Every property below splits its names the same
        // way.
        setFieldIfDifferent(ref _processinglognum, value, nameof(processinglognum));
      }
    }

    private long _usernum;
    /// <summary>
    /// Its column has MaxNumKey 0, unlike the 172 on processinglognum, so SetMaxnumKey never fills
    /// it and the caller sets it.
    /// </summary>
    public long usernum
    {
      get
      {
        return _usernum;
      }
      set
      {
        setFieldIfDifferent(ref _usernum, value, nameof(usernum));
      }
    }

    private long _registernum;
    public long registernum
    {
      get
      {
        return _registernum;
      }
      set
      {
        setFieldIfDifferent(ref _registernum, value, nameof(registernum));
      }
    }

    /// <summary>
    /// Unset dates hold the shared default date, not DateTime.MinValue, so queries for missing
    /// dates must compare with that default.
    /// </summary>
    private DateTime _logdate = Default.ONBASE_DEFAULT_DATETIME;
    public DateTime logdate
    {
      get
      {
        return _logdate;
      }
      set
      {
        setFieldIfDifferent(ref _logdate, value, nameof(logdate));
      }
    }

    private string _messagetext = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Starts at the shared default string rather than null. Its column is defined in initTableDef
    /// as Char with length 200.
    /// </summary>
    public string messagetext
    {
      get
      {
        return _messagetext;
      }
      set
      {
        setFieldIfDifferent(ref _messagetext, value, nameof(messagetext));
      }
    }

    private long _actionnum;
    /// <summary>
    /// actionnum and subactionnum are separate columns, and nothing here checks that one is set
    /// when the other is.
    /// </summary>
    public long actionnum
    {
      get
      {
        return _actionnum;
      }
      set
      {
        setFieldIfDifferent(ref _actionnum, value, nameof(actionnum));
      }
    }

    private long _subactionnum;
    public long subactionnum
    {
      get
      {
        return _subactionnum;
      }
      set
      {
        setFieldIfDifferent(ref _subactionnum, value, nameof(subactionnum));
      }
    }

    private long _severityflag;
    /// <summary>
    /// Leading column of index processinglog4, which is followed by logdate.
    /// </summary>
    public long severityflag
    {
      get
      {
        return _severityflag;
      }
      set
      {
        setFieldIfDifferent(ref _severityflag, value, nameof(severityflag));
      }
    }

    private long _batchnum;
    /// <summary>
    /// The only column of index processinglog2.
    /// </summary>
    public long batchnum
    {
      get
      {
        return _batchnum;
      }
      set
      {
        setFieldIfDifferent(ref _batchnum, value, nameof(batchnum));
      }
    }

    private long _parsefilenum;
    /// <summary>
    /// Leading column of index processinglog3, which is followed by logdate.
    /// </summary>
    public long parsefilenum
    {
      get
      {
        return _parsefilenum;
      }
      set
      {
        setFieldIfDifferent(ref _parsefilenum, value, nameof(parsefilenum));
      }
    }

    private long _verifyitemnum;
    public long verifyitemnum
    {
      get
      {
        return _verifyitemnum;
      }
      set
      {
        setFieldIfDifferent(ref _verifyitemnum, value, nameof(verifyitemnum));
      }
    }

    private long _extrainfo1;
    public long extrainfo1
    {
      get
      {
        return _extrainfo1;
      }
      set
      {
        setFieldIfDifferent(ref _extrainfo1, value, nameof(extrainfo1));
      }
    }

    private long _tracelvl;
    public long tracelvl
    {
      get
      {
        return _tracelvl;
      }
      set
      {
        setFieldIfDifferent(ref _tracelvl, value, nameof(tracelvl));
      }
    }

    private long _isacknowledged;
    /// <summary>
    /// Held as a long rather than a bool, matching its Integer column. Nothing here limits it to
    /// zero and one.
    /// </summary>
    public long isacknowledged
    {
      get
      {
        return _isacknowledged;
      }
      set
      {
        setFieldIfDifferent(ref _isacknowledged, value, nameof(isacknowledged));
      }
    }

    /// <summary>
    /// Derived from the class name, so renaming the class changes the table name used.
    /// </summary>
    static private string _tableName;
    static public string TableName
    {
      get
      {
        // Not synchronized, but concurrent first reads all compute the same "processinglog", which
        // equals the nameof used in initTableDef.
        if (_tableName == null)
        {
          _tableName = typeof(processinglog).Name;
        }
        return _tableName;
      }
    }
    #endregion
    #region Init Columns
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each MapColumn call pairs a backing field with the Columns object of the same name, in
      // colDef order. A column left out of this list would have no field bound to it.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _processinglognum, Columns.PROCESSINGLOGNUM);
        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
        objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
        objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
        objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
        objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
        objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
        objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
        objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
        objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
        objectMapper.MapColumn(ref _verifyitemnum, Columns.VERIFYITEMNUM);
        objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
        objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
        objectMapper.MapColumn(ref _isacknowledged, Columns.ISACKNOWLEDGED);
      });
    }
    #endregion
    /// <summary>
    /// Only a zero number counts as unassigned, so a caller that sets processinglognum keeps that
    /// value and no counter value is used up; the counter is drawn per data source.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Compares only with zero, so a negative number set by a caller is kept as it is.
      if (processinglognum == 0)
      {
        // Assigns through the property, so the generated number passes through setFieldIfDifferent
        // like any other write.
        processinglognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ProcessingLogNum);
      }
    }

    public override bool UseNonStandardKeyGeneration => false;

#region initTableDef()
    /// <summary>
    /// Run by the static initializer of _tableDef; the definition it returns is what
    /// GetTableDefinition hands out and what Columns reads.
    /// </summary>
    static internal TableDefinition initTableDef()
    {
      // Order here fixes the positions indexDef uses and matches the MapColumn calls and
      // Columns.All. The fourteen entries run from position 0, processinglognum, to 13,
      // isacknowledged.
      ColumnDefinition[] colDef = new ColumnDefinition[]
      {
        new ColumnDefinition(ColumnNames.PROCESSINGLOGNUM, DataType.Integer)
        {
          // Marked both primary and identity, and tied to legacy key 172, yet SetMaxnumKey still
          // fills it from the legacy counter when it is zero, so the number is normally known
          // before insert.
          Property = nameof(_processinglognum),
          IsPrimary = true,
          IsIdentity = true,
          MaxNumKey = 172,
        },

        new ColumnDefinition(ColumnNames.USERNUM, DataType.Integer)
        {
          Property = nameof(_usernum),
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition(ColumnNames.REGISTERNUM, DataType.Integer)
        {
          Property = nameof(_registernum),
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition(ColumnNames.LOGDATE, DataType.DateTime)
        {
          Property = nameof(_logdate),
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition(ColumnNames.MESSAGETEXT, DataType.Char, 200)
        {
          Property = nameof(_messagetext),
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition(ColumnNames.ACTIONNUM, DataType.Integer)
        {
          Property = nameof(_actionnum),
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition(ColumnNames.SUBACTIONNUM, DataType.Integer)
        {
          Property = nameof(_subactionnum),
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition(ColumnNames.SEVERITYFLAG, DataType.Integer)
        {
          Property = nameof(_severityflag),
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition(ColumnNames.BATCHNUM, DataType.Integer)
        {
          Property = nameof(_batchnum),
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition(ColumnNames.PARSEFILENUM, DataType.Integer)
        {
          Property = nameof(_parsefilenum),
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition(ColumnNames.VERIFYITEMNUM, DataType.Integer)
        {
          Property = nameof(_verifyitemnum),
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition(ColumnNames.EXTRAINFO1, DataType.Integer)
        {
          Property = nameof(_extrainfo1),
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition(ColumnNames.TRACELVL, DataType.Integer)
        {
          Property = nameof(_tracelvl),
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition(ColumnNames.ISACKNOWLEDGED, DataType.Integer)
        {
          Property = nameof(_isacknowledged),
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
      }
      ;

      // Indexes refer to columns by position in colDef: 3 is logdate, 7 severityflag, 8 batchnum,
      // 9 parsefilenum. Inserting or moving a column above these shifts every index onto the wrong
      // column.
      IndexDefinition[] indexDef = new IndexDefinition[4]
      {
        new IndexDefinition(nameof(processinglog) + "1", new ColumnDefinition[] { colDef[3] }, /*space*/DbSpace.DataSource),
        new IndexDefinition(nameof(processinglog) + "2", new ColumnDefinition[] { colDef[8] }, /*space*/DbSpace.DataSource),
        new IndexDefinition(nameof(processinglog) + "3", new ColumnDefinition[] { colDef[9], colDef[3] }, /*space*/DbSpace.DataSource),
        new IndexDefinition(nameof(processinglog) + "4", new ColumnDefinition[] { colDef[7], colDef[3] }, /*space*/DbSpace.DataSource),
      }
      // None of the four indexes sets IsUnique, so nothing in this definition makes dates, batch
      // numbers or their pairings unique. Each index is named from the class name plus a digit;
      // for example, "processinglog3" covers parsefilenum then logdate.
      ;

      // Log rows and their indexes go to the data source space, unlike the font map and
      // notification tables, which use the default space.
      return new TableDefinition(nameof(processinglog), colDef, indexDef, DbSpace.DataSource, typeof(processinglog), "dranerel");
    }
    #endregion

    #region Column Names and Columns

    /// <summary>
    /// Each column object is created from its ColumnNames string and _tableDef, so both must stay
    /// in step with colDef. The field types (IntegerColumn, DateTimeColumn, CharColumn) follow each
    /// column's DataType.
    /// </summary>
    public static class Columns
    {
      #region Column Definitions

      /// <summary>
      /// Reads _tableDef, so it depends on the static initializer above having already run.
      /// </summary>
      public static readonly IntegerColumn PROCESSINGLOGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PROCESSINGLOGNUM, _tableDef);
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
      public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REGISTERNUM, _tableDef);
      /// <summary>
      /// The only DateTimeColumn, matching DataType.DateTime on logdate.
      /// </summary>
      public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LOGDATE, _tableDef);
      /// <summary>
      /// CharColumn for the Char(200) message text.
      /// </summary>
      public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>(ColumnNames.MESSAGETEXT, _tableDef);
      public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ACTIONNUM, _tableDef);
      public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SUBACTIONNUM, _tableDef);
      public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEVERITYFLAG, _tableDef);
      public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BATCHNUM, _tableDef);
      public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARSEFILENUM, _tableDef);
      public static readonly IntegerColumn VERIFYITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VERIFYITEMNUM, _tableDef);
      public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTRAINFO1, _tableDef);
      public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TRACELVL, _tableDef);
      public static readonly IntegerColumn ISACKNOWLEDGED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ISACKNOWLEDGED, _tableDef);
      #endregion

      #region All Columns

      /// <summary>
      /// Lists all fourteen columns in colDef order, so a new column must be added here as well as
      /// in colDef and InitializeColumns.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
          PROCESSINGLOGNUM,
          USERNUM,
          REGISTERNUM,
          LOGDATE,
          MESSAGETEXT,
          ACTIONNUM,
          SUBACTIONNUM,
          SEVERITYFLAG,
          BATCHNUM,
          PARSEFILENUM,
          VERIFYITEMNUM,
          EXTRAINFO1,
          TRACELVL,
          ISACKNOWLEDGED
          );
      #endregion
    }

    /// <summary>
    /// Each constant is the database column name that both colDef and Columns use. Changing a value
    /// renames the column the definition targets, while the C# member names stay the same.
    /// </summary>
    public static class ColumnNames
    {
      public const string PROCESSINGLOGNUM = "processinglognum";
      public const string USERNUM = "usernum";
      public const string REGISTERNUM = "registernum";
      public const string LOGDATE = "logdate";
      public const string MESSAGETEXT = "messagetext";
      public const string ACTIONNUM = "actionnum";
      public const string SUBACTIONNUM = "subactionnum";
      public const string SEVERITYFLAG = "severityflag";
      public const string BATCHNUM = "batchnum";
      public const string PARSEFILENUM = "parsefilenum";
      public const string VERIFYITEMNUM = "verifyitemnum";
      public const string EXTRAINFO1 = "extrainfo1";
      public const string TRACELVL = "tracelvl";
      /// <summary>
      /// The last column, at position 13 in colDef. Appending columns after it leaves the index
      /// positions 3, 7, 8 and 9 pointing at the same columns.
      /// </summary>
      public const string ISACKNOWLEDGED = "isacknowledged";
    }

    #endregion
  }
}
