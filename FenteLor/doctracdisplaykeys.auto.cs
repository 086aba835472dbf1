/*
 * Maps one row of the doctracdisplaykeys table onto four long fields and builds the static table
 * definition the Meldanix.Data layer uses for it. The static _tableDef is built first by
 * initTableDef, the nested Columns fields are created against that definition, and
 * InitializeColumns ties each Columns entry to its backing field. Each property setter hands its
 * change to setFieldIfDifferent along with the matching ColumnNames constant. No column is primary
 * or carries a MaxNumKey, so SetMaxnumKey is empty.
 */
using System;
            
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>Class used to access values in the DOCTRACDISPLAYKEYS table</summary>
    [global::System.Serializable()]
    public sealed class doctracdisplaykeys : DataObject
    {

        
        #region Properties
        /// <summary>The table definition for this DataObject.</summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>Gets the definition of the table for this DataObject.</summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the one definition built when the type was initialized, so every instance
            // hands back the same object.
            return _tableDef;
        }

        #endregion
        #region Table Columns
        /// <summary>Class that contains all the use-able column names.</summary>
        public static class Columns
        {
            /// <summary>
            /// Reads the outer _tableDef when Columns is first touched. initTableDef uses only the
            /// const ColumnNames, which compile to literals, never Columns, so the definition
            /// already exists here. If initTableDef ever read Columns, these initializers would run
            /// while _tableDef was still null.
            /// </summary>
            public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FOLDERTYPENUM, _tableDef);

            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM, _tableDef);

            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

            /// <summary>All columns in the table.</summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                FOLDERTYPENUM, 
                KEYTYPENUM, 
                SEQNUM, 
                FLAGS
            );
        }

        /// <summary>Class that contains all the column names.</summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These strings are the database column names. The same constant feeds Columns, the
            /// setters and initTableDef, so editing it here renames the column for all three at
            /// once.
            /// </summary>
            public const string FOLDERTYPENUM = "foldertypenum";

            public const string KEYTYPENUM = "keytypenum";

            public const string SEQNUM = "seqnum";

            public const string FLAGS = "flags";

        }
        
        /// <summary>
        /// Starts at 0 for a new object. InitializeColumns passes this field to the mapper by
        /// reference.
        /// </summary>
        private long _foldertypenum;
        public long foldertypenum
        {
        
            get { return _foldertypenum; }
            set
            {
                // Passes the field by reference with its column name instead of assigning it here,
                // so every write through the property goes through setFieldIfDifferent.
                setFieldIfDifferent(ref _foldertypenum, value, ColumnNames.FOLDERTYPENUM);
            }
        }
        
        private long _keytypenum;
        public long keytypenum
        {
        
            get { return _keytypenum; }
            set
            {
                setFieldIfDifferent(ref _keytypenum, value, ColumnNames.KEYTYPENUM);
            }
        }
        
        private long _seqnum;
        public long seqnum
        {
        
            get { return _seqnum; }
            set
            {
                setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM);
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

        
        private static string _tableName;
        /// <summary>The table name for this DataObject.</summary>
        public static string TableName
        {
            get
            {
                // Filled on the first read and cached; later reads return the stored string.
                if (_tableName == null)
                {
                    // The CLR type name is spelled the same as the "doctracdisplaykeys" table name
                    // given to TableDefinition. Renaming the class would change this value but not
                    // that one.
                    _tableName = typeof(doctracdisplaykeys).Name;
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
           // The delegate passes backing fields by ref, not the properties, so the mapper can read
           // or assign them without running the setters. The calls follow the order of
           // Columns.All.
           builder.SetMapAction(
               delegate(IDataObjectMapper objectMapper)
               {
                   objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
                   objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                   objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                   objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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
            // Array order matters: the index below picks columns by position, so inserting or
            // reordering entries changes which columns it covers.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition(ColumnNames.FOLDERTYPENUM, DataType.Integer)
                {
                    // Names the private backing field as text, so renaming the field means editing
                    // this string too.
                    Property = "_foldertypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.KEYTYPENUM, DataType.Integer)
                {
                    Property = "_keytypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.SEQNUM, DataType.Integer)
                {
                    Property = "_seqnum",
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
                }
            };
            
            // Positions 0 and 2 are foldertypenum and seqnum, so this single index covers that
            // pair. IsUnique is not set, unlike doctracdocs1 in doctracdocs.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("doctracdisplaykeys1", new ColumnDefinition[] {columns[0], columns[2]}, Meldanix.Data.DbSpace.DefaultIndex)
            };
            
            // This table and its index are placed in DbSpace.DefaultTable and
            // DbSpace.DefaultIndex. The "dranerel" argument is passed through as given.
            return new TableDefinition("doctracdisplaykeys", columns, indexes, Meldanix.Data.DbSpace.DefaultTable, typeof(doctracdisplaykeys), "dranerel");
        }
        #endregion

        #region Constructor
        /// <summary>Basic empty constructor, usually used only internally.</summary>
        public doctracdisplaykeys() : base()
        {
        }
        #endregion

        #region Virtual Methods
        
        /// <summary>Indicates whether this DataObject will be using non-standard key generation.</summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Constant false, whatever the field values are.
            get { return false; }
        }

        #endregion
    }
}
