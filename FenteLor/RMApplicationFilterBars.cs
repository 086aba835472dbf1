/*
 * Maps one row of the rmapplicationfilterbars table, four long columns with
 * rmapplicationfilterbarid as the key, onto a serializable DataObject. initTableDef builds the
 * table definition once when the type's static fields are initialised; GetTableDefinition returns
 * that cached object and the nested Columns handles are created from it. InitializeColumns binds
 * each private field by reference to its column, and the public setters route writes through
 * setFieldIfDifferent.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;

namespace FenteLor
{
  /****************************************************
   *
   * Code for class rmapplicationfilterbars.
   *
   */

  /// <summary>
  /// rmapplicationfilterbars is a generated class used to map to 
  /// the rmapplicationfilterbars table onto the rmapplicationfilterbars object.
  /// </summary>
  [Serializable]
  public sealed class rmapplicationfilterbars : DataObject
  {
    /// <summary>
    /// Backing fields named again in the Property strings and bound by ref in InitializeColumns;
    /// filterbarid and rmapplicationid are stored as given, with no check in this class.
    /// </summary>
    private long _rmapplicationfilterbarid;
    private long _filterbarid;
    private long _rmapplicationid;
    private long _sequenceid;
    /// <summary>
    /// A single definition per type, built during static initialisation and shared by all instances
    /// and by Columns.
    /// </summary>
    [NonSerializedAttribute]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Returns a newly built definition each time; callers other than the _tableDef initialiser
    /// receive an instance separate from the cached one.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      var columns = new []
      {  // ColumnDefinition(ColumnName, DataType [, Size])
        new ColumnDefinition("rmapplicationfilterbarid", DataType.Integer) 
        { 
          // A plain string naming the private field, so renaming _rmapplicationfilterbarid
          // requires editing it here too; this is the only column marked primary.
          Property = "_rmapplicationfilterbarid", 
          IsPrimary = true, 
          IsIdentity = false, 
          MaxNumKey = 0, 
        },
        new ColumnDefinition("filterbarid", DataType.Integer) 
        { 
          Property = "_filterbarid", 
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

      // The index is built from columns[0], so the key column has to stay first in the array; the
      // table name comes from nameof and matches TableName.
      var tableDef = new TableDefinition(nameof(rmapplicationfilterbars), columns,
      new[]
      {
        new IndexDefinition("rmapplicationfilterbars1",
                            new[]
                            {
                              columns[0],
                            },
                            DbSpace.Misc)
        {
          // Only the key must be unique: two rows both linking filterbarid 4 to rmapplicationid 9
          // are allowed if their rmapplicationfilterbarid values differ.
          IsUnique = true,
        },
      },
      DbSpace.Misc,
      typeof(rmapplicationfilterbars),
      "dranerel"
      );

      return tableDef;
    }

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    /// <summary>
    /// Typed handles looked up by name in _tableDef, so each string must match a ColumnDefinition;
    /// All holds the four in declaration order.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn RMAPPLICATIONFILTERBARID = DatabaseColumn.Create<IntegerColumn>("rmapplicationfilterbarid",_tableDef);
      public static readonly IntegerColumn FILTERBARID = DatabaseColumn.Create<IntegerColumn>("filterbarid",_tableDef);
      public static readonly IntegerColumn RMAPPLICATIONID = DatabaseColumn.Create<IntegerColumn>("rmapplicationid",_tableDef);
      public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid",_tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(
                                                                      RMAPPLICATIONFILTERBARID,
                                                                      FILTERBARID,
                                                                      RMAPPLICATIONID,
                                                                      SEQUENCEID
                                                                      );
    }

    /// <summary>
    /// Compile-time copies of the column names, for places that need constants instead of the
    /// readonly Columns fields.
    /// </summary>
    public static class ColumnNames
    {
      public const string RMAPPLICATIONFILTERBARID = "rmapplicationfilterbarid";
      public const string FILTERBARID = "filterbarid";
      public const string RMAPPLICATIONID = "rmapplicationid";
      public const string SEQUENCEID = "sequenceid";
    }

    public long rmapplicationfilterbarid
    {
      get { return _rmapplicationfilterbarid; }
      set
      {
        // Assignment goes through setFieldIfDifferent with the field by ref and the property name;
        // the remaining setters use the same call.
        this.setFieldIfDifferent(ref _rmapplicationfilterbarid, value, nameof(rmapplicationfilterbarid));
      }
    }

    public long filterbarid
    {
      get { return _filterbarid; }
      set
      {
        this.setFieldIfDifferent(ref _filterbarid, value, nameof(filterbarid));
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
    /// Caches the class name after the first read; concurrent first reads can only store the same
    /// string.
    /// </summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {// Cache the string
          _tableName = typeof(rmapplicationfilterbars).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Every column in Columns.All has a line here tying its field by ref, so a new column needs
      // a line here as well.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _rmapplicationfilterbarid, Columns.RMAPPLICATIONFILTERBARID);
        objectMapper.MapColumn(ref _filterbarid, Columns.FILTERBARID);
        objectMapper.MapColumn(ref _rmapplicationid, Columns.RMAPPLICATIONID);
        objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
      });
    }

    /// <summary>
    /// Empty override, so the call has no effect for this table; every column declares MaxNumKey as
    /// 0.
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
