namespace FenteLor
{
    using System;
    using Meldanix.Data;
    
    
    /// <summary>
    /// Row class linking a user group to a component instance. The key is the pair usergroupnum and
    /// aacompinstnum, so each group holds at most one permission row per instance.
    /// </summary>
    [Serializable()]
    public sealed class aausergxcomponentinst : Meldanix.Data.DataObject
    {
        /// <summary>
        /// All four fields start at zero. A new row whose keys are never assigned carries the pair
        /// (0, 0), so a second such row would hit the unique index if both were inserted.
        /// </summary>
        private long _usergroupnum;
        private long _aacompinstnum;
        private long _permissionsflags;
        private long _flags;
        
        /// <summary>
        /// This definition is shared by every instance. Columns reads it when its own fields are
        /// created, so it must already hold the built definition at that point.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Stays null until TableName is first read, and holds the cached name after that.
        /// </summary>
        private static string _tableName;
        
        public aausergxcomponentinst()
        {
        }
        
        /// <summary>
        /// Each row returns the same static object, so any change made to it would affect every row
        /// of this type.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long usergroupnum
        {
            get
            {
                return this._usergroupnum;
            }
            set
            {
                // The string name must match the column name in initTableDef exactly.
                this.setFieldIfDifferent(ref this._usergroupnum, value, "usergroupnum");
            }
        }
        
        public long aacompinstnum
        {
            get
            {
                return this._aacompinstnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._aacompinstnum, value, "aacompinstnum");
            }
        }
        
        /// <summary>
        /// This is held as one integer column, so a set compares and replaces the whole stored
        /// value at once.
        /// </summary>
        public long permissionsflags
        {
            get
            {
                return this._permissionsflags;
            }
            set
            {
                this.setFieldIfDifferent(ref this._permissionsflags, value, "permissionsflags");
            }
        }
        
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
        /// Always yields "aausergxcomponentinst", the CLR type name, and caches it in _tableName
        /// after the first read.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    _tableName = typeof(FenteLor.aausergxcomponentinst).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // The mapper writes fields by reference and skips setFieldIfDifferent, so mapped
                // values raise no change tracking.
                objectMapper.MapColumn(ref this._usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref this._aacompinstnum, Columns.AACOMPINSTNUM);
                objectMapper.MapColumn(ref this._permissionsflags, Columns.PERMISSIONSFLAGS);
                // There is exactly one MapColumn call for each of the four columns in
                // initTableDef. A column added to the definition needs a matching line here, or
                // its field stays unbound.
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }
        
        /// <summary>
        /// Left empty because both key parts come from other tables. Neither is generated here,
        /// since both have MaxNumKey set to 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        /// <summary>
        /// Returning false matches this table: it has no identity column and no column with a
        /// nonzero MaxNumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// Sizes are 4 columns and 1 index. Both key columns are marked primary, and the unique
        /// index repeats that pair.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition col0;
            ColumnDefinition col1;
            ColumnDefinition col2;
            ColumnDefinition col3;
            // One slot, filled by the unique key index below. Adding an index means growing this
            // array and filling the new slot.
            IndexDefinition[] indexArray = new IndexDefinition[1];
            // Four slots, filled in order 0 to 3 and placed in the same order in the table
            // definition.
            ColumnDefinition[] columns = new ColumnDefinition[4];
            col0 = new ColumnDefinition("usergroupnum", DataType.Integer);
            col0.Property = "_usergroupnum";
            col0.IsPrimary = true;
            col0.IsIdentity = false;
            col0.MaxNumKey = 0;
            columns[0] = col0;
            col1 = new ColumnDefinition("aacompinstnum", DataType.Integer);
            col1.Property = "_aacompinstnum";
            // With both usergroupnum and aacompinstnum marked primary, the key is composite.
            // Neither column is unique on its own, so one group can be linked to many instances,
            // and one instance to many groups.
            col1.IsPrimary = true;
            col1.IsIdentity = false;
            col1.MaxNumKey = 0;
            columns[1] = col1;
            col2 = new ColumnDefinition("permissionsflags", DataType.Integer);
            col2.Property = "_permissionsflags";
            col2.IsPrimary = false;
            col2.IsIdentity = false;
            col2.MaxNumKey = 0;
            columns[2] = col2;
            col3 = new ColumnDefinition("flags", DataType.Integer);
            col3.Property = "_flags";
            col3.IsPrimary = false;
            col3.IsIdentity = false;
            col3.MaxNumKey = 0;
            columns[3] = col3;
            // Unique over the pair (usergroupnum, aacompinstnum). Inserting a duplicate pair
            // fails, so change an existing row's permissionsflags instead of adding a second row.
            indexArray[0] = new IndexDefinition("aausergxcomponentinst1", new ColumnDefinition[] {
                        col0,
                        col1}, DbSpace.Index);
            indexArray[0].IsUnique = true;
            // The columns array keeps usergroupnum first and aacompinstnum second, and the type
            // argument ties the table back to this row class.
            return new TableDefinition("aausergxcomponentinst", columns, indexArray, DbSpace.Data, typeof(aausergxcomponentinst), "dranerel");
        }
        
        /// <summary>
        /// Each handle is found by name in _tableDef, so its string must match a ColumnDefinition
        /// name in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            
            public static readonly IntegerColumn AACOMPINSTNUM = DatabaseColumn.Create<IntegerColumn>("aacompinstnum", _tableDef);
            
            public static readonly IntegerColumn PERMISSIONSFLAGS = DatabaseColumn.Create<IntegerColumn>("permissionsflags", _tableDef);
            
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            
            /// <summary>
            /// All lists the handles in the same order as the definition array, with the two key
            /// columns first.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        USERGROUPNUM,
                        AACOMPINSTNUM,
                        PERMISSIONSFLAGS,
                        FLAGS});
        }
        
        /// <summary>
        /// These are const strings, so callers compile the text into their own code. A renamed
        /// column reaches those callers only after they are rebuilt.
        /// </summary>
        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            
            public const string AACOMPINSTNUM = "aacompinstnum";
            
            public const string PERMISSIONSFLAGS = "permissionsflags";
            
            public const string FLAGS = "flags";
        }
    }
}
