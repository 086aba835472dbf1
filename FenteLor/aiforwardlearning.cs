using System;
using Meldanix.Data;

namespace FenteLor {
    /// <summary>
    /// Generated class that represents records in the aiforwardlearning table.
    /// </summary>
    /// <remarks>
    /// Internal comment: if you specify only one of Property and Field for a given column,
    /// then the other will be the same. If you want them to be different, just specify both.
    /// </remarks>
    [Serializable]
    public sealed class aiforwardlearning
       : DataObject {

        /// <summary>
        /// Backing field for batchnum property
        /// </summary>
        private Int64 _batchnum;

        /// <summary>
        /// Backing field for aistatus property
        /// </summary>
        private Int64 _aistatus;

        /// <summary>
        /// Statically accessible string for referring to the table name of the database
        /// object that this class represents.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Method for getting (at runtime) the table definition of the current type
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            // Returns the static definition shared by all aiforwardlearning instances.
            return _tableDef;
        }

        /// <summary>
        /// Publicly available property for the column batchnum
        /// </summary>
        public Int64 batchnum {
            get { return _batchnum; }
            // The name string must equal the batchnum column name.
            set { setFieldIfDifferent<Int64>(ref _batchnum, value, "batchnum"); }
        } /* END batchnum Property */

        /// <summary>
        /// Publicly available property for the column aistatus
        /// </summary>
        public Int64 aistatus {
            get { return _aistatus; }
            // The name string must equal the aistatus column name.
            set { setFieldIfDifferent<Int64>(ref _aistatus, value, "aistatus"); }
        } /* END aistatus Property */

        /// <summary>
        /// Publicly accessible static property that lets you reference (at runtime) this type's table name
        /// </summary>
        public static string TableName {
            get {
                // Filled lazily. Concurrent first reads all store the same value.
                if (_tableName == null) {
                    // Follows the class name, not the table literal in initTableDef.
                    _tableName = typeof(aiforwardlearning).Name;
                }
                return _tableName;
            }
        } /* END TableName property*/

        /// <summary>
        /// Initializes the data columns for this type using the database column builder
        /// </summary>
        /// <param name="builder">The database column builder</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Both columns must be mapped here as well as declared in initTableDef.
            builder.SetMapAction(
                objectMapper => {
                    objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                    objectMapper.MapColumn(ref _aistatus, Columns.AISTATUS);
                });
        }

        /// <summary>
        /// Sets the maxnum key.
        /// </summary>
        ///
        /// <param name="dataSourceName"> Name of the data source.
        ///  </param>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Used to check if this uses a non-standard key generation approach.
        /// </summary>
        ///
        /// <remarks>
        /// This is for actual non-standard key generation done via UpdateMaxnum,
        /// not the standard key generation done using a <see cref="MaxnumKeyPool"/>.
        /// </remarks>
        public override bool UseNonStandardKeyGeneration {
            get
            {
                // No non-standard key generation, and SetMaxnumKey does nothing.
                return false;
            }
        }

        /// <summary>
        /// Initializes the table definition that describes a database
        /// object that closely resembles this type.
        /// </summary>
        internal static TableDefinition initTableDef() {
            // The size 2 must match the number of columns filled below.
            ColumnDefinition[] myColumns = new ColumnDefinition[2];
            myColumns[0] = new ColumnDefinition("batchnum", DataType.Int64);
            myColumns[0].Property = "_batchnum";
            // batchnum is not primary, so the same batch may appear in more than one row.
            myColumns[0].IsPrimary = false;
            myColumns[0].IsIdentity = false;
            myColumns[0].MaxNumKey = (long) 0;

            myColumns[1] = new ColumnDefinition("aistatus", DataType.Int64);
            myColumns[1].Property = "_aistatus";
            myColumns[1].IsPrimary = false;
            myColumns[1].IsIdentity = false;
            myColumns[1].MaxNumKey = (long) 0;

            IndexDefinition[] myIndexes = new IndexDefinition[1];
            // Unlike the form tables, this index and table go in the permanent space. The index on
            // batchnum is not unique.
            myIndexes[0] = new IndexDefinition("aiforwardlearning1", new ColumnDefinition[]{myColumns[0]}, DbSpace.PERMANENT);

            // The permanent space applies to the table as well as its index.
            return new TableDefinition("aiforwardlearning", myColumns, myIndexes, DbSpace.PERMANENT, typeof(aiforwardlearning), "dranerel");
        }

        /// <summary>
        /// Statically accessible TableDefinition that defines this type
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();


        /// <summary>
        /// Default constructor
        /// </summary>
        public aiforwardlearning() {
        } /* END aiforwardlearning constructor() */


        /// <summary>
        /// Statically accessible column definitions for use
        /// </summary>
        public static class Columns {
            /// <summary>
            /// Built when Columns is first touched, after _tableDef exists.
            /// </summary>
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn AISTATUS = DatabaseColumn.Create<IntegerColumn>("aistatus", _tableDef);

            /// <summary>
            /// Static property for getting all the DatabaseColumns
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                BATCHNUM,
                    AISTATUS
            );

        } /* END Columns class */


        /// <summary>
        /// Statically accessible column name constants for use when needing one,
        /// table qualification doesn't matter, and field name doesn't match column name
        /// </summary>
        public static class ColumnNames {
            /// <summary>
            /// Compile-time constants. Changing a value requires rebuilding the callers.
            /// </summary>
            public const string BATCHNUM = "batchnum";
            public const string AISTATUS = "aistatus";

        } /* END ColumnNames class */
    } /* END aiforwardlearning table class */    
} /* END Schema namespace */
