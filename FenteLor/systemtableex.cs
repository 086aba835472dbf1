/*
 * Maps one row of the "systemtableex" table to a sealed Meldanix.Data.DataObject with 34 columns,
 * 27 holding long values and 7 holding strings. The type's static initialization calls
 * initTableDef once and stores the resulting table layout in the static _tableDef.
 * GetTableDefinition hands that layout to the base class, and every entry in the nested Columns
 * class is created against it. Values move between the database and the private fields through the
 * delegate that InitializeColumns registers, which binds each field by reference to its Columns
 * entry. Callers read through plain getters and write through setFieldIfDifferent. Because Columns
 * reads _tableDef, initTableDef must not touch Columns, or Columns would be built while _tableDef
 * is still null.
 */
namespace FenteLor {
    using System;
    using FenteLor;
    using Meldanix.Data;
    
    
    /// <summary>
    /// Instances can be serialized by the runtime serializer. Only the instance fields are written
    /// to the stream. Static members such as _tableDef and _tableName belong to the type and are
    /// set up again in the receiving process by this class's own static code.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class systemtableex : Meldanix.Data.DataObject {
        /// <summary>
        /// Backing store for the mailmaxattachsize property and column. Like every long field here,
        /// it starts at 0 and is changed only by its property setter or by the map action in
        /// InitializeColumns, which takes it by reference.
        /// </summary>
        private long _mailmaxattachsize;
        
        /// <summary>
        /// Backing store for the "flags" column, the first of five columns named flags through
        /// flags5. Each is a separate long, so a value written to one never shows up in another.
        /// </summary>
        private long _flags;
        
        /// <summary>
        /// Third field in declaration order. It is therefore columns[2] in initTableDef and the
        /// third entry of Columns.All; that shared order is kept for every column.
        /// </summary>
        private long _loginitemnum;
        
        private long _workweekflags;
        
        /// <summary>
        /// Holds the dateformat column as a raw number. Nothing in this class turns it into a
        /// format.
        /// </summary>
        private long _dateformat;
        
        private long _dateseparator;
        
        private long _verityversion;
        
        private long _severityflag;
        
        private long _defusertmplnum;
        
        private long _ugcopyflags;
        
        private long _flags2;
        
        private long _autoauthflags;
        
        private long _dtgapplydefault;
        
        /// <summary>
        /// Every string field starts at FenteLor.Common.Default.ONBASE_DEFAULT_STRING rather than
        /// null. An object that was created but never loaded therefore already holds that shared
        /// default in all seven string columns.
        /// </summary>
        private string _internalcustid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Holds the licensehash column, which initTableDef defines as Character with length 255.
        /// The field itself places no limit on length.
        /// </summary>
        private string _licensehash = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _loglocale;
        
        private long _pswdpolicynum;
        
        /// <summary>
        /// Holds the keypart column, which initTableDef defines as Character with a maximum length
        /// of 25. Nothing in this class enforces that length on the field.
        /// </summary>
        private string _keypart = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Long column that comes right after keypart in every list in this class: the fields,
        /// Columns, All, ColumnNames, the map action and columns[18].
        /// </summary>
        private long _kekflags;
        
        private long _flags3;
        
        private long _flags4;
        
        /// <summary>
        /// Holds adusernameattr, the other character column besides keypart that is defined with
        /// length 25.
        /// </summary>
        private string _adusernameattr = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _pinpolicynum;
        
        /// <summary>
        /// Holds encsysid, one of four character columns defined with length 255.
        /// </summary>
        private string _encsysid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _deftextencoding;
        
        private long _svcacctpolicynum;
        
        private long _pswdcompat;
        
        /// <summary>
        /// captchasitekey and captchasecret are two separate character columns, each defined with
        /// length 255, and each has its own property and mapping.
        /// </summary>
        private string _captchasitekey = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _captchasecret = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _idfileencoding;

        /// <summary>
        /// Backing store for adhocimportsizelimit, mapped to columns[30] in initTableDef.
        /// </summary>
        private long _adhocimportsizelimit;

