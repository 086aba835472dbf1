/*
 * Maps one row of the rcmprocessinglogdet table to an object with eight fields, each exposed by a
 * property, using the same arrangement as rcmprocessinglog. initTableDef builds a static
 * TableDefinition, Columns derives typed columns from ColumnNames and that definition, and
 * InitializeColumns ties fields to columns. SetMaxnumKey fills the primary key proclogdetnum while
 * it is still zero. Besides that key, a row holds a rcmprocesslognum value, a batch number, a
 * field name, table name and row number, and text values before and after.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor {
  [Serializable]
  public sealed class rcmprocessinglogdet : DataObject {
    #region Fields

    /// <summary>
    /// Primary key. It starts at 0, and SetMaxnumKey reads 0 as a key that has not been assigned
    /// yet.
    /// </summary>
    private long _proclogdetnum;
    private long _rcmprocesslognum;
    private long _batchnum;
    /// <summary>
    /// Defined in initTableDef as Char with length 22, far shorter than the 255 allowed for
    /// valuebefore and valueafter.
    /// </summary>
    private string _rcmfieldname = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Text fields start at Default.ONBASE_DEFAULT_STRING instead of null.
    /// </summary>
    private string _valuebefore = Default.ONBASE_DEFAULT_STRING;
    private string _valueafter = Default.ONBASE_DEFAULT_STRING;
    private long _rcmrownum;
    private string _rcmtablename = Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// Built once during static initialization. Columns reads this field, which makes this type's
    /// static initializers run before that read.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    private static string _tableName;
    #endregion //Fields

    #region DbSchemaInfo

    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }

    #endregion //DbSchemaInfo

    #region Public Properties

    public long proclogdetnum {
      get { return _proclogdetnum; }
      set { setFieldIfDifferent(ref _proclogdetnum, value, nameof(proclogdetnum)); }
    }

    /// <summary>
    /// Uses the same column name as the primary key of rcmprocessinglog, but nothing in this type
    /// checks the value against that table.
    /// </summary>
    public long rcmprocesslognum {
      get { return _rcmprocesslognum; }
      set { setFieldIfDifferent(ref _rcmprocesslognum, value, nameof(rcmprocesslognum)); }
    }

    public long batchnum {
      get { return _batchnum; }
      set { setFieldIfDifferent(ref _batchnum, value, nameof(batchnum)); }
    }

    public string rcmfieldname {
      get { return _rcmfieldname; }
      set { setFieldIfDifferent(ref _rcmfieldname, value, nameof(rcmfieldname)); }
    }

    public string valuebefore {
      get { return _valuebefore; }
      set { setFieldIfDifferent(ref _valuebefore, value, nameof(valuebefore)); }
    }

    public string valueafter {
      get { return _valueafter; }
      set { setFieldIfDifferent(ref _valueafter, value, nameof(valueafter)); }
    }

    public long rcmrownum {
      get { return _rcmrownum; }
      set { setFieldIfDifferent(ref _rcmrownum, value, nameof(rcmrownum)); }
    }

    public string rcmtablename {
      get { return _rcmtablename; }
      set { setFieldIfDifferent(ref _rcmtablename, value, nameof(rcmtablename)); }
    }

    /// <summary>
    /// Takes and caches the class name, which matches the tableName literal in initTableDef only
    /// while the class keeps that name.
    /// </summary>
    public static string TableName {
      get {
        if(_tableName == null) {
          _tableName = typeof(rcmprocessinglogdet).Name;
        }

        return _tableName;
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Column kinds follow the DataType given to each column in initTableDef: Integer for the
    /// numbers and Char for the four text columns.
    /// </summary>
    public static class Columns {
      public static readonly IntegerColumn PROCLOGDETNUM = DatabaseColumn.Create<IntegerColumn>(rcmprocessinglogdet.ColumnNames.PROCLOGDETNUM, rcmprocessinglogdet._tableDef);
      public static readonly IntegerColumn RCMPROCESSLOGNUM = DatabaseColumn.Create<IntegerColumn>(rcmprocessinglogdet.ColumnNames.RCMPROCESSLOGNUM, rcmprocessinglogdet._tableDef);
      public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(rcmprocessinglogdet.ColumnNames.BATCHNUM, rcmprocessinglogdet._tableDef);
      public static readonly CharColumn RCMFIELDNAME = DatabaseColumn.Create<CharColumn>(rcmprocessinglogdet.ColumnNames.RCMFIELDNAME, rcmprocessinglogdet._tableDef);
      public static readonly CharColumn VALUEBEFORE = DatabaseColumn.Create<CharColumn>(rcmprocessinglogdet.ColumnNames.VALUEBEFORE, rcmprocessinglogdet._tableDef);
      public static readonly CharColumn VALUEAFTER = DatabaseColumn.Create<CharColumn>(rcmprocessinglogdet.ColumnNames.VALUEAFTER, rcmprocessinglogdet._tableDef);
      public static readonly IntegerColumn RCMROWNUM = DatabaseColumn.Create<IntegerColumn>(rcmprocessinglogdet.ColumnNames.RCMROWNUM, rcmprocessinglogdet._tableDef);
      public static readonly CharColumn RCMTABLENAME = DatabaseColumn.Create<CharColumn>(rcmprocessinglogdet.ColumnNames.RCMTABLENAME, rcmprocessinglogdet._tableDef);

      /// <summary>
      /// Holds the eight columns in the same order as the ColumnDefinition array.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
        PROCLOGDETNUM,
        RCMPROCESSLOGNUM,
        BATCHNUM,
        RCMFIELDNAME,
        VALUEBEFORE,
        VALUEAFTER,
        RCMROWNUM,
        RCMTABLENAME);
    }

    public static class ColumnNames {
      public const string PROCLOGDETNUM = "proclogdetnum";
      public const string RCMPROCESSLOGNUM = "rcmprocesslognum";
      public const string BATCHNUM = "batchnum";
      public const string RCMFIELDNAME = "rcmfieldname";
      public const string VALUEBEFORE = "valuebefore";
      public const string VALUEAFTER = "valueafter";
      public const string RCMROWNUM = "rcmrownum";
      public const string RCMTABLENAME = "rcmtablename";
    }

    /// <summary>
    /// Ties each backing field, by ref, to its column. A new column needs an entry here as well as
    /// in Columns, All, ColumnNames and initTableDef.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(objectMapper => {
        objectMapper.MapColumn(ref _proclogdetnum, Columns.PROCLOGDETNUM);
        objectMapper.MapColumn(ref _rcmprocesslognum, Columns.RCMPROCESSLOGNUM);
        objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
        objectMapper.MapColumn(ref _rcmfieldname, Columns.RCMFIELDNAME);
        objectMapper.MapColumn(ref _valuebefore, Columns.VALUEBEFORE);
        objectMapper.MapColumn(ref _valueafter, Columns.VALUEAFTER);
        objectMapper.MapColumn(ref _rcmrownum, Columns.RCMROWNUM);
        objectMapper.MapColumn(ref _rcmtablename, Columns.RCMTABLENAME);
      });
    }

    /// <summary>
    /// Assigns a key only while proclogdetnum is 0. A new object with 0 gets the generated value
    /// through the setter, while one holding 7 keeps 7.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) {
      if(proclogdetnum==0) {
        proclogdetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementProcessingLogDetailNum);
      }
    }

    public override bool UseNonStandardKeyGeneration {
      get { return false; }
    }

    /// <summary>
    /// Defines eight columns with the primary key first and a non-zero MaxNumKey only on it. The
    /// text lengths are 22, 255, 255 and 50, and the Property strings must match the backing field
    /// names as plain text.
    /// </summary>
    internal static TableDefinition initTableDef() {
      ColumnDefinition[] columns = new ColumnDefinition[] {
        new ColumnDefinition("proclogdetnum", DataType.Integer) {Property = "_proclogdetnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1102},
        new ColumnDefinition("rcmprocesslognum", DataType.Integer) {Property = "_rcmprocesslognum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
        new ColumnDefinition("batchnum", DataType.Integer) {Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
        new ColumnDefinition("rcmfieldname", DataType.Char, 22) {Property = "_rcmfieldname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
        new ColumnDefinition("valuebefore", DataType.Char, 255) {Property = "_valuebefore", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
        new ColumnDefinition("valueafter", DataType.Char, 255) {Property = "_valueafter", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
        new ColumnDefinition("rcmrownum", DataType.Integer) {Property = "_rcmrownum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
        new ColumnDefinition("rcmtablename", DataType.Char, 50) {Property = "_rcmtablename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
      };

      // The unique index refers to columns[0] by position, so the primary key has to stay first in
      // the array.
      return new TableDefinition(
        tableName: "rcmprocessinglogdet",
        columns: columns,
        indexes: new IndexDefinition[] {
          new IndexDefinition("rcmprocessinglogdet1",
            columns: new ColumnDefinition[]{ columns[0] },
            dbspace: DbSpace.NON_STANDARD_INDEX
            ) {IsUnique = true}
        },
        dbspace: DbSpace.NON_STANDARD_INDEX,
        dataObjectType: typeof(rcmprocessinglogdet),
        schemaName: "dranerel"
      );
    }

    #endregion //Public Methods
  }
}
