/*
 * Maps rows of the eismsgitemtypexusergrp table, which pairs an eismsgitemtypenum with a
 * usergroupnum plus flags. It uses the same layout of backing fields, column handles, name
 * constants, map action and static definition as eismsgitemtype. No column is primary; rows are
 * told apart by a unique index over the two number columns. Because SetMaxnumKey generates
 * nothing, callers must set both numbers themselves.
 */
using System;
using Meldanix.Data;

namespace FenteLor{
    [Serializable]
    public sealed class eismsgitemtypexusergrp : DataObject{
        protected internal override TableDefinition GetTableDefinition(){
            return _tableDef;
        }

        public static class Columns{
            public static readonly IntegerColumn EISMSGITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("eismsgitemtypenum", _tableDef);
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EISMSGITEMTYPENUM, USERGROUPNUM, FLAGS });
        }

        public static class ColumnNames{
            public const string EISMSGITEMTYPENUM = "eismsgitemtypenum";
            public const string USERGROUPNUM = "usergroupnum";
            public const string FLAGS = "flags";
        }
        
        private long _eismsgitemtypenum;
        public long eismsgitemtypenum {
            get{ return _eismsgitemtypenum; }
            set{ setFieldIfDifferent(ref _eismsgitemtypenum, value, "eismsgitemtypenum"); }
        }
        
        private long _usergroupnum;
        public long usergroupnum {
            get{ return _usergroupnum; }
            set{ setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
        }
        
        private long _flags;
        public long flags {
            get{ return _flags; }
            set{ setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        
        public eismsgitemtypexusergrp() {}
        
        private static string _tableName;
        public static string TableName{
            get{
                if (_tableName == null){
                    _tableName = typeof(eismsgitemtypexusergrp).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds the three backing fields directly by reference, so values loaded through this
        /// action skip the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _eismsgitemtypenum, Columns.EISMSGITEMTYPENUM);
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        [NonSerialized] private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Leaves every field unchanged. A row created with both numbers still at 0 would be
        /// written with the pair (0, 0), and a second such row would collide with the unique index.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            return;
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// All three columns have IsPrimary false and MaxNumKey 0. Nothing in this definition links
        /// eismsgitemtypenum to the eismsgitemtype table; the two only share a column name.
        /// </summary>
        internal static TableDefinition initTableDef(){
            ColumnDefinition[] columns = new ColumnDefinition[] { 
				new ColumnDefinition( "eismsgitemtypenum", Meldanix.Data.DataType.Int) {
					Property = "_eismsgitemtypenum", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition( "usergroupnum", Meldanix.Data.DataType.Int) {
					Property = "_usergroupnum", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition( "flags", Meldanix.Data.DataType.Int) {
					Property = "_flags", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				}
			};
			// Unique over columns[0] and columns[1] together. One type number can therefore appear
			// with many user groups and one group with many types, but each pair only once. For
			// example, (12, 3) and (12, 4) can coexist, while a second (12, 3) cannot.
			IndexDefinition[] indexDefinitions = new IndexDefinition[] {
				new IndexDefinition( 
				"eismsgitemtypexusergrp1", 
				new ColumnDefinition[] { 
					columns[0],
					columns[1]
				}, 
				Meldanix.Data.DbSpace.Default) {
					IsUnique = true
				},
			};
			// The tableName matches the class name that TableName returns through typeof.
			return new TableDefinition(
                    tableName : "eismsgitemtypexusergrp" , 
                    columns : columns, 
                    indexes : indexDefinitions, 
                    dbspace : Meldanix.Data.DbSpace.Default, 
                    dataObjectType : typeof(eismsgitemtypexusergrp),
                    schemaName : "dranerel");
        }
    }
}
