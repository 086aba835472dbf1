/*
 * Maps eplanorg, a two-column table of organization numbers and names. The shared TableDefinition
 * from initTableDef backs both GetTableDefinition and the typed Columns handles. Loads fill the
 * fields through the map action, and setters route through setFieldIfDifferent. New rows rely on
 * SetMaxnumKey or the caller to give eporgnum a nonzero value before insert, since the unique key
 * index allows one row per number.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.IO;
    /// <summary>
    /// Maps one row of eplanorg, an organization with a number and a name of up to 100 characters.
    /// </summary>
    [Serializable]
    public sealed class eplanorg : DataObject
    {
        /// <summary>
        /// Zero marks an organization that has not yet been given a number.
        /// </summary>
        private long _eporgnum;
        /// <summary>
        /// Starts at the library default string, so an organization saved without a name stores
        /// that default.
        /// </summary>
        private string _eporgname = Common.Default.ONBASE_DEFAULT_STRING;
        [NonSerialized]
        private static readonly TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long eporgnum
        {
            get
            {
                return _eporgnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _eporgnum, value, "eporgnum");
            }
        }

        public string eporgname
        {
            get
            {
                return _eporgname;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _eporgname, value, "eporgname");
            }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(eplanorg).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Loads write both columns straight into the backing fields by reference.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref this._eporgnum, eplanorg.Columns.EPORGNUM);
                objectMapper.MapColumn(ref this._eporgname, eplanorg.Columns.EPORGNAME);
            });
        }

        public eplanorg()
        {
        }

        /// <summary>
        /// The key is drawn for the data source named by dataSourceName, which is passed unchanged
        /// to KeyGenerator.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means unassigned; any other value is left alone so existing keys survive a
            // repeated call.
            if (eporgnum == 0L)
            {
                // Draws from the EPOrgNum legacy counter that pairs with the MaxNumKey set on
                // eporgnum.
                eporgnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EPOrgNum);
            }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[] { 
                new ColumnDefinition("eporgnum", DataType.Integer) { 
                    // Names _eporgnum as the backing field, the same field that the map action
                    // writes on load.
                    Property = "_eporgnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0x2db
                }, new ColumnDefinition("eporgname", DataType.Char, 100L) { 
                    Property = "_eporgname",
                    IsPrimary = false,
                    IsIdentity = false
                } };
            // Only the key is indexed and unique; organization names are not unique in the schema.
            return new TableDefinition("eplanorg", columns, new IndexDefinition[] {
                new IndexDefinition("eplanorg1", new ColumnDefinition[] { columns[0] }, DbSpace.Default) { 
                    IsUnique = true
                } }, DbSpace.Default, typeof(eplanorg), "dranerel");
        }

        public override bool UseNonStandardKeyGeneration =>
            false;

        public static class ColumnNames
        {
            public const string EPORGNUM = "eporgnum";
            public const string EPORGNAME = "eporgname";
        }

        public static class Columns
        {
            /// <summary>
            /// Handles are built by name from this class's _tableDef; eplanorgxaddress defines its
            /// own eporgnum column, and each handle is bound to its own table definition.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn EPORGNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("eporgnum", eplanorg._tableDef);
            public static readonly Meldanix.Data.CharColumn EPORGNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("eporgname", eplanorg._tableDef);
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EPORGNUM, EPORGNAME });
        }
    }
}
