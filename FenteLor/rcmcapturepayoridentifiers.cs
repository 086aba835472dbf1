/*
 * Maps one row of the rcmcapturepayoridentifiers table onto a serializable data object. A row
 * holds an identifier value string, a numeric identifier type, a zone regex number, flags and an
 * aggregate GUID, together with payoridnum and payoritemnum. payoridnum is the primary column with
 * MaxNumKey 1081, and SetMaxnumKey fills it from KeyGenerator.GenerateLegacyKey when it is still
 * zero. payoritemnum has the same name as the primary column of rcmcapturepayordata and is
 * indexed, but it is never generated here. As in the other two classes, the static TableDefinition
 * from initTableDef backs GetTableDefinition and Columns, setters use setFieldIfDifferent, and
 * InitializeColumns binds fields by reference.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{

  /// <summary>Table Definition of rcmcapturepayoridentifiers</summary>
  [Serializable]
  public sealed class rcmcapturepayoridentifiers : DataObject
  {
    #region Fields
    /// <summary>
    /// Primary key of the row. Zero means unassigned and is the only value SetMaxnumKey replaces.
    /// </summary>
    private long _payoridnum;

    /// <summary>
    /// Uses the same column name as the primary key of rcmcapturepayordata. This definition
    /// declares no constraint between the two tables, so any value is accepted.
    /// </summary>
    private long _payoritemnum;

    /// <summary>
    /// The string fields start at the shared default string rather than null.
    /// </summary>
    private string _identifiervalue = Default.ONBASE_DEFAULT_STRING;

    private long _identifiertype;

    private long _zoneregexnum;

    /// <summary>
    /// Stored in an Integer column. No bits are tested or interpreted in this class.
    /// </summary>
    private long _flags;

    private string _aggregateguid = Default.ONBASE_DEFAULT_STRING;

    [NonSerialized()]
    private static string _tableName;

#endregion

		#region DataObject Implementation
    /// <summary>
    /// Returns the one static definition shared by all instances.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
		#endregion

		#region DataObject Properties

    public long payoridnum
    {
      get { return _payoridnum; }
      set { setFieldIfDifferent(ref _payoridnum, value, "payoridnum"); }
    }

    public long payoritemnum
    {
      get { return _payoritemnum; }
      set { setFieldIfDifferent(ref _payoritemnum, value, "payoritemnum"); }
    }

    public string identifiervalue
    {
      get { return _identifiervalue; }
      // Like every setter here, it passes the field by ref together with the literal column name,
      // which must stay equal to the name in initTableDef and ColumnNames.
      set { setFieldIfDifferent(ref _identifiervalue, value, "identifiervalue"); }
    }

    public long identifiertype
    {
      get { return _identifiertype; }
      set { setFieldIfDifferent(ref _identifiertype, value, "identifiertype"); }
    }

    public long zoneregexnum
    {
      get { return _zoneregexnum; }
      set { setFieldIfDifferent(ref _zoneregexnum, value, "zoneregexnum"); }
    }

    public long flags
    {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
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
      // The MapColumn order mirrors dcolumns and Columns.All. Any added field needs a call here as
      // well as a ColumnDefinition and a Columns entry.
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
      {
        objectMapper.MapColumn(ref _payoridnum, Columns.PAYORIDNUM);
        objectMapper.MapColumn(ref _payoritemnum, Columns.PAYORITEMNUM);
        objectMapper.MapColumn(ref _identifiervalue, Columns.IDENTIFIERVALUE);
        objectMapper.MapColumn(ref _identifiertype, Columns.IDENTIFIERTYPE);
        objectMapper.MapColumn(ref _zoneregexnum, Columns.ZONEREGEXNUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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
          // Caches the unqualified class name, which matches the table name literal passed to
          // TableDefinition.
          _tableName = typeof(rcmcapturepayoridentifiers).Name;
        }
        return _tableName;
      }
    }
		#endregion

		#region IDataObject Implementation
    public override void SetMaxnumKey(string dataSourceName)
    {
            // Only a zero key is generated. For example, payoridnum 0 takes a new value from
            // GenerateLegacyKey with LegacyKeys.PayOrIdNum for dataSourceName, while a payoridnum
            // of 12 is kept. payoritemnum is never filled here, so it must be set by the caller.
            if (this.payoridnum == 0) {
            this.payoridnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.PayOrIdNum);
            }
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
      // The index list below refers to positions 0 and 1 of this array, so changing the order
      // changes the indexed columns.
      ColumnDefinition[] dcolumns = {
									new ColumnDefinition("payoridnum", DataType.Integer) {Property="_payoridnum", IsPrimary=true, IsIdentity=false, MaxNumKey=1081},
									new ColumnDefinition("payoritemnum", DataType.Integer) {Property="_payoritemnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
									new ColumnDefinition("identifiervalue", DataType.Char, 255) {Property="_identifiervalue", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
									new ColumnDefinition("identifiertype", DataType.Integer) {Property="_identifiertype", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
									new ColumnDefinition("zoneregexnum", DataType.Integer) {Property="_zoneregexnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
									new ColumnDefinition("flags", DataType.Integer) {Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
									new ColumnDefinition("aggregateguid", DataType.Char, 50) {Property="_aggregateguid", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
							};

      // The order is reversed from the payor data table: rcmcapturepayoridentifiers1 is a
      // non-unique index on payoritemnum (dcolumns[1]), and rcmcapturepayoridentifiers2 is unique
      // on payoridnum (dcolumns[0]). The definition therefore permits many rows per payoritemnum
      // but only one per payoridnum.
      IndexDefinition[] dindices = {
								new IndexDefinition("rcmcapturepayoridentifiers1", new ColumnDefinition[] {dcolumns[1]}, DbSpace.LegacyKeysIndex),
								new IndexDefinition("rcmcapturepayoridentifiers2", new ColumnDefinition[] {dcolumns[0]}, DbSpace.LegacyKeysIndex) { IsUnique=true}
							};

      // The table and its indexes are placed in the LegacyKeysIndex space, the same space
      // rcmcapturepayordata uses.
      return new TableDefinition("rcmcapturepayoridentifiers", dcolumns, dindices, DbSpace.LegacyKeysIndex, typeof(rcmcapturepayoridentifiers), "dranerel");
    }
    /// <summary>
    /// Built during type initialization. Because Columns reads this field of the enclosing class,
    /// the definition exists before any descriptor is created.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    #endregion
    public static class Columns
    {
      public static readonly IntegerColumn PAYORIDNUM = DatabaseColumn.Create<IntegerColumn>("payoridnum", _tableDef);
      public static readonly IntegerColumn PAYORITEMNUM = DatabaseColumn.Create<IntegerColumn>("payoritemnum", _tableDef);
      public static readonly CharColumn IDENTIFIERVALUE = DatabaseColumn.Create<CharColumn>("identifiervalue", _tableDef);
      public static readonly IntegerColumn IDENTIFIERTYPE = DatabaseColumn.Create<IntegerColumn>("identifiertype", _tableDef);
      public static readonly IntegerColumn ZONEREGEXNUM = DatabaseColumn.Create<IntegerColumn>("zoneregexnum", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly CharColumn AGGREGATEGUID = DatabaseColumn.Create<CharColumn>("aggregateguid", _tableDef);
      /// <summary>
      /// All lists the descriptors in dcolumns order.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(PAYORIDNUM, PAYORITEMNUM, IDENTIFIERVALUE, IDENTIFIERTYPE, ZONEREGEXNUM, FLAGS, AGGREGATEGUID);
    }
    public static class ColumnNames
    {
            /// <summary>
            /// Constant copies of the column names, for places that need compile-time strings.
            /// </summary>
            public const string PAYORIDNUM = "payoridnum";
            public const string PAYORITEMNUM = "payoritemnum";
            public const string IDENTIFIERVALUE = "identifiervalue";
            public const string IDENTIFIERTYPE = "identifiertype";
            public const string ZONEREGEXNUM = "zoneregexnum";
            public const string FLAGS = "flags";
            public const string AGGREGATEGUID = "aggregateguid";
    }
  }
}
