/*
 * Maps one row of the micrdata table to an object with twelve backing fields, each exposed through
 * a property whose setter hands the field by reference, plus its own name, to the base class's
 * setFieldIfDifferent. A static TableDefinition built once by initTableDef describes every
 * column's name, type and length, and sets a three-part primary key of tracenum, institution and
 * postingdate. The nested Columns class builds typed column objects against that definition, and
 * InitializeColumns binds each of those columns to its field. The key-generation overrides report
 * that no column needs a generated value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Sealed, so the mapping and table definition below are final for this table; the DataObject
    /// base supplies setFieldIfDifferent and declares the members overridden here.
    /// </summary>
    [Serializable]
    public sealed class micrdata : DataObject
    {
        public micrdata() : base()
        {
        }

        /// <summary>
        /// String fields start at the shared default string rather than null, and the long fields
        /// start at 0 by language default, so a new object holds these values until it is mapped or
        /// set.
        /// </summary>
        string _tracenum = Common.Default.ONBASE_DEFAULT_STRING;
        long _institution;
        string _postingdate = Common.Default.ONBASE_DEFAULT_STRING;
        long _micrbatchnum;
        string _accountnum = Common.Default.ONBASE_DEFAULT_STRING;
        string _checknumber = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// tranamount is held as a string to match its Char column of length 20, so this class does
        /// no numeric parsing or rounding of it.
        /// </summary>
        string _tranamount = Common.Default.ONBASE_DEFAULT_STRING;
        string _transcode = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// checkmatched and unmatchedduplicateimage are plain longs, and this class enforces no
        /// range on them.
        /// </summary>
        long _checkmatched;
        long _unmatchedduplicateimage;
        long _batchnum;
        long _itemnum;

        /// <summary>
        /// This method returns the TableDefinition for this DataObject
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// First of the three primary-key columns. The setter passes the field by reference so the
        /// base helper can assign it in place, and passes nameof so the property name stays correct
        /// across renames.
        /// </summary>
        public string tracenum
        {
            get
            {
                return _tracenum;
            }
            set
            {
                setFieldIfDifferent(ref _tracenum, value, nameof(tracenum));
            }
        }

        public long institution
        {
            get
            {
                return _institution;
            }
            set
            {
                setFieldIfDifferent(ref _institution, value, nameof(institution));
            }
        }

        public string postingdate
        {
            get
            {
                return _postingdate;
            }
            set
            {
                setFieldIfDifferent(ref _postingdate, value, nameof(postingdate));
            }
        }

        public long micrbatchnum
        {
            get
            {
                return _micrbatchnum;
            }
            set
            {
                setFieldIfDifferent(ref _micrbatchnum, value, nameof(micrbatchnum));
            }
        }

        public string accountnum
        {
            get
            {
                return _accountnum;
            }
            set
            {
                setFieldIfDifferent(ref _accountnum, value, nameof(accountnum));
            }
        }

        public string checknumber
        {
            get
            {
                return _checknumber;
            }
            set
            {
                setFieldIfDifferent(ref _checknumber, value, nameof(checknumber));
            }
        }

        public string tranamount
        {
            get
            {
                return _tranamount;
            }
            set
            {
                setFieldIfDifferent(ref _tranamount, value, nameof(tranamount));
            }
        }

        public string transcode
        {
            get
            {
                return _transcode;
            }
            set
            {
                setFieldIfDifferent(ref _transcode, value, nameof(transcode));
            }
        }

        public long checkmatched
        {
            get
            {
                return _checkmatched;
            }
            set
            {
                setFieldIfDifferent(ref _checkmatched, value, nameof(checkmatched));
            }
        }

        public long unmatchedduplicateimage
        {
            get
            {
                return _unmatchedduplicateimage;
            }
            set
            {
                setFieldIfDifferent(ref _unmatchedduplicateimage, value, nameof(unmatchedduplicateimage));
            }
        }

        public long batchnum
        {
            get
            {
                return _batchnum;
            }
            set
            {
                setFieldIfDifferent(ref _batchnum, value, nameof(batchnum));
            }
        }

        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                setFieldIfDifferent(ref _itemnum, value, nameof(itemnum));
            }
        }

        /// <summary>
        /// Filled on first read from typeof(micrdata).Name, which yields "micrdata", the same text
        /// passed as the table name in initTableDef; renaming the class would make the two differ.
        /// </summary>
        static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(micrdata).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Built once by the static initializer; GetTableDefinition and every entry in Columns
        /// share this instance. Columns reads it through micrdata's own type initialization, which
        /// guarantees it is assigned before any column is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Typed column objects, each created from a ColumnNames constant and _tableDef; the Char
        /// or Integer type of each must match the DataType given for that column in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly CharColumn TRACENUM = DatabaseColumn.Create<CharColumn>(ColumnNames.TRACENUM, _tableDef);
            public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INSTITUTION, _tableDef);
            public static readonly CharColumn POSTINGDATE = DatabaseColumn.Create<CharColumn>(ColumnNames.POSTINGDATE, _tableDef);
            public static readonly IntegerColumn MICRBATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MICRBATCHNUM, _tableDef);
            public static readonly CharColumn ACCOUNTNUM = DatabaseColumn.Create<CharColumn>(ColumnNames.ACCOUNTNUM, _tableDef);
            public static readonly CharColumn CHECKNUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.CHECKNUMBER, _tableDef);
            public static readonly CharColumn TRANAMOUNT = DatabaseColumn.Create<CharColumn>(ColumnNames.TRANAMOUNT, _tableDef);
            public static readonly CharColumn TRANSCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.TRANSCODE, _tableDef);
            public static readonly IntegerColumn CHECKMATCHED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHECKMATCHED, _tableDef);
            public static readonly IntegerColumn UNMATCHEDDUPLICATEIMAGE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UNMATCHEDDUPLICATEIMAGE, _tableDef);
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BATCHNUM, _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);

            /// <summary>
            /// Static field initializers run in textual order, so All must stay below the twelve
            /// fields it lists; placed above them it would capture nulls. It lists every column in
            /// definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { TRACENUM, INSTITUTION, POSTINGDATE, MICRBATCHNUM, ACCOUNTNUM, CHECKNUMBER, TRANAMOUNT, TRANSCODE, CHECKMATCHED, UNMATCHEDDUPLICATEIMAGE, BATCHNUM, ITEMNUM });
        };

        /// <summary>
        /// Shared by initTableDef and Columns, so each column name is spelled in one place only.
        /// </summary>
        public static class ColumnNames
        {
            public const string TRACENUM = "tracenum";
            public const string INSTITUTION = "institution";
            public const string POSTINGDATE = "postingdate";
            public const string MICRBATCHNUM = "micrbatchnum";
            public const string ACCOUNTNUM = "accountnum";
            public const string CHECKNUMBER = "checknumber";
            public const string TRANAMOUNT = "tranamount";
            public const string TRANSCODE = "transcode";
            public const string CHECKMATCHED = "checkmatched";
            public const string UNMATCHEDDUPLICATEIMAGE = "unmatchedduplicateimage";
            public const string BATCHNUM = "batchnum";
            public const string ITEMNUM = "itemnum";
        };

        /// <summary>
        /// this method maps the database table columns to the data object variables
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Hands the builder a lambda. Each MapColumn call pairs a backing field, passed by
            // reference, with its typed column, and the field types line up with the column types:
            // string with CharColumn, long with IntegerColumn.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _tracenum, Columns.TRACENUM);
                objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
                objectMapper.MapColumn(ref _postingdate, Columns.POSTINGDATE);
                objectMapper.MapColumn(ref _micrbatchnum, Columns.MICRBATCHNUM);
                objectMapper.MapColumn(ref _accountnum, Columns.ACCOUNTNUM);
                objectMapper.MapColumn(ref _checknumber, Columns.CHECKNUMBER);
                objectMapper.MapColumn(ref _tranamount, Columns.TRANAMOUNT);
                objectMapper.MapColumn(ref _transcode, Columns.TRANSCODE);
                objectMapper.MapColumn(ref _checkmatched, Columns.CHECKMATCHED);
                objectMapper.MapColumn(ref _unmatchedduplicateimage, Columns.UNMATCHEDDUPLICATEIMAGE);
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
            });
        }


        /// <summary>
        /// Left empty because every column in initTableDef has MaxNumKey 0, so there is no MaxNum
        /// column to fill.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            //No MaxNum columns on this table.
        }

        /// <summary>
        /// Returns false, so key handling takes the base's standard path; none of the key columns
        /// here is an identity column.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // The declared size of 12 must equal the number of entries. All three IsPrimary
            // columns form one composite key, so a row is identified by the combination: two rows
            // with the same tracenum but different postingdate are distinct. Each Property string
            // repeats a backing field's name as plain text, and renaming the field does not update
            // it.
            ColumnDefinition[] colDefs = new ColumnDefinition[12] {
                    new ColumnDefinition(ColumnNames.TRACENUM, DataType.Char, 20)
                    { Property = "_tracenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0, },
                    new ColumnDefinition(ColumnNames.INSTITUTION, DataType.Integer)
                    { Property = "_institution", IsPrimary = true, IsIdentity = false, MaxNumKey = 0, },
                    new ColumnDefinition(ColumnNames.POSTINGDATE, DataType.Char, 20)
                    { Property = "_postingdate", IsPrimary = true, IsIdentity = false, MaxNumKey = 0, },
                    new ColumnDefinition(ColumnNames.MICRBATCHNUM, DataType.Integer)
                    { Property = "_micrbatchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                    new ColumnDefinition(ColumnNames.ACCOUNTNUM, DataType.Char, 20)
                    { Property = "_accountnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                    new ColumnDefinition(ColumnNames.CHECKNUMBER, DataType.Char, 50)
                    { Property = "_checknumber", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                    new ColumnDefinition(ColumnNames.TRANAMOUNT, DataType.Char, 20)
                    { Property = "_tranamount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                    new ColumnDefinition(ColumnNames.TRANSCODE, DataType.Char, 20)
                    { Property = "_transcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                    new ColumnDefinition(ColumnNames.CHECKMATCHED, DataType.Integer)
                    { Property = "_checkmatched", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                    new ColumnDefinition(ColumnNames.UNMATCHEDDUPLICATEIMAGE, DataType.Integer)
                    { Property = "_unmatchedduplicateimage", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                    new ColumnDefinition(ColumnNames.BATCHNUM, DataType.Integer)
                    { Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                    new ColumnDefinition(ColumnNames.ITEMNUM, DataType.Integer)
                    { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, }, };

            // Passes an empty index array, so no secondary index is defined. The table goes in
            // DbSpace.OBCS_USER, unlike the two other tables in this document.
            return new TableDefinition("micrdata", colDefs, new IndexDefinition[] { }, DbSpace.OBCS_USER, typeof(micrdata), "dranerel");
        }

    } //end class micrdata
} //end namespace
