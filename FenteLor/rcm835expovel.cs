using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Maps one element of a segment override. rcm835expovnum points to the parent rcm835expov row,
    /// and rcm835expovsrc rows point here through rcm835expovelnum.
    /// </summary>
    [Serializable]
    public sealed class rcm835expovel : DataObject
    {
        #region Members

        /// <summary>
        /// A value of 0 marks a row with no key yet; SetMaxnumKey replaces only that value.
        /// </summary>
        private long _rcm835expovelnum = 0;
        private long _rcm835expovnum = 0;
        /// <summary>
        /// Element and sub-element positions are stored as plain numbers; nothing in this class
        /// checks their range.
        /// </summary>
        private long _elementindex = 0;
        private long _subelementindex = 0;
        /// <summary>
        /// Stored as an integer column rather than a bool, so any non-zero value is persisted as
        /// given.
        /// </summary>
        private long _requiredforadd = 0;
        private long _flags = 0;
        
        #endregion

        #region Methods
        
        #region Table Definition
        /// <summary>
        /// The key must stay first in this array, because the unique index below is built from
        /// columns[0].
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
                new ColumnDefinition(ColumnNames.RCM835EXPOVELNUM, DataType.Integer)
                {
                    // This MaxNumKey pairs with the key used in SetMaxnumKey; keep the two in
                    // step.
                    Property = "_rcm835expovelnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 1374
                },
                new ColumnDefinition(ColumnNames.RCM835EXPOVNUM, DataType.Integer)
                {
                    Property = "_rcm835expovnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.ELEMENTINDEX, DataType.Integer)
                {
                    Property = "_elementindex",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.SUBELEMENTINDEX, DataType.Integer)
                {
                    Property = "_subelementindex",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.REQUIREDFORADD, DataType.Integer)
                {
                    Property = "_requiredforadd",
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

            // Uniqueness covers the key column only. Several elements may share the same parent
            // and the same element index.
            var indexes = new IndexDefinition[]
            {
                new IndexDefinition("rcm835expovel1", new ColumnDefinition[] { columns[0] }, DbSpace.Default)
                {
                    IsUnique = true
                }
            };

            return new TableDefinition("rcm835expovel", columns, indexes, DbSpace.Default, typeof(rcm835expovel), "dranerel");
        }

        /// <summary>
        /// Excluded from serialization; each process rebuilds it when the type is first used.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Contains static references to table columns
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column Definition of rcm835expovelnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCM835EXPOVELNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcm835expovelnum", _tableDef);
            /// <summary>
            /// Column Definition of rcm835expovnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCM835EXPOVNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcm835expovnum", _tableDef);
            /// <summary>
            /// Column Definition of elementindex
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ELEMENTINDEX = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("elementindex", _tableDef);
            /// <summary>
            /// Column Definition of subelementindex
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SUBELEMENTINDEX = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("subelementindex", _tableDef);
            /// <summary>
            /// Column Definition of requiredforadd
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn REQUIREDFORADD = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("requiredforadd", _tableDef);
            /// <summary>
            /// Column Definition of flags
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All Column selector which may be supplied to data layer methods
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            {
                RCM835EXPOVELNUM,RCM835EXPOVNUM,ELEMENTINDEX,SUBELEMENTINDEX,REQUIREDFORADD,
                FLAGS
            });
        }

        /// <summary>
        /// Contains constant string values for Column Names
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are compile-time constants, so initTableDef can use them before _tableDef or
            /// Columns exist.
            /// </summary>
            public const string RCM835EXPOVELNUM = "rcm835expovelnum";
            public const string RCM835EXPOVNUM = "rcm835expovnum";
            public const string ELEMENTINDEX = "elementindex";
            public const string SUBELEMENTINDEX = "subelementindex";
            public const string REQUIREDFORADD = "requiredforadd";
            public const string FLAGS = "flags";
        }
        #endregion
        
        #region Properties
        
        #region ExportableProperties
        /// <summary>
        /// Gets or sets the rcm835expovelnum column.
        /// </summary>
        /// <value>
        /// A <see cref="System.Int64"/> representing the Value.
        /// </value>
        public
            long rcm835expovelnum
        {
            get
            {
                return _rcm835expovelnum;
            }
            set
            {
                // Tracks a change only when the key actually differs; SetMaxnumKey relies on this
                // to mark a new key as changed.
                this.setFieldIfDifferent(ref _rcm835expovelnum,value,ColumnNames.RCM835EXPOVELNUM);
            }
        }
        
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
        /// Gets or sets the elementindex column.
        /// </summary>
        /// <value>
        /// A <see cref="System.Int64"/> representing the Value.
        /// </value>
        public
            long elementindex
        {
            get
            {
                return _elementindex;
            }
            set
            {
                this.setFieldIfDifferent(ref _elementindex,value,ColumnNames.ELEMENTINDEX);
            }
        }
        
        /// <summary>
        /// Gets or sets the subelementindex column.
        /// </summary>
        /// <value>
        /// A <see cref="System.Int64"/> representing the Value.
        /// </value>
        public
            long subelementindex
        {
            get
            {
                return _subelementindex;
            }
            set
            {
                this.setFieldIfDifferent(ref _subelementindex,value,ColumnNames.SUBELEMENTINDEX);
            }
        }
        
        /// <summary>
        /// Gets or sets the requiredforadd column.
        /// </summary>
        /// <value>
        /// A <see cref="System.Int64"/> representing the Value.
        /// </value>
        public
            long requiredforadd
        {
            get
            {
                return _requiredforadd;
            }
            set
            {
                this.setFieldIfDifferent(ref _requiredforadd,value,ColumnNames.REQUIREDFORADD);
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
        /// Returns the name of the type, rcm835expovel
        /// </summary>
        public static string TableName { 
            get{
                // The cache holds only this literal, so every call returns the same name.
                if (_tableName == null) 
                { 
                    _tableName = "rcm835expovel";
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
            // Every field in the definition is mapped here in the same order; a column left out of
            // this list would not be loaded into or saved from the object.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rcm835expovelnum, Columns.RCM835EXPOVELNUM);
                objectMapper.MapColumn(ref _rcm835expovnum, Columns.RCM835EXPOVNUM);
                objectMapper.MapColumn(ref _elementindex, Columns.ELEMENTINDEX);
                objectMapper.MapColumn(ref _subelementindex, Columns.SUBELEMENTINDEX);
                objectMapper.MapColumn(ref _requiredforadd, Columns.REQUIREDFORADD);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Skips rows that already hold a key, so calling this again on a saved row leaves its
            // key alone.
            if (rcm835expovelnum == 0) 
            {
                // Uses this table's own key entry, not the one used by rcm835expov, so the two
                // tables draw separate numbers.
                // Set through the property so the change is tracked and the key is written when
                // the row is saved.
                rcm835expovelnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCM835ExpovelNum);
            }
        }
        
        public override bool UseNonStandardKeyGeneration => false;
        #endregion
        #endregion
    }
}
