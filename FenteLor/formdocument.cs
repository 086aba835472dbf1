using System;
using Meldanix.Data;


namespace FenteLor
{
    /// <summary>
    /// Represents properties for the [formdocument] DataObject.
    /// </summary>
    [Serializable]
    public sealed class formdocument : DataObject
    {
        #region Fields and TableDef

        /// <summary>
        /// Each field backs one column of the same name, declared in initTableDef in the same
        /// position; keep the two lists and InitializeColumns in step when a column is added or
        /// moved.
        /// </summary>
        private long _itemtypenum;

        private long _itrevnum;

        private long _frmsectnum;

        private long _itempagenum;

        private long _sectposx;

        private long _sectposy;

        private static string _tableName;


        /// <summary>
        /// Field initializer runs before the static Columns class reads _tableDef, so every column
        /// object below is bound to this one definition; it is marked NonSerialized because it is
        /// shared static schema, not per-row state.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the shared static definition, so all instances describe the same table and no
        /// instance may change it.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Public Property/Field Accessors

        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }

            set
            {
                // Only marks the field changed when the new value differs, so assigning the same
                // number leaves the row unmodified for update tracking.
                setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum");
            }
        }

        public long itrevnum
        {
            get
            {
                return _itrevnum;
            }

            set
            {
                setFieldIfDifferent<long>(ref _itrevnum, value, "itrevnum");
            }
        }

        public long frmsectnum
        {
            get
            {
                return _frmsectnum;
            }

            set
            {
                setFieldIfDifferent<long>(ref _frmsectnum, value, "frmsectnum");
            }
        }

        public long itempagenum
        {
            get
            {
                return _itempagenum;
            }

            set
            {
                setFieldIfDifferent<long>(ref _itempagenum, value, "itempagenum");
            }
        }

        public long sectposx
        {
            get
            {
                return _sectposx;
            }

            set
            {
                setFieldIfDifferent<long>(ref _sectposx, value, "sectposx");
            }
        }

        public long sectposy
        {
            get
            {
                return _sectposy;
            }

            set
            {
                setFieldIfDifferent<long>(ref _sectposy, value, "sectposy");
            }
        }

        #endregion // Public Property Accessors

        /// <summary>
        /// Gets the name of the table
        /// </summary>
        public static string TableName
        {
            get
            {
                // Lazily caches the class name; because the class is named exactly like the table,
                // renaming the class changes this value.
                if (_tableName == null)
                {
                    _tableName = typeof(formdocument).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Maps the fields to their columns
        /// </summary>
        /// <param name="builder">The builder used to initialize the columns</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action binds each field by reference to its column object; a field left out
            // here is neither loaded nor saved.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _itrevnum, Columns.ITREVNUM);
                objectMapper.MapColumn(ref _frmsectnum, Columns.FRMSECTNUM);
                objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
                objectMapper.MapColumn(ref _sectposx, Columns.SECTPOSX);
                objectMapper.MapColumn(ref _sectposy, Columns.SECTPOSY);
            });
        }

        /// <summary>
        /// This table has no generated key, so nothing is assigned before insert; callers must set
        /// every number themselves.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) { }
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        #region Table Columns

        public static class Columns
        {
            /// <summary>
            /// Represents the [itemtypenum] column
            /// </summary>
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);

            /// <summary>
            /// Represents the [itrevnum] column
            /// </summary>
            public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>("itrevnum", _tableDef);

            /// <summary>
            /// Represents the [frmsectnum] column
            /// </summary>
            public static readonly IntegerColumn FRMSECTNUM = DatabaseColumn.Create<IntegerColumn>("frmsectnum", _tableDef);

            /// <summary>
            /// Represents the [itempagenum] column
            /// </summary>
            public static readonly IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef);

            /// <summary>
            /// Represents the [sectposx] column
            /// </summary>
            public static readonly IntegerColumn SECTPOSX = DatabaseColumn.Create<IntegerColumn>("sectposx", _tableDef);

            /// <summary>
            /// Represents the [sectposy] column
            /// </summary>
            public static readonly IntegerColumn SECTPOSY = DatabaseColumn.Create<IntegerColumn>("sectposy", _tableDef);

            /// <summary>
            /// Allows for easier object construction with all columns typed properly
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM, ITREVNUM, FRMSECTNUM, ITEMPAGENUM, SECTPOSX, SECTPOSY });
        }

        /// <summary>
        /// Since query flexibility is desired for most tables, the ColumnNames class provides
        /// short handed references to the string name of columns and properties to be used
        /// anywhere a string is necessary, as opposed to the IDatabaseColumn, 
        /// DatabaseColumn, and SmallIntColumn objects.  ALL CAPITALS
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Corresponds to Column/Property [itemtypenum]
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";

            /// <summary>
            /// Corresponds to Column/Property [itrevnum]
            /// </summary>
            public const string ITREVNUM = "itrevnum";

            /// <summary>
            /// Corresponds to Column/Property [frmsectnum]
            /// </summary>
            public const string FRMSECTNUM = "frmsectnum";

            /// <summary>
            /// Corresponds to Column/Property [itempagenum]
            /// </summary>
            public const string ITEMPAGENUM = "itempagenum";

            /// <summary>
            /// Corresponds to Column/Property [sectposx]
            /// </summary>
            public const string SECTPOSX = "sectposx";

            /// <summary>
            /// Corresponds to Column/Property [sectposy]
            /// </summary>
            public const string SECTPOSY = "sectposy";


        }
        #endregion


        /// <summary>
        /// Initialize the TableDefinition for this type.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns;
            IndexDefinition[] indices;
            // No column is primary and none has a key counter (MaxNumKey is 0), so the table
            // itself does not stop duplicate rows.
            columns = new ColumnDefinition[] {
                new ColumnDefinition("itemtypenum", DataType.Integer) { Property="_itemtypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
                new ColumnDefinition("itrevnum", DataType.Integer) { Property="_itrevnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
                new ColumnDefinition("frmsectnum", DataType.Integer) { Property="_frmsectnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
                new ColumnDefinition("itempagenum", DataType.Integer) { Property="_itempagenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
                new ColumnDefinition("sectposx", DataType.Integer) { Property="_sectposx", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
                new ColumnDefinition("sectposy", DataType.Integer) { Property="_sectposy", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
            };
            // formdocument1 covers (itemtypenum, itrevnum) for lookups by type and revision, and
            // formdocument2 covers frmsectnum for finding the document types that use a section;
            // neither is unique.
            indices = new IndexDefinition[] {
                new IndexDefinition("formdocument1", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.DefaultTableSpace),
                new IndexDefinition("formdocument2", new ColumnDefinition[] { columns[2] }, DbSpace.DefaultTableSpace)
            };
            // The trailing "dranerel" is passed with every table in these files and is the same for all
            // of them.
            return new TableDefinition("formdocument", columns, indices, DbSpace.DefaultTableSpace, typeof(formdocument), "dranerel");
        }

        /// <summary>
        /// Empty constructor just invokes base constructor.
        /// </summary>
        public formdocument() : base() { }
    }
}