        private long _flags5;

        private long _updatefileflag1;

        /// <summary>
        /// Last field. updatefileflag1 and updatefileflag2 are two independent columns, each with
        /// its own property, Columns entry and ColumnNames constant.
        /// </summary>
        private long _updatefileflag2;

        /// <summary>
        /// Typed column handles used by the map action in InitializeColumns. Each entry is created
        /// from its column name plus the shared _tableDef. The first use of Columns therefore
        /// forces systemtableex's static initialization, and so initTableDef, to run before the
        /// entry is built.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The name passed here must equal the name given to columns[0] in initTableDef and the
            /// matching ColumnNames constant. These are three separate literals, so renaming a
            /// column means changing all of them.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn MAILMAXATTACHSIZE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mailmaxattachsize", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn LOGINITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("loginitemnum", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn WORKWEEKFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("workweekflags", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn DATEFORMAT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dateformat", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn DATESEPARATOR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dateseparator", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn VERITYVERSION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("verityversion", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn SEVERITYFLAG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("severityflag", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn DEFUSERTMPLNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("defusertmplnum", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn UGCOPYFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ugcopyflags", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn FLAGS2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags2", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn AUTOAUTHFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("autoauthflags", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn DTGAPPLYDEFAULT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dtgapplydefault", FenteLor.systemtableex._tableDef);

            /// <summary>
            /// This is the first character column. String fields get a CharColumn and long fields
            /// get an IntegerColumn, matching the Character or Longint type given to the same name
            /// in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn INTERNALCUSTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("internalcustid", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.CharColumn LICENSEHASH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("licensehash", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn LOGLOCALE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("loglocale", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn PSWDPOLICYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("pswdpolicynum", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.CharColumn KEYPART = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("keypart", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn KEKFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("kekflags", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn FLAGS3 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags3", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn FLAGS4 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags4", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.CharColumn ADUSERNAMEATTR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("adusernameattr", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn PINPOLICYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("pinpolicynum", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.CharColumn ENCSYSID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("encsysid", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn DEFTEXTENCODING = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("deftextencoding", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn SVCACCTPOLICYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("svcacctpolicynum", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn PSWDCOMPAT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("pswdcompat", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.CharColumn CAPTCHASITEKEY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("captchasitekey", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.CharColumn CAPTCHASECRET = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("captchasecret", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn IDFILEENCODING = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("idfileencoding", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn ADHOCIMPORTSIZELIMIT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("adhocimportsizelimit", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn FLAGS5 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags5", FenteLor.systemtableex._tableDef);

            public static readonly Meldanix.Data.IntegerColumn UPDATEFILEFLAG1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("updatefileflag1", FenteLor.systemtableex._tableDef);

            /// <summary>
            /// Last typed column, paired with columns[33] in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn UPDATEFILEFLAG2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("updatefileflag2", FenteLor.systemtableex._tableDef);

