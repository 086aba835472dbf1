using Meldanix.Data;

namespace FenteLor
{
    /// <summary>The zoneregexdata metadata table uses the Advanced Data Capture Zone Regex Manager to store information about zone regular expressions. </summary>
    [System.Serializable()]
    public sealed class zoneregexdata : DataObject
    {
        #region Column Definitions

        #region Column Native Field Declarations

        /// <summary>
        /// A unique ID for this data object. This is the primary key for this data object. zone
        /// </summary>
        private long _zoneregexnum;

        /// <summary>
        /// Has no doc comment of its own. Like every other field, it maps to a column of the same
        /// name in the map action and in initTableDef.
        /// </summary>
        private string _aggregateguid = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Specifies the match expression that is used to select pages that the zone regexes will operate on.match
        /// </summary>
        private string _matchexpression = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// A optional user-provided description for this row.
        /// </summary>
        private string _regexdescription = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// XML content of the ZoneRegex. See ADC Documentation for details.
        /// </summary>
        private string _zoneregexpression = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Reserved.
        /// </summary>
        private long _flags;

        /// <summary>
        /// The ID of the user who initially created this record.createduser
        /// </summary>
        private long _createduser;

        /// <summary>
        /// Date and time this record was created.Date and time that the zone regex was created.
        /// </summary>
        private System.DateTime _createddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        
        /// <summary>
        /// The ID of the user who last modified this record.updateduser
        /// </summary>
        private long _updateduser;

        /// <summary>
        /// Date and time this record was updated.Date and time that the zone regex was updated.
        /// </summary>
        private System.DateTime _updateddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        #endregion Column Native Field Declarations

        #region Properties

        /// <summary>
        /// A unique ID for this data object. This is the primary key for this data object.
        /// </summary>
        public long zoneregexnum
        {
            // Getters return the stored field directly. Only the setters go through
            // setFieldIfDifferent.
            get { return _zoneregexnum; }
            // The ColumnNames constant passed here must match the column name given in
            // initTableDef, or the change is recorded against a column the table does not have.
            set { setFieldIfDifferent(ref _zoneregexnum, value, ColumnNames.ZONEREGEXNUM); }
        }

        /// <summary>
        /// Declared as Char 50 in initTableDef. The property does not check length, so a longer
        /// value is passed on unchanged.
        /// </summary>
        public string aggregateguid
        {
            get { return _aggregateguid; }
            // Setting this to the value it already holds goes through the same call with equal
            // arguments.
            set { setFieldIfDifferent(ref _aggregateguid, value, ColumnNames.AGGREGATEGUID); }
        }

        /// <summary>
        /// Specifies the match expression that is used to select pages that the zone regexes will operate on.
        /// </summary>
        public string matchexpression
        {
            get { return _matchexpression; }
            // Declared as Char 255 in initTableDef. The property itself accepts any length.
            set { setFieldIfDifferent(ref _matchexpression, value, ColumnNames.MATCHEXPRESSION); }
        }

        public string regexdescription
        {
            get { return _regexdescription; }
            // Declared as Char 255, the same width as matchexpression.
            set { setFieldIfDifferent(ref _regexdescription, value, ColumnNames.REGEXDESCRIPTION); }
        }

        /// <summary>
        /// XML content of the ZoneRegex. See ADC Documentation for details.
        /// </summary>
        public string zoneregexpression
        {
            get { return _zoneregexpression; }
            // The only Varchar column in this table, sized at 64000. It is the one meant for the
            // long XML body.
            set { setFieldIfDifferent(ref _zoneregexpression, value, ColumnNames.ZONEREGEXPRESSION); }
        }

        /// <summary>
        /// Reserved.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            // This is not a key column, so SetMaxnumKey never assigns it. It stays 0 unless a
            // caller sets it.
            set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }

        /// <summary>
        /// The ID of the user who initially created this record.
        /// </summary>
        public long createduser
        {
            get { return _createduser; }
            // These audit fields are plain columns. Nothing in this class fills them in
            // automatically on create or update.
            set { setFieldIfDifferent(ref _createduser, value, ColumnNames.CREATEDUSER); }
        }

