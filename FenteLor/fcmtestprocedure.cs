/*
 * Maps one row of the fcmtestprocedure table onto a serializable object with forty columns:
 * twenty-nine integer columns and eleven fixed-width character columns. Each column appears in
 * five places that must stay in step: a private field with a property whose setter calls
 * setFieldIfDifferent, a typed entry in Columns, a name constant in ColumnNames, a
 * ColumnDefinition in initTableDef, and a MapColumn call in InitializeColumns. The static
 * TableDefinition is built once by initTableDef when the type initializes. Every Columns entry is
 * created against it, and GetTableDefinition returns it. A new row gets its primary key fctpnum
 * from SetMaxnumKey, which asks KeyGenerator for a legacy FCTPNum value only while the key is
 * still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    #region Data Object Class

    /// <summary runat="server">A serializable object that represents the row in database table fcmtestprocedure.</summary>
    [Serializable]
    public sealed class fcmtestprocedure : DataObject
    {
        /// <summary>Returns an instance of the table definition for fcmtestprocedure.</summary>
        protected internal override TableDefinition GetTableDefinition() { return (TableDefinition)_tableDef; }

        #region Values
    
		/// <summary>
		/// Backing field of the primary key. It is the only column with IsPrimary set and the only
		/// column in the unique index fcmtestprocedure1. As a long it starts at 0, and SetMaxnumKey
		/// treats 0 as not yet assigned.
		/// </summary>
		private long _fctpnum;
        public long fctpnum
        {
            get { return _fctpnum; }
            // Every setter in this class passes its backing field by ref together with the column
            // name as a plain string. Nothing here checks that string against the names in
            // Columns, ColumnNames or initTableDef, so a renamed column has to be changed in the
            // string as well.
            set { setFieldIfDifferent<long>(ref _fctpnum, value, "fctpnum"); }
        }
        
        /// <summary>
        /// Defined as a Char column of width 50 in initTableDef. Like every string field here, it
        /// starts at Default.ONBASE_DEFAULT_STRING rather than null. A new object therefore holds
        /// that value in each string column until it is set or mapped from a row.
        /// </summary>
        private string _fccontrolid = Default.ONBASE_DEFAULT_STRING;
        public string fccontrolid
        {
            get { return _fccontrolid; }
            set { setFieldIfDifferent<string>(ref _fccontrolid, value, "fccontrolid"); }
        }
        
        /// <summary>
        /// Char column of width 100 in initTableDef. It starts at the same default as the other
        /// string fields.
        /// </summary>
        private string _fccategory = Default.ONBASE_DEFAULT_STRING;
        public string fccategory
        {
            get { return _fccategory; }
            set { setFieldIfDifferent<string>(ref _fccategory, value, "fccategory"); }
        }
        
        /// <summary>
        /// Char column of width 100, the same width as fccategory and the two method columns.
        /// </summary>
        private string _fcprocess = Default.ONBASE_DEFAULT_STRING;
        public string fcprocess
        {
            get { return _fcprocess; }
            set { setFieldIfDifferent<string>(ref _fcprocess, value, "fcprocess"); }
        }
        
		/// <summary>
		/// Integer column. Like every long field here, a fresh object holds 0 until the value is
		/// set through the property or written by the mapper.
		/// </summary>
		private long _fcdescnum;
        public long fcdescnum
        {
            get { return _fcdescnum; }
            set { setFieldIfDifferent<long>(ref _fcdescnum, value, "fcdescnum"); }
        }
        
		/// <summary>
		/// Integer column with no range check in this class. Any long value, including zero or a
		/// negative one, is accepted by the setter.
		/// </summary>
		private long _fctestreasonnum;
        public long fctestreasonnum
        {
            get { return _fctestreasonnum; }
            set { setFieldIfDifferent<long>(ref _fctestreasonnum, value, "fctestreasonnum"); }
        }
        
		/// <summary>
		/// Stored as a single long integer column. This class does no further interpretation of the
		/// value.
		/// </summary>
		private long _fcassertions;
        public long fcassertions
        {
            get { return _fcassertions; }
            set { setFieldIfDifferent<long>(ref _fcassertions, value, "fcassertions"); }
        }
        
		private long _fccategorization;
        public long fccategorization
        {
            get { return _fccategorization; }
            set { setFieldIfDifferent<long>(ref _fccategorization, value, "fccategorization"); }
        }
        
		/// <summary>
		/// Integer column. It is separate from fccontroltype and fcsampletype, and nothing here
		/// relates the three.
		/// </summary>
		private long _fctype;
        public long fctype
        {
            get { return _fctype; }
            set { setFieldIfDifferent<long>(ref _fctype, value, "fctype"); }
        }
        
		private long _fccontroltype;
        public long fccontroltype
        {
            get { return _fccontroltype; }
            set { setFieldIfDifferent<long>(ref _fccontroltype, value, "fccontroltype"); }
        }
        
		/// <summary>
		/// Integer column. It is a separate column from fcctrlfrequency further down, and nothing
		/// in this class keeps the two in agreement.
		/// </summary>
		private long _fcfrequency;
        public long fcfrequency
        {
            get { return _fcfrequency; }
            set { setFieldIfDifferent<long>(ref _fcfrequency, value, "fcfrequency"); }
        }
        
        /// <summary>
        /// Kept as a string and defined as a Char column of width 20. This class never parses it as
        /// a number, so any text that fits the column can be stored.
        /// </summary>
        private string _fcsamplesize = Default.ONBASE_DEFAULT_STRING;
        public string fcsamplesize
        {
            get { return _fcsamplesize; }
            set { setFieldIfDifferent<string>(ref _fcsamplesize, value, "fcsamplesize"); }
        }
        
        /// <summary>
        /// Char column of width 255, the widest character column in this table.
        /// </summary>
        private string _fcsamplecrit = Default.ONBASE_DEFAULT_STRING;
        public string fcsamplecrit
        {
            get { return _fcsamplecrit; }
            set { setFieldIfDifferent<string>(ref _fcsamplecrit, value, "fcsamplecrit"); }
        }
        
        /// <summary>
        /// Char column of width 100.
        /// </summary>
        private string _fcsamplemeth = Default.ONBASE_DEFAULT_STRING;
        public string fcsamplemeth
        {
            get { return _fcsamplemeth; }
            set { setFieldIfDifferent<string>(ref _fcsamplemeth, value, "fcsamplemeth"); }
        }
        
		/// <summary>
		/// Integer column. fcrisk and fcriskscale below are independent columns, and no check here
		/// ties one value to the other.
		/// </summary>
		private long _fcrisk;
        public long fcrisk
        {
            get { return _fcrisk; }
            set { setFieldIfDifferent<long>(ref _fcrisk, value, "fcrisk"); }
        }
        
		private long _fcriskscale;
        public long fcriskscale
        {
            get { return _fcriskscale; }
            set { setFieldIfDifferent<long>(ref _fcriskscale, value, "fcriskscale"); }
        }
        
        /// <summary>
        /// Held as text in a Char column of width 20, the same width as fcsamplesize, fcctrltestpct
        /// and fcctrltestsize. No numeric conversion or range check happens in this class.
        /// </summary>
        private string _fcsamplepercent = Default.ONBASE_DEFAULT_STRING;
        public string fcsamplepercent
        {
            get { return _fcsamplepercent; }
            set { setFieldIfDifferent<string>(ref _fcsamplepercent, value, "fcsamplepercent"); }
        }
        
		/// <summary>
		/// Integer column, placed between the two string sample columns in every list of this
		/// class. That order must be kept the same across Columns.All, ColumnNames and tcolumns.
		/// </summary>
		private long _fcsampletype;
        public long fcsampletype
        {
            get { return _fcsampletype; }
            set { setFieldIfDifferent<long>(ref _fcsampletype, value, "fcsampletype"); }
        }
        
        /// <summary>
        /// Char column of width 50, the same width as fccontrolid.
        /// </summary>
        private string _fcimpactonfin = Default.ONBASE_DEFAULT_STRING;
        public string fcimpactonfin
        {
            get { return _fcimpactonfin; }
            set { setFieldIfDifferent<string>(ref _fcimpactonfin, value, "fcimpactonfin"); }
        }
        
		private long _fccomplexity;
        public long fccomplexity
        {
            get { return _fccomplexity; }
            set { setFieldIfDifferent<long>(ref _fccomplexity, value, "fccomplexity"); }
        }
        
		/// <summary>
		/// Integer column, separate from fcfrequency, with no check that links the two.
		/// </summary>
		private long _fcctrlfrequency;
        public long fcctrlfrequency
        {
            get { return _fcctrlfrequency; }
            set { setFieldIfDifferent<long>(ref _fcctrlfrequency, value, "fcctrlfrequency"); }
        }
        
        /// <summary>
        /// Char column of width 20 holding text, not a number.
        /// </summary>
        private string _fcctrltestpct = Default.ONBASE_DEFAULT_STRING;
        public string fcctrltestpct
        {
            get { return _fcctrltestpct; }
            set { setFieldIfDifferent<string>(ref _fcctrltestpct, value, "fcctrltestpct"); }
        }
        
        /// <summary>
        /// Char column of width 20. It pairs with fcctrltestpct only by position; no code here
        /// relates them.
        /// </summary>
        private string _fcctrltestsize = Default.ONBASE_DEFAULT_STRING;
        public string fcctrltestsize
        {
            get { return _fcctrltestsize; }
            set { setFieldIfDifferent<string>(ref _fcctrltestsize, value, "fcctrltestsize"); }
        }
        
		/// <summary>
		/// Integer column. It is the only long among the five fcctrl columns that sit between
		/// fccomplexity and testerusernum.
		/// </summary>
		private long _fcctrltesttype;
        public long fcctrltesttype
        {
            get { return _fcctrltesttype; }
            set { setFieldIfDifferent<long>(ref _fcctrltesttype, value, "fcctrltesttype"); }
        }
        
        /// <summary>
        /// Char column of width 100, the last string column in the table.
        /// </summary>
        private string _fcctrltestmeth = Default.ONBASE_DEFAULT_STRING;
        public string fcctrltestmeth
        {
            get { return _fcctrltestmeth; }
            set { setFieldIfDifferent<string>(ref _fcctrltestmeth, value, "fcctrltestmeth"); }
        }
        
		/// <summary>
		/// Integer column. Like the five reviewer columns below, it holds a number and not an
		/// object reference, so this class does no lookup on it.
		/// </summary>
		private long _testerusernum;
        public long testerusernum
        {
            get { return _testerusernum; }
            set { setFieldIfDifferent<long>(ref _testerusernum, value, "testerusernum"); }
        }
        
		/// <summary>
		/// reviewerusernum and reviewer2usernum through reviewer5usernum are five separate integer
		/// columns. Each has its own field, property, Columns entry, ColumnNames constant,
		/// ColumnDefinition and MapColumn call, and all six must be kept in step if a column is
		/// added or removed.
		/// </summary>
		private long _reviewerusernum;
        public long reviewerusernum
        {
            get { return _reviewerusernum; }
            set { setFieldIfDifferent<long>(ref _reviewerusernum, value, "reviewerusernum"); }
        }
        
		private long _reviewer2usernum;
        public long reviewer2usernum
        {
            get { return _reviewer2usernum; }
            set { setFieldIfDifferent<long>(ref _reviewer2usernum, value, "reviewer2usernum"); }
        }
        
		private long _reviewer3usernum;
        public long reviewer3usernum
        {
            get { return _reviewer3usernum; }
            set { setFieldIfDifferent<long>(ref _reviewer3usernum, value, "reviewer3usernum"); }
        }
        
		private long _reviewer4usernum;
        public long reviewer4usernum
        {
            get { return _reviewer4usernum; }
            set { setFieldIfDifferent<long>(ref _reviewer4usernum, value, "reviewer4usernum"); }
        }
        
		private long _reviewer5usernum;
        public long reviewer5usernum
        {
            get { return _reviewer5usernum; }
            set { setFieldIfDifferent<long>(ref _reviewer5usernum, value, "reviewer5usernum"); }
        }
        
		/// <summary>
		/// Integer column distinct from fcdescnum. Both exist side by side, and neither is derived
		/// from the other here.
		/// </summary>
		private long _fcprocdescnum;
        public long fcprocdescnum
        {
            get { return _fcprocdescnum; }
            set { setFieldIfDifferent<long>(ref _fcprocdescnum, value, "fcprocdescnum"); }
        }
        
		/// <summary>
		/// Integer column with no range check. Any long value passes through the setter unchanged.
		/// </summary>
		private long _status;
        public long status
        {
            get { return _status; }
            set { setFieldIfDifferent<long>(ref _status, value, "status"); }
        }
        
		private long _fcentitynum;
        public long fcentitynum
        {
            get { return _fcentitynum; }
            set { setFieldIfDifferent<long>(ref _fcentitynum, value, "fcentitynum"); }
        }
        
		private long _fccompanynum;
        public long fccompanynum
        {
            get { return _fccompanynum; }
            set { setFieldIfDifferent<long>(ref _fccompanynum, value, "fccompanynum"); }
        }
        
		/// <summary>
		/// Stored as a long with no lower bound in this class, so zero and negative values are
		/// accepted as they are.
		/// </summary>
		private long _fcdaystocomplete;
        public long fcdaystocomplete
        {
            get { return _fcdaystocomplete; }
            set { setFieldIfDifferent<long>(ref _fcdaystocomplete, value, "fcdaystocomplete"); }
        }
        
		/// <summary>
		/// Held as one long. This class does no bit handling on the value; it only stores and maps
		/// it.
		/// </summary>
		private long _flags;
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }
        
		private long _returntoreviewer;
        public long returntoreviewer
        {
            get { return _returntoreviewer; }
            set { setFieldIfDifferent<long>(ref _returntoreviewer, value, "returntoreviewer"); }
        }
        
		/// <summary>
		/// numaddreviewsreq and numaddreviewsdone are independent columns. Nothing in this class
		/// compares them or keeps one within the other.
		/// </summary>
		private long _numaddreviewsreq;
        public long numaddreviewsreq
        {
            get { return _numaddreviewsreq; }
            set { setFieldIfDifferent<long>(ref _numaddreviewsreq, value, "numaddreviewsreq"); }
        }
        
		private long _numaddreviewsdone;
        public long numaddreviewsdone
        {
            get { return _numaddreviewsdone; }
            set { setFieldIfDifferent<long>(ref _numaddreviewsdone, value, "numaddreviewsdone"); }
        }
        #endregion
        #region Table Definition

        /// <summary>The name of this DataObject.</summary>
        private static string _tableName = null;
        
        /// <summary>The name of the database table used to store this object.</summary>
        public static string TableName
        {
            get
            {
                // Computed on first read and then cached in _tableName.
                // typeof(fcmtestprocedure).Name gives the class name, which matches the table name
                // passed to TableDefinition in initTableDef. If the class were renamed, TableName
                // would change but the definition's table name would not.
                if (_tableName == null)
                {
                    _tableName = typeof(fcmtestprocedure).Name;
                }

                return _tableName;
            }
        }

        /// <summary>Column definitions for the fcmtestprocedure DataObject.</summary>
        public static class Columns
        {
            /// <summary>
            /// Each entry is created against _tableDef, so it depends on the outer type's static
            /// field already being assigned. initTableDef never reads Columns, so building the
            /// definition does not re-enter this class.
            /// </summary>
            public static readonly IntegerColumn FCTPNUM = DatabaseColumn.Create<IntegerColumn>("fctpnum", _tableDef);
            public static readonly CharColumn FCCONTROLID = DatabaseColumn.Create<CharColumn>("fccontrolid", _tableDef);
            public static readonly CharColumn FCCATEGORY = DatabaseColumn.Create<CharColumn>("fccategory", _tableDef);
            public static readonly CharColumn FCPROCESS = DatabaseColumn.Create<CharColumn>("fcprocess", _tableDef);
            public static readonly IntegerColumn FCDESCNUM = DatabaseColumn.Create<IntegerColumn>("fcdescnum", _tableDef);
            public static readonly IntegerColumn FCTESTREASONNUM = DatabaseColumn.Create<IntegerColumn>("fctestreasonnum", _tableDef);
            public static readonly IntegerColumn FCASSERTIONS = DatabaseColumn.Create<IntegerColumn>("fcassertions", _tableDef);
            public static readonly IntegerColumn FCCATEGORIZATION = DatabaseColumn.Create<IntegerColumn>("fccategorization", _tableDef);
            public static readonly IntegerColumn FCTYPE = DatabaseColumn.Create<IntegerColumn>("fctype", _tableDef);
            public static readonly IntegerColumn FCCONTROLTYPE = DatabaseColumn.Create<IntegerColumn>("fccontroltype", _tableDef);
            public static readonly IntegerColumn FCFREQUENCY = DatabaseColumn.Create<IntegerColumn>("fcfrequency", _tableDef);
            public static readonly CharColumn FCSAMPLESIZE = DatabaseColumn.Create<CharColumn>("fcsamplesize", _tableDef);
            public static readonly CharColumn FCSAMPLECRIT = DatabaseColumn.Create<CharColumn>("fcsamplecrit", _tableDef);
            public static readonly CharColumn FCSAMPLEMETH = DatabaseColumn.Create<CharColumn>("fcsamplemeth", _tableDef);
            public static readonly IntegerColumn FCRISK = DatabaseColumn.Create<IntegerColumn>("fcrisk", _tableDef);
            public static readonly IntegerColumn FCRISKSCALE = DatabaseColumn.Create<IntegerColumn>("fcriskscale", _tableDef);
            public static readonly CharColumn FCSAMPLEPERCENT = DatabaseColumn.Create<CharColumn>("fcsamplepercent", _tableDef);
            public static readonly IntegerColumn FCSAMPLETYPE = DatabaseColumn.Create<IntegerColumn>("fcsampletype", _tableDef);
            public static readonly CharColumn FCIMPACTONFIN = DatabaseColumn.Create<CharColumn>("fcimpactonfin", _tableDef);
            public static readonly IntegerColumn FCCOMPLEXITY = DatabaseColumn.Create<IntegerColumn>("fccomplexity", _tableDef);
            public static readonly IntegerColumn FCCTRLFREQUENCY = DatabaseColumn.Create<IntegerColumn>("fcctrlfrequency", _tableDef);
            public static readonly CharColumn FCCTRLTESTPCT = DatabaseColumn.Create<CharColumn>("fcctrltestpct", _tableDef);
            public static readonly CharColumn FCCTRLTESTSIZE = DatabaseColumn.Create<CharColumn>("fcctrltestsize", _tableDef);
            public static readonly IntegerColumn FCCTRLTESTTYPE = DatabaseColumn.Create<IntegerColumn>("fcctrltesttype", _tableDef);
            public static readonly CharColumn FCCTRLTESTMETH = DatabaseColumn.Create<CharColumn>("fcctrltestmeth", _tableDef);
            public static readonly IntegerColumn TESTERUSERNUM = DatabaseColumn.Create<IntegerColumn>("testerusernum", _tableDef);
            public static readonly IntegerColumn REVIEWERUSERNUM = DatabaseColumn.Create<IntegerColumn>("reviewerusernum", _tableDef);
            public static readonly IntegerColumn REVIEWER2USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer2usernum", _tableDef);
            public static readonly IntegerColumn REVIEWER3USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer3usernum", _tableDef);
            public static readonly IntegerColumn REVIEWER4USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer4usernum", _tableDef);
            public static readonly IntegerColumn REVIEWER5USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer5usernum", _tableDef);
            public static readonly IntegerColumn FCPROCDESCNUM = DatabaseColumn.Create<IntegerColumn>("fcprocdescnum", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly IntegerColumn FCENTITYNUM = DatabaseColumn.Create<IntegerColumn>("fcentitynum", _tableDef);
            public static readonly IntegerColumn FCCOMPANYNUM = DatabaseColumn.Create<IntegerColumn>("fccompanynum", _tableDef);
            public static readonly IntegerColumn FCDAYSTOCOMPLETE = DatabaseColumn.Create<IntegerColumn>("fcdaystocomplete", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn RETURNTOREVIEWER = DatabaseColumn.Create<IntegerColumn>("returntoreviewer", _tableDef);
            public static readonly IntegerColumn NUMADDREVIEWSREQ = DatabaseColumn.Create<IntegerColumn>("numaddreviewsreq", _tableDef);
            public static readonly IntegerColumn NUMADDREVIEWSDONE = DatabaseColumn.Create<IntegerColumn>("numaddreviewsdone", _tableDef);

            /// <summary>
            /// Lists all forty column entries in the same order as the fields, the ColumnNames
            /// constants, the MapColumn calls and the tcolumns indexes. A column added above must
            /// also be added here.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                FCTPNUM,
                FCCONTROLID,
                FCCATEGORY,
                FCPROCESS,
                FCDESCNUM,
                FCTESTREASONNUM,
                FCASSERTIONS,
                FCCATEGORIZATION,
                FCTYPE,
                FCCONTROLTYPE,
                FCFREQUENCY,
                FCSAMPLESIZE,
                FCSAMPLECRIT,
                FCSAMPLEMETH,
                FCRISK,
                FCRISKSCALE,
                FCSAMPLEPERCENT,
                FCSAMPLETYPE,
                FCIMPACTONFIN,
                FCCOMPLEXITY,
                FCCTRLFREQUENCY,
                FCCTRLTESTPCT,
                FCCTRLTESTSIZE,
                FCCTRLTESTTYPE,
                FCCTRLTESTMETH,
                TESTERUSERNUM,
                REVIEWERUSERNUM,
                REVIEWER2USERNUM,
                REVIEWER3USERNUM,
                REVIEWER4USERNUM,
                REVIEWER5USERNUM,
                FCPROCDESCNUM,
                STATUS,
                FCENTITYNUM,
                FCCOMPANYNUM,
                FCDAYSTOCOMPLETE,
                FLAGS,
                RETURNTOREVIEWER,
                NUMADDREVIEWSREQ,
                NUMADDREVIEWSDONE
            );
        }

        /// <summary>The column names for the fcmtestprocedure DataObject.</summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are compile-time constants. Code in other assemblies that uses them gets the
            /// value copied in at its own build, so changing a string here takes effect there only
            /// after those assemblies are rebuilt.
            /// </summary>
            public const string FCTPNUM = "fctpnum";
            public const string FCCONTROLID = "fccontrolid";
            public const string FCCATEGORY = "fccategory";
            public const string FCPROCESS = "fcprocess";
            public const string FCDESCNUM = "fcdescnum";
            public const string FCTESTREASONNUM = "fctestreasonnum";
            public const string FCASSERTIONS = "fcassertions";
            public const string FCCATEGORIZATION = "fccategorization";
            public const string FCTYPE = "fctype";
            public const string FCCONTROLTYPE = "fccontroltype";
            public const string FCFREQUENCY = "fcfrequency";
            public const string FCSAMPLESIZE = "fcsamplesize";
            public const string FCSAMPLECRIT = "fcsamplecrit";
            public const string FCSAMPLEMETH = "fcsamplemeth";
            public const string FCRISK = "fcrisk";
            public const string FCRISKSCALE = "fcriskscale";
            public const string FCSAMPLEPERCENT = "fcsamplepercent";
            public const string FCSAMPLETYPE = "fcsampletype";
            public const string FCIMPACTONFIN = "fcimpactonfin";
            public const string FCCOMPLEXITY = "fccomplexity";
            public const string FCCTRLFREQUENCY = "fcctrlfrequency";
            public const string FCCTRLTESTPCT = "fcctrltestpct";
            public const string FCCTRLTESTSIZE = "fcctrltestsize";
            public const string FCCTRLTESTTYPE = "fcctrltesttype";
            public const string FCCTRLTESTMETH = "fcctrltestmeth";
            public const string TESTERUSERNUM = "testerusernum";
            public const string REVIEWERUSERNUM = "reviewerusernum";
            public const string REVIEWER2USERNUM = "reviewer2usernum";
            public const string REVIEWER3USERNUM = "reviewer3usernum";
            public const string REVIEWER4USERNUM = "reviewer4usernum";
            public const string REVIEWER5USERNUM = "reviewer5usernum";
            public const string FCPROCDESCNUM = "fcprocdescnum";
            public const string STATUS = "status";
            public const string FCENTITYNUM = "fcentitynum";
            public const string FCCOMPANYNUM = "fccompanynum";
            public const string FCDAYSTOCOMPLETE = "fcdaystocomplete";
            public const string FLAGS = "flags";
            public const string RETURNTOREVIEWER = "returntoreviewer";
            public const string NUMADDREVIEWSREQ = "numaddreviewsreq";
            public const string NUMADDREVIEWSDONE = "numaddreviewsdone";
        }
                /// <summary>Defines the attributes of the database table 'fcmtestprocedure'.</summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>Initializes the columns for the fcmtestprocedure DataObject.</summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance and binds each private field by ref to its Columns
            // entry. Whatever the mapper writes therefore goes straight into the fields, not
            // through the properties and their setFieldIfDifferent calls.
            builder.SetMapAction(objectMapper =>
            {
                // The calls follow the same order as Columns.All, and each field is paired with
                // the entry of the same name. A field bound to the wrong entry would take another
                // column's value without any error in this class.
                objectMapper.MapColumn(ref _fctpnum, Columns.FCTPNUM);
                objectMapper.MapColumn(ref _fccontrolid, Columns.FCCONTROLID);
                objectMapper.MapColumn(ref _fccategory, Columns.FCCATEGORY);
                objectMapper.MapColumn(ref _fcprocess, Columns.FCPROCESS);
                objectMapper.MapColumn(ref _fcdescnum, Columns.FCDESCNUM);
                objectMapper.MapColumn(ref _fctestreasonnum, Columns.FCTESTREASONNUM);
                objectMapper.MapColumn(ref _fcassertions, Columns.FCASSERTIONS);
                objectMapper.MapColumn(ref _fccategorization, Columns.FCCATEGORIZATION);
                objectMapper.MapColumn(ref _fctype, Columns.FCTYPE);
                objectMapper.MapColumn(ref _fccontroltype, Columns.FCCONTROLTYPE);
                objectMapper.MapColumn(ref _fcfrequency, Columns.FCFREQUENCY);
                objectMapper.MapColumn(ref _fcsamplesize, Columns.FCSAMPLESIZE);
                objectMapper.MapColumn(ref _fcsamplecrit, Columns.FCSAMPLECRIT);
                objectMapper.MapColumn(ref _fcsamplemeth, Columns.FCSAMPLEMETH);
                objectMapper.MapColumn(ref _fcrisk, Columns.FCRISK);
                objectMapper.MapColumn(ref _fcriskscale, Columns.FCRISKSCALE);
                objectMapper.MapColumn(ref _fcsamplepercent, Columns.FCSAMPLEPERCENT);
                objectMapper.MapColumn(ref _fcsampletype, Columns.FCSAMPLETYPE);
                objectMapper.MapColumn(ref _fcimpactonfin, Columns.FCIMPACTONFIN);
                objectMapper.MapColumn(ref _fccomplexity, Columns.FCCOMPLEXITY);
                objectMapper.MapColumn(ref _fcctrlfrequency, Columns.FCCTRLFREQUENCY);
                objectMapper.MapColumn(ref _fcctrltestpct, Columns.FCCTRLTESTPCT);
                objectMapper.MapColumn(ref _fcctrltestsize, Columns.FCCTRLTESTSIZE);
                objectMapper.MapColumn(ref _fcctrltesttype, Columns.FCCTRLTESTTYPE);
                objectMapper.MapColumn(ref _fcctrltestmeth, Columns.FCCTRLTESTMETH);
                objectMapper.MapColumn(ref _testerusernum, Columns.TESTERUSERNUM);
                objectMapper.MapColumn(ref _reviewerusernum, Columns.REVIEWERUSERNUM);
                objectMapper.MapColumn(ref _reviewer2usernum, Columns.REVIEWER2USERNUM);
                objectMapper.MapColumn(ref _reviewer3usernum, Columns.REVIEWER3USERNUM);
                objectMapper.MapColumn(ref _reviewer4usernum, Columns.REVIEWER4USERNUM);
                objectMapper.MapColumn(ref _reviewer5usernum, Columns.REVIEWER5USERNUM);
                objectMapper.MapColumn(ref _fcprocdescnum, Columns.FCPROCDESCNUM);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _fcentitynum, Columns.FCENTITYNUM);
                objectMapper.MapColumn(ref _fccompanynum, Columns.FCCOMPANYNUM);
                objectMapper.MapColumn(ref _fcdaystocomplete, Columns.FCDAYSTOCOMPLETE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _returntoreviewer, Columns.RETURNTOREVIEWER);
                objectMapper.MapColumn(ref _numaddreviewsreq, Columns.NUMADDREVIEWSREQ);
                objectMapper.MapColumn(ref _numaddreviewsdone, Columns.NUMADDREVIEWSDONE);
            });
        }

        /// <summary>Initializes the TableDefinition for the fcmtestprocedure DataObject.</summary>
		internal static TableDefinition initTableDef()
        {
            // The array size has to equal the column count, which is forty here. Indexes run from
            // 0 to 39 in the same order as Columns.All.
            ColumnDefinition[] tcolumns = new ColumnDefinition[40];
            // fctpnum must stay at index 0, because the index definition below takes tcolumns[0]
            // by position. It is also the only column with IsPrimary set and the only one with a
            // nonzero MaxNumKey.
            tcolumns[0] = new ColumnDefinition("fctpnum", DataType.Integer){ Property="_fctpnum", IsPrimary=true, IsIdentity=false, MaxNumKey=598 };
            // Char columns pass a width as the third constructor argument, while integer columns
            // pass none. Here the width is 50.
            tcolumns[1] = new ColumnDefinition("fccontrolid", DataType.Char, 50){ Property="_fccontrolid", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[2] = new ColumnDefinition("fccategory", DataType.Char, 100){ Property="_fccategory", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[3] = new ColumnDefinition("fcprocess", DataType.Char, 100){ Property="_fcprocess", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[4] = new ColumnDefinition("fcdescnum", DataType.Integer){ Property="_fcdescnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[5] = new ColumnDefinition("fctestreasonnum", DataType.Integer){ Property="_fctestreasonnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[6] = new ColumnDefinition("fcassertions", DataType.Integer){ Property="_fcassertions", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[7] = new ColumnDefinition("fccategorization", DataType.Integer){ Property="_fccategorization", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[8] = new ColumnDefinition("fctype", DataType.Integer){ Property="_fctype", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[9] = new ColumnDefinition("fccontroltype", DataType.Integer){ Property="_fccontroltype", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[10] = new ColumnDefinition("fcfrequency", DataType.Integer){ Property="_fcfrequency", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            // Width 20, shared with the other sample and test percent or size columns.
            tcolumns[11] = new ColumnDefinition("fcsamplesize", DataType.Char, 20){ Property="_fcsamplesize", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            // Width 255, the largest of the Char widths in this table.
            tcolumns[12] = new ColumnDefinition("fcsamplecrit", DataType.Char, 255){ Property="_fcsamplecrit", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[13] = new ColumnDefinition("fcsamplemeth", DataType.Char, 100){ Property="_fcsamplemeth", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[14] = new ColumnDefinition("fcrisk", DataType.Integer){ Property="_fcrisk", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[15] = new ColumnDefinition("fcriskscale", DataType.Integer){ Property="_fcriskscale", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[16] = new ColumnDefinition("fcsamplepercent", DataType.Char, 20){ Property="_fcsamplepercent", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[17] = new ColumnDefinition("fcsampletype", DataType.Integer){ Property="_fcsampletype", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[18] = new ColumnDefinition("fcimpactonfin", DataType.Char, 50){ Property="_fcimpactonfin", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[19] = new ColumnDefinition("fccomplexity", DataType.Integer){ Property="_fccomplexity", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[20] = new ColumnDefinition("fcctrlfrequency", DataType.Integer){ Property="_fcctrlfrequency", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[21] = new ColumnDefinition("fcctrltestpct", DataType.Char, 20){ Property="_fcctrltestpct", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[22] = new ColumnDefinition("fcctrltestsize", DataType.Char, 20){ Property="_fcctrltestsize", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[23] = new ColumnDefinition("fcctrltesttype", DataType.Integer){ Property="_fcctrltesttype", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[24] = new ColumnDefinition("fcctrltestmeth", DataType.Char, 100){ Property="_fcctrltestmeth", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            // From here through index 39 every column is an integer. This matches the run of long
            // fields that ends the Values region.
            tcolumns[25] = new ColumnDefinition("testerusernum", DataType.Integer){ Property="_testerusernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[26] = new ColumnDefinition("reviewerusernum", DataType.Integer){ Property="_reviewerusernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[27] = new ColumnDefinition("reviewer2usernum", DataType.Integer){ Property="_reviewer2usernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[28] = new ColumnDefinition("reviewer3usernum", DataType.Integer){ Property="_reviewer3usernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[29] = new ColumnDefinition("reviewer4usernum", DataType.Integer){ Property="_reviewer4usernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[30] = new ColumnDefinition("reviewer5usernum", DataType.Integer){ Property="_reviewer5usernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[31] = new ColumnDefinition("fcprocdescnum", DataType.Integer){ Property="_fcprocdescnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[32] = new ColumnDefinition("status", DataType.Integer){ Property="_status", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[33] = new ColumnDefinition("fcentitynum", DataType.Integer){ Property="_fcentitynum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[34] = new ColumnDefinition("fccompanynum", DataType.Integer){ Property="_fccompanynum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[35] = new ColumnDefinition("fcdaystocomplete", DataType.Integer){ Property="_fcdaystocomplete", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[36] = new ColumnDefinition("flags", DataType.Integer){ Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[37] = new ColumnDefinition("returntoreviewer", DataType.Integer){ Property="_returntoreviewer", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[38] = new ColumnDefinition("numaddreviewsreq", DataType.Integer){ Property="_numaddreviewsreq", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };
            tcolumns[39] = new ColumnDefinition("numaddreviewsdone", DataType.Integer){ Property="_numaddreviewsdone", IsPrimary=false, IsIdentity=false, MaxNumKey=0 };

            // The table has a single index, built on fctpnum alone and marked unique. No other
            // column carries uniqueness.
            IndexDefinition[] tindexes = new IndexDefinition[1];
            // The index is placed in DbSpace.Dranerel, the same value passed for the table itself
            // on the next line.
            tindexes[0] = new IndexDefinition("fcmtestprocedure1", new[] { tcolumns[0] }, DbSpace.Dranerel){ IsUnique=true };
            // The table name string here and TableName above must agree for the two to name the
            // same table. The type argument ties the definition back to this class.
            return new TableDefinition("fcmtestprocedure", tcolumns, tindexes, DbSpace.Dranerel, typeof(FenteLor.fcmtestprocedure), "dranerel");
        }

        /// <summary>Assigns the max numkey to the primary key if it's not already set.</summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only zero counts as unassigned. Any other value, negatives included, is kept as it
            // is, and no key is requested.
            if (fctpnum == 0)
            {
                // The key comes from the FCTPNum legacy counter kept for the given data source,
                // not from the database. The column is defined with IsIdentity=false, so this call
                // is the only place in this class that issues a new fctpnum. Running it twice on
                // the same object does nothing the second time, because fctpnum is no longer zero.
                // Assigning through the property rather than the field sends the new key through
                // setFieldIfDifferent, the same path every other column change uses.
                fctpnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCTPNum);
            }
        }

        /// <summary>When true, uses a data source specific key generation strategy. By default this is false, meaning the 128-id max num based system is used to generate keys.</summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Returns a constant false for every instance. Nothing in this class switches it per
            // data source, so SetMaxnumKey's legacy-key path is the only key assignment defined
            // here.
            get { return false; }
        }

        #endregion
    }
    #endregion
}
