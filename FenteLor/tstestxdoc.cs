using System;

using Meldanix.Data;

namespace FenteLor
{

    /// <summary>
    /// Maps the link between a document (itemnum) and a test (tstestnum). Both together form the
    /// primary key.
    /// </summary>
    [Serializable]
    public sealed class tstestxdoc : Meldanix.Data.DataObject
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
        private long _itemnum;
        private long _tstestnum;
        private long _flags;

        #endregion

        #region "Public Properties"


        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                setFieldIfDifferent(ref _itemnum, value, "itemnum"); 
            }
        }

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

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags"); 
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
                    _tableName = typeof(tstestxdoc).Name;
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
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _tstestnum, Columns.TSTESTNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }


        /// <summary>
        /// Nothing is generated here, so the caller must set both itemnum and tstestnum before
        /// saving.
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
        /// The composite key is itemnum plus tstestnum. Each has its own non-unique index, so
        /// lookups from either side can use an index.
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
                new ColumnDefinition("itemnum", DataType.Int) { Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("tstestnum", DataType.Int) { Property = "_tstestnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("flags", DataType.Int) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // INDEXES
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition ("tstestxdoc1", new ColumnDefinition[] {columns[0]}, DbSpace.Index01), 
                new IndexDefinition ("tstestxdoc2", new ColumnDefinition[] {columns[1]}, DbSpace.Index01)
            };


            // The table and its indexes are placed in the Index01 space.
            TableDefinition result = new TableDefinition("tstestxdoc", columns, indexes, DbSpace.Index01, typeof(tstestxdoc), "dranerel");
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
            public static readonly IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn TSTESTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("tstestnum", _tableDef);
            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Keep this in step with the column list in initTableDef.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((global::System.Collections.Generic.IEnumerable<global::Meldanix.Data.DatabaseColumn>)new DatabaseColumn[] {
                ITEMNUM
                , TSTESTNUM
                , FLAGS
            });
        }

        /// <summary>
        /// Must match the column names declared in initTableDef.
        /// </summary>
        public static class ColumnNames
        {

            public const string ITEMNUM = "itemnum";
            public const string TSTESTNUM = "tstestnum";
            public const string FLAGS = "flags";
        }

        #endregion
    }
}
