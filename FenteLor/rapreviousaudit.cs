/*
 * Maps one row of the rapreviousaudit table onto a serializable DataObject, holding a numeric ID,
 * a name and a date. A static TableDefinition is built once when the type initializes.
 * GetTableDefinition hands that definition to the base class, and the nested Columns class builds
 * its typed column handles from it. InitializeColumns binds each private field by reference to its
 * handle. SetMaxnumKey fills in the primary key only while it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
  [Serializable]
  public sealed class rapreviousaudit : DataObject
  {
    /// <summary>
    /// Every instance returns the one static definition, so all objects report the same table,
    /// columns and index.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    /// <summary>		
    /// Unique ID for rapreviousaudit         		
    /// </summary>		
    public long raprevauditnum
    {
      get { return _raprevauditnum; }
      set { this.setFieldIfDifferent(ref _raprevauditnum, value, "raprevauditnum"); }
    }

    /// <summary>		
    /// Name of the previous audit import         		
    /// </summary>		
    public string rapreviousauditname
    {
      get { return _rapreviousauditname; }
      set { this.setFieldIfDifferent(ref _rapreviousauditname, value, "rapreviousauditname"); }
    }

    /// <summary>		
    /// Date of the previous audit         		
    /// </summary>		
    public DateTime rapreviousauditdate
    {
      get { return _rapreviousauditdate; }
      set { this.setFieldIfDifferent(ref _rapreviousauditdate, value, "rapreviousauditdate"); }
    }

    /// <summary> 
    /// The name of the database table serialized by this class. 
    /// </summary> 
    public static string TableName
    {
      get
      {
        // The value is computed on first read and then cached; typeof(...).Name gives the same
        // text that initTableDef passes as the table name.
        if (null == _tableName)
        {
          _tableName = typeof(rapreviousaudit).Name;
        }

        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each field is passed by ref, so the mapper reaches the field itself rather than a copy,
      // and pairs it with its handle from Columns.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _raprevauditnum, Columns.RAPREVAUDITNUM);
        objectMapper.MapColumn(ref _rapreviousauditname, Columns.RAPREVIOUSAUDITNAME);
        objectMapper.MapColumn(ref _rapreviousauditdate, Columns.RAPREVIOUSAUDITDATE);
      });
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
      // Zero is the field's starting value, so only an unkeyed object is given a key. For example,
      // a fresh instance at 0 receives a generated key, while one already holding 42 keeps 42.
      if (this.raprevauditnum == 0)
      {
        this.raprevauditnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RAPRevAuditNum);
      }
    }

    public override Boolean UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    #region Static Table Definition
    [NonSerialized]		
    private static TableDefinition _tableDef = initTableDef();			
    internal static TableDefinition initTableDef()
    {
      // Property holds each backing field's name as plain text, which the compiler does not check
      // against the field. Only the primary column has a nonzero MaxNumKey.
      var columnDefinitions = new ColumnDefinition[]
      {
        new ColumnDefinition("raprevauditnum", DataType.INTEGER) { Property = "_raprevauditnum", IsPrimary=true, IsIdentity=false, MaxNumKey=460 },
        new ColumnDefinition("rapreviousauditname", DataType.CHAR, columnLength: 50) { Property = "_rapreviousauditname", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
        new ColumnDefinition("rapreviousauditdate", DataType.DAY_TIME) { Property = "_rapreviousauditdate", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
      };

      // The index picks its column by array position, so reordering columnDefinitions would move
      // the unique index onto another column.
      var indexDefinition = new IndexDefinition[]
      {
        new IndexDefinition("rapreviousaudit1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.SERVER) { IsUnique = true },
      };

      return new TableDefinition("rapreviousaudit", columnDefinitions, indexDefinition, DbSpace.SERVER, typeof(rapreviousaudit), "dranerel");
    }
    #endregion Static Table Definition

    #region columns
    public static class Columns
    {
      /// <summary>
      /// Reading _tableDef here forces the outer type to initialize first, so initTableDef has
      /// already run.
      /// </summary>
      public static readonly IntegerColumn RAPREVAUDITNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RAPREVAUDITNUM, _tableDef);
      public static readonly CharColumn RAPREVIOUSAUDITNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.RAPREVIOUSAUDITNAME, _tableDef);
      public static readonly DateTimeColumn RAPREVIOUSAUDITDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.RAPREVIOUSAUDITDATE, _tableDef);
      
      public static readonly AllColumns All = DatabaseColumn.Create(RAPREVAUDITNUM, RAPREVIOUSAUDITNAME, RAPREVIOUSAUDITDATE);
    }
    #endregion columns

    #region column names
    public static class ColumnNames
    {
      public const string RAPREVAUDITNUM = "raprevauditnum";
      public const string RAPREVIOUSAUDITNAME = "rapreviousauditname";
      public const string RAPREVIOUSAUDITDATE = "rapreviousauditdate";
    } 
    #endregion

    #region private members
    private long _raprevauditnum = 0;
    private string _rapreviousauditname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private DateTime _rapreviousauditdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private static string _tableName = null;
    #endregion
  }
}
