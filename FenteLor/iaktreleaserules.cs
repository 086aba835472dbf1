/*
 * Maps one row of iaktreleaserules: a keyword type number, a rule number, an outbound operator, an
 * outbound value limiter string of up to 255 characters, and the row's own record number. Unlike
 * the other tables in this group it has a primary key, iaktreleaserulnum. SetMaxnumKey fills that
 * key from KeyGenerator.GenerateLegacyKey while it is still zero. initTableDef builds the shared
 * TableDefinition at type initialisation, Columns binds typed handles to it, and InitializeColumns
 * ties each field to its handle by reference.
 */
namespace FenteLor
{
    using System;
    using Meldanix.ADCU;
    using Meldanix.Data;
    using Meldanix.Logging;
    using FenteLor;

    [Serializable]
    public sealed class iaktreleaserules : DataObject
    {
        private long _keytypenum;
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private long _iarulenum;
        private long _outboundoperator;
        /// <summary>
        /// A new row holds the shared default string constant here until a value is assigned or
        /// mapped in; the integer fields start at 0.
        /// </summary>
        private string _outboundvaluelimiter = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Primary key. Zero means not yet assigned, which is the condition SetMaxnumKey checks.
        /// </summary>
        private long _iaktreleaserulnum;
        private static string _tableName = null;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public static class Columns
        {
            
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            
            public static readonly IntegerColumn IARULENUM = DatabaseColumn.Create<IntegerColumn>("iarulenum", _tableDef);
            
            public static readonly IntegerColumn OUTBOUNDOPERATOR = DatabaseColumn.Create<IntegerColumn>("outboundoperator", _tableDef);
            
            /// <summary>
            /// The only character column, created as CharColumn to match DataType.Char in
            /// initTableDef.
            /// </summary>
            public static readonly CharColumn OUTBOUNDVALUELIMITER = DatabaseColumn.Create<CharColumn>("outboundvaluelimiter", _tableDef);
            
            public static readonly IntegerColumn IAKTRELEASERULNUM = DatabaseColumn.Create<IntegerColumn>("iaktreleaserulnum", _tableDef);

            /// <summary>
            /// All lists the five columns in definition order, ending with the key column.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(KEYTYPENUM, IARULENUM, OUTBOUNDOPERATOR, OUTBOUNDVALUELIMITER, IAKTRELEASERULNUM);
        }

        public static class ColumnNames
        {
            public const string KEYTYPENUM = "keytypenum";
            public const string IARULENUM = "iarulenum";
            public const string OUTBOUNDOPERATOR = "outboundoperator";
            public const string OUTBOUNDVALUELIMITER = "outboundvaluelimiter";
            public const string IAKTRELEASERULNUM = "iaktreleaserulnum";
        }

        public long keytypenum
        {
            get
            {
                return _keytypenum;
            }
            set
            {
                setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
            }
        }

        public long iarulenum
        {
            get
            {
                return _iarulenum;
            }
            set
            {
                setFieldIfDifferent(ref _iarulenum, value, "iarulenum");
            }
        }

        public long outboundoperator
        {
            get
            {
                return _outboundoperator;
            }
            set
            {
                setFieldIfDifferent(ref _outboundoperator, value, "outboundoperator");
            }
        }

        public string outboundvaluelimiter
        {
            get
            {
                return _outboundvaluelimiter;
            }
            set
            {
                // The string field goes through the same setFieldIfDifferent call as the integer
                // fields, with the column name as the last argument.
                setFieldIfDifferent(ref _outboundvaluelimiter, value, "outboundvaluelimiter");
            }
        }

        public long iaktreleaserulnum
        {
            get
            {
                return _iaktreleaserulnum;
            }
            set
            {
                setFieldIfDifferent(ref _iaktreleaserulnum, value, "iaktreleaserulnum");
            }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(iaktreleaserules).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref this._iarulenum, Columns.IARULENUM);
                objectMapper.MapColumn(ref this._outboundoperator, Columns.OUTBOUNDOPERATOR);
                objectMapper.MapColumn(ref this._outboundvaluelimiter, Columns.OUTBOUNDVALUELIMITER);
                objectMapper.MapColumn(ref this._iaktreleaserulnum, Columns.IAKTRELEASERULNUM);
            });
        }

        /// <summary>
        /// Generates a key only while iaktreleaserulnum is still 0. A row already holding 42 keeps
        /// it, so calling this twice does not replace an assigned key. The new key is assigned
        /// through the property, so it reaches setFieldIfDifferent like any other assignment.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if ((this.iaktreleaserulnum == 0))
            {
                // The key is requested with the data source name passed in and the
                // LegacyKeys.ImageAnywhereKeywordTypeReleaseRuleNum selector.
                this.iaktreleaserulnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ImageAnywhereKeywordTypeReleaseRuleNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Reports false even though this row assigns its own key through SetMaxnumKey.
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[5];
            columnDefinitions[0] = new ColumnDefinition("keytypenum", DataType.Integer);
            columnDefinitions[0].Property = "_keytypenum";
            columnDefinitions[0].IsPrimary = false;
            columnDefinitions[0].IsIdentity = false;
            columnDefinitions[0].MaxNumKey = 0;
            columnDefinitions[1] = new ColumnDefinition("iarulenum", DataType.Integer);
            columnDefinitions[1].Property = "_iarulenum";
            columnDefinitions[1].IsPrimary = false;
            columnDefinitions[1].IsIdentity = false;
            columnDefinitions[1].MaxNumKey = 0;
            columnDefinitions[2] = new ColumnDefinition("outboundoperator", DataType.Integer);
            columnDefinitions[2].Property = "_outboundoperator";
            columnDefinitions[2].IsPrimary = false;
            columnDefinitions[2].IsIdentity = false;
            columnDefinitions[2].MaxNumKey = 0;
            // The third ColumnDefinition argument gives this Char column a length of 255.
            columnDefinitions[3] = new ColumnDefinition("outboundvaluelimiter", DataType.Char, ((System.Nullable<long>)(255)));
            columnDefinitions[3].Property = "_outboundvaluelimiter";
            columnDefinitions[3].IsPrimary = false;
            columnDefinitions[3].IsIdentity = false;
            columnDefinitions[3].MaxNumKey = 0;
            columnDefinitions[4] = new ColumnDefinition("iaktreleaserulnum", DataType.Integer);
            columnDefinitions[4].Property = "_iaktreleaserulnum";
            // The only column marked primary and the only one with a nonzero MaxNumKey.
            columnDefinitions[4].IsPrimary = true;
            columnDefinitions[4].IsIdentity = false;
            columnDefinitions[4].MaxNumKey = 960;
            IndexDefinition[] indexDefinitions = new IndexDefinition[2];
            // Neither index sets IsUnique. iaktreleaserules2 covers the key column alone, and
            // iaktreleaserules3 covers keytypenum and iarulenum together, in that order.
            indexDefinitions[0] = new IndexDefinition("iaktreleaserules2", new ColumnDefinition[] {
                        columnDefinitions[4]}, DbSpace.uniqueIndex);
            indexDefinitions[1] = new IndexDefinition("iaktreleaserules3", new ColumnDefinition[] {
                        columnDefinitions[0],
                        columnDefinitions[1]}, DbSpace.uniqueIndex);
            return new TableDefinition("iaktreleaserules", columnDefinitions, indexDefinitions, DbSpace.uniqueIndex, typeof(iaktreleaserules), "dranerel");
        }
    }
    
}
