/*
 * Maps one row of the cbwksitems table, an item placed in a workspace, onto an object whose twelve
 * private fields mirror the table's columns. initTableDef builds the column, key and index
 * definition once for the type. Columns wraps each column name with that definition for queries,
 * ColumnNames supplies the names the setters report changes under, and InitializeColumns binds
 * each field to its column object by reference. Seven columns together form the primary key and
 * none is generated, so callers fill them all in before saving. The table and all five indexes go
 * to the ConfigSettings area.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Table mapping for cbwksitems, one row per item placed in a workspace. The primary key spans
    /// several columns, so a row is identified by the full set of key values rather than by a
    /// single generated number.
    /// </summary>
    [Serializable]
    public sealed class cbwksitems : DataObject
    {
        #region Columns

        /// <summary>
        /// Column objects used to build queries, each created from a column name and _tableDef, so
        /// the names here must match those given to ColumnDefinition in initTableDef. Reading any
        /// of these fields first runs the outer type's static initializer, so _tableDef is already
        /// built when they read it, and initTableDef never touches Columns, so the two initializers
        /// do not depend on each other in a loop.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn WORKSPACENUM = DatabaseColumn.Create<IntegerColumn>(
                "workspacenum",
                _tableDef);

            public static readonly IntegerColumn TYPEOFITEM = DatabaseColumn.Create<IntegerColumn>(
                "typeofitem",
                _tableDef);

            public static readonly IntegerColumn THREADID = DatabaseColumn.Create<IntegerColumn>(
                "threadid",
                _tableDef);

            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(
                "itemnum",
                _tableDef);

            public static readonly IntegerColumn OBJECTID = DatabaseColumn.Create<IntegerColumn>(
                "objectid",
                _tableDef);

            /// <summary>
            /// DATEADDED is the only DateTimeColumn; the other eleven columns are IntegerColumns.
            /// </summary>
            public static readonly DateTimeColumn DATEADDED = DatabaseColumn.Create<DateTimeColumn>(
                "dateadded",
                _tableDef);

            public static readonly IntegerColumn USERADDED = DatabaseColumn.Create<IntegerColumn>(
                "useradded",
                _tableDef);

            public static readonly IntegerColumn SCHEDMEETNUM = DatabaseColumn.Create<IntegerColumn>(
                "schedmeetnum",
                _tableDef);

            public static readonly IntegerColumn SECURITYFLAGS = DatabaseColumn.Create<IntegerColumn>(
                "securityflags",
                _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(
                "flags",
                _tableDef);

            public static readonly IntegerColumn CBFOLDERNUM = DatabaseColumn.Create<IntegerColumn>(
                "cbfoldernum",
                _tableDef);

            public static readonly IntegerColumn INCBFOLDERNUM = DatabaseColumn.Create<IntegerColumn>(
                "incbfoldernum",
                _tableDef);

            /// <summary>
            /// Same twelve columns and order as initTableDef; the index definitions below refer to
            /// these columns by position.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                WORKSPACENUM,
                TYPEOFITEM,
                THREADID,
                ITEMNUM,
                OBJECTID,
                DATEADDED,
                USERADDED,
                SCHEDMEETNUM,
                SECURITYFLAGS,
                FLAGS,
                CBFOLDERNUM,
                INCBFOLDERNUM,
            });
        }

        #endregion

        #region ColumnNames

        /// <summary>
        /// Each constant is the change name a property setter reports and must equal the string
        /// given to DatabaseColumn.Create in Columns and to ColumnDefinition in initTableDef, so
        /// renaming a column means changing all three places.
        /// </summary>
        public static class ColumnNames
        {
            public const string WORKSPACENUM = "workspacenum";
            public const string TYPEOFITEM = "typeofitem";
            public const string THREADID = "threadid";
            public const string ITEMNUM = "itemnum";
            public const string OBJECTID = "objectid";
            public const string DATEADDED = "dateadded";
            public const string USERADDED = "useradded";
            public const string SCHEDMEETNUM = "schedmeetnum";
            public const string SECURITYFLAGS = "securityflags";
            public const string FLAGS = "flags";
            public const string CBFOLDERNUM = "cbfoldernum";
            public const string INCBFOLDERNUM = "incbfoldernum";
        }

        #endregion

        #region Column Properties

        /// <summary>
        /// Every integer column is held as a long, although initTableDef declares each of them as
        /// DataType.INT.
        /// </summary>
        private long _workspacenum;

        private long _typeofitem;

        private long _threadid;

        private long _itemnum;

        private long _objectid;

        /// <summary>
        /// Starts from the shared default date instead of DateTime.MinValue, so an unset dateadded
        /// is mapped as that default.
        /// </summary>
        private DateTime _dateadded = Default.ONBASE_DEFAULT_DATETIME;

        private long _useradded;

        private long _schedmeetnum;

        private long _securityflags;

        private long _flags;

        private long _cbfoldernum;

        private long _incbfoldernum;

        /// <summary>
        /// Returns the one static definition shared by every instance, the same object the Columns
        /// entries were created with.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Each setter passes its backing field by reference, together with its column name, to
        /// setFieldIfDifferent. Setting any of the seven key columns this way changes which row the
        /// object stands for, since the row is identified by the whole key.
        /// </summary>
        public long workspacenum
        {
            get { return _workspacenum; }
            set { setFieldIfDifferent(ref _workspacenum, value, ColumnNames.WORKSPACENUM); }
        }

        public long typeofitem
        {
            get { return _typeofitem; }
            set { setFieldIfDifferent(ref _typeofitem, value, ColumnNames.TYPEOFITEM); }
        }

        public long threadid
        {
            get { return _threadid; }
            set { setFieldIfDifferent(ref _threadid, value, ColumnNames.THREADID); }
        }

        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM); }
        }

        public long objectid
        {
            get { return _objectid; }
            set { setFieldIfDifferent(ref _objectid, value, ColumnNames.OBJECTID); }
        }

        /// <summary>
        /// Nothing in this class stamps the current time, so dateadded holds whatever the caller
        /// set, or the shared default if it was never set.
        /// </summary>
        public DateTime dateadded
        {
            get { return _dateadded; }
            set { setFieldIfDifferent(ref _dateadded, value, ColumnNames.DATEADDED); }
        }

        public long useradded
        {
            get { return _useradded; }
            set { setFieldIfDifferent(ref _useradded, value, ColumnNames.USERADDED); }
        }

        public long schedmeetnum
        {
            get { return _schedmeetnum; }
            set { setFieldIfDifferent(ref _schedmeetnum, value, ColumnNames.SCHEDMEETNUM); }
        }

        public long securityflags
        {
            get { return _securityflags; }
            set { setFieldIfDifferent(ref _securityflags, value, ColumnNames.SECURITYFLAGS); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }

        /// <summary>
        /// Both folder numbers are plain longs here, and nothing in this class checks them against
        /// the cbfoldernum key of the cbwksfolder table.
        /// </summary>
        public long cbfoldernum
        {
            get { return _cbfoldernum; }
            set { setFieldIfDifferent(ref _cbfoldernum, value, ColumnNames.CBFOLDERNUM); }
        }

        public long incbfoldernum
        {
            get { return _incbfoldernum; }
            set { setFieldIfDifferent(ref _incbfoldernum, value, ColumnNames.INCBFOLDERNUM); }
        }
        #endregion

        #region Additional Properties

        /// <summary>
        /// Filled on the first read of TableName from the type's own name, "cbwksitems", which
        /// matches the literal passed to TableDefinition.
        /// </summary>
        private static string _tableName = null;

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof (cbwksitems).Name;

                return _tableName;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Fields take their starting values from their declarations, so a new object has zero in
        /// every integer column and the shared default date in dateadded.
        /// </summary>
        public cbwksitems()
        {
        }

        #endregion

        #region TableDefinition

        /// <summary>
        /// Built once when the type is first used, before any column object in Columns reads it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// The map action lists the fields in the same order as the definition array. Because each
        /// field is passed by reference, the mapper works on the fields themselves rather than
        /// through the properties, so values it writes do not go through setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _workspacenum, Columns.WORKSPACENUM);
                    objectMapper.MapColumn(ref _typeofitem, Columns.TYPEOFITEM);
                    objectMapper.MapColumn(ref _threadid, Columns.THREADID);
                    objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                    objectMapper.MapColumn(ref _objectid, Columns.OBJECTID);
                    objectMapper.MapColumn(ref _dateadded, Columns.DATEADDED);
                    objectMapper.MapColumn(ref _useradded, Columns.USERADDED);
                    objectMapper.MapColumn(ref _schedmeetnum, Columns.SCHEDMEETNUM);
                    objectMapper.MapColumn(ref _securityflags, Columns.SECURITYFLAGS);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref _cbfoldernum, Columns.CBFOLDERNUM);
                    objectMapper.MapColumn(ref _incbfoldernum, Columns.INCBFOLDERNUM);
                });
        }

        /// <summary>
        /// Left empty on purpose: no column has a MaxNumKey, so no key is generated here. Callers
        /// must set every key column before saving, and a zero stays zero.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Builds the definition in three steps: twelve ColumnDefinitions with name, type, backing
        /// field name and key flags; five indexes that reuse those same objects; and the
        /// TableDefinition that ties them to the table name, storage area, mapped type and owner
        /// "dranerel". Property must hold the exact private field name, for example "_workspacenum"
        /// for column 0.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The indexes below refer to columns by position (0, 2, 3, 4, 10, 11), so inserting or
            // reordering columns here shifts what they cover.
            ColumnDefinition[] columns = new ColumnDefinition[12];

            columns[0] = new ColumnDefinition("workspacenum", DataType.INT);
            columns[0].Property = "_workspacenum";
            // Primary key columns are workspacenum, typeofitem, threadid, itemnum, objectid,
            // schedmeetnum and cbfoldernum. Two rows count as the same item only when all seven
            // match.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;

            // No index below includes typeofitem or schedmeetnum, and incbfoldernum is the only
            // non-key column that any index covers.
            columns[1] = new ColumnDefinition("typeofitem", DataType.INT);
            columns[1].Property = "_typeofitem";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            columns[2] = new ColumnDefinition("threadid", DataType.INT);
            columns[2].Property = "_threadid";
            columns[2].IsPrimary = true;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;

            // For example, two items that both have workspacenum 5, threadid 0 and itemnum 12 are
            // still different rows if their objectid differs.
            columns[3] = new ColumnDefinition("itemnum", DataType.INT);
            columns[3].Property = "_itemnum";
            columns[3].IsPrimary = true;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;

            columns[4] = new ColumnDefinition("objectid", DataType.INT);
            columns[4].Property = "_objectid";
            columns[4].IsPrimary = true;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;

            // This is the only DATETIME column, which matches DATEADDED being created as a
            // DateTimeColumn.
            columns[5] = new ColumnDefinition("dateadded", DataType.DATETIME);
            columns[5].Property = "_dateadded";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;

            columns[6] = new ColumnDefinition("useradded", DataType.INT);
            columns[6].Property = "_useradded";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;

            columns[7] = new ColumnDefinition("schedmeetnum", DataType.INT);
            columns[7].Property = "_schedmeetnum";
            // schedmeetnum is part of the key, although it comes after the non-key columns
            // dateadded and useradded.
            columns[7].IsPrimary = true;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;

            // Neither flag column is in the key or in any index, so changing either one leaves the
            // row's identity and index entries as they were.
            columns[8] = new ColumnDefinition("securityflags", DataType.INT);
            columns[8].Property = "_securityflags";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;

            columns[9] = new ColumnDefinition("flags", DataType.INT);
            columns[9].Property = "_flags";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;

            columns[10] = new ColumnDefinition("cbfoldernum", DataType.INT);
            columns[10].Property = "_cbfoldernum";
            // cbfoldernum is part of the key, while incbfoldernum, the next column, is not.
            columns[10].IsPrimary = true;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;

            columns[11] = new ColumnDefinition("incbfoldernum", DataType.INT);
            columns[11].Property = "_incbfoldernum";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;

            // Indexes 1 to 3 pair workspacenum with threadid, itemnum and objectid for lookups
            // within one workspace. Indexes 4 and 5 cover the two folder numbers on their own.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("cbwksitems1", new ColumnDefinition[] {columns[0], columns[2]}, DbSpace.ConfigSettings),
                new IndexDefinition("cbwksitems2", new ColumnDefinition[] {columns[0], columns[3]}, DbSpace.ConfigSettings),
                new IndexDefinition("cbwksitems3", new ColumnDefinition[] {columns[0], columns[4]}, DbSpace.ConfigSettings),
                new IndexDefinition("cbwksitems4", new ColumnDefinition[] {columns[10]}, DbSpace.ConfigSettings),
                new IndexDefinition("cbwksitems5", new ColumnDefinition[] {columns[11]}, DbSpace.ConfigSettings),
            };

            // Unlike the attribute and folder tables, this table and its indexes are stored in the
            // ConfigSettings area.
            return new TableDefinition("cbwksitems", columns, indexes, DbSpace.ConfigSettings, typeof(cbwksitems), "dranerel");
        }

        #endregion
    }
}
