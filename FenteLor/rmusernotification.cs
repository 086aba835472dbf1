/*
 * Maps one row of the rmusernotification table onto a DataObject subclass with thirteen long and
 * string fields. A static TableDefinition, built once by initTableDef, describes the columns,
 * their types and a unique index on usernotificationnum. The nested Columns class turns that
 * definition into typed column objects, and InitializeColumns binds each private field to its
 * column through the mapper. Property setters send every change through setFieldIfDifferent with
 * the column name, while the mapper works on the backing fields by reference. Key generation is
 * marked non-standard, and SetMaxnumKey does nothing.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Services;
using Meldanix.ADCU;

namespace FenteLor
{
  [Serializable]
  public sealed class rmusernotification : DataObject
  {
    /// <summary>
    /// Primary key column: initTableDef marks only this column as primary, and the unique index
    /// rmusernotification1 covers it alone.
    /// </summary>
    private long _usernotificationnum;
    public long usernotificationnum
    {
      get { return this._usernotificationnum; } 
      // Each setter, like this one, hands its backing field by reference plus the column name
      // string to setFieldIfDifferent; that string matches the name used in initTableDef and
      // ColumnNames.
      set { setFieldIfDifferent(ref _usernotificationnum, value, "usernotificationnum"); }
    }
    private long _notificationid;
    public long notificationid
    {
      get { return this._notificationid; } 
      set { setFieldIfDifferent(ref _notificationid, value, "notificationid"); }
    }
    private long _objectid;
    public long objectid
    {
      get { return this._objectid; } 
      set { setFieldIfDifferent(ref _objectid, value, "objectid"); }
    }
    private long _usernum;
    public long usernum
    {
      get { return this._usernum; } 
      set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
    }
    private long _opttype;
    public long opttype
    {
      get { return this._opttype; } 
      set { setFieldIfDifferent(ref _opttype, value, "opttype"); }
    }
    private long _usernotiftype;
    public long usernotiftype
    {
      get { return this._usernotiftype; } 
      set { setFieldIfDifferent(ref _usernotiftype, value, "usernotiftype"); }
    }
    /// <summary>
    /// The three string fields start from Common.Default.ONBASE_DEFAULT_STRING rather than the
    /// type's default, so an object made by the empty constructor carries that value until it is
    /// set or mapped.
    /// </summary>
    private string _sourcedataaddress = Common.Default.ONBASE_DEFAULT_STRING;
    public string sourcedataaddress
    {
      get { return this._sourcedataaddress; } 
      set { setFieldIfDifferent(ref _sourcedataaddress, value, "sourcedataaddress"); }
    }
    private long _sourceop;
    public long sourceop
    {
      get { return this._sourceop; } 
      set { setFieldIfDifferent(ref _sourceop, value, "sourceop"); }
    }
    private string _sourcevalue = Common.Default.ONBASE_DEFAULT_STRING;
    public string sourcevalue
    {
      get { return this._sourcevalue; } 
      set { setFieldIfDifferent(ref _sourcevalue, value, "sourcevalue"); }
    }
    private string _prevvalue = Common.Default.ONBASE_DEFAULT_STRING;
    public string prevvalue
    {
      get { return this._prevvalue; } 
      set { setFieldIfDifferent(ref _prevvalue, value, "prevvalue"); }
    }
    private long _sourcefilterid;
    public long sourcefilterid
    {
      get { return this._sourcefilterid; } 
      set { setFieldIfDifferent(ref _sourcefilterid, value, "sourcefilterid"); }
    }
    private long _prevfilterid;
    public long prevfilterid
    {
      get { return this._prevfilterid; } 
      set { setFieldIfDifferent(ref _prevfilterid, value, "prevfilterid"); }
    }
    private long _flags;
    public long flags
    {
      get { return this._flags; } 
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
    }
    /// <summary>
    /// Built by a static initializer. Columns reads this field, and reading it from Columns first
    /// forces this class's static initialization, so initTableDef must not refer to Columns or the
    /// cycle would let Columns see a null definition.
    /// </summary>
    [NonSerialized] private static TableDefinition _tableDef = initTableDef();
    private static string _tableName = null;
    /// <summary>
    /// Returns the one shared static definition, the same object for every instance.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
    /// <summary>
    /// Caches typeof(rmusernotification).Name on first read, which equals the table name passed to
    /// TableDefinition in initTableDef; renaming the class would change this value but not that
    /// table name.
    /// </summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null )
        {
          _tableName = typeof(rmusernotification).Name;
        }
        return _tableName;
      }
    }
    /// <summary>
    /// Typed column objects tied to _tableDef. All lists the thirteen columns in the same order as
    /// the array in initTableDef, and each column kind matches the DataType chosen there:
    /// IntegerColumn for DataType.Integer, CharColumn for DataType.Char.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn USERNOTIFICATIONNUM = DatabaseColumn.Create<IntegerColumn>("usernotificationnum", _tableDef);
      public static readonly IntegerColumn NOTIFICATIONID = DatabaseColumn.Create<IntegerColumn>("notificationid", _tableDef);
      public static readonly IntegerColumn OBJECTID = DatabaseColumn.Create<IntegerColumn>("objectid", _tableDef);
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
      public static readonly IntegerColumn OPTTYPE = DatabaseColumn.Create<IntegerColumn>("opttype", _tableDef);
      public static readonly IntegerColumn USERNOTIFTYPE = DatabaseColumn.Create<IntegerColumn>("usernotiftype", _tableDef);
      public static readonly CharColumn SOURCEDATAADDRESS = DatabaseColumn.Create<CharColumn>("sourcedataaddress", _tableDef);
      public static readonly IntegerColumn SOURCEOP = DatabaseColumn.Create<IntegerColumn>("sourceop", _tableDef);
      public static readonly CharColumn SOURCEVALUE = DatabaseColumn.Create<CharColumn>("sourcevalue", _tableDef);
      public static readonly CharColumn PREVVALUE = DatabaseColumn.Create<CharColumn>("prevvalue", _tableDef);
      public static readonly IntegerColumn SOURCEFILTERID = DatabaseColumn.Create<IntegerColumn>("sourcefilterid", _tableDef);
      public static readonly IntegerColumn PREVFILTERID = DatabaseColumn.Create<IntegerColumn>("prevfilterid", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(new List<DatabaseColumn> { USERNOTIFICATIONNUM, NOTIFICATIONID, OBJECTID, USERNUM, OPTTYPE, USERNOTIFTYPE, SOURCEDATAADDRESS, SOURCEOP, SOURCEVALUE, PREVVALUE, SOURCEFILTERID, PREVFILTERID, FLAGS });
    }
    /// <summary>
    /// Compile-time string constants with the same values as Columns and the definition. Nothing
    /// links them to the definition, so a renamed column has to be changed here, in Columns, in
    /// initTableDef and in the setter strings.
    /// </summary>
    public static class ColumnNames
    {
      public const string USERNOTIFICATIONNUM = "usernotificationnum";
      public const string NOTIFICATIONID = "notificationid";
      public const string OBJECTID = "objectid";
      public const string USERNUM = "usernum";
      public const string OPTTYPE = "opttype";
      public const string USERNOTIFTYPE = "usernotiftype";
      public const string SOURCEDATAADDRESS = "sourcedataaddress";
      public const string SOURCEOP = "sourceop";
      public const string SOURCEVALUE = "sourcevalue";
      public const string PREVVALUE = "prevvalue";
      public const string SOURCEFILTERID = "sourcefilterid";
      public const string PREVFILTERID = "prevfilterid";
      public const string FLAGS = "flags";
    }
    public rmusernotification()
    {

    }

    /// <summary>
    /// Registers a lambda that pairs each private field, by reference, with its column. Because the
    /// lambda works on the fields and not the properties, anything done through these refs does not
    /// pass through setFieldIfDifferent. The lambda captures this instance, so it acts on the
    /// fields of the object that ran InitializeColumns.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction((IDataObjectMapper objectMapper) =>
      {
        objectMapper.MapColumn(ref _usernotificationnum, Columns.USERNOTIFICATIONNUM);
        objectMapper.MapColumn(ref _notificationid, Columns.NOTIFICATIONID);
        objectMapper.MapColumn(ref _objectid, Columns.OBJECTID);
        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
        objectMapper.MapColumn(ref _opttype, Columns.OPTTYPE);
        objectMapper.MapColumn(ref _usernotiftype, Columns.USERNOTIFTYPE);
        objectMapper.MapColumn(ref _sourcedataaddress, Columns.SOURCEDATAADDRESS);
        objectMapper.MapColumn(ref _sourceop, Columns.SOURCEOP);
        objectMapper.MapColumn(ref _sourcevalue, Columns.SOURCEVALUE);
        objectMapper.MapColumn(ref _prevvalue, Columns.PREVVALUE);
        objectMapper.MapColumn(ref _sourcefilterid, Columns.SOURCEFILTERID);
        objectMapper.MapColumn(ref _prevfilterid, Columns.PREVFILTERID);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    /// <summary>
    /// Empty override, so calling it for this type has no effect; every column in initTableDef also
    /// has MaxNumKey 0.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    /// <summary>
    /// Returns true for every instance, alongside the empty SetMaxnumKey.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Builds the thirteen column definitions in field order. Property holds the backing field
    /// name, not the property name, so renaming a field means changing this string too. Integer
    /// columns carry no length, while the three Char columns are given 255.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] columns = new ColumnDefinition[13];
      ColumnDefinition columnDefinition = new ColumnDefinition("usernotificationnum", DataType.Integer);
      columnDefinition.Property = "_usernotificationnum";
      // This is the table's only primary column, and no column is an identity.
      columnDefinition.IsPrimary = true;
      columnDefinition.IsIdentity = false;
      columnDefinition.MaxNumKey = 0;
      columns[0] = columnDefinition;
      ColumnDefinition columnDefinition2 = new ColumnDefinition("notificationid", DataType.Integer);
      columnDefinition2.Property = "_notificationid";
      columnDefinition2.IsPrimary = false;
      columnDefinition2.IsIdentity = false;
      columnDefinition2.MaxNumKey = 0;
      columns[1] = columnDefinition2;
      ColumnDefinition columnDefinition3 = new ColumnDefinition("objectid", DataType.Integer);
      columnDefinition3.Property = "_objectid";
      columnDefinition3.IsPrimary = false;
      columnDefinition3.IsIdentity = false;
      columnDefinition3.MaxNumKey = 0;
      columns[2] = columnDefinition3;
      ColumnDefinition columnDefinition4 = new ColumnDefinition("usernum", DataType.Integer);
      columnDefinition4.Property = "_usernum";
      columnDefinition4.IsPrimary = false;
      columnDefinition4.IsIdentity = false;
      columnDefinition4.MaxNumKey = 0;
      columns[3] = columnDefinition4;
      ColumnDefinition columnDefinition5 = new ColumnDefinition("opttype", DataType.Integer);
      columnDefinition5.Property = "_opttype";
      columnDefinition5.IsPrimary = false;
      columnDefinition5.IsIdentity = false;
      columnDefinition5.MaxNumKey = 0;
      columns[4] = columnDefinition5;
      ColumnDefinition columnDefinition6 = new ColumnDefinition("usernotiftype", DataType.Integer);
      columnDefinition6.Property = "_usernotiftype";
      columnDefinition6.IsPrimary = false;
      columnDefinition6.IsIdentity = false;
      columnDefinition6.MaxNumKey = 0;
      columns[5] = columnDefinition6;
      ColumnDefinition columnDefinition7 = new ColumnDefinition("sourcedataaddress", DataType.Char, 255L);
      columnDefinition7.Property = "_sourcedataaddress";
      columnDefinition7.IsPrimary = false;
      columnDefinition7.IsIdentity = false;
      columnDefinition7.MaxNumKey = 0;
      columns[6] = columnDefinition7;
      ColumnDefinition columnDefinition8 = new ColumnDefinition("sourceop", DataType.Integer);
      columnDefinition8.Property = "_sourceop";
      columnDefinition8.IsPrimary = false;
      columnDefinition8.IsIdentity = false;
      columnDefinition8.MaxNumKey = 0;
      columns[7] = columnDefinition8;
      ColumnDefinition columnDefinition9 = new ColumnDefinition("sourcevalue", DataType.Char, 255L);
      columnDefinition9.Property = "_sourcevalue";
      columnDefinition9.IsPrimary = false;
      columnDefinition9.IsIdentity = false;
      columnDefinition9.MaxNumKey = 0;
      columns[8] = columnDefinition9;
      ColumnDefinition columnDefinition10 = new ColumnDefinition("prevvalue", DataType.Char, 255L);
      columnDefinition10.Property = "_prevvalue";
      columnDefinition10.IsPrimary = false;
      columnDefinition10.IsIdentity = false;
      columnDefinition10.MaxNumKey = 0;
      columns[9] = columnDefinition10;
      ColumnDefinition columnDefinition11 = new ColumnDefinition("sourcefilterid", DataType.Integer);
      columnDefinition11.Property = "_sourcefilterid";
      columnDefinition11.IsPrimary = false;
      columnDefinition11.IsIdentity = false;
      columnDefinition11.MaxNumKey = 0;
      columns[10] = columnDefinition11;
      ColumnDefinition columnDefinition12 = new ColumnDefinition("prevfilterid", DataType.Integer);
      columnDefinition12.Property = "_prevfilterid";
      columnDefinition12.IsPrimary = false;
      columnDefinition12.IsIdentity = false;
      columnDefinition12.MaxNumKey = 0;
      columns[11] = columnDefinition12;
      ColumnDefinition columnDefinition13 = new ColumnDefinition("flags", DataType.Integer);
      columnDefinition13.Property = "_flags";
      columnDefinition13.IsPrimary = false;
      columnDefinition13.IsIdentity = false;
      columnDefinition13.MaxNumKey = 0;
      columns[12] = columnDefinition13;
      // One index, rmusernotification1, over columns[0] alone. With IsUnique set below, two rows
      // with usernotificationnum 7 would violate it, while every other column may repeat freely.
      IndexDefinition[] indexes = new IndexDefinition[1]
      {
        new IndexDefinition("rmusernotification1", new ColumnDefinition[1]
        {
          columns[0]
        }, DbSpace.Default)
      };
      indexes[0].IsUnique = true;
      // Passes the table name, column array, index array, storage space, mapped type and the
      // string "dranerel" as given; the index uses the same DbSpace.Default as the table.
      return new TableDefinition("rmusernotification", columns, indexes, DbSpace.Default, typeof(rmusernotification), "dranerel");
    }
  }
}
