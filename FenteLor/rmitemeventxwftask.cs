/*
 * Maps one row of the rmitemeventxwftask table onto an object whose six columns are all integers,
 * held as long fields. The schema is built once by initTableDef into the static _tableDef,
 * returned by GetTableDefinition, and used to create the nested Columns handles. Setters send
 * changes through setFieldIfDifferent with each column's name. InitializeColumns binds each field
 * by reference to its column. Key values are not generated here, because SetMaxnumKey is empty and
 * UseNonStandardKeyGeneration is true.
 */
using System;

using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// rmitemeventxwftask database table access class.
    /// 
    /// </summary>
    [Serializable]
    public sealed class rmitemeventxwftask : DataObject
    {
        #region variables
        /// <summary>
        /// Primary key, starting at 0. Nothing in this class assigns it.
        /// </summary>
        private long _itemxtaskid;
        /// <summary>
        /// Every field is a long that starts at 0, so no ONBASE default constants are used and
        /// Default is not imported.
        /// </summary>
        private long _eventid;
        private long _itemid;
        private long _eventitemtype;
        private long _tasknum;
        /// <summary>
        /// Stored as one whole integer; this class gives no meaning to individual bits.
        /// </summary>
        private long _flags;
        #endregion // variables

        #region Required functions and Variables
        /// <summary>
        /// Static field containing structure of schema table
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Return the TableDefinition for this object
        /// </summary>
        /// <returns>The TableDefinition for this object</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same shared definition object.
            return _tableDef;
        }
        #region Columns structure
        /// <summary>
        /// Column handles are created on Columns' first use. Reading _tableDef forces the outer
        /// static initializer to finish, so initTableDef must not read Columns, or it would see a
        /// null _tableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ITEMXTASKID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMXTASKID, _tableDef);
            public static readonly IntegerColumn EVENTID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EVENTID, _tableDef);
            public static readonly IntegerColumn ITEMID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMID, _tableDef);
            public static readonly IntegerColumn EVENTITEMTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EVENTITEMTYPE, _tableDef);
            public static readonly IntegerColumn TASKNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TASKNUM, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            /// <summary>
            /// The order of All matches the ColumnDefinition array and the map action. Keep them
            /// aligned when a column is added.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {ITEMXTASKID, EVENTID, ITEMID, EVENTITEMTYPE, TASKNUM, FLAGS});
        }
        #endregion // columns
        #region ColumnNames structure
        /// <summary>
        /// These strings also appear as literals in the setters and in initTableDef. Change them
        /// together.
        /// </summary>
        public static class ColumnNames
        {
            public const string ITEMXTASKID = "itemxtaskid";
            public const string EVENTID = "eventid";
            public const string ITEMID = "itemid";
            public const string EVENTITEMTYPE = "eventitemtype";
            public const string TASKNUM = "tasknum";
            public const string FLAGS = "flags";
        }
        #endregion // columnnames

        /// <summary>
        /// Table name of the table accessed by this access class
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Lazily cached. Concurrent first reads each compute the same value.
                if (_tableName == null)
                {
                    // Gives the class name, rmitemeventxwftask, which equals the table name given
                    // to TableDefinition. A class rename would split the two.
                    _tableName = typeof(rmitemeventxwftask).Name;
                }
                    
                return _tableName;
            }
        }
        #endregion // Required functions and Variables

        #region Table Properties
        public long itemxtaskid
        {
            get { return _itemxtaskid; }
            // The field is passed by reference with its column name, so setFieldIfDifferent can
            // compare and assign in place.
            set { setFieldIfDifferent<long>(ref _itemxtaskid, value, "itemxtaskid"); }
        }
        public long eventid
        {
            get { return _eventid; }
            set { setFieldIfDifferent<long>(ref _eventid, value, "eventid"); }
        }
        public long itemid
        {
            get { return _itemid; }
            set { setFieldIfDifferent<long>(ref _itemid, value, "itemid"); }
        }
        public long eventitemtype
        {
            get { return _eventitemtype; }
            set { setFieldIfDifferent<long>(ref _eventitemtype, value, "eventitemtype"); }
        }
        public long tasknum
        {
            get { return _tasknum; }
            set { setFieldIfDifferent<long>(ref _tasknum, value, "tasknum"); }
        }
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }

        #endregion // Table Properties

        #region DataObject property overrides
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // All six bindings pair a long field with an IntegerColumn, matching DataType.Integer
            // in initTableDef.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _itemxtaskid, Columns.ITEMXTASKID);
                objectMapper.MapColumn(ref _eventid, Columns.EVENTID);
                objectMapper.MapColumn(ref _itemid, Columns.ITEMID);
                objectMapper.MapColumn(ref _eventitemtype, Columns.EVENTITEMTYPE);
                objectMapper.MapColumn(ref _tasknum, Columns.TASKNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty, so dataSourceName is ignored and itemxtaskid keeps the value last set on the
        /// object.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // no standard key generation know path for itemxtaskid
        }
        public override bool UseNonStandardKeyGeneration { get { return true; } }

        #endregion // DataObject property overrides
        /// <summary>
        /// Property containing the structure of this schema's table
        /// </summary>
        /// <returns>table definition structure</returns>
        internal static TableDefinition initTableDef()
        {
            // this method should be called only once
				ColumnDefinition tempItemxtaskid = new ColumnDefinition("itemxtaskid", DataType.Integer);
				tempItemxtaskid.Property = "_itemxtaskid";
				// itemxtaskid is the only primary column. It is not an identity column and has
				// MaxNumKey 0, consistent with the empty SetMaxnumKey.
				tempItemxtaskid.IsPrimary = true;
				tempItemxtaskid.IsIdentity = false;
				tempItemxtaskid.MaxNumKey = 0;
            ColumnDefinition tempEventid = new ColumnDefinition("eventid", DataType.Integer);
				tempEventid.Property = "_eventid";
				tempEventid.IsPrimary = false;
				tempEventid.IsIdentity = false;
				tempEventid.MaxNumKey = 0;
            ColumnDefinition tempItemid = new ColumnDefinition("itemid", DataType.Integer);
				tempItemid.Property = "_itemid";
				tempItemid.IsPrimary = false;
				tempItemid.IsIdentity = false;
				tempItemid.MaxNumKey = 0;
            ColumnDefinition tempEventitemtype = new ColumnDefinition("eventitemtype", DataType.Integer);
				tempEventitemtype.Property = "_eventitemtype";
				tempEventitemtype.IsPrimary = false;
				tempEventitemtype.IsIdentity = false;
				tempEventitemtype.MaxNumKey = 0;
            ColumnDefinition tempTasknum = new ColumnDefinition("tasknum", DataType.Integer);
				tempTasknum.Property = "_tasknum";
				tempTasknum.IsPrimary = false;
				tempTasknum.IsIdentity = false;
				tempTasknum.MaxNumKey = 0;
            ColumnDefinition tempFlags = new ColumnDefinition("flags", DataType.Integer);
				tempFlags.Property = "_flags";
				tempFlags.IsPrimary = false;
				tempFlags.IsIdentity = false;
				tempFlags.MaxNumKey = 0;
            // The only index is unique on itemxtaskid. eventid, itemid and tasknum have no index
            // here, and rows repeating them do not collide.
            IndexDefinition tempRmitemeventxwftask1 = new IndexDefinition("rmitemeventxwftask1", new ColumnDefinition[] { tempItemxtaskid }, DbSpace.Data);
				tempRmitemeventxwftask1.IsUnique = true;
            // The column order matches Columns.All. The last argument is passed through as given.
            return new TableDefinition("rmitemeventxwftask",
				new ColumnDefinition[] {tempItemxtaskid,tempEventid,tempItemid,tempEventitemtype,tempTasknum,tempFlags}, 
				new IndexDefinition[] {tempRmitemeventxwftask1}, 
				DbSpace.Data,typeof(rmitemeventxwftask), "dranerel");
        }
    } // rmitemeventxwftask
} // meldanix.schema
