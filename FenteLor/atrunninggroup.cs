/*
 * Maps one row of the atrunninggroup table to an object with eight columns: six integers and two
 * date-times. Each column lives in a private field behind a property whose setter hands the value,
 * the field and the column name to setFieldIfDifferent. The type initializer builds one shared
 * table definition through initTableDef. The nested Columns objects bind to that definition, and
 * InitializeColumns pairs fields with columns. SetMaxnumKey supplies atgroupexecnum, the single
 * primary key, from the key generator while it is zero. The four indexes cover that key and three
 * two-column lookups.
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
  public sealed class atrunninggroup : DataObject
  {

    /// <summary>
    /// This is the primary key, and its zero default is the signal SetMaxnumKey uses to generate
    /// one.
    /// </summary>
    private long _atgroupexecnum;
    private long _atprogramexecnum;
    private long _atprogramnum;
    private long _atstepgroupnum;
    private long _status;
    private long _priority;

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
      /// Every column here is created against _tableDef. Touching Columns first runs this type's
      /// initializer, so the definition is ready before the columns bind.
      /// </summary>
      public static readonly IntegerColumn ATGROUPEXECNUM = DatabaseColumn.Create<IntegerColumn>("atgroupexecnum", _tableDef);
      public static readonly IntegerColumn ATPROGRAMEXECNUM = DatabaseColumn.Create<IntegerColumn>("atprogramexecnum", _tableDef);
      public static readonly IntegerColumn ATPROGRAMNUM = DatabaseColumn.Create<IntegerColumn>("atprogramnum", _tableDef);
      public static readonly IntegerColumn ATSTEPGROUPNUM = DatabaseColumn.Create<IntegerColumn>("atstepgroupnum", _tableDef);
      public static readonly DateTimeColumn DATESTARTED = DatabaseColumn.Create<DateTimeColumn>("datestarted", _tableDef);
      public static readonly DateTimeColumn DATECOMPLETED = DatabaseColumn.Create<DateTimeColumn>("datecompleted", _tableDef);
      public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
      public static readonly IntegerColumn PRIORITY = DatabaseColumn.Create<IntegerColumn>("priority", _tableDef);

      /// <summary>
      /// This listing keeps the same order as coldef in initTableDef, although only coldef's order
      /// decides which columns the indexes use.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ATGROUPEXECNUM, ATPROGRAMEXECNUM, ATPROGRAMNUM, ATSTEPGROUPNUM,
        DATESTARTED, DATECOMPLETED, STATUS, PRIORITY});
    }

    public static class ColumnNames
    {
      public const string ATGROUPEXECNUM = "atgroupexecnum";
      public const string ATPROGRAMEXECNUM = "atprogramexecnum";
      public const string ATPROGRAMNUM = "atprogramnum";
      public const string ATSTEPGROUPNUM = "atstepgroupnum";
      public const string DATESTARTED = "datestarted";
      public const string DATECOMPLETED = "datecompleted";
      public const string STATUS = "status";
      public const string PRIORITY = "priority";
    }

    public long atgroupexecnum
    {
      get { return _atgroupexecnum; }
      set { setFieldIfDifferent(ref _atgroupexecnum, value, "atgroupexecnum"); }
    }

    public long atprogramexecnum
    {
      get { return _atprogramexecnum; }
      set { setFieldIfDifferent(ref _atprogramexecnum, value, "atprogramexecnum"); }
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
    /// The integer fields start at zero, but both dates start at the shared default date-time
    /// constant. A date that was never assigned reads back as that constant.
    /// </summary>
    private DateTime _datestarted = Default.ONBASE_DEFAULT_DATETIME;

    public DateTime datestarted
    {
      get { return _datestarted; }
      set { setFieldIfDifferent(ref _datestarted, value, "datestarted"); }
    }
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

    //Method to get the Name of the Table
    private static string _tableName;
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          // Yields the class name, which equals the literal passed to TableDefinition below only
          // while the two match. Renaming the class would change this value and leave the
          // definition unchanged.
          _tableName = typeof(atrunninggroup).Name;
        }
        return _tableName;
      }
    }

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Constructor
    /// </summary>
    public atrunninggroup()
    {
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // All eight backing fields are passed by reference in the same order as Columns.All. A
      // column dropped from this list would have no field bound to it.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _atgroupexecnum, Columns.ATGROUPEXECNUM);
        objectMapper.MapColumn(ref _atprogramexecnum, Columns.ATPROGRAMEXECNUM);
        objectMapper.MapColumn(ref _atprogramnum, Columns.ATPROGRAMNUM);
        objectMapper.MapColumn(ref _atstepgroupnum, Columns.ATSTEPGROUPNUM);
        objectMapper.MapColumn(ref _datestarted, Columns.DATESTARTED);
        objectMapper.MapColumn(ref _datecompleted, Columns.DATECOMPLETED);
        objectMapper.MapColumn(ref _status, Columns.STATUS);
        objectMapper.MapColumn(ref _priority, Columns.PRIORITY);

      });
    }//InitializeColumns

    //Method to set the MaxnumKey
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Because of this check, an object that already has a key, from loading, from assignment or
      // from an earlier call, keeps it. Only a zero key triggers a new draw.
      if (atgroupexecnum == 0)
      {
        atgroupexecnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ATGroupExecNum);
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
      // Each Property string must match its private field's name exactly. The positions in this
      // array are what the index definitions below refer to.
      ColumnDefinition[] coldef = new ColumnDefinition[]{
        new ColumnDefinition("atgroupexecnum", DataType.Integer)
        { Property="_atgroupexecnum", IsPrimary=true, IsIdentity=false,  MaxNumKey=348 }
        
        ,new ColumnDefinition("atprogramexecnum", DataType.Integer)
        { Property="_atprogramexecnum", IsPrimary=false, IsIdentity=false,  MaxNumKey=0 }
        
        ,new ColumnDefinition("atprogramnum", DataType.Integer)
        { Property="_atprogramnum", IsPrimary=false, IsIdentity=false,  MaxNumKey=0 }
        
        ,new ColumnDefinition("atstepgroupnum", DataType.Integer)
        { Property="_atstepgroupnum", IsPrimary=false, IsIdentity=false,  MaxNumKey=0 }
        
        ,new ColumnDefinition("datestarted", DataType.DateTime)
        { Property="_datestarted", IsPrimary=false, IsIdentity=false,  MaxNumKey=0 }
        
        ,new ColumnDefinition("datecompleted", DataType.DateTime)
        { Property="_datecompleted", IsPrimary=false, IsIdentity=false,  MaxNumKey=0 }
        
        ,new ColumnDefinition("status", DataType.Integer)
        { Property="_status", IsPrimary=false, IsIdentity=false,  MaxNumKey=0 }
        
        ,new ColumnDefinition("priority", DataType.Integer)
        { Property="_priority", IsPrimary=false, IsIdentity=false,  MaxNumKey=0 }
        
      };//Columns
  
      // atrunninggroup1 is unique on coldef[0], the key. atrunninggroup2 pairs atprogramexecnum
      // with atstepgroupnum (coldef[1], coldef[3]), and atrunninggroup3 pairs atprogramnum with
      // datecompleted (coldef[2], coldef[5]). atrunninggroup4 pairs atstepgroupnum with
      // datecompleted (coldef[3], coldef[5]). Positions, not names, select the columns, so
      // inserting a column ahead of these shifts every index.
      IndexDefinition[] inddef = new IndexDefinition[]{
        new IndexDefinition("atrunninggroup1",
                             new ColumnDefinition[] {coldef[0] }, DbSpace.Default)
        { IsUnique=true}

        , new IndexDefinition("atrunninggroup2",
                             new ColumnDefinition[] {coldef[1], coldef[3] }, DbSpace.Default)

        , new IndexDefinition("atrunninggroup3",
                             new ColumnDefinition[] {coldef[2], coldef[5] }, DbSpace.Default)

        , new IndexDefinition("atrunninggroup4",
                             new ColumnDefinition[] {coldef[3], coldef[5] }, DbSpace.Default)
      };//Indexes
  
      return new TableDefinition
     ("atrunninggroup", coldef, inddef, DbSpace.Default, typeof(atrunninggroup),"dranerel");
    }

  }//atrunninggroup

}
