/*
 * Defines a table of three integer columns, queuenum, entertasklistnum and exittasklistnum, with
 * no primary key, and maps each row onto an instance of this class. The TableDefinition is built
 * once during static initialization, returned by GetTableDefinition and used to create the Columns
 * objects that InitializeColumns binds to the private fields by ref.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;


namespace FenteLor
{
    #region Header, DBSpaces, Table, keygroup definitions
    [System.SerializableAttribute()]
    public sealed class medqueuextask : DataObject
    {
        /// <summary>
        /// Static and built once; Columns reads it, so the first use of Columns triggers this
        /// initializer before any column object exists.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("queuenum", DataType.Integer) { Property = "_queuenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("entertasklistnum", DataType.Integer) { Property = "_entertasklistnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("exittasklistnum", DataType.Integer) { Property = "_exittasklistnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // Only columns[0], queuenum, is indexed, and the index is not marked IsUnique; lookups
            // by either task-list column have no index in this definition.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("medqueuextask1", new ColumnDefinition[] { columns[0] }, DbSpace.Space1)
            };

            // Everything sits in DbSpace.Space1, like the two medpopusersearch tables.
            return new TableDefinition("medqueuextask", columns, indexes, DbSpace.Space1, typeof(medqueuextask), "dranerel");
        }

        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        #region database Columns
        private long _queuenum;
        public long queuenum
        {
            get
            {
                return _queuenum;
            }
            set
            {
                // The third argument repeats the column name; keep it in step with
                // ColumnNames.QUEUENUM and the ColumnDefinition when renaming.
                setFieldIfDifferent(ref this._queuenum, value, "queuenum");
            }
        }
        private long _entertasklistnum;
        public long entertasklistnum
        {
            get
            {
                return _entertasklistnum;
            }
            set
            {
                setFieldIfDifferent(ref this._entertasklistnum, value, "entertasklistnum");
            }
        }
        private long _exittasklistnum;
        public long exittasklistnum
        {
            get
            {
                return _exittasklistnum;
            }
            set
            {
                setFieldIfDifferent(ref this._exittasklistnum, value, "exittasklistnum");
            }
        }
        #endregion

        public static class Columns
        {
            public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
            public static readonly IntegerColumn ENTERTASKLISTNUM = DatabaseColumn.Create<IntegerColumn>("entertasklistnum", _tableDef);
            public static readonly IntegerColumn EXITTASKLISTNUM = DatabaseColumn.Create<IntegerColumn>("exittasklistnum", _tableDef);

            /// <summary>
            /// Order matches the ColumnDefinition array: QUEUENUM, ENTERTASKLISTNUM,
            /// EXITTASKLISTNUM.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { QUEUENUM, ENTERTASKLISTNUM, EXITTASKLISTNUM });
        }

        public static class ColumnNames
        {
            public const string QUEUENUM = "queuenum";
            public const string ENTERTASKLISTNUM = "entertasklistnum";
            public const string EXITTASKLISTNUM = "exittasklistnum";
        }

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // The first read fills the cache with the type name; a race only repeats that same
                // assignment.
                if (_tableName == null)
                {
                    _tableName = typeof(medqueuextask).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each ref lets the mapper read and write the field itself, so mapped values never
            // pass through the property setters.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
                objectMapper.MapColumn(ref _entertasklistnum, Columns.ENTERTASKLISTNUM);
                objectMapper.MapColumn(ref _exittasklistnum, Columns.EXITTASKLISTNUM);
            });
        }

        /// <summary>
        /// There is no primary column, so there is no key to fill and this does nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName){}
        public override bool UseNonStandardKeyGeneration => false;
    }
    #endregion
}
