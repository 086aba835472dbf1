/*
 * Maps one row of the voter table onto an object of 36 typed fields. initTableDef builds a single
 * static layout that gives each column's type, length and key role, and the Columns handles and
 * ColumnNames constants name those same columns. Property setters route writes through
 * setFieldIfDifferent with the column name. InitializeColumns binds the same private fields by
 * ref, so the base DataObject can load and save them. The voternum primary key is not an identity
 * column, so new records get it from SetMaxnumKey, which draws on KeyGenerator.
 */
namespace FenteLor
{
    #region Using Directives
    using System;
    using Meldanix.Data;
    using Meldanix.ADCU; 
    using Common;
    #endregion

    ///<summary>
    /// Object Class for table voter
    ///</summary>
    [Serializable]
    public sealed class voter : DataObject
    {

        #region Column Names
        /// <summary>
        /// Typed column handles for building queries. Each one is bound to _tableDef and uses the
        /// same name as the matching ColumnDefinition in initTableDef.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The primary key handle is an IntegerColumn, matching DataType.Integer at colDefs[0],
            /// while the backing field and property are long; the other integer handles follow the
            /// same pairing.
            /// </summary>
            public static readonly IntegerColumn VOTERNUM = DatabaseColumn.Create<IntegerColumn>("voternum", _tableDef);
            /// <summary>
            /// CharColumn handles pair with DataType.Char entries that carry a length in
            /// initTableDef, and with string fields on the object; a column's handle type,
            /// definition type and field type must change together.
            /// </summary>
            public static readonly CharColumn VOTERSSN = DatabaseColumn.Create<CharColumn>("voterssn", _tableDef);
            /// <summary>
            /// DateTimeColumn handles pair with DataType.DateTime entries, which take no length,
            /// and with DateTime fields; voterdob is the first of six such columns.
            /// </summary>
            public static readonly DateTimeColumn VOTERDOB = DatabaseColumn.Create<DateTimeColumn>("voterdob", _tableDef);
            public static readonly CharColumn VOTERPHONEPRIMARY = DatabaseColumn.Create<CharColumn>("voterphoneprimary", _tableDef);
            public static readonly CharColumn VOTERREGNUM = DatabaseColumn.Create<CharColumn>("voterregnum", _tableDef);
            /// <summary>
            /// FIRSTNAME through NAMESUFFIX are the five name parts, all CharColumn handles backed
            /// by 50-character columns.
            /// </summary>
            public static readonly CharColumn FIRSTNAME = DatabaseColumn.Create<CharColumn>("firstname", _tableDef);
            public static readonly CharColumn MIDDLENAME = DatabaseColumn.Create<CharColumn>("middlename", _tableDef);
            public static readonly CharColumn LASTNAME = DatabaseColumn.Create<CharColumn>("lastname", _tableDef);
            public static readonly CharColumn PRIORLASTNAME = DatabaseColumn.Create<CharColumn>("priorlastname", _tableDef);
            public static readonly CharColumn NAMESUFFIX = DatabaseColumn.Create<CharColumn>("namesuffix", _tableDef);
            /// <summary>
            /// SOSID and BMVID are CharColumn handles, so query values for them are strings of up
            /// to 12 and 8 characters rather than numbers.
            /// </summary>
            public static readonly CharColumn SOSID = DatabaseColumn.Create<CharColumn>("sosid", _tableDef);
            public static readonly CharColumn BMVID = DatabaseColumn.Create<CharColumn>("bmvid", _tableDef);
            /// <summary>
            /// DISTRICTCODE, WARDCODE and PRECINCTCODE are CharColumn handles as well, so the codes
            /// are held as text of up to 20 characters.
            /// </summary>
            public static readonly CharColumn DISTRICTCODE = DatabaseColumn.Create<CharColumn>("districtcode", _tableDef);
            public static readonly CharColumn WARDCODE = DatabaseColumn.Create<CharColumn>("wardcode", _tableDef);
            public static readonly CharColumn PRECINCTCODE = DatabaseColumn.Create<CharColumn>("precinctcode", _tableDef);
            /// <summary>
            /// LASTCHANGEDATE sits between the code columns and the integer block, at index 15 in
            /// colDefs and in the map action.
            /// </summary>
            public static readonly DateTimeColumn LASTCHANGEDATE = DatabaseColumn.Create<DateTimeColumn>("lastchangedate", _tableDef);
            /// <summary>
            /// VOTERFLAGS through MILITARY form a run of six IntegerColumn handles, indexes 16 to
            /// 21 in colDefs.
            /// </summary>
            public static readonly IntegerColumn VOTERFLAGS = DatabaseColumn.Create<IntegerColumn>("voterflags", _tableDef);
            public static readonly IntegerColumn VOTERSTATUS = DatabaseColumn.Create<IntegerColumn>("voterstatus", _tableDef);
            public static readonly IntegerColumn CHALLENGEDVOTER = DatabaseColumn.Create<IntegerColumn>("challengedvoter", _tableDef);
            public static readonly IntegerColumn IDREQUIRED = DatabaseColumn.Create<IntegerColumn>("idrequired", _tableDef);
            public static readonly IntegerColumn TOOYOUNGTOVOTE = DatabaseColumn.Create<IntegerColumn>("tooyoungtovote", _tableDef);
            public static readonly IntegerColumn MILITARY = DatabaseColumn.Create<IntegerColumn>("military", _tableDef);
            /// <summary>
            /// CREATEDATE through CONFIRMNOTICEDATE are the four DateTime handles at indexes 22 to
            /// 25.
            /// </summary>
            public static readonly DateTimeColumn CREATEDATE = DatabaseColumn.Create<DateTimeColumn>("createdate", _tableDef);
            public static readonly DateTimeColumn DATEREGISTERED = DatabaseColumn.Create<DateTimeColumn>("dateregistered", _tableDef);
            public static readonly DateTimeColumn LASTACTIVITYDATE = DatabaseColumn.Create<DateTimeColumn>("lastactivitydate", _tableDef);
            public static readonly DateTimeColumn CONFIRMNOTICEDATE = DatabaseColumn.Create<DateTimeColumn>("confirmnoticedate", _tableDef);
            /// <summary>
            /// CONFIRMATIONCODE and the three birth place handles after it are CharColumn handles
            /// at indexes 26 to 29.
            /// </summary>
            public static readonly CharColumn CONFIRMATIONCODE = DatabaseColumn.Create<CharColumn>("confirmationcode", _tableDef);
            public static readonly CharColumn CITYOFBIRTH = DatabaseColumn.Create<CharColumn>("cityofbirth", _tableDef);
            public static readonly CharColumn STATEOFBIRTH = DatabaseColumn.Create<CharColumn>("stateofbirth", _tableDef);
            public static readonly CharColumn COUNTRYOFBIRTH = DatabaseColumn.Create<CharColumn>("countryofbirth", _tableDef);
            /// <summary>
            /// PRIMARYADDRNUM through POLLLOCATIONNUM are six IntegerColumn handles holding bare
            /// numbers; no foreign key or join is declared for them in this class.
            /// </summary>
            public static readonly IntegerColumn PRIMARYADDRNUM = DatabaseColumn.Create<IntegerColumn>("primaryaddrnum", _tableDef);
            public static readonly IntegerColumn SECONDADDRNUM = DatabaseColumn.Create<IntegerColumn>("secondaddrnum", _tableDef);
            public static readonly IntegerColumn ABSENTEEADDRNUM = DatabaseColumn.Create<IntegerColumn>("absenteeaddrnum", _tableDef);
            public static readonly IntegerColumn PARTYNUM = DatabaseColumn.Create<IntegerColumn>("partynum", _tableDef);
            public static readonly IntegerColumn NURSINGHOMENUM = DatabaseColumn.Create<IntegerColumn>("nursinghomenum", _tableDef);
            /// <summary>
            /// POLLLOCATIONNUM is the last handle, at index 35; a new column placed after it takes
            /// index 36 here, in colDefs and in the map action.
            /// </summary>
            public static readonly IntegerColumn POLLLOCATIONNUM = DatabaseColumn.Create<IntegerColumn>("polllocationnum", _tableDef);
            /// <summary>
            /// Lists all 36 columns in table order. It must match the colDefs array and the map
            /// action in InitializeColumns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { VOTERNUM, VOTERSSN, VOTERDOB, VOTERPHONEPRIMARY, VOTERREGNUM, FIRSTNAME, MIDDLENAME, LASTNAME, PRIORLASTNAME, NAMESUFFIX, SOSID, BMVID, DISTRICTCODE, WARDCODE, PRECINCTCODE, LASTCHANGEDATE, VOTERFLAGS, VOTERSTATUS, CHALLENGEDVOTER, IDREQUIRED, TOOYOUNGTOVOTE, MILITARY, CREATEDATE, DATEREGISTERED, LASTACTIVITYDATE, CONFIRMNOTICEDATE, CONFIRMATIONCODE, CITYOFBIRTH, STATEOFBIRTH, COUNTRYOFBIRTH, PRIMARYADDRNUM, SECONDADDRNUM, ABSENTEEADDRNUM, PARTYNUM, NURSINGHOMENUM, POLLLOCATIONNUM});
        }
        
