/*
 * Maps rows of the volumequery table to objects with six columns, keyed by volumequerynum. One
 * static TableDefinition is built once by initTableDef. GetTableDefinition returns it, and every
 * typed column in Columns is created from it, so column names, types and the unique index all come
 * from one place. Properties write through setFieldIfDifferent, while InitializeColumns binds the
 * same private fields by reference for the mapper. Column names are repeated as literals in
 * initTableDef, the setters, the mapper, Columns and ColumnNames, and every copy must stay in
 * step.
 */
using System;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.SqlServer;

using Column = Meldanix.Data.DatabaseColumn;


namespace FenteLor
{
    /// <summary>Maps to the "VolumeQuery" table.</summary>
    [Serializable]
    public sealed class volumequery : DataObject
    {
        /// <summary>
        /// Shared by every instance and by the nested Columns class. Columns reads it through the
        /// outer type, which runs this initializer first, so it is already set when each column
        /// object is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Backing fields start at 0, and SetMaxnumKey treats a key of 0 as not yet assigned.
        /// </summary>
        private long _volumequerynum;
        private long _volumereqcodenum;
        private long _hours;
        private long _hoursoptions;
        private long _flags;
        
        /// <summary>
        /// Null until TableName is first read, then it holds the cached class name.
        /// </summary>
        private static string _tableName;
        
        internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of columns added below. Each Property string
            // must name a private field of this class exactly, so renaming a field means changing
            // its string here as well.
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[6];
            // Only the primary key carries a nonzero MaxNumKey; every other column uses 0.
            columnDefinitions[0] = new ColumnDefinition("volumequerynum", DataType.Integer){Property = "_volumequerynum", IsPrimary = true, IsIdentity = false, MaxNumKey = 390,  };
            // The name is the only Char column, capped at 100, and it is backed by a string field
            // rather than a long.
            columnDefinitions[1] = new ColumnDefinition("volumequeryname", DataType.Char, 100){Property = "_volumequeryname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0,  };
            columnDefinitions[2] = new ColumnDefinition("volumereqcodenum", DataType.Integer){Property = "_volumereqcodenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0,  };
            columnDefinitions[3] = new ColumnDefinition("hours", DataType.Integer){Property = "_hours", IsPrimary = false, IsIdentity = false, MaxNumKey = 0,  };
            columnDefinitions[4] = new ColumnDefinition("hoursoptions", DataType.Integer){Property = "_hoursoptions", IsPrimary = false, IsIdentity = false, MaxNumKey = 0,  };
            columnDefinitions[5] = new ColumnDefinition("flags", DataType.Integer){Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0,  };

            // A single index covers only the key column and is marked unique below, so no two rows
            // can share a volumequerynum.
            IndexDefinition[] indexDefinitions = new IndexDefinition[1];
            indexDefinitions[0] = new IndexDefinition("volumequery1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.Index);
            indexDefinitions[0].IsUnique = true;
            
            // Combines the table name, the column and index arrays, the storage space and
            // typeof(volumequery) into one definition tied back to this class.
            return new TableDefinition("volumequery", columnDefinitions, indexDefinitions, DbSpace.Data, typeof (volumequery), "dranerel");
        }
        
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the one shared instance, so every object reports the same definition.
            return _tableDef;
        }
        
        public long volumequerynum
        {
            get { return _volumequerynum; }
            // Each setter passes its field by reference, together with its column name, to
            // setFieldIfDifferent. That name literal must match the column name in initTableDef.
            set { setFieldIfDifferent(ref _volumequerynum, value, "volumequerynum"); }
        }
        
        /// <summary>
        /// A new object starts with the shared default string, so its name is not null before it is
        /// loaded or set.
        /// </summary>
        private string _volumequeryname = Common.Default.ONBASE_DEFAULT_STRING;
        
        public string volumequeryname
        {
            get { return _volumequeryname; }
            set { setFieldIfDifferent(ref _volumequeryname, value, "volumequeryname"); }
        }
        
        /// <summary>
        /// Shares its name with volumereqcode's primary key, but neither definition declares a
        /// foreign key between them.
        /// </summary>
        public long volumereqcodenum
        {
            get { return _volumereqcodenum; }
            set { setFieldIfDifferent(ref _volumereqcodenum, value, "volumereqcodenum"); }
        }
        
        public long hours
        {
            get { return _hours; }
            set { setFieldIfDifferent(ref _hours, value, "hours"); }
        }
        
        public long hoursoptions
        {
            get { return _hoursoptions; }
            set { setFieldIfDifferent(ref _hoursoptions, value, "hoursoptions"); }
        }
        
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        
        public static string TableName
        {
            get
            {
                // The first read stores the class name. Racing first reads would each store the
                // same string.
                if (_tableName == null)
                {
                    _tableName = typeof (volumequery).Name;
                }

                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The action passes each private field by reference, so the mapper reads and writes
            // the fields directly and not through the property setters. The order follows the
            // column definitions.
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _volumequerynum, volumequery.Columns.VOLUMEQUERYNUM);
                    objectMapper.MapColumn(ref _volumequeryname, volumequery.Columns.VOLUMEQUERYNAME);
                    objectMapper.MapColumn(ref _volumereqcodenum, volumequery.Columns.VOLUMEREQCODENUM);
                    objectMapper.MapColumn(ref _hours, volumequery.Columns.HOURS);
                    objectMapper.MapColumn(ref _hoursoptions, volumequery.Columns.HOURSOPTIONS);
                    objectMapper.MapColumn(ref _flags, volumequery.Columns.FLAGS);
                });
        }

