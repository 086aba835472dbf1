/*
 * Maps rows of the rmfiltersort table to a serializable DataObject with five values: four held as
 * long and one string of up to 255 characters. initTableDef builds the only TableDefinition, with
 * a unique index on filtersortid. Columns creates typed column objects from it, and
 * InitializeColumns wires those columns to the backing fields through a mapper callback. Setters
 * forward to setFieldIfDifferent. The class generates no key: SetMaxnumKey does nothing and the
 * key column is neither identity nor maxnum-keyed.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    [SerializableAttribute]
    public sealed class rmfiltersort : DataObject
    {
        /// <summary>
        /// Primary key value. Only the setter or the column mapping assigns it.
        /// </summary>
        private long _filtersortid;

        private long _bascending;

        /// <summary>
        /// Starts at the shared default string constant instead of null.
        /// </summary>
        private string _dataaddress = Common.Default.ONBASE_DEFAULT_STRING;

        private long _filterid;

        private long _sequenceid;

        /// <summary>
        /// Initialized before Columns reads it; initTableDef must not touch Columns, or the column
        /// objects would be built while this field is still null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Get the columns objects for the rmfiltersort object.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The name must match the ColumnDefinition name in initTableDef, because the column is
            /// created from the shared definition.
            /// </summary>
            public static readonly IntegerColumn FILTERSORTID = DatabaseColumn.Create<IntegerColumn>("filtersortid", _tableDef);

            public static readonly IntegerColumn BASCENDING = DatabaseColumn.Create<IntegerColumn>("bascending", _tableDef);

            public static readonly CharColumn DATAADDRESS = DatabaseColumn.Create<CharColumn>("dataaddress", _tableDef);

            public static readonly IntegerColumn FILTERID = DatabaseColumn.Create<IntegerColumn>("filterid", _tableDef);

            /// <summary>
            /// All is declared below this line, and static initializers run in order, so it
            /// receives all five column objects already created.
            /// </summary>
            public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);

            /// <summary>
            /// An AllColumns instance containing all of the column objects for the rmfiltersort object.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FILTERSORTID, BASCENDING, DATAADDRESS, FILTERID, SEQUENCEID });
        }

        /// <summary>
        /// The actual database column names for the rmfiltersort object.
        /// Useful when dealing with IDataReaders.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Name constants for data-reader access; they are not taken from _tableDef and must be
            /// updated by hand when a column is renamed.
            /// </summary>
            public const string FILTERSORTID = "filtersortid";

            public const string BASCENDING = "bascending";

            public const string DATAADDRESS = "dataaddress";

            public const string FILTERID = "filterid";

            public const string SEQUENCEID = "sequenceid";
        }

        /// <summary>
        /// All instances share this one static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public rmfiltersort()
        {
        }

        public long filtersortid
        {
            get
            {
                return _filtersortid;
            }

            set
            {
                // Forwards the field by reference, the new value and the nameof name to
                // setFieldIfDifferent; the other four setters do the same.
                this.setFieldIfDifferent<long>(ref _filtersortid, value, nameof(filtersortid));
            }
        }

        public long bascending
        {
            get
            {
                return _bascending;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref _bascending, value, nameof(bascending));
            }
        }

        public string dataaddress
        {
            get
            {
                return _dataaddress;
            }

            set
            {
                this.setFieldIfDifferent<string>(ref _dataaddress, value, nameof(dataaddress));
            }
        }

        public long filterid
        {
            get
            {
                return _filterid;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref _filterid, value, nameof(filterid));
            }
        }

        public long sequenceid
        {
            get
            {
                return _sequenceid;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref _sequenceid, value, nameof(sequenceid));
            }
        }

        private static string _tableName;

        /// <summary>
        /// Database table name for rmfiltersort.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Caches the class name, which equals the table name in initTableDef only because
                // both are spelled rmfiltersort.
                if (_tableName == null)
                {
                    _tableName = typeof(rmfiltersort).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// The lambda captures this, so the refs reach this instance's fields directly and mapped
        /// values skip the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // Order matches Columns.All and the array in initTableDef.
                objectMapper.MapColumn(ref _filtersortid, global::FenteLor.rmfiltersort.Columns.FILTERSORTID);
                objectMapper.MapColumn(ref _bascending, global::FenteLor.rmfiltersort.Columns.BASCENDING);
                objectMapper.MapColumn(ref _dataaddress, global::FenteLor.rmfiltersort.Columns.DATAADDRESS);
                objectMapper.MapColumn(ref _filterid, global::FenteLor.rmfiltersort.Columns.FILTERID);
                objectMapper.MapColumn(ref _sequenceid, global::FenteLor.rmfiltersort.Columns.SEQUENCEID);
            });
        }

        /// <summary>
        /// Empty, so no key is assigned from the maxnum source.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Not setting keys from rmmaxnum.
        }

        /// <summary>
        /// Always true; with the empty SetMaxnumKey, this class produces no key value.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Positions 0 to 4 follow Columns.All. A sixth column would need the array sized to 6,
        /// columns[5] filled, and entries added to Columns, ColumnNames and InitializeColumns.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[5];
            // 
            // filtersortid Column Definition
            // 
            columns[0] = new ColumnDefinition("filtersortid", DataType.Int32);
            // The field name is an unchecked string literal, so renaming _filtersortid requires
            // updating it here too.
            columns[0].Property = "_filtersortid";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            // 
            // bascending Column Definition
            // 
            columns[1] = new ColumnDefinition("bascending", DataType.Int32);
            // bascending is declared as an Int32 column, like each non-string column here.
            columns[1].Property = "_bascending";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // 
            // dataaddress Column Definition
            // 
            columns[2] = new ColumnDefinition("dataaddress", DataType.VarChar, 255);
            columns[2].Property = "_dataaddress";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // 
            // filterid Column Definition
            // 
            columns[3] = new ColumnDefinition("filterid", DataType.Int32);
            columns[3].Property = "_filterid";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            // 
            // sequenceid Column Definition
            // 
            columns[4] = new ColumnDefinition("sequenceid", DataType.Int32);
            columns[4].Property = "_sequenceid";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;

            // One index, on filtersortid only.
            IndexDefinition[] indexes = new IndexDefinition[1];
            // 
            // Primary Key Definition
            // 
            indexes[0] = new IndexDefinition("rmfiltersort1", new ColumnDefinition[] { columns[0] }, DbSpace.WorkView);
            // Unique, so no two rows may share a filtersortid.
            indexes[0].IsUnique = true;

            // The table and index share one DbSpace value, and the final string argument is passed
            // through as written.
            return new TableDefinition("rmfiltersort", columns, indexes, DbSpace.WorkView, typeof(rmfiltersort), "dranerel");
        }
    }
}
