using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Maps one segment override belonging to an 835 export. Its own key is generated, and
    /// rcm835expovel rows point back to it through rcm835expovnum.
    /// </summary>
    [Serializable]
    public sealed class rcm835expov : DataObject
    {
        #region Members

        /// <summary>
        /// A value of 0 means no key has been assigned yet; SetMaxnumKey relies on that.
        /// </summary>
        private long _rcm835expovnum = 0;
        private long _rcm835exportnum = 0;
        private long _loop = 0;
        /// <summary>
        /// Starts at the shared default string rather than null, so a new object never hands null
        /// to the segment column.
        /// </summary>
        private string _segment = Default.ONBASE_DEFAULT_STRING;
        private long _isoverride = 0;
        private long _flags = 0;
        
        #endregion

        #region Methods
        
        #region Table Definition
        /// <summary>
        /// Column order matters: the unique index below takes columns[0], so moving the key out of
        /// first place would index a different column.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
                new ColumnDefinition(ColumnNames.RCM835EXPOVNUM, DataType.Integer)
                {
                    // The MaxNumKey value and the key used in SetMaxnumKey belong to the same key
                    // column; change them together if either changes.
                    Property = "_rcm835expovnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 1373
                },
                new ColumnDefinition(ColumnNames.RCM835EXPORTNUM, DataType.Integer)
                {
                    Property = "_rcm835exportnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.LOOP, DataType.Integer)
                {
                    Property = "_loop",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.SEGMENT, DataType.Char, 10L)
                {
                    Property = "_segment",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.ISOVERRIDE, DataType.Integer)
                {
                    Property = "_isoverride",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // The unique index on the key column means two overrides cannot share one
            // rcm835expovnum once stored.
            var indexes = new IndexDefinition[]
            {
                new IndexDefinition("rcm835expov1", new ColumnDefinition[] { columns[0] }, DbSpace.Default)
                {
                    IsUnique = true
                }
            };

            return new TableDefinition("rcm835expov", columns, indexes, DbSpace.Default, typeof(rcm835expov), "dranerel");
        }

        /// <summary>
        /// Must be set before Columns is first touched, since every column reference is created
        /// from it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Contains static references to table columns
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column Definition of rcm835expovnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCM835EXPOVNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcm835expovnum", _tableDef);
            /// <summary>
            /// Column Definition of rcm835exportnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCM835EXPORTNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcm835exportnum", _tableDef);
            /// <summary>
            /// Column Definition of loop
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn LOOP = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("loop", _tableDef);
            /// <summary>
            /// Column Definition of segment
            /// </summary>
            public static readonly Meldanix.Data.CharColumn SEGMENT = DatabaseColumn.Create<Meldanix.Data.CharColumn>("segment", _tableDef);
            /// <summary>
            /// Column Definition of isoverride
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ISOVERRIDE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("isoverride", _tableDef);
            /// <summary>
            /// Column Definition of flags
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All Column selector which may be supplied to data layer methods
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            {
                RCM835EXPOVNUM,RCM835EXPORTNUM,LOOP,SEGMENT,ISOVERRIDE,
                FLAGS
            });
        }

        /// <summary>
        /// Contains constant string values for Column Names
        /// </summary>
        public static class ColumnNames
        {
            public const string RCM835EXPOVNUM = "rcm835expovnum";
            public const string RCM835EXPORTNUM = "rcm835exportnum";
            public const string LOOP = "loop";
            public const string SEGMENT = "segment";
            public const string ISOVERRIDE = "isoverride";
            public const string FLAGS = "flags";
        }
        #endregion
        
        #region Properties
        
        #region ExportableProperties
        /// <summary>
        /// Gets or sets the rcm835expovnum column.
        /// </summary>
        /// <value>
        /// A <see cref="System.Int64"/> representing the Value.
        /// </value>
        public
            long rcm835expovnum
        {
            get
            {
                return _rcm835expovnum;
            }
            set
            {
                this.setFieldIfDifferent(ref _rcm835expovnum,value,ColumnNames.RCM835EXPOVNUM);
            }
        }
        
        /// <summary>
        /// Gets or sets the rcm835exportnum column.
        /// </summary>
        /// <value>
        /// A <see cref="System.Int64"/> representing the Value.
        /// </value>
        public
            long rcm835exportnum
        {
            get
            {
                return _rcm835exportnum;
            }
            set
            {
                this.setFieldIfDifferent(ref _rcm835exportnum,value,ColumnNames.RCM835EXPORTNUM);
            }
        }
        
        /// <summary>
        /// Gets or sets the loop column.
        /// </summary>
        /// <value>
        /// A <see cref="System.Int64"/> representing the Value.
        /// </value>
        public
            long loop
        {
            get
            {
                return _loop;
            }
            set
            {
                this.setFieldIfDifferent(ref _loop,value,ColumnNames.LOOP);
            }
        }
        
        /// <summary>
        /// Gets or sets the segment column.
        /// </summary>
        /// <value>
        /// A <see cref="System.String"/> representing the Value.
        /// </value>
        public
            string segment
        {
            get
            {
                return _segment;
            }
            set
            {
                // Records a change for this column only when the new string differs from the
                // current one.
                this.setFieldIfDifferent(ref _segment,value,ColumnNames.SEGMENT);
            }
        }
        
        /// <summary>
        /// Gets or sets the isoverride column.
        /// </summary>
        /// <value>
        /// A <see cref="System.Int64"/> representing the Value.
        /// </value>
        public
            long isoverride
        {
            get
            {
                return _isoverride;
            }
            set
            {
                this.setFieldIfDifferent(ref _isoverride,value,ColumnNames.ISOVERRIDE);
            }
        }
        
        /// <summary>
        /// Gets or sets the flags column.
        /// </summary>
        /// <value>
        /// A <see cref="System.Int64"/> representing the Value.
        /// </value>
        public
            long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                this.setFieldIfDifferent(ref _flags,value,ColumnNames.FLAGS);
            }
        }
        #endregion
        
        #region TableProperties
        private static string _tableName = null;
        
        /// <summary>
        /// Returns the name of the type, rcm835expov
        /// </summary>
        public static string TableName { 
            get{
                if (_tableName == null) 
                { 
                    _tableName = "rcm835expov";
                }
                return _tableName;
            }
        }
        
        #endregion
        
        #endregion
        
        #region Overrides
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map lists every column in the same order as the definition above; a column added
            // there needs a matching line here to be read or written.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rcm835expovnum, Columns.RCM835EXPOVNUM);
                objectMapper.MapColumn(ref _rcm835exportnum, Columns.RCM835EXPORTNUM);
                objectMapper.MapColumn(ref _loop, Columns.LOOP);
                objectMapper.MapColumn(ref _segment, Columns.SEGMENT);
                objectMapper.MapColumn(ref _isoverride, Columns.ISOVERRIDE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced, so a row that already has a key keeps it, and a second
            // call does not take another number.
            if (rcm835expovnum == 0) 
            {
                // Draws the next number for this table from the key generator of the given data
                // source.
                // Assigned through the property rather than the field so the new key is recorded
                // as a change and saved with the row.
                rcm835expovnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCM835ExpOvNum);
            }
        }
        
        public override bool UseNonStandardKeyGeneration => false;
        #endregion
        #endregion
    }
}
