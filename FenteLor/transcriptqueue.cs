/**************************************************
*
* CLASS NAME:  transcriptqueue
* TABLE NAME:  transcriptqueue
* DESCRIPTION: The transcriptqueue table holds information about the ?.
*
*
***************************************************/
namespace FenteLor
{
    using System;

    using Meldanix.ADCU;
    using Meldanix.Data;

    /// <summary>
    /// The transcriptqueue table holds information about the ?.
    /// </summary>
    [Serializable]
    public sealed class transcriptqueue : DataObject
    {
        #region constants
        #endregion

        #region privates

        // The following line caches our TableDefinition
        // TableDefinitions need to be fairly small.
        // If they should exceed the 85Kb limit, they will be allocated on the large object heap (even if after cloning)
        // See http://msdn.microsoft.com/en-us/magazine/cc534993.aspx for more details
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// The backing fields are shared by the properties and the map action. The long fields
        /// start at 0, and a _tsqueuenum of 0 marks a row that has no key yet for SetMaxnumKey.
        /// </summary>
        private long _tsqueuenum;
        private long _itemnum;
        private long _docrevnum;
        private long _usernum;
        private long _status;
        private long _flags;
        private long _batchnum;
        /// <summary>
        /// _locktime starts at the shared default from Common.Default rather than at the CLR
        /// default DateTime.
        /// </summary>
        private System.DateTime _locktime = Common.Default.ONBASE_DEFAULT_DATETIME;

        #endregion // privates

        #region constructors

        public transcriptqueue()
        {
        }

        #endregion // constructors

        #region public_methods

        /// <summary>
        /// The initialization order is the same as in transactionxlog. The first use of Columns
        /// runs the outer static initializer, so _tableDef is built before these handles read it.
        /// This works only because initTableDef references ColumnNames constants and not Columns.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn TSQUEUENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.TSQUEUENUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DOCREVNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.DOCREVNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn STATUS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.STATUS, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn BATCHNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.BATCHNUM, _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn LOCKTIME = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.LOCKTIME, _tableDef);
            
