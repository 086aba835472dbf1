/*
 * Maps one row of the lbimsitemdata table onto a serializable data object that has twelve integer
 * columns and eight character columns. The static initializer calls initTableDef once to build a
 * single TableDefinition that records every column's type, width and key flags. The Columns class
 * wraps those definitions as typed column objects, and ColumnNames offers the same names as
 * constant strings. Each property reads its private field and hands writes to the inherited
 * setFieldIfDifferent along with the column name. InitializeColumns registers a mapping that binds
 * each field by reference to its column, so the same column name text must agree in all of these
 * places.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Sealed and serializable, each instance holds one row, and itemnum is the only column that
    /// initTableDef marks as primary.
    /// </summary>
    [Serializable]
    public sealed class lbimsitemdata : global::Meldanix.Data.DataObject
    {
        #region Private Data

        /// <summary>
        /// Every character field starts at Common.Default.ONBASE_DEFAULT_STRING, so a newly
        /// constructed object returns that shared value from each string property until a setter or
        /// the column mapping replaces it.
        /// </summary>
        private string _appliedamtopid = Common.Default.ONBASE_DEFAULT_STRING,
                       _appliedamtjob  = Common.Default.ONBASE_DEFAULT_STRING,
                       _audittrail = Common.Default.ONBASE_DEFAULT_STRING,
                       _arcdata = Common.Default.ONBASE_DEFAULT_STRING,
                       _ocrscanline = Common.Default.ONBASE_DEFAULT_STRING,
                       _micrscanline = Common.Default.ONBASE_DEFAULT_STRING,
                       _imsrejectreason = Common.Default.ONBASE_DEFAULT_STRING,
                       _arcreason = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Integer columns are held as long, and these fields start at 0, the C# default, so a new
        /// object reports itemnum 0 until a key value is assigned.
        /// </summary>
        private long _itemnum,
                     _imsdoctypeid,
                     _imsdoctype,
                     _p2seqnum,
                     _transeqnum,
                     _p2pocketseqnum,
                     _p2endofblock,
                     _appliedamtindex,
                     _imsbankid,
                     _arcflag,
                     _rejectjob,
                     _ieitem;

        /// <summary>
        /// Caches the result of TableName and stays null until that getter first runs.
        /// </summary>
        private static string _tableName;

        #endregion


        #region Construction

        /// <summary>
        /// Leaves every field at its initializer value; the static table definition is built by the
        /// type's static initializer, not by this constructor.
        /// </summary>
        public lbimsitemdata() {}

        #endregion


        #region Public Properties

        /// <summary>
        /// Each column object is created from its name and the shared _tableDef. The first access
        /// to this nested class reads lbimsitemdata._tableDef, which forces the outer static
        /// initializer and so runs initTableDef first. That order holds only because initTableDef
        /// refers to no member of Columns: a reference from there back into Columns would read
        /// _tableDef before it is assigned.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn IMSDOCTYPEID = DatabaseColumn.Create<IntegerColumn>("imsdoctypeid", _tableDef);
            public static readonly IntegerColumn IMSDOCTYPE = DatabaseColumn.Create<IntegerColumn>("imsdoctype", _tableDef);
            public static readonly IntegerColumn P2SEQNUM = DatabaseColumn.Create<IntegerColumn>("p2seqnum", _tableDef);
            public static readonly IntegerColumn TRANSEQNUM = DatabaseColumn.Create<IntegerColumn>("transeqnum", _tableDef);
            public static readonly CharColumn APPLIEDAMTOPID = DatabaseColumn.Create<CharColumn>("appliedamtopid", _tableDef);
            public static readonly CharColumn APPLIEDAMTJOB = DatabaseColumn.Create<CharColumn>("appliedamtjob", _tableDef);
            public static readonly IntegerColumn P2POCKETSEQNUM = DatabaseColumn.Create<IntegerColumn>("p2pocketseqnum", _tableDef);
            public static readonly IntegerColumn P2ENDOFBLOCK = DatabaseColumn.Create<IntegerColumn>("p2endofblock", _tableDef);
            public static readonly IntegerColumn APPLIEDAMTINDEX = DatabaseColumn.Create<IntegerColumn>("appliedamtindex", _tableDef);
            public static readonly IntegerColumn IMSBANKID = DatabaseColumn.Create<IntegerColumn>("imsbankid", _tableDef);
            public static readonly CharColumn AUDITTRAIL = DatabaseColumn.Create<CharColumn>("audittrail", _tableDef);
            public static readonly IntegerColumn ARCFLAG = DatabaseColumn.Create<IntegerColumn>("arcflag", _tableDef);
            public static readonly CharColumn ARCDATA = DatabaseColumn.Create<CharColumn>("arcdata", _tableDef);
            public static readonly CharColumn OCRSCANLINE = DatabaseColumn.Create<CharColumn>("ocrscanline", _tableDef);
            public static readonly CharColumn MICRSCANLINE = DatabaseColumn.Create<CharColumn>("micrscanline", _tableDef);
            public static readonly CharColumn IMSREJECTREASON = DatabaseColumn.Create<CharColumn>("imsrejectreason", _tableDef);
            public static readonly IntegerColumn REJECTJOB = DatabaseColumn.Create<IntegerColumn>("rejectjob", _tableDef);
            public static readonly IntegerColumn IEITEM = DatabaseColumn.Create<IntegerColumn>("ieitem", _tableDef);
            public static readonly CharColumn ARCREASON = DatabaseColumn.Create<CharColumn>("arcreason", _tableDef);

            /// <summary>
            /// All lists the twenty columns in the same order as the definitions in initTableDef. A
            /// new column must be added here and also to Columns, ColumnNames, a property,
            /// InitializeColumns and initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {ITEMNUM, 
                                                                          IMSDOCTYPEID, 
                                                                          IMSDOCTYPE, 
                                                                          P2SEQNUM, 
                                                                          TRANSEQNUM, 
                                                                          APPLIEDAMTOPID, 
                                                                          APPLIEDAMTJOB, 
                                                                          P2POCKETSEQNUM, 
                                                                          P2ENDOFBLOCK, 
                                                                          APPLIEDAMTINDEX, 
                                                                          IMSBANKID, 
                                                                          AUDITTRAIL, 
                                                                          ARCFLAG, 
                                                                          ARCDATA, 
                                                                          OCRSCANLINE, 
                                                                          MICRSCANLINE, 
                                                                          IMSREJECTREASON, 
                                                                          REJECTJOB, 
                                                                          IEITEM, 
                                                                          ARCREASON});
        }

        /// <summary>
        /// Holds the same twenty names as compile-time constants, so they can be used where C#
        /// needs a constant, such as attribute arguments or switch labels.
        /// </summary>
        public static class ColumnNames
        {
            public const string ITEMNUM = "itemnum";
            public const string IMSDOCTYPEID = "imsdoctypeid";
            public const string IMSDOCTYPE = "imsdoctype";
            public const string P2SEQNUM = "p2seqnum";
            public const string TRANSEQNUM = "transeqnum";
            public const string APPLIEDAMTOPID = "appliedamtopid";
            public const string APPLIEDAMTJOB = "appliedamtjob";
            public const string P2POCKETSEQNUM = "p2pocketseqnum";
            public const string P2ENDOFBLOCK = "p2endofblock";
            public const string APPLIEDAMTINDEX = "appliedamtindex";
            public const string IMSBANKID = "imsbankid";
            public const string AUDITTRAIL = "audittrail";
            public const string ARCFLAG = "arcflag";
            public const string ARCDATA = "arcdata";
            public const string OCRSCANLINE = "ocrscanline";
            public const string MICRSCANLINE = "micrscanline";
            public const string IMSREJECTREASON = "imsrejectreason";
            public const string REJECTJOB = "rejectjob";
            public const string IEITEM = "ieitem";
            public const string ARCREASON = "arcreason";
        }

        /// <summary>
        /// Every instance returns the one static _tableDef, so all objects of this type share a
        /// single table description.
        /// </summary>
        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }

        /// <summary>
        /// Each setter passes the backing field by reference, the new value and the column name
        /// text to the inherited setFieldIfDifferent. In this class that name matches the column
        /// name in initTableDef for every property, and a new property should follow the same
        /// pattern.
        /// </summary>
        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }

        public long imsdoctypeid
        {
            get { return _imsdoctypeid; }
            set { setFieldIfDifferent(ref _imsdoctypeid, value, "imsdoctypeid"); }
        }

        public long imsdoctype
        {
            get { return _imsdoctype; }
            set { setFieldIfDifferent(ref _imsdoctype, value, "imsdoctype"); }
        }

        public long p2seqnum
        {
            get { return _p2seqnum; }
            set { setFieldIfDifferent(ref _p2seqnum, value, "p2seqnum"); }
        }

        public long transeqnum
        {
            get { return _transeqnum; }
            set { setFieldIfDifferent(ref _transeqnum, value, "transeqnum"); }
        }

        /// <summary>
        /// appliedamtopid is declared in initTableDef as a Char column of width 13, and this setter
        /// checks no length itself.
        /// </summary>
        public string appliedamtopid
        {
            get { return _appliedamtopid; }
            set { setFieldIfDifferent(ref _appliedamtopid, value, "appliedamtopid"); }
        }

        /// <summary>
        /// appliedamtjob is a Char column of only width 3. For example, "ABC" fills it exactly,
        /// while "ABCD" exceeds the declared width by one; this setter passes the value on without
        /// checking.
        /// </summary>
        public string appliedamtjob
        {
            get { return _appliedamtjob ; }
            set { setFieldIfDifferent(ref _appliedamtjob , value, "appliedamtjob"); }
        }

        public long p2pocketseqnum
        {
            get { return _p2pocketseqnum; }
            set { setFieldIfDifferent(ref _p2pocketseqnum, value, "p2pocketseqnum"); }
        }

        public long p2endofblock
        {
            get { return _p2endofblock; }
            set { setFieldIfDifferent(ref _p2endofblock, value, "p2endofblock"); }
        }

        public long appliedamtindex
        {
            get { return _appliedamtindex; }
            set { setFieldIfDifferent(ref _appliedamtindex, value, "appliedamtindex"); }
        }

        public long imsbankid
        {
            get { return _imsbankid; }
            set { setFieldIfDifferent(ref _imsbankid, value, "imsbankid"); }
        }

        /// <summary>
        /// audittrail is the widest character column, declared with width 255.
        /// </summary>
        public string audittrail
        {
            get { return _audittrail; }
            set { setFieldIfDifferent(ref _audittrail, value, "audittrail"); }
        }

        public long arcflag
        {
            get { return _arcflag; }
            set { setFieldIfDifferent(ref _arcflag, value, "arcflag"); }
        }

        /// <summary>
        /// arcdata is declared with width 150 in initTableDef.
        /// </summary>
        public string arcdata
        {
            get { return _arcdata; }
            set { setFieldIfDifferent(ref _arcdata, value, "arcdata"); }
        }

        /// <summary>
        /// ocrscanline and micrscanline are both declared with width 80.
        /// </summary>
        public string ocrscanline
        {
            get { return _ocrscanline; }
            set { setFieldIfDifferent(ref _ocrscanline, value, "ocrscanline"); }
        }

        public string micrscanline
        {
            get { return _micrscanline; }
            set { setFieldIfDifferent(ref _micrscanline, value, "micrscanline"); }
        }

        /// <summary>
        /// imsrejectreason is declared with width 40.
        /// </summary>
        public string imsrejectreason
        {
            get { return _imsrejectreason; }
            set { setFieldIfDifferent(ref _imsrejectreason, value, "imsrejectreason"); }
        }

        public long rejectjob
        {
            get { return _rejectjob; }
            set { setFieldIfDifferent(ref _rejectjob, value, "rejectjob"); }
        }

        public long ieitem
        {
            get { return _ieitem; }
            set { setFieldIfDifferent(ref _ieitem, value, "ieitem"); }
        }

        /// <summary>
        /// arcreason is declared with width 30.
        /// </summary>
        public string arcreason
        {
            get { return _arcreason; }
            set { setFieldIfDifferent(ref _arcreason, value, "arcreason"); }
        }

        /// <summary>
        /// Caches typeof(lbimsitemdata).Name on first read, which yields "lbimsitemdata", the same
        /// text that initTableDef passes as the table name. Renaming the class would change this
        /// value but not the name inside the table definition.
        /// </summary>
        public static string TableName
        {
            get { return _tableName ?? (_tableName = typeof(lbimsitemdata).Name);}
        }

        #endregion


        #region Protected Methods

        /// <summary>
        /// The static field initializer builds the definition once. GetTableDefinition and every
        /// entry in Columns read this same instance.
        /// </summary>
        [NonSerializedAttribute]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Registers a map action instead of mapping at once. The lambda refers to this instance's
        /// fields by reference, so whenever the builder runs it, values move directly into and out
        /// of these fields. Every private instance field is mapped once, in the same order as
        /// initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
                                 {
                                     objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                                     objectMapper.MapColumn(ref _imsdoctypeid, Columns.IMSDOCTYPEID);
                                     objectMapper.MapColumn(ref _imsdoctype, Columns.IMSDOCTYPE);
                                     objectMapper.MapColumn(ref _p2seqnum, Columns.P2SEQNUM);
                                     objectMapper.MapColumn(ref _transeqnum, Columns.TRANSEQNUM);
                                     objectMapper.MapColumn(ref _appliedamtopid, Columns.APPLIEDAMTOPID);
                                     objectMapper.MapColumn(ref _appliedamtjob, Columns.APPLIEDAMTJOB);
                                     objectMapper.MapColumn(ref _p2pocketseqnum, Columns.P2POCKETSEQNUM);
                                     objectMapper.MapColumn(ref _p2endofblock, Columns.P2ENDOFBLOCK);
                                     objectMapper.MapColumn(ref _appliedamtindex, Columns.APPLIEDAMTINDEX);
                                     objectMapper.MapColumn(ref _imsbankid, Columns.IMSBANKID);
                                     objectMapper.MapColumn(ref _audittrail, Columns.AUDITTRAIL);
                                     objectMapper.MapColumn(ref _arcflag, Columns.ARCFLAG);
                                     objectMapper.MapColumn(ref _arcdata, Columns.ARCDATA);
                                     objectMapper.MapColumn(ref _ocrscanline, Columns.OCRSCANLINE);
                                     objectMapper.MapColumn(ref _micrscanline, Columns.MICRSCANLINE);
                                     objectMapper.MapColumn(ref _imsrejectreason, Columns.IMSREJECTREASON);
                                     objectMapper.MapColumn(ref _rejectjob, Columns.REJECTJOB);
                                     objectMapper.MapColumn(ref _ieitem, Columns.IEITEM);
                                     objectMapper.MapColumn(ref _arcreason, Columns.ARCREASON);
                                 });
        }

        /// <summary>
        /// Performs no work for this table: no column in initTableDef is an identity column, and
        /// every MaxNumKey is 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Builds the table description: twenty columns with their data types and, for character
        /// columns, their widths. Only itemnum is primary, and no column is an identity column.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
             // Each Property value names the private backing field as a string. Renaming a field
             // without updating its string breaks that link, and the compiler will not report it.
             var columnDefinitions = new[] {new ColumnDefinition("itemnum", DataType.Integer) {Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("imsdoctypeid", DataType.Integer) {Property = "_imsdoctypeid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("imsdoctype", DataType.Integer) {Property = "_imsdoctype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("p2seqnum", DataType.Integer) {Property = "_p2seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("transeqnum", DataType.Integer) {Property = "_transeqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("appliedamtopid", DataType.Char, 13) {Property = "_appliedamtopid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("appliedamtjob", DataType.Char, 3) {Property = "_appliedamtjob", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("p2pocketseqnum", DataType.Integer) {Property = "_p2pocketseqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("p2endofblock", DataType.Integer) {Property = "_p2endofblock", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("appliedamtindex", DataType.Integer) {Property = "_appliedamtindex", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("imsbankid", DataType.Integer) {Property = "_imsbankid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("audittrail", DataType.Char, 255) {Property = "_audittrail", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("arcflag", DataType.Integer) {Property = "_arcflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("arcdata", DataType.Char, 150) {Property = "_arcdata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("ocrscanline", DataType.Char, 80) {Property = "_ocrscanline", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("micrscanline", DataType.Char, 80) {Property = "_micrscanline", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("imsrejectreason", DataType.Char, 40) {Property = "_imsrejectreason", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("rejectjob", DataType.Integer) {Property = "_rejectjob", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("ieitem", DataType.Integer) {Property = "_ieitem", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("arcreason", DataType.Char, 30) {Property = "_arcreason", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}};

            // The single index, lbimsitemdata1, selects its column by array position:
            // columnDefinitions[0] is itemnum. Inserting a new definition ahead of it would make
            // the index cover a different column without any error.
            var indexDefinitions = new[] {new IndexDefinition("lbimsitemdata1", new[] {columnDefinitions[0]}, DbSpace.LockboxR1)};
                                     
            // Table lbimsitemdata is stored in DbSpace.LockboxR1 and placed under the "dranerel" owner
            // or schema.
            return new TableDefinition("lbimsitemdata", columnDefinitions, indexDefinitions, DbSpace.LockboxR1, typeof(lbimsitemdata), "dranerel");
        }

        #endregion
    }
}
