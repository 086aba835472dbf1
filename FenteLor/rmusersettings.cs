/*
 * Maps one row of the rmusersettings table onto a DataObject subclass with seven fields: four long
 * keys, a Char setting type, a setting value declared as Varchar of length int.MaxValue, and
 * flags. The static definition from initTableDef names no primary key. Instead, a unique index
 * over usernum, rmobjecttype, rmobjectkey and settingtype allows at most one row for each such
 * combination. Columns, ColumnNames and InitializeColumns bind the backing fields to typed columns
 * in definition order.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Services;
using Meldanix.ADCU;

namespace FenteLor
{
  [Serializable]
  public sealed class rmusersettings : DataObject
  {
    private long _rmobjecttype;
    public long rmobjecttype
    {
      get { return this._rmobjecttype; } 
      set { setFieldIfDifferent(ref _rmobjecttype, value, "rmobjecttype"); }
    }
    private long _rmobjectkey;
    public long rmobjectkey
    {
      get { return this._rmobjectkey; } 
      set { setFieldIfDifferent(ref _rmobjectkey, value, "rmobjectkey"); }
    }
    private long _usernum;
    public long usernum
    {
      get { return this._usernum; } 
      set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
    }
    /// <summary>
    /// usergroupnum is stored but is not part of the unique index, so two rows that differ only
    /// here still collide.
    /// </summary>
    private long _usergroupnum;
    public long usergroupnum
    {
      get { return this._usergroupnum; } 
      set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
    }
    private string _settingtype = Common.Default.ONBASE_DEFAULT_STRING;
    public string settingtype
    {
      get { return this._settingtype; } 
      set { setFieldIfDifferent(ref _settingtype, value, "settingtype"); }
    }
    /// <summary>
    /// Declared in initTableDef as Varchar with length 2147483647 (int.MaxValue) and in Columns as
    /// a VarcharColumn, unlike the Char settingtype.
    /// </summary>
    private string _rmsettingvalue = Common.Default.ONBASE_DEFAULT_STRING;
    public string rmsettingvalue
    {
      get { return this._rmsettingvalue; } 
      set { setFieldIfDifferent(ref _rmsettingvalue, value, "rmsettingvalue"); }
    }
    private long _flags;
    public long flags
    {
      get { return this._flags; } 
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
    }
    /// <summary>
    /// Columns reads this field, which forces this class's static initialization first, so
    /// initTableDef must not refer to Columns or Columns would see a null definition.
    /// </summary>
    [NonSerialized] private static TableDefinition _tableDef = initTableDef();
    private static string _tableName = null;
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
    public static string TableName
    {
      get
      {
        if (_tableName == null )
        {
          _tableName = typeof(rmusersettings).Name;
        }
        return _tableName;
      }
    }
    public static class Columns
    {
      public static readonly IntegerColumn RMOBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("rmobjecttype", _tableDef);
      public static readonly IntegerColumn RMOBJECTKEY = DatabaseColumn.Create<IntegerColumn>("rmobjectkey", _tableDef);
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
      public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
      public static readonly CharColumn SETTINGTYPE = DatabaseColumn.Create<CharColumn>("settingtype", _tableDef);
      /// <summary>
      /// The only VarcharColumn; its kind has to agree with DataType.Varchar in initTableDef.
      /// </summary>
      public static readonly VarcharColumn RMSETTINGVALUE = DatabaseColumn.Create<VarcharColumn>("rmsettingvalue", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(new List<DatabaseColumn> { RMOBJECTTYPE, RMOBJECTKEY, USERNUM, USERGROUPNUM, SETTINGTYPE, RMSETTINGVALUE, FLAGS });
    }
    public static class ColumnNames
    {
      public const string RMOBJECTTYPE = "rmobjecttype";
      public const string RMOBJECTKEY = "rmobjectkey";
      public const string USERNUM = "usernum";
      public const string USERGROUPNUM = "usergroupnum";
      public const string SETTINGTYPE = "settingtype";
      public const string RMSETTINGVALUE = "rmsettingvalue";
      public const string FLAGS = "flags";
    }
    public rmusersettings()
    {

    }

    /// <summary>
    /// Binds fields to columns in the same order as the definition array. The refs give the mapper
    /// direct field access, so it does not go through setFieldIfDifferent.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction((IDataObjectMapper objectMapper) =>
      {
        objectMapper.MapColumn(ref _rmobjecttype, Columns.RMOBJECTTYPE);
        objectMapper.MapColumn(ref _rmobjectkey, Columns.RMOBJECTKEY);
        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
        objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
        objectMapper.MapColumn(ref _settingtype, Columns.SETTINGTYPE);
        objectMapper.MapColumn(ref _rmsettingvalue, Columns.RMSETTINGVALUE);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    /// <summary>
    /// Does nothing: every column has MaxNumKey 0, and UseNonStandardKeyGeneration returns true.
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

    /// <summary>
    /// Seven columns, none marked primary or identity; settingtype is Char of length 60, and
    /// Property again names the private backing field.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] columns = new ColumnDefinition[7];
      ColumnDefinition columnDefinition = new ColumnDefinition("rmobjecttype", DataType.Integer);
      columnDefinition.Property = "_rmobjecttype";
      columnDefinition.IsPrimary = false;
      columnDefinition.IsIdentity = false;
      columnDefinition.MaxNumKey = 0;
      columns[0] = columnDefinition;
      ColumnDefinition columnDefinition2 = new ColumnDefinition("rmobjectkey", DataType.Integer);
      columnDefinition2.Property = "_rmobjectkey";
      columnDefinition2.IsPrimary = false;
      columnDefinition2.IsIdentity = false;
      columnDefinition2.MaxNumKey = 0;
      columns[1] = columnDefinition2;
      ColumnDefinition columnDefinition3 = new ColumnDefinition("usernum", DataType.Integer);
      columnDefinition3.Property = "_usernum";
      columnDefinition3.IsPrimary = false;
      columnDefinition3.IsIdentity = false;
      columnDefinition3.MaxNumKey = 0;
      columns[2] = columnDefinition3;
      ColumnDefinition columnDefinition4 = new ColumnDefinition("usergroupnum", DataType.Integer);
      columnDefinition4.Property = "_usergroupnum";
      columnDefinition4.IsPrimary = false;
      columnDefinition4.IsIdentity = false;
      columnDefinition4.MaxNumKey = 0;
      columns[3] = columnDefinition4;
      ColumnDefinition columnDefinition5 = new ColumnDefinition("settingtype", DataType.Char, 60L);
      columnDefinition5.Property = "_settingtype";
      columnDefinition5.IsPrimary = false;
      columnDefinition5.IsIdentity = false;
      columnDefinition5.MaxNumKey = 0;
      columns[4] = columnDefinition5;
      ColumnDefinition columnDefinition6 = new ColumnDefinition("rmsettingvalue", DataType.Varchar, 2147483647L);
      columnDefinition6.Property = "_rmsettingvalue";
      columnDefinition6.IsPrimary = false;
      columnDefinition6.IsIdentity = false;
      columnDefinition6.MaxNumKey = 0;
      columns[5] = columnDefinition6;
      ColumnDefinition columnDefinition7 = new ColumnDefinition("flags", DataType.Integer);
      columnDefinition7.Property = "_flags";
      columnDefinition7.IsPrimary = false;
      columnDefinition7.IsIdentity = false;
      columnDefinition7.MaxNumKey = 0;
      columns[6] = columnDefinition7;
      // The index key order is usernum, rmobjecttype, rmobjectkey, settingtype (columns 2, 0, 1,
      // 4). With IsUnique, a second row with usernum 5, rmobjecttype 2, rmobjectkey 10 and
      // settingtype "A" violates the index even if its usergroupnum or value differs, while
      // changing any one of those four keys gives a distinct entry.
      IndexDefinition[] indexes = new IndexDefinition[1]
      {
        new IndexDefinition("rmusersettings1", new ColumnDefinition[4]
        {
          columns[2],
          columns[0],
          columns[1],
          columns[4]
        }, DbSpace.Db1)
      };
      indexes[0].IsUnique = true;
      // Both the table and its index go to DbSpace.Db1, unlike the DbSpace.Default used by
      // rmusernotification.
      return new TableDefinition("rmusersettings", columns, indexes, DbSpace.Db1, typeof(rmusersettings), "dranerel");
    }
  }
}
