/*
 * Maps one row of the rcmcapturepayordata table onto a serializable data object. A row holds an
 * item number, a parent item number, a payor name, a payor number, a status, an aggregate GUID and
 * fedtaxid. Setters route changes through setFieldIfDifferent, and InitializeColumns binds each
 * field by reference to its column descriptor. All of this is keyed to the one static
 * TableDefinition that initTableDef builds at type initialization. payoritemnum is the primary
 * column with MaxNumKey 1080, and SetMaxnumKey fills it from KeyGenerator.GenerateLegacyKey only
 * while it is still zero.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{

  /// <summary>Table Definition of rcmcapturepayordata</summary>
  [Serializable]
  public sealed class rcmcapturepayordata : DataObject
  {
    #region Fields
    /// <summary>
    /// Primary key of the row. A value of zero means not yet assigned and is the only case in which
    /// SetMaxnumKey replaces it.
    /// </summary>
    private long _payoritemnum;

    /// <summary>
    /// Not indexed and never generated here. Whatever value is set, including zero, is kept as is.
    /// </summary>
    private long _parentpayoritemnum;

    /// <summary>
    /// The string fields start at the shared default string instead of null, so an unset value
    /// still holds that default.
    /// </summary>
    private string _payorname = Default.ONBASE_DEFAULT_STRING;

    private string _payornum = Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// Mapped to an Integer column. No status values are checked or interpreted in this class.
    /// </summary>
    private long _status;

    private string _aggregateguid = Default.ONBASE_DEFAULT_STRING;

    private string _fedtaxid = Default.ONBASE_DEFAULT_STRING;

    [NonSerialized()]
    private static string _tableName;

#endregion

		#region DataObject Implementation
    /// <summary>
    /// All instances return the same static definition built once by initTableDef.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
		#endregion

		#region DataObject Properties

    public long payoritemnum
    {
      get { return _payoritemnum; }
      // SetMaxnumKey also assigns through this property, so a generated key takes the same
      // setFieldIfDifferent path as any caller's change.
      set { setFieldIfDifferent(ref _payoritemnum, value, "payoritemnum"); }
    }

    public long parentpayoritemnum
    {
      get { return _parentpayoritemnum; }
      set { setFieldIfDifferent(ref _parentpayoritemnum, value, "parentpayoritemnum"); }
    }

    public string payorname
    {
      get { return _payorname; }
      set { setFieldIfDifferent(ref _payorname, value, "payorname"); }
    }

    public string payornum
    {
      get { return _payornum; }
      set { setFieldIfDifferent(ref _payornum, value, "payornum"); }
    }

    public long status
    {
      get { return _status; }
      set { setFieldIfDifferent(ref _status, value, "status"); }
    }

    public string aggregateguid
    {
      get { return _aggregateguid; }
      set { setFieldIfDifferent(ref _aggregateguid, value, "aggregateguid"); }
    }

    public string fedtaxid
    {
      get { return _fedtaxid; }
      set { setFieldIfDifferent(ref _fedtaxid, value, "fedtaxid"); }
    }

		#endregion

		#region DataObject Initializer
    /// <summary>
    /// Each backing field is bound by reference in the same order as dcolumns and Columns.All. A
    /// new column needs a field, a property, a MapColumn call, a ColumnDefinition and a Columns
    /// entry.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
      {
        objectMapper.MapColumn(ref _payoritemnum, Columns.PAYORITEMNUM);
        objectMapper.MapColumn(ref _parentpayoritemnum, Columns.PARENTPAYORITEMNUM);
        objectMapper.MapColumn(ref _payorname, Columns.PAYORNAME);
        objectMapper.MapColumn(ref _payornum, Columns.PAYORNUM);
        objectMapper.MapColumn(ref _status, Columns.STATUS);
        objectMapper.MapColumn(ref _aggregateguid, Columns.AGGREGATEGUID);
        objectMapper.MapColumn(ref _fedtaxid, Columns.FEDTAXID);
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
          // Yields "rcmcapturepayordata", the same literal passed to TableDefinition, and caches
          // it after the first read.
          _tableName = typeof(rcmcapturepayordata).Name;
        }
        return _tableName;
      }
    }
		#endregion

		#region IDataObject Implementation
    public override void SetMaxnumKey(string dataSourceName)
    {
            // Only a zero key is replaced. For example, payoritemnum 0 receives a new value from
            // GenerateLegacyKey for dataSourceName with LegacyKeys.PayOrItemNum, while a
            // payoritemnum of 57 is left unchanged. This means repeated calls never overwrite an
            // existing key.
            if (this.payoritemnum == 0) {
            this.payoritemnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.PayOrItemNum);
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
      // The index list below refers to positions 0 and 3 of this array, so reordering these
      // entries changes which columns are indexed.
      ColumnDefinition[] dcolumns = {
									new ColumnDefinition("payoritemnum", DataType.Integer) {Property="_payoritemnum", IsPrimary=true, IsIdentity=false, MaxNumKey=1080},
									new ColumnDefinition("parentpayoritemnum", DataType.Integer) {Property="_parentpayoritemnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
									new ColumnDefinition("payorname", DataType.Char, 255) {Property="_payorname", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
									new ColumnDefinition("payornum", DataType.Char, 50) {Property="_payornum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
									new ColumnDefinition("status", DataType.Integer) {Property="_status", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
									new ColumnDefinition("aggregateguid", DataType.Char, 50) {Property="_aggregateguid", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
									new ColumnDefinition("fedtaxid", DataType.Char, 15) {Property="_fedtaxid", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
							};

      // rcmcapturepayordata1 is unique on payoritemnum (dcolumns[0]), matching its primary role.
      // rcmcapturepayordata2 indexes payornum (dcolumns[3]) without IsUnique, so the definition
      // allows duplicate payornum values.
      IndexDefinition[] dindices = {
								new IndexDefinition("rcmcapturepayordata1", new ColumnDefinition[] {dcolumns[0]}, DbSpace.LegacyKeysIndex) { IsUnique=true},
								new IndexDefinition("rcmcapturepayordata2", new ColumnDefinition[] {dcolumns[3]}, DbSpace.LegacyKeysIndex)
							};

      // The table and both indexes share the LegacyKeysIndex storage space, whereas rcmcapturemap
      // uses RCMIndex.
      return new TableDefinition("rcmcapturepayordata", dcolumns, dindices, DbSpace.LegacyKeysIndex, typeof(rcmcapturepayordata), "dranerel");
    }
    /// <summary>
    /// Set during type initialization. Reading Columns triggers this initializer first, so the
    /// descriptors below always see a built definition.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    #endregion
    public static class Columns
    {
      public static readonly IntegerColumn PAYORITEMNUM = DatabaseColumn.Create<IntegerColumn>("payoritemnum", _tableDef);
      public static readonly IntegerColumn PARENTPAYORITEMNUM = DatabaseColumn.Create<IntegerColumn>("parentpayoritemnum", _tableDef);
      public static readonly CharColumn PAYORNAME = DatabaseColumn.Create<CharColumn>("payorname", _tableDef);
      public static readonly CharColumn PAYORNUM = DatabaseColumn.Create<CharColumn>("payornum", _tableDef);
      public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
      public static readonly CharColumn AGGREGATEGUID = DatabaseColumn.Create<CharColumn>("aggregateguid", _tableDef);
      public static readonly CharColumn FEDTAXID = DatabaseColumn.Create<CharColumn>("fedtaxid", _tableDef);
      /// <summary>
      /// All lists the seven descriptors in the same order as dcolumns.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(PAYORITEMNUM, PARENTPAYORITEMNUM, PAYORNAME, PAYORNUM, STATUS, AGGREGATEGUID, FEDTAXID);
    }
    public static class ColumnNames
    {
            /// <summary>
            /// Compile-time copies of the column names, usable where a constant expression is
            /// required.
            /// </summary>
            public const string PAYORITEMNUM = "payoritemnum";
            public const string PARENTPAYORITEMNUM = "parentpayoritemnum";
            public const string PAYORNAME = "payorname";
            public const string PAYORNUM = "payornum";
            public const string STATUS = "status";
            public const string AGGREGATEGUID = "aggregateguid";
            public const string FEDTAXID = "fedtaxid";
    }
  }
}
