using System;

using Meldanix.Data;

namespace FenteLor
{

    /// <summary>
    /// Maps a question's place on a test. No column is marked primary and no index is unique, so
    /// the shown definition does not stop duplicate test and question pairs.
    /// </summary>
    [Serializable]
    public sealed class tstestxquestions : Meldanix.Data.DataObject
    {

        #region "Class and Table Definitions"

        /// <summary>
        /// Static table metadata shared by all instances and kept out of serialization.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();


        /// <summary>
        /// Every instance returns the same shared definition.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return (_tableDef);
        }
        #endregion
        #region "Private Properties"

        // The instance variables associated with the above properties.
        private long _tstestnum;
        private long _tsquestionnum;
        private long _seqnum;
        /// <summary>
        /// Marks a question as removed while keeping its row.
        /// </summary>
        private long _isremoved;

        #endregion

        #region "Public Properties"


        public long tstestnum
        {
            get
            {
                return _tstestnum;
            }
            set
            {
                setFieldIfDifferent(ref _tstestnum, value, "tstestnum"); 
            }
        }

        public long tsquestionnum
        {
            get
            {
                return _tsquestionnum;
            }
            set
            {
                setFieldIfDifferent(ref _tsquestionnum, value, "tsquestionnum"); 
            }
        }

        public long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                setFieldIfDifferent(ref _seqnum, value, "seqnum"); 
            }
        }

        public long isremoved
        {
            get
            {
                return _isremoved;
            }
            set
            {
                setFieldIfDifferent(ref _isremoved, value, "isremoved"); 
            }
        }


        /// <summary>
        /// Lazily cached type name. A concurrent first call only writes the same value twice.
        /// </summary>
        private static string _tableName = null;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(tstestxquestions).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region "DataObject Methods"

        /// <summary>
        /// Each field must be bound here to be loaded from and saved to the row.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _tstestnum, Columns.TSTESTNUM);
                objectMapper.MapColumn(ref _tsquestionnum, Columns.TSQUESTIONNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _isremoved, Columns.ISREMOVED);
            });
        }


        /// <summary>
        /// No key is generated. With no primary key defined, the caller supplies every value.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            /* Not Modeled for Unify */
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                /* Not Modeled for Unify */
                return false;
            }
        }

        #endregion

        #region "Table Definition"
        /// <summary>
        /// Only tstestnum is indexed, so queries that filter by question alone cannot use an index
        /// from this definition.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {

            // storage initialization
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                /*
                * New fields were added to each of the ColumnDefinitions.
                * The new fields are Property, IsPrimary, IsIdentity and MaxNumKey.
                * These fields contain data about the column that can be used in the ORM.
                * Property is a string representing the property associated with this column.
                * IsPrimary is a bool indicating whether the column is a primary key.
                * IsIdentity is a bool indicating whether the column is an identity.
                * MaxNumKey is the key associated with the column (or 0).
                */
                // column definitions
                new ColumnDefinition("tstestnum", DataType.Int) { Property = "_tstestnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("tsquestionnum", DataType.Int) { Property = "_tsquestionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("seqnum", DataType.Int) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("isremoved", DataType.Int) { Property = "_isremoved", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // INDEXES
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition ("tstestxquestions1", new ColumnDefinition[] {columns[0]}, DbSpace.Operational)
            };


            // Unlike the other test tables, this table and its index are placed in the Operational
            // space.
            TableDefinition result = new TableDefinition("tstestxquestions", columns, indexes, DbSpace.Operational, typeof(tstestxquestions), "dranerel");
            return (result);
        }

        #endregion

        #region "Column Objects"

        // Column objects are constants that provide references to database
        // columns based on the stored table definitions (_tableDef). The association
        // is complete when the definition is initialized and serves as the
        // bridge between dynamic programming and static programming. By using
        // the constant objects the compiler can validate column names, whereas
        // using column names by themselves cannot be validated.
        public static class Columns
        {

            /// <summary>
            /// Creating these forces the outer static initializer to run first, so _tableDef is
            /// already set.
            /// </summary>
            public static readonly IntegerColumn TSTESTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("tstestnum", _tableDef);
            public static readonly IntegerColumn TSQUESTIONNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("tsquestionnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn ISREMOVED = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("isremoved", _tableDef);

            /// <summary>
            /// Keep this in step with the column list in initTableDef.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((global::System.Collections.Generic.IEnumerable<global::Meldanix.Data.DatabaseColumn>)new DatabaseColumn[] {
                TSTESTNUM
                , TSQUESTIONNUM
                , SEQNUM
                , ISREMOVED
            });
        }

        /// <summary>
        /// Must match the column names declared in initTableDef.
        /// </summary>
        public static class ColumnNames
        {

            public const string TSTESTNUM = "tstestnum";
            public const string TSQUESTIONNUM = "tsquestionnum";
            public const string SEQNUM = "seqnum";
            public const string ISREMOVED = "isremoved";
        }

        #endregion
    }
}
