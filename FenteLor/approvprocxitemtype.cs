/*
 * Describes one table row whose key is an approval process number, an item type number and a
 * content type number together, plus a non-key flags value. initTableDef builds the column and
 * index definitions once into the static _tableDef. The nested Columns objects and
 * GetTableDefinition both hand that same definition to the base DataObject. The properties expose
 * the backing fields, and InitializeColumns binds the same fields to the Columns objects for the
 * mapper. No key is ever generated here, because SetMaxnumKey is empty.
 */
using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    [Serializable()]
    public sealed class approvprocxitemtype : DataObject
    {
        /// <summary>
        /// The table as the query builder's From and Join take it.
        /// </summary>
        public static approvprocxitemtype TABLE_NAME => new approvprocxitemtype();

        /// <summary>
        /// Typed column objects for queries, each created against _tableDef; All lists them in the
        /// same order as the column definitions.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn APPROVALPROCNUM = DatabaseColumn.Create<IntegerColumn>("approvalprocnum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn WFCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>("wfcontenttype", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { APPROVALPROCNUM, ITEMTYPENUM, WFCONTENTTYPE, FLAGS });
        }

        public static class ColumnNames
        {
            public const string APPROVALPROCNUM = "approvalprocnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string WFCONTENTTYPE = "wfcontenttype";
            public const string FLAGS = "flags";
        }
        /// <summary>
        /// Reading this field from Columns triggers this class's static initializer first.
        /// initTableDef must therefore never read Columns, or those fields would be built while
        /// _tableDef is still null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _approvalprocnum;

        private long _itemtypenum;

        private long _wfcontenttype;

        private long _flags;


        private static string _tableName;

        /// <summary>
        /// Each Property string names its backing field as plain text, and no compiler check ties
        /// that text to the field. A field rename needs the matching string edited by hand.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("approvalprocnum", DataType.Integer)
                {
                    // The first three columns are all marked primary, so a row is identified by
                    // the three numbers together. None is an identity column, and each keeps
                    // MaxNumKey 0.
                    Property = "_approvalprocnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,                    
                },

                new ColumnDefinition("itemtypenum", DataType.Integer)
                {
                    Property = "_itemtypenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,                    
                },

                new ColumnDefinition("wfcontenttype", DataType.Integer)
                {
                    Property = "_wfcontenttype",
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
            
            // Indexes pick their columns by array position: the first covers approvalprocnum
            // alone, the second covers itemtypenum with wfcontenttype. Reordering the columns
            // array would silently change what they cover, and neither index is marked unique.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("approvprocxitemtype3",
                new ColumnDefinition[] { columns[0] }, DbSpace.DRANEREL),
                new IndexDefinition("approvprocxitemtype4",
                    new ColumnDefinition[] { columns[1], columns[2] }, DbSpace.DRANEREL)
            };
  
            return new TableDefinition("approvprocxitemtype", columns, indexes, DbSpace.DRANEREL, typeof(approvprocxitemtype), "dranerel");
        }

        ///<summary>
        ///The constructor. Create a new instance of the approvprocxitemtype class.
        ///</summary>
        public approvprocxitemtype():base()
        {
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// The setters pass the field by reference, with a column name literal, to the base
        /// setFieldIfDifferent instead of assigning it directly; that literal is kept separately
        /// from ColumnNames.
        /// </summary>
        public long approvalprocnum
        {
            get { return _approvalprocnum;  }
            set { setFieldIfDifferent(ref _approvalprocnum, value, "approvalprocnum"); }
        }


        public long itemtypenum
        {
            get { return _itemtypenum;  }
            set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }


        public long wfcontenttype
        {
            get { return _wfcontenttype;  }
            set { setFieldIfDifferent(ref _wfcontenttype, value, "wfcontenttype"); }
        }


        public long flags
        {
            get { return _flags;  }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// The name of the table for the approvprocxitemtype class.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The cache holds typeof(...).Name, which here matches the "approvprocxitemtype"
                // literal given to TableDefinition, though the two are separate values.
                if (_tableName == null)
                {
                    _tableName = typeof(approvprocxitemtype).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Binding by ref lets the mapper read and assign the fields directly, without going
        /// through the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _approvalprocnum, Columns.APPROVALPROCNUM);                
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);                
                objectMapper.MapColumn(ref _wfcontenttype, Columns.WFCONTENTTYPE);                
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);                
            });
        }
        
        /// <summary>
        /// Generates nothing, so all three key parts keep whatever values the properties hold when
        /// this runs.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }
    }
}
