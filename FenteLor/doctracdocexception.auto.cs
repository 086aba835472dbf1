/*
 * Maps one row of the doctracdocexception table onto nine fields: seven longs, one string message
 * and one creation DateTime. It also builds the static table definition the Meldanix.Data layer
 * uses for it. initTableDef runs as the static _tableDef initializer, and the nested Columns
 * fields are then created against that definition. InitializeColumns binds each Columns entry to
 * its backing field by reference. Setters pass every change to setFieldIfDifferent with the
 * matching ColumnNames constant. No column is primary or has a MaxNumKey, so SetMaxnumKey is empty
 * and keys are never generated here.
 */
using System;
            
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>Class used to access values in the DOCTRACDOCEXCEPTION table</summary>
    [global::System.Serializable()]
    public sealed class doctracdocexception : DataObject
    {

        
        #region Properties
        /// <summary>The table definition for this DataObject.</summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>Gets the definition of the table for this DataObject.</summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Hands back the shared definition built once at type initialization, not a
            // per-instance copy.
            return _tableDef;
        }

        #endregion
        #region Table Columns
        /// <summary>Class that contains all the use-able column names.</summary>
        public static class Columns
        {
            /// <summary>
            /// Created from the outer _tableDef on first use of Columns. This works because
            /// initTableDef refers only to the const ColumnNames; a reference to Columns from there
            /// would run these initializers while _tableDef was still null.
            /// </summary>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);

            public static readonly IntegerColumn EXCEPTIONCODE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXCEPTIONCODE, _tableDef);

            /// <summary>
            /// The message is the only CharColumn in this table. Every other column is an
            /// IntegerColumn except CREATEDATE, which is a DateTimeColumn.
            /// </summary>
            public static readonly CharColumn DOCTRACMESSAGE = DatabaseColumn.Create<CharColumn>(ColumnNames.DOCTRACMESSAGE, _tableDef);

            public static readonly IntegerColumn EXCLUSIONCODE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXCLUSIONCODE, _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

            public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FOLDERNUM, _tableDef);

            public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INSTITUTION, _tableDef);

            /// <summary>
            /// Typed as DateTimeColumn to match the DataType.DateTime entry in initTableDef and the
            /// System.DateTime field.
            /// </summary>
            public static readonly DateTimeColumn CREATEDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.CREATEDATE, _tableDef);

            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);

            /// <summary>All columns in the table.</summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                ITEMNUM, 
                EXCEPTIONCODE, 
                DOCTRACMESSAGE, 
                EXCLUSIONCODE, 
                FLAGS, 
                FOLDERNUM, 
                INSTITUTION, 
                CREATEDATE, 
                USERNUM
            );
        }

        /// <summary>Class that contains all the column names.</summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Lowercase database column names. The same constant drives Columns, the setters and
            /// initTableDef, so one edit here changes the name for all of them.
            /// </summary>
            public const string ITEMNUM = "itemnum";

            public const string EXCEPTIONCODE = "exceptioncode";

            /// <summary>
            /// Column for the 250-character message declared in initTableDef.
            /// </summary>
            public const string DOCTRACMESSAGE = "doctracmessage";

            public const string EXCLUSIONCODE = "exclusioncode";

            public const string FLAGS = "flags";

            public const string FOLDERNUM = "foldernum";

            public const string INSTITUTION = "institution";

            public const string CREATEDATE = "createdate";

            public const string USERNUM = "usernum";

        }
        
        /// <summary>
        /// Defaults to 0 on a new object. The only index in initTableDef is built on this column.
        /// </summary>
        private long _itemnum;
        public long itemnum
        {
        
            get { return _itemnum; }
            set
            {
                setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM);
            }
        }
        
        private long _exceptioncode;
        public long exceptioncode
        {
        
            get { return _exceptioncode; }
            set
            {
                setFieldIfDifferent(ref _exceptioncode, value, ColumnNames.EXCEPTIONCODE);
            }
        }
        
        /// <summary>
        /// Starts at Common.Default.ONBASE_DEFAULT_STRING rather than null, so a new object already
        /// holds that value before any mapping or assignment.
        /// </summary>
        private string _doctracmessage = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string doctracmessage
        {
        
            get { return _doctracmessage; }
            set
            {
                // Goes through setFieldIfDifferent like the numeric columns; initTableDef declares
                // the column as 250 characters wide.
                setFieldIfDifferent(ref _doctracmessage, value, ColumnNames.DOCTRACMESSAGE);
            }
        }
        
        private long _exclusioncode;
        public long exclusioncode
        {
        
            get { return _exclusioncode; }
            set
            {
                setFieldIfDifferent(ref _exclusioncode, value, ColumnNames.EXCLUSIONCODE);
            }
        }
        
        private long _flags;
        public long flags
        {
        
            get { return _flags; }
            set
            {
                setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
        }
        
        private long _foldernum;
        public long foldernum
        {
        
            get { return _foldernum; }
            set
            {
                setFieldIfDifferent(ref _foldernum, value, ColumnNames.FOLDERNUM);
            }
        }
        
        private long _institution;
        public long institution
        {
        
            get { return _institution; }
            set
            {
                setFieldIfDifferent(ref _institution, value, ColumnNames.INSTITUTION);
            }
        }
        
        /// <summary>
        /// Starts at Common.Default.ONBASE_DEFAULT_DATETIME rather than DateTime's own default
        /// value.
        /// </summary>
        private System.DateTime _createdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        public System.DateTime createdate
        {
        
            get { return _createdate; }
            set
            {
                // Hands the DateTime field and its column name to setFieldIfDifferent instead of
                // writing the field directly.
                setFieldIfDifferent(ref _createdate, value, ColumnNames.CREATEDATE);
            }
        }
        
        private long _usernum;
        public long usernum
        {
        
            get { return _usernum; }
            set
            {
                setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM);
            }
        }

        
        private static string _tableName;
        /// <summary>The table name for this DataObject.</summary>
        public static string TableName
        {
            get
            {
                // Computed only on the first read; later reads return the cached string.
                if (_tableName == null)
                {
                    // The CLR type name is spelled the same as the "doctracdocexception" table
                    // name given to TableDefinition; renaming the class would split the two.
                    _tableName = typeof(doctracdocexception).Name;
                }
                return _tableName;
            }
        }
        #endregion
        #region Methods
        
        /// <summary>Associate each column with a property.</summary>
        /// <param name="builder">The probe being used to configure the DataObject.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
           // The delegate captures this instance and passes its backing fields by ref, so the
           // mapper can read or assign them without invoking the property setters.
           builder.SetMapAction(
               delegate(IDataObjectMapper objectMapper)
               {
                   objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                   objectMapper.MapColumn(ref _exceptioncode, Columns.EXCEPTIONCODE);
                   // The string field is mapped by reference like the numeric ones, so mapping can
                   // replace the ONBASE_DEFAULT_STRING value.
                   objectMapper.MapColumn(ref _doctracmessage, Columns.DOCTRACMESSAGE);
                   objectMapper.MapColumn(ref _exclusioncode, Columns.EXCLUSIONCODE);
                   objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                   objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
                   objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
                   objectMapper.MapColumn(ref _createdate, Columns.CREATEDATE);
                   objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
               }
           );
        }



        /// <summary>This table has no generated key, so nothing is set.</summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
        }


        
        /// <summary>Static method to initialize the table definition for this DataObject.</summary>
        internal static TableDefinition initTableDef()
        {
            // Position in this array matters because the index below selects columns[0]. The
            // message column is declared as DataType.Char with length 250, and it is the only
            // column here with a size argument.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition(ColumnNames.ITEMNUM, DataType.Integer)
                {
                    // Text naming the private backing field; keep it in step if the field is
                    // renamed.
                    Property = "_itemnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.EXCEPTIONCODE, DataType.Integer)
                {
                    Property = "_exceptioncode",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.DOCTRACMESSAGE, DataType.Char, 250)
                {
                    Property = "_doctracmessage",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.EXCLUSIONCODE, DataType.Integer)
                {
                    Property = "_exclusioncode",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.FOLDERNUM, DataType.Integer)
                {
                    Property = "_foldernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.INSTITUTION, DataType.Integer)
                {
                    Property = "_institution",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.CREATEDATE, DataType.DateTime)
                {
                    Property = "_createdate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.USERNUM, DataType.Integer)
                {
                    Property = "_usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            
            // columns[0] is itemnum, so the single index covers that column alone, with IsUnique
            // left unset.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("doctracdocexception1", new ColumnDefinition[] {columns[0]}, Meldanix.Data.DbSpace.Invalid)
            };
            
            // The table name string matches TableName, the same "dranerel" argument as the other
            // two tables is passed, and DbSpace.Invalid is used as the space for the table, as it
            // is for its index.
            return new TableDefinition("doctracdocexception", columns, indexes, Meldanix.Data.DbSpace.Invalid, typeof(doctracdocexception), "dranerel");
        }
        #endregion

        #region Constructor
        /// <summary>Basic empty constructor, usually used only internally.</summary>
        public doctracdocexception() : base()
        {
        }
        #endregion

        #region Virtual Methods
        
        /// <summary>Indicates whether this DataObject will be using non-standard key generation.</summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Constant false, independent of instance state.
            get { return false; }
        }

        #endregion
    }
}
