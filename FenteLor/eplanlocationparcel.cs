/*
 * Maps a table row of a location number and a parcel identifier (up to 30 characters) onto a
 * serializable data object. A static table definition, built once when the type initializes,
 * supplies column metadata, two single-column indexes and the typed column handles in Columns.
 * Property setters route through the base class's setFieldIfDifferent with the column name, while
 * the column builder binds the backing fields directly for row mapping.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.IO;
    [Serializable]
    public sealed class eplanlocationparcel : DataObject
    {
        private long _eplocationnum;
        private string _epparcelidentifier = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Columns reads this field when its own statics are created, so initTableDef must finish
        /// first; type initialization order guarantees that.
        /// </summary>
        [NonSerialized]
        private static readonly TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long eplocationnum
        {
            get
            {
                return _eplocationnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _eplocationnum, value, "eplocationnum");
            }
        }

        public string epparcelidentifier
        {
            get
            {
                return _epparcelidentifier;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _epparcelidentifier, value, "epparcelidentifier");
            }
        }

        /// <summary>
        /// Lazily caches the class name, which matches the table name passed to TableDefinition in
        /// initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(eplanlocationparcel).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are passed by reference, so the mapper reads and writes them without going
            // through the property setters.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref this._eplocationnum, eplanlocationparcel.Columns.EPLOCATIONNUM);
                objectMapper.MapColumn(ref this._epparcelidentifier, eplanlocationparcel.Columns.EPPARCELIDENTIFIER);
            });
        }

        public eplanlocationparcel()
        {
        }

        /// <summary>
        /// Assigns no key; neither column is marked primary or identity.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        internal static TableDefinition initTableDef()
        {
            // Index definitions below pick columns by position, so reordering this array changes
            // which column each index covers. Property strings must name the backing fields.
            ColumnDefinition[] columns = new ColumnDefinition[] { 
                new ColumnDefinition("eplocationnum", DataType.Integer) { 
                    Property = "_eplocationnum",
                    IsPrimary = false,
                    IsIdentity = false
                }, new ColumnDefinition("epparcelidentifier", DataType.Char, 30L) { 
                    Property = "_epparcelidentifier",
                    IsPrimary = false,
                    IsIdentity = false
                } };
            return new TableDefinition("eplanlocationparcel", columns, new IndexDefinition[] {
                new IndexDefinition("eplanlocationparcel1", new ColumnDefinition[] { columns[0] }, DbSpace.Default),
                new IndexDefinition("eplanlocationparcel2", new ColumnDefinition[] { columns[1] }, DbSpace.Default) }, DbSpace.Default, typeof(eplanlocationparcel), "dranerel");
        }

        public override bool UseNonStandardKeyGeneration =>
            false;

        /// <summary>
        /// Constant copies of the column names used in initTableDef and Columns; keep all three in
        /// step.
        /// </summary>
        public static class ColumnNames
        {
            public const string EPLOCATIONNUM = "eplocationnum";
            public const string EPPARCELIDENTIFIER = "epparcelidentifier";
        }

        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn EPLOCATIONNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("eplocationnum", eplanlocationparcel._tableDef);
            public static readonly Meldanix.Data.CharColumn EPPARCELIDENTIFIER = DatabaseColumn.Create<Meldanix.Data.CharColumn>("epparcelidentifier", eplanlocationparcel._tableDef);
            /// <summary>
            /// Groups both typed columns in the same order as the table definition.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EPLOCATIONNUM, EPPARCELIDENTIFIER });
        }
    }
}
