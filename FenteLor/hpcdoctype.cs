using Meldanix.Data;
using System;

namespace FenteLor
{
    /// <summary>
    /// Class to represent data from the OnBase hpcdoctype ADCU table.
    /// </summary>
    [Serializable]
    public sealed class hpcdoctype : DataObject
    {
        /// <summary>
        /// Table definition for the hpcdoctype table.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// private member variable for itemtypenum
        /// </summary>
        private Int64 _itemtypenum;

        /// <summary>
        /// private member variable for hpcnotifitype
        /// </summary>
        private Int64 _hpcnotifitype;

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
            // Every instance returns the one shared definition built once by the static
            // initializer, so it must not be changed per row.
            return _tableDef;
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
                // Assignment only goes through setFieldIfDifferent, so writing the same value
                // again is not reported as a change for "itemtypenum".
                setFieldIfDifferent<Int64>(ref _itemtypenum, value, "itemtypenum");
            }
        }

        /// <summary>
        /// Value holder for a Long database type.
        /// </summary>
        public Int64 hpcnotifitype
        {
            get
            {
                return _hpcnotifitype;
            }
            set
            {
                setFieldIfDifferent<Int64>(ref _hpcnotifitype, value, "hpcnotifitype");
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
                // The unlocked check can let two threads both compute the name, but both get the
                // same type name, so the race is harmless.
                if (_tableName == null) //we don't need locking here really, just
                {                       //want to get the reflection result once
                    _tableName = typeof(hpcdoctype).Name;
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
            // The mapper reads and writes the private fields by reference, so each field must be
            // mapped to the column of the same name and type.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _hpcnotifitype, Columns.HPCNOTIFITYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Typesafe names for all hpcdoctype table DatabaseColumns.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn HPCNOTIFITYPE = DatabaseColumn.Create<IntegerColumn>("hpcnotifitype", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the columns in the same order as the column definitions; a new column must
            /// be added here as well as in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM, HPCNOTIFITYPE, FLAGS });
        }

        public static class ColumnNames
        {
            public const string ITEMTYPENUM = "itemtypenum";
            public const string HPCNOTIFITYPE = "hpcnotifitype";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Sets the MaxNum value
        /// </summary>
        /// <param name="dataSourceName">the database to execute the query on, or null for openonbase db</param>
        public override void SetMaxnumKey(string dataSourceName) 
        {
        }

        /// <summary>
        /// False keeps this table on the standard key path; SetMaxnumKey here does nothing because
        /// no column is a generated key.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of definitions below; a fourth column without
            // resizing would throw at type load.
            ColumnDefinition[] cols = new ColumnDefinition[3];
            cols[0] = new ColumnDefinition("itemtypenum", DataType.LongType);
            cols[0].Property = "_itemtypenum";
            cols[0].IsPrimary = false;
            cols[0].IsIdentity = false;
            // MaxNumKey 0 means no key counter; this table has no primary key at all, so rows are
            // told apart only by their values.
            cols[0].MaxNumKey = 0;
            cols[1] = new ColumnDefinition("hpcnotifitype", DataType.LongType);
            cols[1].Property = "_hpcnotifitype";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new ColumnDefinition("flags", DataType.LongType);
            cols[2].Property = "_flags";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // The index on itemtypenum is not unique, so one document type may appear in many
            // rows, and duplicate rows are not rejected.
            indexes[0] = new IndexDefinition("hpcdoctype1", new ColumnDefinition[] { cols[0] }, DbSpace.Data);
            return new TableDefinition("hpcdoctype", cols, indexes, DbSpace.Data, typeof(hpcdoctype), "dranerel");
        }
    }
}
