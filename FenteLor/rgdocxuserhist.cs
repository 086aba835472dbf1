/*
 * Maps one row of the rgdocxuserhist table onto a DataObject with one private field per column:
 * three ids for item, revision and user, three dates and two flag numbers. initTableDef builds the
 * table layout once into the static _tableDef, which GetTableDefinition returns and from which the
 * typed handles in Columns are created. InitializeColumns then binds each field by ref to its
 * handle so rows can be read into and written from the object. Every property setter routes
 * changes through setFieldIfDifferent with the column name. The table has no primary key and
 * SetMaxnumKey is empty, so callers supply every id themselves.
 */
namespace FenteLor
{
    using System;

    using Meldanix.Data;
    
    /// <summary>
    /// Object representing table rgdocxuserhist.
    /// </summary>
    [Serializable]
    public sealed class rgdocxuserhist : DataObject
    {
        /// <summary>
        /// Built by initTableDef while this class is statically initialized; the Columns handles
        /// read it, so initTableDef must never refer to Columns, or those handles would be created
        /// while this field is still null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Typed column handles for building queries, each bound to _tableDef by column name; each
        /// name string must match a column name given in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly DateTimeColumn DATEADDED = DatabaseColumn.Create<DateTimeColumn>("dateadded", _tableDef);
            public static readonly DateTimeColumn DATEVIEWED = DatabaseColumn.Create<DateTimeColumn>("dateviewed", _tableDef);
            public static readonly DateTimeColumn DATEREADDED = DatabaseColumn.Create<DateTimeColumn>("datereadded", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn REASONFLAG = DatabaseColumn.Create<IntegerColumn>("reasonflag", _tableDef);
            /// <summary>
            /// All lists the eight handles in the same order as the table's column array and the
            /// map action in InitializeColumns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(ITEMNUM, DOCREVNUM, USERNUM, DATEADDED, DATEVIEWED, DATEREADDED, FLAGS, REASONFLAG);
        }

        /// <summary>
        /// Plain string constants with the same names as the Columns handles, usable wherever C#
        /// requires a compile-time constant.
        /// </summary>
        public static class ColumnNames
        {
            public const string ITEMNUM = "itemnum";
            public const string DOCREVNUM = "docrevnum";
            public const string USERNUM = "usernum";
            public const string DATEADDED = "dateadded";
            public const string DATEVIEWED = "dateviewed";
            public const string DATEREADDED = "datereadded";
            public const string FLAGS = "flags";
            public const string REASONFLAG = "reasonflag";
        }

        /// <summary>
        /// Backing fields, one per column; InitializeColumns binds them by ref and the Property
        /// strings in initTableDef name them, so renaming a field means updating both places.
        /// </summary>
        private long _itemnum;
        private long _docrevnum;
        private long _usernum;
        /// <summary>
        /// The three dates start at the shared default date from Common.Default instead of the
        /// DateTime field default, so a date never set on a new object carries that value.
        /// </summary>
        private DateTime _dateadded = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _dateviewed = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _datereadded = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;
        private long _reasonflag;
        
        
        public rgdocxuserhist()
        {
        }

        /// <summary>
        /// Returns the table definition for this data object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the single static instance, so every rgdocxuserhist object shares one
            // definition.
            return _tableDef;
        }
        
        /// <summary>
        /// A property that gets or sets the value for the itemnum column.
        /// </summary>
        public long itemnum
        {
            get { return _itemnum; }
            // Each setter hands the field by ref and the column name to setFieldIfDifferent
            // instead of assigning it directly; that name must stay equal to the matching
            // ColumnNames constant.
            set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }
        
        /// <summary>
        /// A property that gets or sets the value for the docrevnum column.
        /// </summary>
        public long docrevnum
        {
            get { return _docrevnum; }
            set { setFieldIfDifferent(ref _docrevnum, value, "docrevnum"); }
        }
        
