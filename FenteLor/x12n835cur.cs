/*
 * Maps one row of the x12n835cur table onto a serializable DataObject with four long fields and
 * three string fields. The static TableDefinition built by initTableDef is shared by every
 * instance and by the typed handles in Columns. InitializeColumns binds each backing field to its
 * handle by reference. Unlike x12n835clp, no column is a primary key or has a max-number key, and
 * SetMaxnumKey has an empty body, so this class never assigns a key of its own.
 */
using Meldanix.ADCU;
using Meldanix.Data;
using Meldanix.Data.Oracle;
using Meldanix.Data.SqlServer;
using System;
using System.Data.Common;

namespace FenteLor
{
    /// <summary>
    /// Data object implementation of x12n835cur
    /// </summary>
    [Serializable]
    public sealed class x12n835cur : DataObject
    {
        /// <summary>
        ///  _tableDef - TableDefinition for this table object.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #region Properties

        /// <summary>
        /// batchnum - BATCHNUM
        /// </summary>
        public long batchnum
        {
            get
            {
                return _batchnum;
            }
            set
            {
                // Same column name and long type as batchnum in x12n835clp. Here it is covered by
                // index x12n835cur2.
                setFieldIfDifferent<long>(ref _batchnum, value, "batchnum");
            }
        }

        /// <summary>
        /// st835num - ST835NUM
        /// </summary>
        public long st835num
        {
            get
            {
                return _st835num;
            }
            set
            {
                // st835num is covered by index x12n835cur1, and x12n835clp has a column of the
                // same name and type.
                setFieldIfDifferent<long>(ref _st835num, value, "st835num");
            }
        }

        /// <summary>
        /// segposition - SEGPOSITION
        /// </summary>
        public long segposition
        {
            get
            {
                return _segposition;
            }
            set
            {
                // segposition and setposition carry no index here, but both names also appear as
                // long columns in x12n835clp.
                setFieldIfDifferent<long>(ref _segposition, value, "segposition");
            }
        }

        /// <summary>
        /// setposition - SETPOSITION
        /// </summary>
        public long setposition
        {
            get
            {
                return _setposition;
            }
            set
            {
                setFieldIfDifferent<long>(ref _setposition, value, "setposition");
            }
        }

        /// <summary>
        /// cur01entityid - CUR01ENTITYID
        /// </summary>
        public string cur01entityid
        {
            get
            {
                return _cur01entityid;
            }
            set
            {
                // Declared CHAR with width 3 in initTableDef, and the setter passes any string on
                // without a length check.
                setFieldIfDifferent<string>(ref _cur01entityid, value, "cur01entityid");
            }
        }

        /// <summary>
        /// cur02curcode - CUR02CURCODE
        /// </summary>
        public string cur02curcode
        {
            get
            {
                return _cur02curcode;
            }
            set
            {
                // Also CHAR with width 3, the same width as cur01entityid.
                setFieldIfDifferent<string>(ref _cur02curcode, value, "cur02curcode");
            }
        }

        /// <summary>
        /// cur03exchrate - CUR03EXCHRATE
        /// </summary>
        public string cur03exchrate
        {
            get
            {
                return _cur03exchrate;
            }
            set
            {
                // Named like a rate but held as a string in a CHAR column of width 10, so this
                // class does no numeric parsing or formatting on it.
                setFieldIfDifferent<string>(ref _cur03exchrate, value, "cur03exchrate");
            }
        }
        #endregion
        // Field Members
        private long _batchnum;
        private long _st835num;
        private long _segposition;
        private long _setposition;
        /// <summary>
        /// String fields start at ONBASE_DEFAULT_STRING rather than null, and the four long fields
        /// start at 0. Instance field initializers run before the base constructor, so these values
        /// exist while DataObject's constructor runs.
        /// </summary>
        private string _cur01entityid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _cur02curcode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _cur03exchrate = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Cache for TableName, null until the first read of that property.
        /// </summary>
        private static string _tableName = null;

        /// <summary>
        /// GetTableDefinition - retrieve table definition that defines this data object.
        /// </summary>
        /// <returns>table definition defining this data object</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition, the same reference for every instance.
            return _tableDef;
        }
        
