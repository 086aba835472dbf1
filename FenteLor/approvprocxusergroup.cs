/*
 * Describes one table row that pairs an approval process number with a user group number, which
 * together form its key, plus a non-key flags value. The static definition from initTableDef is
 * shared by the Columns objects and by GetTableDefinition. The properties route writes through the
 * base class helper, while InitializeColumns gives the mapper direct references to the same
 * fields. As in the item type link class, no key value is ever generated.
 */
using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    [Serializable()]
    public sealed class approvprocxusergroup : DataObject
    {
        /// <summary>
        /// The table as the query builder's From and Join take it.
        /// </summary>
        public static approvprocxusergroup TABLE_NAME => new approvprocxusergroup();

        /// <summary>
        /// Each column object is bound to _tableDef; All keeps the definition's column order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn APPROVALPROCNUM = DatabaseColumn.Create<IntegerColumn>("approvalprocnum", _tableDef);
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { APPROVALPROCNUM, USERGROUPNUM, FLAGS });
        }

        public static class ColumnNames
        {
            public const string APPROVALPROCNUM = "approvalprocnum";
            public const string USERGROUPNUM = "usergroupnum";
            public const string FLAGS = "flags";
        }
        /// <summary>
        /// Built once per process, when the class is first touched, which includes the first read
        /// of any Columns field.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _approvalprocnum;

        private long _usergroupnum;

        private long _flags;


        private static string _tableName;

        /// <summary>
        /// Only the two number columns are primary, so one process and group pair can appear once,
        /// with flags as its only other data.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("approvalprocnum", DataType.Integer)
                {
                    Property = "_approvalprocnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,                    
                },

                new ColumnDefinition("usergroupnum", DataType.Integer)
                {
                    Property = "_usergroupnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,                    
                },

                new ColumnDefinition("flags", DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,                    
                },

            };
            
            // Index "3" covers approvalprocnum and index "4" covers usergroupnum, each on its own
            // and selected by array position. Neither index is unique, because uniqueness comes
            // only from the composite key.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("approvprocxusergroup3",
                new ColumnDefinition[] { columns[0] }, DbSpace.DRANEREL),
                new IndexDefinition("approvprocxusergroup4",
                    new ColumnDefinition[] { columns[1] }, DbSpace.DRANEREL)
            };
  
            // The table name literal here and the TableName property below come from separate
            // sources that happen to agree.
            return new TableDefinition("approvprocxusergroup", columns, indexes, DbSpace.DRANEREL, typeof(approvprocxusergroup), "dranerel");
        }

        ///<summary>
        ///The constructor. Create a new instance of the approvprocxusergroup class.
        ///</summary>
        public approvprocxusergroup():base()
        {
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// A new instance starts with every number at 0 until a setter or the mapper assigns it.
        /// </summary>
        public long approvalprocnum
        {
            get { return _approvalprocnum;  }
            set { setFieldIfDifferent(ref _approvalprocnum, value, "approvalprocnum"); }
        }


        public long usergroupnum
        {
            get { return _usergroupnum;  }
            set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
        }


        public long flags
        {
            get { return _flags;  }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// The name of the table for the approvprocxusergroup class.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(approvprocxusergroup).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Field order here matches Columns.All, and each field is passed by ref so the mapper
        /// writes into it directly.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _approvalprocnum, Columns.APPROVALPROCNUM);                
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);                
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);                
            });
        }
        
        /// <summary>
        /// Empty: both key parts must already hold their values, since nothing here assigns them.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }
    }
}
