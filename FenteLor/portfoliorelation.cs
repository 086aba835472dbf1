/*
 * Maps one row of the portfoliorelation table onto a serializable DataObject with thirteen
 * columns: twelve integers held as long and one 100-character string. initTableDef builds a static
 * TableDefinition once. GetTableDefinition returns that definition, and the nested Columns class
 * builds its typed column handles from it, so the definition must exist before Columns is first
 * used. InitializeColumns binds each backing field to its handle for the data layer's mapper, and
 * property setters hand every change to the base class through setFieldIfDifferent. SetMaxnumKey
 * fills the primary key from the legacy key generator when no key has been assigned yet.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;

    [Serializable]
    public sealed class portfoliorelation : DataObject
    {
        /// <summary>
        /// Primary key of the row; a value of 0 is the signal SetMaxnumKey uses to decide that a
        /// key still has to be generated.
        /// </summary>
        private long _portfoliorelnum;
        /// <summary>
        /// Starts at the shared default string rather than null; initTableDef declares this column
        /// as Char with length 100.
        /// </summary>
        private string _relationname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _sourcecontenttype;
        private long _destcontenttype;
        private long _destcontenttypeid;
        private long _flags;
        private long _destcontclassnum;
        private long _sourcecontentypeid;
        private long _srccontclassnum;
        private long _relationshiptype;
        private long _sourceappnum;
        private long _destappnum;
        private long _institution;
        /// <summary>
        /// Filled on the first read of TableName and reused after that.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Built once during type initialization and shared by every instance through
        /// GetTableDefinition and by every handle in the nested Columns class.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the shared static definition rather than building one per object, so all
        /// instances report the same columns, key and indexes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return portfoliorelation._tableDef;
        }

        public long portfoliorelnum
        {
            get
            {
                return this._portfoliorelnum;
            }
            // Like every setter in this class, this passes the backing field by reference together
            // with the column's name, so the base class performs the write itself; assigning the
            // field directly would bypass that call.
            set
            {
                setFieldIfDifferent<long>(ref _portfoliorelnum, value, "portfoliorelnum");
            }
        }

        public string relationname
        {
            get
            {
                return this._relationname;
            }
            set
            {
                setFieldIfDifferent<string>(ref _relationname, value, "relationname");
            }
        }

        public long sourcecontenttype
        {
            get
            {
                return this._sourcecontenttype;
            }
            set
            {
                setFieldIfDifferent<long>(ref _sourcecontenttype, value, "sourcecontenttype");
            }
        }

        public long destcontenttype
        {
            get
            {
                return this._destcontenttype;
            }
            set
            {
                setFieldIfDifferent<long>(ref _destcontenttype, value, "destcontenttype");
            }
        }

        public long destcontenttypeid
        {
            get
            {
                return this._destcontenttypeid;
            }
            set
            {
                setFieldIfDifferent<long>(ref _destcontenttypeid, value, "destcontenttypeid");
            }
        }

        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }

        public long destcontclassnum
        {
            get
            {
                return this._destcontclassnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _destcontclassnum, value, "destcontclassnum");
            }
        }

        public long sourcecontentypeid
        {
            get
            {
                return this._sourcecontentypeid;
            }
            set
            {
                setFieldIfDifferent<long>(ref _sourcecontentypeid, value, "sourcecontentypeid");
            }
        }

        public long srccontclassnum
        {
            get
            {
                return this._srccontclassnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _srccontclassnum, value, "srccontclassnum");
            }
        }

        public long relationshiptype
        {
            get
            {
                return this._relationshiptype;
            }
            set
            {
                setFieldIfDifferent<long>(ref _relationshiptype, value, "relationshiptype");
            }
        }

        public long sourceappnum
        {
            get
            {
                return this._sourceappnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _sourceappnum, value, "sourceappnum");
            }
        }

        public long destappnum
        {
            get
            {
                return this._destappnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _destappnum, value, "destappnum");
            }
        }

        public long institution
        {
            get
            {
                return this._institution;
            }
            set
            {
                setFieldIfDifferent<long>(ref _institution, value, "institution");
            }
        }

        /// <summary>
        /// Derived from the class's own type name on first read and then cached. It agrees with the
        /// literal "portfoliorelation" given to TableDefinition only while the class keeps its
        /// current name, because initTableDef does not use this property.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(portfoliorelation).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a delegate instead of mapping right away, so the mapper decides when it runs;
        /// the delegate captures this instance. A new column stays consistent only if it gets a
        /// field, a property, a line here, a ColumnDefinition, a Columns handle, an entry in All
        /// and a ColumnNames constant.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // Passing each field by ref lets the mapper reach the field itself rather than
                // going through the property setters.
                objectMapper.MapColumn(ref _portfoliorelnum, Columns.PORTFOLIORELNUM);
                objectMapper.MapColumn(ref _relationname, Columns.RELATIONNAME);
                objectMapper.MapColumn(ref _sourcecontenttype, Columns.SOURCECONTENTTYPE);
                objectMapper.MapColumn(ref _destcontenttype, Columns.DESTCONTENTTYPE);
                objectMapper.MapColumn(ref _destcontenttypeid, Columns.DESTCONTENTTYPEID);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _destcontclassnum, Columns.DESTCONTCLASSNUM);
                objectMapper.MapColumn(ref _sourcecontentypeid, Columns.SOURCECONTENTYPEID);
                objectMapper.MapColumn(ref _srccontclassnum, Columns.SRCCONTCLASSNUM);
                objectMapper.MapColumn(ref _relationshiptype, Columns.RELATIONSHIPTYPE);
                objectMapper.MapColumn(ref _sourceappnum, Columns.SOURCEAPPNUM);
                objectMapper.MapColumn(ref _destappnum, Columns.DESTAPPNUM);
                objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
            });
        }

        /// <summary>
        /// Assigns a key only while portfoliorelnum is still 0. A new object receives whatever
        /// KeyGenerator.GenerateLegacyKey returns for the given data source, while an object
        /// already holding 42 keeps 42, so a second call never replaces an existing key. The
        /// assignment uses the property, so the base class sees it like any other change.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.portfoliorelnum == 0L)
            {
                this.portfoliorelnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PortfolioRelNum);
            }
        }
        /// <summary>
        /// Always false for this type; SetMaxnumKey above is where its key value comes from.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Runs as the static field initializer for _tableDef. It must not touch the Columns class:
        /// Columns reads _tableDef, which would still be unset while this method is running.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Thirteen definitions in field order; relationname is the only Char column and
            // portfoliorelnum the only primary one.
            ColumnDefinition[] columns = new ColumnDefinition[] { 
                new ColumnDefinition("portfoliorelnum", DataType.Int) { 
                    // Each Property string names a private backing field, not the public property,
                    // so renaming a field requires updating its string here. Only this key column
                    // carries a MaxNumKey value.
                    Property = "_portfoliorelnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 597
                 }, new ColumnDefinition("relationname", DataType.Char, 100L) { 
                    Property = "_relationname", IsPrimary = false, IsIdentity = false
                 }, new ColumnDefinition("sourcecontenttype", DataType.Int) { 
                    Property = "_sourcecontenttype", IsPrimary = false, IsIdentity = false
                 }, new ColumnDefinition("destcontenttype", DataType.Int) { 
                    Property = "_destcontenttype", IsPrimary = false, IsIdentity = false
                 }, new ColumnDefinition("destcontenttypeid", DataType.Int) { 
                    Property = "_destcontenttypeid", IsPrimary = false, IsIdentity = false
                 }, new ColumnDefinition("flags", DataType.Int) { 
                    Property = "_flags", IsPrimary = false, IsIdentity = false
                 }, new ColumnDefinition("destcontclassnum", DataType.Int) { 
                    Property = "_destcontclassnum", IsPrimary = false, IsIdentity = false
                 }, new ColumnDefinition("sourcecontentypeid", DataType.Int) { 
                    Property = "_sourcecontentypeid", IsPrimary = false, IsIdentity = false
                 }, new ColumnDefinition("srccontclassnum", DataType.Int) { 
                    Property = "_srccontclassnum", IsPrimary = false, IsIdentity = false
                 }, new ColumnDefinition("relationshiptype", DataType.Int) { 
                    Property = "_relationshiptype", IsPrimary = false, IsIdentity = false
                 }, new ColumnDefinition("sourceappnum", DataType.Int) { 
                    Property = "_sourceappnum", IsPrimary = false, IsIdentity = false
                 }, new ColumnDefinition("destappnum", DataType.Int) { 
                    Property = "_destappnum", IsPrimary = false, IsIdentity = false
                 }, new ColumnDefinition("institution", DataType.Int) { 
                    Property = "_institution", IsPrimary = false, IsIdentity = false
                 }
            };
            // Indexes point at columns by array position. portfoliorelation1 is unique on
            // columns[0], portfoliorelnum, and portfoliorelation2 covers columns[2],
            // sourcecontenttype. Reordering the array above would quietly move both indexes onto
            // other columns.
            IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("portfoliorelation1", new ColumnDefinition[] { columns[0] }, DbSpace.HFile) { IsUnique = true }, new IndexDefinition("portfoliorelation2", new ColumnDefinition[] { columns[2] }, DbSpace.HFile) };
            // The table lives in the HFile space under the "dranerel" owner, the same space as both of
            // its indexes.
            return new TableDefinition("portfoliorelation", columns, indexes, DbSpace.HFile, typeof(portfoliorelation), "dranerel");
        }

        public static class Columns
        {
            /// <summary>
            /// Each handle is created against _tableDef by column name, so these strings must match
            /// the names in initTableDef exactly.
            /// </summary>
            public static readonly IntegerColumn PORTFOLIORELNUM = DatabaseColumn.Create<IntegerColumn>("portfoliorelnum", _tableDef);
            public static readonly CharColumn RELATIONNAME = DatabaseColumn.Create<CharColumn>("relationname", _tableDef);
            public static readonly IntegerColumn SOURCECONTENTTYPE = DatabaseColumn.Create<IntegerColumn>("sourcecontenttype", _tableDef);
            public static readonly IntegerColumn DESTCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>("destcontenttype", _tableDef);
            public static readonly IntegerColumn DESTCONTENTTYPEID = DatabaseColumn.Create<IntegerColumn>("destcontenttypeid", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn DESTCONTCLASSNUM = DatabaseColumn.Create<IntegerColumn>("destcontclassnum", _tableDef);
            public static readonly IntegerColumn SOURCECONTENTYPEID = DatabaseColumn.Create<IntegerColumn>("sourcecontentypeid", _tableDef);
            public static readonly IntegerColumn SRCCONTCLASSNUM = DatabaseColumn.Create<IntegerColumn>("srccontclassnum", _tableDef);
            public static readonly IntegerColumn RELATIONSHIPTYPE = DatabaseColumn.Create<IntegerColumn>("relationshiptype", _tableDef);
            public static readonly IntegerColumn SOURCEAPPNUM = DatabaseColumn.Create<IntegerColumn>("sourceappnum", _tableDef);
            public static readonly IntegerColumn DESTAPPNUM = DatabaseColumn.Create<IntegerColumn>("destappnum", _tableDef);
            public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
            /// <summary>
            /// Collects the thirteen handles in the same order as the column array and the map
            /// action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PORTFOLIORELNUM, RELATIONNAME, SOURCECONTENTTYPE, DESTCONTENTTYPE, DESTCONTENTTYPEID, FLAGS, DESTCONTCLASSNUM, SOURCECONTENTYPEID, SRCCONTCLASSNUM, RELATIONSHIPTYPE, SOURCEAPPNUM, DESTAPPNUM, INSTITUTION });
        }

        /// <summary>
        /// Compile-time constants with the same text as the column names, for code that needs a
        /// constant string rather than a column handle.
        /// </summary>
        public static class ColumnNames
        {
            public const string PORTFOLIORELNUM = "portfoliorelnum";
            public const string RELATIONNAME = "relationname";
            public const string SOURCECONTENTTYPE = "sourcecontenttype";
            public const string DESTCONTENTTYPE = "destcontenttype";
            public const string DESTCONTENTTYPEID = "destcontenttypeid";
            public const string FLAGS = "flags";
            public const string DESTCONTCLASSNUM = "destcontclassnum";
            public const string SOURCECONTENTYPEID = "sourcecontentypeid";
            public const string SRCCONTCLASSNUM = "srccontclassnum";
            public const string RELATIONSHIPTYPE = "relationshiptype";
            public const string SOURCEAPPNUM = "sourceappnum";
            public const string DESTAPPNUM = "destappnum";
            public const string INSTITUTION = "institution";
        }
    }
}
