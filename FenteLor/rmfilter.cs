/*
 * Maps rows of the rmfilter table onto a serializable DataObject with sixteen columns: twelve
 * 64-bit integers and four strings. initTableDef builds the schema once into the static _tableDef.
 * GetTableDefinition hands that schema to the base class, and the nested Columns class reads it to
 * create its typed column objects. InitializeColumns binds each private backing field by reference
 * to its column object, so the mapper can read and write the fields in place. Public properties
 * read those same fields and pass every write, with the column's name, to setFieldIfDifferent.
 */
using System;

using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor
{
[System.Serializable()]
public sealed class rmfilter : DataObject
{
#pragma warning disable IDE0051 // Remove unused private members
  /// <summary>
  /// Set once by calling initTableDef during type initialization, and shared by every instance. The
  /// Columns initializers read this field, so the first use of Columns forces rmfilter's static
  /// initialization, and the definition exists before any column object is created from it.
  /// </summary>
  [NonSerialized()]
  private static TableDefinition _tableDef = initTableDef();
#pragma warning restore IDE0051 // Remove unused private members


  /// <summary>
  /// String columns start at Default.ONBASE_DEFAULT_STRING, while the long fields below start at 0.
  /// A new object holds these values until a row is mapped in or a property is set.
  /// </summary>
  private string _rmdescription = Default.ONBASE_DEFAULT_STRING;
  private string _rmfiltername = Default.ONBASE_DEFAULT_STRING;
  private string _friendlyname = Default.ONBASE_DEFAULT_STRING;
  private string _objnamepattern = Default.ONBASE_DEFAULT_STRING;

  /// <summary>
  /// Returns the one static definition, so every instance hands back the same object and any change
  /// made through it would be seen by all of them.
  /// </summary>
  protected internal override TableDefinition GetTableDefinition()
  {
    return _tableDef;
  }

  /// <summary>
  /// Gets and sets the filterid property.
  /// </summary>
  public Int64 filterid
  {
    get { return this._filterid; }
    // Each setter passes the backing field by reference, the new value and the column name. That
    // name string repeats the one in ColumnNames and initTableDef, so a column rename must change
    // it here too.
    set { this.setFieldIfDifferent(ref this._filterid, value, "filterid"); }
  }

  /// <summary>
  /// Gets and sets the bexternalmaster property.
  /// </summary>
  public Int64 bexternalmaster
  {
    get { return this._bexternalmaster; }
    set { this.setFieldIfDifferent(ref this._bexternalmaster, value, "bexternalmaster"); }
  }

  /// <summary>
  /// Gets and sets the bgrouplikeconstraints property.
  /// </summary>
  public Int64 bgrouplikeconstraints
  {
    get { return this._bgrouplikeconstraints; }
    set { this.setFieldIfDifferent(ref this._bgrouplikeconstraints, value, "bgrouplikeconstraints"); }
  }

  /// <summary>
  /// Gets and sets the classid property.
  /// </summary>
  public Int64 classid
  {
    get { return this._classid; }
    set { this.setFieldIfDifferent(ref this._classid, value, "classid"); }
  }

  /// <summary>
  /// Gets and sets the rmdescription property.
  /// </summary>
  public String rmdescription
  {
    get { return this._rmdescription; }
    // The setter accepts a string of any length; the 1024-character width is declared only on the
    // Varchar column in initTableDef.
    set { this.setFieldIfDifferent(ref this._rmdescription, value, "rmdescription"); }
  }

  /// <summary>
  /// Gets and sets the rmfiltername property.
  /// </summary>
  public String rmfiltername
  {
    get { return this._rmfiltername; }
    set { this.setFieldIfDifferent(ref this._rmfiltername, value, "rmfiltername"); }
  }

  /// <summary>
  /// Gets and sets the forcedistinct property.
  /// </summary>
  public Int64 forcedistinct
  {
    get { return this._forcedistinct; }
    set { this.setFieldIfDifferent(ref this._forcedistinct, value, "forcedistinct"); }
  }

  /// <summary>
  /// Gets and sets the openasclass property.
  /// </summary>
  public Int64 openasclass
  {
    get { return this._openasclass; }
    set { this.setFieldIfDifferent(ref this._openasclass, value, "openasclass"); }
  }

  /// <summary>
  /// Gets and sets the usernum property.
  /// </summary>
  public Int64 usernum
  {
    get { return this._usernum; }
    set { this.setFieldIfDifferent(ref this._usernum, value, "usernum"); }
  }

  /// <summary>
  /// Gets and sets the flags property.
  /// </summary>
  public Int64 flags
  {
    get { return this._flags; }
    set { this.setFieldIfDifferent(ref this._flags, value, "flags"); }
  }

  /// <summary>
  /// Gets and sets the friendlyname property.
  /// </summary>
  public String friendlyname
  {
    get { return this._friendlyname; }
    set { this.setFieldIfDifferent(ref this._friendlyname, value, "friendlyname"); }
  }

  /// <summary>
  /// Gets and sets the hscatalognum property.
  /// </summary>
  public Int64 hscatalognum
  {
    get { return this._hscatalognum; }
    set { this.setFieldIfDifferent(ref this._hscatalognum, value, "hscatalognum"); }
  }

  /// <summary>
  /// Gets and sets the objnamepattern property.
  /// </summary>
  public String objnamepattern
  {
    get { return this._objnamepattern; }
    set { this.setFieldIfDifferent(ref this._objnamepattern, value, "objnamepattern"); }
  }

  /// <summary>
  /// Gets and sets the sequencingattrid property.
  /// </summary>
  public Int64 sequencingattrid
  {
    get { return this._sequencingattrid; }
    set { this.setFieldIfDifferent(ref this._sequencingattrid, value, "sequencingattrid"); }
  }

  /// <summary>
  /// Gets and sets the rmusageflags property.
  /// </summary>
  public Int64 rmusageflags
  {
    get { return this._rmusageflags; }
    set { this.setFieldIfDifferent(ref this._rmusageflags, value, "rmusageflags"); }
  }

  /// <summary>
  /// Gets and sets the maxresults property.
  /// </summary>
  public Int64 maxresults
  {
    get { return this._maxresults; }
    set { this.setFieldIfDifferent(ref this._maxresults, value, "maxresults"); }
  }

  /// <summary>
  /// Typed column objects, each created from _tableDef by a name that initTableDef defines. The
  /// class chosen for each one mirrors the DataType given for the same name: IntegerColumn for
  /// Integer, VarcharColumn for Varchar and CharColumn for Char.
  /// </summary>
  public static class Columns
  {
    public static readonly IntegerColumn FILTERID = DatabaseColumn.Create<IntegerColumn>("filterid", _tableDef);
    public static readonly IntegerColumn BEXTERNALMASTER = DatabaseColumn.Create<IntegerColumn>("bexternalmaster", _tableDef);
    public static readonly IntegerColumn BGROUPLIKECONSTRAINTS = DatabaseColumn.Create<IntegerColumn>("bgrouplikeconstraints", _tableDef);
    public static readonly IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>("classid", _tableDef);
    public static readonly VarcharColumn RMDESCRIPTION = DatabaseColumn.Create<VarcharColumn>("rmdescription", _tableDef);
    public static readonly CharColumn RMFILTERNAME = DatabaseColumn.Create<CharColumn>("rmfiltername", _tableDef);
    public static readonly IntegerColumn FORCEDISTINCT = DatabaseColumn.Create<IntegerColumn>("forcedistinct", _tableDef);
    public static readonly IntegerColumn OPENASCLASS = DatabaseColumn.Create<IntegerColumn>("openasclass", _tableDef);
    public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
    public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
    public static readonly CharColumn FRIENDLYNAME = DatabaseColumn.Create<CharColumn>("friendlyname", _tableDef);
    public static readonly IntegerColumn HSCATALOGNUM = DatabaseColumn.Create<IntegerColumn>("hscatalognum", _tableDef);
    public static readonly CharColumn OBJNAMEPATTERN = DatabaseColumn.Create<CharColumn>("objnamepattern", _tableDef);
    public static readonly IntegerColumn SEQUENCINGATTRID = DatabaseColumn.Create<IntegerColumn>("sequencingattrid", _tableDef);
    public static readonly IntegerColumn RMUSAGEFLAGS = DatabaseColumn.Create<IntegerColumn>("rmusageflags", _tableDef);
    public static readonly IntegerColumn MAXRESULTS = DatabaseColumn.Create<IntegerColumn>("maxresults", _tableDef);
    /// <summary>
    /// Gathers all sixteen columns in the same order as columns[0] to columns[15] in initTableDef
    /// and the calls in the map action.
    /// </summary>
    public static readonly AllColumns All = DatabaseColumn.Create(
        FILTERID, BEXTERNALMASTER, BGROUPLIKECONSTRAINTS, CLASSID, RMDESCRIPTION, RMFILTERNAME, FORCEDISTINCT, OPENASCLASS, USERNUM, FLAGS, FRIENDLYNAME, HSCATALOGNUM, OBJNAMEPATTERN, SEQUENCINGATTRID, RMUSAGEFLAGS, MAXRESULTS );
  }

  /// <summary>
  /// The same sixteen names as compile-time constants, for places that need a plain string rather
  /// than a column object. The literals are repeated in Columns, the setters and initTableDef, so a
  /// rename must touch all of them.
  /// </summary>
  public static class ColumnNames
  {
    public const string FILTERID = "filterid";
    public const string BEXTERNALMASTER = "bexternalmaster";
    public const string BGROUPLIKECONSTRAINTS = "bgrouplikeconstraints";
    public const string CLASSID = "classid";
    public const string RMDESCRIPTION = "rmdescription";
    public const string RMFILTERNAME = "rmfiltername";
    public const string FORCEDISTINCT = "forcedistinct";
    public const string OPENASCLASS = "openasclass";
    public const string USERNUM = "usernum";
    public const string FLAGS = "flags";
    public const string FRIENDLYNAME = "friendlyname";
    public const string HSCATALOGNUM = "hscatalognum";
    public const string OBJNAMEPATTERN = "objnamepattern";
    public const string SEQUENCINGATTRID = "sequencingattrid";
    public const string RMUSAGEFLAGS = "rmusageflags";
    public const string MAXRESULTS = "maxresults";
  }

  #region Properties

  /// <summary>
  /// Integer backing fields default to 0. The Property strings in initTableDef, such as
  /// "_filterid", spell these field names, so a field and its string should be renamed together.
  /// </summary>
  private long _filterid;
  private long _bexternalmaster;
  private long _bgrouplikeconstraints;
  private long _classid;
  private long _forcedistinct;
  private long _openasclass;
  private long _usernum;
  private long _flags;
  private long _hscatalognum;
  private long _sequencingattrid;
  private long _rmusageflags;
  private long _maxresults;

  /// <summary>
  /// Computed from the type's own name, "rmfilter", on first read and cached in _tableName; later
  /// reads return the cached string. Renaming the class would change this value but not the literal
  /// passed to TableDefinition.
  /// </summary>
  public static string TableName
  {
    get
    {
      if (_tableName == null)
      {
        _tableName = typeof(rmfilter).Name;
      }

      return _tableName;
    }
  }

  private static string _tableName;

  #endregion Properties

  /// <summary>
  /// Registers a map action instead of mapping at once. Each call gives the mapper a field
  /// reference and its column object. The sixteen calls follow schema order. A new column needs a
  /// line here, plus a field, a property, entries in Columns and ColumnNames, and a slot in
  /// initTableDef.
  /// </summary>
  protected override void InitializeColumns(DatabaseColumnBuilder builder)
  {
    builder.SetMapAction(objectMapper =>
    {
      objectMapper.MapColumn(ref this._filterid, Columns.FILTERID);
      objectMapper.MapColumn(ref this._bexternalmaster, Columns.BEXTERNALMASTER);
      objectMapper.MapColumn(ref this._bgrouplikeconstraints, Columns.BGROUPLIKECONSTRAINTS);
      objectMapper.MapColumn(ref this._classid, Columns.CLASSID);
      objectMapper.MapColumn(ref this._rmdescription, Columns.RMDESCRIPTION);
      objectMapper.MapColumn(ref this._rmfiltername, Columns.RMFILTERNAME);
      objectMapper.MapColumn(ref this._forcedistinct, Columns.FORCEDISTINCT);
      objectMapper.MapColumn(ref this._openasclass, Columns.OPENASCLASS);
      objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
      objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
      objectMapper.MapColumn(ref this._friendlyname, Columns.FRIENDLYNAME);
      objectMapper.MapColumn(ref this._hscatalognum, Columns.HSCATALOGNUM);
      objectMapper.MapColumn(ref this._objnamepattern, Columns.OBJNAMEPATTERN);
      objectMapper.MapColumn(ref this._sequencingattrid, Columns.SEQUENCINGATTRID);
      objectMapper.MapColumn(ref this._rmusageflags, Columns.RMUSAGEFLAGS);
      objectMapper.MapColumn(ref this._maxresults, Columns.MAXRESULTS);
    });
  }

  /// <summary>
  /// Overridden with an empty body, so calling it with any data source name changes nothing on this
  /// object.
  /// </summary>
  public override void SetMaxnumKey(string dataSourceName)
  {
  }

  /// <summary>
  /// True for every instance. Together with the empty SetMaxnumKey and MaxNumKey = 0 on all
  /// columns, this class adds no key-generation work of its own.
  /// </summary>
  public override bool UseNonStandardKeyGeneration => true;

  /// <summary>
  /// Builds the schema that the static initializer of _tableDef stores. The array is sized 16, and
  /// indexes 0 to 15 are each filled once. An added column needs a larger array, or its assignment
  /// throws IndexOutOfRangeException.
  /// </summary>
  internal static TableDefinition initTableDef()
  {
    ColumnDefinition[] columns = new ColumnDefinition[16];

    // filterid is the only column marked primary, and none of the sixteen is marked identity.
    columns[0] = new ColumnDefinition("filterid", DataType.Integer);
    columns[0].Property = "_filterid";
    columns[0].IsPrimary = true;
    columns[0].IsIdentity = false;
    columns[0].MaxNumKey = 0;
    columns[1] = new ColumnDefinition("bexternalmaster", DataType.Integer);
    columns[1].Property = "_bexternalmaster";
    columns[1].IsPrimary = false;
    columns[1].IsIdentity = false;
    columns[1].MaxNumKey = 0;
    columns[2] = new ColumnDefinition("bgrouplikeconstraints", DataType.Integer);
    columns[2].Property = "_bgrouplikeconstraints";
    columns[2].IsPrimary = false;
    columns[2].IsIdentity = false;
    columns[2].MaxNumKey = 0;
    columns[3] = new ColumnDefinition("classid", DataType.Integer);
    columns[3].Property = "_classid";
    columns[3].IsPrimary = false;
    columns[3].IsIdentity = false;
    columns[3].MaxNumKey = 0;
    // rmdescription is the only Varchar column, with width 1024. The other three strings are Char
    // columns: rmfiltername at 255, friendlyname at 100 and objnamepattern at 255.
    columns[4] = new ColumnDefinition("rmdescription", DataType.Varchar, 1024);
    columns[4].Property = "_rmdescription";
    columns[4].IsPrimary = false;
    columns[4].IsIdentity = false;
    columns[4].MaxNumKey = 0;
    columns[5] = new ColumnDefinition("rmfiltername", DataType.Char, 255);
    columns[5].Property = "_rmfiltername";
    columns[5].IsPrimary = false;
    columns[5].IsIdentity = false;
    columns[5].MaxNumKey = 0;
    columns[6] = new ColumnDefinition("forcedistinct", DataType.Integer);
    columns[6].Property = "_forcedistinct";
    columns[6].IsPrimary = false;
    columns[6].IsIdentity = false;
    columns[6].MaxNumKey = 0;
    columns[7] = new ColumnDefinition("openasclass", DataType.Integer);
    columns[7].Property = "_openasclass";
    columns[7].IsPrimary = false;
    columns[7].IsIdentity = false;
    columns[7].MaxNumKey = 0;
    columns[8] = new ColumnDefinition("usernum", DataType.Integer);
    columns[8].Property = "_usernum";
    columns[8].IsPrimary = false;
    columns[8].IsIdentity = false;
    columns[8].MaxNumKey = 0;
    columns[9] = new ColumnDefinition("flags", DataType.Integer);
    columns[9].Property = "_flags";
    columns[9].IsPrimary = false;
    columns[9].IsIdentity = false;
    columns[9].MaxNumKey = 0;
    columns[10] = new ColumnDefinition("friendlyname", DataType.Char, 100);
    columns[10].Property = "_friendlyname";
    columns[10].IsPrimary = false;
    columns[10].IsIdentity = false;
    columns[10].MaxNumKey = 0;
    columns[11] = new ColumnDefinition("hscatalognum", DataType.Integer);
    columns[11].Property = "_hscatalognum";
    columns[11].IsPrimary = false;
    columns[11].IsIdentity = false;
    columns[11].MaxNumKey = 0;
    columns[12] = new ColumnDefinition("objnamepattern", DataType.Char, 255);
    columns[12].Property = "_objnamepattern";
    columns[12].IsPrimary = false;
    columns[12].IsIdentity = false;
    columns[12].MaxNumKey = 0;
    columns[13] = new ColumnDefinition("sequencingattrid", DataType.Integer);
    columns[13].Property = "_sequencingattrid";
    columns[13].IsPrimary = false;
    columns[13].IsIdentity = false;
    columns[13].MaxNumKey = 0;
    columns[14] = new ColumnDefinition("rmusageflags", DataType.Integer);
    columns[14].Property = "_rmusageflags";
    columns[14].IsPrimary = false;
    columns[14].IsIdentity = false;
    columns[14].MaxNumKey = 0;
    columns[15] = new ColumnDefinition("maxresults", DataType.Integer);
    columns[15].Property = "_maxresults";
    columns[15].IsPrimary = false;
    columns[15].IsIdentity = false;
    columns[15].MaxNumKey = 0;

    // A single index, rmfilter1, over filterid alone and marked unique, so no two rows can share a
    // filterid.
    IndexDefinition[] indexDefs = new IndexDefinition[1];

    indexDefs[0] = new IndexDefinition("rmfilter1", new ColumnDefinition[] {
            columns[0]}, DbSpace.Datamax);
    indexDefs[0].IsUnique = true;

    // The table is named "rmfilter" and placed in DbSpace.Datamax with owner "dranerel". The name must
    // match what TableName returns.
    return new TableDefinition("rmfilter", columns, indexDefs, DbSpace.Datamax, typeof(rmfilter), "dranerel");
  }


  /// <summary>
  /// Does nothing itself, so every field keeps its initializer value until mapping or a setter
  /// changes it.
  /// </summary>
  public rmfilter()
  {

  }
}
}
