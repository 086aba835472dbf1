/*
 * Maps rows of the pinhistory table onto a serializable data object: a user number, a stored pin
 * hash, a modification time, initialization-vector text and an integer crypto type code. A static
 * TableDefinition built by initTableDef feeds the Columns descriptors and GetTableDefinition.
 * Setters route each change, with its column name, through setFieldIfDifferent, and
 * InitializeColumns binds the backing fields by reference.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor{

    [Serializable]
    public sealed class pinhistory : DataObject {
        /// <summary>
        /// The descriptors reference _tableDef, which is initialized with the outer class, so the
        /// DateTimeColumn and the four other columns are created against the finished definition.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly CharColumn PINHASH = DatabaseColumn.Create<CharColumn>("pinhash", _tableDef);
            public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>("datemodified", _tableDef);
            public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);
            public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                USERNUM, 
                PINHASH, 
                DATEMODIFIED, 
                INITVECTORDATA, 
                CRYPTOTYPE);
        }

        public static class ColumnNames {
            public const string USERNUM = "usernum";
            public const string PINHASH = "pinhash";
            public const string DATEMODIFIED = "datemodified";
            public const string INITVECTORDATA = "initvectordata";
            public const string CRYPTOTYPE = "cryptotype";
        }

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        public long usernum {
            get {
                return _usernum;
            }
            set {
                setFieldIfDifferent<long>(ref _usernum, value, "usernum");
            }
        }
        /// <summary>
        /// pinhash and initvectordata are both CHAR 255 and start at the shared default string.
        /// Neither setter checks their length or format.
        /// </summary>
        public string pinhash {
            get {
                return _pinhash;
            }
            set {
                setFieldIfDifferent<string>(ref _pinhash, value, "pinhash");
            }
        }
        /// <summary>
        /// Starts at the shared default date-time value. Nothing in this class sets it to the
        /// current time, so it stays at that default unless assigned.
        /// </summary>
        public DateTime datemodified {
            get {
                return _datemodified;
            }
            set {
                setFieldIfDifferent<DateTime>(ref _datemodified, value, "datemodified");
            }
        }
        public string initvectordata {
            get {
                return _initvectordata;
            }
            set {
                setFieldIfDifferent<string>(ref _initvectordata, value, "initvectordata");
            }
        }
        /// <summary>
        /// cryptotype is an INTEGER column held as a long that starts at 0. This class defines no
        /// named values or range checks for it.
        /// </summary>
        public long cryptotype {
            get {
                return _cryptotype;
            }
            set {
                setFieldIfDifferent<long>(ref _cryptotype, value, "cryptotype");
            }
        }
        long _usernum;
        string _pinhash = Default.ONBASE_DEFAULT_STRING;
        DateTime _datemodified = Default.ONBASE_DEFAULT_DATETIME;
        string _initvectordata = Default.ONBASE_DEFAULT_STRING;
        long _cryptotype;

        static string _tableName;
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(pinhistory).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The map action binds the five fields in the same order as COLUMN_SET and Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper =>{
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _pinhash, Columns.PINHASH);
                objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
                objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
                objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
            });
        }
        /// <summary>
        /// No-op. No column here is primary or identity, and none has a MaxNumKey other than 0, so
        /// there is no key value to assign.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        [NonSerialized] static TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef() {
            ColumnDefinition[] COLUMN_SET = new ColumnDefinition[]{
                new ColumnDefinition("usernum", DataType.INTEGER){
                    // usernum is not marked primary, and neither is any other column, so nothing
                    // in this definition restricts a user to one row. Each row carries its own pin
                    // hash and datemodified.
                    Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("pinhash", DataType.CHAR, 255){
                    Property = "_pinhash", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("datemodified", DataType.DATETIME){
                    Property = "_datemodified", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("initvectordata", DataType.CHAR, 255){
                    Property = "_initvectordata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("cryptotype", DataType.INTEGER){
                    Property = "_cryptotype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
            };

            // Single index on usernum alone. Like the table, it is stored in DbSpace.HISTORY
            // rather than SYS.
            IndexDefinition[] INDEX_SET = new IndexDefinition[]{
                new IndexDefinition("pinhistory1", new ColumnDefinition[]{COLUMN_SET[0]}, DbSpace.HISTORY),
            };

            return new TableDefinition(
                "pinhistory",
                COLUMN_SET,
                INDEX_SET,
                DbSpace.HISTORY,
                typeof(pinhistory),
                "dranerel");
        }
    }
}
