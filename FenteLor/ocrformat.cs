/*
 * Maps the ocrformat table onto a serializable DataObject with eleven columns: an ocrformatnum
 * primary key, a 50-wide ocrformatname and nine integer settings held in long fields. initTableDef
 * builds the shared definition once, the Columns helpers bind to it, and All lists them in the
 * same order as the column definitions. InitializeColumns gives the framework a map action that
 * moves row values in and out of the private fields by reference. Each public property routes
 * writes through setFieldIfDifferent with its own name. SetMaxnumKey assigns a legacy key only
 * when ocrformatnum is still 0.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;

namespace FenteLor {
  [Serializable]
  public sealed class ocrformat : DataObject {

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }

    /// <summary>
    /// Each column helper is created against _tableDef from its ColumnNames constant, so each
    /// constant must match the name string given in initTableDef.
    /// </summary>
    public static class Columns {
      public static readonly IntegerColumn OCRFORMATNUM = DatabaseColumn.Create<IntegerColumn>(
          ColumnNames.OCRFORMATNUM, _tableDef);
      public static readonly CharColumn OCRFORMATNAME = DatabaseColumn.Create<CharColumn>(
          ColumnNames.OCRFORMATNAME, _tableDef);
      public static readonly IntegerColumn PREPROCESSFLAG = DatabaseColumn.Create<IntegerColumn>(
          ColumnNames.PREPROCESSFLAG, _tableDef);
      public static readonly IntegerColumn RECOGNITIONENGINE = DatabaseColumn.Create<IntegerColumn>(
          ColumnNames.RECOGNITIONENGINE, _tableDef);
      public static readonly IntegerColumn LANGUAGETYPE = DatabaseColumn.Create<IntegerColumn>(
          ColumnNames.LANGUAGETYPE, _tableDef);
      public static readonly IntegerColumn LANGUAGEFILTER = DatabaseColumn.Create<IntegerColumn>(
          ColumnNames.LANGUAGEFILTER, _tableDef);
      public static readonly IntegerColumn SPELLINGFLAGS = DatabaseColumn.Create<IntegerColumn>(
          ColumnNames.SPELLINGFLAGS, _tableDef);
      public static readonly IntegerColumn OUTCODEPAGE = DatabaseColumn.Create<IntegerColumn>(
          ColumnNames.OUTCODEPAGE, _tableDef);
      public static readonly IntegerColumn OUTFILEFORMAT = DatabaseColumn.Create<IntegerColumn>(
          ColumnNames.OUTFILEFORMAT, _tableDef);
      public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>(
          ColumnNames.FILETYPENUM, _tableDef);
      public static readonly IntegerColumn FORMATRETENTION = DatabaseColumn.Create<IntegerColumn>(
          ColumnNames.FORMATRETENTION, _tableDef);


      /// <summary>
      /// The cast selects the sequence overload of Create. With eleven columns this list can easily
      /// drift, so check it whenever a column is added or removed.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
          (IEnumerable<DatabaseColumn>)new DatabaseColumn[] { OCRFORMATNUM, OCRFORMATNAME, PREPROCESSFLAG, RECOGNITIONENGINE, LANGUAGETYPE, LANGUAGEFILTER, SPELLINGFLAGS, OUTCODEPAGE, OUTFILEFORMAT, FILETYPENUM, FORMATRETENTION });
    }

    public static class ColumnNames {
      public const string OCRFORMATNUM = "ocrformatnum";
      public const string OCRFORMATNAME = "ocrformatname";
      public const string PREPROCESSFLAG = "preprocessflag";
      public const string RECOGNITIONENGINE = "recognitionengine";
      public const string LANGUAGETYPE = "languagetype";
      public const string LANGUAGEFILTER = "languagefilter";
      public const string SPELLINGFLAGS = "spellingflags";
      public const string OUTCODEPAGE = "outcodepage";
      public const string OUTFILEFORMAT = "outfileformat";
      public const string FILETYPENUM = "filetypenum";
      public const string FORMATRETENTION = "formatretention";
    }

    private long _ocrformatnum;


    /// <summary>
    /// Starts at the shared default string constant rather than null.
    /// </summary>
    private string _ocrformatname = Common.Default.ONBASE_DEFAULT_STRING;


    /// <summary>
    /// The nine integer settings below are long fields that stay 0 until they are set or mapped
    /// from a row. This class gives them no further meaning.
    /// </summary>
    private long _preprocessflag;


    private long _recognitionengine;


    private long _languagetype;


    private long _languagefilter;


    private long _spellingflags;


    private long _outcodepage;


    private long _outfileformat;


    private long _filetypenum;


    private long _formatretention;


    private static string _tableName = null;

    public long ocrformatnum {
      // Each setter passes the field by reference plus a name string equal to the property name;
      // keep that string in step when renaming.
      set { setFieldIfDifferent(ref _ocrformatnum, value, "ocrformatnum"); }
      get { return _ocrformatnum; }
    }

    public string ocrformatname {
      set { setFieldIfDifferent(ref _ocrformatname, value, "ocrformatname"); }
      get { return _ocrformatname; }
    }

    public long preprocessflag {
      set { setFieldIfDifferent(ref _preprocessflag, value, "preprocessflag"); }
      get { return _preprocessflag; }
    }

    public long recognitionengine {
      set { setFieldIfDifferent(ref _recognitionengine, value, "recognitionengine"); }
      get { return _recognitionengine; }
    }

    public long languagetype {
      set { setFieldIfDifferent(ref _languagetype, value, "languagetype"); }
      get { return _languagetype; }
    }

    public long languagefilter {
      set { setFieldIfDifferent(ref _languagefilter, value, "languagefilter"); }
      get { return _languagefilter; }
    }

    public long spellingflags {
      set { setFieldIfDifferent(ref _spellingflags, value, "spellingflags"); }
      get { return _spellingflags; }
    }

    public long outcodepage {
      set { setFieldIfDifferent(ref _outcodepage, value, "outcodepage"); }
      get { return _outcodepage; }
    }

    public long outfileformat {
      set { setFieldIfDifferent(ref _outfileformat, value, "outfileformat"); }
      get { return _outfileformat; }
    }

    public long filetypenum {
      set { setFieldIfDifferent(ref _filetypenum, value, "filetypenum"); }
      get { return _filetypenum; }
    }

    public long formatretention {
      set { setFieldIfDifferent(ref _formatretention, value, "formatretention"); }
      get { return _formatretention; }
    }

    public static string TableName {
      get {
        // Lazily caches the class name, which equals the table name passed in initTableDef.
        return _tableName ?? (_tableName = typeof(ocrformat).Name);
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      // One MapColumn call per column in All, each passing the field by reference with its column
      // helper.
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
        objectMapper.MapColumn(ref _ocrformatnum, Columns.OCRFORMATNUM);
        objectMapper.MapColumn(ref _ocrformatname, Columns.OCRFORMATNAME);
        objectMapper.MapColumn(ref _preprocessflag, Columns.PREPROCESSFLAG);
        objectMapper.MapColumn(ref _recognitionengine, Columns.RECOGNITIONENGINE);
        objectMapper.MapColumn(ref _languagetype, Columns.LANGUAGETYPE);
        objectMapper.MapColumn(ref _languagefilter, Columns.LANGUAGEFILTER);
        objectMapper.MapColumn(ref _spellingflags, Columns.SPELLINGFLAGS);
        objectMapper.MapColumn(ref _outcodepage, Columns.OUTCODEPAGE);
        objectMapper.MapColumn(ref _outfileformat, Columns.OUTFILEFORMAT);
        objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
        objectMapper.MapColumn(ref _formatretention, Columns.FORMATRETENTION);
      });
    }

    public override void SetMaxnumKey(string dataSourceName) {
      // Zero means no key yet. A new object gets one from GenerateLegacyKey with
      // LegacyKeys.OCRFormat for the given data source, while an object whose ocrformatnum is,
      // say, 7 keeps 7. The write goes through the property, not the field.
      if (ocrformatnum == 0) {
        ocrformatnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.OCRFormat);
      }
    }


    public override bool UseNonStandardKeyGeneration {
      get {
        return false;
      }
    }

    internal static TableDefinition initTableDef() {
      var columns = new [] {
        new ColumnDefinition("ocrformatnum", DataType.Integer) {
          // Primary key with MaxNumKey 129. Unlike obxmlformat, which defines a unique index on
          // its key, this table declares no index on it.
          Property = "_ocrformatnum"
          , IsPrimary = true
          , MaxNumKey = 129
        }
        , new ColumnDefinition("ocrformatname", DataType.Char, 50) {
          Property = "_ocrformatname"
        }
        , new ColumnDefinition("preprocessflag", DataType.Integer) {
          Property = "_preprocessflag"
        }
        , new ColumnDefinition("recognitionengine", DataType.Integer) {
          Property = "_recognitionengine"
        }
        , new ColumnDefinition("languagetype", DataType.Integer) {
          Property = "_languagetype"
        }
        , new ColumnDefinition("languagefilter", DataType.Integer) {
          Property = "_languagefilter"
        }
        , new ColumnDefinition("spellingflags", DataType.Integer) {
          Property = "_spellingflags"
        }
        , new ColumnDefinition("outcodepage", DataType.Integer) {
          Property = "_outcodepage"
        }
        , new ColumnDefinition("outfileformat", DataType.Integer) {
          Property = "_outfileformat"
        }
        , new ColumnDefinition("filetypenum", DataType.Integer) {
          Property = "_filetypenum"
        }
        , new ColumnDefinition("formatretention", DataType.Integer) {
          Property = "_formatretention"
        }
      };
      // Empty rather than null, so the table is defined with no indexes even though ocrformatnum
      // is primary.
      var indexes = new IndexDefinition[] {};
      // Placed in the HypersearchIndex space with the "dranerel" prefix.
      return new TableDefinition("ocrformat", columns, indexes, DbSpace.HypersearchIndex, typeof(ocrformat), "dranerel");
    }
  }
}
