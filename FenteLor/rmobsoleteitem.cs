/*
 * Maps one row of the rmobsoleteitem table onto a DataObject subclass with six long fields. A
 * single static TableDefinition describes the columns, primary key and index. The nested Columns
 * class builds typed column objects against that definition. InitializeColumns binds each private
 * field to one of those column objects. Every property setter goes through the base class helper
 * rather than writing its field directly.
 */
using System;
using Meldanix.Data;
using System.ComponentModel;								   

namespace FenteLor
{
    /// <summary>
    /// Marked serializable so instances can go through .NET serialization; only the six instance
    /// fields carry row state, since static fields are never part of a serialized instance.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class rmobsoleteitem : DataObject
    {
        #region class properties

        /// <summary>
        /// InitializeColumns passes these fields by ref, and initTableDef names them in Property
        /// strings, so renaming a field means updating both places.
        /// </summary>
        private long _obsoleteitemid;
        private long _obsoleteitemtype;
        private long _objectkey;
        private long _objecttype;
        private long _parentid;
        private long _flags;
        /// <summary>
        /// Stays null until TableName is first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Built once by the static initializer on first use of the type. Columns reads this field,
        /// and in C# that read forces this class's static initialization to run first, so the
        /// definition exists before any column object is created.
        /// </summary>
        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion

        #region Table Definition Methods

        /// <summary>
        /// Returns the one shared definition, so every instance reports the same table, columns and
        /// index.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region "Object Properties"

        /// <summary>
        /// The Obsolete ID
        /// </summary>
        public long obsoleteitemid
        {
            get { return _obsoleteitemid; }
            set
            {
                // As in every setter here, the field goes by ref to the base helper together with
                // its column name.
                base.setFieldIfDifferent(ref _obsoleteitemid, value, "obsoleteitemid");
            }
        }

        /// <summary>
        /// 0=ObjectType, 1=property on an ObjectType
        /// </summary>
        public long obsoleteitemtype
        {
            get { return _obsoleteitemtype; }
            set
            {
                base.setFieldIfDifferent(ref _obsoleteitemtype, value, "obsoleteitemtype");
            }
        }

        /// <summary>
        /// The Key of the ObjectType that was Deleted.
        /// </summary>
        public long objectkey
        {
            get { return _objectkey; }
            set
            {
                base.setFieldIfDifferent(ref _objectkey, value, "objectkey");
            }
        }

        /// <summary>
        /// The Type of object that is being deleted.
        /// </summary>
        public long objecttype
        {
            get { return _objecttype; }
            set
            {
                base.setFieldIfDifferent(ref _objecttype, value, "objecttype");
            }
        }

        /// <summary>
        /// The Key of the parent ObjectType of that property.
        /// </summary>
        public long parentid
        {
            get { return _parentid; }
            set
            {
                base.setFieldIfDifferent(ref _parentid, value, "parentid");
            }
        }

        /// <summary>
        /// Flags.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set
            {
                base.setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        public static string TableName
        {
            get
            {
                // Example: the first call stores "rmobsoleteitem", the class name, which is also
                // the table name passed to TableDefinition; later calls return the cached string.
                if (_tableName == null)
                {
                    _tableName = typeof(rmobsoleteitem).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Defines Class Member Variables as Database Table Columns
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate pairs each field with its Columns entry in the same order as
            // initTableDef; passing by ref lets the mapper read or assign the field in place.
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _obsoleteitemid, rmobsoleteitem.Columns.OBSOLETEITEMID);
                objectMapper.MapColumn(ref _obsoleteitemtype, rmobsoleteitem.Columns.OBSOLETEITEMTYPE);
                objectMapper.MapColumn(ref _objectkey, rmobsoleteitem.Columns.OBJECTKEY);
                objectMapper.MapColumn(ref _objecttype, rmobsoleteitem.Columns.OBJECTTYPE);
                objectMapper.MapColumn(ref _parentid, rmobsoleteitem.Columns.PARENTID);
                objectMapper.MapColumn(ref _flags, rmobsoleteitem.Columns.FLAGS);
            });
        }

        /// <summary>
        /// Has no body, so calling it changes no state.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {

        }

