using Meldanix.Data;
using System;

namespace FenteLor {

  /// <summary>
  ///     A class which represents the hpcxmlparseflds table.</summary>
  [Serializable]
  public sealed class hpcxmlparseflds : DataObject {

    #region Public Schema Definition

    /// <summary>
    ///     Defines the columns for the hpcxmlparseflds table.</summary>
    public static class Columns {
      /// <summary>
      ///     Represents the hpcxmlparsefldnum column.</summary>
      public static readonly IntegerColumn HPCXMLPARSEFLDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HPCXMLPARSEFLDNUM, _tableDef);
      /// <summary>
      ///     Represents the hpcntfcndoctypnum column.</summary>
      public static readonly IntegerColumn HPCNTFCNDOCTYPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HPCNTFCNDOCTYPNUM, _tableDef);
      /// <summary>
      ///     Represents the hpcxmlparsetype column.
      ///     1=SubmittalID, 2=StampURL, 3=SubmittalDate, 4=SubmittalTypeDesc, 5=DocID, 6=DocAddlDesc, 7=DocActionDesc</summary>
      public static readonly IntegerColumn HPCXMLPARSETYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HPCXMLPARSETYPE, _tableDef);
      /// <summary>
      ///     Represents the rangex column.</summary>
      public static readonly IntegerColumn RANGEX = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RANGEX, _tableDef);
      /// <summary>
      ///     Represents the rangey column.</summary>
      public static readonly IntegerColumn RANGEY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RANGEY, _tableDef);
      /// <summary>
      ///     Represents the flags column.
      ///     1=ParentNode</summary>
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
      /// <summary>
      ///     Represents the aggregate of all columns.</summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {HPCXMLPARSEFLDNUM, HPCNTFCNDOCTYPNUM, HPCXMLPARSETYPE, RANGEX, RANGEY, FLAGS});
    }

    /// <summary>
    ///     Defines the string names of the columns for the hpcxmlparseflds table.</summary>
    public static class ColumnNames {
      /// <summary>
      ///     The string name of the hpcxmlparsefldnum column.</summary>
      public const string HPCXMLPARSEFLDNUM = "hpcxmlparsefldnum";
      /// <summary>
      ///     The string name of the hpcntfcndoctypnum column.</summary>
      public const string HPCNTFCNDOCTYPNUM = "hpcntfcndoctypnum";
      /// <summary>
      ///     The string name of the hpcxmlparsetype column.
      ///     1=SubmittalID, 2=StampURL, 3=SubmittalDate, 4=SubmittalTypeDesc, 5=DocID, 6=DocAddlDesc, 7=DocActionDesc</summary>
      public const string HPCXMLPARSETYPE = "hpcxmlparsetype";
      /// <summary>
      ///     The string name of the rangex column.</summary>
      public const string RANGEX = "rangex";
      /// <summary>
      ///     The string name of the rangey column.</summary>
      public const string RANGEY = "rangey";
      /// <summary>
      ///     The string name of the flags column.
      ///     1=ParentNode</summary>
      public const string FLAGS = "flags";
    }

    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    #endregion Public Schema Definition

    #region Public Properties

    public long hpcxmlparsefldnum {
      get { return _hpcxmlparsefldnum; }
      set { setFieldIfDifferent(ref _hpcxmlparsefldnum, value, ColumnNames.HPCXMLPARSEFLDNUM); }
    }
  
    public long hpcntfcndoctypnum {
      get { return _hpcntfcndoctypnum; }
      set { setFieldIfDifferent(ref _hpcntfcndoctypnum, value, ColumnNames.HPCNTFCNDOCTYPNUM); }
    }
  
    /// <summary>
    ///     1=SubmittalID, 2=StampURL, 3=SubmittalDate, 4=SubmittalTypeDesc, 5=DocID, 6=DocAddlDesc, 7=DocActionDesc</summary>
    public long hpcxmlparsetype {
      get { return _hpcxmlparsetype; }
      // The setter takes the column name so a change can be tracked against this column.
      set { setFieldIfDifferent(ref _hpcxmlparsetype, value, ColumnNames.HPCXMLPARSETYPE); }
    }
  
    public long rangex {
      get { return _rangex; }
      set { setFieldIfDifferent(ref _rangex, value, ColumnNames.RANGEX); }
    }
  
    public long rangey {
      get { return _rangey; }
      set { setFieldIfDifferent(ref _rangey, value, ColumnNames.RANGEY); }
    }
  
    /// <summary>
    ///     1=ParentNode</summary>
    public long flags {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
    }

    #endregion Public Properties

    #region Table Level Properties

    /// <summary>
    ///     The single string name of the table that is represented by this class.</summary>
    public static string TableName {
      // The name is computed from the class name on first use, so renaming the class changes
      // TableName but not the "hpcxmlparseflds" string given to TableDefinition.
      get {
        if (_tableName == null) {
          _tableName = typeof(hpcxmlparseflds).Name;
        }
        return _tableName;
      }
    }
    private static string _tableName = null;

    #endregion Table Level Properties

    #region Private Implementation

    private long _hpcxmlparsefldnum;
    private long _hpcntfcndoctypnum;
    private long _hpcxmlparsetype;
    private long _rangex;
    private long _rangey;
    private long _flags;

    /// <summary>
    /// The map action pairs each backing field with its column in the same order as Columns.All and
    /// initTableDef; keep all three in step when adding a column.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction((objectMapper) => {
        objectMapper.MapColumn(ref _hpcxmlparsefldnum, Columns.HPCXMLPARSEFLDNUM);
        objectMapper.MapColumn(ref _hpcntfcndoctypnum, Columns.HPCNTFCNDOCTYPNUM);
        objectMapper.MapColumn(ref _hpcxmlparsetype, Columns.HPCXMLPARSETYPE);
        objectMapper.MapColumn(ref _rangex, Columns.RANGEX);
        objectMapper.MapColumn(ref _rangey, Columns.RANGEY);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    /// <summary>
    /// A key is only drawn when the key is still 0, so a key set by the caller is kept. Calling
    /// this again after a key was assigned does not take a second key.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) {
      if (hpcxmlparsefldnum == 0) {
        hpcxmlparsefldnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HPCXMLParseFldNum);
      }
    }

    /// <summary>
    ///     Returns true if nonstandard key generation is used by the table</summary>
    public override bool UseNonStandardKeyGeneration {
      get {
        // Keys come from SetMaxnumKey's legacy generator rather than any nonstandard scheme.
        return false;
      }
    }

    internal static TableDefinition initTableDef() {
      // Array positions matter: the index definitions below take columns by index, so reordering
      // this array silently changes which columns are indexed.
      ColumnDefinition[] columns = new ColumnDefinition[6];
      columns[0] = new ColumnDefinition("hpcxmlparsefldnum", DataType.INTEGER); // Type = 1
      // Property must name the backing field exactly, so renaming a field without updating this
      // string breaks the link between the column and the field.
      columns[0].Property = "_hpcxmlparsefldnum";
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      // A nonzero MaxNumKey marks this as the column whose values come from generated keys; every
      // other column here uses 0 for none.
      columns[0].MaxNumKey = 850;
      columns[1] = new ColumnDefinition("hpcntfcndoctypnum", DataType.INTEGER); // Type = 1
      columns[1].Property = "_hpcntfcndoctypnum";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("hpcxmlparsetype", DataType.INTEGER); // Type = 1
      columns[2].Property = "_hpcxmlparsetype";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3] = new ColumnDefinition("rangex", DataType.INTEGER); // Type = 1
      columns[3].Property = "_rangex";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      columns[4] = new ColumnDefinition("rangey", DataType.INTEGER); // Type = 1
      columns[4].Property = "_rangey";
      columns[4].IsPrimary = false;
      columns[4].IsIdentity = false;
      columns[4].MaxNumKey = 0;
      columns[5] = new ColumnDefinition("flags", DataType.INTEGER); // Type = 1
      columns[5].Property = "_flags";
      columns[5].IsPrimary = false;
      columns[5].IsIdentity = false;
      columns[5].MaxNumKey = 0;
      // hpcxmlparseflds1 is unique on the key. hpcxmlparseflds2 is not unique, because many parse
      // fields can share one hpcntfcndoctypnum.
      IndexDefinition[] indexes = new IndexDefinition[2];
      indexes[0] = new IndexDefinition("hpcxmlparseflds1", new ColumnDefinition[] {columns[0]}, DbSpace.Meta); // DbSpace = 8
      indexes[0].IsUnique = true;
      indexes[1] = new IndexDefinition("hpcxmlparseflds2", new ColumnDefinition[] {columns[1]}, DbSpace.Meta); // DbSpace = 8
      // The table is placed in the Meta space alongside its indexes.
      return new TableDefinition("hpcxmlparseflds", columns, indexes, DbSpace.Meta, typeof(hpcxmlparseflds), "dranerel");
    }

    #endregion Private Implementation

  }
}
