using System;
using Meldanix.Data;

namespace FenteLor {
    /// <summary>
    /// Generated class that represents records in the aiitemtypesequence table.
    /// </summary>
    /// <remarks>
    /// Internal comment: if you specify only one of Property and Field for a given column,
    /// then the other will be the same. If you want them to be different, just specify both.
    /// </remarks>
    [Serializable]
    public sealed class aiitemtypesequence
       : DataObject {

        /// <summary>
        /// Backing field for itemtypenum property
        /// </summary>
        private Int64 _itemtypenum;

        /// <summary>
        /// Backing field for sequencenum property
        /// </summary>
        private Int64 _sequencenum;

        /// <summary>
        /// Backing field for flags property
        /// </summary>
        private Int64 _flags;

        /// <summary>
        /// Statically accessible string for referring to the table name of the database
        /// object that this class represents.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Method for getting (at runtime) the table definition of the current type
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            // Returns the static definition shared by all aiitemtypesequence instances.
            return _tableDef;
        }

        /// <summary>
        /// Publicly available property for the column itemtypenum
        /// </summary>
        public Int64 itemtypenum {
            get { return _itemtypenum; }
            // The name string must equal the itemtypenum column name.
            set { setFieldIfDifferent<Int64>(ref _itemtypenum, value, "itemtypenum"); }
        } /* END itemtypenum Property */

        /// <summary>
        /// Publicly available property for the column sequencenum
        /// </summary>
        public Int64 sequencenum {
            get { return _sequencenum; }
            // The name string must equal the sequencenum column name.
            set { setFieldIfDifferent<Int64>(ref _sequencenum, value, "sequencenum"); }
        } /* END sequencenum Property */

        /// <summary>
        /// Publicly available property for the column flags
        /// </summary>
        public Int64 flags {
            get { return _flags; }
            // flags is a plain Int64. Any bit meanings are defined by the code that sets it.
            set { setFieldIfDifferent<Int64>(ref _flags, value, "flags"); }
        } /* END flags Property */

        /// <summary>
        /// Publicly accessible static property that lets you reference (at runtime) this type's table name
        /// </summary>
        public static string TableName {
            get {
                // Filled lazily. Racing first reads store the same name.
                if (_tableName == null) {
                    // Follows the class name, not the literal in initTableDef.
                    _tableName = typeof(aiitemtypesequence).Name;
                }
                return _tableName;
            }
        } /* END TableName property*/

        /// <summary>
        /// Initializes the data columns for this type using the database column builder
        /// </summary>
        /// <param name="builder">The database column builder</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // All three columns must be mapped here to be loaded and saved.
            builder.SetMapAction(
                objectMapper => {
                    objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                    objectMapper.MapColumn(ref _sequencenum, Columns.SEQUENCENUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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
                // This type never uses UpdateMaxnum, and SetMaxnumKey does nothing.
                return false;
            }
        }

        /// <summary>
        /// Initializes the table definition that describes a database
        /// object that closely resembles this type.
        /// </summary>
        internal static TableDefinition initTableDef() {
            // The size 3 must match the columns filled below.
            ColumnDefinition[] myColumns = new ColumnDefinition[3];
            myColumns[0] = new ColumnDefinition("itemtypenum", DataType.Int64);
            myColumns[0].Property = "_itemtypenum";
            // No column is primary, and there are no indexes below, so nothing here stops
            // duplicate item-type/sequence rows.
            myColumns[0].IsPrimary = false;
            myColumns[0].IsIdentity = false;
            myColumns[0].MaxNumKey = (long) 0;

            myColumns[1] = new ColumnDefinition("sequencenum", DataType.Int64);
            myColumns[1].Property = "_sequencenum";
            myColumns[1].IsPrimary = false;
            myColumns[1].IsIdentity = false;
            myColumns[1].MaxNumKey = (long) 0;

            myColumns[2] = new ColumnDefinition("flags", DataType.Int64);
            myColumns[2].Property = "_flags";
            myColumns[2].IsPrimary = false;
            myColumns[2].IsIdentity = false;
            myColumns[2].MaxNumKey = (long) 0;

            // A zero-length array means the table is defined with no index at all. Every lookup
            // scans the table.
            IndexDefinition[] myIndexes = new IndexDefinition[0];

            // Placed in the volatile or scratch space.
            return new TableDefinition("aiitemtypesequence", myColumns, myIndexes, DbSpace.XXVOLATILE_OR_SCRATCH_XX, typeof(aiitemtypesequence), "dranerel");
        }

        /// <summary>
        /// Statically accessible TableDefinition that defines this type
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();


        /// <summary>
        /// Default constructor
        /// </summary>
        public aiitemtypesequence() {
        } /* END aiitemtypesequence constructor() */


        /// <summary>
        /// Statically accessible column definitions for use
        /// </summary>
        public static class Columns {
            /// <summary>
            /// Built on first use of Columns, after _tableDef is initialized.
            /// </summary>
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn SEQUENCENUM = DatabaseColumn.Create<IntegerColumn>("sequencenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Static property for getting all the DatabaseColumns
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                ITEMTYPENUM,
                    SEQUENCENUM,
                    FLAGS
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
            public const string ITEMTYPENUM = "itemtypenum";
            public const string SEQUENCENUM = "sequencenum";
            public const string FLAGS = "flags";

        } /* END ColumnNames class */
    } /* END aiitemtypesequence table class */    
} /* END Schema namespace */
