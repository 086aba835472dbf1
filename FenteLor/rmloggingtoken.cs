/*
 * Maps one row of the rmloggingtoken table onto a DataObject: two user-related numbers, creation
 * and expiry dates, a duration, a fixed-width hash string, a token type and flags. initTableDef
 * builds the static table definition once while the type initializes, and the nested Columns
 * handles are created from that same definition by column name, so the names in Columns,
 * ColumnNames, the setters and initTableDef must agree. Writes go through the property setters to
 * setFieldIfDifferent, while reads go through the field bindings set up in InitializeColumns. The
 * table has no primary key and no generated keys, and its only index is non-unique.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    
    
    /// <summary>
    /// This class is used to save a rmloggingtoken record to the database
    /// </summary>
    [Serializable()]
    public  sealed class rmloggingtoken : DataObject
    {
        
        /// <summary>
        /// First column of the table's only index, so lookups by user are the access path the
        /// schema supports; it is not a key and may repeat across rows.
        /// </summary>
        private long _usernum;
        
        /// <summary>
        /// Plain integer column with no index and no primary-key role; nothing in this class
        /// relates it to usernum.
        /// </summary>
        private long _authornum;
        
        /// <summary>
        /// Both dates start at the shared default rather than DateTime.MinValue, so an unset date
        /// is saved as that default.
        /// </summary>
        private DateTime _createdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        
        /// <summary>
        /// Stored in an integer column; nothing in this class derives expiredate from createdate
        /// and duration, so callers keep the three consistent themselves.
        /// </summary>
        private long _duration;
        
        /// <summary>
        /// Stored in a fixed-width char(100) column; depending on the database, values read back
        /// may carry trailing padding.
        /// </summary>
        private string _hashcode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Integer column with no index; the class attaches no meaning to its values.
        /// </summary>
        private long _tokentype;
        
        /// <summary>
        /// Holds a caller-defined integer; no bit values are defined in this class.
        /// </summary>
        private long _flags;
        
        /// <summary>
        /// Second column of the usernum index, so within one user the index is ordered by this
        /// date.
        /// </summary>
        private DateTime _expiredate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        
        /// <summary>
        /// Assigned by initTableDef during static initialization and returned by GetTableDefinition
        /// for every instance, so all rows share this single definition object.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Has no initializer, so it keeps whatever TableName stores in it, even when TableName is
        /// first read from initTableDef while _tableDef above is still being initialized.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// Each member here reads _tableDef, which runs the outer type's static initialization
        /// first, so the definition is already built when DatabaseColumn.Create receives it.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn AUTHORNUM = DatabaseColumn.Create<IntegerColumn>("authornum", _tableDef);
            public static readonly DateTimeColumn CREATEDATE = DatabaseColumn.Create<DateTimeColumn>("createdate", _tableDef);
            public static readonly IntegerColumn DURATION = DatabaseColumn.Create<IntegerColumn>("duration", _tableDef);
            /// <summary>
            /// A CharColumn, not VarcharColumn, to match the fixed-width char type declared for
            /// hashcode in initTableDef.
            /// </summary>
            public static readonly CharColumn HASHCODE = DatabaseColumn.Create<CharColumn>("hashcode", _tableDef);
            public static readonly IntegerColumn TOKENTYPE = DatabaseColumn.Create<IntegerColumn>("tokentype", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly DateTimeColumn EXPIREDATE = DatabaseColumn.Create<DateTimeColumn>("expiredate", _tableDef);
            /// <summary>
            /// Lists the eight handles in the same order as the columns array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {USERNUM, AUTHORNUM, CREATEDATE, DURATION, HASHCODE, TOKENTYPE, FLAGS, EXPIREDATE});
        }
        
        /// <summary>
        /// Plain string copies of the column names for callers that need text; the compiler does
        /// not tie them to Columns, so a rename must be made here, in Columns and in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string USERNUM = "usernum";
            public const string AUTHORNUM = "authornum";
            public const string CREATEDATE = "createdate";
            public const string DURATION = "duration";
            public const string HASHCODE = "hashcode";
            public const string TOKENTYPE = "tokentype";
            public const string FLAGS = "flags";
            public const string EXPIREDATE = "expiredate";
        }
        
        public rmloggingtoken()
        {
        }
        
        /// <inheritdoc//>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition rather than building one per instance.
            return _tableDef;
        }
        
        public long usernum
        {
            get
            {
                return this._usernum;
            }
            set
            {
                // Each setter hands the new value and a column-name literal to
                // setFieldIfDifferent; the literal repeats the ColumnNames entry and has to change
                // with it.
                this.setFieldIfDifferent<long>(ref this._usernum, value, "usernum");
            }
        }
        
        public long authornum
        {
            get
            {
                return this._authornum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._authornum, value, "authornum");
            }
        }
        
        public DateTime createdate
        {
            get
            {
                return this._createdate;
            }
            set
            {
                this.setFieldIfDifferent<DateTime>(ref this._createdate, value, "createdate");
            }
        }
        
        public long duration
        {
            get
            {
                return this._duration;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._duration, value, "duration");
            }
        }
        
        public string hashcode
        {
            get
            {
                return this._hashcode;
            }
            set
            {
                // The value is passed on unchecked; nothing here trims it or enforces the
                // 100-character width of the hashcode column.
                this.setFieldIfDifferent<string>(ref this._hashcode, value, "hashcode");
            }
        }
        
        public long tokentype
        {
            get
            {
                return this._tokentype;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._tokentype, value, "tokentype");
            }
        }
        
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }
        
        public DateTime expiredate
        {
            get
            {
                return this._expiredate;
            }
            set
            {
                this.setFieldIfDifferent<DateTime>(ref this._expiredate, value, "expiredate");
            }
        }
        
        public static string TableName
        {
            get
            {
                // The first call can come from initTableDef during type initialization;
                // typeof(rmloggingtoken).Name gives the simple class name, so the table is named
                // rmloggingtoken with no FenteLor prefix.
                if ((_tableName == null))
                {
                    _tableName = typeof(rmloggingtoken).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda reaches this instance's fields, so the ref bindings target this object;
            // the MapColumn calls follow the same column order as initTableDef.
            builder.SetMapAction(objectMapper => 
            {
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _authornum, Columns.AUTHORNUM);
                objectMapper.MapColumn(ref _createdate, Columns.CREATEDATE);
                objectMapper.MapColumn(ref _duration, Columns.DURATION);
                objectMapper.MapColumn(ref _hashcode, Columns.HASHCODE);
                objectMapper.MapColumn(ref _tokentype, Columns.TOKENTYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _expiredate, Columns.EXPIREDATE);
            });
        }

        /// <summary>
        /// Empty because this table has no primary key column to fill; rows are never assigned a
        /// generated key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Set to true alongside the empty SetMaxnumKey; with no primary key column there is no key
        /// value for a counter to fill.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => true;

        /// <summary>
        /// Returns a TableDefinition object describing this database table.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // No column is marked primary, so rows have no key of their own and identical rows are
            // allowed.
            ColumnDefinition[] columns = new ColumnDefinition[8];
            // Every column follows the same steps: name and type, the private field name in
            // Property, then IsPrimary false, IsIdentity false and MaxNumKey 0, which holds for
            // all eight columns here.
            columns[0] = new ColumnDefinition("usernum", DataType.Integer);
            // Property must spell the private field name exactly, underscore included; the
            // compiler does not check this string, so renaming a field means updating it here too.
            columns[0].Property = "_usernum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("authornum", DataType.Integer);
            columns[1].Property = "_authornum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("createdate", DataType.DateTime);
            columns[2].Property = "_createdate";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("duration", DataType.Integer);
            columns[3].Property = "_duration";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            // Width 100 is the only length limit declared in this table; the other seven columns
            // are integers or dates.
            columns[4] = new ColumnDefinition("hashcode", DataType.Char, ((long)(100)));
            columns[4].Property = "_hashcode";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("tokentype", DataType.Integer);
            columns[5].Property = "_tokentype";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("flags", DataType.Integer);
            columns[6].Property = "_flags";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition("expiredate", DataType.DateTime);
            // columns[7] is referenced by position in the index below, so reordering this array
            // changes which columns the index covers.
            columns[7].Property = "_expiredate";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // The only index is named with suffix "2", not "1", and covers usernum then
            // expiredate; it is not unique, so one user may hold several tokens with the same
            // expiry. Column order matters for lookups that filter on usernum first.
            indexes[0] = new IndexDefinition(rmloggingtoken.TableName + "2", new ColumnDefinition[] {
                        columns[0],
                        columns[7]}, DbSpace.Medium);
            // No IsUnique is set on this index, unlike the other tables here, so the database
            // enforces no uniqueness at all on this table.
            return new TableDefinition(rmloggingtoken.TableName, columns, indexes, Meldanix.Data.DbSpace.Medium, typeof(rmloggingtoken), "dranerel");
        }
    }
}
