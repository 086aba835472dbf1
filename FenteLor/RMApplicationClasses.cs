/*
 * Maps one row of the rmapplicationclasses table, four long columns keyed by rmapplicationclassid,
 * onto a serializable DataObject. A single TableDefinition is built by initTableDef in the static
 * initialiser; GetTableDefinition returns it, and the nested Columns handles are created against
 * it. InitializeColumns binds each private field by reference to its column, while the public
 * setters send changes through setFieldIfDifferent.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;

namespace FenteLor
{
  /****************************************************
   *
   * Code for class rmapplicationclasses.
   *
   */

  /// <summary>
  /// rmapplicationclasses is a generated class used to map to 
  /// the rmapplicationclasses table onto the rmapplicationclasses object.
  /// </summary>
  [Serializable]
  public sealed class rmapplicationclasses : DataObject
  {
    /// <summary>
    /// Four backing fields bound by reference in InitializeColumns and named again in the Property
    /// strings; classid and rmapplicationid are bare long values with no check in this class
    /// against other tables.
    /// </summary>
    private long _rmapplicationclassid;
    private long _classid;
    private long _rmapplicationid;
    private long _sequenceid;
    /// <summary>
    /// Shared definition built once per type and handed out by GetTableDefinition to every
    /// instance.
    /// </summary>
    [NonSerializedAttribute]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Each call produces a new definition; only the copy held in _tableDef is the one the
    /// instances use.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      var columns = new []
      {  // ColumnDefinition(ColumnName, DataType [, Size])
        new ColumnDefinition("rmapplicationclassid", DataType.Integer) 
        { 
          // The field name is a literal string, not nameof, so it must be edited by hand if
          // _rmapplicationclassid is renamed.
          Property = "_rmapplicationclassid", 
          IsPrimary = true, 
          IsIdentity = false, 
          MaxNumKey = 0, 
        },
        new ColumnDefinition("classid", DataType.Integer) 
        { 
          Property = "_classid", 
          IsPrimary = false, 
          IsIdentity = false, 
          MaxNumKey = 0, 
        },
        new ColumnDefinition("rmapplicationid", DataType.Integer) 
        { 
          Property = "_rmapplicationid", 
          IsPrimary = false, 
          IsIdentity = false, 
          MaxNumKey = 0, 
        },
        new ColumnDefinition("sequenceid", DataType.Integer) 
        { 
          Property = "_sequenceid", 
          IsPrimary = false, 
          IsIdentity = false, 
          MaxNumKey = 0, 
        },
      };

      // nameof keeps the table name equal to the class name, matching TableName; the index takes
      // columns[0], so the key must stay first in the array.
      var tableDef = new TableDefinition(nameof(rmapplicationclasses), columns,
      new[]
      {
        new IndexDefinition("rmapplicationclasses1",
                            new[]
                            {
                              columns[0],
                            },
                            DbSpace.Misc)
        {
          // Uniqueness covers only the key, so rows with classid 7 and rmapplicationid 3 may
          // repeat as long as their rmapplicationclassid values differ.
          IsUnique = true,
        },
      },
      DbSpace.Misc,
      typeof(rmapplicationclasses),
      "dranerel"
      );

      return tableDef;
    }

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    /// <summary>
    /// Typed handles whose names must match the ColumnDefinition entries; All lists the four in
    /// declaration order.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn RMAPPLICATIONCLASSID = DatabaseColumn.Create<IntegerColumn>("rmapplicationclassid",_tableDef);
      public static readonly IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>("classid",_tableDef);
      public static readonly IntegerColumn RMAPPLICATIONID = DatabaseColumn.Create<IntegerColumn>("rmapplicationid",_tableDef);
      public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid",_tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(
                                                                      RMAPPLICATIONCLASSID,
                                                                      CLASSID,
                                                                      RMAPPLICATIONID,
                                                                      SEQUENCEID
                                                                      );
    }

    public static class ColumnNames
    {
      public const string RMAPPLICATIONCLASSID = "rmapplicationclassid";
      public const string CLASSID = "classid";
      public const string RMAPPLICATIONID = "rmapplicationid";
      public const string SEQUENCEID = "sequenceid";
    }

    public long rmapplicationclassid
    {
      get { return _rmapplicationclassid; }
      set
      {
        // Changes pass through setFieldIfDifferent with a ref to the backing field and the
        // property name; the other three setters follow this pattern.
        this.setFieldIfDifferent(ref _rmapplicationclassid, value, nameof(rmapplicationclassid));
      }
    }

    public long classid
    {
      get { return _classid; }
      set
      {
        this.setFieldIfDifferent(ref _classid, value, nameof(classid));
      }
    }

    public long rmapplicationid
    {
      get { return _rmapplicationid; }
      set
      {
        this.setFieldIfDifferent(ref _rmapplicationid, value, nameof(rmapplicationid));
      }
    }

    public long sequenceid
    {
      get { return _sequenceid; }
      set
      {
        this.setFieldIfDifferent(ref _sequenceid, value, nameof(sequenceid));
      }
    }

    /// <summary>
    /// The name of the table in the database that the data 
    /// of this class is persisted in.
    /// </summary>
    /// <value>Name of the table</value>
    private static string _tableName;
    /// <summary>
    /// Lazily stores the class name, the same text nameof gives initTableDef; a race only stores
    /// the same string twice.
    /// </summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {// Cache the string
          _tableName = typeof(rmapplicationclasses).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each line ties one field by ref to its column, so this list must cover every column in
      // Columns.All.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _rmapplicationclassid, Columns.RMAPPLICATIONCLASSID);
        objectMapper.MapColumn(ref _classid, Columns.CLASSID);
        objectMapper.MapColumn(ref _rmapplicationid, Columns.RMAPPLICATIONID);
        objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
      });
    }

    /// <summary>
    /// Empty override: calling it does nothing, and every column declares MaxNumKey as 0.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return true;
      }
    }
  }
}
