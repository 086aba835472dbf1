using System;
using System.Linq;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// emrkeywordmap data object class. 
    /// </summary>
    [Serializable]
    public sealed class emrkeywordmap : DataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FenteLor.emrkeywordmap"/> class. 
        /// </summary>
        public emrkeywordmap() : base()
        {
            
        }

        /// <summary>
        /// Table definition for the emrkeywordmap object instance. 
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Gets the table definition for the object instance. 
        /// </summary>
        /// <returns>The <see cref="Meldanix.Data.TableDefinition"/> for the object instance. </returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // The same static definition serves all instances.
            return _tableDef;
        }

        /// <summary>
        /// Collection of database column instances for the emrkeywordmap class. 
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// emrsystem <see cref="Meldanix.Data.IntegerColumn"/> instance. 
            /// </summary>
            public static readonly IntegerColumn EMRSYSTEM = DatabaseColumn.Create<IntegerColumn>("emrsystem", _tableDef);
            /// <summary>
            /// emrkeyword <see cref="Meldanix.Data.IntegerColumn"/> instance. 
            /// </summary>
            public static readonly IntegerColumn EMRKEYWORD = DatabaseColumn.Create<IntegerColumn>("emrkeyword", _tableDef);
            /// <summary>
            /// keytypenum <see cref="Meldanix.Data.IntegerColumn"/> instance. 
            /// </summary>
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            /// <summary>
            /// flags <see cref="Meldanix.Data.IntegerColumn"/> instance. 
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All column instance. 
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EMRSYSTEM, EMRKEYWORD, KEYTYPENUM, FLAGS });
        }

        /// <summary>
        /// Collection of column names for the emrkeywordmap class. 
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// emrsystem Column Name. 
            /// </summary>
            public const string EMRSYSTEM = "emrsystem";
            /// <summary>
            /// emrkeyword Column Name. 
            /// </summary>
            public const string EMRKEYWORD = "emrkeyword";
            /// <summary>
            /// keytypenum Column Name. 
            /// </summary>
            public const string KEYTYPENUM = "keytypenum";
            /// <summary>
            /// flags Column Name. 
            /// </summary>
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// No column in this table is marked primary, so rows have no single key and the object
        /// carries no identity field.
        /// </summary>
        private long _emrsystem;

        /// <summary>
        /// Gets or sets the emrsystem value. 
        /// </summary>
        public long emrsystem
        {
            get { return _emrsystem; }
            set
            {
                // Setting a field through its property names its column for the base class,
                // whereas the mapper below writes fields directly.
                setFieldIfDifferent(ref _emrsystem, value, "emrsystem");
            }
        }

        private long _emrkeyword;

        /// <summary>
        /// Gets or sets the emrkeyword value. 
        /// </summary>
        public long emrkeyword
        {
            get { return _emrkeyword; }
            set
            {
                setFieldIfDifferent(ref _emrkeyword, value, "emrkeyword");
            }
        }

        private long _keytypenum;

        /// <summary>
        /// Gets or sets the keytypenum value. 
        /// </summary>
        public long keytypenum
        {
            get { return _keytypenum; }
            set
            {
                setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
            }
        }

        /// <summary>
        /// New rows start with no flags set, because a long defaults to 0.
        /// </summary>
        private long _flags;

        /// <summary>
        /// Gets or sets the flags value. 
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        private static string _tableName;

        /// <summary>
        /// Gets the db table name associated with the object. 
        /// </summary>
        public static string TableName
        {
            get
            {
                // Both threads in a race compute the same name, so the unguarded lazy fill is
                // harmless. The class name must equal the "emrkeywordmap" table string.
                if (_tableName == null)
                {
                    _tableName = typeof(emrkeywordmap).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the table and column definitions associated with emrkeywordmap class. 
        /// </summary>
        /// <param name="builder">The <see cref="Meldanix.Data.DatabaseColumnBuilder"/> instance to use. </param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Every column in Columns.All must be mapped here, or that column is neither read nor
            // written.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _emrsystem, Columns.EMRSYSTEM);
                objectMapper.MapColumn(ref _emrkeyword, Columns.EMRKEYWORD);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Sets any [Key] columns that need values obtained from the _MAXNUM table. 
        /// </summary>
        /// <param name="dataSourceName">The data source the table is in. </param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
        }

        /// <summary>
        /// Gets a value indicating whether the object has non-standard <c>INSERT</c> key values. 
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // No key is generated. The caller supplies all four values and SetMaxnumKey does
            // nothing.
            get { return false; }
        }

        /// <summary>
        /// Initializes the emrkeywordmap table definition for static construction. 
        /// </summary>
        /// <returns>The <see cref="Meldanix.Data.TableDefinition"/> instance for the emrkeywordmap table. </returns>
        internal static TableDefinition initTableDef()
        {
            // The array length must match the four definitions below, and the index refers to them
            // by position.
            ColumnDefinition[] cols = new ColumnDefinition[4];

            // The column is not primary and not identity. Several rows may share one emrsystem,
            // one for each keyword mapped.
            cols[0] = new ColumnDefinition("emrsystem", DataType.NumericInt)
            {
                Property = "_emrsystem"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            cols[1] = new ColumnDefinition("emrkeyword", DataType.NumericInt)
            {
                Property = "_emrkeyword"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            cols[2] = new ColumnDefinition("keytypenum", DataType.NumericInt)
            {
                Property = "_keytypenum"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            cols[3] = new ColumnDefinition("flags", DataType.NumericInt)
            {
                Property = "_flags"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };


            IndexDefinition[] indexes = new IndexDefinition[1];
    
            // The index is not unique, so the same (emrsystem, emrkeyword) pair may be stored
            // twice; callers that need one row per pair must check before inserting. It serves
            // lookups by system, or by system and keyword, in that order.
            indexes[0] = new IndexDefinition("emrkeywordmap1", new [] {cols[0], cols[1]}, DbSpace.DranerelIndex);
    
            // The table and its index both sit in the DranerelIndex space, not General.
            return new TableDefinition("emrkeywordmap", cols, indexes, DbSpace.DranerelIndex, typeof(emrkeywordmap), "dranerel");
        }
    }
}
