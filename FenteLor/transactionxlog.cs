/**************************************************
*
* CLASS NAME:  transactionxlog
* TABLE NAME:  transactionxlog
* DESCRIPTION: The transactionxlog table holds information about ?.
*
*
***************************************************/
namespace FenteLor
{
    using System;

    using Meldanix.ADCU;
    using Meldanix.Data;

    /// <summary>
    /// The transactionxlog table holds information about ?.
    /// </summary>
    [Serializable]
    public sealed class transactionxlog : DataObject
    {
        #region constants

        /// <summary>
        /// The ACTION values of transactionxlog rows that the transaction log history filters on.
        /// </summary>
        public enum ActionTypes : long
        {
            /// <summary>
            /// The numbers form one unbroken block from 501 through 520, one per member. They are
            /// compared against the long ACTION column of stored rows, so renumbering a member
            /// would stop it matching rows written under its old number.
            /// </summary>
            Checkout = 501,
            TakeSnapshot = 502,
            Release = 503,
            SignatureDeleted = 504,
            SignatureDeletionFailed = 505,
            AnnotationEdited = 506,
            AnnotationDeleted = 507,
            HighlightEdited = 508,
            HighlightDeleted = 509,
            XournalPermissionsCreate = 510,
            XournalPermissionsDelete = 511,
            ChangeRetention = 512,
            ChangePlatter = 513,
            ChangePlatterOnly = 514,
            ChangePlatterAndStorage = 515,
            TransferStorage = 516,
            TransferCancel = 517,
            TransferComplete = 518,
            ChangeForeignStorageRetention = 519,
            RemoveForeignStorage = 520,
        }
        #endregion

        #region privates

        // The following line caches our TableDefinition
        // TableDefinitions need to be fairly small.
        // If they should exceed the 85Kb limit, they will be allocated on the large object heap (even if after cloning)
        // See http://msdn.microsoft.com/en-us/magazine/cc534993.aspx for more details
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Each backing field is read and written by its public property and also, by reference, by
        /// the map action in InitializeColumns, so both paths share one storage slot per column.
        /// The long fields start at 0, which for _transactionnum is the "no key yet" state that
        /// SetMaxnumKey tests for.
        /// </summary>
        private long _transactionnum;
        /// <summary>
        /// Unlike the numeric fields, the string and DateTime fields start at the shared defaults
        /// in Common.Default rather than at the CLR defaults. A fresh object that is never loaded
        /// therefore reports those shared values.
        /// </summary>
        private string _tmessage = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The column is a plain long, so rows can carry ActionTypes values as well as any other
        /// number; the enum gives names only to the 501 to 520 block.
        /// </summary>
        private long _action;
        /// <summary>
        /// logdate backs column position 3, which initTableDef makes the clustered index
        /// transactionxlog4.
        /// </summary>
        private System.DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _num;
        private long _usernum;
        private long _itemnum;
        private long _docrevnum;
        private long _registernum;
        private long _actionnum;
        private long _subactionnum;
        private long _severityflag;
        private long _tracelvl;
        private long _extrainfo1;
        private long _extrainfo2;

        #endregion // privates

        #region constructors

        /// <summary>
        /// The constructor sets nothing. The field initializers supply the starting state, and
        /// values arrive later through the properties or through the mapper.
        /// </summary>
        public transactionxlog()
        {
        }

        #endregion // constructors

        #region public_methods

        /// <summary>
        /// These are typed column handles built from the cached _tableDef. The first read of any
        /// member here runs the outer class's static initializer first, so initTableDef has already
        /// filled _tableDef. That holds only because initTableDef uses ColumnNames constants and
        /// never touches Columns; if it read Columns during its own initialization, these handles
        /// would see a null definition.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn TRANSACTIONNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.TRANSACTIONNUM, _tableDef);
            public static readonly Meldanix.Data.CharColumn TMESSAGE = DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.TMESSAGE, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ACTION = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ACTION, _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn LOGDATE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.LOGDATE, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn NUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.NUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DOCREVNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.DOCREVNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn REGISTERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.REGISTERNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ACTIONNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ACTIONNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SUBACTIONNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SEVERITYFLAG, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TRACELVL = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.TRACELVL, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.EXTRAINFO1, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn EXTRAINFO2 = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.EXTRAINFO2, _tableDef);
            
