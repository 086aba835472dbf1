namespace FenteLor
{
    using System;
    using System.ComponentModel;
    using Meldanix.Data;
    using Meldanix.ADCU;
    
    /// <summary>
    /// Data definition for the DOUBLETAKEXPHYSPLAT Table
    /// </summary>
    [Serializable()]
    public sealed class doubletakexphysplat : DataObject
    {
        // Table Definition
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Rows link a server number, disk group and physical platter; no column is primary and the
        /// table has no index, so duplicate links are possible.
        /// </summary>
        private long _dtservernum;
        private long _diskgroupnum;
        private long _physicalplatternum;
        private static string _tableName;

        protected internal sealed override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Provides strongly-typed accessors for the ColumnDefinition (Field) objects in this DataObject class object definition.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn DTSERVERNUM = DatabaseColumn.Create<IntegerColumn>("dtservernum", _tableDef);
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            public static readonly IntegerColumn PHYSICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("physicalplatternum", _tableDef);
            /// <summary>
            /// Column order matches initTableDef; keep them aligned.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                DTSERVERNUM, DISKGROUPNUM, PHYSICALPLATTERNUM
            });
        }

        /// <summary>
        /// Provides strongly-typed accessors for the Column Display Names (Captions) used in this DataObject class.
        /// </summary>
        public static class ColumnNames
        {
            public const string DTSERVERNUM = "dtservernum";
            public const string DISKGROUPNUM = "diskgroupnum";
            public const string PHYSICALPLATTERNUM = "physicalplatternum";
        }

        public long dtservernum
        { 
            get 
            { 
                return _dtservernum; 
            } 
            set 
            {
                setFieldIfDifferent(ref _dtservernum, value, nameof(dtservernum));
            }
        }

        public long diskgroupnum
        { 
            get 
            { 
                return _diskgroupnum; 
            } 
            set 
            {
                setFieldIfDifferent(ref _diskgroupnum, value, nameof(diskgroupnum));
            }
        }

        public long physicalplatternum
        { 
            get 
            { 
                return _physicalplatternum; 
            } 
            set 
            {
                setFieldIfDifferent(ref _physicalplatternum, value, nameof(physicalplatternum));
            }
        }

        /// <summary>
        /// Gets the constant name for the table represented by this data object.
        /// </summary>
        /// <returns>A constant containing the name of the table.</returns>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The result is "doubletakexphysplat", the same as the table name given in
                    // initTableDef.
                    _tableName = typeof(doubletakexphysplat).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
                // Every column needs a mapping line here, or it is never read or written.
                objectMapper.MapColumn(ref _dtservernum, Columns.DTSERVERNUM);
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _physicalplatternum, Columns.PHYSICALPLATTERNUM);
			});
        }

		/// <summary>
		/// Generates the next key value for a database specified by the data source name.
		/// </summary>
		/// <param name="dataSourceName">Database name to generate next key for.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

		/// <summary>
		/// Returns a value that indicates whether this object uses non-standard key generation
		/// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Initializes the DBSchema Table Definition for DoubleTakeXPhysPlat
        /// </summary>
        internal static TableDefinition initTableDef()
        {

            ColumnDefinition[] col = new ColumnDefinition[] 
            {
                new ColumnDefinition("dtservernum", DataType.INTEGER)
                {
                    Property = "_dtservernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("diskgroupnum", DataType.INTEGER)
                {
                    Property = "_diskgroupnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("physicalplatternum", DataType.INTEGER)
                {
                    Property = "_physicalplatternum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // The index list is empty, so lookups by dtservernum get no index support from this
            // schema.
            IndexDefinition[] indexDef = new IndexDefinition[]
            {
            };

            // Unlike the other tables here, this one is placed in the table space rather than the
            // index space.
            return new TableDefinition("doubletakexphysplat", col, indexDef, DbSpace.Table, typeof(doubletakexphysplat), "dranerel")
            {
            };
        }


    }
    
}
