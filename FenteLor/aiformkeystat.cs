using System;
using Meldanix.Data;

namespace FenteLor {
    /// <summary>
    /// Generated class that represents records in the aiformkeystat table.
    /// </summary>
    /// <remarks>
    /// Internal comment: if you specify only one of Property and Field for a given column,
    /// then the other will be the same. If you want them to be different, just specify both.
    /// </remarks>
    [Serializable]
    public sealed class aiformkeystat
       : DataObject {

        /// <summary>
        /// Backing field for aiformnum property
        /// </summary>
        private Int64 _aiformnum;

        /// <summary>
        /// Backing field for keytypenum property
        /// </summary>
        private Int64 _keytypenum;

        /// <summary>
        /// Backing field for keystaterror property
        /// </summary>
        private Int64 _keystaterror;

        /// <summary>
        /// Statically accessible string for referring to the table name of the database
        /// object that this class represents.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Method for getting (at runtime) the table definition of the current type
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            // Returns the shared static definition built once by initTableDef, so every instance
            // reports the same columns, indexes and storage space.
            return _tableDef;
        }

        /// <summary>
        /// Publicly available property for the column aiformnum
        /// </summary>
        public Int64 aiformnum {
            get { return _aiformnum; }
            // The string passed here is the column name. It must stay equal to the ColumnNames
            // entry, or the change is recorded under a name no column has.
            set { setFieldIfDifferent<Int64>(ref _aiformnum, value, "aiformnum"); }
        } /* END aiformnum Property */

        /// <summary>
        /// Publicly available property for the column keytypenum
        /// </summary>
        public Int64 keytypenum {
            get { return _keytypenum; }
            // As with aiformnum, the name string must match the keytypenum column exactly.
            set { setFieldIfDifferent<Int64>(ref _keytypenum, value, "keytypenum"); }
        } /* END keytypenum Property */

        /// <summary>
        /// Publicly available property for the column keystaterror
        /// </summary>
        public Int64 keystaterror {
            get { return _keystaterror; }
            // The name string must match the keystaterror column exactly.
            set { setFieldIfDifferent<Int64>(ref _keystaterror, value, "keystaterror"); }
        } /* END keystaterror Property */

        /// <summary>
        /// Publicly accessible static property that lets you reference (at runtime) this type's table name
        /// </summary>
        public static string TableName {
            get {
                // There is no initializer, so the name is filled on first read. Concurrent first
                // reads may each assign it, but always with the same value.
                if (_tableName == null) {
                    // The type name is used, not the literal in initTableDef. Renaming the class
                    // changes TableName but not the table the definition points at.
                    _tableName = typeof(aiformkeystat).Name;
                }
                return _tableName;
            }
        } /* END TableName property*/

        /// <summary>
        /// Initializes the data columns for this type using the database column builder
        /// </summary>
        /// <param name="builder">The database column builder</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Each field is paired with its Columns entry by reference, so reads and writes go
            // straight to the backing fields. Any column added to initTableDef also needs a line
            // here.
            builder.SetMapAction(
                objectMapper => {
                    objectMapper.MapColumn(ref _aiformnum, Columns.AIFORMNUM);
                    objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                    objectMapper.MapColumn(ref _keystaterror, Columns.KEYSTATERROR);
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
                // Returning false means this type never uses UpdateMaxnum. Together with the empty
                // SetMaxnumKey and MaxNumKey 0 on every column, no key is generated for this table
                // here.
                return false;
            }
        }

        /// <summary>
        /// Initializes the table definition that describes a database
        /// object that closely resembles this type.
        /// </summary>
        internal static TableDefinition initTableDef() {
            // The array size must equal the number of columns filled below. A smaller size throws
            // IndexOutOfRangeException while the type initializes; a larger one leaves null
            // entries.
            ColumnDefinition[] myColumns = new ColumnDefinition[3];
            myColumns[0] = new ColumnDefinition("aiformnum", DataType.Int64);
            // Property names the backing field, not the public property. The leading underscore
            // must match the field declared above.
            myColumns[0].Property = "_aiformnum";
            // No column is marked primary, so rows have no key of their own. Many rows may share
            // one aiformnum.
            myColumns[0].IsPrimary = false;
            myColumns[0].IsIdentity = false;
            myColumns[0].MaxNumKey = (long) 0;

            myColumns[1] = new ColumnDefinition("keytypenum", DataType.Int64);
            myColumns[1].Property = "_keytypenum";
            myColumns[1].IsPrimary = false;
            myColumns[1].IsIdentity = false;
            myColumns[1].MaxNumKey = (long) 0;

            myColumns[2] = new ColumnDefinition("keystaterror", DataType.Int64);
            myColumns[2].Property = "_keystaterror";
            myColumns[2].IsPrimary = false;
            myColumns[2].IsIdentity = false;
            myColumns[2].MaxNumKey = (long) 0;

            IndexDefinition[] myIndexes = new IndexDefinition[1];
            // The single index is on aiformnum alone and is not unique. Lookups by form are
            // indexed, but duplicate form/key-type pairs are not prevented.
            myIndexes[0] = new IndexDefinition("aiformkeystat1", new ColumnDefinition[]{myColumns[0]}, DbSpace.XXVOLATILE_OR_SCRATCH_XX);

            // The table lives in the volatile or scratch space, the same as its index. The name
            // string here is the real table name used by the definition.
            return new TableDefinition("aiformkeystat", myColumns, myIndexes, DbSpace.XXVOLATILE_OR_SCRATCH_XX, typeof(aiformkeystat), "dranerel");
        }

        /// <summary>
        /// Statically accessible TableDefinition that defines this type
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();


        /// <summary>
        /// Default constructor
        /// </summary>
        public aiformkeystat() {
        } /* END aiformkeystat constructor() */


        /// <summary>
        /// Statically accessible column definitions for use
        /// </summary>
        public static class Columns {
            /// <summary>
            /// The nested class initializes on first use and reads _tableDef then, which forces the
            /// outer static initializer to run first. _tableDef is therefore already built when
            /// these are created.
            /// </summary>
            public static readonly IntegerColumn AIFORMNUM = DatabaseColumn.Create<IntegerColumn>("aiformnum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn KEYSTATERROR = DatabaseColumn.Create<IntegerColumn>("keystaterror", _tableDef);

            /// <summary>
            /// Static property for getting all the DatabaseColumns
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                AIFORMNUM,
                    KEYTYPENUM,
                    KEYSTATERROR
            );

        } /* END Columns class */


        /// <summary>
        /// Statically accessible column name constants for use when needing one,
        /// table qualification doesn't matter, and field name doesn't match column name
        /// </summary>
        public static class ColumnNames {
            /// <summary>
            /// These are compile-time constants, so they are copied into callers when those are
            /// compiled. Changing a value requires rebuilding them.
            /// </summary>
            public const string AIFORMNUM = "aiformnum";
            public const string KEYTYPENUM = "keytypenum";
            public const string KEYSTATERROR = "keystaterror";

        } /* END ColumnNames class */
    } /* END aiformkeystat table class */    
} /* END Schema namespace */
