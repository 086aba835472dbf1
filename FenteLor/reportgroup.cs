/*
 * Maps a row of the reportgroup table, one per report group, holding its name, a default-date
 * selector, a page string, flags, and print queue and print format numbers. Setters route writes
 * through setFieldIfDifferent. InitializeColumns binds the same fields to the static Columns
 * descriptors, which read the table definition built by initTableDef. SetMaxnumKey fills the key:
 * a zero reportgroupnum is replaced by a generated legacy key for the named data source, while a
 * nonzero value is kept.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Definition: The table ID for reports.
    ///**** Generate Key - reportgroupnum is 63
    /// </summary>
    [Serializable]
    public sealed class reportgroup : DataObject
    {
        #region Instance Fields

        /// <summary>
        /// This is the primary key. A value of 0 means it has not been assigned yet, which is the
        /// condition SetMaxnumKey tests before generating one.
        /// </summary>
        private Int64 _reportgroupnum;
        /// <summary>
        /// Both string fields start at the shared default string rather than null, so readers get
        /// that value until a real one is set or mapped in.
        /// </summary>
        private String _reportgroupname = Default.ONBASE_DEFAULT_STRING;
        private Int64 _defaultdate;
        /// <summary>
        /// This is mapped to a VarChar column declared with width 255 in initTableDef, and the name
        /// field has width 80.
        /// </summary>
        private String _pagestring = Default.ONBASE_DEFAULT_STRING;
        private Int64 _reportgroupflags;
        private Int64 _pqueuenum;
        private Int64 _printformatnum;
        #endregion

        #region Virtual Methods

        /// <summary>
        /// Returns the one static definition shared by all instances of this class.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Properties

        
        /// <summary>
        /// </summary>
        public Int64 reportgroupnum
        {
            get
            {
                return _reportgroupnum;
            }
            set
            {
                setFieldIfDifferent(ref _reportgroupnum, value, "reportgroupnum");
            }
        }
        
        /// <summary>
        /// </summary>
        public String reportgroupname
        {
            get
            {
                return _reportgroupname;
            }
            set
            {
                // Like every setter here, this passes the field by reference with its column name
                // instead of assigning it directly.
                setFieldIfDifferent(ref _reportgroupname, value, "reportgroupname");
            }
        }
        
        /// <summary>
        /// Default date. INTEGER denoting which entry to consider the dates. Possibilities are Created Date (0), Beginning Date (1), and Ending Date (2).
        /// </summary>
        public Int64 defaultdate
        {
            get
            {
                return _defaultdate;
            }
            set
            {
                // The value is stored as given. Nothing here checks that it is one of the three
                // documented values.
                setFieldIfDifferent(ref _defaultdate, value, "defaultdate");
            }
        }
        
        /// <summary>
        /// parameter string for OnePage reports
        /// </summary>
        public String pagestring
        {
            get
            {
                return _pagestring;
            }
            set
            {
                setFieldIfDifferent(ref _pagestring, value, "pagestring");
            }
        }
        
        /// <summary>
        /// </summary>
        public Int64 reportgroupflags
        {
            get
            {
                return _reportgroupflags;
            }
            set
            {
                setFieldIfDifferent(ref _reportgroupflags, value, "reportgroupflags");
            }
        }
        
        /// <summary>
        /// pqueuenum - maintained by OnDemand
        /// </summary>
        public Int64 pqueuenum
        {
            get
            {
                return _pqueuenum;
            }
            set
            {
                setFieldIfDifferent(ref _pqueuenum, value, "pqueuenum");
            }
        }
        
        /// <summary>
        /// </summary>
        public Int64 printformatnum
        {
            get
            {
                return _printformatnum;
            }
            set
            {
                setFieldIfDifferent(ref _printformatnum, value, "printformatnum");
            }
        }
        

        #endregion

        #region Static Methods, Properties, & Fields

        /// <summary>
        /// Created once when the type is initialized. The Columns descriptors depend on it, so it
        /// is in place before any of them is built.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;
        /// <summary>
        /// Lazily set to the class name "reportgroup" on first read and reused afterwards. It
        /// matches the table name given to TableDefinition.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(reportgroup).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Each descriptor is looked up by name in _tableDef. CharColumn is used for the two
        /// VarChar columns and IntegerColumn for the rest.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn REPORTGROUPNUM = DatabaseColumn.Create<IntegerColumn>("reportgroupnum", _tableDef);
            public static readonly CharColumn REPORTGROUPNAME = DatabaseColumn.Create<CharColumn>("reportgroupname", _tableDef);
            public static readonly IntegerColumn DEFAULTDATE = DatabaseColumn.Create<IntegerColumn>("defaultdate", _tableDef);
            public static readonly CharColumn PAGESTRING = DatabaseColumn.Create<CharColumn>("pagestring", _tableDef);
            public static readonly IntegerColumn REPORTGROUPFLAGS = DatabaseColumn.Create<IntegerColumn>("reportgroupflags", _tableDef);
            public static readonly IntegerColumn PQUEUENUM = DatabaseColumn.Create<IntegerColumn>("pqueuenum", _tableDef);
            public static readonly IntegerColumn PRINTFORMATNUM = DatabaseColumn.Create<IntegerColumn>("printformatnum", _tableDef);

            /// <summary>
            /// Lists all seven columns in columnDefs order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(REPORTGROUPNUM, REPORTGROUPNAME, DEFAULTDATE, PAGESTRING, REPORTGROUPFLAGS, PQUEUENUM, PRINTFORMATNUM);
        }

        public static class ColumnNames
        {
            public const string REPORTGROUPNUM = "reportgroupnum";
            public const string REPORTGROUPNAME = "reportgroupname";
            public const string DEFAULTDATE = "defaultdate";
            public const string PAGESTRING = "pagestring";
            public const string REPORTGROUPFLAGS = "reportgroupflags";
            public const string PQUEUENUM = "pqueuenum";
            public const string PRINTFORMATNUM = "printformatnum";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Field order here follows columnDefs. Passing each field by ref lets the mapper read
            // or assign it without calling the setters.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _reportgroupnum, Columns.REPORTGROUPNUM);
                objectMapper.MapColumn(ref _reportgroupname, Columns.REPORTGROUPNAME);
                objectMapper.MapColumn(ref _defaultdate, Columns.DEFAULTDATE);
                objectMapper.MapColumn(ref _pagestring, Columns.PAGESTRING);
                objectMapper.MapColumn(ref _reportgroupflags, Columns.REPORTGROUPFLAGS);
                objectMapper.MapColumn(ref _pqueuenum, Columns.PQUEUENUM);
                objectMapper.MapColumn(ref _printformatnum, Columns.PRINTFORMATNUM);

            });
        }

        

        /// <summary>
        /// Fills the key only while it is still 0. For example, with reportgroupnum 0 a new key is
        /// requested for the data source named by dataSourceName, while with 17 the call leaves 17
        /// in place, so a preset key is never overwritten.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {
            if (this.reportgroupnum == 0)
            {
                // The generated key is assigned through the property, so it goes through
                // setFieldIfDifferent just like a caller's write.
                this.reportgroupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ReportGroupNum);
            }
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
            // Only reportgroupnum carries a nonzero MaxNumKey, and it is the one column
            // SetMaxnumKey fills. The string columns declare their VarChar widths of 80 for the
            // name and 255 for the page string.
            ColumnDefinition[] columnDefs = {
                   new ColumnDefinition ( "reportgroupnum", DataType.Integer ) { Property = "_reportgroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 63 }
                ,  new ColumnDefinition ( "reportgroupname", DataType.VarChar, 80 ) { Property = "_reportgroupname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,  new ColumnDefinition ( "defaultdate", DataType.Integer ) { Property = "_defaultdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,  new ColumnDefinition ( "pagestring", DataType.VarChar, 255 ) { Property = "_pagestring", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,  new ColumnDefinition ( "reportgroupflags", DataType.Integer ) { Property = "_reportgroupflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,  new ColumnDefinition ( "pqueuenum", DataType.Integer ) { Property = "_pqueuenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,  new ColumnDefinition ( "printformatnum", DataType.Integer ) { Property = "_printformatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // reportgroup1 indexes columnDefs[0], which is reportgroupnum, and is not marked
            // unique. Reordering columnDefs would move it to another column.
            IndexDefinition[] indexDefs = {
                  new IndexDefinition ( "reportgroup1", new [] { columnDefs[0] }, DbSpace.Table ) 
            };

            return new TableDefinition ( "reportgroup", columnDefs, indexDefs, DbSpace.Table, typeof ( reportgroup ), "dranerel" );
        }
        #endregion // STATIC METHODS AND FIELDS
    }
}
