/*
 * Maps rows of the amtexttypexkeymap table, which has three integer columns, to a serializable
 * DataObject. A single static TableDefinition built by initTableDef backs the whole type:
 * GetTableDefinition returns it, and the Columns fields are created against it. The ColumnNames
 * strings label property writes. InitializeColumns registers a delegate that binds each private
 * field to its Columns entry. No column is a primary or generated key, so SetMaxnumKey does
 * nothing and every value must come from the caller or from a loaded row.
 */
using System;
using Meldanix.Data;

namespace FenteLor
    {
        [System.Serializable]
        public  sealed class amtexttypexkeymap : DataObject
        {

            #region Columns
            public static class Columns
            {
                /// <summary>
                /// Each column object is bound to _tableDef by name, so these names must match the
                /// ColumnDefinition names in initTableDef.
                /// </summary>
                public static readonly IntegerColumn AITYPEXTXTTYPENUM = DatabaseColumn.Create<IntegerColumn>("aitypextxttypenum", _tableDef);
                public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
                public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
                /// <summary>
                /// All lists the same three columns in the same order as the definitions in
                /// initTableDef.
                /// </summary>
                public static readonly AllColumns All = DatabaseColumn.Create((System.Collections.Generic.IEnumerable<DatabaseColumn>)new DatabaseColumn[]{AITYPEXTXTTYPENUM, KEYTYPENUM, FLAGS});
            }
            #endregion // Columns

            #region Column Name Constants
            /// <summary>
            /// These strings are what the property setters pass to setFieldIfDifferent, so they
            /// must match the column names used in Columns and initTableDef.
            /// </summary>
            public static class ColumnNames
            {
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string AITYPEXTXTTYPENUM = "aitypextxttypenum";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string KEYTYPENUM = "keytypenum";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string FLAGS = "flags";
            }
            #endregion // ColumnNames

            #region Column member variable declarations
            /// <summary>
            /// The fields have no initializers, so a new instance holds 0 in each until it is set
            /// or mapped.
            /// </summary>
            private long _aitypextxttypenum;
            private long _keytypenum;
            private long _flags;
            #endregion // Column member variable declarations

            /// <summary>
            /// Filled lazily by TableName on its first read.
            /// </summary>
            private static string _tableName;

            /// <summary>
            /// Every instance returns the same static definition rather than building its own.
            /// </summary>
            protected internal override TableDefinition GetTableDefinition()
            {
                return _tableDef;
            }

            /// <summary>
            /// Gets or sets the value assigned to the aitypextxttypenum column.
            /// </summary>
            public long aitypextxttypenum
            {
                get { return _aitypextxttypenum; }
                // The field goes by ref together with its column name constant, so the base class
                // performs the assignment for the column with that name.
                set { setFieldIfDifferent(ref _aitypextxttypenum, value, ColumnNames.AITYPEXTXTTYPENUM); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the keytypenum column.
            /// </summary>
            public long keytypenum
            {
                get { return _keytypenum; }
                set { setFieldIfDifferent(ref _keytypenum, value, ColumnNames.KEYTYPENUM); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the flags column.
            /// </summary>
            public long flags
            {
                get { return _flags; }
                set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
            }


            /// <summary>
            /// Returns the name of the database table this class represents.
            /// </summary>
            public static string TableName
            {
                get
                {
                    // On the first read this caches the type name "amtexttypexkeymap", which
                    // equals the table name given in initTableDef.
                    if (_tableName == null)
                    {
                        _tableName = typeof(amtexttypexkeymap).Name;
                    }
                    return _tableName;
                }
            }
            #region Column schema initialization
            protected override void InitializeColumns(DatabaseColumnBuilder builder)
            {
                // The delegate runs later on the mapper's side; it reads and writes the fields by
                // ref, one call per column.
                builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _aitypextxttypenum, Columns.AITYPEXTXTTYPENUM);
                    objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
            }
            #endregion
            #region Max Key Generation
            /// <summary>
            /// This is left empty because no column has a MaxNumKey or is primary, so there is no
            /// key to generate before an insert.
            /// </summary>
            public override void  SetMaxnumKey(String dataSourceName)
            {
            }
            #endregion //Max Key Generation
            #region Non standard key generation
            public override bool UseNonStandardKeyGeneration
            {
                get
                {
                    return false;
                }
            }
            #endregion
            #region Table Schema Init Functions
            internal static TableDefinition initTableDef()
            {
              // All three columns are plain integers, with IsPrimary and IsIdentity false and
              // MaxNumKey 0.
              ColumnDefinition[] columns = new  ColumnDefinition[3];
                columns[0] = new  ColumnDefinition("aitypextxttypenum", DataType.Integer);columns[0].Property="_aitypextxttypenum";columns[0].IsPrimary=false;columns[0].IsIdentity=false;columns[0].MaxNumKey=0;
                columns[1] = new  ColumnDefinition("keytypenum", DataType.Integer);columns[1].Property="_keytypenum";columns[1].IsPrimary=false;columns[1].IsIdentity=false;columns[1].MaxNumKey=0;
                columns[2] = new  ColumnDefinition("flags", DataType.Integer);columns[2].Property="_flags";columns[2].IsPrimary=false;columns[2].IsIdentity=false;columns[2].MaxNumKey=0;

                IndexDefinition[] indexes = new IndexDefinition[1];
                // The single index covers only aitypextxttypenum, and IsUnique is not set on it
                // here.
                indexes[0] = new IndexDefinition("amtexttypexkeymap1", new ColumnDefinition[]{columns[0]}, DbSpace.LongTransaction); ;

                return new  TableDefinition("amtexttypexkeymap", columns, indexes, DbSpace.LongTransaction, typeof(amtexttypexkeymap), "dranerel");
            }

            /// <summary>
            /// Built once during static initialization; the Columns fields read it, so initTableDef
            /// must not reference Columns.
            /// </summary>
            [NonSerialized]
            private static TableDefinition _tableDef = initTableDef();
            #endregion

            #region Constructor
            /// <summary>
            /// Constructs a new instance of the amtexttypexkeymap class.
            /// </summary>
            public amtexttypexkeymap()
            {
            }
            #endregion
        }

    }
