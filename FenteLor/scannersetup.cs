#pragma warning disable 436
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    using Meldanix.Data.SqlServer;
    using Meldanix.Data.Oracle;

  /// <summary>
  /// Maps one row of the scannersetup table. The property, column, mapping and definition lists
  /// below all repeat the same 39 column names, so adding or renaming a column means changing every
  /// list.
  /// </summary>
  [System.Serializable]
  public sealed class scannersetup : global::Meldanix.Data.DataObject
  {
    /// <summary>
    /// Every instance returns the one shared static definition built by initTableDef, so changes to
    /// it affect all rows.
    /// </summary>
    protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
    {
      // The same static object comes back from every instance, so reading a column's settings
      // through one row's definition gives the same answer as reading them through any other row.
      return _tableDef;
    }

    /// <summary>
    /// scanformatnum is the primary key and the only column in the unique index, so two rows must
    /// never hold the same value.
    /// </summary>
    private long _scanformatnum;
    /// <summary>
    /// Writes to the key go through the same setter path as every other column; nothing in this
    /// property treats the key differently or blocks a change on a row that was already loaded.
    /// </summary>
    public long scanformatnum
    {
      // A new instance returns 0 here until a setter runs or a row is mapped in, since long fields
      // default to 0; two unsaved rows both left at 0 would share one key value, which the unique
      // index on scanformatnum does not allow.
      get { return _scanformatnum; }
      // The setter passes the column name to the base class, so the string must match the name in
      // Columns and initTableDef.
      set { base.setFieldIfDifferent(ref _scanformatnum, value, "scanformatnum"); }
    }

    /// <summary>
    /// This and each later long field start at 0, the default for long, because none of them has an
    /// initializer; among the instance fields only the four string fields get an explicit starting
    /// value.
    /// </summary>
    private long _scancontrast;
    /// <summary>
    /// The property is long while initTableDef declares the column INTEGER; the setter does no
    /// range check, so any long value is accepted at this point.
    /// </summary>
    public long scancontrast
    {
      // Getters return the field directly, so after a load they show whatever the map action
      // wrote, even though no setter ran for that value.
      get { return _scancontrast; }
      // The field goes by ref to the base call, so any write to _scancontrast happens inside
      // setFieldIfDifferent; the property itself never assigns it.
      set { base.setFieldIfDifferent(ref _scancontrast, value, "scancontrast"); }
    }

    private long _scandithering;
    public long scandithering
    {
      get { return _scandithering; }
      // The third argument is a plain string literal, so a typo in it still compiles; it must
      // equal the ColumnNames constant and the ColumnDefinition name for this column.
      set { base.setFieldIfDifferent(ref _scandithering, value, "scandithering"); }
    }

    private long _scanintensity;
    public long scanintensity
    {
      get { return _scanintensity; }
      set { base.setFieldIfDifferent(ref _scanintensity, value, "scanintensity"); }
    }

    private long _scanmode;
    public long scanmode
    {
      get { return _scanmode; }
      set { base.setFieldIfDifferent(ref _scanmode, value, "scanmode"); }
    }

    private long _scanpaperdest;
    public long scanpaperdest
    {
      get { return _scanpaperdest; }
      set { base.setFieldIfDifferent(ref _scanpaperdest, value, "scanpaperdest"); }
    }

    private long _scanpapersize;
    public long scanpapersize
    {
      get { return _scanpapersize; }
      set { base.setFieldIfDifferent(ref _scanpapersize, value, "scanpapersize"); }
    }

    /// <summary>
    /// Declaration order here follows the col numbering in initTableDef: scanpaperdest is col6,
    /// scanpapersize col7 and scanpapersource col8.
    /// </summary>
    private long _scanpapersource;
    public long scanpapersource
    {
      get { return _scanpapersource; }
      set { base.setFieldIfDifferent(ref _scanpapersource, value, "scanpapersource"); }
    }

    /// <summary>
    /// The four front picking edges come in the order bottom, left, right, top, which is also their
    /// order in Columns, in the map action and in initTableDef as col9 to col12.
    /// </summary>
    private long _scanpickingbottom;
    public long scanpickingbottom
    {
      get { return _scanpickingbottom; }
      set { base.setFieldIfDifferent(ref _scanpickingbottom, value, "scanpickingbottom"); }
    }

    private long _scanpickingleft;
    public long scanpickingleft
    {
      get { return _scanpickingleft; }
      set { base.setFieldIfDifferent(ref _scanpickingleft, value, "scanpickingleft"); }
    }

    private long _scanpickingright;
    public long scanpickingright
    {
      get { return _scanpickingright; }
      set { base.setFieldIfDifferent(ref _scanpickingright, value, "scanpickingright"); }
    }

    private long _scanpickingtop;
    public long scanpickingtop
    {
      get { return _scanpickingtop; }
      set { base.setFieldIfDifferent(ref _scanpickingtop, value, "scanpickingtop"); }
    }

    /// <summary>
    /// scanpickingunits is col13 and has no back-side counterpart; the scanback group holds rotate,
    /// four edges, pixels and rect, but no units column.
    /// </summary>
    private long _scanpickingunits;
    public long scanpickingunits
    {
      get { return _scanpickingunits; }
      set { base.setFieldIfDifferent(ref _scanpickingunits, value, "scanpickingunits"); }
    }

    private long _scanstart;
    public long scanstart
    {
      get { return _scanstart; }
      set { base.setFieldIfDifferent(ref _scanstart, value, "scanstart"); }
    }

    private long _scantimeout;
    public long scantimeout
    {
      get { return _scantimeout; }
      set { base.setFieldIfDifferent(ref _scantimeout, value, "scantimeout"); }
    }

    /// <summary>
    /// ss_options keeps its underscore in the field, the property, the column name and the Property
    /// string; the Columns and ColumnNames members are its upper-case form SS_OPTIONS.
    /// </summary>
    private long _ss_options;
    public long ss_options
    {
      get { return _ss_options; }
      set { base.setFieldIfDifferent(ref _ss_options, value, "ss_options"); }
    }

    /// <summary>
    /// scanpickingpixels and scanpickingrect come after scantimeout and ss_options rather than next
    /// to the other picking fields, and initTableDef places them at the same spot, as col17 and
    /// col18.
    /// </summary>
    private long _scanpickingpixels;
    public long scanpickingpixels
    {
      get { return _scanpickingpixels; }
      set { base.setFieldIfDifferent(ref _scanpickingpixels, value, "scanpickingpixels"); }
    }

    private long _scanpickingrect;
    public long scanpickingrect
    {
      get { return _scanpickingrect; }
      set { base.setFieldIfDifferent(ref _scanpickingrect, value, "scanpickingrect"); }
    }

    private long _devicecache;
    public long devicecache
    {
      get { return _devicecache; }
      set { base.setFieldIfDifferent(ref _devicecache, value, "devicecache"); }
    }

    private long _devicedeleteback;
    public long devicedeleteback
    {
      get { return _devicedeleteback; }
      set { base.setFieldIfDifferent(ref _devicedeleteback, value, "devicedeleteback"); }
    }

    /// <summary>
    /// devdelbackchecked (col21) and devdelbackenabled (col22) are separate columns from
    /// devicedeleteback (col20); nothing in this class keeps the three values consistent with each
    /// other.
    /// </summary>
    private long _devdelbackchecked;
    public long devdelbackchecked
    {
      get { return _devdelbackchecked; }
      set { base.setFieldIfDifferent(ref _devdelbackchecked, value, "devdelbackchecked"); }
    }

    private long _devdelbackenabled;
    public long devdelbackenabled
    {
      get { return _devdelbackenabled; }
      set { base.setFieldIfDifferent(ref _devdelbackenabled, value, "devdelbackenabled"); }
    }

    private long _devicedeletefront;
    public long devicedeletefront
    {
      get { return _devicedeletefront; }
      set { base.setFieldIfDifferent(ref _devicedeletefront, value, "devicedeletefront"); }
    }

    /// <summary>
    /// devdelfrntchecked and devicedeletefront spell their shared part differently, so each name
    /// has to be copied exactly as it stands into every list where it appears.
    /// </summary>
    private long _devdelfrntchecked;
    public long devdelfrntchecked
    {
      get { return _devdelfrntchecked; }
      set { base.setFieldIfDifferent(ref _devdelfrntchecked, value, "devdelfrntchecked"); }
    }

    private long _devdelfrntenabled;
    public long devdelfrntenabled
    {
      get { return _devdelfrntenabled; }
      set { base.setFieldIfDifferent(ref _devdelfrntenabled, value, "devdelfrntenabled"); }
    }

    /// <summary>
    /// devicerotate is col26; its back-side counterpart scanbackdevicerotate is col33, and the two
    /// are written only through their own setters.
    /// </summary>
    private long _devicerotate;
    public long devicerotate
    {
      get { return _devicerotate; }
      set { base.setFieldIfDifferent(ref _devicerotate, value, "devicerotate"); }
    }

    private long _scancontinuous;
    public long scancontinuous
    {
      get { return _scancontinuous; }
      set { base.setFieldIfDifferent(ref _scancontinuous, value, "scancontinuous"); }
    }

    /// <summary>
    /// scandirection is col28, the last integer column before the four CHAR columns; a column
    /// inserted here would need the same slot in Columns.All and in the map action to keep the
    /// lists in step.
    /// </summary>
    private long _scandirection;
    public long scandirection
    {
      get { return _scandirection; }
      set { base.setFieldIfDifferent(ref _scandirection, value, "scandirection"); }
    }

    /// <summary>
    /// String fields start at the shared default rather than null, so a new row that never sets
    /// them still holds a value.
    /// </summary>
    private string _masterenginestr = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// The column is CHAR(80), as defined in initTableDef.
    /// </summary>
    public string masterenginestr
    {
      // On a new row this returns the shared default string rather than null, until a setter runs
      // or a loaded value replaces it.
      get { return _masterenginestr; }
      // No trimming or length check happens in the property, so a value longer than the
      // 80-character column is passed to the base call as it is.
      set { base.setFieldIfDifferent(ref _masterenginestr, value, "masterenginestr"); }
    }

    /// <summary>
    /// Same CHAR(80) limit and default as masterenginestr.
    /// </summary>
    private string _slaveenginestr = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Independent of masterenginestr: setting one of the two engine strings never touches the
    /// other's field.
    /// </summary>
    public string slaveenginestr
    {
      get { return _slaveenginestr; }
      set { base.setFieldIfDifferent(ref _slaveenginestr, value, "slaveenginestr"); }
    }

    /// <summary>
    /// The column is CHAR(25), shorter than the engine strings, so longer make names will not fit
    /// the column.
    /// </summary>
    private string _scanmake = Common.Default.ONBASE_DEFAULT_STRING;
    public string scanmake
    {
      get { return _scanmake; }
      // A scanmake value longer than 25 characters passes through this setter unchanged; the limit
      // is stated only in the col31 definition.
      set { base.setFieldIfDifferent(ref _scanmake, value, "scanmake"); }
    }

    /// <summary>
    /// Same CHAR(25) limit and default as scanmake.
    /// </summary>
    private string _scanmodel = Common.Default.ONBASE_DEFAULT_STRING;
    public string scanmodel
    {
      get { return _scanmodel; }
      set { base.setFieldIfDifferent(ref _scanmodel, value, "scanmodel"); }
    }

    /// <summary>
    /// The scanback* fields pair with the front-side devicerotate and scanpicking* fields. They are
    /// separate columns, so changing one side never changes the other.
    /// </summary>
    private long _scanbackdevicerotate;
    public long scanbackdevicerotate
    {
      get { return _scanbackdevicerotate; }
      set { base.setFieldIfDifferent(ref _scanbackdevicerotate, value, "scanbackdevicerotate"); }
    }

    private long _scanbackpickingbottom;
    public long scanbackpickingbottom
    {
      get { return _scanbackpickingbottom; }
      // The back edges follow the same bottom, left, right, top order as the front ones, as col34
      // to col37.
      set { base.setFieldIfDifferent(ref _scanbackpickingbottom, value, "scanbackpickingbottom"); }
    }

    private long _scanbackpickingleft;
    public long scanbackpickingleft
    {
      get { return _scanbackpickingleft; }
      set { base.setFieldIfDifferent(ref _scanbackpickingleft, value, "scanbackpickingleft"); }
    }

    private long _scanbackpickingright;
    public long scanbackpickingright
    {
      get { return _scanbackpickingright; }
      set { base.setFieldIfDifferent(ref _scanbackpickingright, value, "scanbackpickingright"); }
    }

    private long _scanbackpickingtop;
    public long scanbackpickingtop
    {
      get { return _scanbackpickingtop; }
      set { base.setFieldIfDifferent(ref _scanbackpickingtop, value, "scanbackpickingtop"); }
    }

    private long _scanbackpickingpixels;
    public long scanbackpickingpixels
    {
      get { return _scanbackpickingpixels; }
      // scanbackpickingpixels and scanbackpickingrect close the back group as col38 and col39,
      // mirroring the front pair at col17 and col18.
      set { base.setFieldIfDifferent(ref _scanbackpickingpixels, value, "scanbackpickingpixels"); }
    }

    private long _scanbackpickingrect;
    public long scanbackpickingrect
    {
      get { return _scanbackpickingrect; }
      // scanbackpickingrect is the last field mapped and the last column of the table; a column
      // added after it must also be appended in Columns, Columns.All, ColumnNames, the map action
      // and the initTableDef array.
      set { base.setFieldIfDifferent(ref _scanbackpickingrect, value, "scanbackpickingrect"); }
    }

    /// <summary>
    /// These typed column handles are bound to _tableDef. Reading any of them runs scannersetup's
    /// static initializer first, so _tableDef is already built. initTableDef must never read
    /// Columns, or these handles would be created against a null definition.
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// The name string must equal the ColumnDefinition name in initTableDef and the ColumnNames
      /// constant.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn SCANFORMATNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanformatnum", _tableDef);
      /// <summary>
      /// Each handle's generic type must match its definition's DataType: IntegerColumn for an
      /// INTEGER column, CharColumn for a CHAR column.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn SCANCONTRAST = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scancontrast", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SCANDITHERING = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scandithering", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SCANINTENSITY = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanintensity", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SCANMODE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanmode", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SCANPAPERDEST = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanpaperdest", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SCANPAPERSIZE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanpapersize", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SCANPAPERSOURCE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanpapersource", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SCANPICKINGBOTTOM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanpickingbottom", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SCANPICKINGLEFT = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanpickingleft", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SCANPICKINGRIGHT = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanpickingright", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SCANPICKINGTOP = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanpickingtop", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SCANPICKINGUNITS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanpickingunits", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SCANSTART = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanstart", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SCANTIMEOUT = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scantimeout", _tableDef);
      /// <summary>
      /// The C# field name SS_OPTIONS is not passed to Create; only the string "ss_options" ties
      /// this handle to its column in _tableDef.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn SS_OPTIONS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("ss_options", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SCANPICKINGPIXELS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanpickingpixels", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SCANPICKINGRECT = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanpickingrect", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn DEVICECACHE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("devicecache", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn DEVICEDELETEBACK = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("devicedeleteback", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn DEVDELBACKCHECKED = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("devdelbackchecked", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn DEVDELBACKENABLED = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("devdelbackenabled", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn DEVICEDELETEFRONT = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("devicedeletefront", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn DEVDELFRNTCHECKED = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("devdelfrntchecked", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn DEVDELFRNTENABLED = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("devdelfrntenabled", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn DEVICEROTATE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("devicerotate", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SCANCONTINUOUS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scancontinuous", _tableDef);
      /// <summary>
      /// SCANDIRECTION is the last IntegerColumn before the four CharColumn handles, matching the
      /// switch from col28 to col29 in initTableDef.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn SCANDIRECTION = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scandirection", _tableDef);
      /// <summary>
      /// The four string columns use CharColumn and all the others use IntegerColumn, matching the
      /// CHAR and INTEGER types in initTableDef.
      /// </summary>
      public static readonly Meldanix.Data.CharColumn MASTERENGINESTR = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("masterenginestr", _tableDef);
      public static readonly Meldanix.Data.CharColumn SLAVEENGINESTR = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("slaveenginestr", _tableDef);
      public static readonly Meldanix.Data.CharColumn SCANMAKE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("scanmake", _tableDef);
      public static readonly Meldanix.Data.CharColumn SCANMODEL = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("scanmodel", _tableDef);
      /// <summary>
      /// Back-side handles return to IntegerColumn after the four CharColumn handles, matching
      /// col33 onward.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn SCANBACKDEVICEROTATE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanbackdevicerotate", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SCANBACKPICKINGBOTTOM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanbackpickingbottom", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SCANBACKPICKINGLEFT = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanbackpickingleft", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SCANBACKPICKINGRIGHT = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanbackpickingright", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SCANBACKPICKINGTOP = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanbackpickingtop", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SCANBACKPICKINGPIXELS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanbackpickingpixels", _tableDef);
      /// <summary>
      /// Static readonly fields in Columns initialize in textual order, so All, declared after this
      /// line, receives handles that are already set; declaring All above any handle would pass
      /// null in that handle's place.
      /// </summary>
      public static readonly Meldanix.Data.IntegerColumn SCANBACKPICKINGRECT = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanbackpickingrect", _tableDef);
      /// <summary>
      /// All lists every column in definition order, col1 through col39. Keep it in step when
      /// columns are added.
      /// </summary>
      public static readonly Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(
        SCANFORMATNUM
      , SCANCONTRAST
      , SCANDITHERING
      , SCANINTENSITY
      , SCANMODE
      , SCANPAPERDEST
      , SCANPAPERSIZE
      , SCANPAPERSOURCE
      , SCANPICKINGBOTTOM
      , SCANPICKINGLEFT
      , SCANPICKINGRIGHT
      , SCANPICKINGTOP
      , SCANPICKINGUNITS
      , SCANSTART
      , SCANTIMEOUT
      , SS_OPTIONS
      , SCANPICKINGPIXELS
      , SCANPICKINGRECT
      , DEVICECACHE
      , DEVICEDELETEBACK
      , DEVDELBACKCHECKED
      , DEVDELBACKENABLED
      , DEVICEDELETEFRONT
      , DEVDELFRNTCHECKED
      , DEVDELFRNTENABLED
      , DEVICEROTATE
      , SCANCONTINUOUS
      , SCANDIRECTION
      , MASTERENGINESTR
      , SLAVEENGINESTR
      , SCANMAKE
      , SCANMODEL
      , SCANBACKDEVICEROTATE
      , SCANBACKPICKINGBOTTOM
      , SCANBACKPICKINGLEFT
      , SCANBACKPICKINGRIGHT
      , SCANBACKPICKINGTOP
      , SCANBACKPICKINGPIXELS
      , SCANBACKPICKINGRECT
          );
    }

    /// <summary>
    /// These are compile-time copies of the same names. Since they are const, callers embed the
    /// values at compile time, so a rename only reaches callers after they are rebuilt.
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>
      /// Reading one of these constants does not start the type initialization of scannersetup or
      /// Columns, because a const is embedded at the call site; so ColumnNames can be used without
      /// building _tableDef.
      /// </summary>
      public const string SCANFORMATNUM = "scanformatnum";
      public const string SCANCONTRAST = "scancontrast";
      public const string SCANDITHERING = "scandithering";
      public const string SCANINTENSITY = "scanintensity";
      public const string SCANMODE = "scanmode";
      public const string SCANPAPERDEST = "scanpaperdest";
      public const string SCANPAPERSIZE = "scanpapersize";
      public const string SCANPAPERSOURCE = "scanpapersource";
      public const string SCANPICKINGBOTTOM = "scanpickingbottom";
      public const string SCANPICKINGLEFT = "scanpickingleft";
      public const string SCANPICKINGRIGHT = "scanpickingright";
      public const string SCANPICKINGTOP = "scanpickingtop";
      public const string SCANPICKINGUNITS = "scanpickingunits";
      public const string SCANSTART = "scanstart";
      public const string SCANTIMEOUT = "scantimeout";
      /// <summary>
      /// The constant SS_OPTIONS keeps the underscore and lower case of the column name ss_options
      /// in its value.
      /// </summary>
      public const string SS_OPTIONS = "ss_options";
      public const string SCANPICKINGPIXELS = "scanpickingpixels";
      public const string SCANPICKINGRECT = "scanpickingrect";
      public const string DEVICECACHE = "devicecache";
      public const string DEVICEDELETEBACK = "devicedeleteback";
      public const string DEVDELBACKCHECKED = "devdelbackchecked";
      public const string DEVDELBACKENABLED = "devdelbackenabled";
      public const string DEVICEDELETEFRONT = "devicedeletefront";
      public const string DEVDELFRNTCHECKED = "devdelfrntchecked";
      public const string DEVDELFRNTENABLED = "devdelfrntenabled";
      public const string DEVICEROTATE = "devicerotate";
      public const string SCANCONTINUOUS = "scancontinuous";
      public const string SCANDIRECTION = "scandirection";
      /// <summary>
      /// The constants carry only names; the CHAR type and 80-character length of masterenginestr
      /// are stated only in initTableDef.
      /// </summary>
      public const string MASTERENGINESTR = "masterenginestr";
      public const string SLAVEENGINESTR = "slaveenginestr";
      public const string SCANMAKE = "scanmake";
      public const string SCANMODEL = "scanmodel";
      public const string SCANBACKDEVICEROTATE = "scanbackdevicerotate";
      public const string SCANBACKPICKINGBOTTOM = "scanbackpickingbottom";
      public const string SCANBACKPICKINGLEFT = "scanbackpickingleft";
      public const string SCANBACKPICKINGRIGHT = "scanbackpickingright";
      public const string SCANBACKPICKINGTOP = "scanbackpickingtop";
      public const string SCANBACKPICKINGPIXELS = "scanbackpickingpixels";
      public const string SCANBACKPICKINGRECT = "scanbackpickingrect";
    }

    /// <summary>
    /// Built once when the type is initialized. Every instance and the Columns handles share this
    /// single definition.
    /// </summary>
    [System.NonSerialized]
    private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// This is filled on first read. Concurrent first reads can both assign, but they write the
    /// same string, so the race does no harm.
    /// </summary>
    private static string _tableName;
    /// <summary>
    /// TableName is static, so it can be read without an instance; its value comes from the C# type
    /// name, not from _tableDef.
    /// </summary>
    public static string TableName
    {
      get
      {
        // The null check means the typeof lookup runs only until the field is first set; every
        // later read returns the cached string.
        if (_tableName == null)
        {
          // This gives "scannersetup", which equals the name passed to TableDefinition. Renaming
          // the class would split the two names apart.
          _tableName = typeof(scannersetup).Name;
        }

        return _tableName;
      }
    }

    /// <summary>
    /// Binds each backing field by ref to its column. The mapper reads and writes the fields
    /// directly and bypasses the property setters, so loading a row goes around the setter path.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The map calls follow the same order as the column definitions. Add any new column here as
      // well, or it will never be loaded or saved.
      builder.SetMapAction((IDataObjectMapper objectMapper) => 
      {
        // The lambda refers to instance fields, so it captures this object and each run of the map
        // action reads or writes this row's fields; each field is paired with the handle for the
        // same column.
        objectMapper.MapColumn(ref _scanformatnum, Columns.SCANFORMATNUM);
        // A field paired with the wrong handle still compiles when both are long and
        // IntegerColumn; for example, swapping _scancontrast and _scandithering here would put
        // each loaded value in the other field.
        objectMapper.MapColumn(ref _scancontrast, Columns.SCANCONTRAST);
        objectMapper.MapColumn(ref _scandithering, Columns.SCANDITHERING);
        objectMapper.MapColumn(ref _scanintensity, Columns.SCANINTENSITY);
        objectMapper.MapColumn(ref _scanmode, Columns.SCANMODE);
        objectMapper.MapColumn(ref _scanpaperdest, Columns.SCANPAPERDEST);
        objectMapper.MapColumn(ref _scanpapersize, Columns.SCANPAPERSIZE);
        objectMapper.MapColumn(ref _scanpapersource, Columns.SCANPAPERSOURCE);
        objectMapper.MapColumn(ref _scanpickingbottom, Columns.SCANPICKINGBOTTOM);
        objectMapper.MapColumn(ref _scanpickingleft, Columns.SCANPICKINGLEFT);
        objectMapper.MapColumn(ref _scanpickingright, Columns.SCANPICKINGRIGHT);
        objectMapper.MapColumn(ref _scanpickingtop, Columns.SCANPICKINGTOP);
        objectMapper.MapColumn(ref _scanpickingunits, Columns.SCANPICKINGUNITS);
        objectMapper.MapColumn(ref _scanstart, Columns.SCANSTART);
        objectMapper.MapColumn(ref _scantimeout, Columns.SCANTIMEOUT);
        // _ss_options pairs with Columns.SS_OPTIONS, whose string argument "ss_options" supplies
        // the column name.
        objectMapper.MapColumn(ref _ss_options, Columns.SS_OPTIONS);
        objectMapper.MapColumn(ref _scanpickingpixels, Columns.SCANPICKINGPIXELS);
        objectMapper.MapColumn(ref _scanpickingrect, Columns.SCANPICKINGRECT);
        // The device fields map in the same order as col19 to col28 in initTableDef.
        objectMapper.MapColumn(ref _devicecache, Columns.DEVICECACHE);
        objectMapper.MapColumn(ref _devicedeleteback, Columns.DEVICEDELETEBACK);
        objectMapper.MapColumn(ref _devdelbackchecked, Columns.DEVDELBACKCHECKED);
        objectMapper.MapColumn(ref _devdelbackenabled, Columns.DEVDELBACKENABLED);
        objectMapper.MapColumn(ref _devicedeletefront, Columns.DEVICEDELETEFRONT);
        objectMapper.MapColumn(ref _devdelfrntchecked, Columns.DEVDELFRNTCHECKED);
        objectMapper.MapColumn(ref _devdelfrntenabled, Columns.DEVDELFRNTENABLED);
        objectMapper.MapColumn(ref _devicerotate, Columns.DEVICEROTATE);
        objectMapper.MapColumn(ref _scancontinuous, Columns.SCANCONTINUOUS);
        objectMapper.MapColumn(ref _scandirection, Columns.SCANDIRECTION);
        // The string fields are mapped by ref too, so a loaded value replaces the default set in
        // the field initializer.
        objectMapper.MapColumn(ref _masterenginestr, Columns.MASTERENGINESTR);
        // Each string field pairs with a CharColumn handle, matching its CHAR definition, just as
        // every long field pairs with an IntegerColumn handle.
        objectMapper.MapColumn(ref _slaveenginestr, Columns.SLAVEENGINESTR);
        objectMapper.MapColumn(ref _scanmake, Columns.SCANMAKE);
        objectMapper.MapColumn(ref _scanmodel, Columns.SCANMODEL);
        // After the four strings, mapping returns to long fields and IntegerColumn handles for the
        // back-side group.
        objectMapper.MapColumn(ref _scanbackdevicerotate, Columns.SCANBACKDEVICEROTATE);
        objectMapper.MapColumn(ref _scanbackpickingbottom, Columns.SCANBACKPICKINGBOTTOM);
        objectMapper.MapColumn(ref _scanbackpickingleft, Columns.SCANBACKPICKINGLEFT);
        objectMapper.MapColumn(ref _scanbackpickingright, Columns.SCANBACKPICKINGRIGHT);
        objectMapper.MapColumn(ref _scanbackpickingtop, Columns.SCANBACKPICKINGTOP);
        objectMapper.MapColumn(ref _scanbackpickingpixels, Columns.SCANBACKPICKINGPIXELS);
        // This is the 39th and last MapColumn call: 28 front integer fields, four strings and
        // seven back-side fields, one for each ColumnDefinition in initTableDef.
        objectMapper.MapColumn(ref _scanbackpickingrect, Columns.SCANBACKPICKINGRECT);
      });
    }

    /// <summary>
    /// Left empty for this table. Every column below is defined with MaxNumKey 0.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    /// <summary>
    /// Always false, so this table takes the standard key path.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      // A constant is returned, so the answer does not depend on the data source or on any row
      // value.
      get { return false; }
    }

    /// <summary>
    /// Builds the schema once for the static _tableDef. It must not touch Columns, since Columns
    /// depends on the result.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      // Each Property string names the private backing field, not the public property, so renaming
      // a field means updating this string too.
      global::Meldanix.Data.ColumnDefinition col1 = new global::Meldanix.Data.ColumnDefinition("scanformatnum", global::Meldanix.Data.DataType.INTEGER);
      col1.Property = "_scanformatnum";
      // The only primary column. It is not an identity column, so the database does not generate
      // its value.
      col1.IsPrimary = true;
      col1.IsIdentity = false;
      // All columns keep MaxNumKey at 0, matching the empty SetMaxnumKey.
      col1.MaxNumKey = 0;
      // col2 through col28 repeat one pattern: INTEGER type, no length argument, not primary, not
      // identity and MaxNumKey 0; only the name and the Property string differ.
      global::Meldanix.Data.ColumnDefinition col2 = new global::Meldanix.Data.ColumnDefinition("scancontrast", global::Meldanix.Data.DataType.INTEGER);
      col2.Property = "_scancontrast";
      // col1 is the only column with IsPrimary true, and index1 also covers col1 alone, so the key
      // and the unique index describe the same single column.
      col2.IsPrimary = false;
      col2.IsIdentity = false;
      col2.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col3 = new global::Meldanix.Data.ColumnDefinition("scandithering", global::Meldanix.Data.DataType.INTEGER);
      col3.Property = "_scandithering";
      col3.IsPrimary = false;
      col3.IsIdentity = false;
      col3.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col4 = new global::Meldanix.Data.ColumnDefinition("scanintensity", global::Meldanix.Data.DataType.INTEGER);
      col4.Property = "_scanintensity";
      col4.IsPrimary = false;
      col4.IsIdentity = false;
      col4.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col5 = new global::Meldanix.Data.ColumnDefinition("scanmode", global::Meldanix.Data.DataType.INTEGER);
      col5.Property = "_scanmode";
      col5.IsPrimary = false;
      col5.IsIdentity = false;
      col5.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col6 = new global::Meldanix.Data.ColumnDefinition("scanpaperdest", global::Meldanix.Data.DataType.INTEGER);
      col6.Property = "_scanpaperdest";
      col6.IsPrimary = false;
      col6.IsIdentity = false;
      col6.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col7 = new global::Meldanix.Data.ColumnDefinition("scanpapersize", global::Meldanix.Data.DataType.INTEGER);
      col7.Property = "_scanpapersize";
      col7.IsPrimary = false;
      col7.IsIdentity = false;
      col7.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col8 = new global::Meldanix.Data.ColumnDefinition("scanpapersource", global::Meldanix.Data.DataType.INTEGER);
      col8.Property = "_scanpapersource";
      col8.IsPrimary = false;
      col8.IsIdentity = false;
      col8.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col9 = new global::Meldanix.Data.ColumnDefinition("scanpickingbottom", global::Meldanix.Data.DataType.INTEGER);
      col9.Property = "_scanpickingbottom";
      col9.IsPrimary = false;
      col9.IsIdentity = false;
      col9.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col10 = new global::Meldanix.Data.ColumnDefinition("scanpickingleft", global::Meldanix.Data.DataType.INTEGER);
      col10.Property = "_scanpickingleft";
      col10.IsPrimary = false;
      col10.IsIdentity = false;
      col10.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col11 = new global::Meldanix.Data.ColumnDefinition("scanpickingright", global::Meldanix.Data.DataType.INTEGER);
      col11.Property = "_scanpickingright";
      col11.IsPrimary = false;
      col11.IsIdentity = false;
      col11.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col12 = new global::Meldanix.Data.ColumnDefinition("scanpickingtop", global::Meldanix.Data.DataType.INTEGER);
      col12.Property = "_scanpickingtop";
      col12.IsPrimary = false;
      col12.IsIdentity = false;
      col12.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col13 = new global::Meldanix.Data.ColumnDefinition("scanpickingunits", global::Meldanix.Data.DataType.INTEGER);
      col13.Property = "_scanpickingunits";
      col13.IsPrimary = false;
      col13.IsIdentity = false;
      col13.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col14 = new global::Meldanix.Data.ColumnDefinition("scanstart", global::Meldanix.Data.DataType.INTEGER);
      col14.Property = "_scanstart";
      col14.IsPrimary = false;
      col14.IsIdentity = false;
      col14.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col15 = new global::Meldanix.Data.ColumnDefinition("scantimeout", global::Meldanix.Data.DataType.INTEGER);
      col15.Property = "_scantimeout";
      col15.IsPrimary = false;
      col15.IsIdentity = false;
      col15.MaxNumKey = 0;
      // The column name ss_options and the Property string _ss_options differ only by the leading
      // underscore, the same rule as every other column here.
      global::Meldanix.Data.ColumnDefinition col16 = new global::Meldanix.Data.ColumnDefinition("ss_options", global::Meldanix.Data.DataType.INTEGER);
      col16.Property = "_ss_options";
      col16.IsPrimary = false;
      col16.IsIdentity = false;
      col16.MaxNumKey = 0;
      // col17 and col18 hold scanpickingpixels and scanpickingrect, apart from col9 to col13,
      // where the other front picking columns sit.
      global::Meldanix.Data.ColumnDefinition col17 = new global::Meldanix.Data.ColumnDefinition("scanpickingpixels", global::Meldanix.Data.DataType.INTEGER);
      col17.Property = "_scanpickingpixels";
      col17.IsPrimary = false;
      col17.IsIdentity = false;
      col17.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col18 = new global::Meldanix.Data.ColumnDefinition("scanpickingrect", global::Meldanix.Data.DataType.INTEGER);
      col18.Property = "_scanpickingrect";
      col18.IsPrimary = false;
      col18.IsIdentity = false;
      col18.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col19 = new global::Meldanix.Data.ColumnDefinition("devicecache", global::Meldanix.Data.DataType.INTEGER);
      col19.Property = "_devicecache";
      col19.IsPrimary = false;
      col19.IsIdentity = false;
      col19.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col20 = new global::Meldanix.Data.ColumnDefinition("devicedeleteback", global::Meldanix.Data.DataType.INTEGER);
      col20.Property = "_devicedeleteback";
      col20.IsPrimary = false;
      col20.IsIdentity = false;
      col20.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col21 = new global::Meldanix.Data.ColumnDefinition("devdelbackchecked", global::Meldanix.Data.DataType.INTEGER);
      col21.Property = "_devdelbackchecked";
      col21.IsPrimary = false;
      col21.IsIdentity = false;
      col21.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col22 = new global::Meldanix.Data.ColumnDefinition("devdelbackenabled", global::Meldanix.Data.DataType.INTEGER);
      col22.Property = "_devdelbackenabled";
      col22.IsPrimary = false;
      col22.IsIdentity = false;
      col22.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col23 = new global::Meldanix.Data.ColumnDefinition("devicedeletefront", global::Meldanix.Data.DataType.INTEGER);
      col23.Property = "_devicedeletefront";
      col23.IsPrimary = false;
      col23.IsIdentity = false;
      col23.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col24 = new global::Meldanix.Data.ColumnDefinition("devdelfrntchecked", global::Meldanix.Data.DataType.INTEGER);
      col24.Property = "_devdelfrntchecked";
      col24.IsPrimary = false;
      col24.IsIdentity = false;
      col24.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col25 = new global::Meldanix.Data.ColumnDefinition("devdelfrntenabled", global::Meldanix.Data.DataType.INTEGER);
      col25.Property = "_devdelfrntenabled";
      col25.IsPrimary = false;
      col25.IsIdentity = false;
      col25.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col26 = new global::Meldanix.Data.ColumnDefinition("devicerotate", global::Meldanix.Data.DataType.INTEGER);
      col26.Property = "_devicerotate";
      col26.IsPrimary = false;
      col26.IsIdentity = false;
      col26.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col27 = new global::Meldanix.Data.ColumnDefinition("scancontinuous", global::Meldanix.Data.DataType.INTEGER);
      col27.Property = "_scancontinuous";
      col27.IsPrimary = false;
      col27.IsIdentity = false;
      col27.MaxNumKey = 0;
      // col28 is the last INTEGER definition before the CHAR group that begins with col29.
      global::Meldanix.Data.ColumnDefinition col28 = new global::Meldanix.Data.ColumnDefinition("scandirection", global::Meldanix.Data.DataType.INTEGER);
      col28.Property = "_scandirection";
      col28.IsPrimary = false;
      col28.IsIdentity = false;
      col28.MaxNumKey = 0;
      // The CHAR length is the third argument. It is 80 here and for slaveenginestr.
      global::Meldanix.Data.ColumnDefinition col29 = new global::Meldanix.Data.ColumnDefinition("masterenginestr", global::Meldanix.Data.DataType.CHAR, 80);
      // Property names _masterenginestr, the field that starts at the shared default string rather
      // than null.
      col29.Property = "_masterenginestr";
      col29.IsPrimary = false;
      col29.IsIdentity = false;
      col29.MaxNumKey = 0;
      // The 80-character length is given only in these constructor calls; the properties, handles
      // and constants carry no length, so a size change here reaches none of them.
      global::Meldanix.Data.ColumnDefinition col30 = new global::Meldanix.Data.ColumnDefinition("slaveenginestr", global::Meldanix.Data.DataType.CHAR, 80);
      col30.Property = "_slaveenginestr";
      col30.IsPrimary = false;
      col30.IsIdentity = false;
      col30.MaxNumKey = 0;
      // The scanmake and scanmodel columns are limited to 25 characters.
      global::Meldanix.Data.ColumnDefinition col31 = new global::Meldanix.Data.ColumnDefinition("scanmake", global::Meldanix.Data.DataType.CHAR, 25);
      col31.Property = "_scanmake";
      col31.IsPrimary = false;
      col31.IsIdentity = false;
      col31.MaxNumKey = 0;
      // scanmodel repeats scanmake's CHAR type and 25-character length, so make and model allow
      // the same width.
      global::Meldanix.Data.ColumnDefinition col32 = new global::Meldanix.Data.ColumnDefinition("scanmodel", global::Meldanix.Data.DataType.CHAR, 25);
      col32.Property = "_scanmodel";
      col32.IsPrimary = false;
      col32.IsIdentity = false;
      col32.MaxNumKey = 0;
      // col33 begins the back-side group; col33 to col39 are INTEGER columns built the same way as
      // col2 to col28.
      global::Meldanix.Data.ColumnDefinition col33 = new global::Meldanix.Data.ColumnDefinition("scanbackdevicerotate", global::Meldanix.Data.DataType.INTEGER);
      col33.Property = "_scanbackdevicerotate";
      col33.IsPrimary = false;
      col33.IsIdentity = false;
      col33.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col34 = new global::Meldanix.Data.ColumnDefinition("scanbackpickingbottom", global::Meldanix.Data.DataType.INTEGER);
      col34.Property = "_scanbackpickingbottom";
      col34.IsPrimary = false;
      col34.IsIdentity = false;
      col34.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col35 = new global::Meldanix.Data.ColumnDefinition("scanbackpickingleft", global::Meldanix.Data.DataType.INTEGER);
      col35.Property = "_scanbackpickingleft";
      col35.IsPrimary = false;
      col35.IsIdentity = false;
      col35.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col36 = new global::Meldanix.Data.ColumnDefinition("scanbackpickingright", global::Meldanix.Data.DataType.INTEGER);
      col36.Property = "_scanbackpickingright";
      col36.IsPrimary = false;
      col36.IsIdentity = false;
      col36.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col37 = new global::Meldanix.Data.ColumnDefinition("scanbackpickingtop", global::Meldanix.Data.DataType.INTEGER);
      col37.Property = "_scanbackpickingtop";
      col37.IsPrimary = false;
      col37.IsIdentity = false;
      col37.MaxNumKey = 0;
      global::Meldanix.Data.ColumnDefinition col38 = new global::Meldanix.Data.ColumnDefinition("scanbackpickingpixels", global::Meldanix.Data.DataType.INTEGER);
      col38.Property = "_scanbackpickingpixels";
      col38.IsPrimary = false;
      col38.IsIdentity = false;
      col38.MaxNumKey = 0;
      // col39 is the last definition, and it must also appear at the end of the array passed to
      // TableDefinition, or the column would exist only as an unused local.
      global::Meldanix.Data.ColumnDefinition col39 = new global::Meldanix.Data.ColumnDefinition("scanbackpickingrect", global::Meldanix.Data.DataType.INTEGER);
      col39.Property = "_scanbackpickingrect";
      col39.IsPrimary = false;
      col39.IsIdentity = false;
      col39.MaxNumKey = 0;
      // Unique index over scanformatnum alone, placed in the CONFIG space like the table. A
      // duplicate key is rejected at the index.
      global::Meldanix.Data.IndexDefinition index1 = new global::Meldanix.Data.IndexDefinition("scannersetup1", new global::Meldanix.Data.ColumnDefinition[] { col1 }, global::Meldanix.Data.DbSpace.CONFIG);
      // IsUnique is set after construction; the constructor call above only names the index, its
      // single column and its CONFIG space.
      index1.IsUnique = true;
      // The column array order sets the table's column order and matches Columns.All. The table
      // name must stay equal to TableName.
      return new global::Meldanix.Data.TableDefinition("scannersetup", new global::Meldanix.Data.ColumnDefinition[] { col1, col2, col3, col4, col5, col6, col7, col8, col9, col10, col11, col12, col13, col14, col15, col16, col17, col18, col19, col20, col21, col22, col23, col24, col25, col26, col27, col28, col29, col30, col31, col32, col33, col34, col35, col36, col37, col38, col39 }, new global::Meldanix.Data.IndexDefinition[] { index1}, global::Meldanix.Data.DbSpace.CONFIG, typeof(scannersetup), "dranerel");
    }

    /// <summary>
    /// The parameterless constructor lets the data layer create instances before mapping row values
    /// into them.
    /// </summary>
    public scannersetup()
    {
    }
  }
}
