/*
 * Maps each row of the lbpublishbatches table onto an instance of this DataObject, with fifteen
 * columns, among them five DateTime columns, held in private fields behind public properties.
 * Columns holds typed descriptors, and ColumnNames holds the matching string names. The setters
 * pass changes to setFieldIfDifferent, and InitializeColumns binds each backing field to its
 * descriptor for the mapper. Everything shares one static TableDefinition built by initTableDef,
 * which flags none of the columns as primary and defines a single index led by pubdate. Adding a
 * column means touching ColumnNames, Columns, a property with its field, a MapColumn call and a
 * ColumnDefinition.
 */
using System;
using System.Collections.Generic;

using FenteLor.Common;
using Meldanix.Data;


#pragma warning disable CS1591 // disable the warnings here so we don't have to work around LLBLGen naming when the Language Server generates the information
#nullable enable

namespace FenteLor 
{
    [Serializable]
    public sealed partial class lbpublishbatches : DataObject 
    {
        /// <summary>
        /// Provides access to the column names of the table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The descriptors read the outer class's private _tableDef, so first use of Columns
            /// triggers the outer static initializer and initTableDef before any descriptor exists.
            /// initTableDef uses only the const names in ColumnNames, so there is no circular
            /// initialization. All repeats these fifteen descriptors in declaration order.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn AUTOPUBORDERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.AUTOPUBORDERNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ISBATCHNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ISBATCHNUM, _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn PUBDATE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.PUBDATE, _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn FROMDATE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.FROMDATE, _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn TODATE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.TODATE, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PUBLISHTYPE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.PUBLISHTYPE, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.LOCKBOXNUM, _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn PROCESSINGDATE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.PROCESSINGDATE, _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn POSTDATE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.POSTDATE, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PAYMENTCOUNT = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.PAYMENTCOUNT, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TRANSACTIONCOUNT = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.TRANSACTIONCOUNT, _tableDef);
            public static readonly Meldanix.Data.CurrencyColumn TOTALAMOUNT = DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>(ColumnNames.TOTALAMOUNT, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn REMITCOUNT = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.REMITCOUNT, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn OTHERCOUNT = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.OTHERCOUNT, _tableDef);
            public static readonly Meldanix.Data.CharColumn ALPHAISBATCHNUM = DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.ALPHAISBATCHNUM, _tableDef);

