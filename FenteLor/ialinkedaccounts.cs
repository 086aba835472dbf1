/*
 * Maps one row of ialinkedaccounts, the widest table in this group. Its eight columns are of three
 * kinds: two 36-character ids, four integers and two dates. initTableDef builds the shared
 * TableDefinition once when the type is initialised. Columns creates typed handles from it, using
 * CharColumn, IntegerColumn and DateTimeColumn to match each DataType. InitializeColumns binds
 * every private field to its handle by reference in definition order, and each setter forwards to
 * setFieldIfDifferent with the column name. String and date fields start from Common.Default
 * constants, and the integer fields start at 0.
 */
namespace FenteLor
{
    using System;
    using Meldanix.ADCU;
    using Meldanix.Data;
    using Meldanix.Logging;
    using FenteLor;

    /// <summary>
    /// Row of ialinkedaccounts, pairing a local id with a remote dranerel number and remote id, plus
    /// consent and link dates; no primary key and no generated key.
    /// </summary>
    [Serializable]
    public sealed class ialinkedaccounts : DataObject
    {
        /// <summary>
        /// Both id columns are defined with length 36 in initTableDef. A longer value is not
        /// limited by the field or the setter here, only by the column definition.
        /// </summary>
        private string _localiaid = Common.Default.ONBASE_DEFAULT_STRING;
        private long _remotehsinum;
        private string _remoteiaid = Common.Default.ONBASE_DEFAULT_STRING;
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// An unset date holds the Common.Default date constant, so code testing whether a date was
        /// set should compare against that constant.
        /// </summary>
        private DateTime _consentexpiredate = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// The user id and type are plain integers starting at 0 until set or mapped.
        /// </summary>
        private long _useridconfirmconsent;
        private long _iatype;
        private DateTime _linkeddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;
        private static string _tableName = null;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public static class Columns
        {
            
            /// <summary>
            /// The CharColumn handles pair with the DataType.Char definitions; the DateTimeColumn
            /// handles below pair with DataType.DateTime.
            /// </summary>
            public static readonly CharColumn LOCALIAID = DatabaseColumn.Create<CharColumn>("localiaid", _tableDef);
            
            public static readonly IntegerColumn REMOTEHSINUM = DatabaseColumn.Create<IntegerColumn>("remotehsinum", _tableDef);
            
            public static readonly CharColumn REMOTEIAID = DatabaseColumn.Create<CharColumn>("remoteiaid", _tableDef);
            
            public static readonly DateTimeColumn CONSENTEXPIREDATE = DatabaseColumn.Create<DateTimeColumn>("consentexpiredate", _tableDef);
            
            public static readonly IntegerColumn USERIDCONFIRMCONSENT = DatabaseColumn.Create<IntegerColumn>("useridconfirmconsent", _tableDef);
            
            public static readonly IntegerColumn IATYPE = DatabaseColumn.Create<IntegerColumn>("iatype", _tableDef);
            
            public static readonly DateTimeColumn LINKEDDATE = DatabaseColumn.Create<DateTimeColumn>("linkeddate", _tableDef);
            
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Eight columns, in the same order as columnDefinitions entries 0 to 7.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(LOCALIAID, REMOTEHSINUM, REMOTEIAID, CONSENTEXPIREDATE, USERIDCONFIRMCONSENT, IATYPE, LINKEDDATE, FLAGS);
        }

        public static class ColumnNames
        {
            public const string LOCALIAID = "localiaid";
            public const string REMOTEHSINUM = "remotehsinum";
            public const string REMOTEIAID = "remoteiaid";
            public const string CONSENTEXPIREDATE = "consentexpiredate";
            public const string USERIDCONFIRMCONSENT = "useridconfirmconsent";
            public const string IATYPE = "iatype";
            public const string LINKEDDATE = "linkeddate";
            public const string FLAGS = "flags";
        }

        public string localiaid
        {
            get
            {
                return _localiaid;
            }
            set
            {
                // The string is passed on as given; nothing in this class checks its length.
                setFieldIfDifferent(ref _localiaid, value, "localiaid");
            }
        }

        public long remotehsinum
        {
            get
            {
                return _remotehsinum;
            }
            set
            {
                setFieldIfDifferent(ref _remotehsinum, value, "remotehsinum");
            }
        }

        public string remoteiaid
        {
            get
            {
                return _remoteiaid;
            }
            set
            {
                setFieldIfDifferent(ref _remoteiaid, value, "remoteiaid");
            }
        }

        public DateTime consentexpiredate
        {
            get
            {
                return _consentexpiredate;
            }
            set
            {
                // DateTime values go through the same setter path as the string and integer
                // fields.
                setFieldIfDifferent(ref _consentexpiredate, value, "consentexpiredate");
            }
        }

        public long useridconfirmconsent
        {
            get
            {
                return _useridconfirmconsent;
            }
            set
            {
                setFieldIfDifferent(ref _useridconfirmconsent, value, "useridconfirmconsent");
            }
        }

