using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Sets and maintains the primary key field for this datasource.
    /// </summary>
    [Serializable]
    public sealed class amagendadoclog : DataObject
    {

        private long _agendadoclognum;
        /// <summary>
        /// The default keeps unset timestamps from appearing as nulls in serialized output. The
        /// caller sets the stored time; nothing here fills it in.
        /// </summary>
        private System.DateTime _datestored = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _docgentype;
        private long _itemnum;
        private long _ammeetingnum;

        /// <summary>
        /// This is the shared static definition for every amagendadoclog instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// This is the generated single key for each log entry. Nothing else in this table is
        /// unique, so the same meeting and item can be logged many times.
        /// </summary>
        public long agendadoclognum
        {
            get { return _agendadoclognum; }
            set { setFieldIfDifferent(ref _agendadoclognum, value, "agendadoclognum"); }
        }

        public System.DateTime datestored
        {
            get { return _datestored; }
            set { setFieldIfDifferent(ref _datestored, value, "datestored"); }
        }

        public long docgentype
        {
            get { return _docgentype; }
            set { setFieldIfDifferent(ref _docgentype, value, "docgentype"); }
        }

        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }

        /// <summary>
        /// This meeting number and itemnum are plain integer columns. No index or constraint here
        /// ties them to other rows.
        /// </summary>
        public long ammeetingnum
        {
            get { return _ammeetingnum; }
            set { setFieldIfDifferent(ref _ammeetingnum, value, "ammeetingnum"); }
        }

        #region Table Definition Support

        /// <summary>
        /// This must be initialized before Columns reads it, so initTableDef must not refer to
        /// Columns.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        private static string _tableName;
        /// <summary>
        /// This returns the CLR type name, which matches the "amagendadoclog" table string only
        /// while the two stay the same.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(amagendadoclog).Name;
                }

                return _tableName;
            }

        }

        /// <summary>
        /// Creates the column definitions for the table and sets mapping actions.
        /// </summary>
        /// <param name="builder">The object to build the columns definitions for the table.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // A field left out of this mapping is not saved or loaded.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _agendadoclognum, Columns.AGENDADOCLOGNUM);
                objectMapper.MapColumn(ref _datestored, Columns.DATESTORED);
                objectMapper.MapColumn(ref _docgentype, Columns.DOCGENTYPE);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _ammeetingnum, Columns.AMMEETINGNUM);
            });
        }

        /// <summary>
        /// Creates the maximum numeric key value and stores it in the legacy table.
        /// </summary>
        /// <param name="dataSourceName">Name of data source.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Set the primary key of this table to the nexthighest value diven the current database values.
            if (this.agendadoclognum == 0)
            {
                // The key comes from the legacy key source LegacyKeys.AgendaDocLogNum. No identity
                // column supplies it.
                this.agendadoclognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AgendaDocLogNum);
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not to use non-standard key generation.
        /// Non-standard key generation is a bit faster, but can't be as easily used in transaction.
        /// This defaults to false for safety.  You can override in your derived classes
        /// if you know it's more appropriate for your use.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        // Define the table.
        internal static TableDefinition initTableDef()
        {
            // Define the columns.
            ColumnDefinition[] cols = new  ColumnDefinition[5];
            cols[0] = new ColumnDefinition("agendadoclognum", DataType.Integer);
            cols[0].Property = "_agendadoclognum";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            // This is the only primary column and the only one with a nonzero MaxNumKey.
            cols[0].MaxNumKey = 381;
            cols[1] = new ColumnDefinition("datestored", DataType.Timestamp);
            cols[1].Property = "_datestored";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new ColumnDefinition("docgentype", DataType.Integer);
            cols[2].Property = "_docgentype";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            cols[3] = new ColumnDefinition("itemnum", DataType.Integer);
            cols[3].Property = "_itemnum";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
            cols[4] = new ColumnDefinition("ammeetingnum", DataType.Integer);
            cols[4].Property = "_ammeetingnum";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;
        
            // Define the indexes.
            IndexDefinition[] indexes = new IndexDefinition[1];
            // Unlike the other tables, both this index and the table are placed in DbSpace.Index
            // rather than DbSpace.Data.
            indexes[0] = new IndexDefinition("amagendadoclog1", new ColumnDefinition[] {cols[0]}, DbSpace.Index);
            indexes[0].IsUnique = true;

            // Create the table definition.
            return new TableDefinition("amagendadoclog", cols, indexes, DbSpace.Index, typeof(amagendadoclog), "dranerel");
        }

        public static class Columns
        {
            public static readonly IntegerColumn AGENDADOCLOGNUM = DatabaseColumn.Create<IntegerColumn>("agendadoclognum", _tableDef);
            public static readonly DateTimeColumn DATESTORED = DatabaseColumn.Create<DateTimeColumn>("datestored", _tableDef);
            public static readonly IntegerColumn DOCGENTYPE = DatabaseColumn.Create<IntegerColumn>("docgentype", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn AMMEETINGNUM = DatabaseColumn.Create<IntegerColumn>("ammeetingnum", _tableDef);

            /// <summary>
            /// All lists the columns in the same order as cols. Keep both in step.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AGENDADOCLOGNUM, DATESTORED, DOCGENTYPE, ITEMNUM, AMMEETINGNUM });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These must equal the names used in initTableDef.
            /// </summary>
            public const string AGENDADOCLOGNUM = "agendadoclognum";
            public const string DATESTORED = "datestored";
            public const string DOCGENTYPE = "docgentype";
            public const string ITEMNUM = "itemnum";
            public const string AMMEETINGNUM = "ammeetingnum";
        }

        #endregion
    }
}
