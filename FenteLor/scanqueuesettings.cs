/*
 * Holds one row of the scanqueuesettings table: nine long settings keyed on queuenum alone.
 * initTableDef builds the column and index layout once, in a static initializer, and stores it in
 * _tableDef. GetTableDefinition returns it, and the Columns class creates its typed column objects
 * from it. InitializeColumns registers a map action that pairs each backing field with its Columns
 * entry. Properties are the public way in, and every setter forwards to setFieldIfDifferent with
 * the property's name.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class scanqueuesettings : DataObject
    {
        /// <summary>
        /// Left null until the first read of TableName, then reused.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// The same static definition is returned for every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Primary/Foreign Keys
        /// <summary>
        /// queuenum is the sole primary key column, so the table holds at most one row per queuenum
        /// value.
        /// </summary>
        private long _queuenum;
        public long queuenum
        {
            get { return _queuenum; }
            set { setFieldIfDifferent(ref _queuenum, value, nameof(queuenum)); }
        }
        #endregion
        #region Data members
        /// <summary>
        /// Every data field is a long backed by an INTEGER column and starts at 0. Nothing here
        /// limits the range, so jpegquality or ocrheapsize accept any long, negative values
        /// included.
        /// </summary>
        private long _filenamecache;
        public long filenamecache
        {
            get { return _filenamecache; }
            set { setFieldIfDifferent(ref _filenamecache, value, nameof(filenamecache)); }
        }
        private long _jpegquality;
        public long jpegquality
        {
            get { return _jpegquality; }
            set { setFieldIfDifferent(ref _jpegquality, value, nameof(jpegquality)); }
        }
        private long _refreshfailed;
        public long refreshfailed
        {
            get { return _refreshfailed; }
            set { setFieldIfDifferent(ref _refreshfailed, value, nameof(refreshfailed)); }
        }
        private long _checkdiskimage;
        public long checkdiskimage
        {
            get { return _checkdiskimage; }
            set { setFieldIfDifferent(ref _checkdiskimage, value, nameof(checkdiskimage)); }
        }
        private long _sweepfullindex;
        public long sweepfullindex
        {
            get { return _sweepfullindex; }
            set { setFieldIfDifferent(ref _sweepfullindex, value, nameof(sweepfullindex)); }
        }
        private long _ocrinteract;
        public long ocrinteract
        {
            get { return _ocrinteract; }
            set { setFieldIfDifferent(ref _ocrinteract, value, nameof(ocrinteract)); }
        }
        private long _ocrheapsize;
        public long ocrheapsize
        {
            get { return _ocrheapsize; }
            set { setFieldIfDifferent(ref _ocrheapsize, value, nameof(ocrheapsize)); }
        }
        /// <summary>
        /// ocrlanguage is stored as a bare number, and this class attaches no meaning or lookup to
        /// its values.
        /// </summary>
        private long _ocrlanguage;
        public long ocrlanguage
        {
            get { return _ocrlanguage; }
            set { setFieldIfDifferent(ref _ocrlanguage, value, nameof(ocrlanguage)); }
        }
        private long _ocrpreprocess;
        public long ocrpreprocess
        {
            get { return _ocrpreprocess; }
            set { setFieldIfDifferent(ref _ocrpreprocess, value, nameof(ocrpreprocess)); }
        }
        #endregion

        public scanqueuesettings()
        { }

        /// <summary>
        /// Gets the name of the table
        /// </summary>
        public static string TableName
        {
            get
            {
                // typeof(...).Name gives the class name, so TableName equals "scanqueuesettings"
                // only while the class is named that way.
                if (_tableName is null)
                    _tableName = typeof(scanqueuesettings).Name;
                return _tableName;
            }
        }

        #region Table Definition
        /// <summary>
        /// Created by a static initializer on first use of the type, ahead of any read from
        /// Columns. Code in initTableDef must not reach into Columns, which would then read this
        /// field while it is still null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Defines which properties represents columns in the table
        /// </summary>
        /// <param name="builder">Builder to create columns from</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // One MapColumn call per column, in definition order. Each field goes by reference, so
            // the mapper can fill it in place.
            builder.SetMapAction(objectMapper => {                
                objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
                objectMapper.MapColumn(ref _filenamecache, Columns.FILENAMECACHE);
                objectMapper.MapColumn(ref _jpegquality, Columns.JPEGQUALITY);
                objectMapper.MapColumn(ref _refreshfailed, Columns.REFRESHFAILED);
                objectMapper.MapColumn(ref _checkdiskimage, Columns.CHECKDISKIMAGE);
                objectMapper.MapColumn(ref _sweepfullindex, Columns.SWEEPFULLINDEX);
                objectMapper.MapColumn(ref _ocrinteract, Columns.OCRINTERACT);
                objectMapper.MapColumn(ref _ocrheapsize, Columns.OCRHEAPSIZE);
                objectMapper.MapColumn(ref _ocrlanguage, Columns.OCRLANGUAGE);
                objectMapper.MapColumn(ref _ocrpreprocess, Columns.OCRPREPROCESS);
            });
        }

        /// <summary>
        /// Copies the MaxNumKey in the instance's definition into the Database's copy of metadata.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source to set MaxnumKey in (optional).</param>
        public override void SetMaxnumKey(string dataSourceName)
        { }

    /// <summary>
    /// Returns whether the instance is using non-standard key generation
    /// </summary>
    public override bool UseNonStandardKeyGeneration
        {
            // Fixed at false; this class does not change how keys are generated.
            get { return false; }
        }


        /// <summary>
        /// Initializes the instance's table definition
        /// </summary>
        /// <returns>Instance's table definition.</returns>
        internal static TableDefinition initTableDef()
        {
            // Only queuenum carries IsPrimary. All ten columns are INTEGER with no width, none is
            // an identity, and each MaxNumKey is 0, so SetMaxnumKey has nothing to copy.
            var columns = new ColumnDefinition[] 
            {
                new ColumnDefinition("queuenum", DataType.INTEGER)
                { Property = "_queuenum" ,IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("filenamecache", DataType.INTEGER)
                { Property = "_filenamecache" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("jpegquality", DataType.INTEGER)
                { Property = "_jpegquality" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("refreshfailed", DataType.INTEGER)
                { Property = "_refreshfailed" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("checkdiskimage", DataType.INTEGER)
                { Property = "_checkdiskimage" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("sweepfullindex", DataType.INTEGER)
                { Property = "_sweepfullindex" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("ocrinteract", DataType.INTEGER)
                { Property = "_ocrinteract" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("ocrheapsize", DataType.INTEGER)
                { Property = "_ocrheapsize" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("ocrlanguage", DataType.INTEGER)
                { Property = "_ocrlanguage" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("ocrpreprocess", DataType.INTEGER)
                { Property = "_ocrpreprocess" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
            }; 
            // The one index, scanqueuesettings1, covers columns[0], the primary key queuenum, and
            // lives in DbSpace.Index like the table.
            var indexes = new IndexDefinition[]
            {
                new IndexDefinition( "scanqueuesettings1", new ColumnDefinition[] { columns[0] }, DbSpace.Index )
            };
            // The table name is written out literally here and does not follow TableName. The type
            // and the final string argument are passed through as given.
            return new TableDefinition("scanqueuesettings", columns, indexes, DbSpace.Index, typeof(scanqueuesettings), "dranerel");
        }

        /// <summary>
        /// Provides strongly-typed columns for scanqueuesettings
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column objects are looked up in the shared _tableDef by name. A name changed in
            /// initTableDef has to change here and in ColumnNames as well.
            /// </summary>
            public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
            public static readonly IntegerColumn FILENAMECACHE = DatabaseColumn.Create<IntegerColumn>("filenamecache", _tableDef);
            public static readonly IntegerColumn JPEGQUALITY = DatabaseColumn.Create<IntegerColumn>("jpegquality", _tableDef);
            public static readonly IntegerColumn REFRESHFAILED = DatabaseColumn.Create<IntegerColumn>("refreshfailed", _tableDef);
            public static readonly IntegerColumn CHECKDISKIMAGE = DatabaseColumn.Create<IntegerColumn>("checkdiskimage", _tableDef);
            public static readonly IntegerColumn SWEEPFULLINDEX = DatabaseColumn.Create<IntegerColumn>("sweepfullindex", _tableDef);
            public static readonly IntegerColumn OCRINTERACT = DatabaseColumn.Create<IntegerColumn>("ocrinteract", _tableDef);
            public static readonly IntegerColumn OCRHEAPSIZE = DatabaseColumn.Create<IntegerColumn>("ocrheapsize", _tableDef);
            public static readonly IntegerColumn OCRLANGUAGE = DatabaseColumn.Create<IntegerColumn>("ocrlanguage", _tableDef);
            public static readonly IntegerColumn OCRPREPROCESS = DatabaseColumn.Create<IntegerColumn>("ocrpreprocess", _tableDef);
            /// <summary>
            /// All gathers the ten columns in the order they are declared, key column first.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { QUEUENUM, FILENAMECACHE, JPEGQUALITY, REFRESHFAILED, CHECKDISKIMAGE, SWEEPFULLINDEX, OCRINTERACT, OCRHEAPSIZE, OCRLANGUAGE, OCRPREPROCESS });
        }

        /// <summary>
        /// Provides string constants for scanqueuesettings's column names
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// String constants matching the column names above, for code that needs a compile-time
            /// value instead of a column object.
            /// </summary>
            public const string QUEUENUM = "queuenum";
            public const string FILENAMECACHE = "filenamecache";
            public const string JPEGQUALITY = "jpegquality";
            public const string REFRESHFAILED = "refreshfailed";
            public const string CHECKDISKIMAGE = "checkdiskimage";
            public const string SWEEPFULLINDEX = "sweepfullindex";
            public const string OCRINTERACT = "ocrinteract";
            public const string OCRHEAPSIZE = "ocrheapsize";
            public const string OCRLANGUAGE = "ocrlanguage";
            public const string OCRPREPROCESS = "ocrpreprocess";
        }
        #endregion
    }
}