        public long iatype
        {
            get
            {
                return _iatype;
            }
            set
            {
                setFieldIfDifferent(ref _iatype, value, "iatype");
            }
        }

        public DateTime linkeddate
        {
            get
            {
                return _linkeddate;
            }
            set
            {
                setFieldIfDifferent(ref _linkeddate, value, "linkeddate");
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

        /// <summary>
        /// Caches typeof(ialinkedaccounts).Name on first read, which equals the table name string
        /// in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(ialinkedaccounts).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // Order matches the column definition entries. The mapper writes through ref into
                // the backing fields, so values loaded this way do not pass through the property
                // setters.
                objectMapper.MapColumn(ref this._localiaid, Columns.LOCALIAID);
                objectMapper.MapColumn(ref this._remotehsinum, Columns.REMOTEHSINUM);
                objectMapper.MapColumn(ref this._remoteiaid, Columns.REMOTEIAID);
                objectMapper.MapColumn(ref this._consentexpiredate, Columns.CONSENTEXPIREDATE);
                objectMapper.MapColumn(ref this._useridconfirmconsent, Columns.USERIDCONFIRMCONSENT);
                objectMapper.MapColumn(ref this._iatype, Columns.IATYPE);
                objectMapper.MapColumn(ref this._linkeddate, Columns.LINKEDDATE);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// No column is primary and none has a nonzero MaxNumKey, so nothing needs a generated key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[8];
            // Length 36 is passed as a nullable long; the other Char column, remoteiaid, uses the
            // same length.
            columnDefinitions[0] = new ColumnDefinition("localiaid", DataType.Char, ((System.Nullable<long>)(36)));
            columnDefinitions[0].Property = "_localiaid";
            columnDefinitions[0].IsPrimary = false;
            columnDefinitions[0].IsIdentity = false;
            columnDefinitions[0].MaxNumKey = 0;
            columnDefinitions[1] = new ColumnDefinition("remotehsinum", DataType.Integer);
            columnDefinitions[1].Property = "_remotehsinum";
            columnDefinitions[1].IsPrimary = false;
            columnDefinitions[1].IsIdentity = false;
            columnDefinitions[1].MaxNumKey = 0;
            columnDefinitions[2] = new ColumnDefinition("remoteiaid", DataType.Char, ((System.Nullable<long>)(36)));
            columnDefinitions[2].Property = "_remoteiaid";
            columnDefinitions[2].IsPrimary = false;
            columnDefinitions[2].IsIdentity = false;
            columnDefinitions[2].MaxNumKey = 0;
            // Date columns take no length argument, like the integer columns.
            columnDefinitions[3] = new ColumnDefinition("consentexpiredate", DataType.DateTime);
            columnDefinitions[3].Property = "_consentexpiredate";
            columnDefinitions[3].IsPrimary = false;
            columnDefinitions[3].IsIdentity = false;
            columnDefinitions[3].MaxNumKey = 0;
            columnDefinitions[4] = new ColumnDefinition("useridconfirmconsent", DataType.Integer);
            columnDefinitions[4].Property = "_useridconfirmconsent";
            columnDefinitions[4].IsPrimary = false;
            columnDefinitions[4].IsIdentity = false;
            columnDefinitions[4].MaxNumKey = 0;
            columnDefinitions[5] = new ColumnDefinition("iatype", DataType.Integer);
            columnDefinitions[5].Property = "_iatype";
            columnDefinitions[5].IsPrimary = false;
            columnDefinitions[5].IsIdentity = false;
            columnDefinitions[5].MaxNumKey = 0;
            columnDefinitions[6] = new ColumnDefinition("linkeddate", DataType.DateTime);
            columnDefinitions[6].Property = "_linkeddate";
            columnDefinitions[6].IsPrimary = false;
            columnDefinitions[6].IsIdentity = false;
            columnDefinitions[6].MaxNumKey = 0;
            columnDefinitions[7] = new ColumnDefinition("flags", DataType.Integer);
            columnDefinitions[7].Property = "_flags";
            columnDefinitions[7].IsPrimary = false;
            columnDefinitions[7].IsIdentity = false;
            columnDefinitions[7].MaxNumKey = 0;
            IndexDefinition[] indexDefinitions = new IndexDefinition[1];
            // The index spans local id, remote dranerel number and remote id, yet is not flagged
            // unique, so the same account link can be stored more than once.
            indexDefinitions[0] = new IndexDefinition("ialinkedaccounts1", new ColumnDefinition[] {
                        columnDefinitions[0],
                        columnDefinitions[1],
                        columnDefinitions[2]}, DbSpace.itemData);
            // Table and index both go in DbSpace.itemData, unlike the content type tables, which
            // use DbSpace.uniqueIndex.
            return new TableDefinition("ialinkedaccounts", columnDefinitions, indexDefinitions, DbSpace.itemData, typeof(ialinkedaccounts), "dranerel");
        }
    }
    
}
