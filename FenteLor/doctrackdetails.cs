/*
 * Maps one row of the doctrackdetails table to an object with nine fields, six whole numbers and
 * three dates, and describes that table's schema for the Meldanix.Data layer. The static
 * initializer calls initTableDef once to build the column definitions and one index. The nested
 * Columns class then derives its typed column objects from that definition. InitializeColumns
 * binds each private field by reference to its column for reading and writing rows, and the
 * properties send every change through setFieldIfDifferent. No column is primary, identity or
 * linked to a MaxNumKey, so keys follow the standard path.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// Instances hold one row's values; the table definition and cached name are static, so all
  /// instances share them.
  /// </summary>
  [Serializable()]
  public sealed class doctrackdetails : DataObject
  {
    #region Table Definition

    /// <summary>The table definition for the data object 
    /// specific to this database table.</summary>
    [NonSerialized]
    static TableDefinition _tableDef = initTableDef();

    #region Fields in Same order as Database Table

    /// <summary>
    /// Declared in table order; the long fields default to zero, and the three date fields begin at
    /// Common.Default.ONBASE_DEFAULT_DATETIME instead of default(DateTime).
    /// </summary>
    private long _foldernum;
    private System.DateTime _lastinteractiondate = Common.Default.ONBASE_DEFAULT_DATETIME;
    private System.DateTime _followupdate = Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _usernum;
    private long _compliancestatus;
    private long _active;
    private long _flags;
    private System.DateTime _fiscalyearstart = Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _institution;

    #endregion
    #region non Field Variables

    /// <summary>
    /// Stays null until TableName is first read, then holds the class name.
    /// </summary>
    private static string _tableName = null;

    #endregion

    /// <summary>
    /// table definition for the Data Object instance
    /// </summary>
    /// <returns>the table definition</returns>
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
      // Every instance returns the same static object created by initTableDef.
      return _tableDef;
    }

    #endregion Table Definition

    #region Public Properties

    public long foldernum
    {
      get
      {
        return _foldernum;
      }
      set
      {
        // Passes the backing field by reference with its column name so setFieldIfDifferent can
        // compare and store the value in place; the same pattern repeats for every property below.
        setFieldIfDifferent(ref _foldernum, value, "foldernum");
      }
    }

    public System.DateTime lastinteractiondate
    {
      get
      {
        return _lastinteractiondate;
      }
      set
      {
        setFieldIfDifferent(ref _lastinteractiondate, value, "lastinteractiondate");
      }
    }

    public System.DateTime followupdate
    {
      get
      {
        return _followupdate;
      }
      set
      {
        setFieldIfDifferent(ref _followupdate, value, "followupdate");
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
        setFieldIfDifferent(ref _usernum, value, "usernum");
      }
    }

    public long compliancestatus
    {
      get
      {
        return _compliancestatus;
      }
      set
      {
        setFieldIfDifferent(ref _compliancestatus, value, "compliancestatus");
      }
    }

    public long active
    {
      get
      {
        return _active;
      }
      set
      {
        setFieldIfDifferent(ref _active, value, "active");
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

    /// <summary>Static interface to the table name</summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          // typeof(doctrackdetails).Name yields doctrackdetails, the same text given as the table
          // name in initTableDef.
          _tableName = typeof(doctrackdetails).Name;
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
        // Because the lambda captures this, each call ties a field of this instance to its column
        // by reference; a new column needs a field, a property, a ColumnDefinition, a Columns
        // entry, a ColumnNames constant and a line here, with each array of length 9 enlarged.
        objectMapper.MapColumn(ref this._foldernum, doctrackdetails.Columns.FOLDERNUM);
        objectMapper.MapColumn(ref this._lastinteractiondate, doctrackdetails.Columns.LASTINTERACTIONDATE);
        objectMapper.MapColumn(ref this._followupdate, doctrackdetails.Columns.FOLLOWUPDATE);
        objectMapper.MapColumn(ref this._usernum, doctrackdetails.Columns.USERNUM);
        objectMapper.MapColumn(ref this._compliancestatus, doctrackdetails.Columns.COMPLIANCESTATUS);
        objectMapper.MapColumn(ref this._active, doctrackdetails.Columns.ACTIVE);
        objectMapper.MapColumn(ref this._flags, doctrackdetails.Columns.FLAGS);
        objectMapper.MapColumn(ref this._fiscalyearstart, doctrackdetails.Columns.FISCALYEARSTART);
        objectMapper.MapColumn(ref this._institution, doctrackdetails.Columns.INSTITUTION);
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
    /// False, matching the empty SetMaxnumKey and the MaxNumKey of 0 set on every column.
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
      // Nine slots, one per field, in the same order as the fields and as Columns.All.
      ColumnDefinition[] cols = new ColumnDefinition[9];
      cols[0] = new ColumnDefinition("foldernum", DataType.Integer);
      cols[0].Property = "_foldernum";
      // Every column repeats these settings, so none is a primary or identity column.
      cols[0].IsPrimary = false;
      cols[0].IsIdentity = false;
      cols[0].MaxNumKey = 0;
      // lastinteractiondate, followupdate and fiscalyearstart are the DateTime columns; every
      // other column is Integer, and unlike doctracfoldertypes there is no Char column.
      cols[1] = new ColumnDefinition("lastinteractiondate", DataType.DateTime);
      cols[1].Property = "_lastinteractiondate";
      cols[1].IsPrimary = false;
      cols[1].IsIdentity = false;
      cols[1].MaxNumKey = 0;
      cols[2] = new ColumnDefinition("followupdate", DataType.DateTime);
      cols[2].Property = "_followupdate";
      cols[2].IsPrimary = false;
      cols[2].IsIdentity = false;
      cols[2].MaxNumKey = 0;
      cols[3] = new ColumnDefinition("usernum", DataType.Integer);
      cols[3].Property = "_usernum";
      cols[3].IsPrimary = false;
      cols[3].IsIdentity = false;
      cols[3].MaxNumKey = 0;
      cols[4] = new ColumnDefinition("compliancestatus", DataType.Integer);
      cols[4].Property = "_compliancestatus";
      cols[4].IsPrimary = false;
      cols[4].IsIdentity = false;
      cols[4].MaxNumKey = 0;
      cols[5] = new ColumnDefinition("active", DataType.Integer);
      cols[5].Property = "_active";
      cols[5].IsPrimary = false;
      cols[5].IsIdentity = false;
      cols[5].MaxNumKey = 0;
      cols[6] = new ColumnDefinition("flags", DataType.Integer);
      cols[6].Property = "_flags";
      cols[6].IsPrimary = false;
      cols[6].IsIdentity = false;
      cols[6].MaxNumKey = 0;
      cols[7] = new ColumnDefinition("fiscalyearstart", DataType.DateTime);
      cols[7].Property = "_fiscalyearstart";
      cols[7].IsPrimary = false;
      cols[7].IsIdentity = false;
      cols[7].MaxNumKey = 0;
      cols[8] = new ColumnDefinition("institution", DataType.Integer);
      cols[8].Property = "_institution";
      cols[8].IsPrimary = false;
      cols[8].IsIdentity = false;
      cols[8].MaxNumKey = 0;

      IndexDefinition[] indexes = new IndexDefinition[1];
      // The only index covers cols[0], foldernum, and uses DbSpace.INDEX, the space the table
      // itself is given on the next line.
      indexes[0] = new IndexDefinition("doctrackdetails1", new ColumnDefinition[1] { cols[0] }, Meldanix.Data.DbSpace.INDEX);
      // The table name literal equals the class name, which keeps it in step with TableName;
      // renaming either separates the two.
      return new Meldanix.Data.TableDefinition("doctrackdetails", cols, indexes, Meldanix.Data.DbSpace.INDEX, typeof(doctrackdetails), "dranerel");
    }

    #region Database Columns

    /// <summary>
    /// A class that encapsulates the name of each column on the database table.
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// Built from the outer _tableDef, which the outer static initializer has already filled when
      /// these fields are first created.
      /// </summary>
      public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FOLDERNUM, _tableDef);
      public static readonly DateTimeColumn LASTINTERACTIONDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTINTERACTIONDATE, _tableDef);
      public static readonly DateTimeColumn FOLLOWUPDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.FOLLOWUPDATE, _tableDef);
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
      public static readonly IntegerColumn COMPLIANCESTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.COMPLIANCESTATUS, _tableDef);
      public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ACTIVE, _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
      public static readonly DateTimeColumn FISCALYEARSTART = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.FISCALYEARSTART, _tableDef);
      public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INSTITUTION, _tableDef);

      /// <summary>
      /// All holds the nine columns in field and table order.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[9] { FOLDERNUM, LASTINTERACTIONDATE,
                                                   FOLLOWUPDATE, USERNUM, COMPLIANCESTATUS, ACTIVE, FLAGS, FISCALYEARSTART, INSTITUTION});
    }

    /// <summary>
    /// A class that encapsulates the column names on the database table
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>
      /// Each constant matches the name given to its ColumnDefinition in initTableDef and to
      /// setFieldIfDifferent in the setter.
      /// </summary>
      public const string FOLDERNUM = "foldernum";
      public const string LASTINTERACTIONDATE = "lastinteractiondate";
      public const string FOLLOWUPDATE = "followupdate";
      public const string USERNUM = "usernum";
      public const string COMPLIANCESTATUS = "compliancestatus";
      public const string ACTIVE = "active";
      public const string FLAGS = "flags";
      public const string FISCALYEARSTART = "fiscalyearstart";
      public const string INSTITUTION = "institution";
    }

    #endregion

    #endregion DataObject methods 

  }  //  end of class

}  //  end of namespace
