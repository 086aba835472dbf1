namespace FenteLor
{
    using System;

    using Meldanix.Data;
    using FenteLor.Common;

    [Serializable]
    public sealed class fhirclienttemplate : DataObject
    {
        private long _fhirclienttypenum;
        private long _fhirresourcetypenum;
        /// <summary>
        /// URL, endpoint and parameter strings start at the shared default instead of null, so a
        /// partly filled template can still be mapped.
        /// </summary>
        private string _fhirclientbaseurl = Default.ONBASE_DEFAULT_STRING;
        private string _fhirresourceendpoint = Default.ONBASE_DEFAULT_STRING;
        private long _fhirtemplatenum;
        private string _fhirparametername = Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _keysettablenum;
        /// <summary>
        /// This stays 0 until SetMaxnumKey gives it a key.
        /// </summary>
        private long _fhirclienttmplnum;


        /// <summary>
        /// The table definition is built once per type and shared. The nested Columns class needs
        /// it to exist when its static fields are created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long fhirclienttypenum
        {
            get { return _fhirclienttypenum; }
            // The column name passed here must equal the one in initTableDef for change tracking
            // to match a column.
            set { setFieldIfDifferent(ref _fhirclienttypenum, value, "fhirclienttypenum"); }
        }

        public long fhirresourcetypenum
        {
            get { return _fhirresourcetypenum; }
            set { setFieldIfDifferent(ref _fhirresourcetypenum, value, "fhirresourcetypenum"); }
        }

        public string fhirclientbaseurl
        {
            get { return _fhirclientbaseurl; }
            set { setFieldIfDifferent(ref _fhirclientbaseurl, value, "fhirclientbaseurl"); }
        }

        public string fhirresourceendpoint
        {
            get { return _fhirresourceendpoint; }
            set { setFieldIfDifferent(ref _fhirresourceendpoint, value, "fhirresourceendpoint"); }
        }

        public long fhirtemplatenum
        {
            get { return _fhirtemplatenum; }
            set { setFieldIfDifferent(ref _fhirtemplatenum, value, "fhirtemplatenum"); }
        }

        public string fhirparametername
        {
            get { return _fhirparametername; }
            set { setFieldIfDifferent(ref _fhirparametername, value, "fhirparametername"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public long keysettablenum
        {
            get { return _keysettablenum; }
            set { setFieldIfDifferent(ref _keysettablenum, value, "keysettablenum"); }
        }

        public long fhirclienttmplnum
        {
            get { return _fhirclienttmplnum; }
            set { setFieldIfDifferent(ref _fhirclienttmplnum, value, "fhirclienttmplnum"); }
        }

        /// <summary>
        ///  The default name of the table that this class maps to.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Concurrent first calls may each set the name, but every call stores the same
                // type name.
                if (_tableName == null)
                {
                    // This equals the "fhirclienttemplate" literal in initTableDef only while the
                    // class keeps its name.
                    _tableName = typeof(fhirclienttemplate).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Maps the DataObject class to the corresponding columns to be used in SQL queries.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action binds backing fields by ref, so loading a row fills the fields
            // directly and does not run setFieldIfDifferent.
            builder.SetMapAction(
                objectMapper =>
                {
                    objectMapper.MapColumn(ref _fhirclienttypenum, Columns.FHIRCLIENTTYPENUM);
                    objectMapper.MapColumn(ref _fhirresourcetypenum, Columns.FHIRRESOURCETYPENUM);
                    objectMapper.MapColumn(ref _fhirclientbaseurl, Columns.FHIRCLIENTBASEURL);
                    objectMapper.MapColumn(ref _fhirresourceendpoint, Columns.FHIRRESOURCEENDPOINT);
                    objectMapper.MapColumn(ref _fhirtemplatenum, Columns.FHIRTEMPLATENUM);
                    objectMapper.MapColumn(ref _fhirparametername, Columns.FHIRPARAMETERNAME);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref _keysettablenum, Columns.KEYSETTABLENUM);
                    // The primary key is mapped last to keep the declared column order.
                    objectMapper.MapColumn(ref _fhirclienttmplnum, Columns.FHIRCLIENTTMPLNUM);
                });
        }

        /// <summary>
        /// Sets the maxnum key in the specified data source.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced, so an existing template keeps its number. Repeated
            // calls draw no further keys.
            if (this.fhirclienttmplnum == 0)
            {
                // The key comes from the legacy counter named FhirClientTmplNum in the named data
                // source, not from a database identity.
                // Setting the key through the property marks it as changed, so it is written on
                // save.
                this.fhirclienttmplnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FhirClientTmplNum);
            }
        }

        /// <summary>
        /// Flag specifying whether or not the object uses a non-standard key generation method.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Every instance reports standard key generation, and the key comes from SetMaxnumKey.
            get { return false; }
        }


        /// <summary>
        /// Contains the column name constants for the database table that this class object maps to.
        /// Use Columns.ColumnName in SQL queries instead of
        /// actual strings to ensure that Software code won't break between releases if there are modifications to this table's schema.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// This is an INTEGER column in the current fhirclienttemplate class object.
            /// </summary>
            public static readonly IntegerColumn FHIRCLIENTTYPENUM
                = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("fhirclienttypenum", _tableDef);

            /// <summary>
            /// This is an INTEGER column in the current fhirclienttemplate class object.
            /// </summary>
            public static readonly IntegerColumn FHIRRESOURCETYPENUM
                = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("fhirresourcetypenum", _tableDef);

            /// <summary>
            /// This is a CHAR(1000) column in the current fhirclienttemplate class object.
            /// </summary>
            public static readonly CharColumn FHIRCLIENTBASEURL
                = Meldanix.Data.DatabaseColumn.Create<CharColumn>("fhirclientbaseurl", _tableDef);

            /// <summary>
            /// This is a CHAR(1000) column in the current fhirclienttemplate class object.
            /// </summary>
            public static readonly CharColumn FHIRRESOURCEENDPOINT
                = Meldanix.Data.DatabaseColumn.Create<CharColumn>("fhirresourceendpoint", _tableDef);

            /// <summary>
            /// This is an INTEGER column in the current fhirclienttemplate class object.
            /// </summary>
            public static readonly IntegerColumn FHIRTEMPLATENUM
                = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("fhirtemplatenum", _tableDef);

            /// <summary>
            /// This is a CHAR(50) column in the current fhirclienttemplate class object.
            /// </summary>
            public static readonly CharColumn FHIRPARAMETERNAME
                = Meldanix.Data.DatabaseColumn.Create<CharColumn>("fhirparametername", _tableDef);

            /// <summary>
            /// This is an INTEGER column in the current fhirclienttemplate class object.
            /// </summary>
            public static readonly IntegerColumn FLAGS
                = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// This is an INTEGER column in the current fhirclienttemplate class object.
            /// </summary>
            public static readonly IntegerColumn KEYSETTABLENUM
                = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("keysettablenum", _tableDef);

            /// <summary>
            /// This is an INTEGER column in the current fhirclienttemplate class object.
            /// </summary>
            public static readonly IntegerColumn FHIRCLIENTTMPLNUM
                = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("fhirclienttmplnum", _tableDef);

            /// <summary>
            /// All columns in the current fhirclienttemplate class object.
            /// </summary>
            public static readonly AllColumns All =
                Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[]
                {
                    FHIRCLIENTTYPENUM,
                    FHIRRESOURCETYPENUM,
                    FHIRCLIENTBASEURL,
                    FHIRRESOURCEENDPOINT,
                    FHIRTEMPLATENUM,
                    FHIRPARAMETERNAME,
                    FLAGS,
                    KEYSETTABLENUM,
                    FHIRCLIENTTMPLNUM
                });
        }

        /// <summary>
        /// Contains the column name constants for the database table that this class object maps to.
        /// It can be very useful, for example, if someone wants to create a dynamic where clause using the column name.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// This is an INTEGER column in the current fhirclienttemplate class object.
            /// </summary>
            public const string FHIRCLIENTTYPENUM = "fhirclienttypenum";

            /// <summary>
            /// This is an INTEGER column in the current fhirclienttemplate class object.
            /// </summary>
            public const string FHIRRESOURCETYPENUM = "fhirresourcetypenum";

            /// <summary>
            /// This is a CHAR(1000) column in the current fhirclienttemplate class object.
            /// </summary>
            public const string FHIRCLIENTBASEURL = "fhirclientbaseurl";

            /// <summary>
            /// This is a CHAR(1000) column in the current fhirclienttemplate class object.
            /// </summary>
            public const string FHIRRESOURCEENDPOINT = "fhirresourceendpoint";

            /// <summary>
            /// This is an INTEGER column in the current fhirclienttemplate class object.
            /// </summary>
            public const string FHIRTEMPLATENUM = "fhirtemplatenum";

            /// <summary>
            /// This is a CHAR(50) column in the current fhirclienttemplate class object.
            /// </summary>
            public const string FHIRPARAMETERNAME = "fhirparametername";

            /// <summary>
            /// This is an INTEGER column in the current fhirclienttemplate class object.
            /// </summary>
            public const string FLAGS = "flags";

            /// <summary>
            /// This is an INTEGER column in the current fhirclienttemplate class object.
            /// </summary>
            public const string KEYSETTABLENUM = "keysettablenum";

            /// <summary>
            /// This is an INTEGER column in the current fhirclienttemplate class object.
            /// </summary>
            public const string FHIRCLIENTTMPLNUM = "fhirclienttmplnum";
        }

        /// <summary>
        /// This runs once, when the static _tableDef is first initialized. Column names here must
        /// match the Columns and ColumnNames strings and the names passed to setFieldIfDifferent.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition fhirclienttypenum_column =
                new ColumnDefinition("fhirclienttypenum", DataType.Integer)
                {
                    Property = "_fhirclienttypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            ColumnDefinition fhirresourcetypenum_column =
                new ColumnDefinition("fhirresourcetypenum", DataType.Integer)
                {
                    Property = "_fhirresourcetypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            // The base URL and the endpoint are each capped at CHAR(1000). Longer text will not
            // fit the column.
            ColumnDefinition fhirclientbaseurl_column =
                new ColumnDefinition("fhirclientbaseurl", DataType.Char, 1000)
                {
                    Property = "_fhirclientbaseurl",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            ColumnDefinition fhirresourceendpoint_column =
                new ColumnDefinition("fhirresourceendpoint", DataType.Char, 1000)
                {
                    Property = "_fhirresourceendpoint",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            ColumnDefinition fhirtemplatenum_column =
                new ColumnDefinition("fhirtemplatenum", DataType.Integer)
                {
                    Property = "_fhirtemplatenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            // The parameter name is capped at CHAR(50).
            ColumnDefinition fhirparametername_column =
                new ColumnDefinition("fhirparametername", DataType.Char, 50)
                {
                    Property = "_fhirparametername",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            ColumnDefinition flags_column =
                new ColumnDefinition("flags", DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            ColumnDefinition keysettablenum_column =
                new ColumnDefinition("keysettablenum", DataType.Integer)
                {
                    Property = "_keysettablenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            // In this table the primary key is declared last, after all data columns. The same
            // order is used in MapColumn and Columns.All.
            ColumnDefinition fhirclienttmplnum_column =
                new ColumnDefinition("fhirclienttmplnum", DataType.Integer)
                {
                    Property = "_fhirclienttmplnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 1411,
                };

            // This order must match Columns.All and the MapColumn calls, so a new column goes in
            // the same slot in all three.
            ColumnDefinition[] columns =
            {
                fhirclienttypenum_column,
                fhirresourcetypenum_column,
                fhirclientbaseurl_column,
                fhirresourceendpoint_column,
                fhirtemplatenum_column,
                fhirparametername_column,
                flags_column,
                keysettablenum_column,
                fhirclienttmplnum_column
            };

            // No index is unique on fhirtemplatenum, so one template number may be shared by many
            // client templates.
            var indices = new[]
            {
                new IndexDefinition("fhirclienttemplate2", new []{fhirtemplatenum_column}, DbSpace.DATA),
                new IndexDefinition("fhirclienttemplate3", new []{fhirclienttmplnum_column}, DbSpace.DATA){IsUnique = true}
            };

            // Unlike fhirbinary, this table and its indices use DbSpace.DATA.
            return new TableDefinition("fhirclienttemplate", columns, indices, DbSpace.DATA, typeof(fhirclienttemplate), "dranerel");
        }

        #region Constructors
        /// <summary>
        /// Regular constructor for fhirclienttemplate, which supplies sensible defaults to the object properties if possible.
        /// </summary>
        public fhirclienttemplate()
        {
        }
        #endregion
    }
}
