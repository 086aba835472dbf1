/*
 * Maps one row of the atprogram table to an object with five columns. Each column is held in a
 * private field behind a property whose setter hands the new value, the field and the column name
 * to setFieldIfDifferent. The type initializer builds one shared table definition through
 * initTableDef, which sets column types, sizes, the primary key and the indexes. The nested
 * Columns objects bind to that definition, and InitializeColumns pairs each field with its column.
 * SetMaxnumKey fills the primary key from the key generator while it is still zero.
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
  public sealed class atprogram : DataObject
  {

    /// <summary>
    /// Starts at zero until it is set or generated, and SetMaxnumKey reads zero as "no key yet". A
    /// new object therefore gets a generated key unless a caller assigns one first.
    /// </summary>
    private long _atprogramnum;
    private long _flags;
    private long _status;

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
      /// Each column is created against _tableDef. Reading any member of Columns runs atprogram's
      /// type initializer first, so the definition exists before the columns bind to it.
      /// </summary>
      public static readonly IntegerColumn ATPROGRAMNUM = DatabaseColumn.Create<IntegerColumn>("atprogramnum", _tableDef);
      public static readonly CharColumn ATPROGRAMNAME = DatabaseColumn.Create<CharColumn>("atprogramname", _tableDef);
      public static readonly CharColumn ATJOBGROUPNAME = DatabaseColumn.Create<CharColumn>("atjobgroupname", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);

      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ATPROGRAMNUM, ATPROGRAMNAME, ATJOBGROUPNAME,
        FLAGS, STATUS});
    }

    public static class ColumnNames
    {
      public const string ATPROGRAMNUM = "atprogramnum";
      public const string ATPROGRAMNAME = "atprogramname";
      public const string ATJOBGROUPNAME = "atjobgroupname";
      public const string FLAGS = "flags";
      public const string STATUS = "status";
    }

    public long atprogramnum
    {
      get { return _atprogramnum; }
      set { setFieldIfDifferent(ref _atprogramnum, value, "atprogramnum"); }
    }
    private string _atprogramname = Default.ONBASE_DEFAULT_STRING;

    public string atprogramname
    {
      get { return _atprogramname; }
      set { setFieldIfDifferent(ref _atprogramname, value, "atprogramname"); }
    }
    private string _atjobgroupname = Default.ONBASE_DEFAULT_STRING;

    public string atjobgroupname
    {
      get { return _atjobgroupname; }
      set { setFieldIfDifferent(ref _atjobgroupname, value, "atjobgroupname"); }
    }

    public long flags
    {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
    }

    public long status
    {
      get { return _status; }
      set { setFieldIfDifferent(ref _status, value, "status"); }
    }

    //Method to get the Name of the Table
    private static string _tableName;
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          // The result is the class name. It matches the literal table name in initTableDef only
          // while the two are spelled alike, so renaming the class changes this value but not the
          // definition.
          _tableName = typeof(atprogram).Name;
        }
        return _tableName;
      }
    }

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Constructor
    /// </summary>
    public atprogram()
    {
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The backing fields are passed by reference, not the properties. A column in Columns.All
      // that is left out of this list has no field tied to it.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _atprogramnum, Columns.ATPROGRAMNUM);
        objectMapper.MapColumn(ref _atprogramname, Columns.ATPROGRAMNAME);
        objectMapper.MapColumn(ref _atjobgroupname, Columns.ATJOBGROUPNAME);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _status, Columns.STATUS);

      });
    }//InitializeColumns

    //Method to set the MaxnumKey
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Because of this check, a second call keeps the key drawn by the first. An object whose key
      // was already loaded or assigned also keeps it and draws no new number.
      if (atprogramnum == 0)
      {
        // The key is assigned through the property rather than the field, so the generated value
        // goes through setFieldIfDifferent like any other edit.
        atprogramnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ATProgramNum);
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
      // Each Property string must spell its private field exactly. The index definitions below
      // refer to these entries by array position, not by name.
      ColumnDefinition[] coldef = new ColumnDefinition[]{
        new ColumnDefinition("atprogramnum", DataType.Integer)
        { Property="_atprogramnum", IsPrimary=true, IsIdentity=false,  MaxNumKey=343 }
        
        ,new ColumnDefinition("atprogramname", DataType.Char, 75)
        { Property="_atprogramname", IsPrimary=false, IsIdentity=false,  MaxNumKey=0 }
        
        ,new ColumnDefinition("atjobgroupname", DataType.Char, 10)
        { Property="_atjobgroupname", IsPrimary=false, IsIdentity=false,  MaxNumKey=0 }
        
        ,new ColumnDefinition("flags", DataType.Integer)
        { Property="_flags", IsPrimary=false, IsIdentity=false,  MaxNumKey=0 }
        
        ,new ColumnDefinition("status", DataType.Integer)
        { Property="_status", IsPrimary=false, IsIdentity=false,  MaxNumKey=0 }
        
      };//Columns
  
      // atprogram1 is unique on coldef[0], the primary key, and atprogram2 covers coldef[2],
      // atjobgroupname, without uniqueness. Reordering coldef would point these indexes at other
      // columns without any error.
      IndexDefinition[] inddef = new IndexDefinition[]{
        new IndexDefinition("atprogram1",
                             new ColumnDefinition[] {coldef[0] }, DbSpace.Default)
        { IsUnique=true}

        , new IndexDefinition("atprogram2",
                             new ColumnDefinition[] {coldef[2] }, DbSpace.Default)
      };//Indexes
  
      return new TableDefinition
     ("atprogram", coldef, inddef, DbSpace.Default, typeof(atprogram),"dranerel");
    }

  }//atprogram

}
