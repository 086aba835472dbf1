/*
 * Defines the sptimeraction table of eight columns and binds each column to a field of a
 * serializable DataObject. It repeats sptimer's layout and adds actiontype between parentnum and
 * displayorder. initTableDef builds the definition once. The Columns handles read that definition,
 * and the InitializeColumns delegate maps fields to those handles. SetMaxnumKey assigns
 * sptimeractionnum from its own legacy key entry when the value is 0. That column is the sole
 * primary key and has a unique index.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using FenteLor.Common;
    using System;

    [Serializable]
    public sealed class sptimeraction : DataObject
    {
        /// <summary>
        /// The handles point at _tableDef. Reading one runs the outer static initializer first,
        /// which builds the definition before any handle uses it.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn SPTIMERACTIONNUM = DatabaseColumn.Create<IntegerColumn>("sptimeractionnum", _tableDef);
            public static readonly CharColumn SPTIMERACTIONNAME = DatabaseColumn.Create<CharColumn>("sptimeractionname", _tableDef);
            public static readonly IntegerColumn PARENTTYPE = DatabaseColumn.Create<IntegerColumn>("parenttype", _tableDef);
            public static readonly IntegerColumn PARENTNUM = DatabaseColumn.Create<IntegerColumn>("parentnum", _tableDef);
            public static readonly IntegerColumn ACTIONTYPE = DatabaseColumn.Create<IntegerColumn>("actiontype", _tableDef);
            public static readonly IntegerColumn DISPLAYORDER = DatabaseColumn.Create<IntegerColumn>("displayorder"
                , _tableDef);
            public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>("active", _tableDef);
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            /// <summary>
            /// All keeps the same eight-column order as initTableDef and the mapping delegate. A
            /// new column must be added in all three places.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SPTIMERACTIONNUM, SPTIMERACTIONNAME, PARENTTYPE, PARENTNUM, ACTIONTYPE, DISPLAYORDER, ACTIVE, OBBLOBNUM });
        }

        public static class ColumnNames
        {
            public const string SPTIMERACTIONNUM = "sptimeractionnum";
            public const string SPTIMERACTIONNAME = "sptimeractionname";
            public const string PARENTTYPE = "parenttype";
            public const string PARENTNUM = "parentnum";
            public const string ACTIONTYPE = "actiontype";
            public const string DISPLAYORDER = "displayorder";
            public const string ACTIVE = "active";
            public const string OBBLOBNUM = "obblobnum";
        }

        private long _sptimeractionnum;
        /// <summary>
        /// The name starts from the shared Default constant, not null. Numeric fields start at 0,
        /// and 0 in _sptimeractionnum marks a key that has not been assigned yet.
        /// </summary>
        private string _sptimeractionname = Default.ONBASE_DEFAULT_STRING;
        private long _parenttype;
        private long _parentnum;
        private long _actiontype;
        private long _displayorder;
        private long _active;
        private long _obblobnum;
        private static string _tableName;
        protected internal override TableDefinition GetTableDefinition() => 
            _tableDef;

        public long sptimeractionnum
        {
            get => 
                this._sptimeractionnum;
            // Each setter hands the column name to the base helper, so the string must match
            // ColumnNames and the column definition.
            set => 
                base.setFieldIfDifferent<long>(ref this._sptimeractionnum, value, "sptimeractionnum");
        }

        public string sptimeractionname
        {
            get => 
                this._sptimeractionname;
            set => 
                base.setFieldIfDifferent<string>(ref this._sptimeractionname, value, "sptimeractionname");
        }

        public long parenttype
        {
            get => 
                this._parenttype;
            set => 
                base.setFieldIfDifferent<long>(ref this._parenttype, value, "parenttype");
        }

        public long parentnum
        {
            get => 
                this._parentnum;
            set => 
                base.setFieldIfDifferent<long>(ref this._parentnum, value, "parentnum");
        }

        public long actiontype
        {
            get => 
                this._actiontype;
            // actiontype is the one column that sptimer lacks. It holds a plain number with no
            // checks here, so any long is accepted.
            set => 
                base.setFieldIfDifferent<long>(ref this._actiontype, value, "actiontype");
        }

        public long displayorder
        {
            get => 
                this._displayorder;
            set => 
                base.setFieldIfDifferent<long>(ref this._displayorder, value, "displayorder");
        }

        public long active
        {
            get => 
                this._active;
            set => 
                base.setFieldIfDifferent<long>(ref this._active, value, "active");
        }

        public long obblobnum
        {
            get => 
                this._obblobnum;
            set => 
                base.setFieldIfDifferent<long>(ref this._obblobnum, value, "obblobnum");
        }

        public static string TableName
        {
            get
            {
                // Filled on the first read from the type name "sptimeraction", the same text
                // initTableDef uses. There is no lock, and concurrent first reads all store the
                // same value.
                if (!(_tableName == null))
                {
                    return _tableName;
                }
                _tableName = typeof(FenteLor.sptimeraction).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Passing fields by ref lets the mapper read or fill them without calling the setters.
            // The eight calls follow the column order.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref this._sptimeractionnum, Columns.SPTIMERACTIONNUM);
                objectMapper.MapColumn(ref this._sptimeractionname, Columns.SPTIMERACTIONNAME);
                objectMapper.MapColumn(ref this._parenttype, Columns.PARENTTYPE);
                objectMapper.MapColumn(ref this._parentnum, Columns.PARENTNUM);
                objectMapper.MapColumn(ref this._actiontype, Columns.ACTIONTYPE);
                objectMapper.MapColumn(ref this._displayorder, Columns.DISPLAYORDER);
                objectMapper.MapColumn(ref this._active, Columns.ACTIVE);
                objectMapper.MapColumn(ref this._obblobnum, Columns.OBBLOBNUM);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. A new record with sptimeractionnum 0 gets a generated
            // number, while a record loaded with or set to 7 keeps 7. The key comes from
            // LegacyKeys.SPTimerActionNum rather than the entry sptimer uses, and it is assigned
            // through the property setter.
            if (this.sptimeractionnum == 0L)
            {
                this.sptimeractionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SPTimerActionNum);
            }
        }

        public override bool UseNonStandardKeyGeneration =>
            false;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef()
        {
            // Positions 0 to 7 are what the following lines index into. actiontype sits at 4, so
            // displayorder, active and obblobnum are at 5, 6 and 7, one place later than in
            // sptimer.
            ColumnDefinition[] columnDefinitionArray1 = new ColumnDefinition[] { new ColumnDefinition("sptimeractionnum", DataType.kInteger), new ColumnDefinition("sptimeractionname", DataType.kChar, 100L), new ColumnDefinition("parenttype", DataType.kInteger), new ColumnDefinition("parentnum", DataType.kInteger), new ColumnDefinition("actiontype", DataType.kInteger), new ColumnDefinition("displayorder", DataType.kInteger), new ColumnDefinition("active", DataType.kInteger), new ColumnDefinition("obblobnum", DataType.kInteger) };
            // Property must equal the private field name exactly.
            columnDefinitionArray1[0].Property = "_sptimeractionnum";
            // Column 0 is the only primary column and the only one with a nonzero MaxNumKey.
            columnDefinitionArray1[0].IsPrimary = true;
            columnDefinitionArray1[0].IsIdentity = false;
            columnDefinitionArray1[0].MaxNumKey = 0x511L;
            columnDefinitionArray1[1].Property = "_sptimeractionname";
            columnDefinitionArray1[1].IsPrimary = false;
            columnDefinitionArray1[1].IsIdentity = false;
            columnDefinitionArray1[1].MaxNumKey = 0L;
            columnDefinitionArray1[2].Property = "_parenttype";
            columnDefinitionArray1[2].IsPrimary = false;
            columnDefinitionArray1[2].IsIdentity = false;
            columnDefinitionArray1[2].MaxNumKey = 0L;
            columnDefinitionArray1[3].Property = "_parentnum";
            columnDefinitionArray1[3].IsPrimary = false;
            columnDefinitionArray1[3].IsIdentity = false;
            columnDefinitionArray1[3].MaxNumKey = 0L;
            // actiontype gets the same settings as the other data columns: not primary, not
            // identity, and no MaxNumKey.
            columnDefinitionArray1[4].Property = "_actiontype";
            columnDefinitionArray1[4].IsPrimary = false;
            columnDefinitionArray1[4].IsIdentity = false;
            columnDefinitionArray1[4].MaxNumKey = 0L;
            columnDefinitionArray1[5].Property = "_displayorder";
            columnDefinitionArray1[5].IsPrimary = false;
            columnDefinitionArray1[5].IsIdentity = false;
            columnDefinitionArray1[5].MaxNumKey = 0L;
            columnDefinitionArray1[6].Property = "_active";
            columnDefinitionArray1[6].IsPrimary = false;
            columnDefinitionArray1[6].IsIdentity = false;
            columnDefinitionArray1[6].MaxNumKey = 0L;
            columnDefinitionArray1[7].Property = "_obblobnum";
            columnDefinitionArray1[7].IsPrimary = false;
            columnDefinitionArray1[7].IsIdentity = false;
            columnDefinitionArray1[7].MaxNumKey = 0L;
            // A single-column unique index on the key, so the index refuses duplicate
            // sptimeractionnum values.
            IndexDefinition[] indexDefinitionArray1 = new IndexDefinition[] { new IndexDefinition("sptimeraction1", new ColumnDefinition[] { columnDefinitionArray1[0] }, DbSpace.dranerel) };
            indexDefinitionArray1[0].IsUnique = true;
            // The DbSpace and the space name string passed here are the same ones used by every
            // other table in this namespace.
            return new TableDefinition("sptimeraction", columnDefinitionArray1, indexDefinitionArray1, DbSpace.dranerel, typeof(FenteLor.sptimeraction), "dranerel");
        }
    }
}