        /// <summary>
        /// Plain string names for places that need a constant, such as attribute arguments or
        /// switch cases. Each value must match the name used in Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are compile-time constants, so reading one does not run voter's static
            /// initializers or initTableDef; nothing ties them to _tableDef, and a misspelled value
            /// only shows up where it is used.
            /// </summary>
            public const string VOTERNUM = "voternum";
            public const string VOTERSSN = "voterssn";
            public const string VOTERDOB = "voterdob";
            public const string VOTERPHONEPRIMARY = "voterphoneprimary";
            public const string VOTERREGNUM = "voterregnum";
            public const string FIRSTNAME = "firstname";
            public const string MIDDLENAME = "middlename";
            public const string LASTNAME = "lastname";
            public const string PRIORLASTNAME = "priorlastname";
            public const string NAMESUFFIX = "namesuffix";
            public const string SOSID = "sosid";
            public const string BMVID = "bmvid";
            public const string DISTRICTCODE = "districtcode";
            public const string WARDCODE = "wardcode";
            public const string PRECINCTCODE = "precinctcode";
            public const string LASTCHANGEDATE = "lastchangedate";
            public const string VOTERFLAGS = "voterflags";
            public const string VOTERSTATUS = "voterstatus";
            public const string CHALLENGEDVOTER = "challengedvoter";
            public const string IDREQUIRED = "idrequired";
            public const string TOOYOUNGTOVOTE = "tooyoungtovote";
            public const string MILITARY = "military";
            public const string CREATEDATE = "createdate";
            public const string DATEREGISTERED = "dateregistered";
            public const string LASTACTIVITYDATE = "lastactivitydate";
            public const string CONFIRMNOTICEDATE = "confirmnoticedate";
            public const string CONFIRMATIONCODE = "confirmationcode";
            public const string CITYOFBIRTH = "cityofbirth";
            public const string STATEOFBIRTH = "stateofbirth";
            public const string COUNTRYOFBIRTH = "countryofbirth";
            public const string PRIMARYADDRNUM = "primaryaddrnum";
            public const string SECONDADDRNUM = "secondaddrnum";
            public const string ABSENTEEADDRNUM = "absenteeaddrnum";
            public const string PARTYNUM = "partynum";
            public const string NURSINGHOMENUM = "nursinghomenum";
            /// <summary>
            /// ColumnNames ends here with 36 constants, one per column, in the same order as
            /// Columns.All.
            /// </summary>
            public const string POLLLOCATIONNUM = "polllocationnum";
        }
        #endregion
        #region Properties

        #region voternum Property

        // Private field
        private long _voternum = Common.Default.ONBASE_DEFAULT_INTEGER;
        /// <summary>
        /// Every instance shares the one static definition, so there is no need to build a layout
        /// for each record.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // The field is set by a static initializer, and those run before any instance
            // constructor, so _tableDef is always built by the time this is called on an instance.
            return _tableDef;
        }

        /// <summary>
        /// voternum
        /// </summary>
        /// <remarks>
        /// Field Comment: Primary key
        /// </remarks>
        public long voternum
        { 
            // voternum starts at Common.Default.ONBASE_DEFAULT_INTEGER, so SetMaxnumKey assigns a
            // key to a fresh record only if that default is 0 or the caller first sets voternum to
            // 0.
            get
            { 
                // Returns the field as it stands, whether it was last written by the setter, by
                // SetMaxnumKey or by the mapper through the ref binding in InitializeColumns.
                return _voternum;
            }
            set
            { 
                // Passes the column name along with the field, so it must stay the same as the
                // column name in Columns and initTableDef.
                setFieldIfDifferent<long>(ref _voternum, value, "voternum");
            }
        }
        #endregion
        #region voterssn Property

        // Private field
        private string _voterssn = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// voterssn
        /// </summary>
        public string voterssn
        { 
            // The property does no length check of its own, so any limit against the 11-character
            // column is left to setFieldIfDifferent or the data layer.
            get
            { 
                return _voterssn;
            }
            set
            { 
                // The column name here is a literal equal to ColumnNames.VOTERSSN rather than a
                // reference to it, so renaming the column means changing both by hand.
                setFieldIfDifferent<string>(ref _voterssn, value, "voterssn");
            }
        }
        #endregion
        #region voterdob Property

        // Private field
        private DateTime _voterdob = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// voterdob
        /// </summary>
        public DateTime voterdob
        { 
            // DateTime is a value type, so an unset birth date reads as
            // Common.Default.ONBASE_DEFAULT_DATETIME rather than null.
            get
            { 
                return _voterdob;
            }
            set
            { 
                setFieldIfDifferent<DateTime>(ref _voterdob, value, "voterdob");
            }
        }
        #endregion
        #region voterphoneprimary Property

        // Private field
        private string _voterphoneprimary = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// voterphoneprimary
        /// </summary>
        public string voterphoneprimary
        { 
            // The stored phone text is bounded by the 14-character column, and this property
            // applies no format of its own.
            get
            { 
                return _voterphoneprimary;
            }
            set
            { 
                setFieldIfDifferent<string>(ref _voterphoneprimary, value, "voterphoneprimary");
            }
        }
        #endregion
        #region voterregnum Property

        // Private field
        private string _voterregnum = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// voterregnum
        /// </summary>
        public string voterregnum
        { 
            get
            { 
                // Held as a string of up to 50 characters rather than a number, so leading zeros
                // and letters are kept in the field exactly as given.
                return _voterregnum;
            }
            set
            { 
                setFieldIfDifferent<string>(ref _voterregnum, value, "voterregnum");
            }
        }
        #endregion
        #region firstname Property

        // Private field
        private string _firstname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// firstname
        /// </summary>
        public string firstname
        { 
            get
            { 
                // The name parts share one pattern: a string field that starts at
                // Common.Default.ONBASE_DEFAULT_STRING and a 50-character Char column.
                return _firstname;
            }
            set
            { 
                setFieldIfDifferent<string>(ref _firstname, value, "firstname");
            }
        }
        #endregion
        #region middlename Property

        // Private field
        private string _middlename = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// middlename
        /// </summary>
        public string middlename
        { 
            get
            { 
                return _middlename;
            }
            set
            { 
                setFieldIfDifferent<string>(ref _middlename, value, "middlename");
            }
        }
        #endregion
        #region lastname Property

        // Private field
        private string _lastname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// lastname
        /// </summary>
        public string lastname
        { 
            get
            { 
                return _lastname;
            }
            set
            { 
                // Setting lastname does not copy the old value into priorlastname; each of the two
                // changes only through its own setter or a load.
                setFieldIfDifferent<string>(ref _lastname, value, "lastname");
            }
        }
        #endregion
        #region priorlastname Property

        // Private field
        private string _priorlastname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// priorlastname
        /// </summary>
        public string priorlastname
        { 
            get
            { 
                return _priorlastname;
            }
            set
            { 
                setFieldIfDifferent<string>(ref _priorlastname, value, "priorlastname");
            }
        }
        #endregion
        #region namesuffix Property

        // Private field
        private string _namesuffix = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// namesuffix
        /// </summary>
        public string namesuffix
        { 
            get
            { 
                return _namesuffix;
            }
            set
            { 
                setFieldIfDifferent<string>(ref _namesuffix, value, "namesuffix");
            }
        }
        #endregion
        #region sosid Property

        // Private field
        private string _sosid = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// sosid
        /// </summary>
        public string sosid
        { 
            get
            { 
                return _sosid;
            }
            set
            { 
                // sosid is an ordinary string, not a key, and it has no index in initTableDef.
                setFieldIfDifferent<string>(ref _sosid, value, "sosid");
            }
        }
        #endregion
        #region bmvid Property

        // Private field
        private string _bmvid = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// bmvid
        /// </summary>
        public string bmvid
        { 
            get
            { 
                return _bmvid;
            }
            set
            { 
                // bmvid has the shortest Char column in the table, at 8 characters.
                setFieldIfDifferent<string>(ref _bmvid, value, "bmvid");
            }
        }
        #endregion
        #region districtcode Property

        // Private field
        private string _districtcode = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// districtcode
        /// </summary>
        public string districtcode
        { 
            get
            { 
                return _districtcode;
            }
            set
            { 
                // districtcode, wardcode and precinctcode are free text; this class does not check
                // them against any list or against one another.
                setFieldIfDifferent<string>(ref _districtcode, value, "districtcode");
            }
        }
        #endregion
        #region wardcode Property

        // Private field
        private string _wardcode = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// wardcode
        /// </summary>
        public string wardcode
        { 
            get
            { 
                return _wardcode;
            }
            set
            { 
                setFieldIfDifferent<string>(ref _wardcode, value, "wardcode");
            }
        }
        #endregion
        #region precinctcode Property

        // Private field
        private string _precinctcode = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// precinctcode
        /// </summary>
        public string precinctcode
        { 
            get
            { 
                return _precinctcode;
            }
            set
            { 
                setFieldIfDifferent<string>(ref _precinctcode, value, "precinctcode");
            }
        }
        #endregion
        #region lastchangedate Property

        // Private field
        private DateTime _lastchangedate = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// lastchangedate
        /// </summary>
        public DateTime lastchangedate
        { 
            // Reads Common.Default.ONBASE_DEFAULT_DATETIME until a load or a caller sets this
            // field.
            get
            { 
                return _lastchangedate;
            }
            // lastchangedate changes only when it is set; no code here updates it when other
            // fields change.
            set
            { 
                setFieldIfDifferent<DateTime>(ref _lastchangedate, value, "lastchangedate");
            }
        }
        #endregion
        #region voterflags Property

        // Private field
        private long _voterflags = Common.Default.ONBASE_DEFAULT_INTEGER;

        /// <summary>
        /// voterflags
        /// </summary>
        public long voterflags
        { 
            // Returns the whole long; any test of single bits is left to the caller.
            get
            { 
                return _voterflags;
            }
            // voterflags is held as one integer. The meaning of its values is not defined here.
            set
            { 
                setFieldIfDifferent<long>(ref _voterflags, value, "voterflags");
            }
        }
        #endregion
        #region voterstatus Property

        // Private field
        private long _voterstatus = Common.Default.ONBASE_DEFAULT_INTEGER;

        /// <summary>
        /// voterstatus
        /// </summary>
        public long voterstatus
        { 
            get
            { 
                // voterstatus and the flag-like columns after it are plain long fields, and their
                // setters add no range check of their own.
                return _voterstatus;
            }
            set
            { 
                setFieldIfDifferent<long>(ref _voterstatus, value, "voterstatus");
            }
        }
        #endregion
        #region challengedvoter Property

        // Private field
        private long _challengedvoter = Common.Default.ONBASE_DEFAULT_INTEGER;

        /// <summary>
        /// challengedvoter
        /// </summary>
        public long challengedvoter
        { 
            get
            { 
                return _challengedvoter;
            }
            set
            { 
                setFieldIfDifferent<long>(ref _challengedvoter, value, "challengedvoter");
            }
        }
        #endregion
        #region idrequired Property

        // Private field
        private long _idrequired = Common.Default.ONBASE_DEFAULT_INTEGER;

        /// <summary>
        /// idrequired
        /// </summary>
        public long idrequired
        { 
            get
            { 
                return _idrequired;
            }
            set
            { 
                setFieldIfDifferent<long>(ref _idrequired, value, "idrequired");
            }
        }
        #endregion
        #region tooyoungtovote Property

        // Private field
        private long _tooyoungtovote = Common.Default.ONBASE_DEFAULT_INTEGER;

        /// <summary>
        /// tooyoungtovote
        /// </summary>
        public long tooyoungtovote
        { 
            get
            { 
                // Stored on its own; nothing here derives it from voterdob, so the two can
                // disagree when only one of them is updated.
                return _tooyoungtovote;
            }
            set
            { 
                setFieldIfDifferent<long>(ref _tooyoungtovote, value, "tooyoungtovote");
            }
        }
        #endregion
        #region military Property

        // Private field
        private long _military = Common.Default.ONBASE_DEFAULT_INTEGER;

        /// <summary>
        /// military
        /// </summary>
        public long military
        { 
            get
            { 
                return _military;
            }
            set
            { 
                setFieldIfDifferent<long>(ref _military, value, "military");
            }
        }
        #endregion
        #region createdate Property

        // Private field
        private DateTime _createdate = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// createdate
        /// </summary>
        public DateTime createdate
        { 
            get
            { 
                // createdate is not filled in by this class, SetMaxnumKey included, so it keeps
                // its default until a caller sets it or a load writes it.
                return _createdate;
            }
            set
            { 
                setFieldIfDifferent<DateTime>(ref _createdate, value, "createdate");
            }
        }
        #endregion
        #region dateregistered Property

        // Private field
        private DateTime _dateregistered = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// dateregistered
        /// </summary>
        public DateTime dateregistered
        { 
            get
            { 
                return _dateregistered;
            }
            set
            { 
                setFieldIfDifferent<DateTime>(ref _dateregistered, value, "dateregistered");
            }
        }
        #endregion
        #region lastactivitydate Property

        // Private field
        private DateTime _lastactivitydate = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// lastactivitydate
        /// </summary>
        public DateTime lastactivitydate
        { 
            get
            { 
                // As with lastchangedate, this date moves only through its setter or a load.
                return _lastactivitydate;
            }
            set
            { 
                setFieldIfDifferent<DateTime>(ref _lastactivitydate, value, "lastactivitydate");
            }
        }
        #endregion
        #region confirmnoticedate Property

        // Private field
        private DateTime _confirmnoticedate = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// confirmnoticedate
        /// </summary>
        public DateTime confirmnoticedate
        { 
            get
            { 
                return _confirmnoticedate;
            }
            set
            { 
                setFieldIfDifferent<DateTime>(ref _confirmnoticedate, value, "confirmnoticedate");
            }
        }
        #endregion
        #region confirmationcode Property

        // Private field
        private string _confirmationcode = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// confirmationcode
        /// </summary>
        public string confirmationcode
        { 
            get
            { 
                // confirmationcode is a 20-character string with no link in this class to
                // confirmnoticedate; setting one leaves the other unchanged.
                return _confirmationcode;
            }
            set
            { 
                setFieldIfDifferent<string>(ref _confirmationcode, value, "confirmationcode");
            }
        }
        #endregion
        #region cityofbirth Property

        // Private field
        private string _cityofbirth = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// cityofbirth
        /// </summary>
        public string cityofbirth
        { 
            get
            { 
                // The three birth place fields are independent 50-character strings, with no check
                // that city, state and country fit together.
                return _cityofbirth;
            }
            set
            { 
                setFieldIfDifferent<string>(ref _cityofbirth, value, "cityofbirth");
            }
        }
        #endregion
        #region stateofbirth Property

        // Private field
        private string _stateofbirth = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// stateofbirth
        /// </summary>
        public string stateofbirth
        { 
            get
            { 
                return _stateofbirth;
            }
            set
            { 
                setFieldIfDifferent<string>(ref _stateofbirth, value, "stateofbirth");
            }
        }
        #endregion
        #region countryofbirth Property

        // Private field
        private string _countryofbirth = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// countryofbirth
        /// </summary>
        public string countryofbirth
        { 
            get
            { 
                return _countryofbirth;
            }
            set
            { 
                setFieldIfDifferent<string>(ref _countryofbirth, value, "countryofbirth");
            }
        }
        #endregion
        #region primaryaddrnum Property

        // Private field
        private long _primaryaddrnum = Common.Default.ONBASE_DEFAULT_INTEGER;

        /// <summary>
        /// primaryaddrnum
        /// </summary>
        public long primaryaddrnum
        { 
            get
            { 
                // Only the number is stored and loaded here; no address data is fetched along with
                // it.
                return _primaryaddrnum;
            }
            set
            { 
                setFieldIfDifferent<long>(ref _primaryaddrnum, value, "primaryaddrnum");
            }
        }
        #endregion
        #region secondaddrnum Property

        // Private field
        private long _secondaddrnum = Common.Default.ONBASE_DEFAULT_INTEGER;

        /// <summary>
        /// secondaddrnum
        /// </summary>
        public long secondaddrnum
        { 
            get
            { 
                return _secondaddrnum;
            }
            set
            { 
                setFieldIfDifferent<long>(ref _secondaddrnum, value, "secondaddrnum");
            }
        }
        #endregion
        #region absenteeaddrnum Property

        // Private field
        private long _absenteeaddrnum = Common.Default.ONBASE_DEFAULT_INTEGER;

        /// <summary>
        /// absenteeaddrnum
        /// </summary>
        public long absenteeaddrnum
        { 
            get
            { 
                return _absenteeaddrnum;
            }
            set
            { 
                setFieldIfDifferent<long>(ref _absenteeaddrnum, value, "absenteeaddrnum");
            }
        }
        #endregion
        #region partynum Property

        // Private field
        private long _partynum = Common.Default.ONBASE_DEFAULT_INTEGER;

        /// <summary>
        /// partynum
        /// </summary>
        public long partynum
        { 
            get
            { 
                // partynum holds a number only; no lookup of what it refers to is made by this
                // class.
                return _partynum;
            }
            set
            { 
                setFieldIfDifferent<long>(ref _partynum, value, "partynum");
            }
        }
        #endregion
        #region nursinghomenum Property

        // Private field
        private long _nursinghomenum = Common.Default.ONBASE_DEFAULT_INTEGER;

        /// <summary>
        /// nursinghomenum
        /// </summary>
        public long nursinghomenum
        { 
            get
            { 
                return _nursinghomenum;
            }
            set
            { 
                setFieldIfDifferent<long>(ref _nursinghomenum, value, "nursinghomenum");
            }
        }
        #endregion
        #region polllocationnum Property

        // Private field
        private long _polllocationnum = Common.Default.ONBASE_DEFAULT_INTEGER;

        /// <summary>
        /// polllocationnum
        /// </summary>
        public long polllocationnum
        { 
            get
            { 
                return _polllocationnum;
            }
            set
            { 
                setFieldIfDifferent<long>(ref _polllocationnum, value, "polllocationnum");
            }
        }
        #endregion

        /// <summary>
        /// Returns the class name, "voter", which matches the table name given in initTableDef.
        /// </summary>
        public static string TableName
        { 
            get
            { 
                // The null check means the name is computed on the first read only; later reads
                // return the cached string.
                if ((_tableName == null))
                {
                    // typeof(voter).Name is the simple class name without its namespace, so
                    // renaming the class would change TableName but not the literal "voter" passed
                    // to TableDefinition in initTableDef.
                    _tableName = typeof(voter).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds each backing field to its column by ref, so loading and saving read and write the
        /// fields directly and bypass the property setters. Every column in Columns.All needs a
        /// line here, or it will not be loaded into the object.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this, so whenever the mapper runs it, it reads and writes the
            // fields of this particular instance.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // Order follows Columns.All and colDefs, and each pairing keeps the types used
                // throughout: long with IntegerColumn, string with CharColumn, DateTime with
                // DateTimeColumn.
                objectMapper.MapColumn(ref this._voternum, Columns.VOTERNUM);
                objectMapper.MapColumn(ref this._voterssn, Columns.VOTERSSN);
                objectMapper.MapColumn(ref this._voterdob, Columns.VOTERDOB);
                objectMapper.MapColumn(ref this._voterphoneprimary, Columns.VOTERPHONEPRIMARY);
                objectMapper.MapColumn(ref this._voterregnum, Columns.VOTERREGNUM);
                objectMapper.MapColumn(ref this._firstname, Columns.FIRSTNAME);
                objectMapper.MapColumn(ref this._middlename, Columns.MIDDLENAME);
                objectMapper.MapColumn(ref this._lastname, Columns.LASTNAME);
                objectMapper.MapColumn(ref this._priorlastname, Columns.PRIORLASTNAME);
                objectMapper.MapColumn(ref this._namesuffix, Columns.NAMESUFFIX);
                objectMapper.MapColumn(ref this._sosid, Columns.SOSID);
                objectMapper.MapColumn(ref this._bmvid, Columns.BMVID);
                objectMapper.MapColumn(ref this._districtcode, Columns.DISTRICTCODE);
                objectMapper.MapColumn(ref this._wardcode, Columns.WARDCODE);
                objectMapper.MapColumn(ref this._precinctcode, Columns.PRECINCTCODE);
                // lastchangedate is mapped the same way as every other column, with no special
                // handling.
                objectMapper.MapColumn(ref this._lastchangedate, Columns.LASTCHANGEDATE);
                objectMapper.MapColumn(ref this._voterflags, Columns.VOTERFLAGS);
                objectMapper.MapColumn(ref this._voterstatus, Columns.VOTERSTATUS);
                objectMapper.MapColumn(ref this._challengedvoter, Columns.CHALLENGEDVOTER);
                objectMapper.MapColumn(ref this._idrequired, Columns.IDREQUIRED);
                objectMapper.MapColumn(ref this._tooyoungtovote, Columns.TOOYOUNGTOVOTE);
                objectMapper.MapColumn(ref this._military, Columns.MILITARY);
                objectMapper.MapColumn(ref this._createdate, Columns.CREATEDATE);
                objectMapper.MapColumn(ref this._dateregistered, Columns.DATEREGISTERED);
                objectMapper.MapColumn(ref this._lastactivitydate, Columns.LASTACTIVITYDATE);
                objectMapper.MapColumn(ref this._confirmnoticedate, Columns.CONFIRMNOTICEDATE);
                objectMapper.MapColumn(ref this._confirmationcode, Columns.CONFIRMATIONCODE);
                objectMapper.MapColumn(ref this._cityofbirth, Columns.CITYOFBIRTH);
                objectMapper.MapColumn(ref this._stateofbirth, Columns.STATEOFBIRTH);
                objectMapper.MapColumn(ref this._countryofbirth, Columns.COUNTRYOFBIRTH);
                objectMapper.MapColumn(ref this._primaryaddrnum, Columns.PRIMARYADDRNUM);
                objectMapper.MapColumn(ref this._secondaddrnum, Columns.SECONDADDRNUM);
                objectMapper.MapColumn(ref this._absenteeaddrnum, Columns.ABSENTEEADDRNUM);
                objectMapper.MapColumn(ref this._partynum, Columns.PARTYNUM);
                objectMapper.MapColumn(ref this._nursinghomenum, Columns.NURSINGHOMENUM);
                // This is the 36th MapColumn call, one for each entry in colDefs.
                objectMapper.MapColumn(ref this._polllocationnum, Columns.POLLLOCATIONNUM);
            });
        }

        /// <summary>
        /// Assigns a new key only when voternum is still 0, so a record that already has a key
        /// keeps it and repeated calls do not take a second key. The key comes from KeyGenerator
        /// for the given data source under LegacyKeys.VoterNum.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only exactly 0 counts as unassigned here; any other value, including a negative one,
            // is left unchanged.
            if ((this.voternum == 0))
            {
                // Goes through the property setter rather than the field, so the new key takes the
                // same path as any other change to voternum.
                this.voternum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VoterNum);
            }

        }

        /// <summary>
        /// Always false, so keys for this table come from SetMaxnumKey rather than from a custom
        /// scheme.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // A constant, so the choice is the same for every instance and every data source.
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Builds the column and index layout for the voter table. The array holds 36 entries at
        /// indexes 0 to 35, one per column, in the same order as Columns.All and the map action in
        /// InitializeColumns. Adding a column means growing the array and keeping all three lists
        /// in step.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Setup variables needed for building the object's table definition
            ColumnDefinition[] colDefs = new ColumnDefinition[36];
            // voternum is the only primary key column and the only one with a nonzero MaxNumKey.
            // IsIdentity is false, so the database does not fill it in and SetMaxnumKey must
            // supply it.
            colDefs[(0)] = new ColumnDefinition("voternum", DataType.Integer);
            // Property names the private field, not the public property, which matches the fields
            // bound by ref in InitializeColumns.
            colDefs[(0)].Property = "_voternum";
            colDefs[(0)].IsPrimary = true;
            colDefs[(0)].IsIdentity = false;
            // SetMaxnumKey asks KeyGenerator for a key by LegacyKeys.VoterNum and does not read
            // this value, so changing it here does not alter that call.
            colDefs[(0)].MaxNumKey = 207;
            // The Char length caps what the column can hold: 11 characters here, 14 for the
            // primary phone, 12 for sosid, 8 for bmvid, 20 for the district, ward, precinct and
            // confirmation codes, and 50 for names, registration number and birth place.
            colDefs[(1)] = new ColumnDefinition("voterssn", DataType.Char, 11);
            colDefs[(1)].Property = "_voterssn";
            colDefs[(1)].IsPrimary = false;
            colDefs[(1)].IsIdentity = false;
            colDefs[(1)].MaxNumKey = 0;
            // DateTime columns take no length argument, unlike the Char columns.
            colDefs[(2)] = new ColumnDefinition("voterdob", DataType.DateTime);
            colDefs[(2)].Property = "_voterdob";
            colDefs[(2)].IsPrimary = false;
            colDefs[(2)].IsIdentity = false;
            colDefs[(2)].MaxNumKey = 0;
            colDefs[(3)] = new ColumnDefinition("voterphoneprimary", DataType.Char, 14);
            colDefs[(3)].Property = "_voterphoneprimary";
            colDefs[(3)].IsPrimary = false;
            colDefs[(3)].IsIdentity = false;
            colDefs[(3)].MaxNumKey = 0;
            // voterregnum is a Char column, not Integer, so it is stored as text.
            colDefs[(4)] = new ColumnDefinition("voterregnum", DataType.Char, 50);
            colDefs[(4)].Property = "_voterregnum";
            colDefs[(4)].IsPrimary = false;
            colDefs[(4)].IsIdentity = false;
            colDefs[(4)].MaxNumKey = 0;
            colDefs[(5)] = new ColumnDefinition("firstname", DataType.Char, 50);
            colDefs[(5)].Property = "_firstname";
            colDefs[(5)].IsPrimary = false;
            colDefs[(5)].IsIdentity = false;
            colDefs[(5)].MaxNumKey = 0;
            colDefs[(6)] = new ColumnDefinition("middlename", DataType.Char, 50);
            colDefs[(6)].Property = "_middlename";
            colDefs[(6)].IsPrimary = false;
            colDefs[(6)].IsIdentity = false;
            colDefs[(6)].MaxNumKey = 0;
            colDefs[(7)] = new ColumnDefinition("lastname", DataType.Char, 50);
            colDefs[(7)].Property = "_lastname";
            colDefs[(7)].IsPrimary = false;
            colDefs[(7)].IsIdentity = false;
            colDefs[(7)].MaxNumKey = 0;
            colDefs[(8)] = new ColumnDefinition("priorlastname", DataType.Char, 50);
            colDefs[(8)].Property = "_priorlastname";
            colDefs[(8)].IsPrimary = false;
            colDefs[(8)].IsIdentity = false;
            colDefs[(8)].MaxNumKey = 0;
            colDefs[(9)] = new ColumnDefinition("namesuffix", DataType.Char, 50);
            colDefs[(9)].Property = "_namesuffix";
            colDefs[(9)].IsPrimary = false;
            colDefs[(9)].IsIdentity = false;
            colDefs[(9)].MaxNumKey = 0;
            colDefs[(10)] = new ColumnDefinition("sosid", DataType.Char, 12);
            colDefs[(10)].Property = "_sosid";
            colDefs[(10)].IsPrimary = false;
            colDefs[(10)].IsIdentity = false;
            colDefs[(10)].MaxNumKey = 0;
            colDefs[(11)] = new ColumnDefinition("bmvid", DataType.Char, 8);
            colDefs[(11)].Property = "_bmvid";
            colDefs[(11)].IsPrimary = false;
            colDefs[(11)].IsIdentity = false;
            colDefs[(11)].MaxNumKey = 0;
            colDefs[(12)] = new ColumnDefinition("districtcode", DataType.Char, 20);
            colDefs[(12)].Property = "_districtcode";
            colDefs[(12)].IsPrimary = false;
            colDefs[(12)].IsIdentity = false;
            colDefs[(12)].MaxNumKey = 0;
            colDefs[(13)] = new ColumnDefinition("wardcode", DataType.Char, 20);
            colDefs[(13)].Property = "_wardcode";
            colDefs[(13)].IsPrimary = false;
            colDefs[(13)].IsIdentity = false;
            colDefs[(13)].MaxNumKey = 0;
            colDefs[(14)] = new ColumnDefinition("precinctcode", DataType.Char, 20);
            colDefs[(14)].Property = "_precinctcode";
            colDefs[(14)].IsPrimary = false;
            colDefs[(14)].IsIdentity = false;
            colDefs[(14)].MaxNumKey = 0;
            // Index 15 fixes the place of lastchangedate in Columns.All and in the map action as
            // well.
            colDefs[(15)] = new ColumnDefinition("lastchangedate", DataType.DateTime);
            colDefs[(15)].Property = "_lastchangedate";
            colDefs[(15)].IsPrimary = false;
            colDefs[(15)].IsIdentity = false;
            colDefs[(15)].MaxNumKey = 0;
            // Index 16 starts the run of six Integer columns, voterflags through military, that
            // ends at index 21.
            colDefs[(16)] = new ColumnDefinition("voterflags", DataType.Integer);
            colDefs[(16)].Property = "_voterflags";
            colDefs[(16)].IsPrimary = false;
            colDefs[(16)].IsIdentity = false;
            colDefs[(16)].MaxNumKey = 0;
            colDefs[(17)] = new ColumnDefinition("voterstatus", DataType.Integer);
            colDefs[(17)].Property = "_voterstatus";
            colDefs[(17)].IsPrimary = false;
            colDefs[(17)].IsIdentity = false;
            colDefs[(17)].MaxNumKey = 0;
            colDefs[(18)] = new ColumnDefinition("challengedvoter", DataType.Integer);
            colDefs[(18)].Property = "_challengedvoter";
            colDefs[(18)].IsPrimary = false;
            colDefs[(18)].IsIdentity = false;
            colDefs[(18)].MaxNumKey = 0;
            colDefs[(19)] = new ColumnDefinition("idrequired", DataType.Integer);
            colDefs[(19)].Property = "_idrequired";
            colDefs[(19)].IsPrimary = false;
            colDefs[(19)].IsIdentity = false;
            colDefs[(19)].MaxNumKey = 0;
            colDefs[(20)] = new ColumnDefinition("tooyoungtovote", DataType.Integer);
            colDefs[(20)].Property = "_tooyoungtovote";
            colDefs[(20)].IsPrimary = false;
            colDefs[(20)].IsIdentity = false;
            colDefs[(20)].MaxNumKey = 0;
            colDefs[(21)] = new ColumnDefinition("military", DataType.Integer);
            colDefs[(21)].Property = "_military";
            colDefs[(21)].IsPrimary = false;
            colDefs[(21)].IsIdentity = false;
            colDefs[(21)].MaxNumKey = 0;
            // Indexes 22 to 25 hold the four DateTime columns createdate, dateregistered,
            // lastactivitydate and confirmnoticedate.
            colDefs[(22)] = new ColumnDefinition("createdate", DataType.DateTime);
            colDefs[(22)].Property = "_createdate";
            colDefs[(22)].IsPrimary = false;
            colDefs[(22)].IsIdentity = false;
            colDefs[(22)].MaxNumKey = 0;
            colDefs[(23)] = new ColumnDefinition("dateregistered", DataType.DateTime);
            colDefs[(23)].Property = "_dateregistered";
            colDefs[(23)].IsPrimary = false;
            colDefs[(23)].IsIdentity = false;
            colDefs[(23)].MaxNumKey = 0;
            colDefs[(24)] = new ColumnDefinition("lastactivitydate", DataType.DateTime);
            colDefs[(24)].Property = "_lastactivitydate";
            colDefs[(24)].IsPrimary = false;
            colDefs[(24)].IsIdentity = false;
            colDefs[(24)].MaxNumKey = 0;
            colDefs[(25)] = new ColumnDefinition("confirmnoticedate", DataType.DateTime);
            colDefs[(25)].Property = "_confirmnoticedate";
            colDefs[(25)].IsPrimary = false;
            colDefs[(25)].IsIdentity = false;
            colDefs[(25)].MaxNumKey = 0;
            // confirmationcode at index 26 is followed by the three 50-character birth place
            // columns at 27 to 29.
            colDefs[(26)] = new ColumnDefinition("confirmationcode", DataType.Char, 20);
            colDefs[(26)].Property = "_confirmationcode";
            colDefs[(26)].IsPrimary = false;
            colDefs[(26)].IsIdentity = false;
            colDefs[(26)].MaxNumKey = 0;
            colDefs[(27)] = new ColumnDefinition("cityofbirth", DataType.Char, 50);
            colDefs[(27)].Property = "_cityofbirth";
            colDefs[(27)].IsPrimary = false;
            colDefs[(27)].IsIdentity = false;
            colDefs[(27)].MaxNumKey = 0;
            colDefs[(28)] = new ColumnDefinition("stateofbirth", DataType.Char, 50);
            colDefs[(28)].Property = "_stateofbirth";
            colDefs[(28)].IsPrimary = false;
            colDefs[(28)].IsIdentity = false;
            colDefs[(28)].MaxNumKey = 0;
            colDefs[(29)] = new ColumnDefinition("countryofbirth", DataType.Char, 50);
            colDefs[(29)].Property = "_countryofbirth";
            colDefs[(29)].IsPrimary = false;
            colDefs[(29)].IsIdentity = false;
            colDefs[(29)].MaxNumKey = 0;
            // Indexes 30 to 35 hold the six Integer reference numbers; none is marked primary and
            // none is indexed.
            colDefs[(30)] = new ColumnDefinition("primaryaddrnum", DataType.Integer);
            colDefs[(30)].Property = "_primaryaddrnum";
            colDefs[(30)].IsPrimary = false;
            colDefs[(30)].IsIdentity = false;
            colDefs[(30)].MaxNumKey = 0;
            colDefs[(31)] = new ColumnDefinition("secondaddrnum", DataType.Integer);
            colDefs[(31)].Property = "_secondaddrnum";
            colDefs[(31)].IsPrimary = false;
            colDefs[(31)].IsIdentity = false;
            colDefs[(31)].MaxNumKey = 0;
            colDefs[(32)] = new ColumnDefinition("absenteeaddrnum", DataType.Integer);
            colDefs[(32)].Property = "_absenteeaddrnum";
            colDefs[(32)].IsPrimary = false;
            colDefs[(32)].IsIdentity = false;
            colDefs[(32)].MaxNumKey = 0;
            colDefs[(33)] = new ColumnDefinition("partynum", DataType.Integer);
            colDefs[(33)].Property = "_partynum";
            colDefs[(33)].IsPrimary = false;
            colDefs[(33)].IsIdentity = false;
            colDefs[(33)].MaxNumKey = 0;
            colDefs[(34)] = new ColumnDefinition("nursinghomenum", DataType.Integer);
            colDefs[(34)].Property = "_nursinghomenum";
            colDefs[(34)].IsPrimary = false;
            colDefs[(34)].IsIdentity = false;
            colDefs[(34)].MaxNumKey = 0;
            // Index 35 is the last slot. Writing colDefs[36] would throw IndexOutOfRangeException,
            // so the array size has to grow before a column is added.
            colDefs[(35)] = new ColumnDefinition("polllocationnum", DataType.Integer);
            colDefs[(35)].Property = "_polllocationnum";
            colDefs[(35)].IsPrimary = false;
            colDefs[(35)].IsIdentity = false;
            colDefs[(35)].MaxNumKey = 0;
            // The single index, voter1, covers voternum alone. Searches on any other column, such
            // as names or codes, have no index defined here.
            IndexDefinition[] idxDefs = new IndexDefinition[1];
            // The index is built from colDefs[0], the voternum entry, and is placed in
            // DbSpace.DEFAULT, the same space as the table.
            idxDefs[(0)] = new IndexDefinition("voter1", new ColumnDefinition[] {
                        colDefs[(0)]}, DbSpace.DEFAULT);

            // The table is named "voter" and is tied to this type, so TableName and this
            // definition name the same table as long as the class name stays voter.
            return new TableDefinition("voter", colDefs, idxDefs, DbSpace.DEFAULT, typeof(voter), "dranerel");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="voter"/> class.
        /// </summary>
        /// <include file='Docs.xml' path='doc/Objects/Constructor[@name="voter"]/summary/node()' />
        /// <example>
        /// <code language="cs">
        /// voter newObj = new voter();
        /// </code>
        /// </example>
        public voter() { }
        
        #region Private Member Vars
        /// <summary>
        /// Built once when the type is first used. The Columns fields also read this value, so it
        /// has to be set before any of them are created. NonSerialized keeps the shared definition
        /// out of each serialized record.
        /// </summary>
        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Filled on first read of TableName; it starts as null.
        /// </summary>
        private static string _tableName;
        #endregion
    }
}
