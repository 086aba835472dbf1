/*
 * Maps rows of the systemlockout table, which links a registernum and a usernum to a flags value
 * and a lockoutmessage text of up to 255 bytes. The schema built once by initTableDef feeds the
 * typed handles in Columns. InitializeColumns registers how the four backing fields are read and
 * written. No column is primary, no index is defined and SetMaxnumKey is empty, so rows get no
 * generated key and the caller sets every value.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{
    [Serializable]
    public sealed class systemlockout:
        Meldanix.Data.DataObject 
    {
        #region static metadata
        /// <summary>
        /// One definition for the whole type. initTableDef must not use Columns, because Columns
        /// reads this field and would get null while the field is still being assigned.
        /// </summary>
        [NonSerialized] // metadata to make it much easier to interact with this table
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn REGISTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("registernum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.CharColumn LOCKOUTMESSAGE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("lockoutmessage", _tableDef);

            /// <summary>
            /// The four handles follow the column order of initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(REGISTERNUM, USERNUM, FLAGS, LOCKOUTMESSAGE);
        }

        /// <summary>
        /// Compile-time strings that callers copy in at build time; each must equal the matching
        /// name in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string REGISTERNUM = "registernum";
            public const string USERNUM = "usernum";
            public const string FLAGS = "flags";
            public const string LOCKOUTMESSAGE = "lockoutmessage";
        }
        #endregion static metadata

        #region instance metadata
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion instance metadata

        #region constructor
        public systemlockout():base()
        {
        }
        #endregion constructor

        #region columns
        /// <summary>
        /// Starts at 0, and nothing in this class replaces a 0 with a generated number.
        /// </summary>
        private long _registernum;
        private long _usernum;
        private long _flags;
        private string _lockoutmessage = Default.ONBASE_DEFAULT_STRING;

        public long registernum
        {
            get
            {
                return _registernum;
            }
            set
            {
                setFieldIfDifferent(ref _registernum, value, "registernum");
            }
        }
        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }
        public string lockoutmessage
        {
            get
            {
                return _lockoutmessage;
            }
            set
            {
                // The text argument names the column and must match ColumnNames.LOCKOUTMESSAGE
                // exactly.
                setFieldIfDifferent(ref _lockoutmessage, value, "lockoutmessage");
            }
        }
        #endregion columns

        #region static members
        private static string _tableName;
        public static string TableName
        {
            get {
                // Computed once from the type name and reused. It stays right only while the class
                // name matches the table name.
                if (_tableName == null) {
                     _tableName = typeof(systemlockout).Name; // assumes object name remains 
                }
                return _tableName;
            }
        }
        #endregion static members
        #region instance methods
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Stored for later use by the builder. When it runs, each field is passed by ref, so
            // values land in the fields directly, not through the setters.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper)=> {
            objectMapper.MapColumn(ref this._registernum, Columns.REGISTERNUM);
            objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
            objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            objectMapper.MapColumn(ref this._lockoutmessage, Columns.LOCKOUTMESSAGE);
           });
        }
        /// <summary>
        /// Empty: with no key column, there is no number to generate.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        public override bool UseNonStandardKeyGeneration
        {
            get {
                return false;
            }
        }
        #endregion instance methods

        #region table definition
        internal static TableDefinition initTableDef()
        {
           ColumnDefinition[] columns = new ColumnDefinition[4];
            columns[0] = new ColumnDefinition(/*columnName:*/"registernum", /*dataType:*/(Meldanix.Data.DataType)DataType.Integer);
            columns[0].Property = "_registernum";
            // Neither registernum nor usernum is primary, so the schema alone allows several rows
            // for the same pair.
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition(/*columnName:*/"usernum", /*dataType:*/(Meldanix.Data.DataType)DataType.Integer);
            columns[1].Property = "_usernum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition(/*columnName:*/"flags", /*dataType:*/(Meldanix.Data.DataType)DataType.Integer);
            columns[2].Property = "_flags";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // The limit is 255 bytes, so multi-byte text may fit fewer characters.
            columns[3] = new ColumnDefinition(/*columnName:*/"lockoutmessage", /*dataType:*/(Meldanix.Data.DataType)DataType.VarChar,/*sizeInBytes:*/255);
            columns[3].Property = "_lockoutmessage";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            // No indexes are declared for this table.
            IndexDefinition[] indexes = new IndexDefinition[0];
            return new TableDefinition(/*tableName*/"systemlockout",/*columns*/ columns, /*indexes*/ indexes,/*dbspace*/(DbSpace)DbSpace.DataPrimary, /*dataObjectType*/typeof(systemlockout),/*owner*/"dranerel");
        }
        #endregion table definition
    }
}
