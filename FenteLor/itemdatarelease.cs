/*
 * Maps one row of the itemdatarelease table onto an object with eleven typed fields. The static
 * table definition built by initTableDef is created first and shared by every instance, and the
 * Columns class builds its typed column handles against that same definition. ColumnNames repeats
 * the column names as constants. Each property setter routes its value through setFieldIfDifferent
 * with the column name, and InitializeColumns registers a delegate that binds each private field
 * by reference to its column. SetMaxnumKey fills releasenum from the legacy key generator only
 * while it is still zero.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Meldanix.Data;

namespace FenteLor {
  [Serializable]
  public sealed class itemdatarelease : DataObject {
    #region TableDefinition

    /// <summary>
    /// Built once during type initialization and returned by GetTableDefinition for every instance.
    /// initTableDef must not read Columns, because Columns' initializers read this field and would
    /// see it still null.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Typed handles for each column, created against _tableDef; each name string must match the
    /// one given to the corresponding ColumnDefinition in initTableDef.
    /// </summary>
    public static class Columns {
      public static readonly IntegerColumn RELEASENUM = DatabaseColumn.Create<IntegerColumn>("releasenum", _tableDef);
      public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
      public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
      public static readonly DateTimeColumn RELEASEDATE = DatabaseColumn.Create<DateTimeColumn>("releasedate", _tableDef);
      public static readonly CharColumn NOTETEXT = DatabaseColumn.Create<CharColumn>("notetext", _tableDef);
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
      public static readonly CharColumn NOMENCLATURE = DatabaseColumn.Create<CharColumn>("nomenclature", _tableDef);
      public static readonly IntegerColumn REVISION = DatabaseColumn.Create<IntegerColumn>("revision", _tableDef);
      public static readonly DateTimeColumn EFFECTIVEDATE = DatabaseColumn.Create<DateTimeColumn>("effectivedate", _tableDef);
      public static readonly DateTimeColumn SUPERCEDEDDATE = DatabaseColumn.Create<DateTimeColumn>("supercededdate", _tableDef);
      public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);

      /// <summary>
      /// Lists the eleven handles in the same order as the columns array in initTableDef; a new
      /// column needs an entry here too.
      /// </summary>
      public static readonly AllColumns All =
          DatabaseColumn.Create(
              new DatabaseColumn[] { RELEASENUM, ITEMNUM, DOCREVNUM, RELEASEDATE, NOTETEXT, USERNUM, NOMENCLATURE, REVISION, EFFECTIVEDATE, SUPERCEDEDDATE, STATUS }
          );
    }

    /// <summary>
    /// Compile-time copies of the column names, usable where a constant is required; they duplicate
    /// the strings in Columns and initTableDef and have to be kept equal by hand.
    /// </summary>
    public static class ColumnNames {
      public const string RELEASENUM = "releasenum";
      public const string ITEMNUM = "itemnum";
      public const string DOCREVNUM = "docrevnum";
      public const string RELEASEDATE = "releasedate";
      public const string NOTETEXT = "notetext";
      public const string USERNUM = "usernum";
      public const string NOMENCLATURE = "nomenclature";
      public const string REVISION = "revision";
      public const string EFFECTIVEDATE = "effectivedate";
      public const string SUPERCEDEDDATE = "supercededdate";
      public const string STATUS = "status";
    }

    protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
    #endregion

    #region constructors


    #endregion

    #region fields
    /// <summary>
    /// Each field backs one column; the delegate in InitializeColumns passes these fields by
    /// reference to MapColumn, so that path does not go through the property setters.
    /// </summary>
    private long _releasenum;
    private long _itemnum;
    private long _docrevnum;
    /// <summary>
    /// String and DateTime fields start from the shared defaults in FenteLor.Common.Default, while
    /// long fields start at 0, which SetMaxnumKey reads as "no key yet" for releasenum.
    /// </summary>
    private DateTime _releasedate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private string _notetext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _usernum;
    private string _nomenclature = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _revision;
    private DateTime _effectivedate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private DateTime _supercededdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _status;
    private static string _tableName;
    #endregion

    #region properties
    /// <summary>
    /// Each setter gives the field by reference, the new value and the column name to
    /// setFieldIfDifferent; renaming a column means changing this string as well as the
    /// definitions.
    /// </summary>
    public long releasenum {
      get { return _releasenum; }
      set { setFieldIfDifferent(ref _releasenum, value, "releasenum"); }
    }

    public long itemnum {
      get { return _itemnum; }
      set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
    }

    public long docrevnum {
      get { return _docrevnum; }
      set { setFieldIfDifferent(ref _docrevnum, value, "docrevnum"); }
    }

    public DateTime releasedate {
      get { return _releasedate; }
      set { setFieldIfDifferent(ref _releasedate, value, "releasedate"); }
    }

    public string notetext {
      get { return _notetext; }
      set { setFieldIfDifferent(ref _notetext, value, "notetext"); }
    }

    public long usernum {
      get { return _usernum; }
      set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
    }

    public string nomenclature {
      get { return _nomenclature; }
      set { setFieldIfDifferent(ref _nomenclature, value, "nomenclature"); }
    }

    public long revision {
      get { return _revision; }
      set { setFieldIfDifferent(ref _revision, value, "revision"); }
    }

    public DateTime effectivedate {
      get { return _effectivedate; }
      set { setFieldIfDifferent(ref _effectivedate, value, "effectivedate"); }
    }

    public DateTime supercededdate {
      get { return _supercededdate; }
      set { setFieldIfDifferent(ref _supercededdate, value, "supercededdate"); }
    }

    public long status {
      get { return _status; }
      set { setFieldIfDifferent(ref _status, value, "status"); }
    }

    /// <summary>
    /// Computed from the type name on first read and cached, giving "itemdatarelease", the same
    /// string initTableDef passes as the table name; renaming the class would change this value but
    /// not the table definition.
    /// </summary>
    public static string TableName {
      get {
        if (_tableName == null) {
          _tableName = typeof(itemdatarelease).Name;
        }
        return _tableName;
      }
    }
    #endregion

    #region methods
    /// <summary>
    /// Passes the builder a delegate that binds each private field by reference to its Columns
    /// handle through the given mapper; a column left out of this list has no field bound to it.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(
	      delegate(IDataObjectMapper objectMapper) {
		        objectMapper.MapColumn(ref _releasenum, Columns.RELEASENUM);
		        objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
		        objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
		        objectMapper.MapColumn(ref _releasedate, Columns.RELEASEDATE);
		        objectMapper.MapColumn(ref _notetext, Columns.NOTETEXT);
		        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
		        objectMapper.MapColumn(ref _nomenclature, Columns.NOMENCLATURE);
		        objectMapper.MapColumn(ref _revision, Columns.REVISION);
		        objectMapper.MapColumn(ref _effectivedate, Columns.EFFECTIVEDATE);
		        objectMapper.MapColumn(ref _supercededdate, Columns.SUPERCEDEDDATE);
		        objectMapper.MapColumn(ref _status, Columns.STATUS);
		      }
        );
    }

    /// <summary>
    /// Assigns a primary key only while releasenum is 0, so a key already set is kept and a second
    /// call does nothing. For a new object with releasenum 0, GenerateLegacyKey is called once with
    /// this data source name and LegacyKeys.ReleaseNum, and the result is stored through the
    /// property setter.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) {
      if (releasenum == 0) {
        releasenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ReleaseNum);
      }
    }

    public override bool UseNonStandardKeyGeneration {
      get { return false; }
    }
    #endregion

    #region TableDefinition

    /// <summary>
    /// Builds the schema: eleven columns whose Property strings name the private fields above, plus
    /// one index. releasenum is the only column marked IsPrimary and the only one with a nonzero
    /// MaxNumKey; the Char columns carry lengths, 250 for notetext and 20 for nomenclature.
    /// </summary>
    internal static TableDefinition initTableDef() {
      ColumnDefinition[] columns = new ColumnDefinition[] {
        new ColumnDefinition("releasenum", DataType.BigInteger) {
          Property = "_releasenum",
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 164
        },
        new ColumnDefinition("itemnum", DataType.BigInteger) {
          Property = "_itemnum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("docrevnum", DataType.BigInteger) {
          Property = "_docrevnum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("releasedate", DataType.DateTime) {
          Property = "_releasedate",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("notetext", DataType.Char, 250L) {
          Property = "_notetext",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("usernum", DataType.BigInteger) {
          Property = "_usernum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("nomenclature", DataType.Char, 20L) {
          Property = "_nomenclature",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("revision", DataType.BigInteger) {
          Property = "_revision",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("effectivedate", DataType.DateTime) {
          Property = "_effectivedate",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("supercededdate", DataType.DateTime) {
          Property = "_supercededdate",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("status", DataType.BigInteger) {
          Property = "_status",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        }
      };

      // Index entries point at columns by position, so columns[1] is itemnum; reordering the
      // columns array would silently move this index to another column. IsUnique is not set on it
      // here.
      IndexDefinition[] indexes = new IndexDefinition[] {
        new IndexDefinition("itemdatarelease1", new ColumnDefinition[] { columns[1] }, DbSpace.Primary){
        }
      };

      return new TableDefinition("itemdatarelease", columns, indexes, DbSpace.Primary, typeof(itemdatarelease), "dranerel");
    }

    #endregion
  }
}
