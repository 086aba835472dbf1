/*
 * Maps one row of the testmaxnumkeys table onto five private fields, four whole numbers and one
 * string, which the DataObject base class reads and writes. initTableDef builds the
 * TableDefinition once, during static initialization. GetTableDefinition hands that definition
 * out, and the nested Columns class builds its column objects from it. InitializeColumns binds
 * each backing field to its column object by reference, so the mapper works on the fields
 * themselves. No column is primary, no index is declared and no key is generated.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor
{
  [Serializable]
  public sealed class testmaxnumkeys: DataObject
  {
    // fields
    private long _keykeytype;
    /// <summary>
    /// The string field starts from the shared default constant rather than null; the long fields
    /// start at zero.
    /// </summary>
    private string _keytypename = Default.ONBASE_DEFAULT_STRING;
    private long _maxnum;
    private long _slock;
    private long _usernum;
    private static string _tableName;

    // properties
    public long keykeytype
    {
      get { return _keykeytype; }
      // Each setter passes the backing field by reference together with its column name, so the
      // base class performs the assignment and can act on it; writing _keykeytype directly would
      // bypass that call.
      set { base.setFieldIfDifferent(ref _keykeytype, value, "keykeytype"); }
    }

    public string keytypename
    {
      get { return _keytypename; }
      set { base.setFieldIfDifferent(ref _keytypename, value, "keytypename"); }
    }

    public long maxnum
    {
      get { return _maxnum; }
      set { base.setFieldIfDifferent(ref _maxnum, value, "maxnum"); }
    }

    public long slock
    {
      get { return _slock; }
      set { base.setFieldIfDifferent(ref _slock, value, "slock"); }
    }

    public long usernum
    {
      get { return _usernum; }
      set { base.setFieldIfDifferent(ref _usernum, value, "usernum"); }
    }

    // TableName
    public static string TableName
    {
      get
      {
        // The name is computed on first read and cached: typeof(testmaxnumkeys).Name gives
        // "testmaxnumkeys", the same text initTableDef passes as the table name.
        if( _tableName == null )
        {
          _tableName = typeof( testmaxnumkeys ).Name;
        }
        return _tableName;
      }
    }

    protected internal override TableDefinition GetTableDefinition()
    {
        // Every instance returns the one static definition, so changes to it affect all objects of
        // this type.
        return _tableDef;
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        builder.SetMapAction(objectMapper =>
        {
            objectMapper.MapColumn(ref this._keykeytype, Columns.KEYKEYTYPE);
            objectMapper.MapColumn(ref this._keytypename, Columns.KEYTYPENAME);
            objectMapper.MapColumn(ref this._maxnum, Columns.MAXNUM);
            objectMapper.MapColumn(ref this._slock, Columns.SLOCK);
            objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
        });
    }

    /// <summary>
    /// Left empty because every column in initTableDef has MaxNumKey = 0, so there is no key value
    /// to fill in.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration { get { return false; } }

    static internal TableDefinition initTableDef()
    {
        ColumnDefinition[] columns = new ColumnDefinition[5];
        columns[0] = new ColumnDefinition("keykeytype", DataType.Integer) { Property = "_keykeytype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        // The 35 is the character length of keytypename; the Integer columns take no length.
        columns[1] = new ColumnDefinition("keytypename", DataType.Char, 35) { Property = "_keytypename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        columns[2] = new ColumnDefinition("maxnum", DataType.Integer) { Property = "_maxnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        columns[3] = new ColumnDefinition("slock", DataType.Integer) { Property = "_slock", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        columns[4] = new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        // An empty index array means the database gets no index for this table. The last two
        // arguments tie the definition to this type and to the "dranerel" schema.
        return new TableDefinition("testmaxnumkeys", columns, new IndexDefinition[] {  }, DbSpace.None, typeof( testmaxnumkeys ), "dranerel");
    }

    /// <summary>
    /// Columns reads this field, so this class's static initialization, and with it initTableDef,
    /// completes before any column object is created.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    #region Column Names and Definitions

    /// <summary>
    ///  Class that has all the column definitions for testmaxnumkeys
    /// </summary>
	public static class Columns
    {
      public static readonly IntegerColumn KEYKEYTYPE = DatabaseColumn.Create<IntegerColumn>("keykeytype", _tableDef);
      public static readonly CharColumn KEYTYPENAME = DatabaseColumn.Create<CharColumn>("keytypename", _tableDef);
      public static readonly IntegerColumn MAXNUM = DatabaseColumn.Create<IntegerColumn>("maxnum", _tableDef);
      public static readonly IntegerColumn SLOCK = DatabaseColumn.Create<IntegerColumn>("slock", _tableDef);
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
      /// <summary>
      /// Static initializers run top to bottom, so All must stay below the five fields it lists;
      /// placed above them it would collect null entries.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { KEYKEYTYPE, KEYTYPENAME, MAXNUM, SLOCK, USERNUM });
    }

    /// <summary>
    ///  Class that has all the column names for testmaxnumkeys
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>
      /// These strings repeat the names spelled out in initTableDef and Columns, so renaming a
      /// column means changing all three places.
      /// </summary>
      public const string KEYKEYTYPE = "keykeytype";
      public const string KEYTYPENAME = "keytypename";
      public const string MAXNUM = "maxnum";
      public const string SLOCK = "slock";
      public const string USERNUM = "usernum";
    }

    #endregion    // Column Names and Definitions
}
}
