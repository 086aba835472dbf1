/*
 * Maps eplanlogaction, a table of rows that each have a name, a type, a subtype and a hide value,
 * all but the name stored as integers. The schema is built once in initTableDef and shared through
 * GetTableDefinition and the nested Columns handles. Loads copy values into the backing fields
 * through the map action, and setters send changes through setFieldIfDifferent. Before it is
 * saved, a new row needs a nonzero eplogactionnum, set either by the caller or by SetMaxnumKey,
 * and its epactionname must differ from every existing row's because of the unique name index.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.IO;
    /// <summary>
    /// Maps one row of eplanlogaction, the catalogue of actions that eplanlog.logaction can refer
    /// to.
    /// </summary>
    [Serializable]
    public sealed class eplanlogaction : DataObject
    {
        /// <summary>
        /// Zero until a key is assigned; SetMaxnumKey fills it only while it is still zero.
        /// </summary>
        private long _eplogactionnum;
        /// <summary>
        /// Limited to 100 characters by its column definition and kept unique by eplanlogaction2,
        /// so two rows both left at the library default string would also clash.
        /// </summary>
        private string _epactionname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _eplogactiontype;
        private long _epsubactiontype;
        /// <summary>
        /// Stored as an integer; the class gives no meaning to particular values.
        /// </summary>
        private long _hide;
        [NonSerialized]
        private static readonly TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        /// <summary>
        /// Returns the shared definition that initTableDef built during type initialization.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long eplogactionnum
        {
            get
            {
                return _eplogactionnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _eplogactionnum, value, "eplogactionnum");
            }
        }

        public string epactionname
        {
            get
            {
                return _epactionname;
            }
            set
            {
                // The unique name index also covers updates: changing this to another row's name
                // is refused by the database, not by this setter.
                base.setFieldIfDifferent<string>(ref _epactionname, value, "epactionname");
            }
        }

        public long eplogactiontype
        {
            get
            {
                return _eplogactiontype;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _eplogactiontype, value, "eplogactiontype");
            }
        }

        public long epsubactiontype
        {
            get
            {
                return _epsubactiontype;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _epsubactiontype, value, "epsubactiontype");
            }
        }

        public long hide
        {
            get
            {
                return _hide;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _hide, value, "hide");
            }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(eplanlogaction).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers the load mapping; a column left out of the five MapColumn calls would keep its
        /// initializer value after a load.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref this._eplogactionnum, eplanlogaction.Columns.EPLOGACTIONNUM);
                objectMapper.MapColumn(ref this._epactionname, eplanlogaction.Columns.EPACTIONNAME);
                objectMapper.MapColumn(ref this._eplogactiontype, eplanlogaction.Columns.EPLOGACTIONTYPE);
                objectMapper.MapColumn(ref this._epsubactiontype, eplanlogaction.Columns.EPSUBACTIONTYPE);
                objectMapper.MapColumn(ref this._hide, eplanlogaction.Columns.HIDE);
            });
        }

        /// <summary>
        /// Leaves the key at zero and the name at the library default string, so SetMaxnumKey and a
        /// distinct name are still needed before insert.
        /// </summary>
        public eplanlogaction()
        {
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // A nonzero number is kept as given, so catalogue rows can be seeded with fixed
            // numbers and only new rows draw from the counter.
            if (eplogactionnum == 0L)
            {
                // Uses the EpLogActionNum legacy counter, matching MaxNumKey 1405 on the key
                // column.
                eplogactionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EpLogActionNum);
            }
        }

        /// <summary>
        /// The indexes below select columns[0] and columns[1] by position, so reordering this array
        /// would change which columns are indexed and made unique.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[] { 
                new ColumnDefinition("eplogactionnum", DataType.Integer) { 
                    // Not an identity column; the key comes only from SetMaxnumKey or the caller.
                    Property = "_eplogactionnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 1405
                }, new ColumnDefinition("epactionname", DataType.Char, 100L) { 
                    Property = "_epactionname",
                    IsPrimary = false,
                    IsIdentity = false
                }, new ColumnDefinition("eplogactiontype", DataType.Integer) { 
                    Property = "_eplogactiontype",
                    IsPrimary = false,
                    IsIdentity = false
                }, new ColumnDefinition("epsubactiontype", DataType.Integer) { 
                    Property = "_epsubactiontype",
                    IsPrimary = false,
                    IsIdentity = false
                }, new ColumnDefinition("hide", DataType.Integer) { 
                    Property = "_hide",
                    IsPrimary = false,
                    IsIdentity = false
                } };
            // Both indexes are unique: besides the key, no two actions may share an epactionname,
            // so inserting a duplicate name fails in the database rather than here.
            return new TableDefinition("eplanlogaction", columns, new IndexDefinition[] {
                new IndexDefinition("eplanlogaction1", new ColumnDefinition[] { columns[0] }, DbSpace.Cooked) { 
                    IsUnique = true
                }, new IndexDefinition("eplanlogaction2", new ColumnDefinition[] { columns[1] }, DbSpace.Cooked) { 
                    IsUnique = true
                } }, DbSpace.Cooked, typeof(eplanlogaction), "dranerel");
        }

        public override bool UseNonStandardKeyGeneration =>
            false;

        /// <summary>
        /// Compile-time copies of the column names; they repeat the strings used in initTableDef
        /// and Columns.
        /// </summary>
        public static class ColumnNames
        {
            public const string EPLOGACTIONNUM = "eplogactionnum";
            public const string EPACTIONNAME = "epactionname";
            public const string EPLOGACTIONTYPE = "eplogactiontype";
            public const string EPSUBACTIONTYPE = "epsubactiontype";
            public const string HIDE = "hide";
        }

        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn EPLOGACTIONNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("eplogactionnum", eplanlogaction._tableDef);
            public static readonly Meldanix.Data.CharColumn EPACTIONNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("epactionname", eplanlogaction._tableDef);
            public static readonly Meldanix.Data.IntegerColumn EPLOGACTIONTYPE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("eplogactiontype", eplanlogaction._tableDef);
            public static readonly Meldanix.Data.IntegerColumn EPSUBACTIONTYPE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("epsubactiontype", eplanlogaction._tableDef);
            public static readonly Meldanix.Data.IntegerColumn HIDE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("hide", eplanlogaction._tableDef);
            /// <summary>
            /// All gathers the five handles in column order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EPLOGACTIONNUM, EPACTIONNAME, EPLOGACTIONTYPE, EPSUBACTIONTYPE, HIDE });
        }
    }
}
