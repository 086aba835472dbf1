/*
 * Maps rows of the signatureinstance table onto objects. initTableDef builds the table layout once
 * into a static field, and the Columns and ColumnNames classes expose that layout's fourteen
 * columns by handle and by name. Each property wraps a private field that InitializeColumns binds
 * to its column by reference, so the mapper moves data through the fields while ordinary edits go
 * through setFieldIfDifferent. SetMaxnumKey fills the primary key siginstnum from KeyGenerator
 * when it is still zero. Each column name is spelled out in several places here, and every copy
 * has to stay identical.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Static fields are never part of the serialized data, so after deserialization an instance
    /// uses whatever layout its type built in the current process.
    /// </summary>
    [Serializable]
    public sealed class signatureinstance : DataObject
    {
        // Table Info //
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the one layout built by initTableDef during type initialization; every instance
        /// shares the same object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        // Column Info //
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef from this nested class makes the outer class run its static
            /// initialization first, so initTableDef has already built the layout. The string must
            /// match the name given in initTableDef, for example "siginstnum".
            /// </summary>
            public static readonly IntegerColumn SIGINSTNUM =
                DatabaseColumn.Create<IntegerColumn>("siginstnum", _tableDef); 
            public static readonly IntegerColumn DOCSIGINSTNUM =
                DatabaseColumn.Create<IntegerColumn>("docsiginstnum", _tableDef); 
            public static readonly IntegerColumn ITEMNUM =
                DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef); 
            public static readonly IntegerColumn USERNUM =
                DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef); 
            public static readonly IntegerColumn SIGDEFFLAGS =
                DatabaseColumn.Create<IntegerColumn>("sigdefflags", _tableDef); 
            public static readonly IntegerColumn SIGNATURETYPENUM =
                DatabaseColumn.Create<IntegerColumn>("signaturetypenum", _tableDef); 
            public static readonly IntegerColumn HASHTYPE =
                DatabaseColumn.Create<IntegerColumn>("hashtype", _tableDef); 
            public static readonly CharColumn SIGHASH =
                DatabaseColumn.Create<CharColumn>("sighash", _tableDef); 
            public static readonly CharColumn VERIFYCONFIG =
                DatabaseColumn.Create<CharColumn>("verifyconfig", _tableDef); 
            public static readonly IntegerColumn SIGITEMNUM =
                DatabaseColumn.Create<IntegerColumn>("sigitemnum", _tableDef); 
            public static readonly IntegerColumn DOCREVNUM =
                DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef); 
            public static readonly IntegerColumn FILETYPENUM =
                DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef); 
            public static readonly DateTimeColumn SIGDATE =
                DatabaseColumn.Create<DateTimeColumn>("sigdate", _tableDef); 
            public static readonly IntegerColumn SIGDEFNUM =
                DatabaseColumn.Create<IntegerColumn>("sigdefnum", _tableDef); 
        
            /// <summary>
            /// Lists the fourteen columns in the same order as initTableDef's array; a column added
            /// to the table appears in All only if it is also added here.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(SIGINSTNUM, DOCSIGINSTNUM, ITEMNUM, USERNUM, SIGDEFFLAGS, SIGNATURETYPENUM, HASHTYPE, SIGHASH, VERIFYCONFIG, SIGITEMNUM, DOCREVNUM, FILETYPENUM, SIGDATE, SIGDEFNUM);
        }

        /// <summary>
        /// Compile-time constants for places where a constant expression is required. They are
        /// separate literals, not read from Columns, so renaming a column means editing this class
        /// too.
        /// </summary>
        public static class ColumnNames
        {
            public const string SIGINSTNUM = "siginstnum";
            public const string DOCSIGINSTNUM = "docsiginstnum";
            public const string ITEMNUM = "itemnum";
            public const string USERNUM = "usernum";
            public const string SIGDEFFLAGS = "sigdefflags";
            public const string SIGNATURETYPENUM = "signaturetypenum";
            public const string HASHTYPE = "hashtype";
            public const string SIGHASH = "sighash";
            public const string VERIFYCONFIG = "verifyconfig";
            public const string SIGITEMNUM = "sigitemnum";
            public const string DOCREVNUM = "docrevnum";
            public const string FILETYPENUM = "filetypenum";
            public const string SIGDATE = "sigdate";
            public const string SIGDEFNUM = "sigdefnum";
        }
        // Properties //

        private long _siginstnum;
        /// <summary>
        /// Primary key. The value 0 means no key has been assigned yet, which is the only case
        /// SetMaxnumKey acts on.
        /// </summary>
        public long siginstnum
        { 
			get  { return _siginstnum; } 
			// Hands the backing field by reference, together with the column name, to
			// setFieldIfDifferent; every property below follows the same pattern.
			set  { setFieldIfDifferent<long>(ref _siginstnum, value, "siginstnum"); } 
		}

        private long _docsiginstnum;
        public long docsiginstnum
        { 
			get  { return _docsiginstnum; } 
			set  { setFieldIfDifferent<long>(ref _docsiginstnum, value, "docsiginstnum"); } 
		}

        private long _itemnum;
        public long itemnum
        { 
			get  { return _itemnum; } 
			set  { setFieldIfDifferent<long>(ref _itemnum, value, "itemnum"); } 
		}

        private long _usernum;
        public long usernum
        { 
			get  { return _usernum; } 
			set  { setFieldIfDifferent<long>(ref _usernum, value, "usernum"); } 
		}

        private long _sigdefflags;
        public long sigdefflags
        { 
			get  { return _sigdefflags; } 
			set  { setFieldIfDifferent<long>(ref _sigdefflags, value, "sigdefflags"); } 
		}

        private long _signaturetypenum;
        public long signaturetypenum
        { 
			get  { return _signaturetypenum; } 
			set  { setFieldIfDifferent<long>(ref _signaturetypenum, value, "signaturetypenum"); } 
		}

        private long _hashtype;
        public long hashtype
        { 
			get  { return _hashtype; } 
			set  { setFieldIfDifferent<long>(ref _hashtype, value, "hashtype"); } 
		}

        /// <summary>
        /// Starts at the shared default string constant rather than null; initTableDef declares the
        /// column as CHAR of length 255, and nothing in this class limits the length.
        /// </summary>
        private string _sighash = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string sighash
        { 
			get  { return _sighash; } 
			set  { setFieldIfDifferent<string>(ref _sighash, value, "sighash"); } 
		}

        /// <summary>
        /// Same default and the same 255-length CHAR column as sighash.
        /// </summary>
        private string _verifyconfig = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string verifyconfig
        { 
			get  { return _verifyconfig; } 
			set  { setFieldIfDifferent<string>(ref _verifyconfig, value, "verifyconfig"); } 
		}

        private long _sigitemnum;
        public long sigitemnum
        { 
			get  { return _sigitemnum; } 
			set  { setFieldIfDifferent<long>(ref _sigitemnum, value, "sigitemnum"); } 
		}

        private long _docrevnum;
        public long docrevnum
        { 
			get  { return _docrevnum; } 
			set  { setFieldIfDifferent<long>(ref _docrevnum, value, "docrevnum"); } 
		}

        private long _filetypenum;
        public long filetypenum
        { 
			get  { return _filetypenum; } 
			set  { setFieldIfDifferent<long>(ref _filetypenum, value, "filetypenum"); } 
		}

        /// <summary>
        /// Starts at the shared default date constant instead of being left unset.
        /// </summary>
        private DateTime _sigdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        public DateTime sigdate
        { 
			get  { return _sigdate; } 
			set  { setFieldIfDifferent<DateTime>(ref _sigdate, value, "sigdate"); } 
		}

        private long _sigdefnum;
        public long sigdefnum
        { 
			get  { return _sigdefnum; } 
			set  { setFieldIfDifferent<long>(ref _sigdefnum, value, "sigdefnum"); } 
		}

        private static string _tableName;
        /// <summary>
        /// Caches the class's own name, "signatureinstance", on first read. That equals the table
        /// name passed to TableDefinition, so renaming the class would change this value but not
        /// the table.
        /// </summary>
        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    _tableName = typeof(signatureinstance).Name;
                }
                return _tableName;
            }
        }

        // Other Functions //

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers a single callback that binds each private field to its column by
            // reference, so the mapper reads and writes the fields directly and skips the property
            // setters. A field missing from this list is not mapped.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _siginstnum, Columns.SIGINSTNUM); 
                objectMapper.MapColumn(ref _docsiginstnum, Columns.DOCSIGINSTNUM); 
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM); 
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM); 
                objectMapper.MapColumn(ref _sigdefflags, Columns.SIGDEFFLAGS); 
                objectMapper.MapColumn(ref _signaturetypenum, Columns.SIGNATURETYPENUM); 
                objectMapper.MapColumn(ref _hashtype, Columns.HASHTYPE); 
                objectMapper.MapColumn(ref _sighash, Columns.SIGHASH); 
                objectMapper.MapColumn(ref _verifyconfig, Columns.VERIFYCONFIG); 
                objectMapper.MapColumn(ref _sigitemnum, Columns.SIGITEMNUM); 
                objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM); 
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM); 
                objectMapper.MapColumn(ref _sigdate, Columns.SIGDATE); 
                objectMapper.MapColumn(ref _sigdefnum, Columns.SIGDEFNUM); 
            });
        }

        /// <summary>
        /// Keeps any key that is already set. A new object with siginstnum 0 gets a value from
        /// KeyGenerator for the given data source, while one holding 42 keeps 42.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (siginstnum == 0)
            {
                // The key is assigned through the property, so it passes through
                // setFieldIfDifferent like any other edit.
                siginstnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SigInstNum); 
            }
        }

        /// <summary>
        /// Returns false for every instance of this type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        // Constructor //
        public signatureinstance()
        {

        } // End of constructor

        /// <summary>
        /// Runs once, from the static field initializer, and builds fourteen column definitions and
        /// two indexes, with the table and both indexes placed in DbSpace.OPTDATA.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Array order matters, because the index definitions below pick columns by position.
            // Inserting or reordering entries here silently changes which columns those indexes
            // cover.
            ColumnDefinition[] columns =
            { 

                #region siginstnum Column
                new ColumnDefinition("siginstnum", DataType.INTEGER) 
                {
                    // Property names the private backing field that InitializeColumns maps. Only
                    // this primary key column has a nonzero MaxNumKey; every other column uses 0.
                    Property = "_siginstnum",
                    IsPrimary = true, 
                    IsIdentity = false,
                    MaxNumKey = 665,
                },
                #endregion

                #region docsiginstnum Column
                new ColumnDefinition("docsiginstnum", DataType.INTEGER) 
                {
                    Property = "_docsiginstnum",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion

                #region itemnum Column
                new ColumnDefinition("itemnum", DataType.INTEGER) 
                {
                    Property = "_itemnum",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion

                #region usernum Column
                new ColumnDefinition("usernum", DataType.INTEGER) 
                {
                    Property = "_usernum",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion

                #region sigdefflags Column
                new ColumnDefinition("sigdefflags", DataType.INTEGER) 
                {
                    Property = "_sigdefflags",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion

                #region signaturetypenum Column
                new ColumnDefinition("signaturetypenum", DataType.INTEGER) 
                {
                    Property = "_signaturetypenum",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion

                #region hashtype Column
                new ColumnDefinition("hashtype", DataType.INTEGER) 
                {
                    Property = "_hashtype",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion

                #region sighash Column
                new ColumnDefinition("sighash", DataType.CHAR, 255) 
                {
                    Property = "_sighash",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion

                #region verifyconfig Column
                new ColumnDefinition("verifyconfig", DataType.CHAR, 255) 
                {
                    Property = "_verifyconfig",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion

                #region sigitemnum Column
                new ColumnDefinition("sigitemnum", DataType.INTEGER) 
                {
                    Property = "_sigitemnum",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion

                #region docrevnum Column
                new ColumnDefinition("docrevnum", DataType.INTEGER) 
                {
                    Property = "_docrevnum",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion

                #region filetypenum Column
                new ColumnDefinition("filetypenum", DataType.INTEGER) 
                {
                    Property = "_filetypenum",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion

                #region sigdate Column
                new ColumnDefinition("sigdate", DataType.DATE_TIME) 
                {
                    Property = "_sigdate",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion

                #region sigdefnum Column
                new ColumnDefinition("sigdefnum", DataType.INTEGER) 
                {
                    Property = "_sigdefnum",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion
            };

            // Indexes pick columns by position. signatureinstance1 is columns[0], siginstnum, and
            // is unique. signatureinstance2 is columns[2] then columns[1], which is itemnum
            // followed by docsiginstnum, and is not marked unique.
            IndexDefinition[] indices =
            {
                new IndexDefinition("signatureinstance1", new ColumnDefinition[] { columns[0] }, DbSpace.OPTDATA) 
                {
                    // Uniqueness is declared only on the primary key index.
                    IsUnique = true,
                },

                new IndexDefinition("signatureinstance2", new ColumnDefinition[] { columns[2],columns[1] }, DbSpace.OPTDATA),
            };

            // The table name passed here equals the class name that TableName returns, and the
            // type argument ties the layout back to this class.
            return new TableDefinition("signatureinstance", columns, indices, DbSpace.OPTDATA, typeof(signatureinstance), "dranerel");
        }
    }
}
