/*
 * Maps one row of the doctracfoldertypes table to an object of nine typed fields and describes
 * that table's schema for the Meldanix.Data layer. initTableDef runs once as the static
 * initializer and builds the column list and a single index. The nested Columns class then creates
 * its typed column objects from that same definition. Each instance reads and writes its fields
 * through InitializeColumns, which binds every private field by reference to its column, while the
 * public properties route changes through setFieldIfDifferent. Key generation is left to the
 * standard path: no column is primary, identity or tied to a MaxNumKey.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// Sealed and marked serializable; the instance fields below carry the row's data, while the
  /// table definition and cached table name are static and shared by every instance.
  /// </summary>
  [Serializable()]
  public sealed class doctracfoldertypes : DataObject
  {
    #region Table Definition

    /// <summary>The table definition for the data object 
    /// specific to this database table.</summary>
    [NonSerialized]
    static TableDefinition _tableDef = initTableDef();

    #region Fields in Same order as Database Table

    /// <summary>
    /// The fields keep the table's column order; the long fields start at zero, and the text and
    /// date fields start at the shared defaults from Common.Default rather than at null or
    /// default(DateTime).
    /// </summary>
    private long _foldertypenum;
    private long _institution;
    private long _doctracfolder;
    private string _autonamestring = Common.Default.ONBASE_DEFAULT_STRING;
    private long _parentfoldtypenum;
    private long _seqnum;
    private long _flags;
    private long _foldnotetplnum;
    private System.DateTime _fiscalyearstart = Common.Default.ONBASE_DEFAULT_DATETIME;

    #endregion
    #region non Field Variables

    /// <summary>
    /// Stays null until TableName is first read, then is reused.
    /// </summary>
    private static string _tableName = null;

    #endregion

    /// <summary>
    /// table definition for the Data Object instance
    /// </summary>
    /// <returns>the table definition</returns>
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
      // Returns the one static definition built by initTableDef, so every instance reports the
      // same schema object.
      return _tableDef;
    }

    #endregion Table Definition

    #region Public Properties

    public long foldertypenum
    {
      get
      {
        return _foldertypenum;
      }
      set
      {
        // Each setter passes the backing field by reference together with a name string, so
        // setFieldIfDifferent can compare and assign in place; that string is the same text as the
        // matching ColumnNames constant.
        setFieldIfDifferent(ref _foldertypenum, value, "foldertypenum");
      }
    }

    public long institution
    {
      get
      {
        return _institution;
      }
      set
      {
        setFieldIfDifferent(ref _institution, value, "institution");
      }
    }

    public long doctracfolder
    {
      get
      {
        return _doctracfolder;
      }
      set
      {
        setFieldIfDifferent(ref _doctracfolder, value, "doctracfolder");
      }
    }

    public string autonamestring
    {
      get
      {
        return _autonamestring;
      }
      set
      {
        setFieldIfDifferent(ref _autonamestring, value, "autonamestring");
      }
    }

    public long parentfoldtypenum
    {
      get
      {
        return _parentfoldtypenum;
      }
      set
      {
        setFieldIfDifferent(ref _parentfoldtypenum, value, "parentfoldtypenum");
      }
    }

    public long seqnum
    {
      get
      {
        return _seqnum;
      }
      set
      {
        setFieldIfDifferent(ref _seqnum, value, "seqnum");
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
        setFieldIfDifferent(ref _flags, value, "flags");
      }
    }

    public long foldnotetplnum
    {
      get
      {
        return _foldnotetplnum;
      }
      set
      {
        setFieldIfDifferent(ref _foldnotetplnum, value, "foldnotetplnum");
      }
    }

    public System.DateTime fiscalyearstart
    {
      get
      {
        return _fiscalyearstart;
      }
      set
      {
        setFieldIfDifferent(ref _fiscalyearstart, value, "fiscalyearstart");
      }
    }

    /// <summary>Static interface to the table name</summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          // Type.Name gives the unqualified class name, doctracfoldertypes, which is the same text
          // passed as the table name to the TableDefinition in initTableDef.
          _tableName = typeof(doctracfoldertypes).Name;
        }
        return _tableName;
      }
    }

    #endregion Public Properties

    #region Public Constructor(s)

    #endregion Public Constructor(s)

    #region DataObject methods

    /// <summary>Setup the column mappings for this class</summary>
    /// <param name="builder"></param>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Set the map action
      builder.SetMapAction((objectMapper =>
      {
        // The lambda captures this, so each MapColumn call binds a field of this instance by
        // reference to its column; a new column needs a field, a property, a ColumnDefinition, a
        // Columns entry, a ColumnNames constant and a line here, and each array of length 9 grows
        // with it.
        objectMapper.MapColumn(ref this._foldertypenum, doctracfoldertypes.Columns.FOLDERTYPENUM);
        objectMapper.MapColumn(ref this._institution, doctracfoldertypes.Columns.INSTITUTION);
        objectMapper.MapColumn(ref this._doctracfolder, doctracfoldertypes.Columns.DOCTRACFOLDER);
        objectMapper.MapColumn(ref this._autonamestring, doctracfoldertypes.Columns.AUTONAMESTRING);
        objectMapper.MapColumn(ref this._parentfoldtypenum, doctracfoldertypes.Columns.PARENTFOLDTYPENUM);
        objectMapper.MapColumn(ref this._seqnum, doctracfoldertypes.Columns.SEQNUM);
        objectMapper.MapColumn(ref this._flags, doctracfoldertypes.Columns.FLAGS);
        objectMapper.MapColumn(ref this._foldnotetplnum, doctracfoldertypes.Columns.FOLDNOTETPLNUM);
        objectMapper.MapColumn(ref this._fiscalyearstart, doctracfoldertypes.Columns.FISCALYEARSTART);
      }));
    }

    /// <summary>
    /// Set the MaxnumKey if there is one associated with this instance
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // this class does not use the non-standard key generator
    }

    /// <summary>
    /// Returns false, which agrees with the empty SetMaxnumKey and with MaxNumKey being 0 on every
    /// column in initTableDef.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    /// <summary>
    /// creates the Schema table definition
    /// </summary>
    /// <returns>the Schema table definition</returns>
    internal static TableDefinition initTableDef()
    {
      // Length 9 matches the nine fields; slot order follows the field order and the order used by
      // Columns.All.
      ColumnDefinition[] cols = new ColumnDefinition[9];
      cols[0] = new ColumnDefinition("foldertypenum", DataType.Integer);
      cols[0].Property = "_foldertypenum";
      // All nine columns repeat these settings, so none is declared primary or identity, and the
      // only key structure is the index built below.
      cols[0].IsPrimary = false;
      cols[0].IsIdentity = false;
      cols[0].MaxNumKey = 0;
      cols[1] = new ColumnDefinition("institution", DataType.Integer);
      cols[1].Property = "_institution";
      cols[1].IsPrimary = false;
      cols[1].IsIdentity = false;
      cols[1].MaxNumKey = 0;
      cols[2] = new ColumnDefinition("doctracfolder", DataType.Integer);
      cols[2].Property = "_doctracfolder";
      cols[2].IsPrimary = false;
      cols[2].IsIdentity = false;
      cols[2].MaxNumKey = 0;
      // autonamestring is the one text column, a Char of length 150; the others are Integer except
      // fiscalyearstart, which is DateTime.
      cols[3] = new ColumnDefinition("autonamestring", DataType.Char, 150);
      cols[3].Property = "_autonamestring";
      cols[3].IsPrimary = false;
      cols[3].IsIdentity = false;
      cols[3].MaxNumKey = 0;
      cols[4] = new ColumnDefinition("parentfoldtypenum", DataType.Integer);
      cols[4].Property = "_parentfoldtypenum";
      cols[4].IsPrimary = false;
      cols[4].IsIdentity = false;
      cols[4].MaxNumKey = 0;
      cols[5] = new ColumnDefinition("seqnum", DataType.Integer);
      cols[5].Property = "_seqnum";
      cols[5].IsPrimary = false;
      cols[5].IsIdentity = false;
      cols[5].MaxNumKey = 0;
      cols[6] = new ColumnDefinition("flags", DataType.Integer);
      cols[6].Property = "_flags";
      cols[6].IsPrimary = false;
      cols[6].IsIdentity = false;
      cols[6].MaxNumKey = 0;
      cols[7] = new ColumnDefinition("foldnotetplnum", DataType.Integer);
      cols[7].Property = "_foldnotetplnum";
      cols[7].IsPrimary = false;
      cols[7].IsIdentity = false;
      cols[7].MaxNumKey = 0;
      cols[8] = new ColumnDefinition("fiscalyearstart", DataType.DateTime);
      cols[8].Property = "_fiscalyearstart";
      cols[8].IsPrimary = false;
      cols[8].IsIdentity = false;
      cols[8].MaxNumKey = 0;

      IndexDefinition[] indexes = new IndexDefinition[1];
      // The single index covers only cols[0], foldertypenum, and is placed in DbSpace.INDEX1, the
      // same space given to the table itself on the next line.
      indexes[0] = new IndexDefinition("doctracfoldertypes1", new ColumnDefinition[1] { cols[0] }, Meldanix.Data.DbSpace.INDEX1);
      // The table name literal equals the class name, so it agrees with what TableName returns;
      // renaming either one separates them.
      return new Meldanix.Data.TableDefinition("doctracfoldertypes", cols, indexes, Meldanix.Data.DbSpace.INDEX1, typeof(doctracfoldertypes), "dranerel");
    }

    #region Database Columns

    /// <summary>
    /// A class that encapsulates the name of each column on the database table.
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// Columns reads the outer _tableDef, which the outer class's static initializer has already
      /// built from initTableDef by the time these fields are created.
      /// </summary>
      public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FOLDERTYPENUM, _tableDef);
      public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INSTITUTION, _tableDef);
      public static readonly IntegerColumn DOCTRACFOLDER = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DOCTRACFOLDER, _tableDef);
      public static readonly CharColumn AUTONAMESTRING = DatabaseColumn.Create<CharColumn>(ColumnNames.AUTONAMESTRING, _tableDef);
      public static readonly IntegerColumn PARENTFOLDTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARENTFOLDTYPENUM, _tableDef);
      public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
      public static readonly IntegerColumn FOLDNOTETPLNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FOLDNOTETPLNUM, _tableDef);
      public static readonly DateTimeColumn FISCALYEARSTART = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.FISCALYEARSTART, _tableDef);

      /// <summary>
      /// All lists the nine columns in the same order as the fields and the cols array.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[9] { FOLDERTYPENUM, INSTITUTION,
                                  DOCTRACFOLDER, AUTONAMESTRING, PARENTFOLDTYPENUM, SEQNUM, FLAGS, FOLDNOTETPLNUM, FISCALYEARSTART});
    }

    /// <summary>
    /// A class that encapsulates the column names on the database table
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>
      /// These strings are the same names given to each ColumnDefinition in initTableDef and passed
      /// to setFieldIfDifferent by the setters.
      /// </summary>
      public const string FOLDERTYPENUM = "foldertypenum";
      public const string INSTITUTION = "institution";
      public const string DOCTRACFOLDER = "doctracfolder";
      public const string AUTONAMESTRING = "autonamestring";
      public const string PARENTFOLDTYPENUM = "parentfoldtypenum";
      public const string SEQNUM = "seqnum";
      public const string FLAGS = "flags";
      public const string FOLDNOTETPLNUM = "foldnotetplnum";
      public const string FISCALYEARSTART = "fiscalyearstart";
    }

    #endregion

    #endregion DataObject methods 

  }  //  end of class

}  //  end of namespace
