/*
 * Maps rows of the pmjoblock table to an object with ten integer and date columns. The static
 * initializer builds one TableDefinition through initTableDef. GetTableDefinition returns that
 * definition, and the nested Columns class binds its typed column objects to it. InitializeColumns
 * gives the base class a map action that pairs each private field, by reference, with its column,
 * so mapped values land in the fields the public properties read. No key is generated, so callers
 * supply every value, and a unique index keeps each combination of lock type and three key parts
 * distinct.
 */
namespace FenteLor {

  using System;

  using Meldanix.Data;
  using Meldanix.ADCU;

  [Serializable()]
  public sealed class pmjoblock : Meldanix.Data.DataObject {
    /// <summary>
    /// Each column object is created from _tableDef, which the outer class's static initializer
    /// fills before any nested member can read it, so these objects and GetTableDefinition share
    /// one definition. All lists the ten columns in the same order as initTableDef.
    /// </summary>
    public static class Columns {
      public static readonly IntegerColumn PMLOCKTYPE = DatabaseColumn.Create<IntegerColumn>("pmlocktype", _tableDef);
      public static readonly IntegerColumn KEYPART1 = DatabaseColumn.Create<IntegerColumn>("keypart1", _tableDef);
      public static readonly IntegerColumn KEYPART2 = DatabaseColumn.Create<IntegerColumn>("keypart2", _tableDef);
      public static readonly IntegerColumn KEYPART3 = DatabaseColumn.Create<IntegerColumn>("keypart3", _tableDef);
      public static readonly DateTimeColumn ACQUIRETIME = DatabaseColumn.Create<DateTimeColumn>("acquiretime", _tableDef);
      public static readonly DateTimeColumn LASTHEARTBEAT = DatabaseColumn.Create<DateTimeColumn>("lastheartbeat", _tableDef);
      public static readonly IntegerColumn UPDATESEQ = DatabaseColumn.Create<IntegerColumn>("updateseq", _tableDef);
      public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
      public static readonly IntegerColumn SESSIONID = DatabaseColumn.Create<IntegerColumn>("sessionid", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PMLOCKTYPE, KEYPART1, KEYPART2, KEYPART3, ACQUIRETIME, LASTHEARTBEAT, UPDATESEQ, REGISTERNUM, USERNUM, SESSIONID });
    }

