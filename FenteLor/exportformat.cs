using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Class structure for EXPORTFORMAT table.
    /// </summary>
    [Serializable()]
    public sealed class exportformat : DataObject
    {
        #region Constructor

        /// <summary>
        /// Create a new instance of exportformat.
        /// </summary>
        public exportformat() : base()
        {
        }

        #endregion

        #region Table Definition

        /// <summary>
        /// Initialized and/or retrieves the table schema definition.
        /// </summary>
        /// <returns>TableDefinition</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // The definition is built once per type by the static initializer below, so every
            // instance returns the same shared object.
            return _tableDef;
        }

        /// <summary>
        /// Static fields are not serialized anyway, so this marker has no effect on instance data.
        /// The definition is rebuilt from initTableDef when the type loads.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        #endregion

        #region Fields

        /// <summary>
        /// The primary key. Zero means no key has been assigned yet, which is the condition
        /// SetMaxnumKey tests before asking for a new legacy key.
        /// </summary>
        private long _formatnum;
        /// <summary>
        /// String fields start at the shared default rather than null, so a new row that is never
        /// filled in still writes that default instead of a null.
        /// </summary>
        private string _formatname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _foldernum;
        private long _formatflags;
        private string _destpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _exportpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _exportdbpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _readmepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _username = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Column width is 20 characters, narrower than the 75 allowed for username. A value sized
        /// for one will not necessarily fit the other.
        /// </summary>
        private string _userpassword = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _mediakbytes;
        private long _documentkbytes;
        private string _cdvolumename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _obcdvendorname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _obcdvendorstreet = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _obcdvendorcityzip = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _labelnum;
        /// <summary>
        /// Column width is 40 characters, twice that of userpassword.
        /// </summary>
        private string _cdpassword = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _isroi;
        /// <summary>
        /// Column width is 255 characters, which differs from the 250 used by the path columns.
        /// </summary>
        private string _initvectordata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _cryptotype;

        /// <summary>
        /// formatnum column from the EXPORTFORMAT table.
        /// </summary>
        public long formatnum { get { return _formatnum; } set { setFieldIfDifferent(ref _formatnum, value, "formatnum"); } }
        /// <summary>
        /// formatname column from the EXPORTFORMAT table.
        /// </summary>
        public string formatname { get { return _formatname; } set { setFieldIfDifferent(ref _formatname, value, "formatname"); } }
        /// <summary>
        /// foldernum column from the EXPORTFORMAT table.
        /// </summary>
        public long foldernum { get { return _foldernum; } set { setFieldIfDifferent(ref _foldernum, value, "foldernum"); } }
        /// <summary>
        /// formatflags column from the EXPORTFORMAT table.
        /// </summary>
        public long formatflags { get { return _formatflags; } set { setFieldIfDifferent(ref _formatflags, value, "formatflags"); } }
        /// <summary>
        /// destpath column from the EXPORTFORMAT table.
        /// </summary>
        public string destpath { get { return _destpath; } set { setFieldIfDifferent(ref _destpath, value, "destpath"); } }
        /// <summary>
        /// exportpath column from the EXPORTFORMAT table.
        /// </summary>
        public string exportpath { get { return _exportpath; } set { setFieldIfDifferent(ref _exportpath, value, "exportpath"); } }
        /// <summary>
        /// exportdbpath column from the EXPORTFORMAT table.
        /// </summary>
        public string exportdbpath { get { return _exportdbpath; } set { setFieldIfDifferent(ref _exportdbpath, value, "exportdbpath"); } }
        /// <summary>
        /// readmepath column from the EXPORTFORMAT table.
        /// </summary>
        public string readmepath { get { return _readmepath; } set { setFieldIfDifferent(ref _readmepath, value, "readmepath"); } }
        /// <summary>
        /// username column from the EXPORTFORMAT table.
        /// </summary>
        public string username { get { return _username; } set { setFieldIfDifferent(ref _username, value, "username"); } }
        /// <summary>
        /// userpassword column from the EXPORTFORMAT table.
        /// </summary>
        public string userpassword { get { return _userpassword; } set { setFieldIfDifferent(ref _userpassword, value, "userpassword"); } }
        /// <summary>
        /// mediakbytes column from the EXPORTFORMAT table.
        /// </summary>
        public long mediakbytes { get { return _mediakbytes; } set { setFieldIfDifferent(ref _mediakbytes, value, "mediakbytes"); } }
        /// <summary>
        /// documentkbytes column from the EXPORTFORMAT table.
        /// </summary>
        public long documentkbytes { get { return _documentkbytes; } set { setFieldIfDifferent(ref _documentkbytes, value, "documentkbytes"); } }
        /// <summary>
        /// cdvolumename column from the EXPORTFORMAT table.
        /// </summary>
        public string cdvolumename { get { return _cdvolumename; } set { setFieldIfDifferent(ref _cdvolumename, value, "cdvolumename"); } }
        /// <summary>
        /// obcdvendorname column from the EXPORTFORMAT table.
        /// </summary>
        public string obcdvendorname { get { return _obcdvendorname; } set { setFieldIfDifferent(ref _obcdvendorname, value, "obcdvendorname"); } }
        /// <summary>
        /// obcdvendorstreet column from the EXPORTFORMAT table.
        /// </summary>
        public string obcdvendorstreet { get { return _obcdvendorstreet; } set { setFieldIfDifferent(ref _obcdvendorstreet, value, "obcdvendorstreet"); } }
        /// <summary>
        /// obcdvendorcityzip column from the EXPORTFORMAT table.
        /// </summary>
        public string obcdvendorcityzip { get { return _obcdvendorcityzip; } set { setFieldIfDifferent(ref _obcdvendorcityzip, value, "obcdvendorcityzip"); } }
        /// <summary>
        /// labelnum column from the EXPORTFORMAT table.
        /// </summary>
        public long labelnum { get { return _labelnum; } set { setFieldIfDifferent(ref _labelnum, value, "labelnum"); } }
        /// <summary>
        /// cdpassword column from the EXPORTFORMAT table.
        /// </summary>
        public string cdpassword { get { return _cdpassword; } set { setFieldIfDifferent(ref _cdpassword, value, "cdpassword"); } }
        /// <summary>
        /// isroi column from the EXPORTFORMAT table.
        /// </summary>
        public long isroi { get { return _isroi; } set { setFieldIfDifferent(ref _isroi, value, "isroi"); } }
        /// <summary>
        /// initvectordata column from the EXPORTFORMAT table.
        /// </summary>
        public string initvectordata { get { return _initvectordata; } set { setFieldIfDifferent(ref _initvectordata, value, "initvectordata"); } }
        /// <summary>
        /// cryptotype column from the EXPORTFORMAT table.
        /// </summary>
        public long cryptotype { get { return _cryptotype; } set { setFieldIfDifferent(ref _cryptotype, value, "cryptotype"); } }

        #endregion

        #region Table Name

        /// <summary>
        /// This is filled on first read of TableName. If two threads race, they assign the same
        /// string, so the outcome is the same.
        /// </summary>
        private static string _tableName = null;

        /// <summary>
        /// Table Name associated with the given object.
        /// </summary>
        public static string TableName
        {
            // The name comes from the class's own type name, which here matches the table name
            // passed to TableDefinition in initTableDef. Renaming the class would change this
            // value but not the definition.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(exportformat).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Columns

        /// <summary>
        /// Class that holds the Column objects for the EXPORTFORMAT table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// formatnum column from the EXPORTFORMAT table.
            /// </summary>
            public static readonly IntegerColumn FORMATNUM = DatabaseColumn.Create<IntegerColumn>("formatnum", _tableDef);
            /// <summary>
            /// formatname column from the EXPORTFORMAT table.
            /// </summary>
            public static readonly CharColumn FORMATNAME = DatabaseColumn.Create<CharColumn>("formatname", _tableDef);
            /// <summary>
            /// foldernum column from the EXPORTFORMAT table.
            /// </summary>
            public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>("foldernum", _tableDef);
            /// <summary>
            /// formatflags column from the EXPORTFORMAT table.
            /// </summary>
            public static readonly IntegerColumn FORMATFLAGS = DatabaseColumn.Create<IntegerColumn>("formatflags", _tableDef);
            /// <summary>
            /// destpath column from the EXPORTFORMAT table.
            /// </summary>
            public static readonly CharColumn DESTPATH = DatabaseColumn.Create<CharColumn>("destpath", _tableDef);
            /// <summary>
            /// exportpath column from the EXPORTFORMAT table.
            /// </summary>
            public static readonly CharColumn EXPORTPATH = DatabaseColumn.Create<CharColumn>("exportpath", _tableDef);
            /// <summary>
            /// exportdbpath column from the EXPORTFORMAT table.
            /// </summary>
            public static readonly CharColumn EXPORTDBPATH = DatabaseColumn.Create<CharColumn>("exportdbpath", _tableDef);
            /// <summary>
            /// readmepath column from the EXPORTFORMAT table.
            /// </summary>
            public static readonly CharColumn READMEPATH = DatabaseColumn.Create<CharColumn>("readmepath", _tableDef);
            /// <summary>
            /// username column from the EXPORTFORMAT table.
            /// </summary>
            public static readonly CharColumn USERNAME = DatabaseColumn.Create<CharColumn>("username", _tableDef);
            /// <summary>
            /// userpassword column from the EXPORTFORMAT table.
            /// </summary>
            public static readonly CharColumn USERPASSWORD = DatabaseColumn.Create<CharColumn>("userpassword", _tableDef);
            /// <summary>
            /// mediakbytes column from the EXPORTFORMAT table.
            /// </summary>
            public static readonly IntegerColumn MEDIAKBYTES = DatabaseColumn.Create<IntegerColumn>("mediakbytes", _tableDef);
            /// <summary>
            /// documentkbytes column from the EXPORTFORMAT table.
            /// </summary>
            public static readonly IntegerColumn DOCUMENTKBYTES = DatabaseColumn.Create<IntegerColumn>("documentkbytes", _tableDef);
            /// <summary>
            /// cdvolumename column from the EXPORTFORMAT table.
            /// </summary>
            public static readonly CharColumn CDVOLUMENAME = DatabaseColumn.Create<CharColumn>("cdvolumename", _tableDef);
            /// <summary>
            /// obcdvendorname column from the EXPORTFORMAT table.
            /// </summary>
            public static readonly CharColumn OBCDVENDORNAME = DatabaseColumn.Create<CharColumn>("obcdvendorname", _tableDef);
            /// <summary>
            /// obcdvendorstreet column from the EXPORTFORMAT table.
            /// </summary>
            public static readonly CharColumn OBCDVENDORSTREET = DatabaseColumn.Create<CharColumn>("obcdvendorstreet", _tableDef);
            /// <summary>
            /// obcdvendorcityzip column from the EXPORTFORMAT table.
            /// </summary>
            public static readonly CharColumn OBCDVENDORCITYZIP = DatabaseColumn.Create<CharColumn>("obcdvendorcityzip", _tableDef);
            /// <summary>
            /// labelnum column from the EXPORTFORMAT table.
            /// </summary>
            public static readonly IntegerColumn LABELNUM = DatabaseColumn.Create<IntegerColumn>("labelnum", _tableDef);
            /// <summary>
            /// cdpassword column from the EXPORTFORMAT table.
            /// </summary>
            public static readonly CharColumn CDPASSWORD = DatabaseColumn.Create<CharColumn>("cdpassword", _tableDef);
            /// <summary>
            /// isroi column from the EXPORTFORMAT table.
            /// </summary>
            public static readonly IntegerColumn ISROI = DatabaseColumn.Create<IntegerColumn>("isroi", _tableDef);
            /// <summary>
            /// initvectordata column from the EXPORTFORMAT table.
            /// </summary>
            public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);
            /// <summary>
            /// cryptotype column from the EXPORTFORMAT table.
            /// </summary>
            public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);
            /// <summary>
            /// All columns in the EXPORTFORMAT table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { FORMATNUM, FORMATNAME, FOLDERNUM, FORMATFLAGS, DESTPATH, EXPORTPATH, EXPORTDBPATH, READMEPATH, USERNAME, USERPASSWORD, MEDIAKBYTES, DOCUMENTKBYTES, CDVOLUMENAME, OBCDVENDORNAME, OBCDVENDORSTREET, OBCDVENDORCITYZIP, LABELNUM, CDPASSWORD, ISROI, INITVECTORDATA, CRYPTOTYPE });

        }

        ///<summary>
        /// Access to Columns in the EXPORTFORMAT table via the name as a string.
        ///</summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Name of formatnum column from the EXPORTFORMAT table.
            /// </summary>
            public const string FORMATNUM = "formatnum";
            /// <summary>
            /// Name of formatname column from the EXPORTFORMAT table.
            /// </summary>
            public const string FORMATNAME = "formatname";
            /// <summary>
            /// Name of foldernum column from the EXPORTFORMAT table.
            /// </summary>
            public const string FOLDERNUM = "foldernum";
            /// <summary>
            /// Name of formatflags column from the EXPORTFORMAT table.
            /// </summary>
            public const string FORMATFLAGS = "formatflags";
            /// <summary>
            /// Name of destpath column from the EXPORTFORMAT table.
            /// </summary>
            public const string DESTPATH = "destpath";
            /// <summary>
            /// Name of exportpath column from the EXPORTFORMAT table.
            /// </summary>
            public const string EXPORTPATH = "exportpath";
            /// <summary>
            /// Name of exportdbpath column from the EXPORTFORMAT table.
            /// </summary>
            public const string EXPORTDBPATH = "exportdbpath";
            /// <summary>
            /// Name of readmepath column from the EXPORTFORMAT table.
            /// </summary>
            public const string READMEPATH = "readmepath";
            /// <summary>
            /// Name of username column from the EXPORTFORMAT table.
            /// </summary>
            public const string USERNAME = "username";
            /// <summary>
            /// Name of userpassword column from the EXPORTFORMAT table.
            /// </summary>
            public const string USERPASSWORD = "userpassword";
            /// <summary>
            /// Name of mediakbytes column from the EXPORTFORMAT table.
            /// </summary>
            public const string MEDIAKBYTES = "mediakbytes";
            /// <summary>
            /// Name of documentkbytes column from the EXPORTFORMAT table.
            /// </summary>
            public const string DOCUMENTKBYTES = "documentkbytes";
            /// <summary>
            /// Name of cdvolumename column from the EXPORTFORMAT table.
            /// </summary>
            public const string CDVOLUMENAME = "cdvolumename";
            /// <summary>
            /// Name of obcdvendorname column from the EXPORTFORMAT table.
            /// </summary>
            public const string OBCDVENDORNAME = "obcdvendorname";
            /// <summary>
            /// Name of obcdvendorstreet column from the EXPORTFORMAT table.
            /// </summary>
            public const string OBCDVENDORSTREET = "obcdvendorstreet";
            /// <summary>
            /// Name of obcdvendorcityzip column from the EXPORTFORMAT table.
            /// </summary>
            public const string OBCDVENDORCITYZIP = "obcdvendorcityzip";
            /// <summary>
            /// Name of labelnum column from the EXPORTFORMAT table.
            /// </summary>
            public const string LABELNUM = "labelnum";
            /// <summary>
            /// Name of cdpassword column from the EXPORTFORMAT table.
            /// </summary>
            public const string CDPASSWORD = "cdpassword";
            /// <summary>
            /// Name of isroi column from the EXPORTFORMAT table.
            /// </summary>
            public const string ISROI = "isroi";
            /// <summary>
            /// Name of initvectordata column from the EXPORTFORMAT table.
            /// </summary>
            public const string INITVECTORDATA = "initvectordata";
            /// <summary>
            /// Name of cryptotype column from the EXPORTFORMAT table.
            /// </summary>
            public const string CRYPTOTYPE = "cryptotype";

        }

        #endregion

        #region Init Columns

        /// <summary>
        /// Provides base mapping implementation for Table Columns.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn pairs a backing field, passed by ref, with its column, so reads and
            // writes go straight to the fields and skip the setters. Every column in initTableDef
            // needs a line here, or that field is never loaded or saved.
            builder.SetMapAction(objectMapper =>
            {
                // Mapping order follows column order in initTableDef and in Columns.All. Keep all
                // three lists aligned when adding a column.
                objectMapper.MapColumn(ref _formatnum, Columns.FORMATNUM);
                objectMapper.MapColumn(ref _formatname, Columns.FORMATNAME);
                objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
                objectMapper.MapColumn(ref _formatflags, Columns.FORMATFLAGS);
                objectMapper.MapColumn(ref _destpath, Columns.DESTPATH);
                objectMapper.MapColumn(ref _exportpath, Columns.EXPORTPATH);
                objectMapper.MapColumn(ref _exportdbpath, Columns.EXPORTDBPATH);
                objectMapper.MapColumn(ref _readmepath, Columns.READMEPATH);
                objectMapper.MapColumn(ref _username, Columns.USERNAME);
                objectMapper.MapColumn(ref _userpassword, Columns.USERPASSWORD);
                objectMapper.MapColumn(ref _mediakbytes, Columns.MEDIAKBYTES);
                objectMapper.MapColumn(ref _documentkbytes, Columns.DOCUMENTKBYTES);
                objectMapper.MapColumn(ref _cdvolumename, Columns.CDVOLUMENAME);
                objectMapper.MapColumn(ref _obcdvendorname, Columns.OBCDVENDORNAME);
                objectMapper.MapColumn(ref _obcdvendorstreet, Columns.OBCDVENDORSTREET);
                objectMapper.MapColumn(ref _obcdvendorcityzip, Columns.OBCDVENDORCITYZIP);
                objectMapper.MapColumn(ref _labelnum, Columns.LABELNUM);
                objectMapper.MapColumn(ref _cdpassword, Columns.CDPASSWORD);
                objectMapper.MapColumn(ref _isroi, Columns.ISROI);
                objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
                objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);

            });
        }

        #endregion

        #region Set Max Num Key

        /// <summary>
        /// Generates a new unique ID using OnBase's legacy key generation method.
        /// </summary>
        /// <param name="dataSourceName">DataSource name of the data source configured in the OnBase Configuration Utility.</param>
        /// <remarks>SetMaxnumKey requires a valid connection to an OnBase database.</remarks>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means unassigned. A row that already has a key, whether loaded or set by the
            // caller, keeps it, and repeated calls never allocate a second key.
            if (this.formatnum == 0)
            {
                // A new number is drawn from the ExportFormat legacy key sequence for the named
                // data source. This needs a live connection to that data source.
                // This assignment goes through the property rather than the field, so
                // setFieldIfDifferent records formatnum as changed.
                this.formatnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExportFormat);
            }
        }

        #endregion

        #region UseNonStandardKeyGeneration

        /// <summary>
        /// Indicates whether the class uses the non standard KeyGenerator.GenerateLegacyKey function to create a new key.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // This returns false even though SetMaxnumKey draws its key from
            // KeyGenerator.GenerateLegacyKey.
            get { return false; }
        }

        #endregion


        #region InitTableDef

        /// <summary>
        /// This runs once, from the static initializer of _tableDef. Columns and its column objects
        /// read _tableDef, so they rely on it being complete by then.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of column definitions below (21). Index
            // positions are used directly by the index definition.
            ColumnDefinition[] columns = new ColumnDefinition[21];

            #region formatnum column def

            // Both the type name and the Property string must match the backing field by name. A
            // rename of _formatnum that leaves "_formatnum" unchanged breaks the mapping.
            columns[0] = new ColumnDefinition("formatnum", DataType.Integer);
            columns[0].Property = "_formatnum";
            // formatnum is the only primary key column. Rows are identified by this value alone,
            // which is why SetMaxnumKey fills it.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // This is the only column in this table with a nonzero MaxNumKey, marking it as the
            // column that legacy key generation fills. The value is used as given.
            columns[0].MaxNumKey = 52;

            #endregion

            #region formatname column def

            // Char definitions carry a width, here 60. Integer definitions do not carry one.
            columns[1] = new ColumnDefinition("formatname", DataType.Char, 60);
            columns[1].Property = "_formatname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            #endregion

            #region foldernum column def

            columns[2] = new ColumnDefinition("foldernum", DataType.Integer);
            columns[2].Property = "_foldernum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;

            #endregion

            #region formatflags column def

            columns[3] = new ColumnDefinition("formatflags", DataType.Integer);
            columns[3].Property = "_formatflags";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;

            #endregion

            #region destpath column def

            columns[4] = new ColumnDefinition("destpath", DataType.Char, 250);
            columns[4].Property = "_destpath";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;

            #endregion

            #region exportpath column def

            columns[5] = new ColumnDefinition("exportpath", DataType.Char, 250);
            columns[5].Property = "_exportpath";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;

            #endregion

            #region exportdbpath column def

            columns[6] = new ColumnDefinition("exportdbpath", DataType.Char, 250);
            columns[6].Property = "_exportdbpath";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;

            #endregion

            #region readmepath column def

            columns[7] = new ColumnDefinition("readmepath", DataType.Char, 250);
            columns[7].Property = "_readmepath";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;

            #endregion

            #region username column def

            columns[8] = new ColumnDefinition("username", DataType.Char, 75);
            columns[8].Property = "_username";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;

            #endregion

            #region userpassword column def

            columns[9] = new ColumnDefinition("userpassword", DataType.Char, 20);
            columns[9].Property = "_userpassword";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;

            #endregion

            #region mediakbytes column def

            columns[10] = new ColumnDefinition("mediakbytes", DataType.Integer);
            columns[10].Property = "_mediakbytes";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;

            #endregion

            #region documentkbytes column def

            columns[11] = new ColumnDefinition("documentkbytes", DataType.Integer);
            columns[11].Property = "_documentkbytes";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;

            #endregion

            #region cdvolumename column def

            columns[12] = new ColumnDefinition("cdvolumename", DataType.Char, 32);
            columns[12].Property = "_cdvolumename";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;

            #endregion

            #region obcdvendorname column def

            columns[13] = new ColumnDefinition("obcdvendorname", DataType.Char, 80);
            columns[13].Property = "_obcdvendorname";
            columns[13].IsPrimary = false;
            columns[13].IsIdentity = false;
            columns[13].MaxNumKey = 0;

            #endregion

            #region obcdvendorstreet column def

            columns[14] = new ColumnDefinition("obcdvendorstreet", DataType.Char, 80);
            columns[14].Property = "_obcdvendorstreet";
            columns[14].IsPrimary = false;
            columns[14].IsIdentity = false;
            columns[14].MaxNumKey = 0;

            #endregion

            #region obcdvendorcityzip column def

            columns[15] = new ColumnDefinition("obcdvendorcityzip", DataType.Char, 80);
            columns[15].Property = "_obcdvendorcityzip";
            columns[15].IsPrimary = false;
            columns[15].IsIdentity = false;
            columns[15].MaxNumKey = 0;

            #endregion

            #region labelnum column def

            columns[16] = new ColumnDefinition("labelnum", DataType.Integer);
            columns[16].Property = "_labelnum";
            columns[16].IsPrimary = false;
            columns[16].IsIdentity = false;
            columns[16].MaxNumKey = 0;

            #endregion

            #region cdpassword column def

            columns[17] = new ColumnDefinition("cdpassword", DataType.Char, 40);
            columns[17].Property = "_cdpassword";
            columns[17].IsPrimary = false;
            columns[17].IsIdentity = false;
            columns[17].MaxNumKey = 0;

            #endregion

            #region isroi column def

            columns[18] = new ColumnDefinition("isroi", DataType.Integer);
            columns[18].Property = "_isroi";
            columns[18].IsPrimary = false;
            columns[18].IsIdentity = false;
            columns[18].MaxNumKey = 0;

            #endregion

            #region initvectordata column def

            columns[19] = new ColumnDefinition("initvectordata", DataType.Char, 255);
            columns[19].Property = "_initvectordata";
            columns[19].IsPrimary = false;
            columns[19].IsIdentity = false;
            columns[19].MaxNumKey = 0;

            #endregion

            #region cryptotype column def

            columns[20] = new ColumnDefinition("cryptotype", DataType.Integer);
            columns[20].Property = "_cryptotype";
            columns[20].IsPrimary = false;
            columns[20].IsIdentity = false;
            columns[20].MaxNumKey = 0;

            #endregion


            // There is one index, on formatnum alone. It covers the same column as the primary
            // key.
            IndexDefinition[] indexes = new IndexDefinition[1];

            #region exportformat1 index def

            // columns[0] refers to the same formatnum definition object built above, not a copy.
            // Reordering the array changes which column is indexed.
            indexes[0] = new IndexDefinition("exportformat1", new ColumnDefinition[] { columns[0] }, DbSpace.Index);

            #endregion


            // The "dranerel" argument and the data and index spaces are passed as given. The type
            // argument ties this definition back to exportformat for mapping.
            return new TableDefinition("exportformat", columns, indexes, DbSpace.Data, typeof(exportformat), "dranerel");
        }



        #endregion
    }
}
