/*
 * Maps one row of the rcmcapturemap table onto a serializable data object: four integer numbers
 * and an aggregate GUID string. initTableDef builds one static table definition when the type
 * initializes. GetTableDefinition, the index list and the Columns descriptors all read that single
 * instance. Property setters send every change through setFieldIfDifferent with the column's name,
 * and InitializeColumns registers a delegate that binds each backing field by reference to its
 * column. No column is marked primary, every MaxNumKey is 0 and SetMaxnumKey is empty, so this
 * class never assigns a key.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{

  /// <summary>Table Definition of rcmcapturemap</summary>
  [Serializable]
  public sealed class rcmcapturemap : DataObject
  {
    #region Fields
    /// <summary>
    /// The ColumnDefinition Property strings in initTableDef name these backing fields, and
    /// InitializeColumns passes them by reference, so renaming or retyping a field means changing
    /// both of those places as well.
    /// </summary>
    private long _queuenum;

    private long _itemtypenum;

    private long _keytypenum;

    private long _capturetypenum;

    /// <summary>
    /// Starts at the shared default string rather than null, so a new object holds that default
    /// until a setter or the mapper changes it.
    /// </summary>
    private string _aggregateguid = Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// Stays null until the TableName getter first runs and fills it.
    /// </summary>
    [NonSerialized()]
    private static string _tableName;

#endregion

		#region DataObject Implementation
    /// <summary>
    /// Every instance returns the same static definition, so column and index metadata are shared
    /// rather than built per object.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
		#endregion

		#region DataObject Properties

    public long queuenum
    {
      get { return _queuenum; }
      // The name passed to setFieldIfDifferent is the same literal used in initTableDef and
      // ColumnNames, so keep all three identical when renaming a column.
      set { setFieldIfDifferent(ref _queuenum, value, "queuenum"); }
    }

    public long itemtypenum
    {
      get { return _itemtypenum; }
      set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
    }

    public long keytypenum
    {
      get { return _keytypenum; }
      set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
    }

    public long capturetypenum
    {
      get { return _capturetypenum; }
      set { setFieldIfDifferent(ref _capturetypenum, value, "capturetypenum"); }
    }

    public string aggregateguid
    {
      get { return _aggregateguid; }
      set { setFieldIfDifferent(ref _aggregateguid, value, "aggregateguid"); }
    }

		#endregion

		#region DataObject Initializer
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The delegate captures this instance's fields by ref. Its MapColumn calls follow the same
      // column order as initTableDef and Columns.All.
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
      {
        objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
        objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
        objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
        objectMapper.MapColumn(ref _capturetypenum, Columns.CAPTURETYPENUM);
        objectMapper.MapColumn(ref _aggregateguid, Columns.AGGREGATEGUID);
      });
    }
		#endregion

		#region Table Name Property
    /// <summary>Gets the table name for this DataObject.</summary>
    /// <value>The table name.</value>
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          // typeof(...).Name yields the unqualified class name "rcmcapturemap", which is the same
          // literal passed to TableDefinition. It is computed only while the cache is still null.
          _tableName = typeof(rcmcapturemap).Name;
        }
        return _tableName;
      }
    }
		#endregion

		#region IDataObject Implementation
    /// <summary>
    /// Does nothing: no column in this table carries a nonzero MaxNumKey, so there is no key field
    /// to fill.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    /// <remarks>A true response tells ADC to use special key generation instead of a maxnums_& and a BigInt. A false response means
    /// that this iDataObject will use standard ADC key generation</remarks>
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }
		#endregion

		#region Table Definition
    internal static TableDefinition initTableDef()
    {
      // Array positions matter because dindices picks columns by index. Inserting or reordering
      // entries here changes which columns each index covers.
      ColumnDefinition[] dcolumns = {
									new ColumnDefinition("queuenum", DataType.Integer) {Property="_queuenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
									new ColumnDefinition("itemtypenum", DataType.Integer) {Property="_itemtypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
									new ColumnDefinition("keytypenum", DataType.Integer) {Property="_keytypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
									new ColumnDefinition("capturetypenum", DataType.Integer) {Property="_capturetypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
									new ColumnDefinition("aggregateguid", DataType.Char, 50) {Property="_aggregateguid", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
							};

      // rcmcapturemap1 covers keytypenum alone (dcolumns[2]). rcmcapturemap2 is composite in the
      // order queuenum, itemtypenum, capturetypenum, keytypenum, because position 3 is listed
      // before 2.
      IndexDefinition[] dindices = {
								new IndexDefinition("rcmcapturemap1", new ColumnDefinition[] {dcolumns[2]}, DbSpace.RCMIndex),
								new IndexDefinition("rcmcapturemap2", new ColumnDefinition[] {dcolumns[0], dcolumns[1], dcolumns[3], dcolumns[2]}, DbSpace.RCMIndex)
							};

      return new TableDefinition("rcmcapturemap", dcolumns, dindices, DbSpace.RCMIndex, typeof(rcmcapturemap), "dranerel");
    }
    /// <summary>
    /// Accessing any Columns field first reads this static of the enclosing class, which runs its
    /// initializer, so _tableDef is already set when the descriptors are created.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    #endregion
    public static class Columns
    {
      public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
      public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
      public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
      public static readonly IntegerColumn CAPTURETYPENUM = DatabaseColumn.Create<IntegerColumn>("capturetypenum", _tableDef);
      public static readonly CharColumn AGGREGATEGUID = DatabaseColumn.Create<CharColumn>("aggregateguid", _tableDef);
      /// <summary>
      /// All lists the descriptors in the same order as dcolumns.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(QUEUENUM, ITEMTYPENUM, KEYTYPENUM, CAPTURETYPENUM, AGGREGATEGUID);
    }
    public static class ColumnNames
    {
            /// <summary>
            /// Compile-time constants repeating the column names, usable where a constant
            /// expression is required, such as attribute arguments or switch labels.
            /// </summary>
            public const string QUEUENUM = "queuenum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string KEYTYPENUM = "keytypenum";
            public const string CAPTURETYPENUM = "capturetypenum";
            public const string AGGREGATEGUID = "aggregateguid";
    }
  }
}
