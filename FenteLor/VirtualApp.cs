/*
 * Maps the virtualapp table onto a DataObject with a long key, four strings and a DateTime. A
 * static TableDefinition from initTableDef lists the six columns, and the nested Columns class
 * builds typed handles over it. InitializeColumns binds each backing field by ref to its handle.
 * The string and date fields start from shared defaults in Common.Default rather than null or
 * DateTime.MinValue. Unlike the other classes here, SetMaxnumKey fills the key when it is still 0,
 * drawing a value from KeyGenerator.GenerateLegacyKey, so the object can be given a key before it
 * is saved.
 */
#pragma warning disable CS1591

namespace FenteLor {
    using Meldanix.Data;
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    
    
    [Serializable()]
    public sealed class virtualapp : DataObject 
    {
        
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private long _virtualappnum;
        
        private static string _tableName;
        
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// This is the table's sole primary-key column. It starts at 0 as a plain long, and 0 is
        /// exactly what SetMaxnumKey treats as "no key yet".
        /// </summary>
        public long virtualappnum
        {
            get
            {
                return this._virtualappnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._virtualappnum, value, "virtualappnum");
            }
        }

        /// <summary>
        /// Backed by a field initialized further down to the shared default string, so a new object
        /// never returns null here unless null is assigned.
        /// </summary>
        public string virtualappname
        {
            get
            {
                return this._virtualappname;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._virtualappname, value, "virtualappname");
            }
        }

        public string virtualappdesc
        {
            get
            {
                return this._virtualappdesc;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._virtualappdesc, value, "virtualappdesc");
            }
        }

        public string vapassword
        {
            get
            {
                return this._vapassword;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._vapassword, value, "vapassword");
            }
        }

        public string vaversion
        {
            get
            {
                return this._vaversion;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._vaversion, value, "vaversion");
            }
        }

        /// <summary>
        /// Starts at the shared default DateTime from Common.Default, not at DateTime.MinValue.
        /// </summary>
        public System.DateTime upgradedate
        {
            get
            {
                return this._upgradedate;
            }
            set
            {
                this.setFieldIfDifferent<System.DateTime>(ref this._upgradedate, value, "upgradedate");
            }
        }

        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    _tableName = typeof(virtualapp).Name;
                }

                return _tableName;
            }
        }
        
        /// <summary>
        /// The six MapColumn calls pair each backing field with the handle of the same name. A
        /// field whose type differs from its handle kind (long to IntegerColumn, string to
        /// CharColumn, DateTime to DateTimeColumn) would not bind.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._virtualappnum, Columns.VIRTUALAPPNUM);
                objectMapper.MapColumn(ref this._virtualappname, Columns.VIRTUALAPPNAME);
                objectMapper.MapColumn(ref this._virtualappdesc, Columns.VIRTUALAPPDESC);
                objectMapper.MapColumn(ref this._vapassword, Columns.VAPASSWORD);
                objectMapper.MapColumn(ref this._vaversion, Columns.VAVERSION);
                objectMapper.MapColumn(ref this._upgradedate, Columns.UPGRADEDATE);
            });
        }

        /// <summary>
        /// Worked case: a fresh object has virtualappnum 0, so the first call assigns the key that
        /// GenerateLegacyKey returns for dataSourceName and LegacyKeys.VirtualApp. If the caller
        /// has already set, say, 12, the test fails and 12 is kept. A second call after a key is
        /// assigned does nothing. The assignment goes through the property, so it takes the same
        /// setFieldIfDifferent path as any other write.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if ((this.virtualappnum == 0))
            {
                this.virtualappnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VirtualApp);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// Field initializers run on construction even though they sit below the methods, so these
        /// defaults are in place before any property is read.
        /// </summary>
        private string _virtualappname = Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _virtualappdesc = Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _vapassword = Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _vaversion = Common.Default.ONBASE_DEFAULT_STRING;
        
        private System.DateTime _upgradedate = Common.Default.ONBASE_DEFAULT_DATETIME;
        
        internal static TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] columnDefs = new Meldanix.Data.ColumnDefinition[6];
            Meldanix.Data.ColumnDefinition colDef0 = new Meldanix.Data.ColumnDefinition("virtualappnum", ((DataType)(1)));
            colDef0.Property = "_virtualappnum";
            colDef0.IsPrimary = ((bool)(true));
            colDef0.IsIdentity = ((bool)(false));
            // The key column is the only one here with a non-zero MaxNumKey, which fits
            // SetMaxnumKey being the only override in these classes that generates a key.
            colDef0.MaxNumKey = ((int)(94));
            columnDefs[0] = colDef0;
            // String columns alone pass a third size argument (50 here, 250 and 40 below), while
            // the long and DateTime columns pass none.
            Meldanix.Data.ColumnDefinition colDef1 = new Meldanix.Data.ColumnDefinition("virtualappname", ((DataType)(3)), ((long)(50)));
            colDef1.Property = "_virtualappname";
            colDef1.IsPrimary = ((bool)(false));
            colDef1.IsIdentity = ((bool)(false));
            colDef1.MaxNumKey = ((int)(0));
            columnDefs[1] = colDef1;
            Meldanix.Data.ColumnDefinition colDef2 = new Meldanix.Data.ColumnDefinition("virtualappdesc", ((DataType)(3)), ((long)(250)));
            colDef2.Property = "_virtualappdesc";
            colDef2.IsPrimary = ((bool)(false));
            colDef2.IsIdentity = ((bool)(false));
            colDef2.MaxNumKey = ((int)(0));
            columnDefs[2] = colDef2;
            Meldanix.Data.ColumnDefinition colDef3 = new Meldanix.Data.ColumnDefinition("vapassword", ((DataType)(3)), ((long)(40)));
            colDef3.Property = "_vapassword";
            colDef3.IsPrimary = ((bool)(false));
            colDef3.IsIdentity = ((bool)(false));
            colDef3.MaxNumKey = ((int)(0));
            columnDefs[3] = colDef3;
            Meldanix.Data.ColumnDefinition colDef4 = new Meldanix.Data.ColumnDefinition("vaversion", ((DataType)(3)), ((long)(50)));
            colDef4.Property = "_vaversion";
            colDef4.IsPrimary = ((bool)(false));
            colDef4.IsIdentity = ((bool)(false));
            colDef4.MaxNumKey = ((int)(0));
            columnDefs[4] = colDef4;
            Meldanix.Data.ColumnDefinition colDef5 = new Meldanix.Data.ColumnDefinition("upgradedate", ((DataType)(5)));
            colDef5.Property = "_upgradedate";
            colDef5.IsPrimary = ((bool)(false));
            colDef5.IsIdentity = ((bool)(false));
            colDef5.MaxNumKey = ((int)(0));
            columnDefs[5] = colDef5;
            // The name "virtualapp" given here is separate from TableName, which is derived from
            // the class name; they match only while the class keeps its name.
            return new Meldanix.Data.TableDefinition("virtualapp", columnDefs, new Meldanix.Data.IndexDefinition[0], ((Meldanix.Data.DbSpace)(8)), typeof(FenteLor.virtualapp), "dranerel");
        }
        
        public static class Columns
        {
            /// <summary>
            /// Each handle's kind lines up with its backing field: IntegerColumn for the long key,
            /// CharColumn for the four strings, DateTimeColumn for upgradedate.
            /// </summary>
            public static readonly IntegerColumn VIRTUALAPPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("virtualappnum", _tableDef);

            public static readonly CharColumn VIRTUALAPPNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("virtualappname", _tableDef);

            public static readonly CharColumn VIRTUALAPPDESC = Meldanix.Data.DatabaseColumn.Create<CharColumn>("virtualappdesc", _tableDef);

            public static readonly CharColumn VAPASSWORD = Meldanix.Data.DatabaseColumn.Create<CharColumn>("vapassword", _tableDef);

            public static readonly CharColumn VAVERSION = Meldanix.Data.DatabaseColumn.Create<CharColumn>("vaversion", _tableDef);

            public static readonly DateTimeColumn UPGRADEDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("upgradedate", _tableDef);

            /// <summary>
            /// All must follow the six handles it lists, since static initializers run in text
            /// order and earlier placement would capture nulls.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { VIRTUALAPPNUM, VIRTUALAPPNAME, VIRTUALAPPDESC, VAPASSWORD, VAVERSION, UPGRADEDATE });
        }

        /// <summary>
        /// Constant copies of the six column names, usable where a compile-time constant is
        /// required.
        /// </summary>
        public static class ColumnNames
        {
            public const string VIRTUALAPPNUM = "virtualappnum";

            public const string VIRTUALAPPNAME = "virtualappname";

            public const string VIRTUALAPPDESC = "virtualappdesc";

            public const string VAPASSWORD = "vapassword";

            public const string VAVERSION = "vaversion";

            public const string UPGRADEDATE = "upgradedate";
        }
    }
}
