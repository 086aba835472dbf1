/*
 * Defines a serializable record for a user account table: fifty private fields hold one row,
 * public properties expose them, and a static schema describes the table, its column widths and
 * five indexes. The schema is built once by initTableDef into a static field when the type is
 * first initialized. The nested Columns class then creates typed column objects from that shared
 * definition. InitializeColumns binds each field by reference to one of those column objects,
 * while writes through the properties go to setFieldIfDifferent on the base class. SetMaxnumKey
 * draws a usernum from KeyGenerator only while the field is still 0, and
 * UseNonStandardKeyGeneration returning false selects that key path.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;

namespace FenteLor
{
  #region Class useraccount: class to hold standard behavior for class

  /// <summary>
  /// Sealed and derived from DataObject; the four overrides below (GetTableDefinition,
  /// InitializeColumns, SetMaxnumKey, UseNonStandardKeyGeneration) supply what the base class needs
  /// for this one table. With Serializable, a serialized instance carries the values of its fifty
  /// private fields and nothing from the static members.
  /// </summary>
  [Serializable]
  public sealed class useraccount : DataObject
  {
    #region Private data members

    /// <summary>
    /// Primary key of the row. It is the single column of the unique index useraccount2 and the
    /// first column of useraccount6. The mapper writes it directly when a row is loaded, and
    /// SetMaxnumKey writes it through the property when a new key is drawn.
    /// </summary>
    private long _usernum;
    /// <summary>
    /// String fields start at the shared default string and DateTime fields at the shared default
    /// date, so a new record is never null. The long fields start at 0, and for usernum that 0
    /// means no key has been assigned.
    /// </summary>
    private string _username = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Stored as a long in an Integer column rather than in a DateTime column like lastlogon, so
    /// this class applies no date conversion to it and the number is read and written unchanged.
    /// The same holds for defprocessdate.
    /// </summary>
    private long _defaultdate;
    private long _disablelogin;
    private long _institution;
    private long _mainframeupdate;
    /// <summary>
    /// Bound to a Char column 13 wide. None of the string setters here check length against the
    /// widths declared in initTableDef, so a longer value reaches the mapper exactly as it was set;
    /// the same goes for usercode at 5 and userpassword at 20.
    /// </summary>
    private string _networkid = Common.Default.ONBASE_DEFAULT_STRING;
    private long _obrefresh;
    /// <summary>
    /// Its column is 5 wide, while longusercode is a separate column 20 wide; setting one property
    /// leaves the other as it was, since no member of this class copies between them.
    /// </summary>
    private string _usercode = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// This field, longpassword and encryptedpassword are independent columns. No member of this
    /// class derives one from another, so changing one leaves the other two as they were.
    /// </summary>
    private string _userpassword = Common.Default.ONBASE_DEFAULT_STRING;
    private long _userpref1;
    private long _userpref2;
    private long _autodisplaywin;
    private long _helpwindowtype;
    private long _helpwindowloc;
    /// <summary>
    /// Counter held as a long. Nothing in this class increments, resets or bounds it, so the value
    /// is whatever a caller assigns or the loaded row holds. The same applies to badpincount.
    /// </summary>
    private long _badlogincount;
    private string _encryptedpassword = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// DateTime is a value type, so this field can never be null; an unset value shows up as the
    /// shared default date, the same for every DateTime field here.
    /// </summary>
    private System.DateTime _lastlogon = Common.Default.ONBASE_DEFAULT_DATETIME;
    private System.DateTime _lastpwchange = Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _defprintformatnum;
    private string _realname = Common.Default.ONBASE_DEFAULT_STRING;
    private long _licenseflag;
    private string _longusercode = Common.Default.ONBASE_DEFAULT_STRING;
    private string _longpassword = Common.Default.ONBASE_DEFAULT_STRING;
    private long _primaryusergroup;
    private long _userpref3;
    private long _defprocessdate;
    private long _qapercent;
    private string _emailaddress = Common.Default.ONBASE_DEFAULT_STRING;
    private string _phonenumber = Common.Default.ONBASE_DEFAULT_STRING;
    private string _cellnumber = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// The lockout time and lockoutreason are separate columns; nothing here keeps them consistent,
    /// so setting one leaves the other unchanged.
    /// </summary>
    private System.DateTime _lockouttime = Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _lockoutreason;
    /// <summary>
    /// usertype is part of three of the five indexes: alone in useraccount3, after username in
    /// useraccount4 and after securityid in useraccount5.
    /// </summary>
    private long _usertype;
    /// <summary>
    /// Char 255. The PIN has its own counter, change and entry times, crypto type and
    /// initialization vector fields further down; like the password fields they are independent
    /// columns with no link enforced here.
    /// </summary>
    private string _pinhash = Common.Default.ONBASE_DEFAULT_STRING;
    private System.DateTime _pinlastchanged = Common.Default.ONBASE_DEFAULT_DATETIME;
    private System.DateTime _pinlastentered = Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _badpincount;
    /// <summary>
    /// A single long stored in an Integer column; this class gives no meaning to individual values
    /// or bits and accepts any long.
    /// </summary>
    private long _flags;
    private long _pswdencrypttype;
    private long _obuniqueid;
    /// <summary>
    /// Leading column of useraccount5, paired with usertype. That index is not unique, so the
    /// schema here lets two accounts hold the same securityid.
    /// </summary>
    private string _securityid = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Separate column from licenseflag; the two longs are stored independently and neither is
    /// derived from the other.
    /// </summary>
    private long _licenseflag2;
    private System.DateTime _expiredate = Common.Default.ONBASE_DEFAULT_DATETIME;
    /// <summary>
    /// One of four userpref longs, each its own Integer column; this class assigns no meaning to
    /// their values.
    /// </summary>
    private long _userpref4;
    private long _lcid;
    /// <summary>
    /// Char 255, held as a plain string; this class does no encoding or decoding of its contents.
    /// </summary>
    private string _initvectordata = Common.Default.ONBASE_DEFAULT_STRING;
    private long _pincryptotype;
    private string _pininitvectordata = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Last column, at position 49 in the definition array. A new column appended after it keeps
    /// positions 0 to 49 unchanged, so the index definitions that use positions 0, 1, 20, 33 and 41
    /// still point at the same columns.
    /// </summary>
    private long _ianatznum;

    #endregion

    #region Class methods

    /// <summary>
    /// Every instance returns the same shared definition that was built once per process.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
        // The static field is set by its initializer before this method can run, because any
        // access to a static field of the class first runs the type's static initialization. If
        // initTableDef throws, that initialization fails with a TypeInitializationException and
        // every later use of the type fails the same way.
        return _tableDef;
    }

    /// <summary>
    /// The action passed to the builder closes over this instance, so each MapColumn call binds a
    /// field of the object whose InitializeColumns was called. The column argument comes from the
    /// nested Columns class, whose first use runs its initializers against the shared table
    /// definition.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each field is bound by ref to its column, so the mapper reads and writes the private
      // fields directly without using the property setters. Values loaded this way are not
      // recorded as changes. Every column defined in initTableDef needs a line here, or that
      // column is never loaded into or saved from this object.
      builder.SetMapAction
        (
          objectMapper =>
          {
            // Field type follows column type throughout: the long fields pair with IntegerColumn,
            // the string fields with CharColumn and the DateTime fields with DateTimeColumn. The
            // calls run in the same order as the column definitions in initTableDef, usernum first
            // and ianatznum last.
            objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
            objectMapper.MapColumn(ref _username, Columns.USERNAME);
            objectMapper.MapColumn(ref _defaultdate, Columns.DEFAULTDATE);
            objectMapper.MapColumn(ref _disablelogin, Columns.DISABLELOGIN);
            objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
            objectMapper.MapColumn(ref _mainframeupdate, Columns.MAINFRAMEUPDATE);
            objectMapper.MapColumn(ref _networkid, Columns.NETWORKID);
            objectMapper.MapColumn(ref _obrefresh, Columns.OBREFRESH);
            objectMapper.MapColumn(ref _usercode, Columns.USERCODE);
            objectMapper.MapColumn(ref _userpassword, Columns.USERPASSWORD);
            objectMapper.MapColumn(ref _userpref1, Columns.USERPREF1);
            objectMapper.MapColumn(ref _userpref2, Columns.USERPREF2);
            objectMapper.MapColumn(ref _autodisplaywin, Columns.AUTODISPLAYWIN);
            objectMapper.MapColumn(ref _helpwindowtype, Columns.HELPWINDOWTYPE);
            objectMapper.MapColumn(ref _helpwindowloc, Columns.HELPWINDOWLOC);
            objectMapper.MapColumn(ref _badlogincount, Columns.BADLOGINCOUNT);
            objectMapper.MapColumn(ref _encryptedpassword, Columns.ENCRYPTEDPASSWORD);
            // First of six DateTime bindings, with lastpwchange, lockouttime, pinlastchanged,
            // pinlastentered and expiredate; each goes to a DateTimeColumn.
            objectMapper.MapColumn(ref _lastlogon, Columns.LASTLOGON);
            objectMapper.MapColumn(ref _lastpwchange, Columns.LASTPWCHANGE);
            objectMapper.MapColumn(ref _defprintformatnum, Columns.DEFPRINTFORMATNUM);
            objectMapper.MapColumn(ref _realname, Columns.REALNAME);
            objectMapper.MapColumn(ref _licenseflag, Columns.LICENSEFLAG);
            objectMapper.MapColumn(ref _longusercode, Columns.LONGUSERCODE);
            objectMapper.MapColumn(ref _longpassword, Columns.LONGPASSWORD);
            objectMapper.MapColumn(ref _primaryusergroup, Columns.PRIMARYUSERGROUP);
            objectMapper.MapColumn(ref _userpref3, Columns.USERPREF3);
            objectMapper.MapColumn(ref _defprocessdate, Columns.DEFPROCESSDATE);
            objectMapper.MapColumn(ref _qapercent, Columns.QAPERCENT);
            objectMapper.MapColumn(ref _emailaddress, Columns.EMAILADDRESS);
            objectMapper.MapColumn(ref _phonenumber, Columns.PHONENUMBER);
            objectMapper.MapColumn(ref _cellnumber, Columns.CELLNUMBER);
            objectMapper.MapColumn(ref _lockouttime, Columns.LOCKOUTTIME);
            objectMapper.MapColumn(ref _lockoutreason, Columns.LOCKOUTREASON);
            objectMapper.MapColumn(ref _usertype, Columns.USERTYPE);
            objectMapper.MapColumn(ref _pinhash, Columns.PINHASH);
            objectMapper.MapColumn(ref _pinlastchanged, Columns.PINLASTCHANGED);
            objectMapper.MapColumn(ref _pinlastentered, Columns.PINLASTENTERED);
            objectMapper.MapColumn(ref _badpincount, Columns.BADPINCOUNT);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            objectMapper.MapColumn(ref _pswdencrypttype, Columns.PSWDENCRYPTTYPE);
            objectMapper.MapColumn(ref _obuniqueid, Columns.OBUNIQUEID);
            objectMapper.MapColumn(ref _securityid, Columns.SECURITYID);
            objectMapper.MapColumn(ref _licenseflag2, Columns.LICENSEFLAG2);
            objectMapper.MapColumn(ref _expiredate, Columns.EXPIREDATE);
            objectMapper.MapColumn(ref _userpref4, Columns.USERPREF4);
            objectMapper.MapColumn(ref _lcid, Columns.LCID);
            objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
            objectMapper.MapColumn(ref _pincryptotype, Columns.PINCRYPTOTYPE);
            objectMapper.MapColumn(ref _pininitvectordata, Columns.PININITVECTORDATA);
            // Fiftieth and last binding, matching the fifty entries in Columns.All and in the
            // definition array; a count mismatch between these three lists is not caught at
            // compile time.
            objectMapper.MapColumn(ref _ianatznum, Columns.IANATZNUM);
          }
        );
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Getters throughout return the backing field directly, so a value written by the mapper
    /// during a load is visible here at once, with no change recorded for it.
    /// </summary>
    public long usernum
    {
      get { return _usernum; }
      set
      {
        // Every setter goes through setFieldIfDifferent with the property's own name as a string.
        // Assigning an equal value records no change. The name must match the property name
        // exactly, or the change is recorded under the wrong name.
        setFieldIfDifferent<long>(ref _usernum, value, "usernum");
      }
    }

    /// <summary>
    /// Leading column of the non-unique index useraccount4, followed by usertype, so the schema
    /// allows two accounts with the same username.
    /// </summary>
    public string username
    {
      get { return _username; }
      set
      {
        setFieldIfDifferent<string>(ref _username, value, "username");
      }
    }

    public long defaultdate
    {
      get { return _defaultdate; }
      set
      {
        setFieldIfDifferent<long>(ref _defaultdate, value, "defaultdate");
      }
    }

    /// <summary>
    /// Held as a long, not a bool; the setter does not limit it to 0 and 1, so any long value is
    /// stored.
    /// </summary>
    public long disablelogin
    {
      get { return _disablelogin; }
      set
      {
        setFieldIfDifferent<long>(ref _disablelogin, value, "disablelogin");
      }
    }

    public long institution
    {
      get { return _institution; }
      set
      {
        setFieldIfDifferent<long>(ref _institution, value, "institution");
      }
    }

    public long mainframeupdate
    {
      get { return _mainframeupdate; }
      set
      {
        setFieldIfDifferent<long>(ref _mainframeupdate, value, "mainframeupdate");
      }
    }

    public string networkid
    {
      get { return _networkid; }
      set
      {
        setFieldIfDifferent<string>(ref _networkid, value, "networkid");
      }
    }

    public long obrefresh
    {
      get { return _obrefresh; }
      set
      {
        setFieldIfDifferent<long>(ref _obrefresh, value, "obrefresh");
      }
    }

    public string usercode
    {
      get { return _usercode; }
      set
      {
        setFieldIfDifferent<string>(ref _usercode, value, "usercode");
      }
    }

    /// <summary>
    /// The setter passes the value as given, including null; no trimming, hashing or width check
    /// happens in this class.
    /// </summary>
    public string userpassword
    {
      get { return _userpassword; }
      set
      {
        setFieldIfDifferent<string>(ref _userpassword, value, "userpassword");
      }
    }

    public long userpref1
    {
      get { return _userpref1; }
      set
      {
        setFieldIfDifferent<long>(ref _userpref1, value, "userpref1");
      }
    }

    public long userpref2
    {
      get { return _userpref2; }
      set
      {
        setFieldIfDifferent<long>(ref _userpref2, value, "userpref2");
      }
    }

    public long autodisplaywin
    {
      get { return _autodisplaywin; }
      set
      {
        setFieldIfDifferent<long>(ref _autodisplaywin, value, "autodisplaywin");
      }
    }

    public long helpwindowtype
    {
      get { return _helpwindowtype; }
      set
      {
        setFieldIfDifferent<long>(ref _helpwindowtype, value, "helpwindowtype");
      }
    }

    public long helpwindowloc
    {
      get { return _helpwindowloc; }
      set
      {
        setFieldIfDifferent<long>(ref _helpwindowloc, value, "helpwindowloc");
      }
    }

    public long badlogincount
    {
      get { return _badlogincount; }
      set
      {
        setFieldIfDifferent<long>(ref _badlogincount, value, "badlogincount");
      }
    }

    public string encryptedpassword
    {
      get { return _encryptedpassword; }
      set
      {
        setFieldIfDifferent<string>(ref _encryptedpassword, value, "encryptedpassword");
      }
    }

    public System.DateTime lastlogon
    {
      get { return _lastlogon; }
      set
      {
        setFieldIfDifferent<System.DateTime>(ref _lastlogon, value, "lastlogon");
      }
    }

    public System.DateTime lastpwchange
    {
      get { return _lastpwchange; }
      set
      {
        setFieldIfDifferent<System.DateTime>(ref _lastpwchange, value, "lastpwchange");
      }
    }

    public long defprintformatnum
    {
      get { return _defprintformatnum; }
      set
      {
        setFieldIfDifferent<long>(ref _defprintformatnum, value, "defprintformatnum");
      }
    }

    /// <summary>
    /// Second column of useraccount6, which leads with usernum. Since usernum alone is already
    /// unique, every usernum and realname pair in that index is unique too, even though
    /// useraccount6 is not marked unique.
    /// </summary>
    public string realname
    {
      get { return _realname; }
      set
      {
        setFieldIfDifferent<string>(ref _realname, value, "realname");
      }
    }

    public long licenseflag
    {
      get { return _licenseflag; }
      set
      {
        setFieldIfDifferent<long>(ref _licenseflag, value, "licenseflag");
      }
    }

    public string longusercode
    {
      get { return _longusercode; }
      set
      {
        setFieldIfDifferent<string>(ref _longusercode, value, "longusercode");
      }
    }

    public string longpassword
    {
      get { return _longpassword; }
      set
      {
        setFieldIfDifferent<string>(ref _longpassword, value, "longpassword");
      }
    }

    public long primaryusergroup
    {
      get { return _primaryusergroup; }
      set
      {
        setFieldIfDifferent<long>(ref _primaryusergroup, value, "primaryusergroup");
      }
    }

    public long userpref3
    {
      get { return _userpref3; }
      set
      {
        setFieldIfDifferent<long>(ref _userpref3, value, "userpref3");
      }
    }

    public long defprocessdate
    {
      get { return _defprocessdate; }
      set
      {
        setFieldIfDifferent<long>(ref _defprocessdate, value, "defprocessdate");
      }
    }

    /// <summary>
    /// Stored as an unbounded long; the setter enforces no range, so negative values or values
    /// above 100 are accepted.
    /// </summary>
    public long qapercent
    {
      get { return _qapercent; }
      set
      {
        setFieldIfDifferent<long>(ref _qapercent, value, "qapercent");
      }
    }

    public string emailaddress
    {
      get { return _emailaddress; }
      set
      {
        setFieldIfDifferent<string>(ref _emailaddress, value, "emailaddress");
      }
    }

    public string phonenumber
    {
      get { return _phonenumber; }
      set
      {
        setFieldIfDifferent<string>(ref _phonenumber, value, "phonenumber");
      }
    }

    public string cellnumber
    {
      get { return _cellnumber; }
      set
      {
        setFieldIfDifferent<string>(ref _cellnumber, value, "cellnumber");
      }
    }

    public System.DateTime lockouttime
    {
      get { return _lockouttime; }
      set
      {
        setFieldIfDifferent<System.DateTime>(ref _lockouttime, value, "lockouttime");
      }
    }

    public long lockoutreason
    {
      get { return _lockoutreason; }
      set
      {
        setFieldIfDifferent<long>(ref _lockoutreason, value, "lockoutreason");
      }
    }

    public long usertype
    {
      get { return _usertype; }
      set
      {
        setFieldIfDifferent<long>(ref _usertype, value, "usertype");
      }
    }

    public string pinhash
    {
      get { return _pinhash; }
      set
      {
        setFieldIfDifferent<string>(ref _pinhash, value, "pinhash");
      }
    }

    public System.DateTime pinlastchanged
    {
      get { return _pinlastchanged; }
      set
      {
        setFieldIfDifferent<System.DateTime>(ref _pinlastchanged, value, "pinlastchanged");
      }
    }

    public System.DateTime pinlastentered
    {
      get { return _pinlastentered; }
      set
      {
        setFieldIfDifferent<System.DateTime>(ref _pinlastentered, value, "pinlastentered");
      }
    }

    public long badpincount
    {
      get { return _badpincount; }
      set
      {
        setFieldIfDifferent<long>(ref _badpincount, value, "badpincount");
      }
    }

    public long flags
    {
      get { return _flags; }
      set
      {
        setFieldIfDifferent<long>(ref _flags, value, "flags");
      }
    }

    public long pswdencrypttype
    {
      get { return _pswdencrypttype; }
      set
      {
        setFieldIfDifferent<long>(ref _pswdencrypttype, value, "pswdencrypttype");
      }
    }

    public long obuniqueid
    {
      get { return _obuniqueid; }
      set
      {
        setFieldIfDifferent<long>(ref _obuniqueid, value, "obuniqueid");
      }
    }

    public string securityid
    {
      get { return _securityid; }
      set
      {
        setFieldIfDifferent<string>(ref _securityid, value, "securityid");
      }
    }

    public long licenseflag2
    {
      get { return _licenseflag2; }
      set
      {
        setFieldIfDifferent<long>(ref _licenseflag2, value, "licenseflag2");
      }
    }

    /// <summary>
    /// Like the other DateTime properties it accepts any DateTime value; no comparison with
    /// lastlogon or the current time is made here.
    /// </summary>
    public System.DateTime expiredate
    {
      get { return _expiredate; }
      set
      {
        setFieldIfDifferent<System.DateTime>(ref _expiredate, value, "expiredate");
      }
    }

    public long userpref4
    {
      get { return _userpref4; }
      set
      {
        setFieldIfDifferent<long>(ref _userpref4, value, "userpref4");
      }
    }

    public long lcid
    {
      get { return _lcid; }
      set
      {
        setFieldIfDifferent<long>(ref _lcid, value, "lcid");
      }
    }

    public string initvectordata
    {
      get { return _initvectordata; }
      set
      {
        setFieldIfDifferent<string>(ref _initvectordata, value, "initvectordata");
      }
    }

    public long pincryptotype
    {
      get { return _pincryptotype; }
      set
      {
        setFieldIfDifferent<long>(ref _pincryptotype, value, "pincryptotype");
      }
    }

    public string pininitvectordata
    {
      get { return _pininitvectordata; }
      set
      {
        setFieldIfDifferent<string>(ref _pininitvectordata, value, "pininitvectordata");
      }
    }

    public long ianatznum
    {
      get { return _ianatznum; }
      set
      {
        setFieldIfDifferent<long>(ref _ianatznum, value, "ianatznum");
      }
    }


    #endregion

    #region Constructors

    /// <summary>
    /// A new instance carries only the field initializer values: the shared default for strings and
    /// dates and 0 for every long. Because usernum starts at 0, SetMaxnumKey on a fresh instance
    /// will draw a key.
    /// </summary>
    public useraccount()
    {
    }

    #endregion

    #region Private class data members and initialization

    /// <summary>
    /// Both the table and all its indexes are placed in this space.
    /// </summary>
    private const DbSpace TableSpace = (DbSpace)8;

    /// <summary>
    /// Null until TableName is first read; after that it holds the class name and is never reset.
    /// </summary>
    private static string _tableName;
    /// <summary>
    /// NonSerialized has no effect on a static field, because static state is never part of a
    /// serialized instance. Each process rebuilds the definition through initTableDef.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    #endregion

    #region Public static data members

    /// <summary>
    /// Computed lazily from the class name. Two threads can both see null and both assign it, which
    /// is harmless because both write the same value.
    /// </summary>
    public static string TableName
    {
      get
      {
        // Worked value: typeof(useraccount).Name is "useraccount", because Type.Name gives the
        // simple name without the namespace, so the cached string currently matches the literal
        // passed to TableDefinition.
        if (_tableName == null)
          _tableName = typeof(useraccount).Name;

        // Returns the cached name; after the first call no reflection happens.
        return _tableName;
      }
    }

    #endregion

    #region Column object definitions

    /// <summary>
    /// Static class of typed column objects, one per table column, each created from the shared
    /// _tableDef by its column name. Code such as InitializeColumns refers to these objects instead
    /// of to raw name strings.
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// These fields read _tableDef, so they depend on the outer class's static initializer having
      /// run. Touching Columns first makes the runtime initialize useraccount, which builds
      /// _tableDef before these fields read it.
      /// </summary>
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
      /// <summary>
      /// The column class follows the DataType given in initTableDef: Char columns become
      /// CharColumn, Integer columns IntegerColumn and DateTime columns DateTimeColumn. The generic
      /// argument and the DataType are written separately, so the compiler cannot check that they
      /// agree.
      /// </summary>
      public static readonly CharColumn USERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.USERNAME, _tableDef);
      public static readonly IntegerColumn DEFAULTDATE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DEFAULTDATE, _tableDef);
      public static readonly IntegerColumn DISABLELOGIN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DISABLELOGIN, _tableDef);
      public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INSTITUTION, _tableDef);
      public static readonly IntegerColumn MAINFRAMEUPDATE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAINFRAMEUPDATE, _tableDef);
      public static readonly CharColumn NETWORKID = DatabaseColumn.Create<CharColumn>(ColumnNames.NETWORKID, _tableDef);
      public static readonly IntegerColumn OBREFRESH = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBREFRESH, _tableDef);
      public static readonly CharColumn USERCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.USERCODE, _tableDef);
      public static readonly CharColumn USERPASSWORD = DatabaseColumn.Create<CharColumn>(ColumnNames.USERPASSWORD, _tableDef);
      public static readonly IntegerColumn USERPREF1 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERPREF1, _tableDef);
      public static readonly IntegerColumn USERPREF2 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERPREF2, _tableDef);
      public static readonly IntegerColumn AUTODISPLAYWIN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AUTODISPLAYWIN, _tableDef);
      public static readonly IntegerColumn HELPWINDOWTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HELPWINDOWTYPE, _tableDef);
      public static readonly IntegerColumn HELPWINDOWLOC = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HELPWINDOWLOC, _tableDef);
      public static readonly IntegerColumn BADLOGINCOUNT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BADLOGINCOUNT, _tableDef);
      public static readonly CharColumn ENCRYPTEDPASSWORD = DatabaseColumn.Create<CharColumn>(ColumnNames.ENCRYPTEDPASSWORD, _tableDef);
      public static readonly DateTimeColumn LASTLOGON = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTLOGON, _tableDef);
      public static readonly DateTimeColumn LASTPWCHANGE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTPWCHANGE, _tableDef);
      public static readonly IntegerColumn DEFPRINTFORMATNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DEFPRINTFORMATNUM, _tableDef);
      public static readonly CharColumn REALNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.REALNAME, _tableDef);
      public static readonly IntegerColumn LICENSEFLAG = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LICENSEFLAG, _tableDef);
      public static readonly CharColumn LONGUSERCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.LONGUSERCODE, _tableDef);
      public static readonly CharColumn LONGPASSWORD = DatabaseColumn.Create<CharColumn>(ColumnNames.LONGPASSWORD, _tableDef);
      public static readonly IntegerColumn PRIMARYUSERGROUP = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRIMARYUSERGROUP, _tableDef);
      public static readonly IntegerColumn USERPREF3 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERPREF3, _tableDef);
      public static readonly IntegerColumn DEFPROCESSDATE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DEFPROCESSDATE, _tableDef);
      public static readonly IntegerColumn QAPERCENT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.QAPERCENT, _tableDef);
      public static readonly CharColumn EMAILADDRESS = DatabaseColumn.Create<CharColumn>(ColumnNames.EMAILADDRESS, _tableDef);
      public static readonly CharColumn PHONENUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.PHONENUMBER, _tableDef);
      public static readonly CharColumn CELLNUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.CELLNUMBER, _tableDef);
      public static readonly DateTimeColumn LOCKOUTTIME = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LOCKOUTTIME, _tableDef);
      public static readonly IntegerColumn LOCKOUTREASON = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LOCKOUTREASON, _tableDef);
      public static readonly IntegerColumn USERTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERTYPE, _tableDef);
      public static readonly CharColumn PINHASH = DatabaseColumn.Create<CharColumn>(ColumnNames.PINHASH, _tableDef);
      public static readonly DateTimeColumn PINLASTCHANGED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.PINLASTCHANGED, _tableDef);
      public static readonly DateTimeColumn PINLASTENTERED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.PINLASTENTERED, _tableDef);
      public static readonly IntegerColumn BADPINCOUNT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BADPINCOUNT, _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
      public static readonly IntegerColumn PSWDENCRYPTTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PSWDENCRYPTTYPE, _tableDef);
      public static readonly IntegerColumn OBUNIQUEID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBUNIQUEID, _tableDef);
      public static readonly CharColumn SECURITYID = DatabaseColumn.Create<CharColumn>(ColumnNames.SECURITYID, _tableDef);
      public static readonly IntegerColumn LICENSEFLAG2 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LICENSEFLAG2, _tableDef);
      public static readonly DateTimeColumn EXPIREDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.EXPIREDATE, _tableDef);
      public static readonly IntegerColumn USERPREF4 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERPREF4, _tableDef);
      public static readonly IntegerColumn LCID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LCID, _tableDef);
      public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>(ColumnNames.INITVECTORDATA, _tableDef);
      public static readonly IntegerColumn PINCRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PINCRYPTOTYPE, _tableDef);
      public static readonly CharColumn PININITVECTORDATA = DatabaseColumn.Create<CharColumn>(ColumnNames.PININITVECTORDATA, _tableDef);
      /// <summary>
      /// Static field initializers run in textual order, so All, declared below, sees every column
      /// already created. A column field declared after All would enter the list as null.
      /// </summary>
      public static readonly IntegerColumn IANATZNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IANATZNUM, _tableDef);
      /// <summary>
      /// Holds every column in the same order as the column definitions in initTableDef. A new
      /// column must be added here as well as to Columns, ColumnNames, the map action and
      /// initTableDef.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create
        (
          new List<DatabaseColumn>
          {
            USERNUM,
            USERNAME,
            DEFAULTDATE,
            DISABLELOGIN,
            INSTITUTION,
            MAINFRAMEUPDATE,
            NETWORKID,
            OBREFRESH,
            USERCODE,
            USERPASSWORD,
            USERPREF1,
            USERPREF2,
            AUTODISPLAYWIN,
            HELPWINDOWTYPE,
            HELPWINDOWLOC,
            BADLOGINCOUNT,
            ENCRYPTEDPASSWORD,
            LASTLOGON,
            LASTPWCHANGE,
            DEFPRINTFORMATNUM,
            REALNAME,
            LICENSEFLAG,
            LONGUSERCODE,
            LONGPASSWORD,
            PRIMARYUSERGROUP,
            USERPREF3,
            DEFPROCESSDATE,
            QAPERCENT,
            EMAILADDRESS,
            PHONENUMBER,
            CELLNUMBER,
            LOCKOUTTIME,
            LOCKOUTREASON,
            USERTYPE,
            PINHASH,
            PINLASTCHANGED,
            PINLASTENTERED,
            BADPINCOUNT,
            FLAGS,
            PSWDENCRYPTTYPE,
            OBUNIQUEID,
            SECURITYID,
            LICENSEFLAG2,
            EXPIREDATE,
            USERPREF4,
            LCID,
            INITVECTORDATA,
            PINCRYPTOTYPE,
            PININITVECTORDATA,
            IANATZNUM,
          }
        );
    }

    /// <summary>
    /// These are compile-time constants, so reading them runs no static initialization; that is why
    /// initTableDef can use them while _tableDef is still being built. Callers compiled against
    /// them keep the inlined string, so a renamed constant value reaches other assemblies only when
    /// they are recompiled.
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>
      /// These strings are the database column names. Each must match the name used in its
      /// ColumnDefinition and the property string passed to setFieldIfDifferent, because all three
      /// are spelled the same.
      /// </summary>
      public const string USERNUM = "usernum";
      public const string USERNAME = "username";
      public const string DEFAULTDATE = "defaultdate";
      public const string DISABLELOGIN = "disablelogin";
      public const string INSTITUTION = "institution";
      public const string MAINFRAMEUPDATE = "mainframeupdate";
      public const string NETWORKID = "networkid";
      public const string OBREFRESH = "obrefresh";
      public const string USERCODE = "usercode";
      public const string USERPASSWORD = "userpassword";
      public const string USERPREF1 = "userpref1";
      public const string USERPREF2 = "userpref2";
      public const string AUTODISPLAYWIN = "autodisplaywin";
      public const string HELPWINDOWTYPE = "helpwindowtype";
      public const string HELPWINDOWLOC = "helpwindowloc";
      public const string BADLOGINCOUNT = "badlogincount";
      public const string ENCRYPTEDPASSWORD = "encryptedpassword";
      public const string LASTLOGON = "lastlogon";
      public const string LASTPWCHANGE = "lastpwchange";
      public const string DEFPRINTFORMATNUM = "defprintformatnum";
      public const string REALNAME = "realname";
      public const string LICENSEFLAG = "licenseflag";
      public const string LONGUSERCODE = "longusercode";
      public const string LONGPASSWORD = "longpassword";
      public const string PRIMARYUSERGROUP = "primaryusergroup";
      public const string USERPREF3 = "userpref3";
      public const string DEFPROCESSDATE = "defprocessdate";
      public const string QAPERCENT = "qapercent";
      public const string EMAILADDRESS = "emailaddress";
      public const string PHONENUMBER = "phonenumber";
      public const string CELLNUMBER = "cellnumber";
      public const string LOCKOUTTIME = "lockouttime";
      public const string LOCKOUTREASON = "lockoutreason";
      public const string USERTYPE = "usertype";
      public const string PINHASH = "pinhash";
      public const string PINLASTCHANGED = "pinlastchanged";
      public const string PINLASTENTERED = "pinlastentered";
      public const string BADPINCOUNT = "badpincount";
      public const string FLAGS = "flags";
      public const string PSWDENCRYPTTYPE = "pswdencrypttype";
      public const string OBUNIQUEID = "obuniqueid";
      public const string SECURITYID = "securityid";
      public const string LICENSEFLAG2 = "licenseflag2";
      public const string EXPIREDATE = "expiredate";
      public const string USERPREF4 = "userpref4";
      public const string LCID = "lcid";
      public const string INITVECTORDATA = "initvectordata";
      public const string PINCRYPTOTYPE = "pincryptotype";
      public const string PININITVECTORDATA = "pininitvectordata";
      public const string IANATZNUM = "ianatznum";
    }
    #endregion
    #region Schema

    /// <summary>
    /// Builds the whole schema: fifty column definitions, five indexes over them and the table
    /// itself placed in TableSpace. It runs once through the static initializer of _tableDef; any
    /// further call builds a new, separate TableDefinition that the Columns objects are not bound
    /// to. It reads only ColumnNames constants and the TableSpace constant, never Columns, so it
    /// needs no other static state to be ready.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      // Each definition names its backing field as a string in Property, such as "_usernum";
      // renaming a private field without editing that string breaks the link, and the compiler
      // will not notice. Char columns carry a width as the third argument, for example 75 for
      // username, 13 for networkid and 5 for usercode; Integer and DateTime columns take none.
      // Only usernum has IsPrimary true and a nonzero MaxNumKey.
      var columns = new ColumnDefinition[]
      {
        new ColumnDefinition(ColumnNames.USERNUM, DataType.Integer)
        {
          // usernum is the only primary-key column, and it is not an identity column. Its value
          // comes from SetMaxnumKey, not from the database.
          Property = "_usernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 2
        },
        new ColumnDefinition(ColumnNames.USERNAME, DataType.Char, 75)
        {
          Property = "_username", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.DEFAULTDATE, DataType.Integer)
        {
          Property = "_defaultdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.DISABLELOGIN, DataType.Integer)
        {
          Property = "_disablelogin", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.INSTITUTION, DataType.Integer)
        {
          Property = "_institution", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.MAINFRAMEUPDATE, DataType.Integer)
        {
          Property = "_mainframeupdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.NETWORKID, DataType.Char, 13)
        {
          Property = "_networkid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.OBREFRESH, DataType.Integer)
        {
          Property = "_obrefresh", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.USERCODE, DataType.Char, 5)
        {
          Property = "_usercode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.USERPASSWORD, DataType.Char, 20)
        {
          Property = "_userpassword", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.USERPREF1, DataType.Integer)
        {
          Property = "_userpref1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.USERPREF2, DataType.Integer)
        {
          Property = "_userpref2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.AUTODISPLAYWIN, DataType.Integer)
        {
          Property = "_autodisplaywin", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.HELPWINDOWTYPE, DataType.Integer)
        {
          Property = "_helpwindowtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.HELPWINDOWLOC, DataType.Integer)
        {
          Property = "_helpwindowloc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.BADLOGINCOUNT, DataType.Integer)
        {
          Property = "_badlogincount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.ENCRYPTEDPASSWORD, DataType.Char, 255)
        {
          Property = "_encryptedpassword", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.LASTLOGON, DataType.DateTime)
        {
          Property = "_lastlogon", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.LASTPWCHANGE, DataType.DateTime)
        {
          Property = "_lastpwchange", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.DEFPRINTFORMATNUM, DataType.Integer)
        {
          Property = "_defprintformatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.REALNAME, DataType.Char, 100)
        {
          Property = "_realname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.LICENSEFLAG, DataType.Integer)
        {
          Property = "_licenseflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.LONGUSERCODE, DataType.Char, 20)
        {
          Property = "_longusercode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.LONGPASSWORD, DataType.Char, 20)
        {
          Property = "_longpassword", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.PRIMARYUSERGROUP, DataType.Integer)
        {
          Property = "_primaryusergroup", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.USERPREF3, DataType.Integer)
        {
          Property = "_userpref3", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.DEFPROCESSDATE, DataType.Integer)
        {
          Property = "_defprocessdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.QAPERCENT, DataType.Integer)
        {
          Property = "_qapercent", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.EMAILADDRESS, DataType.Char, 255)
        {
          Property = "_emailaddress", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.PHONENUMBER, DataType.Char, 32)
        {
          Property = "_phonenumber", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.CELLNUMBER, DataType.Char, 15)
        {
          Property = "_cellnumber", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.LOCKOUTTIME, DataType.DateTime)
        {
          Property = "_lockouttime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.LOCKOUTREASON, DataType.Integer)
        {
          Property = "_lockoutreason", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.USERTYPE, DataType.Integer)
        {
          Property = "_usertype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.PINHASH, DataType.Char, 255)
        {
          Property = "_pinhash", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.PINLASTCHANGED, DataType.DateTime)
        {
          Property = "_pinlastchanged", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.PINLASTENTERED, DataType.DateTime)
        {
          Property = "_pinlastentered", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.BADPINCOUNT, DataType.Integer)
        {
          Property = "_badpincount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer)
        {
          Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.PSWDENCRYPTTYPE, DataType.Integer)
        {
          Property = "_pswdencrypttype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.OBUNIQUEID, DataType.Integer)
        {
          Property = "_obuniqueid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.SECURITYID, DataType.Char, 255)
        {
          Property = "_securityid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.LICENSEFLAG2, DataType.Integer)
        {
          Property = "_licenseflag2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.EXPIREDATE, DataType.DateTime)
        {
          Property = "_expiredate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.USERPREF4, DataType.Integer)
        {
          Property = "_userpref4", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.LCID, DataType.Integer)
        {
          Property = "_lcid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.INITVECTORDATA, DataType.Char, 255)
        {
          Property = "_initvectordata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.PINCRYPTOTYPE, DataType.Integer)
        {
          Property = "_pincryptotype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.PININITVECTORDATA, DataType.Char, 255)
        {
          Property = "_pininitvectordata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition(ColumnNames.IANATZNUM, DataType.Integer)
        {
          Property = "_ianatznum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
      };

      // Indexes refer to columns by position in the array above, so inserting, removing or
      // reordering a column definition silently changes which columns are indexed. With the
      // current order, 0 is usernum, 1 is username, 20 is realname, 33 is usertype and 41 is
      // securityid.
      var indexes = new IndexDefinition[]
      {
        new IndexDefinition("useraccount2", new ColumnDefinition[] { columns[0] }, TableSpace)
        {
          // Only the index on usernum is unique. The indexes on usertype, username, securityid and
          // realname allow duplicate values.
          IsUnique = true
        },
        new IndexDefinition("useraccount3", new ColumnDefinition[] { columns[33] }, TableSpace),
        new IndexDefinition("useraccount4", new ColumnDefinition[] { columns[1], columns[33] }, TableSpace),
        new IndexDefinition("useraccount5", new ColumnDefinition[] { columns[41], columns[33] }, TableSpace),
        new IndexDefinition("useraccount6", new ColumnDefinition[] { columns[0], columns[20] }, TableSpace),
      };

      // The table name passed here is the literal "useraccount", while the TableName property is
      // derived from the class name; renaming the class changes one and not the other.
      return new TableDefinition("useraccount", columns, indexes, TableSpace, typeof(useraccount), "dranerel");
    }

    #endregion

    #region Implementation of abstract methods
    #region SetMaxnumKey

    /// <summary>
    /// Assigns a key only while usernum is still 0. A record that already has a number keeps it, so
    /// calling this again on a saved record draws no new key. A caller that sets usernum by hand
    /// bypasses the generator, and nothing here checks that value for uniqueness.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Zero is the unset marker. A stored account whose number really is 0 would be given a new
      // key.
      if (this.usernum == 0)
      {
        // The generator is called with the data source name, so keys are drawn per data source.
        // The same record saved to two sources can receive different numbers.
        // This goes through the property setter, not the field, so the new key is marked as a
        // change and is written on save.
        this.usernum = (long)KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UserAccount);
      }
    }

    #endregion
    #region UseNonStandardKeyGeneration

    /// <summary>
    /// Returning false means this record uses the standard key path, which calls SetMaxnumKey.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      // A constant false, the same for every instance whatever its field values.
      get { return false; }
    }

    #endregion
    #endregion
  }
  #endregion
}
