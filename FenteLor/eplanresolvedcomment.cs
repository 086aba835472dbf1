/*
 * Maps one row of the eplanresolvedcomment table onto a serializable DataObject: a comment number,
 * its text and text date, a revision number and a page number. initTableDef builds one shared
 * table definition with five columns and a single index on the comment number. GetTableDefinition
 * returns that instance, and the nested Columns class creates typed handles against it.
 * InitializeColumns binds each private field to its handle, and the properties send every change
 * through setFieldIfDifferent. No column is primary and SetMaxnumKey does nothing, so the comment
 * number comes only from the caller or from a loaded row.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    #region DataObject
    [Serializable()]
    public sealed class eplanresolvedcomment : DataObject
    {
        #region Table Definition Methods
        #region TableDefinition Initialization
        /// <summary>
        /// Created during type initialization and shared by every instance. The Columns handles
        /// read it, and that read runs this class's static initializer first, so they find it
        /// already built.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Column Definitions
        private long _eplancommentnum;
        private long _docrevnum;
        private long _pagenum;
        #endregion

        #region Datatype-Specific Column Definitions
        /// <summary>
        /// The text and date start from shared default constants instead of null and the DateTime
        /// default. A new object therefore holds a null string only if null is assigned through the
        /// property.
        /// </summary>
        private string _eptext = Common.Default.ONBASE_DEFAULT_STRING;
        private DateTime _eptextdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        #endregion
        #endregion

        #region Public Properties
        #region Column Properties
        #region Primitive-Typed Column Properties
        public long eplancommentnum
        {
            get { return _eplancommentnum; }
            // Hands the field by reference, the new value and the column name to the base class,
            // which decides what a change means. The name must equal the column name in
            // initTableDef.
            set { setFieldIfDifferent(ref _eplancommentnum, value, "eplancommentnum"); }
        }

        public string eptext
        {
            get { return _eptext; }
            // Declared among the primitive properties although it is a string. Its column is
            // limited to 64000 in initTableDef, and this setter passes the value on without
            // checking its length.
            set { setFieldIfDifferent(ref _eptext, value, "eptext"); }
        }

        public long docrevnum
        {
            get { return _docrevnum; }
            set { setFieldIfDifferent(ref _docrevnum, value, "docrevnum"); }
        }

        public long pagenum
        {
            get { return _pagenum; }
            set { setFieldIfDifferent(ref _pagenum, value, "pagenum"); }
        }
        #endregion

        #region DateTime Column Properties
        public DateTime eptextdate
        {
            get { return _eptextdate; }
            set { setFieldIfDifferent(ref _eptextdate, value, "eptextdate"); }
        }
        #endregion
        #endregion

        #region Helpers
        private static string _tableName;
        /// <summary>
        /// Set lazily from the class name, giving the same text used as the table name in
        /// initTableDef, as long as the class and that string keep the same spelling.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(eplanresolvedcomment).Name;
                }
                return _tableName;
            }
        }
        #endregion
        #endregion

        #region Method Implementations
        #region InitializeColumns
        /// <remarks>
        /// This method should contain the logic of mapping column values to fields.
        /// This logic will be evaluated in both setting and getting the field values.
        /// 
        /// This method should not be called explicitly.
        /// </remarks>
        /// <param name="builder">The <see cref="DatabaseColumnBuilder" /> to use to initialize the columns.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapping order follows the column array, with text and date before revision and
            // page, not the order in which the properties are declared. Fields are passed by
            // reference, so mapper writes skip setFieldIfDifferent.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _eplancommentnum, eplanresolvedcomment.Columns.EPLANCOMMENTNUM);
                objectMapper.MapColumn(ref _eptext, eplanresolvedcomment.Columns.EPTEXT);
                objectMapper.MapColumn(ref _eptextdate, eplanresolvedcomment.Columns.EPTEXTDATE);
                objectMapper.MapColumn(ref _docrevnum, eplanresolvedcomment.Columns.DOCREVNUM);
                objectMapper.MapColumn(ref _pagenum, eplanresolvedcomment.Columns.PAGENUM);
            });
        }
        #endregion

        #region SetMaxnumKey
        /// <summary>
        /// Empty because eplancommentnum is neither primary nor given a MaxNumKey. A new comment
        /// keeps whatever number the caller set, or 0 if none was set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <returns>If non-standard key set, this returns true, otherwise false.</returns>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion
        #endregion

        #region Static Methods


        #region initTableDef
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[5];
            columns[0] = new ColumnDefinition("eplancommentnum", DataType.Long);
            columns[0].Property = "_eplancommentnum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            // The third argument gives the text column its length of 64000, the only column here
            // with an explicit size.
            columns[1] = new ColumnDefinition("eptext", DataType.String, 64000);
            columns[1].Property = "_eptext";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("eptextdate", DataType.DateTime);
            columns[2].Property = "_eptextdate";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("docrevnum", DataType.Long);
            columns[3].Property = "_docrevnum";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("pagenum", DataType.Long);
            columns[4].Property = "_pagenum";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;

            IndexDefinition[] indexes = new IndexDefinition[1];
            // Indexes eplancommentnum alone. It is never marked unique, so this definition lets
            // several rows share one comment number.
            indexes[0] = new IndexDefinition("eplanresolvedcomment1", new ColumnDefinition[] {columns[0]}, DbSpace.DATA);


            // The table name here must match TableName, the Columns handles and the ColumnNames
            // constants.
            return new TableDefinition("eplanresolvedcomment", columns, indexes, DbSpace.DATA, typeof(eplanresolvedcomment), "dranerel");
        }
        #endregion
        #endregion

        #region Constructors
        public eplanresolvedcomment()
            : base() { }
        #endregion

        #region Columns and ColumnNames Implementation
        public static class Columns
        {
            /// <summary>
            /// Each handle is looked up in _tableDef by its column name. eptext is the only
            /// VarcharColumn, matching its String type in initTableDef.
            /// </summary>
            public readonly static Meldanix.Data.IntegerColumn EPLANCOMMENTNUM =
                DatabaseColumn.Create<IntegerColumn>("eplancommentnum", _tableDef);
            public readonly static Meldanix.Data.VarcharColumn EPTEXT =
                DatabaseColumn.Create<VarcharColumn>("eptext", _tableDef);
            public readonly static Meldanix.Data.DateTimeColumn EPTEXTDATE =
                DatabaseColumn.Create<DateTimeColumn>("eptextdate", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn DOCREVNUM =
                DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn PAGENUM =
                DatabaseColumn.Create<IntegerColumn>("pagenum", _tableDef);

            /// <summary>
            /// Lists all five handles in the same order as the column array.
            /// </summary>
            public readonly static Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                EPLANCOMMENTNUM,
                EPTEXT,
                EPTEXTDATE,
                DOCREVNUM,
                PAGENUM,
            });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time copies of the column spellings, for code that needs a name rather than
            /// a handle.
            /// </summary>
            public const string EPLANCOMMENTNUM = "eplancommentnum";
            public const string EPTEXT = "eptext";
            public const string EPTEXTDATE = "eptextdate";
            public const string DOCREVNUM = "docrevnum";
            public const string PAGENUM = "pagenum";
        }

        #endregion
    }
    #endregion
}
