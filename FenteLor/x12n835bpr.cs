/*
 * Maps one row of table x12n835bpr to an object. Twenty private fields hold the column values.
 * Public properties read those fields and send every write through setFieldIfDifferent with the
 * matching column name. InitializeColumns registers a map action that binds each field by
 * reference to its typed column. The static initTableDef builds the table schema once, stores it
 * in _tableDef, and GetTableDefinition and the nested Columns class both use it. The ColumnNames
 * constants, the literal column names and the "_field" strings in initTableDef, and the field
 * order in the map action must all stay in step when a column is added or renamed.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    ///<summary>
    ///This class represents the db definition for table x12n835bpr.
    ///</summary>
    [Serializable]
    public sealed class x12n835bpr : DataObject
    {
        ///<summary>
        ///Standard properties
        ///</summary>
        #region StandardStuff
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static definition. It is built once by initTableDef
            // when the type is initialized, so changes to the schema made through this object
            // affect all rows of the table.
            return _tableDef;
        }

        //holders for the fields
        private long _batchnum;
        /// <summary>
        /// The long fields start at 0 until a row is mapped in or a property is set. An unsaved
        /// object therefore reports 0 for the numeric key-like columns, not a missing value.
        /// </summary>
        private long _st835num;
        private long _segposition;
        private long _setposition;
        /// <summary>
        /// Every string field starts at Common.Default.ONBASE_DEFAULT_STRING rather than null. Code
        /// that tests for "not yet set" must compare against that shared default, not against null.
        /// </summary>
        private string _bpr01thcode = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The decimal starts at 0. initTableDef declares its column as Currency, and Columns
        /// exposes it as a CurrencyColumn.
        /// </summary>
        private decimal _bpr02amount;
        private string _bpr03creditflag = Common.Default.ONBASE_DEFAULT_STRING;
        private string _bpr04pmtmethod = Common.Default.ONBASE_DEFAULT_STRING;
        private string _bpr05pmtformat = Common.Default.ONBASE_DEFAULT_STRING;
        private string _bpr06idnumberq = Common.Default.ONBASE_DEFAULT_STRING;
        private string _bpr07idnumber = Common.Default.ONBASE_DEFAULT_STRING;
        private string _bpr08acctnumberq = Common.Default.ONBASE_DEFAULT_STRING;
        private string _bpr09acctnumber = Common.Default.ONBASE_DEFAULT_STRING;
        private string _bpr10origcoid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _bpr11origcosupp = Common.Default.ONBASE_DEFAULT_STRING;
        private string _bpr12dfiidnumberq = Common.Default.ONBASE_DEFAULT_STRING;
        private string _bpr13dfiidnumber = Common.Default.ONBASE_DEFAULT_STRING;
        private string _bpr14acctnumberq = Common.Default.ONBASE_DEFAULT_STRING;
        private string _bpr15acctnumber = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The date starts at the shared default DateTime from Common.Default, not at
        /// DateTime.MinValue. Comparisons for an unset date must use that same constant.
        /// </summary>
        private DateTime _bpr16date = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Provides access to Datalayer to get the table definition.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();

        ///<summary>
        ///Public Properties
        ///</summary>
        public long batchnum
        {
            // Getters return the stored field directly, with no conversion or lookup.
            get
            {
                return _batchnum;
            }
            set
            {
                // The field is passed by ref, so setFieldIfDifferent in DataObject performs the
                // assignment itself. The column-name constant ties the write to the batchnum
                // column. Passing another constant here would attach the change to the wrong
                // column.
                setFieldIfDifferent(ref _batchnum, value, ColumnNames.BATCHNUM);
            }
        } //batchnum
        public long st835num
        {
            get
            {
                return _st835num;
            }
            set
            {
                // Each setter names its own constant. A copied property block whose constant is
                // left unchanged would still compile but would report writes under the other
                // column's name.
                setFieldIfDifferent(ref _st835num, value, ColumnNames.ST835NUM);
            }
        } //st835num
        public long segposition
        {
            get
            {
                return _segposition;
            }
            set
            {
                // segposition and setposition are separate columns with separate fields. Their
                // names differ by two letters, so check each one's constant when editing.
                setFieldIfDifferent(ref _segposition, value, ColumnNames.SEGPOSITION);
            }
        } //segposition
        public long setposition
        {
            get
            {
                return _setposition;
            }
            set
            {
                // This writes _setposition under ColumnNames.SETPOSITION, the column that
                // initTableDef defines at index 3.
                setFieldIfDifferent(ref _setposition, value, ColumnNames.SETPOSITION);
            }
        } //setposition
        public string bpr01thcode
        {
            get
            {
                return _bpr01thcode;
            }
            set
            {
                // Values are stored as given. The shown code does no trimming, padding or length
                // check, although initTableDef declares this column as Char of length 2.
                setFieldIfDifferent(ref _bpr01thcode, value, ColumnNames.BPR01THCODE);
            }
        } //bpr01thcode
        public decimal bpr02amount
        {
            get
            {
                return _bpr02amount;
            }
            set
            {
                // Currency amounts are stored as decimal. Nothing here rounds them or limits their
                // scale.
                setFieldIfDifferent(ref _bpr02amount, value, ColumnNames.BPR02AMOUNT);
            }
        } //bpr02amount
        public string bpr03creditflag
        {
            get
            {
                return _bpr03creditflag;
            }
            set
            {
                // Declared as Char of length 1 in initTableDef. A longer string passes this setter
                // unchanged.
                setFieldIfDifferent(ref _bpr03creditflag, value, ColumnNames.BPR03CREDITFLAG);
            }
        } //bpr03creditflag
        public string bpr04pmtmethod
        {
            get
            {
                return _bpr04pmtmethod;
            }
            set
            {
                setFieldIfDifferent(ref _bpr04pmtmethod, value, ColumnNames.BPR04PMTMETHOD);
            }
        } //bpr04pmtmethod
        public string bpr05pmtformat
        {
            get
            {
                return _bpr05pmtformat;
            }
            set
            {
                // Declared as Char of length 10. The setter accepts any length.
                setFieldIfDifferent(ref _bpr05pmtformat, value, ColumnNames.BPR05PMTFORMAT);
            }
        } //bpr05pmtformat
        public string bpr06idnumberq
        {
            get
            {
                return _bpr06idnumberq;
            }
            set
            {
                setFieldIfDifferent(ref _bpr06idnumberq, value, ColumnNames.BPR06IDNUMBERQ);
            }
        } //bpr06idnumberq
        public string bpr07idnumber
        {
            get
            {
                return _bpr07idnumber;
            }
            set
            {
                setFieldIfDifferent(ref _bpr07idnumber, value, ColumnNames.BPR07IDNUMBER);
            }
        } //bpr07idnumber
        public string bpr08acctnumberq
        {
            get
            {
                return _bpr08acctnumberq;
            }
            set
            {
                setFieldIfDifferent(ref _bpr08acctnumberq, value, ColumnNames.BPR08ACCTNUMBERQ);
            }
        } //bpr08acctnumberq
        public string bpr09acctnumber
        {
            get
            {
                return _bpr09acctnumber;
            }
            set
            {
                // Declared as Char of length 35, the widest text column in this table.
                setFieldIfDifferent(ref _bpr09acctnumber, value, ColumnNames.BPR09ACCTNUMBER);
            }
        } //bpr09acctnumber
        public string bpr10origcoid
        {
            get
            {
                return _bpr10origcoid;
            }
            set
            {
                setFieldIfDifferent(ref _bpr10origcoid, value, ColumnNames.BPR10ORIGCOID);
            }
        } //bpr10origcoid
        public string bpr11origcosupp
        {
            get
            {
                return _bpr11origcosupp;
            }
            set
            {
                setFieldIfDifferent(ref _bpr11origcosupp, value, ColumnNames.BPR11ORIGCOSUPP);
            }
        } //bpr11origcosupp
        public string bpr12dfiidnumberq
        {
            get
            {
                return _bpr12dfiidnumberq;
            }
            set
            {
                setFieldIfDifferent(ref _bpr12dfiidnumberq, value, ColumnNames.BPR12DFIIDNUMBERQ);
            }
        } //bpr12dfiidnumberq
        public string bpr13dfiidnumber
        {
            get
            {
                return _bpr13dfiidnumber;
            }
            set
            {
                setFieldIfDifferent(ref _bpr13dfiidnumber, value, ColumnNames.BPR13DFIIDNUMBER);
            }
        } //bpr13dfiidnumber
        public string bpr14acctnumberq
        {
            get
            {
                return _bpr14acctnumberq;
            }
            set
            {
                setFieldIfDifferent(ref _bpr14acctnumberq, value, ColumnNames.BPR14ACCTNUMBERQ);
            }
        } //bpr14acctnumberq
        public string bpr15acctnumber
        {
            get
            {
                return _bpr15acctnumber;
            }
            set
            {
                // Declared as Char of length 35, like bpr09acctnumber.
                setFieldIfDifferent(ref _bpr15acctnumber, value, ColumnNames.BPR15ACCTNUMBER);
            }
        } //bpr15acctnumber
        public DateTime bpr16date
        {
            get
            {
                return _bpr16date;
            }
            set
            {
                // The DateTime is stored as passed. Its Kind is not converted in this setter.
                setFieldIfDifferent(ref _bpr16date, value, ColumnNames.BPR16DATE);
            }
        } //bpr16date

        /// <summary>
        /// Gets the name of the table defined by this class
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name is computed lazily on first use and cached in _tableName.
                // typeof(x12n835bpr).Name gives "x12n835bpr", the same text that initTableDef
                // passes as the table name.
                if (_tableName == null)
                {
                    _tableName = typeof(x12n835bpr).Name;
                }

                return _tableName;
            }
        }

        private static string _tableName;

        /// <summary>
        /// Initializes a new instance of <see cref="x12n835bpr"/> class.
        /// </summary>
        public x12n835bpr()
        {
        } //x12n835bpr()

        /// <summary>
        /// Initializes the mapping from fields to columns.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance. Whenever the mapper runs it, the mapper works
            // directly on the current object's fields rather than on copies.
            builder.SetMapAction(
                (IDataObjectMapper objectMapper) =>
                {
                    // Each field goes by ref, so the mapper can both read and assign it. The calls
                    // follow the same column order as colDef in initTableDef.
                    objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                    objectMapper.MapColumn(ref _st835num, Columns.ST835NUM);
                    objectMapper.MapColumn(ref _segposition, Columns.SEGPOSITION);
                    objectMapper.MapColumn(ref _setposition, Columns.SETPOSITION);
                    objectMapper.MapColumn(ref _bpr01thcode, Columns.BPR01THCODE);
                    objectMapper.MapColumn(ref _bpr02amount, Columns.BPR02AMOUNT);
                    objectMapper.MapColumn(ref _bpr03creditflag, Columns.BPR03CREDITFLAG);
                    objectMapper.MapColumn(ref _bpr04pmtmethod, Columns.BPR04PMTMETHOD);
                    objectMapper.MapColumn(ref _bpr05pmtformat, Columns.BPR05PMTFORMAT);
                    objectMapper.MapColumn(ref _bpr06idnumberq, Columns.BPR06IDNUMBERQ);
                    objectMapper.MapColumn(ref _bpr07idnumber, Columns.BPR07IDNUMBER);
                    objectMapper.MapColumn(ref _bpr08acctnumberq, Columns.BPR08ACCTNUMBERQ);
                    objectMapper.MapColumn(ref _bpr09acctnumber, Columns.BPR09ACCTNUMBER);
                    objectMapper.MapColumn(ref _bpr10origcoid, Columns.BPR10ORIGCOID);
                    objectMapper.MapColumn(ref _bpr11origcosupp, Columns.BPR11ORIGCOSUPP);
                    objectMapper.MapColumn(ref _bpr12dfiidnumberq, Columns.BPR12DFIIDNUMBERQ);
                    objectMapper.MapColumn(ref _bpr13dfiidnumber, Columns.BPR13DFIIDNUMBER);
                    objectMapper.MapColumn(ref _bpr14acctnumberq, Columns.BPR14ACCTNUMBERQ);
                    objectMapper.MapColumn(ref _bpr15acctnumber, Columns.BPR15ACCTNUMBER);
                    // The last mapping covers the date column. Adding a column needs a field, a
                    // property, a line here, a colDef entry, a Columns field and a ColumnNames
                    // constant.
                    objectMapper.MapColumn(ref _bpr16date, Columns.BPR16DATE);
                });
        }

        /// <summary>
        /// If there is a field that is a string marked as being
        /// the next key field based on sequential numbering, then
        /// set it with the correct next key value.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource
        /// that the table is in.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns true if the table has a non-standard maxnum key
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // false fits the empty SetMaxnumKey above: every column in initTableDef has
                // MaxNumKey set to 0, so no column is marked for sequential key filling.
                return false;
            }
        }
        #endregion


        #region ColumnInfo

        /// <summary>
        /// Runs once, through the static initializer of _tableDef. It builds the column
        /// definitions, the two index definitions and the TableDefinition that ties them to this
        /// type.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of columns, 20 here. The indexes below pick
            // columns by position in this array.
            ColumnDefinition[] colDef = new ColumnDefinition[20];

            // The first argument is the database column name. It must equal ColumnNames.BATCHNUM.
            colDef[0] =
            new ColumnDefinition("batchnum", DataType.Integer);
            // Property holds the private field name as a string. Renaming the field without
            // updating this text breaks the link between the definition and the field.
            colDef[0].Property = "_batchnum";
            // IsPrimary and IsIdentity are false for all 20 columns, so this definition declares
            // no primary key and no identity column.
            colDef[0].IsPrimary = false;
            colDef[0].IsIdentity = false;
            // MaxNumKey 0 on every column matches UseNonStandardKeyGeneration returning false and
            // SetMaxnumKey doing nothing.
            colDef[0].MaxNumKey = 0;

            colDef[1] =
            new ColumnDefinition("st835num", DataType.Integer);
            colDef[1].Property = "_st835num";
            colDef[1].IsPrimary = false;
            colDef[1].IsIdentity = false;
            colDef[1].MaxNumKey = 0;

            colDef[2] =
            new ColumnDefinition("segposition", DataType.Integer);
            colDef[2].Property = "_segposition";
            colDef[2].IsPrimary = false;
            colDef[2].IsIdentity = false;
            colDef[2].MaxNumKey = 0;

            colDef[3] =
            new ColumnDefinition("setposition", DataType.Integer);
            colDef[3].Property = "_setposition";
            colDef[3].IsPrimary = false;
            colDef[3].IsIdentity = false;
            colDef[3].MaxNumKey = 0;

            // Char columns carry a length as the third argument. Across this table the lengths run
            // from 1 up to 35.
            colDef[4] =
            new ColumnDefinition("bpr01thcode", DataType.Char, 2);
            colDef[4].Property = "_bpr01thcode";
            colDef[4].IsPrimary = false;
            colDef[4].IsIdentity = false;
            colDef[4].MaxNumKey = 0;

            // Currency, Integer and DateTime columns take no length argument.
            colDef[5] =
            new ColumnDefinition("bpr02amount", DataType.Currency);
            colDef[5].Property = "_bpr02amount";
            colDef[5].IsPrimary = false;
            colDef[5].IsIdentity = false;
            colDef[5].MaxNumKey = 0;

            colDef[6] =
            new ColumnDefinition("bpr03creditflag", DataType.Char, 1);
            colDef[6].Property = "_bpr03creditflag";
            colDef[6].IsPrimary = false;
            colDef[6].IsIdentity = false;
            colDef[6].MaxNumKey = 0;

            colDef[7] =
            new ColumnDefinition("bpr04pmtmethod", DataType.Char, 3);
            colDef[7].Property = "_bpr04pmtmethod";
            colDef[7].IsPrimary = false;
            colDef[7].IsIdentity = false;
            colDef[7].MaxNumKey = 0;

            colDef[8] =
            new ColumnDefinition("bpr05pmtformat", DataType.Char, 10);
            colDef[8].Property = "_bpr05pmtformat";
            colDef[8].IsPrimary = false;
            colDef[8].IsIdentity = false;
            colDef[8].MaxNumKey = 0;

            colDef[9] =
            new ColumnDefinition("bpr06idnumberq", DataType.Char, 2);
            colDef[9].Property = "_bpr06idnumberq";
            colDef[9].IsPrimary = false;
            colDef[9].IsIdentity = false;
            colDef[9].MaxNumKey = 0;

            colDef[10] =
            new ColumnDefinition("bpr07idnumber", DataType.Char, 12);
            colDef[10].Property = "_bpr07idnumber";
            colDef[10].IsPrimary = false;
            colDef[10].IsIdentity = false;
            colDef[10].MaxNumKey = 0;

            colDef[11] =
            new ColumnDefinition("bpr08acctnumberq", DataType.Char, 3);
            colDef[11].Property = "_bpr08acctnumberq";
            colDef[11].IsPrimary = false;
            colDef[11].IsIdentity = false;
            colDef[11].MaxNumKey = 0;

            colDef[12] =
            new ColumnDefinition("bpr09acctnumber", DataType.Char, 35);
            colDef[12].Property = "_bpr09acctnumber";
            colDef[12].IsPrimary = false;
            colDef[12].IsIdentity = false;
            colDef[12].MaxNumKey = 0;

            colDef[13] =
            new ColumnDefinition("bpr10origcoid", DataType.Char, 10);
            colDef[13].Property = "_bpr10origcoid";
            colDef[13].IsPrimary = false;
            colDef[13].IsIdentity = false;
            colDef[13].MaxNumKey = 0;

            colDef[14] =
            new ColumnDefinition("bpr11origcosupp", DataType.Char, 9);
            colDef[14].Property = "_bpr11origcosupp";
            colDef[14].IsPrimary = false;
            colDef[14].IsIdentity = false;
            colDef[14].MaxNumKey = 0;

            colDef[15] =
            new ColumnDefinition("bpr12dfiidnumberq", DataType.Char, 2);
            colDef[15].Property = "_bpr12dfiidnumberq";
            colDef[15].IsPrimary = false;
            colDef[15].IsIdentity = false;
            colDef[15].MaxNumKey = 0;

            colDef[16] =
            new ColumnDefinition("bpr13dfiidnumber", DataType.Char, 12);
            colDef[16].Property = "_bpr13dfiidnumber";
            colDef[16].IsPrimary = false;
            colDef[16].IsIdentity = false;
            colDef[16].MaxNumKey = 0;

            colDef[17] =
            new ColumnDefinition("bpr14acctnumberq", DataType.Char, 3);
            colDef[17].Property = "_bpr14acctnumberq";
            colDef[17].IsPrimary = false;
            colDef[17].IsIdentity = false;
            colDef[17].MaxNumKey = 0;

            colDef[18] =
            new ColumnDefinition("bpr15acctnumber", DataType.Char, 35);
            colDef[18].Property = "_bpr15acctnumber";
            colDef[18].IsPrimary = false;
            colDef[18].IsIdentity = false;
            colDef[18].MaxNumKey = 0;

            colDef[19] =
            new ColumnDefinition("bpr16date", DataType.DateTime);
            colDef[19].Property = "_bpr16date";
            colDef[19].IsPrimary = false;
            colDef[19].IsIdentity = false;
            colDef[19].MaxNumKey = 0;

            // Two indexes are defined, each on a single column.
            IndexDefinition[] idxDef = new IndexDefinition[2];

            // Index x12n835bpr1 covers colDef[1], the st835num column. Reordering colDef would
            // silently move this index to another column.
            idxDef[0] = new IndexDefinition(
                       "x12n835bpr1",
                       new ColumnDefinition[] {
                        colDef[1]
                       },
                       DbSpace.MetaDefs
                    );

            // Index x12n835bpr2 covers colDef[0], the batchnum column. It also depends on the
            // array positions above.
            idxDef[1] = new IndexDefinition(
                       "x12n835bpr2",
                       new ColumnDefinition[] {
                        colDef[0]
                       },
                       DbSpace.MetaDefs
                    );

            // The table name, columns, indexes, DbSpace.MetaDefs and this class's type are joined
            // into one definition. The final string argument is passed through as is.
            return new TableDefinition(
                "x12n835bpr",
                colDef,
                idxDef,
                DbSpace.MetaDefs,
                typeof(x12n835bpr),
                "dranerel");
        }

        /// <summary>
        /// Access to all columns.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each typed column is created from its ColumnNames constant and the shared _tableDef.
            /// Reading _tableDef here forces x12n835bpr's static initialization first, so the
            /// definition exists before any column is created.
            /// </summary>
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(x12n835bpr.ColumnNames.BATCHNUM, _tableDef);
            public static readonly IntegerColumn ST835NUM = DatabaseColumn.Create<IntegerColumn>(x12n835bpr.ColumnNames.ST835NUM, _tableDef);
            public static readonly IntegerColumn SEGPOSITION = DatabaseColumn.Create<IntegerColumn>(x12n835bpr.ColumnNames.SEGPOSITION, _tableDef);
            public static readonly IntegerColumn SETPOSITION = DatabaseColumn.Create<IntegerColumn>(x12n835bpr.ColumnNames.SETPOSITION, _tableDef);
            public static readonly CharColumn BPR01THCODE = DatabaseColumn.Create<CharColumn>(x12n835bpr.ColumnNames.BPR01THCODE, _tableDef);
            public static readonly CurrencyColumn BPR02AMOUNT = DatabaseColumn.Create<CurrencyColumn>(x12n835bpr.ColumnNames.BPR02AMOUNT, _tableDef);
            public static readonly CharColumn BPR03CREDITFLAG = DatabaseColumn.Create<CharColumn>(x12n835bpr.ColumnNames.BPR03CREDITFLAG, _tableDef);
            public static readonly CharColumn BPR04PMTMETHOD = DatabaseColumn.Create<CharColumn>(x12n835bpr.ColumnNames.BPR04PMTMETHOD, _tableDef);
            public static readonly CharColumn BPR05PMTFORMAT = DatabaseColumn.Create<CharColumn>(x12n835bpr.ColumnNames.BPR05PMTFORMAT, _tableDef);
            public static readonly CharColumn BPR06IDNUMBERQ = DatabaseColumn.Create<CharColumn>(x12n835bpr.ColumnNames.BPR06IDNUMBERQ, _tableDef);
            public static readonly CharColumn BPR07IDNUMBER = DatabaseColumn.Create<CharColumn>(x12n835bpr.ColumnNames.BPR07IDNUMBER, _tableDef);
            public static readonly CharColumn BPR08ACCTNUMBERQ = DatabaseColumn.Create<CharColumn>(x12n835bpr.ColumnNames.BPR08ACCTNUMBERQ, _tableDef);
            public static readonly CharColumn BPR09ACCTNUMBER = DatabaseColumn.Create<CharColumn>(x12n835bpr.ColumnNames.BPR09ACCTNUMBER, _tableDef);
            public static readonly CharColumn BPR10ORIGCOID = DatabaseColumn.Create<CharColumn>(x12n835bpr.ColumnNames.BPR10ORIGCOID, _tableDef);
            public static readonly CharColumn BPR11ORIGCOSUPP = DatabaseColumn.Create<CharColumn>(x12n835bpr.ColumnNames.BPR11ORIGCOSUPP, _tableDef);
            public static readonly CharColumn BPR12DFIIDNUMBERQ = DatabaseColumn.Create<CharColumn>(x12n835bpr.ColumnNames.BPR12DFIIDNUMBERQ, _tableDef);
            public static readonly CharColumn BPR13DFIIDNUMBER = DatabaseColumn.Create<CharColumn>(x12n835bpr.ColumnNames.BPR13DFIIDNUMBER, _tableDef);
            public static readonly CharColumn BPR14ACCTNUMBERQ = DatabaseColumn.Create<CharColumn>(x12n835bpr.ColumnNames.BPR14ACCTNUMBERQ, _tableDef);
            public static readonly CharColumn BPR15ACCTNUMBER = DatabaseColumn.Create<CharColumn>(x12n835bpr.ColumnNames.BPR15ACCTNUMBER, _tableDef);
            /// <summary>
            /// The column types here must match the DataType values in initTableDef, for example
            /// DateTimeColumn for DataType.DateTime.
            /// </summary>
            public static readonly DateTimeColumn BPR16DATE = DatabaseColumn.Create<DateTimeColumn>(x12n835bpr.ColumnNames.BPR16DATE, _tableDef);

            /// <summary>
            /// Static field initializers run in textual order, so All has to stay below the twenty
            /// columns it lists. Moved above them, its array would receive null entries.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                new DatabaseColumn[] {
                    BATCHNUM, ST835NUM, SEGPOSITION, SETPOSITION, BPR01THCODE, BPR02AMOUNT, BPR03CREDITFLAG, BPR04PMTMETHOD, BPR05PMTFORMAT, BPR06IDNUMBERQ, BPR07IDNUMBER, BPR08ACCTNUMBERQ, BPR09ACCTNUMBER, BPR10ORIGCOID, BPR11ORIGCOSUPP, BPR12DFIIDNUMBERQ, BPR13DFIIDNUMBER, BPR14ACCTNUMBERQ, BPR15ACCTNUMBER, BPR16DATE
                }
            );
        }

        /// <summary>
        /// Access to the column names.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are compile-time constants, so their values are copied into any calling code.
            /// Changing one requires rebuilding every assembly that uses it.
            /// </summary>
            public const string BATCHNUM = "batchnum";
            public const string ST835NUM = "st835num";
            public const string SEGPOSITION = "segposition";
            public const string SETPOSITION = "setposition";
            public const string BPR01THCODE = "bpr01thcode";
            public const string BPR02AMOUNT = "bpr02amount";
            public const string BPR03CREDITFLAG = "bpr03creditflag";
            public const string BPR04PMTMETHOD = "bpr04pmtmethod";
            public const string BPR05PMTFORMAT = "bpr05pmtformat";
            public const string BPR06IDNUMBERQ = "bpr06idnumberq";
            public const string BPR07IDNUMBER = "bpr07idnumber";
            public const string BPR08ACCTNUMBERQ = "bpr08acctnumberq";
            public const string BPR09ACCTNUMBER = "bpr09acctnumber";
            public const string BPR10ORIGCOID = "bpr10origcoid";
            public const string BPR11ORIGCOSUPP = "bpr11origcosupp";
            public const string BPR12DFIIDNUMBERQ = "bpr12dfiidnumberq";
            public const string BPR13DFIIDNUMBER = "bpr13dfiidnumber";
            public const string BPR14ACCTNUMBERQ = "bpr14acctnumberq";
            public const string BPR15ACCTNUMBER = "bpr15acctnumber";
            /// <summary>
            /// The constants match the literal names in initTableDef, one constant for each of the
            /// 20 columns.
            /// </summary>
            public const string BPR16DATE = "bpr16date";
        }

        #endregion
    }
} //x12n835bpr
