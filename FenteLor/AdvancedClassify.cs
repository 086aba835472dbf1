/*
 * Describes six database tables as sealed DataObject subclasses, each with private fields,
 * properties whose setters go through setFieldIfDifferent, a TableDefinition built once by
 * initTableDef, and nested Columns and ColumnNames helpers. The column mapping in
 * InitializeColumns hands each field to the mapper by reference, and the static Columns objects
 * are built from the same TableDefinition. The first four tables have no primary column, and their
 * SetMaxnumKey does nothing. classifynbdoctypes and classifynbkeywords each have one primary
 * integer key that SetMaxnumKey fills from a KeyGenerator legacy counter while the key is still
 * zero. The static _tableDef must exist before Columns is touched, because the Columns
 * initializers read it.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    #region classifyfeedbackresults
    /// <summary>
    /// Row type that pairs a feedbackhintnum with a clsdoctypenum and stores a confidence number.
    /// All three columns are plain integers and none is primary, so rows are told apart only
    /// through the unique index built in initTableDef.
    /// </summary>
    [Serializable()]
    public sealed class classifyfeedbackresults: DataObject
    {
        #region Members

        /// <summary>
        /// Each backing field is declared long to match its DataType.Integer column. The fields are
        /// handed by reference to the mapper in InitializeColumns and changed through
        /// setFieldIfDifferent by the property setters.
        /// </summary>
        private long _feedbackhintnum;
        private long _clsdoctypenum;
        private long _confidence;
        /// <summary>
        /// The static initializer runs initTableDef once for the type, before any instance or the
        /// nested Columns class can read _tableDef. initTableDef must not touch Columns, because
        /// the Columns initializers themselves read _tableDef.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Stays null until TableName is first read, then holds the cached class name.
        /// </summary>
        private static string _tableName;

        #endregion

        #region Properties

        /// <summary>
        /// Returns the single static definition, so every instance of this class reports the same
        /// TableDefinition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Each setter passes its column name as a literal string. The literal equals the matching
        /// ColumnNames constant but does not reference it, so both copies must change together.
        /// </summary>
        public long feedbackhintnum
        {
            get { return _feedbackhintnum; }
            set{ setFieldIfDifferent<long>(ref _feedbackhintnum, value, "feedbackhintnum"); }
        }
        
        public long clsdoctypenum
        {
            get { return _clsdoctypenum; }
            set{ setFieldIfDifferent<long>(ref _clsdoctypenum, value, "clsdoctypenum"); }
        }
        
        public long confidence
        {
            get { return _confidence; }
            set{ setFieldIfDifferent<long>(ref _confidence, value, "confidence"); }
        }
        
        /// <summary>
        /// Lazily caches typeof(classifyfeedbackresults).Name, which gives
        /// "classifyfeedbackresults". That agrees with the table name passed in initTableDef only
        /// because the class has the same name; renaming the class would change TableName but not
        /// the definition.
        /// </summary>
        public static string TableName
        {
            get
            { 
                if (_tableName == null)
                    _tableName = typeof(classifyfeedbackresults).Name;
                return _tableName;
            }
        }
        
        #endregion

        #region Databasecolumn
        /// <summary>
        /// Column handles built from _tableDef. The first read of any member here makes the runtime
        /// initialize the outer type's static fields first, so _tableDef is already set when these
        /// initializers run.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn FEEDBACKHINTNUM = DatabaseColumn.Create<IntegerColumn>("feedbackhintnum", _tableDef);
            public static readonly IntegerColumn CLSDOCTYPENUM = DatabaseColumn.Create<IntegerColumn>("clsdoctypenum", _tableDef);
            public static readonly IntegerColumn CONFIDENCE = DatabaseColumn.Create<IntegerColumn>("confidence", _tableDef);

            /// <summary>
            /// All groups the three column objects in the same order as the columns array in
            /// initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(FEEDBACKHINTNUM, CLSDOCTYPENUM, CONFIDENCE);
        }
        /// <summary>
        /// Plain string constants that repeat the literals used in Columns, in the setters and in
        /// initTableDef. None of those places reads these constants, so renaming a column means
        /// editing every copy.
        /// </summary>
        public static class ColumnNames
        {
            public const string FEEDBACKHINTNUM = "feedbackhintnum";
            public const string CLSDOCTYPENUM = "clsdoctypenum";
            public const string CONFIDENCE = "confidence";
        }
        #endregion

        #region DataProvider
        /// <summary>
        /// The lambda captures this instance, so each MapColumn call receives a reference to this
        /// object's own field together with its Columns handle. A new field needs its own MapColumn
        /// line here, alongside a Columns entry and a ColumnDefinition.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
            objectMapper.MapColumn(ref _feedbackhintnum, Columns.FEEDBACKHINTNUM);
            objectMapper.MapColumn(ref _clsdoctypenum, Columns.CLSDOCTYPENUM);
            objectMapper.MapColumn(ref _confidence, Columns.CONFIDENCE);
            });
        }
        #endregion

        #region Key methods
        /// <summary>
        /// Leaves every field unchanged, because no column of this table is primary. Callers
        /// therefore supply all values themselves.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// This class, like every other class in this file, returns false here.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region TableDefinitions
        /// <summary>
        /// Builds the column definitions first and then the index, which picks its columns by array
        /// position. Reordering the array therefore changes which columns the index covers. The
        /// only caller shown is the static initializer of _tableDef.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[3] {
            new ColumnDefinition("feedbackhintnum", 
                DataType.Integer)
                {
                        // The Property string equals the private field's name; keep the two in
                        // step when renaming.
                        Property = "_feedbackhintnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                }
            ,
            new ColumnDefinition("clsdoctypenum", 
                DataType.Integer)
                {
                        Property = "_clsdoctypenum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                }
            ,
            new ColumnDefinition("confidence", 
                DataType.Integer)
                {
                        Property = "_confidence",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                }
            
            };
            // The unique index spans columns[0] and columns[1], so only one row may exist per
            // (feedbackhintnum, clsdoctypenum) pair. For example, (5, 12) stored twice conflicts,
            // while (5, 12) and (5, 13) can coexist.
            IndexDefinition[] idxs = new IndexDefinition[1] {
                new IndexDefinition("classifyfeedbackresults1", new ColumnDefinition[] {columns[0],columns[1]}, DbSpace.Data) { IsUnique = true }
            
            };
            // The table name literal equals the class name, and the type argument ties the
            // definition back to this class. The table and its index both use DbSpace.Data.
            return new TableDefinition(
            "classifyfeedbackresults",
            columns,idxs,DbSpace.Data,typeof(FenteLor.classifyfeedbackresults), "dranerel");
        }
        #endregion
    }
    #endregion
    #region classifyfeedbacktools
    /// <summary>
    /// Row type for batchnum, cltoolnum, clsystemnum and elapsedtime as integers, plus a long
    /// comments text. Like the previous table it has no primary column and no key generation.
    /// </summary>
    [Serializable()]
    public sealed class classifyfeedbacktools: DataObject
    {
        #region Members

        /// <summary>
        /// Integer fields start at 0 until a setter or the mapper changes them.
        /// </summary>
        private long _batchnum;
        private long _cltoolnum;
        private long _clsystemnum;
        private long _elapsedtime;
        /// <summary>
        /// Starts at the Common.Default string constant rather than null, so a new object carries
        /// that value until comments is set or mapped.
        /// </summary>
        private string _comments = Common.Default.ONBASE_DEFAULT_STRING;
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        #endregion

        #region Properties

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long batchnum
        {
            get { return _batchnum; }
            set{ setFieldIfDifferent<long>(ref _batchnum, value, "batchnum"); }
        }
        
        public long cltoolnum
        {
            get { return _cltoolnum; }
            set{ setFieldIfDifferent<long>(ref _cltoolnum, value, "cltoolnum"); }
        }
        
        public long clsystemnum
        {
            get { return _clsystemnum; }
            set{ setFieldIfDifferent<long>(ref _clsystemnum, value, "clsystemnum"); }
        }
        
        public long elapsedtime
        {
            get { return _elapsedtime; }
            set{ setFieldIfDifferent<long>(ref _elapsedtime, value, "elapsedtime"); }
        }
        
        /// <summary>
        /// String setter that goes through the same setFieldIfDifferent path as the long setters,
        /// using the string type argument.
        /// </summary>
        public string comments
        {
            get { return _comments; }
            set{ setFieldIfDifferent<string>(ref _comments, value, "comments"); }
        }
        
        /// <summary>
        /// Cached class name, which gives "classifyfeedbacktools" and matches the table name
        /// literal in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            { 
                if (_tableName == null)
                    _tableName = typeof(classifyfeedbacktools).Name;
                return _tableName;
            }
        }
        
        #endregion

        #region Databasecolumn
        /// <summary>
        /// Four IntegerColumn handles and one VarcharColumn handle. The handle types follow the
        /// DataType of each definition: Integer for the numbers and Variable for comments.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn CLTOOLNUM = DatabaseColumn.Create<IntegerColumn>("cltoolnum", _tableDef);
            public static readonly IntegerColumn CLSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("clsystemnum", _tableDef);
            public static readonly IntegerColumn ELAPSEDTIME = DatabaseColumn.Create<IntegerColumn>("elapsedtime", _tableDef);
            public static readonly VarcharColumn COMMENTS = DatabaseColumn.Create<VarcharColumn>("comments", _tableDef);

            /// <summary>
            /// All lists the five columns in the same order as the definition array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(BATCHNUM, CLTOOLNUM, CLSYSTEMNUM, ELAPSEDTIME, COMMENTS);
        }
        /// <summary>
        /// These constants duplicate the literals used elsewhere in this class and are not
        /// referenced by them.
        /// </summary>
        public static class ColumnNames
        {
            public const string BATCHNUM = "batchnum";
            public const string CLTOOLNUM = "cltoolnum";
            public const string CLSYSTEMNUM = "clsystemnum";
            public const string ELAPSEDTIME = "elapsedtime";
            public const string COMMENTS = "comments";
        }
        #endregion

        #region DataProvider
        /// <summary>
        /// Maps all five fields; comments is passed by reference as a string, just as the longs
        /// are.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
            objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
            objectMapper.MapColumn(ref _cltoolnum, Columns.CLTOOLNUM);
            objectMapper.MapColumn(ref _clsystemnum, Columns.CLSYSTEMNUM);
            objectMapper.MapColumn(ref _elapsedtime, Columns.ELAPSEDTIME);
            objectMapper.MapColumn(ref _comments, Columns.COMMENTS);
            });
        }
        #endregion

        #region Key methods
        /// <summary>
        /// Empty because this table has no primary column to fill.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns false, as in the other classes here.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region TableDefinitions
        /// <summary>
        /// Five definitions, where comments is DataType.Variable with a size argument of 64000 and
        /// the rest are Integer. The index below reads columns[0] to columns[2] by position.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[5] {
            new ColumnDefinition("batchnum", 
                DataType.Integer)
                {
                        // The Property string equals the backing field name.
                        Property = "_batchnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                }
            ,
            new ColumnDefinition("cltoolnum", 
                DataType.Integer)
                {
                        Property = "_cltoolnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                }
            ,
            new ColumnDefinition("clsystemnum", 
                DataType.Integer)
                {
                        Property = "_clsystemnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                }
            ,
            new ColumnDefinition("elapsedtime", 
                DataType.Integer)
                {
                        Property = "_elapsedtime",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                }
            ,
            new ColumnDefinition("comments", 
                DataType.Variable, 
                64000)
                {
                        Property = "_comments",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                }
            
            };
            // The unique index covers batchnum, cltoolnum and clsystemnum together. For example,
            // (1, 2, 3) may appear once, while (1, 2, 4) is a separate allowed row.
            IndexDefinition[] idxs = new IndexDefinition[1] {
                new IndexDefinition("classifyfeedbacktools1", new ColumnDefinition[] {columns[0],columns[1],columns[2]}, DbSpace.Data) { IsUnique = true }
            
            };
            // Table and index both sit in DbSpace.Data, like the other tables that have no primary
            // key.
            return new TableDefinition(
            "classifyfeedbacktools",
            columns,idxs,DbSpace.Data,typeof(FenteLor.classifyfeedbacktools), "dranerel");
        }
        #endregion
    }
    #endregion
    #region classifyglobalsettings
    /// <summary>
    /// Row type holding a settingsnum and a settings text of up to the declared variable size. The
    /// only uniqueness rule is on settingsnum.
    /// </summary>
    [Serializable()]
    public sealed class classifyglobalsettings: DataObject
    {
        #region Members

        /// <summary>
        /// Starts at 0, and no code in this class assigns it, because SetMaxnumKey is empty.
        /// </summary>
        private long _settingsnum;
        /// <summary>
        /// Defaults to the Common.Default string constant instead of null.
        /// </summary>
        private string _settings = Common.Default.ONBASE_DEFAULT_STRING;
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        #endregion

        #region Properties

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Routed through setFieldIfDifferent like every other setter in the file.
        /// </summary>
        public long settingsnum
        {
            get { return _settingsnum; }
            set{ setFieldIfDifferent<long>(ref _settingsnum, value, "settingsnum"); }
        }
        
        public string settings
        {
            get { return _settings; }
            set{ setFieldIfDifferent<string>(ref _settings, value, "settings"); }
        }
        
        /// <summary>
        /// Cached class name, which gives "classifyglobalsettings".
        /// </summary>
        public static string TableName
        {
            get
            { 
                if (_tableName == null)
                    _tableName = typeof(classifyglobalsettings).Name;
                return _tableName;
            }
        }
        
        #endregion

        #region Databasecolumn
        /// <summary>
        /// One IntegerColumn and one VarcharColumn handle; the varchar handle matches the
        /// DataType.Variable definition of settings.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn SETTINGSNUM = DatabaseColumn.Create<IntegerColumn>("settingsnum", _tableDef);
            public static readonly VarcharColumn SETTINGS = DatabaseColumn.Create<VarcharColumn>("settings", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(SETTINGSNUM, SETTINGS);
        }
        /// <summary>
        /// These constants duplicate the literals used elsewhere in this class and are not read by
        /// them.
        /// </summary>
        public static class ColumnNames
        {
            public const string SETTINGSNUM = "settingsnum";
            public const string SETTINGS = "settings";
        }
        #endregion

        #region DataProvider
        /// <summary>
        /// Maps settingsnum and settings on this instance by reference.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
            objectMapper.MapColumn(ref _settingsnum, Columns.SETTINGSNUM);
            objectMapper.MapColumn(ref _settings, Columns.SETTINGS);
            });
        }
        #endregion

        #region Key methods
        /// <summary>
        /// Does nothing; settingsnum is not primary here and gets no generated value.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns false.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region TableDefinitions
        /// <summary>
        /// Builds two definitions, and the index below uses only columns[0].
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[2] {
            new ColumnDefinition("settingsnum", 
                DataType.Integer)
                {
                        // Must keep matching the field name _settingsnum.
                        Property = "_settingsnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                }
            ,
            new ColumnDefinition("settings", 
                DataType.Variable, 
                64000)
                {
                        Property = "_settings",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                }
            
            };
            // Unique on settingsnum alone, so each settingsnum value can own only one settings
            // row.
            IndexDefinition[] idxs = new IndexDefinition[1] {
                new IndexDefinition("classifyglobalsettings1", new ColumnDefinition[] {columns[0]}, DbSpace.Data) { IsUnique = true }
            
            };
            // Stored in DbSpace.Data, as are its index and the other tables that have no primary
            // key.
            return new TableDefinition(
            "classifyglobalsettings",
            columns,idxs,DbSpace.Data,typeof(FenteLor.classifyglobalsettings), "dranerel");
        }
        #endregion
    }
    #endregion
    #region classifylimits
    /// <summary>
    /// Row type keeping a currentdoccount for each (clsystemnum, cldoctypenum) pair. It has no
    /// primary column and no key generation.
    /// </summary>
    [Serializable()]
    public sealed class classifylimits: DataObject
    {
        #region Members

        /// <summary>
        /// The two identifying numbers plus the count all start at 0.
        /// </summary>
        private long _clsystemnum;
        private long _cldoctypenum;
        private long _currentdoccount;
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        #endregion

        #region Properties

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long clsystemnum
        {
            get { return _clsystemnum; }
            set{ setFieldIfDifferent<long>(ref _clsystemnum, value, "clsystemnum"); }
        }
        
        public long cldoctypenum
        {
            get { return _cldoctypenum; }
            set{ setFieldIfDifferent<long>(ref _cldoctypenum, value, "cldoctypenum"); }
        }
        
        /// <summary>
        /// Accepts any long; nothing in this class checks the value's range or sign.
        /// </summary>
        public long currentdoccount
        {
            get { return _currentdoccount; }
            set{ setFieldIfDifferent<long>(ref _currentdoccount, value, "currentdoccount"); }
        }
        
        /// <summary>
        /// Cached class name, which gives "classifylimits".
        /// </summary>
        public static string TableName
        {
            get
            { 
                if (_tableName == null)
                    _tableName = typeof(classifylimits).Name;
                return _tableName;
            }
        }
        
        #endregion

        #region Databasecolumn
        /// <summary>
        /// Three IntegerColumn handles, each bound to _tableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn CLSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("clsystemnum", _tableDef);
            public static readonly IntegerColumn CLDOCTYPENUM = DatabaseColumn.Create<IntegerColumn>("cldoctypenum", _tableDef);
            public static readonly IntegerColumn CURRENTDOCCOUNT = DatabaseColumn.Create<IntegerColumn>("currentdoccount", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(CLSYSTEMNUM, CLDOCTYPENUM, CURRENTDOCCOUNT);
        }
        /// <summary>
        /// These constants duplicate the literals used elsewhere in this class and are not read by
        /// them.
        /// </summary>
        public static class ColumnNames
        {
            public const string CLSYSTEMNUM = "clsystemnum";
            public const string CLDOCTYPENUM = "cldoctypenum";
            public const string CURRENTDOCCOUNT = "currentdoccount";
        }
        #endregion

        #region DataProvider
        /// <summary>
        /// Maps the three fields on this instance by reference.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
            objectMapper.MapColumn(ref _clsystemnum, Columns.CLSYSTEMNUM);
            objectMapper.MapColumn(ref _cldoctypenum, Columns.CLDOCTYPENUM);
            objectMapper.MapColumn(ref _currentdoccount, Columns.CURRENTDOCCOUNT);
            });
        }
        #endregion

        #region Key methods
        /// <summary>
        /// Empty; rows are identified only by the unique pair.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns false.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region TableDefinitions
        /// <summary>
        /// Builds three Integer definitions, and the index refers to the first two by position.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[3] {
            new ColumnDefinition("clsystemnum", 
                DataType.Integer)
                {
                        // Must keep matching the field name _clsystemnum.
                        Property = "_clsystemnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                }
            ,
            new ColumnDefinition("cldoctypenum", 
                DataType.Integer)
                {
                        Property = "_cldoctypenum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                }
            ,
            new ColumnDefinition("currentdoccount", 
                DataType.Integer)
                {
                        Property = "_currentdoccount",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                }
            
            };
            // Unique on (clsystemnum, cldoctypenum), so each pair has at most one count row. For
            // example, (2, 7) can appear only once.
            IndexDefinition[] idxs = new IndexDefinition[1] {
                new IndexDefinition("classifylimits1", new ColumnDefinition[] {columns[0],columns[1]}, DbSpace.Data) { IsUnique = true }
            
            };
            // Stored in DbSpace.Data alongside its index.
            return new TableDefinition(
            "classifylimits",
            columns,idxs,DbSpace.Data,typeof(FenteLor.classifylimits), "dranerel");
        }
        #endregion
    }
    #endregion
    #region classifynbdoctypes
    /// <summary>
    /// Row type linking clnbdoctypenum to nbnbrdocs, nbkeywordnum and clsdoctypenum. It is the
    /// first table in this file with a primary key, which SetMaxnumKey generates.
    /// </summary>
    [Serializable()]
    public sealed class classifynbdoctypes: DataObject
    {
        #region Members

        /// <summary>
        /// Zero means the key has not been assigned yet; SetMaxnumKey relies on this.
        /// </summary>
        private long _clnbdoctypenum;
        private long _nbnbrdocs;
        private long _nbkeywordnum;
        private long _clsdoctypenum;
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        #endregion

        #region Properties

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Goes through setFieldIfDifferent, which is also how SetMaxnumKey stores a generated key.
        /// </summary>
        public long clnbdoctypenum
        {
            get { return _clnbdoctypenum; }
            set{ setFieldIfDifferent<long>(ref _clnbdoctypenum, value, "clnbdoctypenum"); }
        }
        
        public long nbnbrdocs
        {
            get { return _nbnbrdocs; }
            set{ setFieldIfDifferent<long>(ref _nbnbrdocs, value, "nbnbrdocs"); }
        }
        
        public long nbkeywordnum
        {
            get { return _nbkeywordnum; }
            set{ setFieldIfDifferent<long>(ref _nbkeywordnum, value, "nbkeywordnum"); }
        }
        
        public long clsdoctypenum
        {
            get { return _clsdoctypenum; }
            set{ setFieldIfDifferent<long>(ref _clsdoctypenum, value, "clsdoctypenum"); }
        }
        
        /// <summary>
        /// Cached class name, which gives "classifynbdoctypes".
        /// </summary>
        public static string TableName
        {
            get
            { 
                if (_tableName == null)
                    _tableName = typeof(classifynbdoctypes).Name;
                return _tableName;
            }
        }
        
        #endregion

        #region Databasecolumn
        /// <summary>
        /// Four IntegerColumn handles, one per Integer definition.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn CLNBDOCTYPENUM = DatabaseColumn.Create<IntegerColumn>("clnbdoctypenum", _tableDef);
            public static readonly IntegerColumn NBNBRDOCS = DatabaseColumn.Create<IntegerColumn>("nbnbrdocs", _tableDef);
            public static readonly IntegerColumn NBKEYWORDNUM = DatabaseColumn.Create<IntegerColumn>("nbkeywordnum", _tableDef);
            public static readonly IntegerColumn CLSDOCTYPENUM = DatabaseColumn.Create<IntegerColumn>("clsdoctypenum", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(CLNBDOCTYPENUM, NBNBRDOCS, NBKEYWORDNUM, CLSDOCTYPENUM);
        }
        /// <summary>
        /// These constants duplicate the literals used elsewhere in this class and are not read by
        /// them.
        /// </summary>
        public static class ColumnNames
        {
            public const string CLNBDOCTYPENUM = "clnbdoctypenum";
            public const string NBNBRDOCS = "nbnbrdocs";
            public const string NBKEYWORDNUM = "nbkeywordnum";
            public const string CLSDOCTYPENUM = "clsdoctypenum";
        }
        #endregion

        #region DataProvider
        /// <summary>
        /// Maps the key and the three other fields on this instance.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
            objectMapper.MapColumn(ref _clnbdoctypenum, Columns.CLNBDOCTYPENUM);
            objectMapper.MapColumn(ref _nbnbrdocs, Columns.NBNBRDOCS);
            objectMapper.MapColumn(ref _nbkeywordnum, Columns.NBKEYWORDNUM);
            objectMapper.MapColumn(ref _clsdoctypenum, Columns.CLSDOCTYPENUM);
            });
        }
        #endregion

        #region Key methods
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is treated as unassigned. A key set by the caller or already mapped in is kept,
            // and calling this again after generation does nothing. For example, a new object with
            // 0 gets a generated value, while one already holding 42 keeps 42.
            if (clnbdoctypenum == 0)
            {
                // The key comes from the legacy counter named by LegacyKeys.ClassifyNBDocTypeNum.
                // It is not an identity column (IsIdentity is false), so the database does not
                // fill it.
                // Assigned through the property so the change is recorded like any other field
                // edit.
                clnbdoctypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ClassifyNBDocTypeNum);
            }
        }

        /// <summary>
        /// Returns false even though a key is generated, because that work happens in SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region TableDefinitions
        internal static TableDefinition initTableDef()
        {
            // clnbdoctypenum is the only column here with IsPrimary true and a nonzero MaxNumKey;
            // the other three are plain integers.
            ColumnDefinition[] columns = new ColumnDefinition[4] {
            new ColumnDefinition("clnbdoctypenum", 
                DataType.Integer)
                {
                        // Must keep matching the field name _clnbdoctypenum.
                        Property = "_clnbdoctypenum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 1096
                }
            ,
            new ColumnDefinition("nbnbrdocs", 
                DataType.Integer)
                {
                        Property = "_nbnbrdocs",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                }
            ,
            new ColumnDefinition("nbkeywordnum", 
                DataType.Integer)
                {
                        Property = "_nbkeywordnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                }
            ,
            new ColumnDefinition("clsdoctypenum", 
                DataType.Integer)
                {
                        Property = "_clsdoctypenum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                }
            
            };
            // The unique index is on the primary key alone. Both the index and the table use
            // DbSpace.System, unlike the first four tables, which use DbSpace.Data.
            IndexDefinition[] idxs = new IndexDefinition[1] {
                new IndexDefinition("classifynbdoctypes1", new ColumnDefinition[] {columns[0]}, DbSpace.System) { IsUnique = true }
            
            };
            // The table name literal equals the class name and TableName.
            return new TableDefinition(
            "classifynbdoctypes",
            columns,idxs,DbSpace.System,typeof(FenteLor.classifynbdoctypes), "dranerel");
        }
        #endregion
    }
    #endregion
    #region classifynbkeywords
    /// <summary>
    /// Row type naming an nbkeywordnum with a fixed-width name and a cltoolnum. Its primary key is
    /// generated the same way as in classifynbdoctypes.
    /// </summary>
    [Serializable()]
    public sealed class classifynbkeywords: DataObject
    {
        #region Members

        /// <summary>
        /// Zero means unassigned, which lets SetMaxnumKey decide whether to generate a key.
        /// </summary>
        private long _nbkeywordnum;
        /// <summary>
        /// Defaults to the Common.Default string constant instead of null.
        /// </summary>
        private string _nbkeywordname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _cltoolnum;
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        #endregion

        #region Properties

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Goes through setFieldIfDifferent, which is also how SetMaxnumKey stores a generated key.
        /// </summary>
        public long nbkeywordnum
        {
            get { return _nbkeywordnum; }
            set{ setFieldIfDifferent<long>(ref _nbkeywordnum, value, "nbkeywordnum"); }
        }
        
        public string nbkeywordname
        {
            get { return _nbkeywordname; }
            set{ setFieldIfDifferent<string>(ref _nbkeywordname, value, "nbkeywordname"); }
        }
        
        public long cltoolnum
        {
            get { return _cltoolnum; }
            set{ setFieldIfDifferent<long>(ref _cltoolnum, value, "cltoolnum"); }
        }
        
        /// <summary>
        /// Cached class name, which gives "classifynbkeywords".
        /// </summary>
        public static string TableName
        {
            get
            { 
                if (_tableName == null)
                    _tableName = typeof(classifynbkeywords).Name;
                return _tableName;
            }
        }
        
        #endregion

        #region Databasecolumn
        /// <summary>
        /// nbkeywordname uses a CharColumn to match its DataType.Char definition; the other two
        /// handles are IntegerColumn.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn NBKEYWORDNUM = DatabaseColumn.Create<IntegerColumn>("nbkeywordnum", _tableDef);
            public static readonly CharColumn NBKEYWORDNAME = DatabaseColumn.Create<CharColumn>("nbkeywordname", _tableDef);
            public static readonly IntegerColumn CLTOOLNUM = DatabaseColumn.Create<IntegerColumn>("cltoolnum", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(NBKEYWORDNUM, NBKEYWORDNAME, CLTOOLNUM);
        }
        /// <summary>
        /// These constants duplicate the literals used elsewhere in this class and are not read by
        /// them.
        /// </summary>
        public static class ColumnNames
        {
            public const string NBKEYWORDNUM = "nbkeywordnum";
            public const string NBKEYWORDNAME = "nbkeywordname";
            public const string CLTOOLNUM = "cltoolnum";
        }
        #endregion

        #region DataProvider
        /// <summary>
        /// Maps the three fields on this instance, with nbkeywordname passed by reference as a
        /// string.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
            objectMapper.MapColumn(ref _nbkeywordnum, Columns.NBKEYWORDNUM);
            objectMapper.MapColumn(ref _nbkeywordname, Columns.NBKEYWORDNAME);
            objectMapper.MapColumn(ref _cltoolnum, Columns.CLTOOLNUM);
            });
        }
        #endregion

        #region Key methods
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Same zero-means-unassigned rule as classifynbdoctypes, but it draws from a different
            // LegacyKeys member, ClassifyNBKeywordNum.
            if (nbkeywordnum == 0)
            {
                nbkeywordnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ClassifyNBKeywordNum);
            }
        }

        /// <summary>
        /// Returns false.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region TableDefinitions
        /// <summary>
        /// Three definitions: the primary integer key, a Char column with a size argument of 255,
        /// and an integer cltoolnum.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[3] {
            new ColumnDefinition("nbkeywordnum", 
                DataType.Integer)
                {
                        // Must keep matching the field name _nbkeywordnum; this is the only
                        // primary column in this table.
                        Property = "_nbkeywordnum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 1097
                }
            ,
            new ColumnDefinition("nbkeywordname", 
                DataType.Char, 
                255)
                {
                        Property = "_nbkeywordname",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                }
            ,
            new ColumnDefinition("cltoolnum", 
                DataType.Integer)
                {
                        Property = "_cltoolnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                }
            
            };
            // Unique on nbkeywordnum alone, placed in DbSpace.System like its table.
            IndexDefinition[] idxs = new IndexDefinition[1] {
                new IndexDefinition("classifynbkeywords1", new ColumnDefinition[] {columns[0]}, DbSpace.System) { IsUnique = true }
            
            };
            // The table name literal equals the class name; the table sits in DbSpace.System.
            return new TableDefinition(
            "classifynbkeywords",
            columns,idxs,DbSpace.System,typeof(FenteLor.classifynbkeywords), "dranerel");
        }
        #endregion
    }
    #endregion
}