        /// <summary>
        /// Returns true unconditionally; with SetMaxnumKey empty and MaxNumKey 0 on every column,
        /// nothing in this class produces a key value, so obsoleteitemid keeps whatever is assigned
        /// (0 on a new instance).
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return true; }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = { 
                new ColumnDefinition("obsoleteitemid", DataType.Integer),
                new ColumnDefinition("obsoleteitemtype", DataType.Integer),
                new ColumnDefinition("objectkey", DataType.Integer),
                new ColumnDefinition("objecttype", DataType.Integer),
                new ColumnDefinition("parentid", DataType.Integer),
                new ColumnDefinition("flags", DataType.Integer)
            };
            // Property strings must spell the private field names exactly, and the compiler does
            // not check them; column 0 is the only primary key.
            columns[0].Property = "_obsoleteitemid";
            columns[0].IsPrimary = true; columns[0].IsIdentity = false; columns[0].MaxNumKey = 0;
            columns[1].Property = "_obsoleteitemtype";
            columns[1].IsPrimary = false; columns[1].IsIdentity = false; columns[1].MaxNumKey = 0;
            columns[2].Property = "_objectkey";
            columns[2].IsPrimary = false; columns[2].IsIdentity = false; columns[2].MaxNumKey = 0;
            columns[3].Property = "_objecttype";
            columns[3].IsPrimary = false; columns[3].IsIdentity = false; columns[3].MaxNumKey = 0;
            columns[4].Property = "_parentid";
            columns[4].IsPrimary = false; columns[4].IsIdentity = false; columns[4].MaxNumKey = 0;
            columns[5].Property = "_flags";
            columns[5].IsPrimary = false; columns[5].IsIdentity = false; columns[5].MaxNumKey = 0;
            // The single index covers only obsoleteitemid and sits in the same space as the table.
            IndexDefinition[] indexes = { 
                new IndexDefinition("rmobsoleteitem1", new ColumnDefinition[] { columns[0] }, DbSpace.ImageRightData)
            };
            return new TableDefinition("rmobsoleteitem", columns, indexes, DbSpace.ImageRightData, typeof(rmobsoleteitem), "dranerel");
        }
        #endregion

        #region Class Constructor

        public rmobsoleteitem()
        {
        }

        #endregion

        #region tiger columns
        
        /// <summary>
        /// Defines Database Columns
        /// 
        /// Can be used when using TigerOperations 
        /// to Query data without filling the 
        /// entire object instance.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column object is created by name against _tableDef; the names repeat those in
            /// initTableDef.
            /// </summary>
            public readonly static Meldanix.Data.IntegerColumn OBSOLETEITEMID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("obsoleteitemid", rmobsoleteitem._tableDef); 
            public readonly static Meldanix.Data.IntegerColumn OBSOLETEITEMTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("obsoleteitemtype", rmobsoleteitem._tableDef); 
            public readonly static Meldanix.Data.IntegerColumn OBJECTKEY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("objectkey", rmobsoleteitem._tableDef); 
            public readonly static Meldanix.Data.IntegerColumn OBJECTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("objecttype", rmobsoleteitem._tableDef); 
            public readonly static Meldanix.Data.IntegerColumn PARENTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("parentid", rmobsoleteitem._tableDef); 
            public readonly static Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", rmobsoleteitem._tableDef); 
            /// <summary>
            /// Groups the six columns in the same order as initTableDef.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{OBSOLETEITEMID, OBSOLETEITEMTYPE, OBJECTKEY, OBJECTTYPE, PARENTID, FLAGS});
        }

        #endregion

        /// <summary>
        /// The same names as compile-time constants, usable where a constant is required, such as
        /// attribute arguments or switch labels.
        /// </summary>
        public static class ColumnNames
        {
            public const string OBSOLETEITEMID = "obsoleteitemid"; 
            public const string OBSOLETEITEMTYPE = "obsoleteitemtype"; 
            public const string OBJECTKEY = "objectkey"; 
            public const string OBJECTTYPE = "objecttype"; 
            public const string PARENTID = "parentid"; 
            public const string FLAGS = "flags"; 
        }

    }
}
