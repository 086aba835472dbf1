/*
 * Maps one row of the atrunningstep table to an object with nine columns: eight integers and one
 * date-time. Each column sits in a private field behind a property whose setter passes the value,
 * the field and the column name to setFieldIfDifferent. The type initializer builds one shared
 * table definition through initTableDef. The nested Columns objects bind to that definition, and
 * InitializeColumns ties fields to columns. SetMaxnumKey fills atstepexecnum, the single primary
 * key, from the key generator while it is zero. Several fields carry the same names as columns in
 * atrunninggroup, including that table's key, atgroupexecnum.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Meldanix.Data;
using FenteLor;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor
{
  [Serializable()]
  public sealed class atrunningstep : DataObject
  {

    /// <summary>
    /// This is the primary key, and zero means unassigned, which is the value SetMaxnumKey tests
    /// before drawing a key.
    /// </summary>
    private long _atstepexecnum;
    private long _atprogramexecnum;
    private long _atstepnum;
    private long _atprogramnum;
    private long _atstepgroupnum;
    private long _status;
    private long _priority;
    /// <summary>
    /// Declared last and mapped last, this field sits at coldef[8], and no index in initTableDef
    /// covers it.
    /// </summary>
    private long _atgroupexecnum;

    /// <summary>
    /// Returns this object's table definition.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    public static class Columns
    {
      /// <summary>
      /// These columns are built against _tableDef. Reading any of them first runs atrunningstep's
      /// type initializer, so they always bind to a finished definition.
      /// </summary>
      public static readonly IntegerColumn ATSTEPEXECNUM = DatabaseColumn.Create<IntegerColumn>("atstepexecnum", _tableDef);
      public static readonly IntegerColumn ATPROGRAMEXECNUM = DatabaseColumn.Create<IntegerColumn>("atprogramexecnum", _tableDef);
      public static readonly IntegerColumn ATSTEPNUM = DatabaseColumn.Create<IntegerColumn>("atstepnum", _tableDef);
      public static readonly IntegerColumn ATPROGRAMNUM = DatabaseColumn.Create<IntegerColumn>("atprogramnum", _tableDef);
      public static readonly IntegerColumn ATSTEPGROUPNUM = DatabaseColumn.Create<IntegerColumn>("atstepgroupnum", _tableDef);
      public static readonly DateTimeColumn DATECOMPLETED = DatabaseColumn.Create<DateTimeColumn>("datecompleted", _tableDef);
      public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
      public static readonly IntegerColumn PRIORITY = DatabaseColumn.Create<IntegerColumn>("priority", _tableDef);
      public static readonly IntegerColumn ATGROUPEXECNUM = DatabaseColumn.Create<IntegerColumn>("atgroupexecnum", _tableDef);

      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ATSTEPEXECNUM, ATPROGRAMEXECNUM, ATSTEPNUM, ATPROGRAMNUM,
        ATSTEPGROUPNUM, DATECOMPLETED, STATUS, PRIORITY, ATGROUPEXECNUM});
    }

    public static class ColumnNames
    {
      public const string ATSTEPEXECNUM = "atstepexecnum";
      public const string ATPROGRAMEXECNUM = "atprogramexecnum";
      public const string ATSTEPNUM = "atstepnum";
      public const string ATPROGRAMNUM = "atprogramnum";
      public const string ATSTEPGROUPNUM = "atstepgroupnum";
      public const string DATECOMPLETED = "datecompleted";
      public const string STATUS = "status";
      public const string PRIORITY = "priority";
      public const string ATGROUPEXECNUM = "atgroupexecnum";
    }

    public long atstepexecnum
    {
      get { return _atstepexecnum; }
      set { setFieldIfDifferent(ref _atstepexecnum, value, "atstepexecnum"); }
    }

    public long atprogramexecnum
    {
      get { return _atprogramexecnum; }
      set { setFieldIfDifferent(ref _atprogramexecnum, value, "atprogramexecnum"); }
    }

    public long atstepnum
    {
      get { return _atstepnum; }
      set { setFieldIfDifferent(ref _atstepnum, value, "atstepnum"); }
    }

    public long atprogramnum
    {
      get { return _atprogramnum; }
      set { setFieldIfDifferent(ref _atprogramnum, value, "atprogramnum"); }
    }

    public long atstepgroupnum
    {
      get { return _atstepgroupnum; }
      set { setFieldIfDifferent(ref _atstepgroupnum, value, "atstepgroupnum"); }
    }
    /// <summary>
    /// This is the only date column here, since there is no start date as in atrunninggroup. It
    /// starts at the shared default date-time constant, not at zero-like integer defaults.
    /// </summary>
    private DateTime _datecompleted = Default.ONBASE_DEFAULT_DATETIME;

    public DateTime datecompleted
    {
      get { return _datecompleted; }
      set { setFieldIfDifferent(ref _datecompleted, value, "datecompleted"); }
    }

    public long status
    {
      get { return _status; }
      set { setFieldIfDifferent(ref _status, value, "status"); }
    }

    public long priority
    {
      get { return _priority; }
      set { setFieldIfDifferent(ref _priority, value, "priority"); }
    }

    public long atgroupexecnum
    {
      get { return _atgroupexecnum; }
      set { setFieldIfDifferent(ref _atgroupexecnum, value, "atgroupexecnum"); }
    }

    //Method to get the Name of the Table
    private static string _tableName;
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          // Returns the class name, which matches the table name literal in initTableDef only
          // while both are spelled the same.
          _tableName = typeof(atrunningstep).Name;
        }
        return _tableName;
      }
    }

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Constructor
    /// </summary>
    public atrunningstep()
    {
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Nine fields are bound by reference in the same order as Columns.All. Adding a column means
      // adding it here, to Columns, to ColumnNames and to coldef together.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _atstepexecnum, Columns.ATSTEPEXECNUM);
        objectMapper.MapColumn(ref _atprogramexecnum, Columns.ATPROGRAMEXECNUM);
        objectMapper.MapColumn(ref _atstepnum, Columns.ATSTEPNUM);
        objectMapper.MapColumn(ref _atprogramnum, Columns.ATPROGRAMNUM);
        objectMapper.MapColumn(ref _atstepgroupnum, Columns.ATSTEPGROUPNUM);
        objectMapper.MapColumn(ref _datecompleted, Columns.DATECOMPLETED);
        objectMapper.MapColumn(ref _status, Columns.STATUS);
        objectMapper.MapColumn(ref _priority, Columns.PRIORITY);
        objectMapper.MapColumn(ref _atgroupexecnum, Columns.ATGROUPEXECNUM);

      });
    }//InitializeColumns

    //Method to set the MaxnumKey
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Because of this check, a key already loaded, assigned or generated by an earlier call is
      // kept. A second call does not draw another number.
      if (atstepexecnum == 0)
      {
        atstepexecnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ATStepExecNum);
      }
    }

    //This overridden property is used to regenerate KeyGenerator code for tables that contain
    //a primary key column named Num of type int, but require special KeyGenerator logic so that
    //shard databases use a different range of numbers so they don't conflict
    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }



    internal static TableDefinition initTableDef()
    {
      // Positions differ from atrunninggroup's: here coldef[3] is atprogramnum and coldef[4] is
      // atstepgroupnum. Index code copied between the two files must be renumbered.
      ColumnDefinition[] coldef = new ColumnDefinition[]{
        new ColumnDefinition("atstepexecnum", DataType.Integer)
        { Property="_atstepexecnum", IsPrimary=true, IsIdentity=false,  MaxNumKey=346 }
        
        ,new ColumnDefinition("atprogramexecnum", DataType.Integer)
        { Property="_atprogramexecnum", IsPrimary=false, IsIdentity=false,  MaxNumKey=0 }
        
        ,new ColumnDefinition("atstepnum", DataType.Integer)
        { Property="_atstepnum", IsPrimary=false, IsIdentity=false,  MaxNumKey=0 }
        
        ,new ColumnDefinition("atprogramnum", DataType.Integer)
        { Property="_atprogramnum", IsPrimary=false, IsIdentity=false,  MaxNumKey=0 }
        
        ,new ColumnDefinition("atstepgroupnum", DataType.Integer)
        { Property="_atstepgroupnum", IsPrimary=false, IsIdentity=false,  MaxNumKey=0 }
        
        ,new ColumnDefinition("datecompleted", DataType.DateTime)
        { Property="_datecompleted", IsPrimary=false, IsIdentity=false,  MaxNumKey=0 }
        
        ,new ColumnDefinition("status", DataType.Integer)
        { Property="_status", IsPrimary=false, IsIdentity=false,  MaxNumKey=0 }
        
        ,new ColumnDefinition("priority", DataType.Integer)
        { Property="_priority", IsPrimary=false, IsIdentity=false,  MaxNumKey=0 }
        
        ,new ColumnDefinition("atgroupexecnum", DataType.Integer)
        { Property="_atgroupexecnum", IsPrimary=false, IsIdentity=false,  MaxNumKey=0 }
        
      };//Columns
  
      // atrunningstep1 is unique on coldef[0], the key, and atrunningstep2 pairs atprogramnum with
      // datecompleted (coldef[3], coldef[5]). atrunningstep3 pairs atstepgroupnum with
      // datecompleted (coldef[4], coldef[5]), and atrunningstep4 covers atprogramexecnum alone
      // (coldef[1]). Reordering coldef silently changes these pairings.
      IndexDefinition[] inddef = new IndexDefinition[]{
        new IndexDefinition("atrunningstep1",
                             new ColumnDefinition[] {coldef[0] }, DbSpace.Default)
        { IsUnique=true}

        , new IndexDefinition("atrunningstep2",
                             new ColumnDefinition[] {coldef[3], coldef[5] }, DbSpace.Default)

        , new IndexDefinition("atrunningstep3",
                             new ColumnDefinition[] {coldef[4], coldef[5] }, DbSpace.Default)

        , new IndexDefinition("atrunningstep4",
                             new ColumnDefinition[] {coldef[1] }, DbSpace.Default)
      };//Indexes
  
      return new TableDefinition
     ("atrunningstep", coldef, inddef, DbSpace.Default, typeof(atrunningstep),"dranerel");
    }

  }//atrunningstep

}
