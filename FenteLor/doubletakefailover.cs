/*
 * Maps rows of the doubletakefailover table onto an object with eight fields: seven integer
 * columns held as long and one character column held as a string. The static definition built by
 * initTableDef is the one the typed handles in Columns are created against, and GetTableDefinition
 * returns that same definition, so every instance shares it. Property setters send each change
 * through setFieldIfDifferent with the matching ColumnNames constant. InitializeColumns registers
 * a callback that binds each private field by reference to its handle. No column is primary,
 * identity or indexed, and SetMaxnumKey does nothing.
 */
using System;
using Meldanix.Data;
using FenteLor;
using static FenteLor.Common.Default;

namespace FenteLor
{
    [System.Serializable]
    public sealed class doubletakefailover : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Holds one typed handle per database column. Each handle is created against _tableDef,
        /// and reading that static field makes the outer class finish its static initialization
        /// first, so the definition exists before any handle is built.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);
            public static readonly CharColumn ORIGINALLASTUSEDDRIVE = DatabaseColumn.Create<CharColumn>("originallastuseddrive", _tableDef);
            public static readonly IntegerColumn FAILOVERSTATE = DatabaseColumn.Create<IntegerColumn>("failoverstate", _tableDef);
            public static readonly IntegerColumn DTREVERTJOBNUM = DatabaseColumn.Create<IntegerColumn>("dtrevertjobnum", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly IntegerColumn AUTOREPAIRRESULT = DatabaseColumn.Create<IntegerColumn>("autorepairresult", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);


            /// <summary>
            /// Lists the eight handles in the same order as the backing fields, the map callback
            /// and the column definitions. When a column is added or removed, keep all four lists
            /// and ColumnNames in step.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                new DatabaseColumn[] {
                    DISKGROUPNUM,
                    LOGICALPLATTERNUM,
                    ORIGINALLASTUSEDDRIVE,
                    FAILOVERSTATE,
                    DTREVERTJOBNUM,
                    STATUS,
                    AUTOREPAIRRESULT,
                    USERNUM
                });
        }

        /// <summary>
        /// Holds plain text copies of the column names. The setters pass these to
        /// setFieldIfDifferent, so each one must spell its column exactly as initTableDef does.
        /// </summary>
        public static class ColumnNames
        {            
            public const string DISKGROUPNUM = "diskgroupnum";
            public const string LOGICALPLATTERNUM = "logicalplatternum";
            public const string ORIGINALLASTUSEDDRIVE = "originallastuseddrive";
            public const string FAILOVERSTATE = "failoverstate";
            public const string DTREVERTJOBNUM = "dtrevertjobnum";
            public const string STATUS = "status";
            public const string AUTOREPAIRRESULT = "autorepairresult";
            public const string USERNUM = "usernum";
        }

        /// <summary>
        /// Returns the shared static definition rather than a per-instance copy.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }

        #region column fields

        /// <summary>
        /// Numeric fields start at 0 and the one string field starts at ONBASE_DEFAULT_STRING. A
        /// freshly constructed object holds these values until a setter or the mapper changes them.
        /// </summary>
        private long _diskgroupnum = 0;
        private long _logicalplatternum = 0;
        private string _originallastuseddrive = ONBASE_DEFAULT_STRING;
        private long _failoverstate = 0;
        private long _dtrevertjobnum = 0;
        private long _status = 0;
        private long _autorepairresult = 0;
        private long _usernum = 0;


        #endregion

        #region Properties

        /// <summary>
        /// Each setter hands its backing field by reference, together with the column name, so the
        /// base class can update the field in place. For example, diskgroupnum = 5 passes ref
        /// _diskgroupnum, 5 and "diskgroupnum".
        /// </summary>
        public long diskgroupnum
        {
            get { return _diskgroupnum; }
            set { setFieldIfDifferent(ref _diskgroupnum, value, ColumnNames.DISKGROUPNUM); }
        }

        public long logicalplatternum
        {
            get { return _logicalplatternum; }
            set { setFieldIfDifferent(ref _logicalplatternum, value, ColumnNames.LOGICALPLATTERNUM); }
        }

        public string originallastuseddrive
        {
            get { return _originallastuseddrive; }
            set { setFieldIfDifferent(ref _originallastuseddrive, value, ColumnNames.ORIGINALLASTUSEDDRIVE); }
        }

        public long failoverstate
        {
            get { return _failoverstate; }
            set { setFieldIfDifferent(ref _failoverstate, value, ColumnNames.FAILOVERSTATE); }
        }

        public long dtrevertjobnum
        {
            get { return _dtrevertjobnum; }
            set { setFieldIfDifferent(ref _dtrevertjobnum, value, ColumnNames.DTREVERTJOBNUM); }
        }

        public long status
        {
            get { return _status; }
            set { setFieldIfDifferent(ref _status, value, ColumnNames.STATUS); }
        }

        public long autorepairresult
        {
            get { return _autorepairresult; }
            set { setFieldIfDifferent(ref _autorepairresult, value, ColumnNames.AUTOREPAIRRESULT); }
        }

        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM); }
        }

        #endregion

        /// <summary>
        /// Caches the table name; it stays null until TableName is first read.
        /// </summary>
        private static string _tableName;

        public static string TableName
        {
            get
            {
                // Fills the cache lazily without a lock. Concurrent first reads each compute
                // typeof(doubletakefailover).Name, which is "doubletakefailover", so they all
                // store the same string, and it matches the name given to TableDefinition below.
                if (_tableName == null)
                {
                    _tableName = typeof(doubletakefailover).Name;
                }

                return _tableName;
            }

        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers a callback instead of mapping immediately. The lambda captures this
            // instance, and each MapColumn call receives a field by reference so the mapper can
            // read or write it directly, in the same order as Columns.All.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
                objectMapper.MapColumn(ref _originallastuseddrive, Columns.ORIGINALLASTUSEDDRIVE);
                objectMapper.MapColumn(ref _failoverstate, Columns.FAILOVERSTATE);
                objectMapper.MapColumn(ref _dtrevertjobnum, Columns.DTREVERTJOBNUM);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _autorepairresult, Columns.AUTOREPAIRRESULT);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
			});
        }

        /// <summary>
        /// Has an empty body, which matches the definition below: no column is primary or identity
        /// and every MaxNumKey is 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName){}


        public override bool UseNonStandardKeyGeneration
        { get { return false; } }



        #region Table Definition

        /// <summary>
        /// Builds the definition once during static initialization; GetTableDefinition and every
        /// handle in Columns share it.
        /// </summary>
        [NonSerializedAttribute]
        private static TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef()
        {
            // DataType.Int columns back long fields, and originallastuseddrive is a Char column of
            // length 255. Property names the private field that each column pairs with.
            ColumnDefinition[] tableColumns = new ColumnDefinition[]
            {
                new ColumnDefinition("diskgroupnum", DataType.Int) { Property = "_diskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,new ColumnDefinition("logicalplatternum", DataType.Int) { Property = "_logicalplatternum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,new ColumnDefinition("originallastuseddrive", DataType.Char, 255) { Property = "_originallastuseddrive", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,new ColumnDefinition("failoverstate", DataType.Int) { Property = "_failoverstate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,new ColumnDefinition("dtrevertjobnum", DataType.Int) { Property = "_dtrevertjobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,new ColumnDefinition("status", DataType.Int) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,new ColumnDefinition("autorepairresult", DataType.Int) { Property = "_autorepairresult", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,new ColumnDefinition("usernum", DataType.Int) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // Creates the definition with an empty index array, DbSpace.Rows and this type. The
            // string "dranerel" is passed through as it stands.
            return new TableDefinition("doubletakefailover", tableColumns, new IndexDefinition[0], Meldanix.Data.DbSpace.Rows, typeof(doubletakefailover), "dranerel");
        }


        #endregion

        #region Identity

        /// <summary>
        /// Does nothing beyond calling base(), so every field keeps its initializer value.
        /// </summary>
        public doubletakefailover() : base()
        {

        }


        #endregion

   }
}
