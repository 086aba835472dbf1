/*
 * Maps rows of the portfoliocontent table, six 64-bit integer columns, to an object. Four columns
 * are marked primary: sourcecontenttype, sourcecontentid, wfcontenttype and contentnum, so a row
 * is identified by their combination. SetMaxnumKey does nothing, so callers must set every key
 * part before saving. initTableDef builds the one definition that Columns and GetTableDefinition
 * share. InitializeColumns binds each private field by reference, so mapped values bypass the
 * property setters.
 */
namespace FenteLor {

  using System;

  using Meldanix.Data;
  using Meldanix.ADCU;

  [Serializable()]
  public sealed class portfoliocontent : Meldanix.Data.DataObject {
    /// <summary>
    /// Each column object binds to _tableDef, which the outer static initializer fills first, and
    /// All keeps the initTableDef order.
    /// </summary>
    public static class Columns {
      public static readonly IntegerColumn SOURCECONTENTTYPE = DatabaseColumn.Create<IntegerColumn>("sourcecontenttype", _tableDef);
      public static readonly IntegerColumn SOURCECONTENTID = DatabaseColumn.Create<IntegerColumn>("sourcecontentid", _tableDef);
      public static readonly IntegerColumn WFCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>("wfcontenttype", _tableDef);
      public static readonly IntegerColumn CONTENTNUM = DatabaseColumn.Create<IntegerColumn>("contentnum", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly IntegerColumn SRCCONTCLASSNUM = DatabaseColumn.Create<IntegerColumn>("srccontclassnum", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SOURCECONTENTTYPE, SOURCECONTENTID, WFCONTENTTYPE, CONTENTNUM, FLAGS, SRCCONTCLASSNUM });
    }

    public static class ColumnNames {
      public const string SOURCECONTENTTYPE = "sourcecontenttype";
      public const string SOURCECONTENTID = "sourcecontentid";
      public const string WFCONTENTTYPE = "wfcontenttype";
      public const string CONTENTNUM = "contentnum";
      public const string FLAGS = "flags";
      public const string SRCCONTCLASSNUM = "srccontclassnum";
    }

    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }

    /// <summary>
    /// All six fields default to 0. Nothing generates keys, so an object left untouched holds 0 in
    /// each of the four key fields.
    /// </summary>
    private long _sourcecontenttype;
    private long _sourcecontentid;
    private long _wfcontenttype;
    private long _contentnum;
    private long _flags;
    private long _srccontclassnum;

    public portfoliocontent() {
    }
    [System.NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();

    private static string _tableName;

    public long sourcecontenttype {
      get { return _sourcecontenttype; }
      set { setFieldIfDifferent(ref _sourcecontenttype, value, nameof(sourcecontenttype)); }
    }

    public long sourcecontentid {
      get { return _sourcecontentid; }
      set { setFieldIfDifferent(ref _sourcecontentid, value, nameof(sourcecontentid)); }
    }

    public long wfcontenttype {
      get { return _wfcontenttype; }
      set { setFieldIfDifferent(ref _wfcontenttype, value, nameof(wfcontenttype)); }
    }

    public long contentnum {
      get { return _contentnum; }
      set { setFieldIfDifferent(ref _contentnum, value, nameof(contentnum)); }
    }

    public long flags {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
    }

    public long srccontclassnum {
      get { return _srccontclassnum; }
      set { setFieldIfDifferent(ref _srccontclassnum, value, nameof(srccontclassnum)); }
    }

    public static string TableName {
      get {
        if (_tableName == null) {
          _tableName = typeof(portfoliocontent).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// Pairs each private field with its column by ref, so the mapper reads and writes the field
    /// directly. The property setters, and their setFieldIfDifferent calls, are not used during
    /// mapping.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(objectMapper => {
          objectMapper.MapColumn(ref this._sourcecontenttype, Columns.SOURCECONTENTTYPE);
          objectMapper.MapColumn(ref this._sourcecontentid, Columns.SOURCECONTENTID);
          objectMapper.MapColumn(ref this._wfcontenttype, Columns.WFCONTENTTYPE);
          objectMapper.MapColumn(ref this._contentnum, Columns.CONTENTNUM);
          objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
          objectMapper.MapColumn(ref this._srccontclassnum, Columns.SRCCONTCLASSNUM);
      });
    }

    /// <summary>
    /// There is no generated key: every MaxNumKey is 0, so the values of the four primary columns
    /// come entirely from the caller.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) { }
    public override bool UseNonStandardKeyGeneration { get { return false; } }

    internal static Meldanix.Data.TableDefinition initTableDef() {

      Meldanix.Data.ColumnDefinition[] coldefs = new Meldanix.Data.ColumnDefinition[6];

      Meldanix.Data.ColumnDefinition coldef;

      // The primary columns take positions 0 to 3 in the same order as the fields, and flags and
      // srccontclassnum follow as non-key columns at positions 4 and 5.
      coldef = new Meldanix.Data.ColumnDefinition("sourcecontenttype", Meldanix.Data.DataType.Int64);
      coldef.Property = "_sourcecontenttype";
      coldef.IsPrimary = true;
      coldef.IsIdentity = false;
      coldef.MaxNumKey = 0;
      coldefs[0] = coldef;

      coldef = new Meldanix.Data.ColumnDefinition("sourcecontentid", Meldanix.Data.DataType.Int64);
      coldef.Property = "_sourcecontentid";
      coldef.IsPrimary = true;
      coldef.IsIdentity = false;
      coldef.MaxNumKey = 0;
      coldefs[1] = coldef;

      coldef = new Meldanix.Data.ColumnDefinition("wfcontenttype", Meldanix.Data.DataType.Int64);
      coldef.Property = "_wfcontenttype";
      coldef.IsPrimary = true;
      coldef.IsIdentity = false;
      coldef.MaxNumKey = 0;
      coldefs[2] = coldef;

      coldef = new Meldanix.Data.ColumnDefinition("contentnum", Meldanix.Data.DataType.Int64);
      coldef.Property = "_contentnum";
      coldef.IsPrimary = true;
      coldef.IsIdentity = false;
      coldef.MaxNumKey = 0;
      coldefs[3] = coldef;

      coldef = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Int64);
      coldef.Property = "_flags";
      coldef.IsPrimary = false;
      coldef.IsIdentity = false;
      coldef.MaxNumKey = 0;
      coldefs[4] = coldef;

      coldef = new Meldanix.Data.ColumnDefinition("srccontclassnum", Meldanix.Data.DataType.Int64);
      coldef.Property = "_srccontclassnum";
      coldef.IsPrimary = false;
      coldef.IsIdentity = false;
      coldef.MaxNumKey = 0;
      coldefs[5] = coldef;

      // Covers sourcecontentid, srccontclassnum, then sourcecontenttype, taken by array positions
      // 1, 5 and 0, so it does not follow the primary-key order. A lookup that filters on
      // sourcecontentid can use it as the leading column. IsUnique is not set here, unlike the
      // indexes of pmjoblock and pmlocation.
      Meldanix.Data.IndexDefinition[] indexdefs = new IndexDefinition[1];
      indexdefs[0] = new Meldanix.Data.IndexDefinition("portfoliocontent2", new ColumnDefinition[] { coldefs[1], coldefs[5], coldefs[0] }, Meldanix.Data.DbSpace.shared);
      

      return new Meldanix.Data.TableDefinition("portfoliocontent", coldefs, indexdefs, Meldanix.Data.DbSpace.shared, typeof(FenteLor.portfoliocontent), "dranerel");
    }
  }
}
