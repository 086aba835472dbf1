/*
 * Defines a persistable record of eighteen fields for the aatenantaudit table, together with the
 * schema the data layer needs to store it: column types and lengths, three indexes, typed column
 * handles and plain column-name constants. The schema is built once by initTableDef when the type
 * is first initialized, and every instance shares it through GetTableDefinition. Property setters
 * send changes through the inherited setFieldIfDifferent, while InitializeColumns gives the
 * builder a delegate that binds each backing field to its typed handle in Columns. Those handles
 * are created from the static table definition, so it must exist before Columns is first read, and
 * the static field initializer makes sure of that.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    
    
    [Serializable()]
    public sealed class aatenantaudit : Meldanix.Data.DataObject
    {
        /// <summary>
        /// The long fields back columns declared as DataType.Integer in initTableDef and hold 0
        /// until they are set or loaded. Their order here matches the column definitions, the
        /// MapColumn calls and Columns.All.
        /// </summary>
        private long _masterauditnum;
        private long _aatenantnum;
        private long _aacustomernum;
        /// <summary>
        /// String and DateTime fields, including firstdeployed and effectivefrom below, start from
        /// the shared defaults in FenteLor.Common.Default. A newly constructed record already holds
        /// those values before any property is set.
        /// </summary>
        private string _installid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _tenantname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _systemtype;
        private long _environmenttype;
        private long _dbprovidertype;
        private string _dbproviderversion = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _dbaahostnum;
        private string _dbinstancename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _dbdatabasename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _dbport;
        private string _dbversion = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private System.DateTime _firstdeployed = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _parentaatenantnum;
        private System.DateTime _effectivefrom = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;
        
        /// <summary>
        /// One definition per type, built by initTableDef during type initialization and handed to
        /// every instance by GetTableDefinition. Being static, it is not part of any serialized
        /// instance, so a deserialized copy uses this same object. initTableDef must not read
        /// Columns, because Columns reads this field and would see null while this initializer is
        /// still running.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Has no initializer, so it stays null until TableName is first read and fills it.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// Needs no setup: fields take the defaults declared above, and the table definition is
        /// already static.
        /// </summary>
        public aatenantaudit()
        {
        }
        
        /// <summary>
        /// Returns the single static definition, so every instance gets the same object, and a
        /// change made through one instance would be seen by all.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// Carries the only unique index, aatenantaudit1. No column is marked primary or identity
        /// and SetMaxnumKey does nothing, so this class assigns no value here; callers supply it.
        /// </summary>
        public long masterauditnum
        {
            get
            {
                return this._masterauditnum;
            }
            set
            {
                // Each setter passes the backing field by reference, the new value and the column
                // name to the inherited setFieldIfDifferent. The name string matches the one used
                // in initTableDef and ColumnNames.
                this.setFieldIfDifferent(ref this._masterauditnum, value, "masterauditnum");
            }
        }
        
        /// <summary>
        /// Indexed on its own by the non-unique aatenantaudit2, so many audit rows may share one
        /// tenant number.
        /// </summary>
        public long aatenantnum
        {
            get
            {
                return this._aatenantnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._aatenantnum, value, "aatenantnum");
            }
        }
        
        /// <summary>
        /// Leads the composite index aatenantaudit3, which is followed by tenantname.
        /// </summary>
        public long aacustomernum
        {
            get
            {
                return this._aacustomernum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._aacustomernum, value, "aacustomernum");
            }
        }
        
        /// <summary>
        /// Stored in a Char column of length 50.
        /// </summary>
        public string installid
        {
            get
            {
                return this._installid;
            }
            set
            {
                this.setFieldIfDifferent(ref this._installid, value, "installid");
            }
        }
        
        /// <summary>
        /// Stored in a Char column of length 60, and is the second key of aatenantaudit3.
        /// </summary>
        public string tenantname
        {
            get
            {
                return this._tenantname;
            }
            set
            {
                this.setFieldIfDifferent(ref this._tenantname, value, "tenantname");
            }
        }
        
        public long systemtype
        {
            get
            {
                return this._systemtype;
            }
            set
            {
                this.setFieldIfDifferent(ref this._systemtype, value, "systemtype");
            }
        }
        
        public long environmenttype
        {
            get
            {
                return this._environmenttype;
            }
            set
            {
                this.setFieldIfDifferent(ref this._environmenttype, value, "environmenttype");
            }
        }
        
        public long dbprovidertype
        {
            get
            {
                return this._dbprovidertype;
            }
            set
            {
                this.setFieldIfDifferent(ref this._dbprovidertype, value, "dbprovidertype");
            }
        }
        
        /// <summary>
        /// Char column of length 255, like dbinstancename and dbdatabasename.
        /// </summary>
        public string dbproviderversion
        {
            get
            {
                return this._dbproviderversion;
            }
            set
            {
                this.setFieldIfDifferent(ref this._dbproviderversion, value, "dbproviderversion");
            }
        }
        
        public long dbaahostnum
        {
            get
            {
                return this._dbaahostnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._dbaahostnum, value, "dbaahostnum");
            }
        }
        
        public string dbinstancename
        {
            get
            {
                return this._dbinstancename;
            }
            set
            {
                this.setFieldIfDifferent(ref this._dbinstancename, value, "dbinstancename");
            }
        }
        
        public string dbdatabasename
        {
            get
            {
                return this._dbdatabasename;
            }
            set
            {
                this.setFieldIfDifferent(ref this._dbdatabasename, value, "dbdatabasename");
            }
        }
        
        public long dbport
        {
            get
            {
                return this._dbport;
            }
            set
            {
                this.setFieldIfDifferent(ref this._dbport, value, "dbport");
            }
        }
        
        /// <summary>
        /// Char column of length 8, the shortest string column in the table.
        /// </summary>
        public string dbversion
        {
            get
            {
                return this._dbversion;
            }
            set
            {
                this.setFieldIfDifferent(ref this._dbversion, value, "dbversion");
            }
        }
        
        /// <summary>
        /// Maps to a DataType.Datetime column; effectivefrom is defined the same way.
        /// </summary>
        public System.DateTime firstdeployed
        {
            get
            {
                return this._firstdeployed;
            }
            set
            {
                this.setFieldIfDifferent(ref this._firstdeployed, value, "firstdeployed");
            }
        }
        
        /// <summary>
        /// A plain Integer column with no index in this definition.
        /// </summary>
        public long parentaatenantnum
        {
            get
            {
                return this._parentaatenantnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._parentaatenantnum, value, "parentaatenantnum");
            }
        }
        
        public System.DateTime effectivefrom
        {
            get
            {
                return this._effectivefrom;
            }
            set
            {
                this.setFieldIfDifferent(ref this._effectivefrom, value, "effectivefrom");
            }
        }
        
        /// <summary>
        /// Stored as one Integer column; no meaning for individual values or bits is defined in
        /// this class.
        /// </summary>
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }
        
        /// <summary>
        /// Takes typeof(aatenantaudit).Name, which is "aatenantaudit", computes it on the first
        /// read and then caches it. It matches the literal table name in initTableDef only while
        /// the class keeps that name. Concurrent first reads may each assign it, but they all
        /// compute the same string.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    _tableName = typeof(FenteLor.aatenantaudit).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The builder gets a delegate, not values. Whenever the mapper invokes it, each
            // backing field is passed by reference together with its typed column, so the mapper
            // works on the fields directly and never goes through the property setters or
            // setFieldIfDifferent.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // These calls follow the order of the columns array. A new column needs a call
                // here, plus a ColumnDefinition, a Columns handle and a ColumnNames constant.
                objectMapper.MapColumn(ref this._masterauditnum, Columns.MASTERAUDITNUM);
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
        
        /// <summary>
        /// Left empty because this type has nothing to allocate: every column has MaxNumKey 0 and
        /// none is an identity column. UseNonStandardKeyGeneration also returns false.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// Builds eighteen column definitions, each with its name, data type, optional length,
        /// backing field name and key flags. It then adds three indexes and wraps everything in a
        /// TableDefinition. Data goes to DbSpace.Data and indexes to DbSpace.Index.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition col0;
            ColumnDefinition col1;
            ColumnDefinition col2;
            ColumnDefinition col3;
            ColumnDefinition col4;
            ColumnDefinition col5;
            ColumnDefinition col6;
            ColumnDefinition col7;
            ColumnDefinition col8;
            ColumnDefinition col9;
            ColumnDefinition col10;
            ColumnDefinition col11;
            ColumnDefinition col12;
            ColumnDefinition col13;
            ColumnDefinition col14;
            ColumnDefinition col15;
            ColumnDefinition col16;
            ColumnDefinition col17;
            // Both array sizes are fixed. columns has 18 slots, filled as indexes 0 through 17, so
            // adding a column means raising the size as well as using the next index. Writing past
            // index 17 throws IndexOutOfRangeException, and an unfilled slot stays null.
            IndexDefinition[] indexArray = new IndexDefinition[3];
            ColumnDefinition[] columns = new ColumnDefinition[18];
            col0 = new ColumnDefinition("masterauditnum", DataType.Integer);
            // Property names the backing field as a string, so renaming the field means changing
            // this string to match.
            col0.Property = "_masterauditnum";
            // Every column in this table sets IsPrimary and IsIdentity to false and MaxNumKey to
            // 0.
            col0.IsPrimary = false;
            col0.IsIdentity = false;
            col0.MaxNumKey = 0;
            columns[0] = col0;
            col1 = new ColumnDefinition("aatenantnum", DataType.Integer);
            col1.Property = "_aatenantnum";
            col1.IsPrimary = false;
            col1.IsIdentity = false;
            col1.MaxNumKey = 0;
            columns[1] = col1;
            col2 = new ColumnDefinition("aacustomernum", DataType.Integer);
            col2.Property = "_aacustomernum";
            col2.IsPrimary = false;
            col2.IsIdentity = false;
            col2.MaxNumKey = 0;
            columns[2] = col2;
            // Char columns take a third constructor argument, the length: 50 here, 60 for
            // tenantname, 255 for the provider version, instance and database names, and 8 for
            // dbversion.
            col3 = new ColumnDefinition("installid", DataType.Char, 50);
            col3.Property = "_installid";
            col3.IsPrimary = false;
            col3.IsIdentity = false;
            col3.MaxNumKey = 0;
            columns[3] = col3;
            col4 = new ColumnDefinition("tenantname", DataType.Char, 60);
            col4.Property = "_tenantname";
            col4.IsPrimary = false;
            col4.IsIdentity = false;
            col4.MaxNumKey = 0;
            columns[4] = col4;
            col5 = new ColumnDefinition("systemtype", DataType.Integer);
            col5.Property = "_systemtype";
            col5.IsPrimary = false;
            col5.IsIdentity = false;
            col5.MaxNumKey = 0;
            columns[5] = col5;
            col6 = new ColumnDefinition("environmenttype", DataType.Integer);
            col6.Property = "_environmenttype";
            col6.IsPrimary = false;
            col6.IsIdentity = false;
            col6.MaxNumKey = 0;
            columns[6] = col6;
            col7 = new ColumnDefinition("dbprovidertype", DataType.Integer);
            col7.Property = "_dbprovidertype";
            col7.IsPrimary = false;
            col7.IsIdentity = false;
            col7.MaxNumKey = 0;
            columns[7] = col7;
            col8 = new ColumnDefinition("dbproviderversion", DataType.Char, 255);
            col8.Property = "_dbproviderversion";
            col8.IsPrimary = false;
            col8.IsIdentity = false;
            col8.MaxNumKey = 0;
            columns[8] = col8;
            col9 = new ColumnDefinition("dbaahostnum", DataType.Integer);
            col9.Property = "_dbaahostnum";
            col9.IsPrimary = false;
            col9.IsIdentity = false;
            col9.MaxNumKey = 0;
            columns[9] = col9;
            col10 = new ColumnDefinition("dbinstancename", DataType.Char, 255);
            col10.Property = "_dbinstancename";
            col10.IsPrimary = false;
            col10.IsIdentity = false;
            col10.MaxNumKey = 0;
            columns[10] = col10;
            col11 = new ColumnDefinition("dbdatabasename", DataType.Char, 255);
            col11.Property = "_dbdatabasename";
            col11.IsPrimary = false;
            col11.IsIdentity = false;
            col11.MaxNumKey = 0;
            columns[11] = col11;
            col12 = new ColumnDefinition("dbport", DataType.Integer);
            col12.Property = "_dbport";
            col12.IsPrimary = false;
            col12.IsIdentity = false;
            col12.MaxNumKey = 0;
            columns[12] = col12;
            col13 = new ColumnDefinition("dbversion", DataType.Char, 8);
            col13.Property = "_dbversion";
            col13.IsPrimary = false;
            col13.IsIdentity = false;
            col13.MaxNumKey = 0;
            columns[13] = col13;
            // DateTime columns, like Integer ones, take no length argument.
            col14 = new ColumnDefinition("firstdeployed", DataType.DateTime);
            col14.Property = "_firstdeployed";
            col14.IsPrimary = false;
            col14.IsIdentity = false;
            col14.MaxNumKey = 0;
            columns[14] = col14;
            col15 = new ColumnDefinition("parentaatenantnum", DataType.Integer);
            col15.Property = "_parentaatenantnum";
            col15.IsPrimary = false;
            col15.IsIdentity = false;
            col15.MaxNumKey = 0;
            columns[15] = col15;
            col16 = new ColumnDefinition("effectivefrom", DataType.DateTime);
            col16.Property = "_effectivefrom";
            col16.IsPrimary = false;
            col16.IsIdentity = false;
            col16.MaxNumKey = 0;
            columns[16] = col16;
            col17 = new ColumnDefinition("flags", DataType.Integer);
            col17.Property = "_flags";
            col17.IsPrimary = false;
            col17.IsIdentity = false;
            col17.MaxNumKey = 0;
            columns[17] = col17;
            // The only unique index. Two rows with the same masterauditnum would violate it.
            indexArray[0] = new IndexDefinition("aatenantaudit1", new ColumnDefinition[] {
                        col0}, DbSpace.Index);
            indexArray[0].IsUnique = true;
            // No IsUnique is set here or on aatenantaudit3, so both of those indexes allow
            // duplicate values.
            indexArray[1] = new IndexDefinition("aatenantaudit2", new ColumnDefinition[] {
                        col1}, DbSpace.Index);
            // A composite index in the column order col2 then col4, which is aacustomernum first
            // and tenantname second.
            indexArray[2] = new IndexDefinition("aatenantaudit3", new ColumnDefinition[] {
                        col2,
                        col4}, DbSpace.Index);
            // The table name here is a literal, separate from TableName. The type argument ties
            // the definition back to this class.
            return new TableDefinition("aatenantaudit", columns, indexArray, DbSpace.Data, typeof(aatenantaudit), "dranerel");
        }
        
        /// <summary>
        /// Typed column handles created from _tableDef when this nested class is first used.
        /// Reading _tableDef triggers aatenantaudit's own type initialization first, so the
        /// definition is already built by then.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each handle's type matches its definition: IntegerColumn for Integer, CharColumn for
            /// Char and DateTimeColumn for DateTime. The name given must be one of the column names
            /// in initTableDef.
            /// </summary>
            public static readonly IntegerColumn MASTERAUDITNUM = DatabaseColumn.Create<IntegerColumn>("masterauditnum", _tableDef);
            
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
            /// Lists all 18 handles in the same order as the columns array. A new column must be
            /// added here too, or it is left out of this set.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        MASTERAUDITNUM,
                        AATENANTNUM,
                        AACUSTOMERNUM,
                        INSTALLID,
                        TENANTNAME,
                        SYSTEMTYPE,
                        ENVIRONMENTTYPE,
                        DBPROVIDERTYPE,
                        DBPROVIDERVERSION,
                        DBAAHOSTNUM,
                        DBINSTANCENAME,
                        DBDATABASENAME,
                        DBPORT,
                        DBVERSION,
                        FIRSTDEPLOYED,
                        PARENTAATENANTNUM,
                        EFFECTIVEFROM,
                        FLAGS});
        }
        
        /// <summary>
        /// Plain string constants for the same 18 column names. Being const, their values are
        /// copied into calling code at compile time, so renaming one means recompiling its callers.
        /// </summary>
        public static class ColumnNames
        {
            public const string MASTERAUDITNUM = "masterauditnum";
            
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
    }
}