        /// <summary>
        /// Date and time this record was created.
        /// </summary>
        public System.DateTime createddate
        {
            get { return _createddate; }
            // The field starts at Common.Default.ONBASE_DEFAULT_DATETIME, not default(DateTime). A
            // record that was never set still compares equal to that default.
            set { setFieldIfDifferent(ref _createddate, value, ColumnNames.CREATEDDATE); }
        }

        /// <summary>
        /// The ID of the user who last modified this record.
        /// </summary>
        public long updateduser
        {
            get { return _updateduser; }
            set { setFieldIfDifferent(ref _updateduser, value, ColumnNames.UPDATEDUSER); }
        }

        /// <summary>
        /// Date and time this record was updated.
        /// </summary>
        public System.DateTime updateddate
        {
            get { return _updateddate; }
            // Like createddate, this is written only when a caller assigns it.
            set { setFieldIfDifferent(ref _updateddate, value, ColumnNames.UPDATEDDATE); }
        }

        #endregion Properties
        #endregion Column Definitions

        #region Other Column Definition Members

        /// <summary>
        /// The name of the table as it appears in the database
        /// </summary>
        private static string _tableName = null;

        /// <summary>
        /// Returns the structural definition of this table
        /// </summary>
        /// <returns>Meldanix.Data.TableDefinition</returns>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Returns the one static definition shared by every instance. Changing it affects all
            // zoneregexdata objects.
            return _tableDef;
        }

        /// <summary>
        /// Encapsulates the columns in the zoneregexdata table.
        /// </summary>
        public static class Columns
        {
            /// <summary>A unique ID for this data object. This is the primary key for this data object. "zone</summary>
            public readonly static IntegerColumn ZONEREGEXNUM = DatabaseColumn.Create<IntegerColumn>("zoneregexnum", _tableDef);
            /// <summary>
            /// Column objects are created from _tableDef. They rely on the outer static _tableDef
            /// already being built when this nested class is first touched.
            /// </summary>
            public readonly static CharColumn AGGREGATEGUID = DatabaseColumn.Create<CharColumn>("aggregateguid", _tableDef);
            /// <summary>Specifies the match expression that is used to select pages that the zone regexes will operate on."match</summary>
            public readonly static CharColumn MATCHEXPRESSION = DatabaseColumn.Create<CharColumn>("matchexpression", _tableDef);
            /// <summary>A optional user-provided description for this row.</summary>
            public readonly static CharColumn REGEXDESCRIPTION = DatabaseColumn.Create<CharColumn>("regexdescription", _tableDef);
            /// <summary>XML content of the ZoneRegex. See ADC Documentation for details.</summary>
            public readonly static VarcharColumn ZONEREGEXPRESSION = DatabaseColumn.Create<VarcharColumn>("zoneregexpression", _tableDef);
            /// <summary>Reserved.</summary>
            public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>The ID of the user who initially created this record."createduser</summary>
            public readonly static IntegerColumn CREATEDUSER = DatabaseColumn.Create<IntegerColumn>("createduser", _tableDef);
            /// <summary>Date and time this record was created."Date and time that the zone regex was created.</summary>
            public readonly static DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>("createddate", _tableDef);
            /// <summary>The ID of the user who last modified this record."updateduser</summary>
            public readonly static IntegerColumn UPDATEDUSER = DatabaseColumn.Create<IntegerColumn>("updateduser", _tableDef);
            /// <summary>Date and time this record was updated."Date and time that the zone regex was updated.</summary>
            public readonly static DateTimeColumn UPDATEDDATE = DatabaseColumn.Create<DateTimeColumn>("updateddate", _tableDef);

            /// <summary>
            /// All Columns of the zoneregexdata table
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ZONEREGEXNUM, AGGREGATEGUID, MATCHEXPRESSION, REGEXDESCRIPTION, ZONEREGEXPRESSION, FLAGS, CREATEDUSER, CREATEDDATE, UPDATEDUSER, UPDATEDDATE });
        }

        /// <summary>
        /// These constants duplicate the names in Columns and initTableDef. A rename has to be made
        /// in all three places.
        /// </summary>
        public static class ColumnNames
        {
            public const string ZONEREGEXNUM = "zoneregexnum";
            public const string AGGREGATEGUID = "aggregateguid";
            public const string MATCHEXPRESSION = "matchexpression";
            public const string REGEXDESCRIPTION = "regexdescription";
            public const string ZONEREGEXPRESSION = "zoneregexpression";
            public const string FLAGS = "flags";
            public const string CREATEDUSER = "createduser";
            public const string CREATEDDATE = "createddate";
            public const string UPDATEDUSER = "updateduser";
            public const string UPDATEDDATE = "updateddate";
        }

        #endregion Other Column Definition Members

        #region Methods

        /// <summary>
        /// Provides a Key/Value pair Map of the Member Variables as they relate
        /// to column names and the values associated with the columns
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action binds each field by ref to its column. The order follows Columns.All,
            // so a new column is added in both places.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _zoneregexnum, Columns.ZONEREGEXNUM);
                objectMapper.MapColumn(ref _aggregateguid, Columns.AGGREGATEGUID);
                objectMapper.MapColumn(ref _matchexpression, Columns.MATCHEXPRESSION);
                objectMapper.MapColumn(ref _regexdescription, Columns.REGEXDESCRIPTION);
                objectMapper.MapColumn(ref _zoneregexpression, Columns.ZONEREGEXPRESSION);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _createduser, Columns.CREATEDUSER);
                objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
                objectMapper.MapColumn(ref _updateduser, Columns.UPDATEDUSER);
                objectMapper.MapColumn(ref _updateddate, Columns.UPDATEDDATE);
            });
        }

        /// <summary>
        /// This fills in a primary key only when it is still 0. A caller-assigned nonzero
        /// zoneregexnum is kept as is and never checked for collisions.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A value of 0 means the key has not been assigned yet. A row can therefore never be
            // stored with key 0 through this path.
            if (this.zoneregexnum == 0)
            {
                // Draws from the ZoneRegexNum legacy sequence for the given data source. Two data
                // sources get independent counters.
                this.zoneregexnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ZoneRegexNum);
            }          
        }

        /// <summary>
        /// False means the standard key path applies, and that path is what calls SetMaxnumKey
        /// above.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// The name of the table as it appears in the database.
        /// </summary>
        public static string TableName
        {
            // The name is computed lazily because initTableDef reads TableName while the static
            // fields are still being initialized.
            get
            {
                // Static initializers run in textual order. _tableName is declared before
                // _tableDef, so it is null when initTableDef first calls this getter. It is then
                // set to the type name, "zoneregexdata".
                if (_tableName == null)
                {
                    // cannot be initialized with other non-static members
                    _tableName = typeof(zoneregexdata).Name;
                }

                // The table name is therefore always exactly the class name. Renaming the class
                // renames the table.
                return _tableName;
            }
        }

        #endregion Methods

        #region Native Comments
        /* Original Table Comment
        Specifies the match expression that is used to select pages that the zone regexes will operate on.match;A unique ID for this data object. This is the primary key for this data object. zone;A optional user-provided description for this row.;XML content of the ZoneRegex. See ADC Documentation for details.;Reserved.;The ID of the user who initially created this record.createduser;The ID of the user who last modified this record.updateduser;Specifies the name of the field.Date and time this record was created.Date and time that the zone regex was created.;Date and time this record was updated.Date and time that the zone regex was updated.
        The zoneregexdata metadata table uses the Advanced Data Capture Zone Regex Manager to store information about zone regular expressions. 
        LENSuser;LENSadmin
        LEWNuser;LEWNadmin
        LOCKuser
        PERMNEWuser
        PERMPUBLIC
        VIEWuser;VIEWadmin
        */
        #endregion Native Comments

        #region Structural Table Definitions

        /// <summary>
        /// Contains the structure of this table and its columns for general access at runtime.
        /// </summary>
        [System.NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Used to initialize the shared TableDefinition object that contains the structural information for
        /// this legacy table.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Columns are added in order, and the index below refers to them by position.
            // Reordering the adds changes which column is indexed.
            System.Collections.Generic.List<Meldanix.Data.ColumnDefinition>
                columnDefs = new System.Collections.Generic.List<Meldanix.Data.ColumnDefinition>();
            System.Collections.Generic.List<Meldanix.Data.IndexDefinition>
                indices = new System.Collections.Generic.List<Meldanix.Data.IndexDefinition>();

            #region define columns
            // zoneregexnum
            var col = new Meldanix.Data.ColumnDefinition("zoneregexnum", Meldanix.Data.DataType.Integer);
            // Property holds the backing field's name, via nameof, so it stays in step if the
            // field is renamed.
            col.Property = nameof(_zoneregexnum);
            col.IsPrimary = true;
            col.IsIdentity = false;
            // Only the primary key column carries a nonzero MaxNumKey. All the other columns here
            // use 0.
            col.MaxNumKey = 722;
            columnDefs.Add(col);

            // aggregateguid
            col = new Meldanix.Data.ColumnDefinition("aggregateguid", Meldanix.Data.DataType.Char, 50);
            col.Property = nameof(_aggregateguid);
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            columnDefs.Add(col);

            // matchexpression
            col = new Meldanix.Data.ColumnDefinition("matchexpression", Meldanix.Data.DataType.Char, 255);
            col.Property = nameof(_matchexpression);
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            columnDefs.Add(col);

            // regexdescription
            col = new Meldanix.Data.ColumnDefinition("regexdescription", Meldanix.Data.DataType.Char, 255);
            col.Property = nameof(_regexdescription);
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            columnDefs.Add(col);

            // zoneregexpression
            col = new Meldanix.Data.ColumnDefinition("zoneregexpression", Meldanix.Data.DataType.Varchar, 64000);
            // The 64000 size is the Varchar length of the XML column. It is much wider than the
            // 255-character Char columns.
            col.Property = nameof(_zoneregexpression);
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            columnDefs.Add(col);

            // flags
            col = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
            col.Property = nameof(_flags);
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            columnDefs.Add(col);

            // createduser
            col = new Meldanix.Data.ColumnDefinition("createduser", Meldanix.Data.DataType.Integer);
            col.Property = nameof(_createduser);
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            columnDefs.Add(col);

            // createddate
            col = new Meldanix.Data.ColumnDefinition("createddate", Meldanix.Data.DataType.DateTime);
            col.Property = nameof(_createddate);
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            columnDefs.Add(col);

            // updateduser
            col = new Meldanix.Data.ColumnDefinition("updateduser", Meldanix.Data.DataType.Integer);
            col.Property = nameof(_updateduser);
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            columnDefs.Add(col);

            // updateddate
            col = new Meldanix.Data.ColumnDefinition("updateddate", Meldanix.Data.DataType.DateTime);
            col.Property = nameof(_updateddate);
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            columnDefs.Add(col);
            #endregion define columns

            #region define indices
            // columnDefs[0] is zoneregexnum. This single-column unique index backs the primary
            // key.
            var ind = new Meldanix.Data.IndexDefinition("zoneregexdata1",
                new Meldanix.Data.ColumnDefinition[] { columnDefs[0] },
                Meldanix.Data.DbSpace.Data);
            ind.IsUnique = true;
            indices.Add(ind);           
            #endregion define indices

            // The table and its index both go in DbSpace.Data. "dranerel" is passed as given.
            return new Meldanix.Data.TableDefinition(TableName,
                columnDefs.ToArray(), indices.ToArray(),
                Meldanix.Data.DbSpace.Data,
                typeof(zoneregexdata),"dranerel");
        }
        #endregion Structural Table Definitions
    }
}
