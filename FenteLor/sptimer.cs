/*
 * Defines the sptimer table of seven columns and binds each one to a field of a serializable
 * DataObject: a numeric key, a name, parent type and number, display order, active and obblobnum.
 * initTableDef builds the definition once. The Columns handles and the InitializeColumns mapping
 * reuse it and must list the same columns in the same order. SetMaxnumKey fills in sptimernum from
 * the legacy key generator while it is still 0. The key column has a unique single-column index.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using FenteLor.Common;
    using System;

    [Serializable]
    public sealed class sptimer : DataObject
    {
        /// <summary>
        /// Each handle reads _tableDef, which forces the outer type's static initializer, so the
        /// definition exists before any handle is created. Moving these fields into sptimer above
        /// _tableDef would let them see null.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn SPTIMERNUM = DatabaseColumn.Create<IntegerColumn>("sptimernum", _tableDef);
            public static readonly CharColumn SPTIMERNAME = DatabaseColumn.Create<CharColumn>("sptimername", _tableDef);
            public static readonly IntegerColumn PARENTTYPE = DatabaseColumn.Create<IntegerColumn>("parenttype", _tableDef);
            public static readonly IntegerColumn PARENTNUM = DatabaseColumn.Create<IntegerColumn>("parentnum", _tableDef);
            public static readonly IntegerColumn DISPLAYORDER = DatabaseColumn.Create<IntegerColumn>("displayorder"
                , _tableDef);
            public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>("active", _tableDef);
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            /// <summary>
            /// All lists the columns in the same order as initTableDef and the mapping delegate.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SPTIMERNUM, SPTIMERNAME, PARENTTYPE, PARENTNUM, DISPLAYORDER, ACTIVE, OBBLOBNUM });
        }

        public static class ColumnNames
        {
            public const string SPTIMERNUM = "sptimernum";
            public const string SPTIMERNAME = "sptimername";
            public const string PARENTTYPE = "parenttype";
            public const string PARENTNUM = "parentnum";
            public const string DISPLAYORDER = "displayorder";
            public const string ACTIVE = "active";
            public const string OBBLOBNUM = "obblobnum";
        }

        private long _sptimernum;
        /// <summary>
        /// String fields start from the shared Default constant rather than null. The other fields
        /// start at 0, which SetMaxnumKey reads as an unassigned key for _sptimernum.
        /// </summary>
        private string _sptimername = Default.ONBASE_DEFAULT_STRING;
        private long _parenttype;
        private long _parentnum;
        private long _displayorder;
        private long _active;
        private long _obblobnum;
        private static string _tableName;
        protected internal override TableDefinition GetTableDefinition() => 
            _tableDef;

        public long sptimernum
        {
            get => 
                this._sptimernum;
            // Every setter passes the column name from ColumnNames to the base helper instead of
            // writing the field itself. A renamed column must be changed here too.
            set => 
                base.setFieldIfDifferent<long>(ref this._sptimernum, value, "sptimernum");
        }

        public string sptimername
        {
            get => 
                this._sptimername;
            set => 
                base.setFieldIfDifferent<string>(ref this._sptimername, value, "sptimername");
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
                // Not locked. Two threads reading it first at the same time both store the same
                // type name, "sptimer", which matches the table name in initTableDef.
                if (!(_tableName == null))
                {
                    return _tableName;
                }
                _tableName = typeof(FenteLor.sptimer).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are handed over by ref so the mapper can fill or read them directly, without
            // going through the property setters.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref this._sptimernum, Columns.SPTIMERNUM);
                objectMapper.MapColumn(ref this._sptimername, Columns.SPTIMERNAME);
                objectMapper.MapColumn(ref this._parenttype, Columns.PARENTTYPE);
                objectMapper.MapColumn(ref this._parentnum, Columns.PARENTNUM);
                objectMapper.MapColumn(ref this._displayorder, Columns.DISPLAYORDER);
                objectMapper.MapColumn(ref this._active, Columns.ACTIVE);
                objectMapper.MapColumn(ref this._obblobnum, Columns.OBBLOBNUM);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // 0 means no key yet. A record built with sptimernum 0 gets a generated number, while
            // one given 42 keeps 42. The assignment uses the property, so it also goes through
            // setFieldIfDifferent.
            if (this.sptimernum == 0L)
            {
                this.sptimernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SPTimerNum);
            }
        }

        public override bool UseNonStandardKeyGeneration =>
            false;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef()
        {
            // Array positions 0 to 6 are what the later Property, IsPrimary and index lines
            // address. Inserting a column means shifting every index below it.
            ColumnDefinition[] columnDefinitionArray1 = new ColumnDefinition[] { new ColumnDefinition("sptimernum", DataType.kInteger), new ColumnDefinition("sptimername", DataType.kChar, 100L), new ColumnDefinition("parenttype", DataType.kInteger), new ColumnDefinition("parentnum", DataType.kInteger), new ColumnDefinition("displayorder", DataType.kInteger), new ColumnDefinition("active", DataType.kInteger), new ColumnDefinition("obblobnum", DataType.kInteger) };
            // Property holds the private backing field's name and must stay equal to it if
            // _sptimernum is renamed.
            columnDefinitionArray1[0].Property = "_sptimernum";
            // Only column 0 is primary, and only it carries a nonzero MaxNumKey. The rest are
            // plain data columns.
            columnDefinitionArray1[0].IsPrimary = true;
            columnDefinitionArray1[0].IsIdentity = false;
            columnDefinitionArray1[0].MaxNumKey = 0x510L;
            columnDefinitionArray1[1].Property = "_sptimername";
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
            columnDefinitionArray1[4].Property = "_displayorder";
            columnDefinitionArray1[4].IsPrimary = false;
            columnDefinitionArray1[4].IsIdentity = false;
            columnDefinitionArray1[4].MaxNumKey = 0L;
            columnDefinitionArray1[5].Property = "_active";
            columnDefinitionArray1[5].IsPrimary = false;
            columnDefinitionArray1[5].IsIdentity = false;
            columnDefinitionArray1[5].MaxNumKey = 0L;
            columnDefinitionArray1[6].Property = "_obblobnum";
            columnDefinitionArray1[6].IsPrimary = false;
            columnDefinitionArray1[6].IsIdentity = false;
            columnDefinitionArray1[6].MaxNumKey = 0L;
            // The index covers only the primary key and is marked unique, so the index refuses a
            // second row with the same sptimernum.
            IndexDefinition[] indexDefinitionArray1 = new IndexDefinition[] { new IndexDefinition("sptimer1", new ColumnDefinition[] { columnDefinitionArray1[0] }, DbSpace.dranerel) };
            indexDefinitionArray1[0].IsUnique = true;
            return new TableDefinition("sptimer", columnDefinitionArray1, indexDefinitionArray1, DbSpace.dranerel, typeof(FenteLor.sptimer), "dranerel");
        }
    }
}
