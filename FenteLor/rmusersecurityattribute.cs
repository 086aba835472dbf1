/*
 * Maps one rmusersecurityattribute row to a serializable object with eight columns. Each property
 * writes through setFieldIfDifferent, so change tracking sees only real changes. On first use of
 * the type, initTableDef builds a static table definition, and the Columns class then builds its
 * typed column objects from it by name. InitializeColumns binds each backing field to its column
 * object for loading and saving. ColumnNames repeats the same names as plain string constants for
 * code that needs literals.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Services;
using Meldanix.ADCU;

namespace FenteLor
{
  /// <summary>
  /// Maps one row of rmusersecurityattribute. Change tracking works as in the other tables: setting
  /// an unchanged value does nothing.
  /// </summary>
  [Serializable]
  public sealed class rmusersecurityattribute : DataObject
  {
    /// <summary>
    /// This is the primary key, and callers must supply it because key generation here is
    /// non-standard.
    /// </summary>
    private long _usersecurityattributeid;
    public long usersecurityattributeid
    {
      get { return this._usersecurityattributeid; } 
      set { setFieldIfDifferent(ref _usersecurityattributeid, value, "usersecurityattributeid"); }
    }
    /// <summary>
    /// Like every string column here, datavalue starts at Common.Default.ONBASE_DEFAULT_STRING
    /// instead of null, so a new row that never sets it still writes that default into the
    /// 255-character Char column.
    /// </summary>
    private string _datavalue = Common.Default.ONBASE_DEFAULT_STRING;
    public string datavalue
    {
      get { return this._datavalue; } 
      set { setFieldIfDifferent(ref _datavalue, value, "datavalue"); }
    }
    private long _rmoperator;
    public long rmoperator
    {
      get { return this._rmoperator; } 
      set { setFieldIfDifferent(ref _rmoperator, value, "rmoperator"); }
    }
    private long _rights;
    public long rights
    {
      get { return this._rights; } 
      set { setFieldIfDifferent(ref _rights, value, "rights"); }
    }
    private long _sequenceid;
    public long sequenceid
    {
      get { return this._sequenceid; } 
      set { setFieldIfDifferent(ref _sequenceid, value, "sequenceid"); }
    }
    /// <summary>
    /// tokenname uses the same non-null default. Its column is only 100 characters long, so text
    /// that fits datavalue may not fit here.
    /// </summary>
    private string _tokenname = Common.Default.ONBASE_DEFAULT_STRING;
    public string tokenname
    {
      get { return this._tokenname; } 
      set { setFieldIfDifferent(ref _tokenname, value, "tokenname"); }
    }
    private long _usergroupnum;
    public long usergroupnum
    {
      get { return this._usergroupnum; } 
      set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
    }
    private long _flags;
    public long flags
    {
      get { return this._flags; } 
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
    }
    /// <summary>
    /// This must be initialised before Columns, whose static fields read it when they are created.
    /// </summary>
    [NonSerialized] private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// This stays null until TableName is first read. After that it holds the cached class name.
    /// </summary>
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
          // The result is the class name, "rmusersecurityattribute". It matches the literal passed
          // to TableDefinition in initTableDef only while the class keeps that exact name.
          _tableName = typeof(rmusersecurityattribute).Name;
        }
        return _tableName;
      }
    }
    /// <summary>
    /// DatabaseColumn.Create finds each column in _tableDef by its string. Every name here must
    /// equal a name given in initTableDef.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn USERSECURITYATTRIBUTEID = DatabaseColumn.Create<IntegerColumn>("usersecurityattributeid", _tableDef);
      public static readonly CharColumn DATAVALUE = DatabaseColumn.Create<CharColumn>("datavalue", _tableDef);
      public static readonly IntegerColumn RMOPERATOR = DatabaseColumn.Create<IntegerColumn>("rmoperator", _tableDef);
      public static readonly IntegerColumn RIGHTS = DatabaseColumn.Create<IntegerColumn>("rights", _tableDef);
      public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);
      public static readonly CharColumn TOKENNAME = DatabaseColumn.Create<CharColumn>("tokenname", _tableDef);
      public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      /// <summary>
      /// All lists the columns in the same order as the definition array, positions 0 to 7. Adding
      /// or removing a column means editing this list too.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new List<DatabaseColumn> { USERSECURITYATTRIBUTEID, DATAVALUE, RMOPERATOR, RIGHTS, SEQUENCEID, TOKENNAME, USERGROUPNUM, FLAGS });
    }
    /// <summary>
    /// These constants repeat the strings used in Columns and initTableDef. A renamed column has to
    /// change in all three places.
    /// </summary>
    public static class ColumnNames
    {
      public const string USERSECURITYATTRIBUTEID = "usersecurityattributeid";
      public const string DATAVALUE = "datavalue";
      public const string RMOPERATOR = "rmoperator";
      public const string RIGHTS = "rights";
      public const string SEQUENCEID = "sequenceid";
      public const string TOKENNAME = "tokenname";
      public const string USERGROUPNUM = "usergroupnum";
      public const string FLAGS = "flags";
    }
    public rmusersecurityattribute()
    {

    }

    /// <summary>
    /// Each column binds by ref to its backing field, not to its property. Reading a row therefore
    /// skips setFieldIfDifferent and leaves the fields unmarked as changed. A new column needs a
    /// line here, a property, and a definition entry.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction((IDataObjectMapper objectMapper) =>
      {
        objectMapper.MapColumn(ref _usersecurityattributeid, Columns.USERSECURITYATTRIBUTEID);
        objectMapper.MapColumn(ref _datavalue, Columns.DATAVALUE);
        objectMapper.MapColumn(ref _rmoperator, Columns.RMOPERATOR);
        objectMapper.MapColumn(ref _rights, Columns.RIGHTS);
        objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
        objectMapper.MapColumn(ref _tokenname, Columns.TOKENNAME);
        objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    /// <summary>
    /// Intentionally empty. With UseNonStandardKeyGeneration true and MaxNumKey 0, no counter-based
    /// key is assigned.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    /// <summary>
    /// This returns true for every instance. It sits alongside the empty SetMaxnumKey and the
    /// MaxNumKey values of 0 in the definition.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Builds an 8-column definition. The array size, the column order and the All list in Columns
    /// must all agree.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      // The size 8 must equal the number of columns assigned below. With fewer assignments a slot
      // stays null, and a ninth assignment would throw IndexOutOfRangeException.
      ColumnDefinition[] columns = new ColumnDefinition[8];
      ColumnDefinition columnDefinition = new ColumnDefinition("usersecurityattributeid", DataType.Integer);
      // Each Property string must name the backing field exactly, underscore included, or the
      // field cannot be found by that name.
      columnDefinition.Property = "_usersecurityattributeid";
      // This is the only column marked primary. IsIdentity is false, so the database does not
      // generate the value, and callers set usersecurityattributeid before saving.
      columnDefinition.IsPrimary = true;
      columnDefinition.IsIdentity = false;
      columnDefinition.MaxNumKey = 0;
      columns[0] = columnDefinition;
      // The third argument is the column length. Here 255L gives datavalue the same width as the
      // text columns of rmusernotification.
      ColumnDefinition columnDefinition2 = new ColumnDefinition("datavalue", DataType.Char, 255L);
      columnDefinition2.Property = "_datavalue";
      columnDefinition2.IsPrimary = false;
      columnDefinition2.IsIdentity = false;
      columnDefinition2.MaxNumKey = 0;
      columns[1] = columnDefinition2;
      ColumnDefinition columnDefinition3 = new ColumnDefinition("rmoperator", DataType.Integer);
      columnDefinition3.Property = "_rmoperator";
      columnDefinition3.IsPrimary = false;
      columnDefinition3.IsIdentity = false;
      columnDefinition3.MaxNumKey = 0;
      columns[2] = columnDefinition3;
      ColumnDefinition columnDefinition4 = new ColumnDefinition("rights", DataType.Integer);
      columnDefinition4.Property = "_rights";
      columnDefinition4.IsPrimary = false;
      columnDefinition4.IsIdentity = false;
      columnDefinition4.MaxNumKey = 0;
      columns[3] = columnDefinition4;
      ColumnDefinition columnDefinition5 = new ColumnDefinition("sequenceid", DataType.Integer);
      columnDefinition5.Property = "_sequenceid";
      columnDefinition5.IsPrimary = false;
      columnDefinition5.IsIdentity = false;
      columnDefinition5.MaxNumKey = 0;
      columns[4] = columnDefinition5;
      // tokenname is capped at 100 characters, which is shorter than the 255 allowed for
      // datavalue.
      ColumnDefinition columnDefinition6 = new ColumnDefinition("tokenname", DataType.Char, 100L);
      columnDefinition6.Property = "_tokenname";
      columnDefinition6.IsPrimary = false;
      columnDefinition6.IsIdentity = false;
      columnDefinition6.MaxNumKey = 0;
      columns[5] = columnDefinition6;
      ColumnDefinition columnDefinition7 = new ColumnDefinition("usergroupnum", DataType.Integer);
      columnDefinition7.Property = "_usergroupnum";
      columnDefinition7.IsPrimary = false;
      columnDefinition7.IsIdentity = false;
      columnDefinition7.MaxNumKey = 0;
      columns[6] = columnDefinition7;
      ColumnDefinition columnDefinition8 = new ColumnDefinition("flags", DataType.Integer);
      columnDefinition8.Property = "_flags";
      columnDefinition8.IsPrimary = false;
      columnDefinition8.IsIdentity = false;
      columnDefinition8.MaxNumKey = 0;
      columns[7] = columnDefinition8;
      // Unlike the other two tables, this index is not marked IsUnique. Uniqueness of
      // usersecurityattributeid therefore rests only on its IsPrimary flag.
      IndexDefinition[] indices = new IndexDefinition[1]
      {
        new IndexDefinition("rmusersecurityattribute1", new ColumnDefinition[1]
        {
          columns[0]
        }, DbSpace.Default)
      };
      // The table and its single index both use DbSpace.Default. The table name literal must stay
      // equal to the class name so that TableName and this definition agree.
      return new TableDefinition("rmusersecurityattribute", columns, indices, DbSpace.Default, typeof(rmusersecurityattribute), "dranerel");
    }
  }
}