            /// <summary>
            /// Gets all of the columns in the table as a collection
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new List<DatabaseColumn> { AUTOPUBORDERNUM, ISBATCHNUM, PUBDATE, FROMDATE, TODATE, PUBLISHTYPE, LOCKBOXNUM, PROCESSINGDATE, POSTDATE, PAYMENTCOUNT, TRANSACTIONCOUNT, TOTALAMOUNT, REMITCOUNT, OTHERCOUNT, ALPHAISBATCHNUM });
        }

        /// <summary>
        /// Provides access to the names of the table columns as strings
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are the lowercase column names. The same constants feed the descriptors, the
            /// setters and the ColumnDefinition entries, so each column's name is defined once
            /// here.
            /// </summary>
            public const string AUTOPUBORDERNUM = "autopubordernum";
            public const string ISBATCHNUM = "isbatchnum";
            public const string PUBDATE = "pubdate";
            public const string FROMDATE = "fromdate";
            public const string TODATE = "todate";
            public const string PUBLISHTYPE = "publishtype";
            public const string LOCKBOXNUM = "lockboxnum";
            public const string PROCESSINGDATE = "processingdate";
            public const string POSTDATE = "postdate";
            public const string PAYMENTCOUNT = "paymentcount";
            public const string TRANSACTIONCOUNT = "transactioncount";
            public const string TOTALAMOUNT = "totalamount";
            public const string REMITCOUNT = "remitcount";
            public const string OTHERCOUNT = "othercount";
            public const string ALPHAISBATCHNUM = "alphaisbatchnum";
        }

        /// <summary>
        /// Every instance returns the same static definition object rather than a copy.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        public long autopubordernum
        {
            get
            {
                return _autopubordernum;
            }
            set
            {
                // The field is not assigned directly. The field reference, the new value and the
                // column name go to setFieldIfDifferent, which ties the change to the
                // autopubordernum column.
                setFieldIfDifferent(ref _autopubordernum, value, ColumnNames.AUTOPUBORDERNUM);
            }
        }
        private long _autopubordernum;

        public long isbatchnum
        {
            get
            {
                return _isbatchnum;
            }
            set
            {
                setFieldIfDifferent(ref _isbatchnum, value, ColumnNames.ISBATCHNUM);
            }
        }
        private long _isbatchnum;

        /// <summary>
        /// This column and fromdate, todate, processingdate and postdate are the DateTime columns.
        /// Each has a DateTimeColumn descriptor and a DateTime backing field.
        /// </summary>
        public System.DateTime pubdate
        {
            get
            {
                return _pubdate;
            }
            set
            {
                setFieldIfDifferent(ref _pubdate, value, ColumnNames.PUBDATE);
            }
        }
        /// <summary>
        /// DateTime fields start at the shared ONBASE_DEFAULT_DATETIME rather than
        /// default(DateTime). All five date fields use this same starting value, so a new object
        /// has a consistent value in every date column before loading.
        /// </summary>
        private DateTime _pubdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        public System.DateTime fromdate
        {
            get
            {
                return _fromdate;
            }
            set
            {
                setFieldIfDifferent(ref _fromdate, value, ColumnNames.FROMDATE);
            }
        }
        private DateTime _fromdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        public System.DateTime todate
        {
            get
            {
                return _todate;
            }
            set
            {
                setFieldIfDifferent(ref _todate, value, ColumnNames.TODATE);
            }
        }
        private DateTime _todate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        public long publishtype
        {
            get
            {
                return _publishtype;
            }
            set
            {
                setFieldIfDifferent(ref _publishtype, value, ColumnNames.PUBLISHTYPE);
            }
        }
        /// <summary>
        /// Integer columns, publishtype among them, are held as long fields.
        /// </summary>
        private long _publishtype;

        public long lockboxnum
        {
            get
            {
                return _lockboxnum;
            }
            set
            {
                setFieldIfDifferent(ref _lockboxnum, value, ColumnNames.LOCKBOXNUM);
            }
        }
        private long _lockboxnum;

        public System.DateTime processingdate
        {
            get
            {
                return _processingdate;
            }
            set
            {
                setFieldIfDifferent(ref _processingdate, value, ColumnNames.PROCESSINGDATE);
            }
        }
        private DateTime _processingdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        public System.DateTime postdate
        {
            get
            {
                return _postdate;
            }
            set
            {
                setFieldIfDifferent(ref _postdate, value, ColumnNames.POSTDATE);
            }
        }
        private DateTime _postdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        public long paymentcount
        {
            get
            {
                return _paymentcount;
            }
            set
            {
                setFieldIfDifferent(ref _paymentcount, value, ColumnNames.PAYMENTCOUNT);
            }
        }
        /// <summary>
        /// Unlike the lbpaymenttrans table, this table also stores transactioncount alongside
        /// paymentcount, remitcount and othercount.
        /// </summary>
        private long _paymentcount;

        public long transactioncount
        {
            get
            {
                return _transactioncount;
            }
            set
            {
                setFieldIfDifferent(ref _transactioncount, value, ColumnNames.TRANSACTIONCOUNT);
            }
        }
        private long _transactioncount;

        public decimal totalamount
        {
            get
            {
                return _totalamount;
            }
            set
            {
                setFieldIfDifferent(ref _totalamount, value, ColumnNames.TOTALAMOUNT);
            }
        }
        /// <summary>
        /// The Currency column is carried as decimal, which keeps amounts as exact decimal values.
        /// </summary>
        private decimal _totalamount;

        public long remitcount
        {
            get
            {
                return _remitcount;
            }
            set
            {
                setFieldIfDifferent(ref _remitcount, value, ColumnNames.REMITCOUNT);
            }
        }
        private long _remitcount;

        public long othercount
        {
            get
            {
                return _othercount;
            }
            set
            {
                setFieldIfDifferent(ref _othercount, value, ColumnNames.OTHERCOUNT);
            }
        }
        private long _othercount;

        public string alphaisbatchnum
        {
            get
            {
                return _alphaisbatchnum;
            }
            set
            {
                setFieldIfDifferent(ref _alphaisbatchnum, value, ColumnNames.ALPHAISBATCHNUM);
            }
        }
        /// <summary>
        /// The only Char column here starts from the shared ONBASE_DEFAULT_STRING instead of null.
        /// </summary>
        private string _alphaisbatchnum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The name of the table as it appears in the database.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Computed once on first read and then cached. typeof(lbpublishbatches).Name gives
                // "lbpublishbatches", which equals the table name literal passed to
                // TableDefinition in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(lbpublishbatches).Name;
                }

                return _tableName;
            }
        }
        private static string? _tableName = null;


        /// <summary>
        /// Initializes this Data Object's columns. Do not call this method yourself.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda binds each private field by reference to its descriptor, so the mapper
            // reads and writes the fields directly and bypasses the property setters. There are
            // fifteen calls, one per column, in Columns.All order. A column without a call here is
            // not mapped.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _autopubordernum, Columns.AUTOPUBORDERNUM);
                objectMapper.MapColumn(ref _isbatchnum, Columns.ISBATCHNUM);
                objectMapper.MapColumn(ref _pubdate, Columns.PUBDATE);
                objectMapper.MapColumn(ref _fromdate, Columns.FROMDATE);
                objectMapper.MapColumn(ref _todate, Columns.TODATE);
                objectMapper.MapColumn(ref _publishtype, Columns.PUBLISHTYPE);
                objectMapper.MapColumn(ref _lockboxnum, Columns.LOCKBOXNUM);
                objectMapper.MapColumn(ref _processingdate, Columns.PROCESSINGDATE);
                objectMapper.MapColumn(ref _postdate, Columns.POSTDATE);
                objectMapper.MapColumn(ref _paymentcount, Columns.PAYMENTCOUNT);
                objectMapper.MapColumn(ref _transactioncount, Columns.TRANSACTIONCOUNT);
                objectMapper.MapColumn(ref _totalamount, Columns.TOTALAMOUNT);
                objectMapper.MapColumn(ref _remitcount, Columns.REMITCOUNT);
                objectMapper.MapColumn(ref _othercount, Columns.OTHERCOUNT);
                objectMapper.MapColumn(ref _alphaisbatchnum, Columns.ALPHAISBATCHNUM);

            });
        }

        /// <summary>
        /// Sets the MaximumNumber key column for a Data Object in the Data Source, if it exists
        /// </summary>
        /// <param name="dataSourceName">Name of the Data Source to query</param>
        public override void SetMaxnumKey(string dataSourceName)
        { }

        /// <summary>
        /// Gets whether or not this Data Object uses non standard key generation
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Always false. SetMaxnumKey above is empty, and every column below sets MaxNumKey to
            // 0, so no per-column key counter is configured for this table.
            get { return false; }
        }

        #region TableDefinition Definition

        /// <summary>
        /// Static, so one definition serves all instances and all Columns descriptors. It is built
        /// once during type initialization.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Builds fifteen ColumnDefinition entries in a fixed order and then one index. The index
        /// refers to columns by array position, so changing the column order requires updating
        /// those positions too.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[15];

            columns[0] = new ColumnDefinition(ColumnNames.AUTOPUBORDERNUM, DataType.Integer);
            // Property names the private backing field as a plain string. Renaming the field
            // requires editing this string as well.
            columns[0].Property = "_autopubordernum";
            // IsPrimary is false for every one of the fifteen columns. No column of this table is
            // flagged as part of a primary key, in contrast to the batchnum and seqnum pair in
            // lbpaymenttrans.
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition(ColumnNames.ISBATCHNUM, DataType.Integer);
            columns[1].Property = "_isbatchnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // The date columns use DataType.DateTime, matching their DateTimeColumn descriptors
            // and DateTime fields.
            columns[2] = new ColumnDefinition(ColumnNames.PUBDATE, DataType.DateTime);
            columns[2].Property = "_pubdate";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition(ColumnNames.FROMDATE, DataType.DateTime);
            columns[3].Property = "_fromdate";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition(ColumnNames.TODATE, DataType.DateTime);
            columns[4].Property = "_todate";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition(ColumnNames.PUBLISHTYPE, DataType.Integer);
            columns[5].Property = "_publishtype";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition(ColumnNames.LOCKBOXNUM, DataType.Integer);
            columns[6].Property = "_lockboxnum";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition(ColumnNames.PROCESSINGDATE, DataType.DateTime);
            columns[7].Property = "_processingdate";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition(ColumnNames.POSTDATE, DataType.DateTime);
            columns[8].Property = "_postdate";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition(ColumnNames.PAYMENTCOUNT, DataType.Integer);
            columns[9].Property = "_paymentcount";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            columns[10] = new ColumnDefinition(ColumnNames.TRANSACTIONCOUNT, DataType.Integer);
            columns[10].Property = "_transactioncount";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            // DataType.Currency pairs with the decimal field and the CurrencyColumn descriptor.
            columns[11] = new ColumnDefinition(ColumnNames.TOTALAMOUNT, DataType.Currency);
            columns[11].Property = "_totalamount";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            columns[12] = new ColumnDefinition(ColumnNames.REMITCOUNT, DataType.Integer);
            columns[12].Property = "_remitcount";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;
            columns[13] = new ColumnDefinition(ColumnNames.OTHERCOUNT, DataType.Integer);
            columns[13].Property = "_othercount";
            columns[13].IsPrimary = false;
            columns[13].IsIdentity = false;
            columns[13].MaxNumKey = 0;
            // Char with width 20, the same type and width as alphaisbatchnum in lbpaymenttrans.
            columns[14] = new ColumnDefinition(ColumnNames.ALPHAISBATCHNUM, DataType.Char, 20);
            columns[14].Property = "_alphaisbatchnum";
            columns[14].IsPrimary = false;
            columns[14].IsIdentity = false;
            columns[14].MaxNumKey = 0;

            // The only index uses positions 2 and 0: pubdate first, then autopubordernum. Lookups
            // by publish date can use its leading column, and autopubordernum orders entries that
            // share a date.
            IndexDefinition[] indexes = new IndexDefinition[1];
            {
                indexes[0] = new IndexDefinition("lbpublishbatches1", new[] { columns[2], columns[0] }, DbSpace.Default);
            }

            // The table name literal matches TableName, and the type argument links the definition
            // back to this class.
            return new TableDefinition("lbpublishbatches", columns, indexes, DbSpace.Default, typeof(lbpublishbatches), "dranerel");
        }
        #endregion



        /// <summary>
        /// default constructor
        /// </summary>
        public lbpublishbatches() : base()
        {}
    }
}
#pragma warning restore CS1591
#nullable restore