            /// <summary>
            /// Gathers all 34 column objects into one AllColumns value, in the same order as the
            /// fields and as indices 0 to 33 of initTableDef. A column left out here would still be
            /// mapped by InitializeColumns but would be missing from this set.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                    MAILMAXATTACHSIZE,
                    FLAGS,
                    LOGINITEMNUM,
                    WORKWEEKFLAGS,
                    DATEFORMAT,
                    DATESEPARATOR,
                    VERITYVERSION,
                    SEVERITYFLAG,
                    DEFUSERTMPLNUM,
                    UGCOPYFLAGS,
                    FLAGS2,
                    AUTOAUTHFLAGS,
                    DTGAPPLYDEFAULT,
                    INTERNALCUSTID,
                    LICENSEHASH,
                    LOGLOCALE,
                    PSWDPOLICYNUM,
                    KEYPART,
                    KEKFLAGS,
                    FLAGS3,
                    FLAGS4,
                    ADUSERNAMEATTR,
                    PINPOLICYNUM,
                    ENCSYSID,
                    DEFTEXTENCODING,
                    SVCACCTPOLICYNUM,
                    PSWDCOMPAT,
                    CAPTCHASITEKEY,
                    CAPTCHASECRET,
                    IDFILEENCODING,
                    ADHOCIMPORTSIZELIMIT,
                    FLAGS5,
                    UPDATEFILEFLAG1,
                    UPDATEFILEFLAG2});
        }

        /// <summary>
        /// Plain name strings for the same 34 columns. Because they are const, each value is copied
        /// into calling code when that code is compiled, so a changed name takes effect in that
        /// code only after it is rebuilt.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Same text as the name passed to Columns.MAILMAXATTACHSIZE, to columns[0] and to the
            /// mailmaxattachsize setter. Each is typed separately, so all of them change together.
            /// </summary>
            public const string MAILMAXATTACHSIZE = "mailmaxattachsize";

            public const string FLAGS = "flags";

            public const string LOGINITEMNUM = "loginitemnum";

            public const string WORKWEEKFLAGS = "workweekflags";

            public const string DATEFORMAT = "dateformat";

            public const string DATESEPARATOR = "dateseparator";

            public const string VERITYVERSION = "verityversion";

            public const string SEVERITYFLAG = "severityflag";

            public const string DEFUSERTMPLNUM = "defusertmplnum";

            public const string UGCOPYFLAGS = "ugcopyflags";

            public const string FLAGS2 = "flags2";

            public const string AUTOAUTHFLAGS = "autoauthflags";

            public const string DTGAPPLYDEFAULT = "dtgapplydefault";

            public const string INTERNALCUSTID = "internalcustid";

            public const string LICENSEHASH = "licensehash";

            public const string LOGLOCALE = "loglocale";

            public const string PSWDPOLICYNUM = "pswdpolicynum";

            public const string KEYPART = "keypart";

            public const string KEKFLAGS = "kekflags";

            public const string FLAGS3 = "flags3";

            public const string FLAGS4 = "flags4";

            public const string ADUSERNAMEATTR = "adusernameattr";

            public const string PINPOLICYNUM = "pinpolicynum";

            public const string ENCSYSID = "encsysid";

            public const string DEFTEXTENCODING = "deftextencoding";

            public const string SVCACCTPOLICYNUM = "svcacctpolicynum";

            public const string PSWDCOMPAT = "pswdcompat";

            public const string CAPTCHASITEKEY = "captchasitekey";

            public const string CAPTCHASECRET = "captchasecret";

            public const string IDFILEENCODING = "idfileencoding";

            public const string ADHOCIMPORTSIZELIMIT = "adhocimportsizelimit";

            public const string FLAGS5 = "flags5";

            public const string UPDATEFILEFLAG1 = "updatefileflag1";

            public const string UPDATEFILEFLAG2 = "updatefileflag2";
        }

        /// <summary>
        /// Built once, during the type's static initialization, by initTableDef. It is then shared
        /// by every instance and every Columns entry, and is never reassigned in this class.
        /// </summary>
        [System.NonSerializedAttribute()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Hands the base class the shared definition rather than building a new one. Every
        /// instance therefore reports the same TableDefinition object.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
                    return _tableDef;
        }

        /// <summary>
        /// Every property below has the same shape. The getter returns the private field directly.
        /// The setter passes the field by reference, the new value and the column name to
        /// setFieldIfDifferent, which this class inherits from its base class.
        /// </summary>
        public long mailmaxattachsize {
            get {
                return this._mailmaxattachsize;
            }
            // This literal must match ColumnNames.MAILMAXATTACHSIZE. It is written out again
            // rather than taken from that constant, so a renamed column needs both changed.
            set {
                setFieldIfDifferent(ref _mailmaxattachsize , value, "mailmaxattachsize" );
            }
        }
        public long flags {
            get {
                return this._flags;
            }
            set {
                setFieldIfDifferent(ref _flags , value, "flags" );
            }
        }
        public long loginitemnum {
            get {
                return this._loginitemnum;
            }
            set {
                setFieldIfDifferent(ref _loginitemnum , value, "loginitemnum" );
            }
        }
        public long workweekflags {
            get {
                return this._workweekflags;
            }
            set {
                setFieldIfDifferent(ref _workweekflags , value, "workweekflags" );
            }
        }
        /// <summary>
        /// The getter returns the stored number as it is; there is no lookup or conversion to a
        /// date format here.
        /// </summary>
        public long dateformat {
            get {
                return this._dateformat;
            }
            set {
                setFieldIfDifferent(ref _dateformat , value, "dateformat" );
            }
        }
        public long dateseparator {
            get {
                return this._dateseparator;
            }
            set {
                setFieldIfDifferent(ref _dateseparator , value, "dateseparator" );
            }
        }
        public long verityversion {
            get {
                return this._verityversion;
            }
            set {
                setFieldIfDifferent(ref _verityversion , value, "verityversion" );
            }
        }
        public long severityflag {
            get {
                return this._severityflag;
            }
            set {
                setFieldIfDifferent(ref _severityflag , value, "severityflag" );
            }
        }
        public long defusertmplnum {
            get {
                return this._defusertmplnum;
            }
            set {
                setFieldIfDifferent(ref _defusertmplnum , value, "defusertmplnum" );
            }
        }
        public long ugcopyflags {
            get {
                return this._ugcopyflags;
            }
            set {
                setFieldIfDifferent(ref _ugcopyflags , value, "ugcopyflags" );
            }
        }
        /// <summary>
        /// flags2 has its own field and column. Setting it leaves flags, flags3, flags4 and flags5
        /// untouched.
        /// </summary>
        public long flags2 {
            get {
                return this._flags2;
            }
            set {
                setFieldIfDifferent(ref _flags2 , value, "flags2" );
            }
        }
        public long autoauthflags {
            get {
                return this._autoauthflags;
            }
            set {
                setFieldIfDifferent(ref _autoauthflags , value, "autoauthflags" );
            }
        }
        public long dtgapplydefault {
            get {
                return this._dtgapplydefault;
            }
            set {
                setFieldIfDifferent(ref _dtgapplydefault , value, "dtgapplydefault" );
            }
        }
        /// <summary>
        /// First string-valued property. The setter passes the value on unchanged: no trimming, no
        /// case change, and no check against the 20-character length given to this column in
        /// initTableDef.
        /// </summary>
        public string internalcustid {
            get {
                return this._internalcustid;
            }
            set {
                setFieldIfDifferent(ref _internalcustid , value, "internalcustid" );
            }
        }
        /// <summary>
        /// Same pattern for licensehash, whose column is defined with length 255. A longer string
        /// is still stored in the field as given.
        /// </summary>
        public string licensehash {
            get {
                return this._licensehash;
            }
            set {
                setFieldIfDifferent(ref _licensehash , value, "licensehash" );
            }
        }
        public long loglocale {
            get {
                return this._loglocale;
            }
            set {
                setFieldIfDifferent(ref _loglocale , value, "loglocale" );
            }
        }
        public long pswdpolicynum {
            get {
                return this._pswdpolicynum;
            }
            set {
                setFieldIfDifferent(ref _pswdpolicynum , value, "pswdpolicynum" );
            }
        }
        /// <summary>
        /// keypart follows the same pattern. Its column definition allows 25 characters, but the
        /// setter does not check that.
        /// </summary>
        public string keypart {
            get {
                return this._keypart;
            }
            set {
                setFieldIfDifferent(ref _keypart , value, "keypart" );
            }
        }
        public long kekflags {
            get {
                return this._kekflags;
            }
            set {
                setFieldIfDifferent(ref _kekflags , value, "kekflags" );
            }
        }
        public long flags3 {
            get {
                return this._flags3;
            }
            set {
                setFieldIfDifferent(ref _flags3 , value, "flags3" );
            }
        }
        public long flags4 {
            get {
                return this._flags4;
            }
            set {
                setFieldIfDifferent(ref _flags4 , value, "flags4" );
            }
        }
        /// <summary>
        /// adusernameattr also has a 25-character column definition and an unchecked setter.
        /// </summary>
        public string adusernameattr {
            get {
                return this._adusernameattr;
            }
            set {
                setFieldIfDifferent(ref _adusernameattr , value, "adusernameattr" );
            }
        }
        public long pinpolicynum {
            get {
                return this._pinpolicynum;
            }
            set {
                setFieldIfDifferent(ref _pinpolicynum , value, "pinpolicynum" );
            }
        }
        /// <summary>
        /// encsysid has a 255-character column definition and an unchecked setter.
        /// </summary>
        public string encsysid {
            get {
                return this._encsysid;
            }
            set {
                setFieldIfDifferent(ref _encsysid , value, "encsysid" );
            }
        }
        public long deftextencoding {
            get {
                return this._deftextencoding;
            }
            set {
                setFieldIfDifferent(ref _deftextencoding , value, "deftextencoding" );
            }
        }
        public long svcacctpolicynum {
            get {
                return this._svcacctpolicynum;
            }
            set {
                setFieldIfDifferent(ref _svcacctpolicynum , value, "svcacctpolicynum" );
            }
        }
        public long pswdcompat {
            get {
                return this._pswdcompat;
            }
            set {
                setFieldIfDifferent(ref _pswdcompat , value, "pswdcompat" );
            }
        }
        /// <summary>
        /// captchasitekey and captchasecret below both pass their string through unchanged. Each
        /// column is defined with length 255 and flagged UpperCase in initTableDef.
        /// </summary>
        public string captchasitekey {
            get {
                return this._captchasitekey;
            }
            set {
                setFieldIfDifferent(ref _captchasitekey , value, "captchasitekey" );
            }
        }
        public string captchasecret {
            get {
                return this._captchasecret;
            }
            set {
                setFieldIfDifferent(ref _captchasecret , value, "captchasecret" );
            }
        }
        public long idfileencoding {
            get {
                return this._idfileencoding;
            }
            set {
                setFieldIfDifferent(ref _idfileencoding , value, "idfileencoding" );
            }
        }

        /// <summary>
        /// The setter accepts any long value, including zero and negative numbers; no limit is
        /// checked here.
        /// </summary>
        public long adhocimportsizelimit {
            get {
                return this._adhocimportsizelimit;
            }
            set {
                setFieldIfDifferent(ref _adhocimportsizelimit , value, "adhocimportsizelimit" );
            }
        }

        public long flags5 {
            get {
                return this._flags5;
            }
            set {
                setFieldIfDifferent(ref _flags5 , value, "flags5" );
            }
        }

        public long updatefileflag1 {
            get {
                return this._updatefileflag1;
            }
            set {
                setFieldIfDifferent(ref _updatefileflag1 , value, "updatefileflag1" );
            }
        }

        /// <summary>
        /// Last property. Like the others, it calls setFieldIfDifferent with a literal that must
        /// match ColumnNames.UPDATEFILEFLAG2.
        /// </summary>
        public long updatefileflag2 {
            get {
                return this._updatefileflag2;
            }
            set {
                setFieldIfDifferent(ref _updatefileflag2 , value, "updatefileflag2" );
            }
        }

        /// <summary>
        /// Cache for TableName. It is null until the first read fills it.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Returns the class's own name, "systemtableex", obtained by reflection on first read and
        /// then cached. This is the same text as the table name literal in initTableDef, but the
        /// two are set separately, so renaming the class changes only this one.
        /// </summary>
        public static string TableName {
            get {
                // If two threads both see null on their first read, each assigns the same string.
                // Readers therefore always get the same text.
                if (null == _tableName) {
                    _tableName = typeof(FenteLor.systemtableex).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Supplies the base class, through the builder, with one delegate that binds every private
        /// field to its column. This method only registers the delegate and does not run it. The
        /// delegate captures this instance, so each ref points at this object's own fields.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper) {
                        // The ref gives the mapper the field itself. The mapper can read or assign
                        // it without going through the property setter and its setFieldIfDifferent
                        // call.
                        objectMapper.MapColumn(ref _mailmaxattachsize, FenteLor.systemtableex.Columns.MAILMAXATTACHSIZE);
                        objectMapper.MapColumn(ref _flags, FenteLor.systemtableex.Columns.FLAGS);
                        objectMapper.MapColumn(ref _loginitemnum, FenteLor.systemtableex.Columns.LOGINITEMNUM);
                        objectMapper.MapColumn(ref _workweekflags, FenteLor.systemtableex.Columns.WORKWEEKFLAGS);
                        objectMapper.MapColumn(ref _dateformat, FenteLor.systemtableex.Columns.DATEFORMAT);
                        objectMapper.MapColumn(ref _dateseparator, FenteLor.systemtableex.Columns.DATESEPARATOR);
                        objectMapper.MapColumn(ref _verityversion, FenteLor.systemtableex.Columns.VERITYVERSION);
                        objectMapper.MapColumn(ref _severityflag, FenteLor.systemtableex.Columns.SEVERITYFLAG);
                        objectMapper.MapColumn(ref _defusertmplnum, FenteLor.systemtableex.Columns.DEFUSERTMPLNUM);
                        objectMapper.MapColumn(ref _ugcopyflags, FenteLor.systemtableex.Columns.UGCOPYFLAGS);
                        objectMapper.MapColumn(ref _flags2, FenteLor.systemtableex.Columns.FLAGS2);
                        objectMapper.MapColumn(ref _autoauthflags, FenteLor.systemtableex.Columns.AUTOAUTHFLAGS);
                        objectMapper.MapColumn(ref _dtgapplydefault, FenteLor.systemtableex.Columns.DTGAPPLYDEFAULT);
                        // String fields use the same call as long fields. Only the type of the ref
                        // argument and the column object, here a CharColumn, differ.
                        objectMapper.MapColumn(ref _internalcustid, FenteLor.systemtableex.Columns.INTERNALCUSTID);
                        objectMapper.MapColumn(ref _licensehash, FenteLor.systemtableex.Columns.LICENSEHASH);
                        objectMapper.MapColumn(ref _loglocale, FenteLor.systemtableex.Columns.LOGLOCALE);
                        objectMapper.MapColumn(ref _pswdpolicynum, FenteLor.systemtableex.Columns.PSWDPOLICYNUM);
                        objectMapper.MapColumn(ref _keypart, FenteLor.systemtableex.Columns.KEYPART);
                        objectMapper.MapColumn(ref _kekflags, FenteLor.systemtableex.Columns.KEKFLAGS);
                        objectMapper.MapColumn(ref _flags3, FenteLor.systemtableex.Columns.FLAGS3);
                        objectMapper.MapColumn(ref _flags4, FenteLor.systemtableex.Columns.FLAGS4);
                        objectMapper.MapColumn(ref _adusernameattr, FenteLor.systemtableex.Columns.ADUSERNAMEATTR);
                        objectMapper.MapColumn(ref _pinpolicynum, FenteLor.systemtableex.Columns.PINPOLICYNUM);
                        objectMapper.MapColumn(ref _encsysid, FenteLor.systemtableex.Columns.ENCSYSID);
                        objectMapper.MapColumn(ref _deftextencoding, FenteLor.systemtableex.Columns.DEFTEXTENCODING);
                        objectMapper.MapColumn(ref _svcacctpolicynum, FenteLor.systemtableex.Columns.SVCACCTPOLICYNUM);
                        objectMapper.MapColumn(ref _pswdcompat, FenteLor.systemtableex.Columns.PSWDCOMPAT);
                        objectMapper.MapColumn(ref _captchasitekey, FenteLor.systemtableex.Columns.CAPTCHASITEKEY);
                        objectMapper.MapColumn(ref _captchasecret, FenteLor.systemtableex.Columns.CAPTCHASECRET);
                        objectMapper.MapColumn(ref _idfileencoding, FenteLor.systemtableex.Columns.IDFILEENCODING);
                        objectMapper.MapColumn(ref _adhocimportsizelimit, FenteLor.systemtableex.Columns.ADHOCIMPORTSIZELIMIT);
                        objectMapper.MapColumn(ref _flags5, FenteLor.systemtableex.Columns.FLAGS5);
                        objectMapper.MapColumn(ref _updatefileflag1, FenteLor.systemtableex.Columns.UPDATEFILEFLAG1);
                        // Each of the 34 fields is mapped exactly once. A new column needs a line
                        // here as well, or the mapper never touches its field.
                        objectMapper.MapColumn(ref _updatefileflag2, FenteLor.systemtableex.Columns.UPDATEFILEFLAG2);
                    });
        }

        /// <summary>
        /// Empty override: for any data source name, including null, nothing happens. No column in
        /// initTableDef is primary or identity, and each has MaxNumKey set to 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Always returns false for every instance, telling the base class this table does not use
        /// non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Builds the column list and the table definition from literals. Each columns[i] gets a
        /// database column name, a DataType flag combination and, for character columns, a length.
        /// Its initializer names the backing field, marks the column as neither primary nor
        /// identity, and sets MaxNumKey to 0.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
                    Meldanix.Data.ColumnDefinition[] columns;
                    
                    // The size 34 must equal the number of columns assigned below, indices 0 to
                    // 33. Assigning index 34 would throw IndexOutOfRangeException, and assigning
                    // fewer than 34 would leave null slots in the array.
                    columns = new Meldanix.Data.ColumnDefinition[34 ];
                    // Long columns combine Longint, Unsigned and Shared into one flag value with
                    // bitwise OR. No length argument is passed for them.
                    columns[0] = new Meldanix.Data.ColumnDefinition("mailmaxattachsize", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        // Property names the private field, with its leading underscore, not the
                        // public property. It has to be updated if the field is renamed.
                        Property = "_mailmaxattachsize",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    // Same pattern for the "flags" column at index 1. Each later index repeats it
                    // with the next field's name.
                    columns[1] = new Meldanix.Data.ColumnDefinition("flags", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_flags",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[2] = new Meldanix.Data.ColumnDefinition("loginitemnum", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_loginitemnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[3] = new Meldanix.Data.ColumnDefinition("workweekflags", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_workweekflags",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[4] = new Meldanix.Data.ColumnDefinition("dateformat", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_dateformat",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[5] = new Meldanix.Data.ColumnDefinition("dateseparator", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_dateseparator",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[6] = new Meldanix.Data.ColumnDefinition("verityversion", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_verityversion",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[7] = new Meldanix.Data.ColumnDefinition("severityflag", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_severityflag",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[8] = new Meldanix.Data.ColumnDefinition("defusertmplnum", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_defusertmplnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[9] = new Meldanix.Data.ColumnDefinition("ugcopyflags", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_ugcopyflags",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[10] = new Meldanix.Data.ColumnDefinition("flags2", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_flags2",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[11] = new Meldanix.Data.ColumnDefinition("autoauthflags", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_autoauthflags",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[12] = new Meldanix.Data.ColumnDefinition("dtgapplydefault", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_dtgapplydefault",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    // Character columns combine Character, UpperCase and Shared and add a length
                    // given as a long. For internalcustid the length is 20; the other character
                    // columns here use 25 or 255.
                    columns[13] = new Meldanix.Data.ColumnDefinition("internalcustid", ((Meldanix.Data.DataType.Character
                                    | Meldanix.Data.DataType.UpperCase)
                                    | Meldanix.Data.DataType.Shared), ((long)(20)))
                    {
                        Property = "_internalcustid",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[14] = new Meldanix.Data.ColumnDefinition("licensehash", ((Meldanix.Data.DataType.Character
                                    | Meldanix.Data.DataType.UpperCase)
                                    | Meldanix.Data.DataType.Shared), ((long)(255)))
                    {
                        Property = "_licensehash",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[15] = new Meldanix.Data.ColumnDefinition("loglocale", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_loglocale",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[16] = new Meldanix.Data.ColumnDefinition("pswdpolicynum", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_pswdpolicynum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    // keypart, and adusernameattr at index 21, are the two character columns with
                    // length 25.
                    columns[17] = new Meldanix.Data.ColumnDefinition("keypart", ((Meldanix.Data.DataType.Character
                                    | Meldanix.Data.DataType.UpperCase)
                                    | Meldanix.Data.DataType.Shared), ((long)(25)))
                    {
                        Property = "_keypart",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[18] = new Meldanix.Data.ColumnDefinition("kekflags", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_kekflags",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[19] = new Meldanix.Data.ColumnDefinition("flags3", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_flags3",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[20] = new Meldanix.Data.ColumnDefinition("flags4", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_flags4",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[21] = new Meldanix.Data.ColumnDefinition("adusernameattr", ((Meldanix.Data.DataType.Character
                                    | Meldanix.Data.DataType.UpperCase)
                                    | Meldanix.Data.DataType.Shared), ((long)(25)))
                    {
                        Property = "_adusernameattr",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[22] = new Meldanix.Data.ColumnDefinition("pinpolicynum", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_pinpolicynum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    // encsysid, along with licensehash, captchasitekey and captchasecret, uses
                    // length 255.
                    columns[23] = new Meldanix.Data.ColumnDefinition("encsysid", ((Meldanix.Data.DataType.Character
                                    | Meldanix.Data.DataType.UpperCase)
                                    | Meldanix.Data.DataType.Shared), ((long)(255)))
                    {
                        Property = "_encsysid",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[24] = new Meldanix.Data.ColumnDefinition("deftextencoding", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_deftextencoding",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[25] = new Meldanix.Data.ColumnDefinition("svcacctpolicynum", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_svcacctpolicynum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[26] = new Meldanix.Data.ColumnDefinition("pswdcompat", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_pswdcompat",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[27] = new Meldanix.Data.ColumnDefinition("captchasitekey", ((Meldanix.Data.DataType.Character
                                    | Meldanix.Data.DataType.UpperCase)
                                    | Meldanix.Data.DataType.Shared), ((long)(255)))
                    {
                        Property = "_captchasitekey",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[28] = new Meldanix.Data.ColumnDefinition("captchasecret", ((Meldanix.Data.DataType.Character
                                    | Meldanix.Data.DataType.UpperCase)
                                    | Meldanix.Data.DataType.Shared), ((long)(255)))
                    {
                        Property = "_captchasecret",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    columns[29] = new Meldanix.Data.ColumnDefinition("idfileencoding", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_idfileencoding",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0};
                    // Indices 30 to 33 hold the last four long columns, in the same order as their
                    // fields and their Columns entries.
                    columns[30] = new Meldanix.Data.ColumnDefinition("adhocimportsizelimit", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_adhocimportsizelimit",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
                    columns[31] = new Meldanix.Data.ColumnDefinition("flags5", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_flags5",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
                    columns[32] = new Meldanix.Data.ColumnDefinition("updatefileflag1", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_updatefileflag1",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
                    // Index 33 fills the last slot of the 34-element array, so no slot is left
                    // null.
                    columns[33] = new Meldanix.Data.ColumnDefinition("updatefileflag2", ((Meldanix.Data.DataType.Longint
                                    | Meldanix.Data.DataType.Unsigned)
                                    | Meldanix.Data.DataType.Shared))
                    {
                        Property = "_updatefileflag2",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };

                    // The index array is empty, and with no primary column this table has no key
                    // of any kind. DbSpace.Systemtables and the trailing "dranerel" argument are passed
                    // as they stand. The name "systemtableex" must match TableName, which comes
                    // from the class name.
                    // The caller stores this result once in _tableDef. Nothing else calls this
                    // method in the code shown, and it is internal, so other code in the assembly
                    // can build a fresh copy.
                    return new Meldanix.Data.TableDefinition("systemtableex", columns, new Meldanix.Data.IndexDefinition[0 ]
                    , Meldanix.Data.DbSpace.Systemtables, typeof(FenteLor.systemtableex), "dranerel");
        }
    }
}