        public static class Columns
        {
            /// <summary>
            /// Each column is created from its name and the shared definition. The column class
            /// must match the DataType: IntegerColumn for Integer, CharColumn for Char.
            /// </summary>
            public static readonly IntegerColumn VOLUMEQUERYNUM = Column.Create<IntegerColumn>("volumequerynum", _tableDef);
            public static readonly CharColumn VOLUMEQUERYNAME = Column.Create<CharColumn>("volumequeryname", _tableDef);
            public static readonly IntegerColumn VOLUMEREQCODENUM = Column.Create<IntegerColumn>("volumereqcodenum", _tableDef);
            public static readonly IntegerColumn HOURS = Column.Create<IntegerColumn>("hours", _tableDef);
            public static readonly IntegerColumn HOURSOPTIONS = Column.Create<IntegerColumn>("hoursoptions", _tableDef);
            public static readonly IntegerColumn FLAGS = Column.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Lists every column in definition order, so a new column has to be added here too.
            /// </summary>
            public static readonly AllColumns All = Column.Create(VOLUMEQUERYNUM, 
                                                                  VOLUMEQUERYNAME, 
                                                                  VOLUMEREQCODENUM, 
                                                                  HOURS, 
                                                                  HOURSOPTIONS, 
                                                                  FLAGS);
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time copies of the column names, which must stay identical to the literals
            /// in initTableDef.
            /// </summary>
            public const string VOLUMEQUERYNUM = "volumequerynum";
            public const string VOLUMEQUERYNAME = "volumequeryname";
            public const string VOLUMEREQCODENUM = "volumereqcodenum";
            public const string HOURS = "hours";
            public const string HOURSOPTIONS = "hoursoptions";
            public const string FLAGS = "flags";
        }
        
        /// <summary>
        /// This method is meant to serve as the entry point for when the
        /// keys table fails to update for a given datasource. This method 
        /// can be overridden by DataObjects that do not use the Keys table
        /// to generate primary key values (such as string keys).
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // An object that already has a key is left as it is, so calling this again never
            // renumbers a row.
            if ((this.volumequerynum == 0))
            {
                // Draws the next value from the legacy counter for this data source. Each call
                // consumes a number, so keys can have gaps.
                // Uses the property rather than the field, so the new key is recorded as a change.
                this.volumequerynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VolumeQueryNum);
            }
        }

        /// <summary>
        /// Specifies whether or not this DataObject should use standard
        /// Keys table key generation, or non-standard key generation.
        /// Defaults to false.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
    }
}
