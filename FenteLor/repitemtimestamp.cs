/*
 * Maps one row of the repitemtimestamp table onto a data object, keyed by an item number and type,
 * with creation and last-change dates, the user numbers that go with them, and a flags value. Each
 * property setter hands its backing field by reference to setFieldIfDifferent along with the
 * column name. InitializeColumns registers a map action that binds the same fields to the Columns
 * descriptors. Those descriptors read the static table definition, which initTableDef builds when
 * the type is first initialized. SetMaxnumKey is empty, so callers supply both key values
 * themselves.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    ///   No MaxNum for Item 1 && Seq 1 
    /// </summary>
    [Serializable]
    public sealed class repitemtimestamp : DataObject
    {
        #region Instance Fields

        /// <summary>
        /// Together with _repitemtype this forms the composite primary key. No generator fills it,
        /// so it stays 0 unless a caller or the map action sets it.
        /// </summary>
        private Int64 _repitemnum;
        private Int64 _repitemtype;
        /// <summary>
        /// Starts at the shared default date rather than DateTime.MinValue, so an object that has
        /// not been filled carries that default; _lastmodifieddate starts the same way.
        /// </summary>
        private DateTime _createddate = Default.ONBASE_DEFAULT_DATETIME;
        private Int64 _createdusernum;
        private DateTime _lastmodifieddate = Default.ONBASE_DEFAULT_DATETIME;
        private Int64 _lastmodifiedusernum;
        private Int64 _flags;
        #endregion

        #region Virtual Methods

        /// <summary>
        /// Returns the single static definition, so every instance of this class describes the same
        /// table, columns and index.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Properties

        
        /// <summary>
        /// </summary>
        public Int64 repitemnum
        {
            get
            {
                return _repitemnum;
            }
            set
            {
                // The string passed here is the same text as ColumnNames.REPITEMNUM. Every setter
                // below follows this pattern with its own column name, so rename both together.
                setFieldIfDifferent(ref _repitemnum, value, "repitemnum");
            }
        }
        
        /// <summary>
        /// </summary>
        public Int64 repitemtype
        {
            get
            {
                return _repitemtype;
            }
            set
            {
                setFieldIfDifferent(ref _repitemtype, value, "repitemtype");
            }
        }
        
        /// <summary>
        /// </summary>
        public DateTime createddate
        {
            get
            {
                return _createddate;
            }
            set
            {
                setFieldIfDifferent(ref _createddate, value, "createddate");
            }
        }
        
        /// <summary>
        /// </summary>
        public Int64 createdusernum
        {
            get
            {
                return _createdusernum;
            }
            set
            {
                setFieldIfDifferent(ref _createdusernum, value, "createdusernum");
            }
        }
        
        /// <summary>
        /// </summary>
        public DateTime lastmodifieddate
        {
            get
            {
                return _lastmodifieddate;
            }
            set
            {
                setFieldIfDifferent(ref _lastmodifieddate, value, "lastmodifieddate");
            }
        }
        
        /// <summary>
        /// </summary>
        public Int64 lastmodifiedusernum
        {
            get
            {
                return _lastmodifiedusernum;
            }
            set
            {
                setFieldIfDifferent(ref _lastmodifiedusernum, value, "lastmodifiedusernum");
            }
        }
        
        /// <summary>
        /// </summary>
        public Int64 flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }
        

        #endregion

        #region Static Methods, Properties, & Fields

        /// <summary>
        /// Built once by initTableDef during type initialization. Reading any Columns member first
        /// triggers this initializer, because the Columns initializers pass this field in, so they
        /// never see it unset.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;
        /// <summary>
        /// On first read this computes the class name and caches it, and later reads reuse the
        /// cached value. Here it gives "repitemtimestamp", which matches the table name passed to
        /// TableDefinition.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(repitemtimestamp).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Typed column descriptors, each created by name against _tableDef. Every name here is one
        /// of the names defined in initTableDef's columnDefs, and a name that is not there would
        /// not match any column.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn REPITEMNUM = DatabaseColumn.Create<IntegerColumn>("repitemnum", _tableDef);
            public static readonly IntegerColumn REPITEMTYPE = DatabaseColumn.Create<IntegerColumn>("repitemtype", _tableDef);
            public static readonly DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>("createddate", _tableDef);
            public static readonly IntegerColumn CREATEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("createdusernum", _tableDef);
            public static readonly DateTimeColumn LASTMODIFIEDDATE = DatabaseColumn.Create<DateTimeColumn>("lastmodifieddate", _tableDef);
            public static readonly IntegerColumn LASTMODIFIEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("lastmodifiedusernum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All lists the seven descriptors in the same order as columnDefs and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(REPITEMNUM, REPITEMTYPE, CREATEDDATE, CREATEDUSERNUM, LASTMODIFIEDDATE, LASTMODIFIEDUSERNUM, FLAGS);
        }

        public static class ColumnNames
        {
            public const string REPITEMNUM = "repitemnum";
            public const string REPITEMTYPE = "repitemtype";
            public const string CREATEDDATE = "createddate";
            public const string CREATEDUSERNUM = "createdusernum";
            public const string LASTMODIFIEDDATE = "lastmodifieddate";
            public const string LASTMODIFIEDUSERNUM = "lastmodifiedusernum";
            public const string FLAGS = "flags";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Passing each field by ref lets the mapper read or assign the field itself, bypassing
            // setFieldIfDifferent. Adding a column means adding a field, a property, entries in
            // Columns and ColumnNames, a line here and a ColumnDefinition.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _repitemnum, Columns.REPITEMNUM);
                objectMapper.MapColumn(ref _repitemtype, Columns.REPITEMTYPE);
                objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
                objectMapper.MapColumn(ref _createdusernum, Columns.CREATEDUSERNUM);
                objectMapper.MapColumn(ref _lastmodifieddate, Columns.LASTMODIFIEDDATE);
                objectMapper.MapColumn(ref _lastmodifiedusernum, Columns.LASTMODIFIEDUSERNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);

            });
        }

        

        /// <summary>
        /// Left empty because neither key column has a nonzero MaxNumKey. A zero repitemnum or
        /// repitemtype is left as 0 rather than replaced.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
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
            // Each Property string names the private field its column maps to and must stay in
            // step with that field. The order matters because the index below picks columns by
            // array position.
            ColumnDefinition[] columnDefs = {
                   new ColumnDefinition ( "repitemnum", DataType.Integer ) { Property = "_repitemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }
                ,  new ColumnDefinition ( "repitemtype", DataType.Integer ) { Property = "_repitemtype", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }
                ,  new ColumnDefinition ( "createddate", DataType.DateTime ) { Property = "_createddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,  new ColumnDefinition ( "createdusernum", DataType.Integer ) { Property = "_createdusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,  new ColumnDefinition ( "lastmodifieddate", DataType.DateTime ) { Property = "_lastmodifieddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,  new ColumnDefinition ( "lastmodifiedusernum", DataType.Integer ) { Property = "_lastmodifiedusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,  new ColumnDefinition ( "flags", DataType.Integer ) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // repitemtimestamp1 covers columnDefs[0] and columnDefs[1], that is repitemnum and
            // repitemtype, and is marked unique. If columnDefs were reordered, the index would
            // silently cover different columns.
            IndexDefinition[] indexDefs = {
                  new IndexDefinition ( "repitemtimestamp1", new [] { columnDefs[0], columnDefs[1] }, DbSpace.Table ) { IsUnique = true }
            };

            return new TableDefinition ( "repitemtimestamp", columnDefs, indexDefs, DbSpace.Table, typeof ( repitemtimestamp ), "dranerel" );
        }
        #endregion // STATIC METHODS AND FIELDS
    }
}