            /// <summary>
            /// All lists the fifteen columns in the same order as the ColumnDefinition array and
            /// the map action. It gives callers one handle that covers every column of the row.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                TRANSACTIONNUM,
            TMESSAGE,
            ACTION,
            LOGDATE,
            NUM,
            USERNUM,
            ITEMNUM,
            DOCREVNUM,
            REGISTERNUM,
            ACTIONNUM,
            SUBACTIONNUM,
            SEVERITYFLAG,
            TRACELVL,
            EXTRAINFO1,
            EXTRAINFO2 });
        }

        /// <summary>
        /// These are compile-time constants, so using them inside initTableDef triggers no type
        /// initialization. They are the single source of the column names for both the table
        /// definition and the typed Columns handles.
        /// </summary>
        public static class ColumnNames
        {
          public const string TRANSACTIONNUM = "transactionnum";
        public const string TMESSAGE = "tmessage";
        public const string ACTION = "action";
        public const string LOGDATE = "logdate";
        public const string NUM = "num";
        public const string USERNUM = "usernum";
        public const string ITEMNUM = "itemnum";
        public const string DOCREVNUM = "docrevnum";
        public const string REGISTERNUM = "registernum";
        public const string ACTIONNUM = "actionnum";
        public const string SUBACTIONNUM = "subactionnum";
        public const string SEVERITYFLAG = "severityflag";
        public const string TRACELVL = "tracelvl";
        public const string EXTRAINFO1 = "extrainfo1";
        public const string EXTRAINFO2 = "extrainfo2";
            }

        #endregion // public_methods

        #region public_properties

        public long transactionnum
        {
            get
            {
                return this._transactionnum;
            }
            set
            {
                // Each write goes to the base class with the field passed by reference and a
                // lowercase name that equals the matching ColumnNames constant. Every setter below
                // follows this pattern, so renaming a property or column means updating this
                // string too.
                base.setFieldIfDifferent(ref this._transactionnum, value, "transactionnum");
            }
        }

        public string tmessage
        {
            get
            {
                return this._tmessage;
            }
            set
            {
                base.setFieldIfDifferent(ref this._tmessage, value, "tmessage");
            }
        }

        public long action
        {
            get
            {
                return this._action;
            }
            set
            {
                base.setFieldIfDifferent(ref this._action, value, "action");
            }
        }

        public System.DateTime logdate
        {
            get
            {
                return this._logdate;
            }
            set
            {
                base.setFieldIfDifferent(ref this._logdate, value, "logdate");
            }
        }

        public long num
        {
            get
            {
                return this._num;
            }
            set
            {
                base.setFieldIfDifferent(ref this._num, value, "num");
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
                base.setFieldIfDifferent(ref this._usernum, value, "usernum");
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

        public long registernum
        {
            get
            {
                return this._registernum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._registernum, value, "registernum");
            }
        }

        public long actionnum
        {
            get
            {
                return this._actionnum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._actionnum, value, "actionnum");
            }
        }

        public long subactionnum
        {
            get
            {
                return this._subactionnum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._subactionnum, value, "subactionnum");
            }
        }

        public long severityflag
        {
            get
            {
                return this._severityflag;
            }
            set
            {
                base.setFieldIfDifferent(ref this._severityflag, value, "severityflag");
            }
        }

        public long tracelvl
        {
            get
            {
                return this._tracelvl;
            }
            set
            {
                base.setFieldIfDifferent(ref this._tracelvl, value, "tracelvl");
            }
        }

        public long extrainfo1
        {
            get
            {
                return this._extrainfo1;
            }
            set
            {
                base.setFieldIfDifferent(ref this._extrainfo1, value, "extrainfo1");
            }
        }

        public long extrainfo2
        {
            get
            {
                return this._extrainfo2;
            }
            set
            {
                base.setFieldIfDifferent(ref this._extrainfo2, value, "extrainfo2");
            }
        }

        private static string _tableName;
        /// <summary>
        /// On the first read, TableName is computed and cached for later reads.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // typeof(transactionxlog).Name yields "transactionxlog", the same text passed
                    // to the TableDefinition constructor in initTableDef. Renaming the class would
                    // change this value but not the hard-coded table name there.
                    _tableName = typeof(transactionxlog).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Returns the one static definition built when the type is initialized, so every instance
        /// shares the same TableDefinition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// This override only registers the map action and does no mapping itself. The mapping runs
        /// when the delegate is later invoked with a mapper.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this instance and passes each backing field to the mapper by
            // reference. The mapper can therefore read or assign a field directly, bypassing the
            // property setters. The order mirrors the column array in initTableDef, and each
            // column is mapped exactly once.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
    objectMapper.MapColumn(ref this._transactionnum, Columns.TRANSACTIONNUM);
    objectMapper.MapColumn(ref this._tmessage, Columns.TMESSAGE);
    objectMapper.MapColumn(ref this._action, Columns.ACTION);
    objectMapper.MapColumn(ref this._logdate, Columns.LOGDATE);
    objectMapper.MapColumn(ref this._num, Columns.NUM);
    objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
    objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
    objectMapper.MapColumn(ref this._docrevnum, Columns.DOCREVNUM);
    objectMapper.MapColumn(ref this._registernum, Columns.REGISTERNUM);
    objectMapper.MapColumn(ref this._actionnum, Columns.ACTIONNUM);
    objectMapper.MapColumn(ref this._subactionnum, Columns.SUBACTIONNUM);
    objectMapper.MapColumn(ref this._severityflag, Columns.SEVERITYFLAG);
    objectMapper.MapColumn(ref this._tracelvl, Columns.TRACELVL);
    objectMapper.MapColumn(ref this._extrainfo1, Columns.EXTRAINFO1);
    objectMapper.MapColumn(ref this._extrainfo2, Columns.EXTRAINFO2);
            });
        }

        /// <summary>
        /// Sets the value of the object key attribute, if needed
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A zero key counts as unset. A new row with transactionnum 0 gets a key from
            // GenerateLegacyKey for the given data source, while a row that already carries, say,
            // 42 keeps 42 and draws no key. The assignment goes through the property, so the
            // setter's base call runs as it does for any other change.
            if (this.transactionnum == 0)
            {
                //The object key attribute has no value yet. Set it to a unique value.

                this.transactionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TransactionLog);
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
                // This is fixed at false for this table, whatever the instance state.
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
            // Each ColumnDefinition ties a column name to its data type and names its backing
            // field as a string in Property, so the compiler does not catch a field rename.
            // transactionnum is the primary, identity column, and tmessage is the only character
            // column, with a length of 200.
            ColumnDefinition[] columns = new ColumnDefinition[]{
                new ColumnDefinition(ColumnNames.TRANSACTIONNUM, DataType.Integer) { Property = "_transactionnum", IsPrimary = true, IsIdentity = true, MaxNumKey = 20 },
                new ColumnDefinition(ColumnNames.TMESSAGE, DataType.Char, columnLength: 200) { Property = "_tmessage" },
                new ColumnDefinition(ColumnNames.ACTION, DataType.Integer) { Property = "_action" },
                new ColumnDefinition(ColumnNames.LOGDATE, DataType.DateTime) { Property = "_logdate" },
                new ColumnDefinition(ColumnNames.NUM, DataType.Integer) { Property = "_num" },
                new ColumnDefinition(ColumnNames.USERNUM, DataType.Integer) { Property = "_usernum" },
                new ColumnDefinition(ColumnNames.ITEMNUM, DataType.Integer) { Property = "_itemnum" },
                new ColumnDefinition(ColumnNames.DOCREVNUM, DataType.Integer) { Property = "_docrevnum" },
                new ColumnDefinition(ColumnNames.REGISTERNUM, DataType.Integer) { Property = "_registernum" },
                new ColumnDefinition(ColumnNames.ACTIONNUM, DataType.Integer) { Property = "_actionnum" },
                new ColumnDefinition(ColumnNames.SUBACTIONNUM, DataType.Integer) { Property = "_subactionnum" },
                new ColumnDefinition(ColumnNames.SEVERITYFLAG, DataType.Integer) { Property = "_severityflag" },
                new ColumnDefinition(ColumnNames.TRACELVL, DataType.Integer) { Property = "_tracelvl" },
                new ColumnDefinition(ColumnNames.EXTRAINFO1, DataType.Integer) { Property = "_extrainfo1" },
                new ColumnDefinition(ColumnNames.EXTRAINFO2, DataType.Integer) { Property = "_extrainfo2" }            };

            // The indices pick columns by their position in the array above: 0 is transactionnum,
            // 4 is num, 6 is itemnum and 3 is logdate, the clustered one. Inserting or reordering
            // a ColumnDefinition shifts these positions and silently moves an index onto a
            // different column.
            IndexDefinition[] indices = new IndexDefinition[] {new IndexDefinition("transactionxlog1", new[] { columns[0] }) ,
                new IndexDefinition("transactionxlog2", new[] { columns[4] }) ,
                new IndexDefinition("transactionxlog3", new[] { columns[6] }) ,
                new IndexDefinition("transactionxlog4", new[] { columns[3] }) { IsClustered = true }

            };

            // The table name, columns, indices, default dbspace and CLR type are combined into the
            // definition that _tableDef caches and GetTableDefinition returns.
            return new TableDefinition("transactionxlog", columns, indices, dbspace: DbSpace.Default, dataObjectType: typeof(transactionxlog));
        }

        #endregion // private_methods
    }
}
