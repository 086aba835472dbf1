/*
 * Maps rows of the s3provider table onto a DataObject. Each row holds a generated key, a name, an
 * addressurl, accesskey and secretkey strings, type and crypto numbers, flags, initvectordata, an
 * allowedclockskew and an s3region. The schema from initTableDef is built during static
 * initialization and shared by the Columns fields, GetTableDefinition and InitializeColumns.
 * Setters hand each field to the base helper by column name. SetMaxnumKey assigns the key from the
 * legacy generator only while it is 0. The class stores and returns every value as given; it does
 * not transform, check or combine any of them.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
    
    [Serializable]
    public sealed class s3provider : DataObject
    {
        #region Columns
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here runs the outer static initializer first, so the schema is in
            /// place before any column object is made.
            /// </summary>
            public static readonly IntegerColumn S3PROVIDERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("s3providernum", _tableDef);
            /// <summary>
            /// CharColumn matches the fixed-length string columns in initTableDef; the integer
            /// values use IntegerColumn.
            /// </summary>
            public static readonly CharColumn S3PROVIDERNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("s3providername", _tableDef);
            public static readonly CharColumn ADDRESSURL = Meldanix.Data.DatabaseColumn.Create<CharColumn>("addressurl", _tableDef);
            public static readonly CharColumn ACCESSKEY = Meldanix.Data.DatabaseColumn.Create<CharColumn>("accesskey", _tableDef);
            public static readonly CharColumn SECRETKEY = Meldanix.Data.DatabaseColumn.Create<CharColumn>("secretkey", _tableDef);
            public static readonly IntegerColumn S3PROVIDERTYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("s3providertype", _tableDef);
            public static readonly IntegerColumn CRYPTOTYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);
            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn INITVECTORDATA = Meldanix.Data.DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);
            public static readonly IntegerColumn ALLOWEDCLOCKSKEW = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("allowedclockskew", _tableDef);
            public static readonly CharColumn S3REGION = Meldanix.Data.DatabaseColumn.Create<CharColumn>("s3region", _tableDef);
            /// <summary>
            /// All lists the eleven columns in the same order as the cols array.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { S3PROVIDERNUM, S3PROVIDERNAME, ADDRESSURL, ACCESSKEY, SECRETKEY, S3PROVIDERTYPE, CRYPTOTYPE, FLAGS, INITVECTORDATA, ALLOWEDCLOCKSKEW, S3REGION });
        }
        #endregion
        
        #region Column Names
        public static class ColumnNames
        {
            public const string S3PROVIDERNUM = "s3providernum";
            public const string S3PROVIDERNAME = "s3providername";
            public const string ADDRESSURL = "addressurl";
            public const string ACCESSKEY = "accesskey";
            public const string SECRETKEY = "secretkey";
            public const string S3PROVIDERTYPE = "s3providertype";
            public const string CRYPTOTYPE = "cryptotype";
            public const string FLAGS = "flags";
            public const string INITVECTORDATA = "initvectordata";
            public const string ALLOWEDCLOCKSKEW = "allowedclockskew";
            public const string S3REGION = "s3region";
        }
        #endregion

        /// <summary>
        /// Built once for the type and shared by every instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// The numeric fields start at 0. A zero s3providernum is what makes SetMaxnumKey generate
        /// a key.
        /// </summary>
        private long _s3providernum = 0;
        /// <summary>
        /// Every string field starts at the shared default from FenteLor.Common.Default, so a new
        /// object never has these fields null unless a caller assigns null.
        /// </summary>
        private string _s3providername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _addressurl = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _accesskey = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// secretkey, accesskey and initvectordata are kept and mapped exactly like the other
        /// strings. This class does nothing with cryptotype beyond storing it.
        /// </summary>
        private string _secretkey = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _s3providertype = 0;
        private long _cryptotype = 0;
        private long _flags = 0;
        private string _initvectordata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Kept as a plain long; this class gives it no unit and checks no range.
        /// </summary>
        private long _allowedclockskew = 0;
        private string _s3region = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private static String _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long s3providernum
        {
            get
            {
                return _s3providernum;
            }
            set
            {
                // Goes through the base helper like every other setter, so a key assigned in
                // SetMaxnumKey takes the same path.
                setFieldIfDifferent(ref _s3providernum, value, "s3providernum");
            }
        }

        public string s3providername
        {
            get
            {
                return _s3providername;
            }
            set
            {
                // None of the string setters check length against the column widths in
                // initTableDef. A longer value reaches the data layer unchanged.
                setFieldIfDifferent(ref _s3providername, value, "s3providername");
            }
        }

        public string addressurl
        {
            get
            {
                return _addressurl;
            }
            set
            {
                setFieldIfDifferent(ref _addressurl, value, "addressurl");
            }
        }

        public string accesskey
        {
            get
            {
                return _accesskey;
            }
            set
            {
                setFieldIfDifferent(ref _accesskey, value, "accesskey");
            }
        }

        public string secretkey
        {
            get
            {
                return _secretkey;
            }
            set
            {
                setFieldIfDifferent(ref _secretkey, value, "secretkey");
            }
        }

        public long s3providertype
        {
            get
            {
                return _s3providertype;
            }
            set
            {
                setFieldIfDifferent(ref _s3providertype, value, "s3providertype");
            }
        }

        public long cryptotype
        {
            get
            {
                return _cryptotype;
            }
            set
            {
                setFieldIfDifferent(ref _cryptotype, value, "cryptotype");
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                // The value is stored whole; this class reads no individual bits from it.
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        public string initvectordata
        {
            get
            {
                return _initvectordata;
            }
            set
            {
                setFieldIfDifferent(ref _initvectordata, value, "initvectordata");
            }
        }

        public long allowedclockskew
        {
            get
            {
                return _allowedclockskew;
            }
            set
            {
                setFieldIfDifferent(ref _allowedclockskew, value, "allowedclockskew");
            }
        }

        public string s3region
        {
            get
            {
                return _s3region;
            }
            set
            {
                setFieldIfDifferent(ref _s3region, value, "s3region");
            }
        }

        public static string TableName
        {
            get
            {
                // Lazily set from the type name, which equals "s3provider", the table name passed
                // to TableDefinition. Concurrent first calls write the same string.
                if (_tableName == null)
                {
                    _tableName = typeof(s3provider).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds all eleven fields by reference to their columns. A column added to the schema
            // without a line here would never be loaded into its field.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _s3providernum, Columns.S3PROVIDERNUM);
                objectMapper.MapColumn(ref _s3providername, Columns.S3PROVIDERNAME);
                objectMapper.MapColumn(ref _addressurl, Columns.ADDRESSURL);
                objectMapper.MapColumn(ref _accesskey, Columns.ACCESSKEY);
                objectMapper.MapColumn(ref _secretkey, Columns.SECRETKEY);
                objectMapper.MapColumn(ref _s3providertype, Columns.S3PROVIDERTYPE);
                objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
                objectMapper.MapColumn(ref _allowedclockskew, Columns.ALLOWEDCLOCKSKEW);
                objectMapper.MapColumn(ref _s3region, Columns.S3REGION);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. For example, a provider created with s3providernum 0
            // gets the next LegacyKeys.S3ProviderNum value for dataSourceName, while one loaded
            // with key 3 keeps 3.
            if (this.s3providernum == 0)
            {
                this.s3providernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.S3ProviderNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            // False, so the key comes from SetMaxnumKey rather than some other path in the base
            // class.
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // The array length must equal the eleven blocks below. Adding a column also needs a
            // field, a property, a ColumnNames entry, a Columns entry and a MapColumn call.
            ColumnDefinition[] cols = new ColumnDefinition[11];
            { // Init s3providernum Column Definition
                ColumnDefinition col = new ColumnDefinition("s3providernum", DataType.Integer);
                col.Property = "_s3providernum";
                // The only primary column and the only one with a nonzero MaxNumKey.
                col.IsPrimary = true;
                col.IsIdentity = false;
                col.MaxNumKey = 1345;
                cols[0] = col;
            }
            { // Init s3providername Column Definition
                // Fixed-length strings carry their widths here: 80 for the name, 255 for
                // addressurl, accesskey, secretkey and initvectordata, and 100 for s3region.
                ColumnDefinition col = new ColumnDefinition("s3providername", DataType.StringFixedLength, 80);
                col.Property = "_s3providername";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[1] = col;
            }
            { // Init addressurl Column Definition
                ColumnDefinition col = new ColumnDefinition("addressurl", DataType.StringFixedLength, 255);
                col.Property = "_addressurl";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[2] = col;
            }
            { // Init accesskey Column Definition
                ColumnDefinition col = new ColumnDefinition("accesskey", DataType.StringFixedLength, 255);
                col.Property = "_accesskey";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[3] = col;
            }
            { // Init secretkey Column Definition
                ColumnDefinition col = new ColumnDefinition("secretkey", DataType.StringFixedLength, 255);
                col.Property = "_secretkey";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[4] = col;
            }
            { // Init s3providertype Column Definition
                ColumnDefinition col = new ColumnDefinition("s3providertype", DataType.Integer);
                col.Property = "_s3providertype";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[5] = col;
            }
            { // Init cryptotype Column Definition
                ColumnDefinition col = new ColumnDefinition("cryptotype", DataType.Integer);
                col.Property = "_cryptotype";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[6] = col;
            }
            { // Init flags Column Definition
                ColumnDefinition col = new ColumnDefinition("flags", DataType.Integer);
                col.Property = "_flags";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[7] = col;
            }
            { // Init initvectordata Column Definition
                // Stored in a column the same width as the two key strings.
                ColumnDefinition col = new ColumnDefinition("initvectordata", DataType.StringFixedLength, 255);
                col.Property = "_initvectordata";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[8] = col;
            }
            { // Init allowedclockskew Column Definition
                ColumnDefinition col = new ColumnDefinition("allowedclockskew", DataType.Integer);
                col.Property = "_allowedclockskew";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[9] = col;
            }
            { // Init s3region Column Definition
                // This is the narrowest string column after the name.
                ColumnDefinition col = new ColumnDefinition("s3region", DataType.StringFixedLength, 100);
                col.Property = "_s3region";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[10] = col;
            }
            IndexDefinition[] indexes = new IndexDefinition[1];
            { // Init s3provider1 Index Definition
                // The unique index covers only the key. Nothing in the schema stops two providers
                // from sharing a name or an addressurl.
                IndexDefinition index = new IndexDefinition("s3provider1", new ColumnDefinition[] {cols[0]}, DbSpace.Indexes);
                index.IsUnique = true;
                indexes[0] = index;
            }
            // The table and its index are placed in DbSpace.Indexes, as for s3dgarulexdg, while
            // the chunk and job tables use DbSpace.Data.
            return new TableDefinition("s3provider", cols, indexes, DbSpace.Indexes, typeof(s3provider), "dranerel");
        }
    }
    
}
