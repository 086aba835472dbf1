/*
 * Maps rows of the tilelayoutitemsblob table, which has three columns: a number, a sequence number
 * and a text value of up to 64000 characters. It follows the same pattern as tilelayoutitems: one
 * static table definition, typed Columns bound to it, and fields bound to those columns in
 * InitializeColumns. Unlike that class, it declares no primary column and its SetMaxnumKey does
 * nothing, so this class never fills in obblobnum or seqnum itself.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    
    [Serializable()]
    public sealed class tilelayoutitemsblob : DataObject
    {
        
        /// <summary>
        /// Built during type initialization. The Columns fields read it, and reading them forces
        /// this initializer to run first.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        private long _obblobnum;
        
        private long _seqnum;
        
        /// <summary>
        /// Starts at the shared default string rather than null.
        /// </summary>
        private string _obblobdata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private static string _tableName = null;
        
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long obblobnum
        {
            get
            {
                return this._obblobnum;
            }
            set
            {
                // The name string passed to the base class matches the ColumnNames constant and
                // should change with it.
                this.setFieldIfDifferent(ref this._obblobnum, value, "obblobnum");
            }
        }
        
        public long seqnum
        {
            get
            {
                return this._seqnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._seqnum, value, "seqnum");
            }
        }
        
        public string obblobdata
        {
            get
            {
                return this._obblobdata;
            }
            set
            {
                this.setFieldIfDifferent(ref this._obblobdata, value, "obblobdata");
            }
        }

        /// <summary>
        /// Yields "tilelayoutitemsblob", matching the table name given in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    _tableName = typeof(tilelayoutitemsblob).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds the three fields, by ref, to their typed columns in the same order as the
            // table definition.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
            });
        }
        
        /// <summary>
        /// Does nothing because no column here is primary. obblobnum and seqnum keep whatever the
        /// caller set, which is 0 for a new object.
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

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition OBBLOBNUM = new ColumnDefinition("obblobnum", DataType.Integer);
            OBBLOBNUM.Property = "_obblobnum";
            // No column in this table is marked primary, and none is an identity.
            OBBLOBNUM.IsPrimary = false;
            OBBLOBNUM.IsIdentity = false;
            OBBLOBNUM.MaxNumKey = 0;
            ColumnDefinition SEQNUM = new ColumnDefinition("seqnum", DataType.Integer);
            SEQNUM.Property = "_seqnum";
            SEQNUM.IsPrimary = false;
            SEQNUM.IsIdentity = false;
            SEQNUM.MaxNumKey = 0;
            ColumnDefinition OBBLOBDATA = new ColumnDefinition("obblobdata", DataType.Varchar, 64000);
            OBBLOBDATA.Property = "_obblobdata";
            OBBLOBDATA.IsPrimary = false;
            OBBLOBDATA.IsIdentity = false;
            OBBLOBDATA.MaxNumKey = 0;
            // The only index covers obblobnum alone. IsUnique is not set, unlike tilelayoutitems1,
            // and seqnum is not part of it.
            IndexDefinition tilelayoutitemsblob1 = new IndexDefinition("tilelayoutitemsblob1", new ColumnDefinition[] {
                        OBBLOBNUM}, DbSpace.Configuration);
            // Uses the same Configuration space and owner string as tilelayoutitems.
            return new TableDefinition("tilelayoutitemsblob", new ColumnDefinition[] {
                        OBBLOBNUM,
                        SEQNUM,
                        OBBLOBDATA}, new IndexDefinition[] {
                        tilelayoutitemsblob1}, DbSpace.Configuration, typeof(tilelayoutitemsblob), "dranerel");
        }
        
        public static class Columns
        {
            
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);
            
            /// <summary>
            /// All lists the three columns in table order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        OBBLOBNUM,
                        SEQNUM,
                        OBBLOBDATA});
        }
        
        public static class ColumnNames
        {
            
            public const string OBBLOBNUM = "obblobnum";
            
            public const string SEQNUM = "seqnum";
            
            public const string OBBLOBDATA = "obblobdata";
        }
    }
}