    /// <summary>
    /// Plain string copies of the same ten names. A rename must change them here, in Columns and in
    /// initTableDef together, because nothing ties the copies to each other.
    /// </summary>
    public static class ColumnNames {
      public const string PMLOCKTYPE = "pmlocktype";
      public const string KEYPART1 = "keypart1";
      public const string KEYPART2 = "keypart2";
      public const string KEYPART3 = "keypart3";
      public const string ACQUIRETIME = "acquiretime";
      public const string LASTHEARTBEAT = "lastheartbeat";
      public const string UPDATESEQ = "updateseq";
      public const string REGISTERNUM = "registernum";
      public const string USERNUM = "usernum";
      public const string SESSIONID = "sessionid";
    }

    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }

    private long _pmlocktype;
    private long _keypart1;
    private long _keypart2;
    private long _keypart3;
    /// <summary>
    /// Both date fields start at the shared default from FenteLor.Common.Default rather than
    /// DateTime's own default, so an object saved without setting them carries that value.
    /// </summary>
    private DateTime _acquiretime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private DateTime _lastheartbeat = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _updateseq;
    private long _registernum;
    private long _usernum;
    private long _sessionid;

    public pmjoblock() {
    }
    /// <summary>
    /// Built once when the type loads, and every instance returns this same definition from
    /// GetTableDefinition.
    /// </summary>
    [System.NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();

    private static string _tableName;

    public long pmlocktype {
      get { return _pmlocktype; }
      set { setFieldIfDifferent(ref _pmlocktype, value, nameof(pmlocktype)); }
    }

    public long keypart1 {
      get { return _keypart1; }
      set { setFieldIfDifferent(ref _keypart1, value, nameof(keypart1)); }
    }

    public long keypart2 {
      get { return _keypart2; }
      set { setFieldIfDifferent(ref _keypart2, value, nameof(keypart2)); }
    }

    public long keypart3 {
      get { return _keypart3; }
      set { setFieldIfDifferent(ref _keypart3, value, nameof(keypart3)); }
    }

    public System.DateTime acquiretime {
      get { return _acquiretime; }
      set { setFieldIfDifferent(ref _acquiretime, value, nameof(acquiretime)); }
    }

    public System.DateTime lastheartbeat {
      get { return _lastheartbeat; }
      set { setFieldIfDifferent(ref _lastheartbeat, value, nameof(lastheartbeat)); }
    }

    public long updateseq {
      get { return _updateseq; }
      set { setFieldIfDifferent(ref _updateseq, value, nameof(updateseq)); }
    }

    public long registernum {
      get { return _registernum; }
      set { setFieldIfDifferent(ref _registernum, value, nameof(registernum)); }
    }

    public long usernum {
      get { return _usernum; }
      set { setFieldIfDifferent(ref _usernum, value, nameof(usernum)); }
    }

    public long sessionid {
      get { return _sessionid; }
      set { setFieldIfDifferent(ref _sessionid, value, nameof(sessionid)); }
    }

    /// <summary>
    /// Lazily caches the CLR type name, which is the same text as the table name passed in
    /// initTableDef. If two threads race, each assigns the same string.
    /// </summary>
    public static string TableName {
      get {
        if (_tableName == null) {
          _tableName = typeof(pmjoblock).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// The map action takes each private field by ref, so the mapper reads and writes the backing
    /// field directly and the property setters are not called during mapping. Each column in
    /// Columns.All has its own line here.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(objectMapper => {
          objectMapper.MapColumn(ref this._pmlocktype, Columns.PMLOCKTYPE);
          objectMapper.MapColumn(ref this._keypart1, Columns.KEYPART1);
          objectMapper.MapColumn(ref this._keypart2, Columns.KEYPART2);
          objectMapper.MapColumn(ref this._keypart3, Columns.KEYPART3);
          objectMapper.MapColumn(ref this._acquiretime, Columns.ACQUIRETIME);
          objectMapper.MapColumn(ref this._lastheartbeat, Columns.LASTHEARTBEAT);
          objectMapper.MapColumn(ref this._updateseq, Columns.UPDATESEQ);
          objectMapper.MapColumn(ref this._registernum, Columns.REGISTERNUM);
          objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
          objectMapper.MapColumn(ref this._sessionid, Columns.SESSIONID);
      });
    }

    /// <summary>
    /// There is no key generation: every column has MaxNumKey 0 and none is primary, so the caller
    /// must fill pmlocktype and the three key parts before saving.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) { }
    public override bool UseNonStandardKeyGeneration { get { return false; } }

    /// <summary>
    /// Array positions matter, because the index below picks columns by positions 0 to 3, and
    /// reordering entries would change which columns it covers. Each Property string mirrors the
    /// private field's name, so renaming a field calls for the same change here.
    /// </summary>
    internal static Meldanix.Data.TableDefinition initTableDef() {

      Meldanix.Data.ColumnDefinition[] coldefs = new Meldanix.Data.ColumnDefinition[10];

      Meldanix.Data.ColumnDefinition coldef;

      coldef = new Meldanix.Data.ColumnDefinition("pmlocktype", Meldanix.Data.DataType.Int64);
      coldef.Property = "_pmlocktype";
      coldef.IsPrimary = false;
      coldef.IsIdentity = false;
      coldef.MaxNumKey = 0;
      coldefs[0] = coldef;

      coldef = new Meldanix.Data.ColumnDefinition("keypart1", Meldanix.Data.DataType.Int64);
      coldef.Property = "_keypart1";
      coldef.IsPrimary = false;
      coldef.IsIdentity = false;
      coldef.MaxNumKey = 0;
      coldefs[1] = coldef;

      coldef = new Meldanix.Data.ColumnDefinition("keypart2", Meldanix.Data.DataType.Int64);
      coldef.Property = "_keypart2";
      coldef.IsPrimary = false;
      coldef.IsIdentity = false;
      coldef.MaxNumKey = 0;
      coldefs[2] = coldef;

      coldef = new Meldanix.Data.ColumnDefinition("keypart3", Meldanix.Data.DataType.Int64);
      coldef.Property = "_keypart3";
      coldef.IsPrimary = false;
      coldef.IsIdentity = false;
      coldef.MaxNumKey = 0;
      coldefs[3] = coldef;

      coldef = new Meldanix.Data.ColumnDefinition("acquiretime", Meldanix.Data.DataType.DateTime);
      coldef.Property = "_acquiretime";
      coldef.IsPrimary = false;
      coldef.IsIdentity = false;
      coldef.MaxNumKey = 0;
      coldefs[4] = coldef;

      coldef = new Meldanix.Data.ColumnDefinition("lastheartbeat", Meldanix.Data.DataType.DateTime);
      coldef.Property = "_lastheartbeat";
      coldef.IsPrimary = false;
      coldef.IsIdentity = false;
      coldef.MaxNumKey = 0;
      coldefs[5] = coldef;

      coldef = new Meldanix.Data.ColumnDefinition("updateseq", Meldanix.Data.DataType.Int64);
      coldef.Property = "_updateseq";
      coldef.IsPrimary = false;
      coldef.IsIdentity = false;
      coldef.MaxNumKey = 0;
      coldefs[6] = coldef;

      coldef = new Meldanix.Data.ColumnDefinition("registernum", Meldanix.Data.DataType.Int64);
      coldef.Property = "_registernum";
      coldef.IsPrimary = false;
      coldef.IsIdentity = false;
      coldef.MaxNumKey = 0;
      coldefs[7] = coldef;

      coldef = new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Int64);
      coldef.Property = "_usernum";
      coldef.IsPrimary = false;
      coldef.IsIdentity = false;
      coldef.MaxNumKey = 0;
      coldefs[8] = coldef;

      coldef = new Meldanix.Data.ColumnDefinition("sessionid", Meldanix.Data.DataType.Int64);
      coldef.Property = "_sessionid";
      coldef.IsPrimary = false;
      coldef.IsIdentity = false;
      coldef.MaxNumKey = 0;
      coldefs[9] = coldef;

      // The index is unique over pmlocktype, then keypart1 to keypart3. Two rows may share a lock
      // type but not all four values: (1, 10, 20, 30) twice is rejected, while (1, 10, 20, 31)
      // beside it is allowed.
      Meldanix.Data.IndexDefinition[] indexdefs = new IndexDefinition[1];
      indexdefs[0] = new Meldanix.Data.IndexDefinition("pmjoblock1", new ColumnDefinition[] { coldefs[0], coldefs[1], coldefs[2], coldefs[3] }, Meldanix.Data.DbSpace.shared);
      indexdefs[0].IsUnique = true;
      

      return new Meldanix.Data.TableDefinition("pmjoblock", coldefs, indexdefs, Meldanix.Data.DbSpace.shared, typeof(FenteLor.pmjoblock), "dranerel");
    }
  }
}
