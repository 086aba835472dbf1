/*
 * Maps one row of the itemlcxuser table onto a serializable DataObject with seven long fields. The
 * static initTableDef builds the TableDefinition once, when the type is first used.
 * GetTableDefinition and the nested Columns class both read that same static _tableDef.
 * InitializeColumns registers a map action that binds each private field by reference to its
 * Columns entry. Property setters send every write through setFieldIfDifferent with the column's
 * name, while getters read the field directly.
 */
using Meldanix.Data;
using FenteLor;
using System;

namespace FenteLor
{
    [System.SerializableAttribute()]
    public sealed class itemlcxuser : Meldanix.Data.DataObject
    {
        /// <summary>
        /// These fields are written by the property setters and also by reference through the map
        /// action in InitializeColumns. Adding or renaming a column therefore means changing the
        /// field, its property, its Columns and ColumnNames entries, its MapColumn call and its
        /// ColumnDefinition in initTableDef together.
        /// </summary>
        private long _lcnum;
        private long _statenum;
        private long _itemnum;
        private long _usernum;
        private long _usergroupnum;
        private long _flags;
        private long _rolenum;
        /// <summary>
        /// Stays null until the first read of TableName fills it.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Assigned by the static field initializer, which runs before any member of this type or
        /// of Columns can read it.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        public long lcnum
        {
            get
            {
                return _lcnum;
            }
            set
            {
                // The setter hands setFieldIfDifferent the field by reference, the new value and
                // the column name "lcnum", the same string as ColumnNames.LCNUM. Every property
                // below follows the same pattern with its own field and name.
                this.setFieldIfDifferent<long>(ref _lcnum, value, "lcnum");
            }
        }

