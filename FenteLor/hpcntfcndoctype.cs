using Meldanix.Data;
using System;

namespace FenteLor
{
    /// <summary>
    /// Class to represent data from the OnBase hpcntfcndoctype ADCU table.
    /// </summary>
    [Serializable]
    public sealed class hpcntfcndoctype : DataObject
    {
        /// <summary>
        /// Table definition for the hpcntfcndoctype table.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// private member variable for hpcntfcndoctypnum
        /// </summary>
        private Int64 _hpcntfcndoctypnum;

        /// <summary>
        /// private member variable for hpcntfcnum
        /// </summary>
        private Int64 _hpcntfcnum;

        /// <summary>
        /// private member variable for itemtypenum
        /// </summary>
        private Int64 _itemtypenum;

        /// <summary>
        /// private member variable for hpcntfcndttype
        /// </summary>
        private Int64 _hpcntfcndttype;

        /// <summary>
        /// private member variable for flags
        /// </summary>
        private Int64 _flags;

        /// <summary>
        /// Gets the table definition for this data object.
        /// </summary>
        /// <returns>The table definition.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // All rows share this one definition built by the static initializer.
            return _tableDef;
        }

        /// <summary>
        /// Value holder for a Long database type.
        /// </summary>
        public Int64 hpcntfcndoctypnum
        {
            get
            {
                return _hpcntfcndoctypnum;
            }
            set
            {
                // The key changes only through setFieldIfDifferent, so setting the same number
                // again records no change.
                setFieldIfDifferent<Int64>(ref _hpcntfcndoctypnum, value, "hpcntfcndoctypnum");
            }
        }

        /// <summary>
        /// Value holder for a Long database type.
        /// </summary>
        public Int64 hpcntfcnum
        {
            get
            {
                return _hpcntfcnum;
            }
            set
            {
                setFieldIfDifferent<Int64>(ref _hpcntfcnum, value, "hpcntfcnum");
            }
        }

        /// <summary>
        /// Value holder for a Long database type.
        /// </summary>
        public Int64 itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                setFieldIfDifferent<Int64>(ref _itemtypenum, value, "itemtypenum");
            }
        }

        /// <summary>
        /// Value holder for a Long database type.
        /// </summary>
        public Int64 hpcntfcndttype
        {
            get
            {
                return _hpcntfcndttype;
            }
            set
            {
                setFieldIfDifferent<Int64>(ref _hpcntfcndttype, value, "hpcntfcndttype");
            }
        }

        /// <summary>
        /// Value holder for a Long database type.
        /// </summary>
        public Int64 flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent<Int64>(ref _flags, value, "flags");
            }
        }

        private static string _tableName;
        /// <summary>
        /// Gets the table name defined for this type.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Both threads in a race would store the same name, so the missing lock does no
                // harm.
                if (_tableName == null) //we don't need locking here really, just
                {                       //want to get the reflection result once
                    _tableName = typeof(hpcntfcndoctype).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Initializes the column mapping.
        /// </summary>
        /// <param name="builder">the column builder object</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each private field is bound by reference to its column, so names and order must
            // match initTableDef.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _hpcntfcndoctypnum, Columns.HPCNTFCNDOCTYPNUM);
                objectMapper.MapColumn(ref _hpcntfcnum, Columns.HPCNTFCNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _hpcntfcndttype, Columns.HPCNTFCNDTTYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Typesafe names for all hpcntfcndoctype table DatabaseColumns.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn HPCNTFCNDOCTYPNUM = DatabaseColumn.Create<IntegerColumn>("hpcntfcndoctypnum", _tableDef);
            public static readonly IntegerColumn HPCNTFCNUM = DatabaseColumn.Create<IntegerColumn>("hpcntfcnum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn HPCNTFCNDTTYPE = DatabaseColumn.Create<IntegerColumn>("hpcntfcndttype", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists every column in definition order and must grow along with the definitions.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { HPCNTFCNDOCTYPNUM, HPCNTFCNUM, ITEMTYPENUM, HPCNTFCNDTTYPE, FLAGS });
        }

        public static class ColumnNames
        {
            public const string HPCNTFCNDOCTYPNUM = "hpcntfcndoctypnum";
            public const string HPCNTFCNUM = "hpcntfcnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string HPCNTFCNDTTYPE = "hpcntfcndttype";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Sets the MaxNum value
        /// </summary>
        /// <param name="dataSourceName">the database to execute the query on, or null for openonbase db</param>
        public override void SetMaxnumKey(string dataSourceName) 
        {
            // Only a row still at 0 gets a key from the counter, so a set number is kept and a
            // repeat call does not use a second key.
            if (hpcntfcndoctypnum == 0)
                hpcntfcndoctypnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HPCNtfcnDocTypNum);
        }

        /// <summary>
        /// False keeps the standard path, which calls SetMaxnumKey to fill hpcntfcndoctypnum before
        /// insert.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cols = new ColumnDefinition[5];
            cols[0] = new ColumnDefinition("hpcntfcndoctypnum", DataType.LongType);
            cols[0].Property = "_hpcntfcndoctypnum";
            // hpcntfcndoctypnum is the primary key, filled from counter 849 instead of a database
            // identity.
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 849;
            // hpcntfcnum holds the key of an hpcnotification row but has no index of its own here.
            cols[1] = new ColumnDefinition("hpcntfcnum", DataType.LongType);
            cols[1].Property = "_hpcntfcnum";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new ColumnDefinition("itemtypenum", DataType.LongType);
            cols[2].Property = "_itemtypenum";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            cols[3] = new ColumnDefinition("hpcntfcndttype", DataType.LongType);
            cols[3].Property = "_hpcntfcndttype";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
            cols[4] = new ColumnDefinition("flags", DataType.LongType);
            cols[4].Property = "_flags";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;
            // Two indexes: the unique one on the key and a plain one on itemtypenum.
            IndexDefinition[] indexes = new IndexDefinition[2];
            indexes[0] = new IndexDefinition("hpcntfcndoctype1", new ColumnDefinition[] { cols[0] }, DbSpace.Data);
            indexes[0].IsUnique = true;
            // This index is not unique, so one document type may be linked to many notifications
            // or many times to the same one.
            indexes[1] = new IndexDefinition("hpcntfcndoctype2", new ColumnDefinition[] { cols[2] }, DbSpace.Data);
            return new TableDefinition("hpcntfcndoctype", cols, indexes, DbSpace.Data, typeof(hpcntfcndoctype), "dranerel");
        }
    }
}
