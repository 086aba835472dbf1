/*
 * Maps each row of the lbpaymenttrans table onto an instance of this DataObject, with eleven
 * columns held in private fields behind public properties. Five lists must stay in step for any
 * column: the ColumnNames constant, the Columns descriptor, the property and its backing field,
 * the MapColumn call in InitializeColumns, and the ColumnDefinition built in initTableDef.
 * Columns, GetTableDefinition and every Columns descriptor share one static TableDefinition built
 * once by initTableDef. Property setters route changes through setFieldIfDifferent with the column
 * name. The map action reads and writes the backing fields directly by reference.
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
    public sealed partial class lbpaymenttrans : DataObject 
    {
        /// <summary>
        /// Provides access to the column names of the table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Every descriptor here reads the outer class's private _tableDef, so the first use of
            /// Columns forces lbpaymenttrans's static initializer to run initTableDef before any
            /// descriptor is created. initTableDef touches only ColumnNames, whose members are
            /// compile-time constants, so this does not cycle back into Columns. The All collection
            /// lists these same eleven descriptors in the order they are declared.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.LOCKBOXNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ISBATCHNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ISBATCHNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn BATCHNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.BATCHNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TRANSACTIONNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.TRANSACTIONNUM, _tableDef);
            public static readonly Meldanix.Data.CharColumn ACCOUNTNUM = DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.ACCOUNTNUM, _tableDef);
            public static readonly Meldanix.Data.CurrencyColumn TOTALAMOUNT = DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>(ColumnNames.TOTALAMOUNT, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PAYMENTCOUNT = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.PAYMENTCOUNT, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn REMITCOUNT = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.REMITCOUNT, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn OTHERCOUNT = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.OTHERCOUNT, _tableDef);
            public static readonly Meldanix.Data.CharColumn ALPHAISBATCHNUM = DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.ALPHAISBATCHNUM, _tableDef);

            /// <summary>
            /// Gets all of the columns in the table as a collection
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new List<DatabaseColumn> { LOCKBOXNUM, ISBATCHNUM, BATCHNUM, SEQNUM, TRANSACTIONNUM, ACCOUNTNUM, TOTALAMOUNT, PAYMENTCOUNT, REMITCOUNT, OTHERCOUNT, ALPHAISBATCHNUM });
        }

        /// <summary>
        /// Provides access to the names of the table columns as strings
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These lowercase strings are the column names used for three things: the Columns
            /// descriptors, the setters' change calls, and the ColumnDefinition entries. Changing
            /// one renames the column everywhere at once.
            /// </summary>
            public const string LOCKBOXNUM = "lockboxnum";
            public const string ISBATCHNUM = "isbatchnum";
            public const string BATCHNUM = "batchnum";
            public const string SEQNUM = "seqnum";
            public const string TRANSACTIONNUM = "transactionnum";
            public const string ACCOUNTNUM = "accountnum";
            public const string TOTALAMOUNT = "totalamount";
            public const string PAYMENTCOUNT = "paymentcount";
            public const string REMITCOUNT = "remitcount";
            public const string OTHERCOUNT = "othercount";
            public const string ALPHAISBATCHNUM = "alphaisbatchnum";
        }

        /// <summary>
        /// Returns the shared static definition rather than building a new one, so every instance
        /// reports the same TableDefinition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        public long lockboxnum
        {
            get
            {
                return _lockboxnum;
            }
            set
            {
                // The setter does not assign the field itself. It passes the backing field by
                // reference, the new value and the column name to setFieldIfDifferent, so any
                // change made through the property is tied to that column name.
                setFieldIfDifferent(ref _lockboxnum, value, ColumnNames.LOCKBOXNUM);
            }
        }
        /// <summary>
        /// Integer columns in this table are held as long fields, and their descriptors are
        /// IntegerColumn.
        /// </summary>
        private long _lockboxnum;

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

        public long batchnum
        {
            get
            {
                return _batchnum;
            }
            set
            {
                setFieldIfDifferent(ref _batchnum, value, ColumnNames.BATCHNUM);
            }
        }
        private long _batchnum;

        public long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM);
            }
        }
        private long _seqnum;

        public long transactionnum
        {
            get
            {
                return _transactionnum;
            }
            set
            {
                setFieldIfDifferent(ref _transactionnum, value, ColumnNames.TRANSACTIONNUM);
            }
        }
        private long _transactionnum;

        public string accountnum
        {
            get
            {
                return _accountnum;
            }
            set
            {
                setFieldIfDifferent(ref _accountnum, value, ColumnNames.ACCOUNTNUM);
            }
        }
        /// <summary>
        /// String fields start from the shared ONBASE_DEFAULT_STRING rather than null, so a new
        /// instance has a value for this Char column before anything is loaded or set.
        /// </summary>
        private string _accountnum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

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
        /// The Currency column is carried as decimal, so amounts keep exact decimal digits instead
        /// of binary floating-point rounding.
        /// </summary>
        private decimal _totalamount;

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
        private long _paymentcount;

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
        /// Same default as accountnum, the other Char column of this table.
        /// </summary>
        private string _alphaisbatchnum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The name of the table as it appears in the database.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name is computed on first read and cached. typeof(lbpaymenttrans).Name
                // yields "lbpaymenttrans", the same string passed as the table name at the end of
                // initTableDef. Renaming the class would change this value but not that literal.
                if (_tableName == null)
                {
                    _tableName = typeof(lbpaymenttrans).Name;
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
            // The lambda captures this instance and hands each private field by reference, so the
            // mapper can read or fill the fields without going through the property setters. There
            // is one call per column, eleven in all, in the same order as Columns.All. A column
            // left out here would not be mapped.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _lockboxnum, Columns.LOCKBOXNUM);
                objectMapper.MapColumn(ref _isbatchnum, Columns.ISBATCHNUM);
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _transactionnum, Columns.TRANSACTIONNUM);
                objectMapper.MapColumn(ref _accountnum, Columns.ACCOUNTNUM);
                objectMapper.MapColumn(ref _totalamount, Columns.TOTALAMOUNT);
                objectMapper.MapColumn(ref _paymentcount, Columns.PAYMENTCOUNT);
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
            // Always false, and SetMaxnumKey has an empty body, so calling it has no effect for
            // this table. Every ColumnDefinition below also sets MaxNumKey to 0.
            get { return false; }
        }

        #region TableDefinition Definition

        /// <summary>
        /// A single static definition is shared by all instances and by the Columns descriptors. It
        /// is created once, when the type is first initialized.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Builds the column list in a fixed order and then the indexes. The indexes refer to
        /// columns by array position, so reordering or inserting columns means renumbering the
        /// index entries to match.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[11];

            columns[0] = new ColumnDefinition(ColumnNames.LOCKBOXNUM, DataType.Integer);
            // Property holds the name of the private backing field as a string, so it has to be
            // kept in step with the field name by hand.
            columns[0].Property = "_lockboxnum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition(ColumnNames.ISBATCHNUM, DataType.Integer);
            columns[1].Property = "_isbatchnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition(ColumnNames.BATCHNUM, DataType.Integer);
            columns[2].Property = "_batchnum";
            // Only batchnum (here) and seqnum (next) have IsPrimary set to true, so the key is the
            // pair. For example, batch 7 with sequence 1 and batch 7 with sequence 2 are two
            // distinct rows.
            columns[2].IsPrimary = true;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition(ColumnNames.SEQNUM, DataType.Integer);
            columns[3].Property = "_seqnum";
            columns[3].IsPrimary = true;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition(ColumnNames.TRANSACTIONNUM, DataType.Integer);
            columns[4].Property = "_transactionnum";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            // Char columns take a third argument, 20. That is the width given here and for
            // alphaisbatchnum.
            columns[5] = new ColumnDefinition(ColumnNames.ACCOUNTNUM, DataType.Char, 20);
            columns[5].Property = "_accountnum";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition(ColumnNames.TOTALAMOUNT, DataType.Currency);
            columns[6].Property = "_totalamount";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition(ColumnNames.PAYMENTCOUNT, DataType.Integer);
            columns[7].Property = "_paymentcount";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition(ColumnNames.REMITCOUNT, DataType.Integer);
            columns[8].Property = "_remitcount";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition(ColumnNames.OTHERCOUNT, DataType.Integer);
            columns[9].Property = "_othercount";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            columns[10] = new ColumnDefinition(ColumnNames.ALPHAISBATCHNUM, DataType.Char, 20);
            columns[10].Property = "_alphaisbatchnum";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;

            // The three indexes use positions into columns. The first is columns 0, 2 and 3,
            // meaning lockboxnum, batchnum and seqnum, which leads with lockboxnum ahead of the
            // primary pair. The second covers batchnum alone. The third is columns 4 and 2,
            // meaning transactionnum then batchnum.
            IndexDefinition[] indexes = new IndexDefinition[3];
            {
                indexes[0] = new IndexDefinition("lbpaymenttrans1", new[] { columns[0], columns[2], columns[3] }, DbSpace.Default);
                indexes[1] = new IndexDefinition("lbpaymenttrans2", new[] { columns[2] }, DbSpace.Default);
                indexes[2] = new IndexDefinition("lbpaymenttrans3", new[] { columns[4], columns[2] }, DbSpace.Default);
            }

            // The table name literal matches what TableName returns. The type argument ties the
            // definition back to this class.
            return new TableDefinition("lbpaymenttrans", columns, indexes, DbSpace.Default, typeof(lbpaymenttrans), "dranerel");
        }
        #endregion



        /// <summary>
        /// default constructor
        /// </summary>
        public lbpaymenttrans() : base()
        {}
    }
}
#pragma warning restore CS1591
#nullable restore
