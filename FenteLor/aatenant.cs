/*
 * Maps one row of the aatenant table onto a DataObject with seventeen columns: nine long values,
 * six text values and two dates. Each property setter writes its backing field through
 * setFieldIfDifferent. InitializeColumns binds the same fields by reference to the typed columns
 * in Columns, and initTableDef records their types, text lengths, the primary key and two unique
 * indexes. The layout follows the same pattern as aamasteraudit, so a column change must be
 * repeated in the property, the backing field, Columns and All, the map action, ColumnNames,
 * initTableDef and, for text and date fields, the constructor.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class aatenant : DataObject
     {
        /// <summary>
        /// Hands back the static _tableDef built by initTableDef, which all instances share.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary key and the target of SetMaxnumKey; zero means not yet assigned, because the
        /// constructor leaves it at the long default.
        /// </summary>
        public long aatenantnum {
            get { return this._aatenantnum; } 
            set { base.setFieldIfDifferent(ref this._aatenantnum, value, "aatenantnum"); }
        }

        /// <summary>
        /// Together with tenantname this forms the unique index aatenant2, so one aacustomernum
        /// value cannot appear twice with the same tenantname.
        /// </summary>
        public long aacustomernum {
            get { return this._aacustomernum; } 
            set { base.setFieldIfDifferent(ref this._aacustomernum, value, "aacustomernum"); }
        }

        /// <summary>
        /// Declared as a 50-character text column in initTableDef; like the other text fields, the
        /// constructor seeds it with ONBASE_DEFAULT_STRING instead of leaving it null.
        /// </summary>
        public string installid {
            get { return this._installid; } 
            set { base.setFieldIfDifferent(ref this._installid, value, "installid"); }
        }

        /// <summary>
        /// Limited to 60 characters and unique per aacustomernum through aatenant2, so two rows
        /// with the same aacustomernum need different names; it is position 3 in the index column
        /// array.
        /// </summary>
        public string tenantname {
            get { return this._tenantname; } 
            set { base.setFieldIfDifferent(ref this._tenantname, value, "tenantname"); }
        }

        /// <summary>
        /// systemtype, environmenttype and dbprovidertype are plain long values; nothing in this
        /// class restricts their range, and they start at zero.
        /// </summary>
        public long systemtype {
            get { return this._systemtype; } 
            set { base.setFieldIfDifferent(ref this._systemtype, value, "systemtype"); }
        }

        public long environmenttype {
            get { return this._environmenttype; } 
            set { base.setFieldIfDifferent(ref this._environmenttype, value, "environmenttype"); }
        }

        public long dbprovidertype {
            get { return this._dbprovidertype; } 
            set { base.setFieldIfDifferent(ref this._dbprovidertype, value, "dbprovidertype"); }
        }

        /// <summary>
        /// dbproviderversion, dbinstancename and dbdatabasename are each declared as 255-character
        /// text columns.
        /// </summary>
        public string dbproviderversion {
            get { return this._dbproviderversion; } 
            set { base.setFieldIfDifferent(ref this._dbproviderversion, value, "dbproviderversion"); }
        }

        public long dbaahostnum {
            get { return this._dbaahostnum; } 
            set { base.setFieldIfDifferent(ref this._dbaahostnum, value, "dbaahostnum"); }
        }

        public string dbinstancename {
            get { return this._dbinstancename; } 
            set { base.setFieldIfDifferent(ref this._dbinstancename, value, "dbinstancename"); }
        }

        public string dbdatabasename {
            get { return this._dbdatabasename; } 
            set { base.setFieldIfDifferent(ref this._dbdatabasename, value, "dbdatabasename"); }
        }

        /// <summary>
        /// Stored as a long integer column like the other numeric fields, with no range check in
        /// this class.
        /// </summary>
        public long dbport {
            get { return this._dbport; } 
            set { base.setFieldIfDifferent(ref this._dbport, value, "dbport"); }
        }

        /// <summary>
        /// Only 8 characters wide in initTableDef, much narrower than dbproviderversion.
        /// </summary>
        public string dbversion {
            get { return this._dbversion; } 
            set { base.setFieldIfDifferent(ref this._dbversion, value, "dbversion"); }
        }

        /// <summary>
        /// firstdeployed and effectivefrom both start at ONBASE_DEFAULT_DATETIME, set by the
        /// constructor, rather than at DateTime's own default.
        /// </summary>
        public DateTime firstdeployed {
            get { return this._firstdeployed; } 
            set { base.setFieldIfDifferent(ref this._firstdeployed, value, "firstdeployed"); }
        }

        /// <summary>
        /// A long column with no index and no relation defined in this class; it starts at zero.
        /// </summary>
        public long parentaatenantnum {
            get { return this._parentaatenantnum; } 
            set { base.setFieldIfDifferent(ref this._parentaatenantnum, value, "parentaatenantnum"); }
        }

        public DateTime effectivefrom {
            get { return this._effectivefrom; } 
            set { base.setFieldIfDifferent(ref this._effectivefrom, value, "effectivefrom"); }
        }

        public long flags {
            get { return this._flags; } 
            set { base.setFieldIfDifferent(ref this._flags, value, "flags"); }
        }

            /// <summary>
            /// Each backing field is passed by ref both in its setter and in the map action, so
            /// these fields hold the only copy of the row's values in the object.
            /// </summary>
            private long _aatenantnum;
            private long _aacustomernum;
            private string _installid;
            private string _tenantname;
            private long _systemtype;
            private long _environmenttype;
            private long _dbprovidertype;
            private string _dbproviderversion;
            private long _dbaahostnum;
            private string _dbinstancename;
            private string _dbdatabasename;
            private long _dbport;
            private string _dbversion;
            private DateTime _firstdeployed;
            private long _parentaatenantnum;
            private DateTime _effectivefrom;
            private long _flags;

        private static string _tableName;
        /// <summary>
        /// Lazily caches the type name, which equals the table name given to TableDefinition;
        /// renaming the class would change this value but not that literal.
        /// </summary>
        public static string TableName => _tableName ?? (_tableName = typeof(aatenant).Name);


        public static class Columns
        {
            public static readonly IntegerColumn AATENANTNUM = DatabaseColumn.Create<IntegerColumn>("aatenantnum", _tableDef);
            public static readonly IntegerColumn AACUSTOMERNUM = DatabaseColumn.Create<IntegerColumn>("aacustomernum", _tableDef);
            public static readonly CharColumn INSTALLID = DatabaseColumn.Create<CharColumn>("installid", _tableDef);
            public static readonly CharColumn TENANTNAME = DatabaseColumn.Create<CharColumn>("tenantname", _tableDef);
            public static readonly IntegerColumn SYSTEMTYPE = DatabaseColumn.Create<IntegerColumn>("systemtype", _tableDef);
            public static readonly IntegerColumn ENVIRONMENTTYPE = DatabaseColumn.Create<IntegerColumn>("environmenttype", _tableDef);
            public static readonly IntegerColumn DBPROVIDERTYPE = DatabaseColumn.Create<IntegerColumn>("dbprovidertype", _tableDef);
            public static readonly CharColumn DBPROVIDERVERSION = DatabaseColumn.Create<CharColumn>("dbproviderversion", _tableDef);
            public static readonly IntegerColumn DBAAHOSTNUM = DatabaseColumn.Create<IntegerColumn>("dbaahostnum", _tableDef);
            public static readonly CharColumn DBINSTANCENAME = DatabaseColumn.Create<CharColumn>("dbinstancename", _tableDef);
            public static readonly CharColumn DBDATABASENAME = DatabaseColumn.Create<CharColumn>("dbdatabasename", _tableDef);
            public static readonly IntegerColumn DBPORT = DatabaseColumn.Create<IntegerColumn>("dbport", _tableDef);
            public static readonly CharColumn DBVERSION = DatabaseColumn.Create<CharColumn>("dbversion", _tableDef);
            public static readonly DateTimeColumn FIRSTDEPLOYED = DatabaseColumn.Create<DateTimeColumn>("firstdeployed", _tableDef);
            public static readonly IntegerColumn PARENTAATENANTNUM = DatabaseColumn.Create<IntegerColumn>("parentaatenantnum", _tableDef);
            public static readonly DateTimeColumn EFFECTIVEFROM = DatabaseColumn.Create<DateTimeColumn>("effectivefrom", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the seventeen columns in the same order as initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AATENANTNUM, AACUSTOMERNUM, INSTALLID, TENANTNAME, SYSTEMTYPE, ENVIRONMENTTYPE, DBPROVIDERTYPE, DBPROVIDERVERSION, DBAAHOSTNUM, DBINSTANCENAME, DBDATABASENAME, DBPORT, DBVERSION, FIRSTDEPLOYED, PARENTAATENANTNUM, EFFECTIVEFROM, FLAGS });
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each column needs its own MapColumn line pairing the backing field with its Columns
            // entry, in the same order as the column definitions.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._aatenantnum, Columns.AATENANTNUM);
                objectMapper.MapColumn(ref this._aacustomernum, Columns.AACUSTOMERNUM);
                objectMapper.MapColumn(ref this._installid, Columns.INSTALLID);
                objectMapper.MapColumn(ref this._tenantname, Columns.TENANTNAME);
                objectMapper.MapColumn(ref this._systemtype, Columns.SYSTEMTYPE);
                objectMapper.MapColumn(ref this._environmenttype, Columns.ENVIRONMENTTYPE);
                objectMapper.MapColumn(ref this._dbprovidertype, Columns.DBPROVIDERTYPE);
                objectMapper.MapColumn(ref this._dbproviderversion, Columns.DBPROVIDERVERSION);
                objectMapper.MapColumn(ref this._dbaahostnum, Columns.DBAAHOSTNUM);
                objectMapper.MapColumn(ref this._dbinstancename, Columns.DBINSTANCENAME);
                objectMapper.MapColumn(ref this._dbdatabasename, Columns.DBDATABASENAME);
                objectMapper.MapColumn(ref this._dbport, Columns.DBPORT);
                objectMapper.MapColumn(ref this._dbversion, Columns.DBVERSION);
                objectMapper.MapColumn(ref this._firstdeployed, Columns.FIRSTDEPLOYED);
                objectMapper.MapColumn(ref this._parentaatenantnum, Columns.PARENTAATENANTNUM);
                objectMapper.MapColumn(ref this._effectivefrom, Columns.EFFECTIVEFROM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time constants spelling each column name; they match the literals in the
            /// setters, Columns and initTableDef.
            /// </summary>
            public const string AATENANTNUM = "aatenantnum";
            public const string AACUSTOMERNUM = "aacustomernum";
            public const string INSTALLID = "installid";
            public const string TENANTNAME = "tenantname";
            public const string SYSTEMTYPE = "systemtype";
            public const string ENVIRONMENTTYPE = "environmenttype";
            public const string DBPROVIDERTYPE = "dbprovidertype";
            public const string DBPROVIDERVERSION = "dbproviderversion";
            public const string DBAAHOSTNUM = "dbaahostnum";
            public const string DBINSTANCENAME = "dbinstancename";
            public const string DBDATABASENAME = "dbdatabasename";
            public const string DBPORT = "dbport";
            public const string DBVERSION = "dbversion";
            public const string FIRSTDEPLOYED = "firstdeployed";
            public const string PARENTAATENANTNUM = "parentaatenantnum";
            public const string EFFECTIVEFROM = "effectivefrom";
            public const string FLAGS = "flags";
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // A zero aatenantnum is replaced by GenerateLegacyKey's value for
            // LegacyKeys.AdvancedAdminTenantNum on the given data source. A nonzero one, say 42,
            // is left as it is, so calling this again after a key is set does not change it.
            if (aatenantnum == 0L)
            {
                aatenantnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AdvancedAdminTenantNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            // Returns the constant false, the same as aamasteraudit.
            get { return false; }
        }
        internal static TableDefinition initTableDef()
                {
                    // Character columns carry their maximum length as the third constructor
                    // argument; integer and date columns take none.
                    var columnDefinitions = new[]
                    {
			            new ColumnDefinition("aatenantnum", DataType.Integer)
			            {
				            // Property holds the backing field's name as text, and only the
				            // primary key column carries a nonzero MaxNumKey.
				            Property = "_aatenantnum",
				            IsPrimary = true,
				            IsIdentity = false,
                            MaxNumKey = 1317
			            },
			            new ColumnDefinition("aacustomernum", DataType.Integer)
			            {
				            Property = "_aacustomernum",
				            IsPrimary = false,
				            IsIdentity = false,
                            MaxNumKey = 0
			            },
			            new ColumnDefinition("installid", DataType.Character, 50)
			            {
				            Property = "_installid",
				            IsPrimary = false,
				            IsIdentity = false,
                            MaxNumKey = 0
			            },
			            new ColumnDefinition("tenantname", DataType.Character, 60)
			            {
				            Property = "_tenantname",
				            IsPrimary = false,
				            IsIdentity = false,
                            MaxNumKey = 0
			            },
			            new ColumnDefinition("systemtype", DataType.Integer)
			            {
				            Property = "_systemtype",
				            IsPrimary = false,
				            IsIdentity = false,
                            MaxNumKey = 0
			            },
			            new ColumnDefinition("environmenttype", DataType.Integer)
			            {
				            Property = "_environmenttype",
				            IsPrimary = false,
				            IsIdentity = false,
                            MaxNumKey = 0
			            },
			            new ColumnDefinition("dbprovidertype", DataType.Integer)
			            {
				            Property = "_dbprovidertype",
				            IsPrimary = false,
				            IsIdentity = false,
                            MaxNumKey = 0
			            },
			            new ColumnDefinition("dbproviderversion", DataType.Character, 255)
			            {
				            Property = "_dbproviderversion",
				            IsPrimary = false,
				            IsIdentity = false,
                            MaxNumKey = 0
			            },
			            new ColumnDefinition("dbaahostnum", DataType.Integer)
			            {
				            Property = "_dbaahostnum",
				            IsPrimary = false,
				            IsIdentity = false,
                            MaxNumKey = 0
			            },
			            new ColumnDefinition("dbinstancename", DataType.Character, 255)
			            {
				            Property = "_dbinstancename",
				            IsPrimary = false,
				            IsIdentity = false,
                            MaxNumKey = 0
			            },
			            new ColumnDefinition("dbdatabasename", DataType.Character, 255)
			            {
				            Property = "_dbdatabasename",
				            IsPrimary = false,
				            IsIdentity = false,
                            MaxNumKey = 0
			            },
			            new ColumnDefinition("dbport", DataType.Integer)
			            {
				            Property = "_dbport",
				            IsPrimary = false,
				            IsIdentity = false,
                            MaxNumKey = 0
			            },
			            new ColumnDefinition("dbversion", DataType.Character, 8)
			            {
				            Property = "_dbversion",
				            IsPrimary = false,
				            IsIdentity = false,
                            MaxNumKey = 0
			            },
			            new ColumnDefinition("firstdeployed", DataType.DateTime)
			            {
				            Property = "_firstdeployed",
				            IsPrimary = false,
				            IsIdentity = false,
                            MaxNumKey = 0
			            },
			            new ColumnDefinition("parentaatenantnum", DataType.Integer)
			            {
				            Property = "_parentaatenantnum",
				            IsPrimary = false,
				            IsIdentity = false,
                            MaxNumKey = 0
			            },
			            new ColumnDefinition("effectivefrom", DataType.DateTime)
			            {
				            Property = "_effectivefrom",
				            IsPrimary = false,
				            IsIdentity = false,
                            MaxNumKey = 0
			            },
			            new ColumnDefinition("flags", DataType.Integer)
			            {
				            Property = "_flags",
				            IsPrimary = false,
				            IsIdentity = false,
                            MaxNumKey = 0
			            },
                    };
                    // Index columns are chosen by array position: aatenant1 uses 0 (aatenantnum)
                    // and is unique, and aatenant2 uses 1 (aacustomernum) and 3 (tenantname) and
                    // is also unique. Inserting a column before position 3 would move these
                    // indexes onto other columns.
                    var indexDefinitions = new[]
                    {
                        new IndexDefinition("aatenant1", new[] { columnDefinitions[0] }, DbSpace.Default){ IsUnique = true },
                        new IndexDefinition("aatenant2", new[] { columnDefinitions[1], columnDefinitions[3] }, DbSpace.Default){ IsUnique = true }
                    };

                    // Combines the table name, the column and index arrays, the default space and
                    // the mapped type into the single definition that _tableDef holds.
                    return new TableDefinition("aatenant", columnDefinitions, indexDefinitions, DbSpace.Default, typeof (aatenant), "dranerel");
                }

        /// <summary>
        /// Text fields get ONBASE_DEFAULT_STRING and date fields get ONBASE_DEFAULT_DATETIME; the
        /// nine long fields stay at zero, which includes the key that SetMaxnumKey checks.
        /// </summary>
        public aatenant()
        {
            // Initialize all Non-Nullable and default values
            this._installid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
            this._tenantname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
            this._dbproviderversion = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
            this._dbinstancename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
            this._dbdatabasename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
            this._dbversion = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
            this._firstdeployed = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
            this._effectivefrom = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        }

        // Static declaration of table definition to allow setting column references in columns class
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();
    }
}