        public long statenum
        {
            get
            {
                return _statenum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _statenum, value, "statenum");
            }
        }

        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _itemnum, value, "itemnum");
            }
        }

        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _usernum, value, "usernum");
            }
        }

        public long usergroupnum
        {
            get
            {
                return _usergroupnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _usergroupnum, value, "usergroupnum");
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }

        public long rolenum
        {
            get
            {
                return _rolenum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _rolenum, value, "rolenum");
            }
        }

        /// <summary>
        /// Each entry is created from a column name and _tableDef. Reading _tableDef from here
        /// triggers the outer type's static initializer first, so these entries are built after
        /// initTableDef has returned.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn LCNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("lcnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn STATENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("statenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERGROUPNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usergroupnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ROLENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rolenum", _tableDef);
            /// <summary>
            /// All lists the seven columns in the same order as the fields and the
            /// ColumnDefinitions, from lcnum to rolenum.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { LCNUM, STATENUM, ITEMNUM, USERNUM, USERGROUPNUM, FLAGS, ROLENUM });
        }

        /// <summary>
        /// String constants with the same values as the names used in Columns and initTableDef.
        /// They can go where a compile-time constant is required, such as attribute arguments or
        /// switch cases.
        /// </summary>
        public static class ColumnNames
        {
            public const string LCNUM = "lcnum";
            public const string STATENUM = "statenum";
            public const string ITEMNUM = "itemnum";
            public const string USERNUM = "usernum";
            public const string USERGROUPNUM = "usergroupnum";
            public const string FLAGS = "flags";
            public const string ROLENUM = "rolenum";
        }

        /// <summary>
        /// Returns the shared static definition, so every instance reports the same TableDefinition
        /// object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// Takes the CLR type name, "itemlcxuser", which equals the table name passed to
        /// TableDefinition in initTableDef. If two threads read it first at the same time, both
        /// assign the same string.
        /// </summary>
        public static string TableName
        	{
        		get
        		{
                    if (null == _tableName)
                    {
                        _tableName = typeof(itemlcxuser).Name;
                    }
        			return _tableName;
        		}
        	}

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, so each ref argument refers to this object's own
            // field and the mapper can both read and write it.
            builder.SetMapAction(objectMapper =>
            {
                    objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
                    objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
                    objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                    objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref _rolenum, Columns.ROLENUM);
            });
        }

        /// <summary>
        /// The body is empty, so calling it changes nothing. This matches initTableDef, where every
        /// column has IsIdentity false and MaxNumKey 0.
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
        /// Runs once per type initialization through the initializer of _tableDef. Each column is
        /// declared with the integer DataType. Property holds the private field's name as a string,
        /// so the compiler does not catch a field rename.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition lcnum = new ColumnDefinition("lcnum", Meldanix.Data.DataType.integerType);
            lcnum.Property = "_lcnum";
            // lcnum, statenum and itemnum are all primary, so a row is identified by the three
            // values together. For example, lcnum 1 and lcnum 2 with the same statenum and itemnum
            // are two different keys.
            lcnum.IsPrimary = true;
            lcnum.IsIdentity = false;
            lcnum.MaxNumKey = 0;
            
            ColumnDefinition statenum = new ColumnDefinition("statenum", Meldanix.Data.DataType.integerType);
            statenum.Property = "_statenum";
            statenum.IsPrimary = true;
            statenum.IsIdentity = false;
            statenum.MaxNumKey = 0;
            
            ColumnDefinition itemnum = new ColumnDefinition("itemnum", Meldanix.Data.DataType.integerType);
            itemnum.Property = "_itemnum";
            itemnum.IsPrimary = true;
            itemnum.IsIdentity = false;
            itemnum.MaxNumKey = 0;
            
            // usernum and the three columns after it are outside the key. Two rows may share all
            // four of these values as long as their lcnum, statenum and itemnum triples differ.
            ColumnDefinition usernum = new ColumnDefinition("usernum", Meldanix.Data.DataType.integerType);
            usernum.Property = "_usernum";
            usernum.IsPrimary = false;
            usernum.IsIdentity = false;
            usernum.MaxNumKey = 0;
            
            ColumnDefinition usergroupnum = new ColumnDefinition("usergroupnum", Meldanix.Data.DataType.integerType);
            usergroupnum.Property = "_usergroupnum";
            usergroupnum.IsPrimary = false;
            usergroupnum.IsIdentity = false;
            usergroupnum.MaxNumKey = 0;
            
            ColumnDefinition flags = new ColumnDefinition("flags", Meldanix.Data.DataType.integerType);
            flags.Property = "_flags";
            flags.IsPrimary = false;
            flags.IsIdentity = false;
            flags.MaxNumKey = 0;
            
            ColumnDefinition rolenum = new ColumnDefinition("rolenum", Meldanix.Data.DataType.integerType);
            rolenum.Property = "_rolenum";
            rolenum.IsPrimary = false;
            rolenum.IsIdentity = false;
            rolenum.MaxNumKey = 0;

            // Every index starts with statenum and ends with itemnum. The three wider ones put
            // usernum, usergroupnum or rolenum in the middle, so a lookup by state plus one of
            // those values, narrowed by item, matches an index prefix. All four indexes are placed
            // in DbSpace.Secondary, like the table.
            IndexDefinition itemlcxuser1 = new IndexDefinition("itemlcxuser1", new ColumnDefinition[] { statenum, itemnum}, DbSpace.Secondary);
            IndexDefinition itemlcxuser4 = new IndexDefinition("itemlcxuser4", new ColumnDefinition[] { statenum, usernum, itemnum}, DbSpace.Secondary);
            IndexDefinition itemlcxuser5 = new IndexDefinition("itemlcxuser5", new ColumnDefinition[] { statenum, usergroupnum, itemnum}, DbSpace.Secondary);
            IndexDefinition itemlcxuser6 = new IndexDefinition("itemlcxuser6", new ColumnDefinition[] { statenum, rolenum, itemnum}, DbSpace.Secondary);

            // The column array keeps the same order as the fields and Columns.All. The typeof
            // argument ties this definition to the itemlcxuser class.
            TableDefinition itemlcxuserTable = new TableDefinition("itemlcxuser", new ColumnDefinition[] {
                        lcnum,
                        statenum,
                        itemnum,
                        usernum,
                        usergroupnum,
                        flags,
                        rolenum }, 
                    new IndexDefinition[] {
                        itemlcxuser1, 
                        itemlcxuser4, 
                        itemlcxuser5, 
                        itemlcxuser6 }, 
                    DbSpace.Secondary, typeof(itemlcxuser),"dranerel");

            return itemlcxuserTable;
        }
    }
}