            /// <summary>
            /// All holds the eight columns in the same order as the ColumnDefinition array and the
            /// map action.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                TSQUEUENUM,
            ITEMNUM,
            DOCREVNUM,
            USERNUM,
            STATUS,
            FLAGS,
            BATCHNUM,
            LOCKTIME });
        }

        public static class ColumnNames
        {
          public const string TSQUEUENUM = "tsqueuenum";
        public const string ITEMNUM = "itemnum";
        public const string DOCREVNUM = "docrevnum";
        public const string USERNUM = "usernum";
        public const string STATUS = "status";
        public const string FLAGS = "flags";
        public const string BATCHNUM = "batchnum";
        public const string LOCKTIME = "locktime";
            }

        #endregion // public_methods

        #region public_properties

        public long tsqueuenum
        {
            get
            {
                return this._tsqueuenum;
            }
            set
            {
                // All eight setters share this pattern: the field by reference plus a name string
                // equal to the matching ColumnNames constant. Keep that string in step with any
                // rename of the property or column.
                base.setFieldIfDifferent(ref this._tsqueuenum, value, "tsqueuenum");
            }
        }

        public long itemnum
        {
            get
            {
                return this._itemnum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._itemnum, value, "itemnum");
            }
        }

        public long docrevnum
        {
            get
            {
                return this._docrevnum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._docrevnum, value, "docrevnum");
            }
        }

        public long usernum
        {
            get
            {
                return this._usernum;
            }
            set
            {
                // usernum sits at column position 3, the column covered by the non-unique index
                // transcriptqueue2.
                base.setFieldIfDifferent(ref this._usernum, value, "usernum");
            }
        }

        public long status
        {
            get
            {
                return this._status;
            }
            set
            {
                base.setFieldIfDifferent(ref this._status, value, "status");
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
                base.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        public long batchnum
        {
            get
            {
                return this._batchnum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._batchnum, value, "batchnum");
            }
        }

        public System.DateTime locktime
        {
            get
            {
                return this._locktime;
            }
            set
            {
                base.setFieldIfDifferent(ref this._locktime, value, "locktime");
            }
        }

        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // This yields "transcriptqueue", matching the literal table name in
                    // initTableDef, and is cached after the first read.
                    _tableName = typeof(transcriptqueue).Name;
                }
                return _tableName;
            }
        }
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition, the same object for every instance.
            return _tableDef;
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action captures this instance and passes each field by reference, so the
            // mapper assigns fields directly and bypasses the setters. The order matches the
            // column array in initTableDef.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
    objectMapper.MapColumn(ref this._tsqueuenum, Columns.TSQUEUENUM);
    objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
    objectMapper.MapColumn(ref this._docrevnum, Columns.DOCREVNUM);
    objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
    objectMapper.MapColumn(ref this._status, Columns.STATUS);
    objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
    objectMapper.MapColumn(ref this._batchnum, Columns.BATCHNUM);
    objectMapper.MapColumn(ref this._locktime, Columns.LOCKTIME);
            });
        }

        /// <summary>
        /// Sets the value of the object key attribute, if needed
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A zero key means unset. A new queue row with tsqueuenum 0 gets a value from
            // GenerateLegacyKey under LegacyKeys.TSQueueNum, while a row already set, for example
            // to 7, is left alone.
            if (this.tsqueuenum == 0)
            {
                //The object key attribute has no value yet. Set it to a unique value.

                this.tsqueuenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TSQueueNum);
            }
        }

        /// <summary>
        /// Use non-standart key generation. 
        /// Enbling use of keys that are passed in from the client, but still setting them if we need to.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // This is fixed at false for this table.
                return false;
            }
        }
        #endregion // public_properties

        #region private_methods

        /// <summary>
        /// Create the table definition that describes this data object.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // tsqueuenum is the primary column but, unlike transactionnum in transactionxlog, it
            // is not marked as identity, so its value comes from SetMaxnumKey or from a caller
            // using the setter. The Property strings name the backing fields, and the compiler
            // does not check them.
            ColumnDefinition[] columns = new ColumnDefinition[]{
                new ColumnDefinition(ColumnNames.TSQUEUENUM, DataType.Integer) { Property = "_tsqueuenum", IsPrimary = true, MaxNumKey = 327 },
                new ColumnDefinition(ColumnNames.ITEMNUM, DataType.Integer) { Property = "_itemnum" },
                new ColumnDefinition(ColumnNames.DOCREVNUM, DataType.Integer) { Property = "_docrevnum" },
                new ColumnDefinition(ColumnNames.USERNUM, DataType.Integer) { Property = "_usernum" },
                new ColumnDefinition(ColumnNames.STATUS, DataType.Integer) { Property = "_status" },
                new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer) { Property = "_flags" },
                new ColumnDefinition(ColumnNames.BATCHNUM, DataType.Integer) { Property = "_batchnum" },
                new ColumnDefinition(ColumnNames.LOCKTIME, DataType.DateTime) { Property = "_locktime" }            };

            // The indices use array positions: 0 is tsqueuenum, which gets a unique index, and 3
            // is usernum. Reordering the column array would retarget these indexes without any
            // compile error.
            IndexDefinition[] indices = new IndexDefinition[] {new IndexDefinition("transcriptqueue1", new[] { columns[0] }) { IsUnique = true } ,
                new IndexDefinition("transcriptqueue2", new[] { columns[3] }) 

            };

            // The result is cached in _tableDef and returned by GetTableDefinition. It uses the
            // default dbspace and declares no clustered index, unlike transactionxlog's logdate
            // index.
            return new TableDefinition("transcriptqueue", columns, indices, dbspace: DbSpace.Default, dataObjectType: typeof(transcriptqueue));
        }

        #endregion // private_methods
    }
}
