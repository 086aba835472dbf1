/*
 * Maps one row of the workitemlcxassignment table to an object with eight long fields.
 * initTableDef defines a six-column primary key, two secondary indexes and an unspecified storage
 * space in one shared static TableDefinition. The nested Columns class builds its typed handles
 * from that definition, which InitializeColumns then binds to the private fields. Setters pass
 * each change through setFieldIfDifferent along with the column name.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    [Serializable()]
    public sealed class workitemlcxassignment: DataObject
    {
        /// <summary>
        /// The first six fields, from lcnum through assignmenttype, are all primary-key columns, so
        /// a row is identified by the full six-value combination. Only flags and contentclassnum
        /// are non-key.
        /// </summary>
        private long _lcnum;
        private long _statenum;
        private long _contentnum;
        private long _wfcontenttype;
        private long _assignmentnum;
        private long _assignmenttype;
        private long _flags;
        private long _contentclassnum;

        /// <summary>
        /// Filled and cached on the first read of TableName.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Created by the static initializer, so it exists before Columns, which reads it, creates
        /// any handle.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the one shared definition for every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The getter returns the field, and the setter hands the field by reference and its column
        /// name to setFieldIfDifferent. Every property below repeats this pattern with its own
        /// name.
        /// </summary>
        public long lcnum
        {
            get
            {
                return _lcnum;
            }
            set
            {
                setFieldIfDifferent(ref this._lcnum, value, "lcnum");
            }
        }

        public long statenum
        {
            get
            {
                return _statenum;
            }
            set
            {
                setFieldIfDifferent(ref this._statenum, value, "statenum");
            }
        }

        public long contentnum
        {
            get
            {
                return _contentnum;
            }
            set
            {
                setFieldIfDifferent(ref this._contentnum, value, "contentnum");
            }
        }

        public long wfcontenttype
        {
            get
            {
                return _wfcontenttype;
            }
            set
            {
                setFieldIfDifferent(ref this._wfcontenttype, value, "wfcontenttype");
            }
        }

        /// <summary>
        /// assignmentnum and assignmenttype are part of the key here, unlike in the table without
        /// assignment columns, so two rows may differ only by assignment.
        /// </summary>
        public long assignmentnum
        {
            get
            {
                return _assignmentnum;
            }
            set
            {
                setFieldIfDifferent(ref this._assignmentnum, value, "assignmentnum");
            }
        }

        public long assignmenttype
        {
            get
            {
                return _assignmenttype;
            }
            set
            {
                setFieldIfDifferent(ref this._assignmenttype, value, "assignmenttype");
            }
        }

        /// <summary>
        /// A plain long with no flag meanings defined in this class.
        /// </summary>
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        public long contentclassnum
        {
            get
            {
                return _contentclassnum;
            }
            set
            {
                setFieldIfDifferent(ref this._contentclassnum, value, "contentclassnum");
            }
        }

        /// <summary>
        /// Declares the eight columns in the order used by Columns.All and InitializeColumns, then
        /// adds two indexes. None of the columns is an identity column, and each has MaxNumKey set
        /// to 0.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The length of 8 must match the number of columns filled below.
            ColumnDefinition[] cols = new ColumnDefinition[8];
            cols[0] = new ColumnDefinition("lcnum", DataType.Integer);
            // The Property string must name the private field exactly, or the column loses its
            // link to the field.
            cols[0].Property = "_lcnum";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;
            cols[1] = new ColumnDefinition("statenum", DataType.Integer);
            cols[1].Property = "_statenum";
            cols[1].IsPrimary = true;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new ColumnDefinition("contentnum", DataType.Integer);
            cols[2].Property = "_contentnum";
            cols[2].IsPrimary = true;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            cols[3] = new ColumnDefinition("wfcontenttype", DataType.Integer);
            cols[3].Property = "_wfcontenttype";
            cols[3].IsPrimary = true;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
            // The primary key continues through assignmenttype, giving six key columns before the
            // two data columns.
            cols[4] = new ColumnDefinition("assignmentnum", DataType.Integer);
            cols[4].Property = "_assignmentnum";
            cols[4].IsPrimary = true;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;
            cols[5] = new ColumnDefinition("assignmenttype", DataType.Integer);
            cols[5].Property = "_assignmenttype";
            cols[5].IsPrimary = true;
            cols[5].IsIdentity = false;
            cols[5].MaxNumKey = 0;
            cols[6] = new ColumnDefinition("flags", DataType.Integer);
            cols[6].Property = "_flags";
            cols[6].IsPrimary = false;
            cols[6].IsIdentity = false;
            cols[6].MaxNumKey = 0;
            cols[7] = new ColumnDefinition("contentclassnum", DataType.Integer);
            cols[7].Property = "_contentclassnum";
            cols[7].IsPrimary = false;
            cols[7].IsIdentity = false;
            cols[7].MaxNumKey = 0;
            // Two indexes are declared, and both begin with statenum.
            IndexDefinition[] idxs = new IndexDefinition[2];
            // The index order is statenum, contentnum, contentclassnum, wfcontenttype.
            // contentclassnum is not a key column, but it sits between key columns here.
            idxs[0] = new IndexDefinition("workitemlcxassignment3", new ColumnDefinition[] {
                        cols[1],
                        cols[2],
                        cols[7],
                        cols[3]}, DbSpace.Unspecified);
            // This index puts assignmentnum and assignmenttype right after statenum, followed by
            // the same three columns as the first index.
            idxs[1] = new IndexDefinition("workitemlcxassignment4", new ColumnDefinition[] {
                        cols[1],
                        cols[4],
                        cols[5],
                        cols[2],
                        cols[7],
                        cols[3]}, DbSpace.Unspecified);
            // The table and both indexes use DbSpace.Unspecified.
            return new TableDefinition("workitemlcxassignment", cols, idxs, DbSpace.Unspecified, typeof(workitemlcxassignment), "dranerel");
        }

        /// <summary>
        /// Returns the class name, cached after the first read. It matches the table name string
        /// only while the two stay spelled alike.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    _tableName = typeof(workitemlcxassignment).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds each field by reference to its Columns handle, so the mapper bypasses the property
        /// setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
                objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
                objectMapper.MapColumn(ref _contentnum, Columns.CONTENTNUM);
                objectMapper.MapColumn(ref _wfcontenttype, Columns.WFCONTENTTYPE);
                objectMapper.MapColumn(ref _assignmentnum, Columns.ASSIGNMENTNUM);
                objectMapper.MapColumn(ref _assignmenttype, Columns.ASSIGNMENTTYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _contentclassnum, Columns.CONTENTCLASSNUM);
            });
        }

        /// <summary>
        /// This is empty, so no key value is generated and the six key fields keep their assigned
        /// values.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Always false, so this type reports that it uses the standard key generation path.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Each handle is looked up by name in _tableDef, so the names must match the definitions
        /// in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", workitemlcxassignment._tableDef);
            public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", workitemlcxassignment._tableDef);
            public static readonly IntegerColumn CONTENTNUM = DatabaseColumn.Create<IntegerColumn>("contentnum", workitemlcxassignment._tableDef);
            public static readonly IntegerColumn WFCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>("wfcontenttype", workitemlcxassignment._tableDef);
            public static readonly IntegerColumn ASSIGNMENTNUM = DatabaseColumn.Create<IntegerColumn>("assignmentnum", workitemlcxassignment._tableDef);
            public static readonly IntegerColumn ASSIGNMENTTYPE = DatabaseColumn.Create<IntegerColumn>("assignmenttype", workitemlcxassignment._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", workitemlcxassignment._tableDef);
            public static readonly IntegerColumn CONTENTCLASSNUM = DatabaseColumn.Create<IntegerColumn>("contentclassnum", workitemlcxassignment._tableDef);
            /// <summary>
            /// Lists all eight handles in the same order as the column array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {LCNUM,
            STATENUM,
            CONTENTNUM,
            WFCONTENTTYPE,
            ASSIGNMENTNUM,
            ASSIGNMENTTYPE,
            FLAGS,
            CONTENTCLASSNUM});
        }
        /// <summary>
        /// These literals repeat the column names from initTableDef and must be changed together
        /// with them.
        /// </summary>
        public static class ColumnNames
        {
            public const string LCNUM = "lcnum";
            public const string STATENUM = "statenum";
            public const string CONTENTNUM = "contentnum";
            public const string WFCONTENTTYPE = "wfcontenttype";
            public const string ASSIGNMENTNUM = "assignmentnum";
            public const string ASSIGNMENTTYPE = "assignmenttype";
            public const string FLAGS = "flags";
            public const string CONTENTCLASSNUM = "contentclassnum";
        }
    }
}