        /// <summary>
        /// static column accessor class
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Touching x12n835cur._tableDef from this nested class runs x12n835cur's static
            /// initializer first, so the definition exists before the handles are created. The
            /// names must match the ColumnDefinition names in initTableDef.
            /// </summary>
            public static readonly IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("batchnum", x12n835cur._tableDef);
            public static readonly IntegerColumn ST835NUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("st835num", x12n835cur._tableDef);
            public static readonly IntegerColumn SEGPOSITION = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("segposition", x12n835cur._tableDef);
            public static readonly IntegerColumn SETPOSITION = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("setposition", x12n835cur._tableDef);
            public static readonly CharColumn CUR01ENTITYID = Meldanix.Data.DatabaseColumn.Create<CharColumn>("cur01entityid", x12n835cur._tableDef);
            public static readonly CharColumn CUR02CURCODE = Meldanix.Data.DatabaseColumn.Create<CharColumn>("cur02curcode", x12n835cur._tableDef);
            public static readonly CharColumn CUR03EXCHRATE = Meldanix.Data.DatabaseColumn.Create<CharColumn>("cur03exchrate", x12n835cur._tableDef);
            /// <summary>
            /// Must stay after the individual handles, because static initializers run in textual
            /// order and would otherwise capture nulls. The order matches the columns array in
            /// initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                new DatabaseColumn[] 
                {BATCHNUM,
                ST835NUM,
                SEGPOSITION,
                SETPOSITION,
                CUR01ENTITYID,
                CUR02CURCODE,
                CUR03EXCHRATE});
        }

        /// <summary>
        /// static column name class
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are compile-time constants copied into callers when they are built, so
            /// changing one requires rebuilding those callers. They duplicate the literals in
            /// Columns, the setters and initTableDef.
            /// </summary>
            public const string BATCHNUM = "batchnum";
            public const string ST835NUM = "st835num";
            public const string SEGPOSITION = "segposition";
            public const string SETPOSITION = "setposition";
            public const string CUR01ENTITYID = "cur01entityid";
            public const string CUR02CURCODE = "cur02curcode";
            public const string CUR03EXCHRATE = "cur03exchrate";
        }
        
        /// <summary>
        /// Gets the name of the database table associated with this data type.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Lazily set to the runtime type name "x12n835cur", which equals the literal
                // passed to TableDefinition. Renaming the class would change only this value.
                if (_tableName == null)
                {
                    _tableName = typeof(x12n835cur).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Method used by the base DataObject for this object type to initialize columns.
        /// </summary>
        /// <param name="builder">DatabaseColumnBuilder used by the base DataObject</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance and hands each backing field to the mapper by
            // reference, pairing long fields with IntegerColumn and string fields with CharColumn.
            // A new column needs a matching line here as well as a property, a field, a Columns
            // handle, an All entry, a ColumnNames constant and a ColumnDefinition.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _st835num, Columns.ST835NUM);
                objectMapper.MapColumn(ref _segposition, Columns.SEGPOSITION);
                objectMapper.MapColumn(ref _setposition, Columns.SETPOSITION);
                objectMapper.MapColumn(ref _cur01entityid, Columns.CUR01ENTITYID);
                objectMapper.MapColumn(ref _cur02curcode, Columns.CUR02CURCODE);
                objectMapper.MapColumn(ref _cur03exchrate, Columns.CUR03EXCHRATE);
            });
        }

        /// <summary>
        /// This method will set the max. number key for the object, if there is one.
        /// </summary>
        /// <param name="dataSourceName">The db name to be used if searching</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Rather than using the AD keying mechanism we'll try to return false
        /// so that we can using the new keys if possible or the old keys if necessary.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Constant false for every instance, independent of any field value.
            get { return false; }
        }
        
        /// <summary>
        /// initTableDef - create a TableDefinition object for this class.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Every column here has IsPrimary false, IsIdentity false and MaxNumKey 0. Array
            // positions matter, because the index definitions below refer to columns by position.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                        new ColumnDefinition("batchnum",
                                              DataType.INTEGER) 
                        { 
                            // Property holds the backing field's name as a string that the
                            // compiler never checks, so it has to be kept in step with the field
                            // declaration by hand.
                            Property = "_batchnum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("st835num",
                                              DataType.INTEGER) 
                        { 
                            Property = "_st835num",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("segposition",
                                              DataType.INTEGER) 
                        { 
                            Property = "_segposition",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("setposition",
                                              DataType.INTEGER) 
                        { 
                            Property = "_setposition",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("cur01entityid",
                                              DataType.CHAR,
                                              3) 
                        { 
                            Property = "_cur01entityid",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("cur02curcode",
                                              DataType.CHAR,
                                              3) 
                        { 
                            Property = "_cur02curcode",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("cur03exchrate",
                                              DataType.CHAR,
                                              10) 
                        { 
                            Property = "_cur03exchrate",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
            };
            // Position 1 is st835num and position 0 is batchnum. Neither index sets IsUnique, and
            // reordering the columns array would shift these indexes onto other columns.
            IndexDefinition[] indexes = new IndexDefinition[] {
                        new IndexDefinition("x12n835cur1", new ColumnDefinition[] {columns[1]}),
                        new IndexDefinition("x12n835cur2", new ColumnDefinition[] {columns[0]}),
            };
            // The table name and the owner string "dranerel" are fixed here. They must match what
            // x12n835clp uses if the two tables are queried together.
            TableDefinition table = new TableDefinition(
                "x12n835cur",
                columns, indexes,
                DbSpace.DEFAULT_INDEX,
                typeof(x12n835cur),
                "dranerel");
            // Each call builds a new TableDefinition. The one the class uses is the instance
            // stored once in _tableDef.
            return (table);
        }
 
        /// <summary>
        /// Constructor for x12n835cur
        /// </summary>
        public x12n835cur()
            : base()
        {
        }
    }
}
