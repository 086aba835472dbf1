/*
 * Maps the medprintrequest table onto a DataObject. initTableDef runs once to build a static
 * TableDefinition with eleven columns and no indexes. Each column has a private backing field and
 * a property whose setter passes the new value and the column name to setFieldIfDifferent. The
 * nested Columns class builds typed column objects from that shared definition, and ColumnNames
 * repeats the same names as constants. InitializeColumns binds each backing field to its column
 * for the mapper, and SetMaxnumKey is empty because no key is generated.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;


namespace FenteLor
{
    #region Header, DBSpaces, Table, keygroup definitions
    /// <summary>
    /// Maps the medprintrequest table, which defines no indexes, so any lookup by user, queue or
    /// item scans the table.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class medprintrequest : DataObject
    {
        /// <summary>
        /// Assigned once when the type is first used, then shared by every instance and read by the
        /// Columns class. initTableDef must not touch Columns: their initializers would read this
        /// field while it is still null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Internal so other code in the assembly can call it, and each call builds a new
        /// TableDefinition. The class itself only keeps the first one, in _tableDef.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // All numeric columns are Integer and mapped to long fields; delivinstructions is
            // limited to 255 characters.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("requestdate", DataType.DateTime) { Property = "_requestdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("printdatatype", DataType.Integer) { Property = "_printdatatype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("printtype", DataType.Integer) { Property = "_printtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("printflags", DataType.Integer) { Property = "_printflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("pagenum", DataType.Integer) { Property = "_pagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("printformatnum", DataType.Integer) { Property = "_printformatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("pqueuenum", DataType.Integer) { Property = "_pqueuenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("chtnum", DataType.Integer) { Property = "_chtnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("itemnum", DataType.Integer) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("delivinstructions", DataType.Char, 255L) { Property = "_delivinstructions", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // An empty index array is passed rather than null, so the table is created without
            // indexes.
            return new TableDefinition("medprintrequest", columns, new IndexDefinition[0], DbSpace.Space1, typeof(medprintrequest), "dranerel");
        }

        /// <summary>
        /// Hands back the cached definition instead of calling initTableDef again, so every
        /// instance reports the same TableDefinition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        #region database Columns
        private long _usernum;
        /// <summary>
        /// Held as long to match the Integer column type used for every numeric column in this
        /// table.
        /// </summary>
        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                // The name string must match the column name given in initTableDef, as it does in
                // every other setter here.
                setFieldIfDifferent(ref this._usernum, value, "usernum");
            }
        }
        /// <summary>
        /// Starts from the shared default date, so a request saved without setting requestdate
        /// stores that default, not the current time.
        /// </summary>
        private DateTime _requestdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Compared and stored as a full DateTime; this class neither trims nor converts the time
        /// part.
        /// </summary>
        public DateTime requestdate
        {
            get
            {
                return _requestdate;
            }
            set
            {
                setFieldIfDifferent(ref this._requestdate, value, "requestdate");
            }
        }
        private long _printdatatype;
        /// <summary>
        /// Stored as a plain long, and this class checks no range or set of allowed values.
        /// </summary>
        public long printdatatype
        {
            get
            {
                return _printdatatype;
            }
            set
            {
                setFieldIfDifferent(ref this._printdatatype, value, "printdatatype");
            }
        }
        private long _printtype;
        public long printtype
        {
            get
            {
                return _printtype;
            }
            set
            {
                setFieldIfDifferent(ref this._printtype, value, "printtype");
            }
        }
        /// <summary>
        /// printflags is a plain integer here; this class gives no meaning to its bits.
        /// </summary>
        private long _printflags;
        public long printflags
        {
            get
            {
                return _printflags;
            }
            set
            {
                setFieldIfDifferent(ref this._printflags, value, "printflags");
            }
        }
        private long _pagenum;
        public long pagenum
        {
            get
            {
                return _pagenum;
            }
            set
            {
                setFieldIfDifferent(ref this._pagenum, value, "pagenum");
            }
        }
        private long _printformatnum;
        public long printformatnum
        {
            get
            {
                return _printformatnum;
            }
            set
            {
                setFieldIfDifferent(ref this._printformatnum, value, "printformatnum");
            }
        }
        /// <summary>
        /// Like the other numeric columns, 0 is also the value of a field that was never set. A
        /// stored 0 can mean either unset or a real 0.
        /// </summary>
        private long _pqueuenum;
        public long pqueuenum
        {
            get
            {
                return _pqueuenum;
            }
            set
            {
                setFieldIfDifferent(ref this._pqueuenum, value, "pqueuenum");
            }
        }
        private long _chtnum;
        public long chtnum
        {
            get
            {
                return _chtnum;
            }
            set
            {
                setFieldIfDifferent(ref this._chtnum, value, "chtnum");
            }
        }
        private long _itemnum;
        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                setFieldIfDifferent(ref this._itemnum, value, "itemnum");
            }
        }
        /// <summary>
        /// Starts from the shared default string; values over 255 characters do not fit the column.
        /// </summary>
        private string _delivinstructions = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The setter takes any string, including null or one longer than 255 characters, because
        /// this class checks no length.
        /// </summary>
        public string delivinstructions
        {
            get
            {
                return _delivinstructions;
            }
            set
            {
                setFieldIfDifferent(ref this._delivinstructions, value, "delivinstructions");
            }
        }
        #endregion

        /// <summary>
        /// Each entry is found in _tableDef by its column name, so every string here must match a
        /// name in initTableDef. Touching Columns first runs this type's static setup if it has not
        /// run yet.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column types follow the definitions. REQUESTDATE is a DateTimeColumn for
            /// DataType.DateTime and DELIVINSTRUCTIONS a CharColumn for Char, and the other nine
            /// are IntegerColumn.
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly DateTimeColumn REQUESTDATE = DatabaseColumn.Create<DateTimeColumn>("requestdate", _tableDef);
            public static readonly IntegerColumn PRINTDATATYPE = DatabaseColumn.Create<IntegerColumn>("printdatatype", _tableDef);
            public static readonly IntegerColumn PRINTTYPE = DatabaseColumn.Create<IntegerColumn>("printtype", _tableDef);
            public static readonly IntegerColumn PRINTFLAGS = DatabaseColumn.Create<IntegerColumn>("printflags", _tableDef);
            public static readonly IntegerColumn PAGENUM = DatabaseColumn.Create<IntegerColumn>("pagenum", _tableDef);
            public static readonly IntegerColumn PRINTFORMATNUM = DatabaseColumn.Create<IntegerColumn>("printformatnum", _tableDef);
            public static readonly IntegerColumn PQUEUENUM = DatabaseColumn.Create<IntegerColumn>("pqueuenum", _tableDef);
            public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly CharColumn DELIVINSTRUCTIONS = DatabaseColumn.Create<CharColumn>("delivinstructions", _tableDef);

            /// <summary>
            /// The order in All matches the column definitions; keep the two lists in step when
            /// columns change.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERNUM, REQUESTDATE, PRINTDATATYPE, PRINTTYPE, PRINTFLAGS, PAGENUM, PRINTFORMATNUM, PQUEUENUM, CHTNUM, ITEMNUM, DELIVINSTRUCTIONS });
        }

        /// <summary>
        /// These are compile-time constants, so code built against them keeps the old text until it
        /// is rebuilt. They can be used where a constant is required, such as attribute arguments
        /// or case labels.
        /// </summary>
        public static class ColumnNames
        {
            public const string USERNUM = "usernum";
            public const string REQUESTDATE = "requestdate";
            public const string PRINTDATATYPE = "printdatatype";
            public const string PRINTTYPE = "printtype";
            public const string PRINTFLAGS = "printflags";
            public const string PAGENUM = "pagenum";
            public const string PRINTFORMATNUM = "printformatnum";
            public const string PQUEUENUM = "pqueuenum";
            public const string CHTNUM = "chtnum";
            public const string ITEMNUM = "itemnum";
            public const string DELIVINSTRUCTIONS = "delivinstructions";
        }

        /// <summary>
        /// Stays null until TableName is first read.
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Unlocked lazy setup. If two threads read TableName at the same moment, both may
                // assign, but both write the same string.
                if (_tableName == null)
                {
                    // Gives "medprintrequest", the same text passed to TableDefinition in
                    // initTableDef. The two are derived separately, so only the class name keeps
                    // them equal.
                    _tableName = typeof(medprintrequest).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Each field is bound by reference, so the mapper reads and writes the backing field
        /// directly, not through the property setter.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The builder stores this delegate and calls it later with a mapper. It captures this
            // instance, so each ref points at this object's own fields.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // Bindings follow the column order of initTableDef, one per column, with all
                // eleven present.
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _requestdate, Columns.REQUESTDATE);
                objectMapper.MapColumn(ref _printdatatype, Columns.PRINTDATATYPE);
                objectMapper.MapColumn(ref _printtype, Columns.PRINTTYPE);
                objectMapper.MapColumn(ref _printflags, Columns.PRINTFLAGS);
                objectMapper.MapColumn(ref _pagenum, Columns.PAGENUM);
                objectMapper.MapColumn(ref _printformatnum, Columns.PRINTFORMATNUM);
                objectMapper.MapColumn(ref _pqueuenum, Columns.PQUEUENUM);
                objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _delivinstructions, Columns.DELIVINSTRUCTIONS);
            });
        }

        /// <summary>
        /// Left empty because no column is primary or keyed; the table has no generated key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName){}
        /// <summary>
        /// The key path stays standard, and with an empty SetMaxnumKey no value is filled in before
        /// a row is saved.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;
    }
    #endregion
}