        /// <summary>
        /// A property that gets or sets the value for the usernum column.
        /// </summary>
        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }
        
        /// <summary>
        /// A property that gets or sets the value for the dateadded column.
        /// </summary>
        public DateTime dateadded
        {
            get { return _dateadded; }
            set { setFieldIfDifferent(ref _dateadded, value, "dateadded"); }
        }
        
        /// <summary>
        /// A property that gets or sets the value for the dateviewed column.
        /// </summary>
        public DateTime dateviewed
        {
            get { return _dateviewed; }
            set { setFieldIfDifferent(ref _dateviewed, value, "dateviewed"); }
        }
        
        /// <summary>
        /// A property that gets or sets the value for the datereadded column.
        /// </summary>
        public DateTime datereadded
        {
            get { return _datereadded; }
            set { setFieldIfDifferent(ref _datereadded, value, "datereadded"); }
        }
        
        /// <summary>
        /// A property that gets or sets the value for the flags column.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        
        /// <summary>
        /// A property that gets or sets the value for the reasonflag column.
        /// </summary>
        public long reasonflag
        {
            get { return _reasonflag; }
            set { setFieldIfDifferent(ref _reasonflag, value, "reasonflag"); }
        }

        /// <summary>
        /// Cache for TableName, filled on the first read.
        /// </summary>
        private static string _tableName;

        public static string TableName
        {
            get
            {
                // Lazy fill without a lock: two first reads at once may both assign, but both
                // store the same string, the class name, which equals the table name passed to
                // TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof(rgdocxuserhist).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Map the columns in the table to their properties.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Hands the builder a callback that receives an object mapper; because each field is
            // passed by ref, the mapper can both read and assign this instance's own fields.
            builder.SetMapAction(
                objectMapper =>
                {
                    // Order follows Columns.All and the table's column array. Adding a column
                    // needs a line here, a handle in Columns, a constant in ColumnNames, a field
                    // with its property, and a definition in initTableDef.
                    objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                    objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                    objectMapper.MapColumn(ref _dateadded, Columns.DATEADDED);
                    objectMapper.MapColumn(ref _dateviewed, Columns.DATEVIEWED);
                    objectMapper.MapColumn(ref _datereadded, Columns.DATEREADDED);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref _reasonflag, Columns.REASONFLAG);
                });
        }

        /// <summary>
        ///  Sets Maxnum key on object insert.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Indicates whether the key is generated as part of the stored procedure and returned to the ADC
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Together with the empty SetMaxnumKey above, this type does nothing at insert to
                // produce a key, so all ids stay as the caller set them.
                return false;
            }
        }

        // Initialize table definition for rgdocxuserhist
        internal static TableDefinition initTableDef()
        {
            // Every column here has IsPrimary false, IsIdentity false and MaxNumKey 0, so the
            // table has no primary key. Property names the backing field each column maps to.
            var itemnum = new ColumnDefinition("itemnum", DataType.Integer)
            {
                Property = "_itemnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            var docrevnum = new ColumnDefinition("docrevnum", DataType.Integer)
            {
                Property = "_docrevnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            var usernum = new ColumnDefinition("usernum", DataType.Integer)
            {
                Property = "_usernum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            var dateadded = new ColumnDefinition("dateadded", DataType.DateTime)
            {
                Property = "_dateadded",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            var dateviewed = new ColumnDefinition("dateviewed", DataType.DateTime)
            {
                Property = "_dateviewed",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            var datereadded = new ColumnDefinition("datereadded", DataType.DateTime)
            {
                Property = "_datereadded",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            var flags = new ColumnDefinition("flags", DataType.Integer)
            {
                Property = "_flags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            var reasonflag = new ColumnDefinition("reasonflag", DataType.Integer)
            {
                Property = "_reasonflag",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            // The single index covers itemnum, docrevnum and usernum in that order, serving
            // lookups that filter by item, then revision, then user.
            var rgdocxuserhist1Index = new IndexDefinition(
                "rgdocxuserhist1",
                new ColumnDefinition[] { itemnum, docrevnum, usernum },
                DbSpace.Index);


            // The column order here is kept the same as in Columns.All and InitializeColumns. The
            // table and its index are both placed in DbSpace.Index.
            return new TableDefinition(
                "rgdocxuserhist",
                new ColumnDefinition[] { itemnum, docrevnum, usernum, dateadded, dateviewed, datereadded, flags, reasonflag },
                new IndexDefinition[] { rgdocxuserhist1Index },
                DbSpace.Index,
                typeof(rgdocxuserhist),
                "dranerel");
        }
        
    }
}
