/*
 * Maps rows of the volumereqcode table to objects with five columns, keyed by volumereqcodenum,
 * the same name volumequery uses for one of its own columns. initTableDef builds one static
 * TableDefinition. GetTableDefinition returns it, and the typed columns in Columns are created
 * from it. Setters go through setFieldIfDifferent, InitializeColumns hands the private fields to
 * the mapper by reference, and SetMaxnumKey fills a missing key from a legacy counter.
 */
using System;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.SqlServer;

using Column = Meldanix.Data.DatabaseColumn;


namespace FenteLor
{
    /// <summary>Maps to the "VolumeReqCode" table.</summary>
    [Serializable]
    public sealed class volumereqcode : DataObject
    {
        /// <summary>
        /// Its initializer runs before any Columns entry is created, because Columns reads this
        /// field through the outer type.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// A long key of 0 is read by SetMaxnumKey as no key assigned yet.
        /// </summary>
        private long _volumereqcodenum;
        private long _facilitynum;
        private long _numberofdays;
        private long _flags;
        
        /// <summary>
        /// Filled by the first read of TableName and reused afterwards.
        /// </summary>
        private static string _tableName;
        
        internal static TableDefinition initTableDef()
        {
            // Five slots, one per column added below. The Property strings must match the private
            // field names exactly, and the column names must match Columns, ColumnNames and the
            // setters.
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[5];
            // The key column is the only one with a nonzero MaxNumKey.
            columnDefinitions[0] = new ColumnDefinition("volumereqcodenum", DataType.Integer){Property = "_volumereqcodenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 389,  };
            columnDefinitions[1] = new ColumnDefinition("facilitynum", DataType.Integer){Property = "_facilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0,  };
            // The only text column, capped at 255 characters and backed by the string field
            // _reasontext.
            columnDefinitions[2] = new ColumnDefinition("reasontext", DataType.Char, 255){Property = "_reasontext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0,  };
            columnDefinitions[3] = new ColumnDefinition("numberofdays", DataType.Integer){Property = "_numberofdays", IsPrimary = false, IsIdentity = false, MaxNumKey = 0,  };
            columnDefinitions[4] = new ColumnDefinition("flags", DataType.Integer){Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0,  };

            IndexDefinition[] indexDefinitions = new IndexDefinition[1];
            // A unique index over the key column alone, so duplicate volumereqcodenum values are
            // rejected by the index.
            indexDefinitions[0] = new IndexDefinition("volumereqcode1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.Index);
            indexDefinitions[0].IsUnique = true;
            
            // typeof(volumereqcode) ties the definition to this class.
            return new TableDefinition("volumereqcode", columnDefinitions, indexDefinitions, DbSpace.Data, typeof (volumereqcode), "dranerel");
        }
        
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long volumereqcodenum
        {
            get { return _volumereqcodenum; }
            // The name passed with each field must equal its column name in initTableDef.
            set { setFieldIfDifferent(ref _volumereqcodenum, value, "volumereqcodenum"); }
        }
        
        public long facilitynum
        {
            get { return _facilitynum; }
            set { setFieldIfDifferent(ref _facilitynum, value, "facilitynum"); }
        }
        
        /// <summary>
        /// Starts at the shared default string rather than null.
        /// </summary>
        private string _reasontext = Common.Default.ONBASE_DEFAULT_STRING;
        
        public string reasontext
        {
            get { return _reasontext; }
            set { setFieldIfDifferent(ref _reasontext, value, "reasontext"); }
        }
        
        public long numberofdays
        {
            get { return _numberofdays; }
            set { setFieldIfDifferent(ref _numberofdays, value, "numberofdays"); }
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
                if (_tableName == null)
                {
                    // Racing first reads each store the same class name.
                    _tableName = typeof (volumereqcode).Name;
                }

                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are passed by reference in definition order, so loading a row fills them
            // without going through the setters.
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _volumereqcodenum, volumereqcode.Columns.VOLUMEREQCODENUM);
                    objectMapper.MapColumn(ref _facilitynum, volumereqcode.Columns.FACILITYNUM);
                    objectMapper.MapColumn(ref _reasontext, volumereqcode.Columns.REASONTEXT);
                    objectMapper.MapColumn(ref _numberofdays, volumereqcode.Columns.NUMBEROFDAYS);
                    objectMapper.MapColumn(ref _flags, volumereqcode.Columns.FLAGS);
                });
        }

        public static class Columns
        {
            public static readonly IntegerColumn VOLUMEREQCODENUM = Column.Create<IntegerColumn>("volumereqcodenum", _tableDef);
            public static readonly IntegerColumn FACILITYNUM = Column.Create<IntegerColumn>("facilitynum", _tableDef);
            /// <summary>
            /// Must be a CharColumn to match the Char type in initTableDef.
            /// </summary>
            public static readonly CharColumn REASONTEXT = Column.Create<CharColumn>("reasontext", _tableDef);
            public static readonly IntegerColumn NUMBEROFDAYS = Column.Create<IntegerColumn>("numberofdays", _tableDef);
            public static readonly IntegerColumn FLAGS = Column.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Holds every column in definition order, so new columns must be added here as well.
            /// </summary>
            public static readonly AllColumns All = Column.Create(VOLUMEREQCODENUM, 
                                                                  FACILITYNUM, 
                                                                  REASONTEXT, 
                                                                  NUMBEROFDAYS, 
                                                                  FLAGS);
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Constant copies of the names used in initTableDef, which must be kept identical.
            /// </summary>
            public const string VOLUMEREQCODENUM = "volumereqcodenum";
            public const string FACILITYNUM = "facilitynum";
            public const string REASONTEXT = "reasontext";
            public const string NUMBEROFDAYS = "numberofdays";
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
            // A nonzero key is kept as it is, so repeated calls never renumber an existing row.
            if ((this.volumereqcodenum == 0))
            {
                // Each call takes a new number from the data source's legacy counter.
                // Assigning through the property marks the key as changed so it is written.
                this.volumereqcodenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VolumeReqCodeNum);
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
