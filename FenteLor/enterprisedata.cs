namespace FenteLor {
    
    
    [System.Serializable()]
    public sealed class cvsfavoritesprops : Meldanix.Data.DataObject {

        private long _cvsfavoritenum;
        
        /// <summary>
        /// Strings start at Common.Default.ONBASE_DEFAULT_STRING and not at null, so an unset value
        /// still has that default.
        /// </summary>
        private string _cvspropname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _cvspropvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;

        /// <summary>
        /// Create a new cvsfavoritesprops object.
        /// </summary>
        public cvsfavoritesprops() : 
                base() {
        }

        /// <summary>
        /// Gets the TableDefinition for the cvsfavoritesprops data object.
        /// </summary>
        /// <returns>The TableDefinition for this data object.</returns>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return cvsfavoritesprops._tableDef;
        }

        /// <summary>
        /// Gets or sets the cvsfavoritenum.
        /// </summary>
        public long cvsfavoritenum {
            get {
                return this._cvsfavoritenum;
            }
            set {
                // The setter goes through setFieldIfDifferent with the column name. Assigning the
                // value the field already holds is passed through the same call as any other
                // value. The name string must match ColumnNames.CVSFAVORITENUM.
                this.setFieldIfDifferent<long>(ref this._cvsfavoritenum, value, "cvsfavoritenum");
            }
        }

        /// <summary>
        /// Gets or sets the cvspropname.
        /// </summary>
        public string cvspropname {
            get {
                return this._cvspropname;
            }
            set {
                this.setFieldIfDifferent<string>(ref this._cvspropname, value, "cvspropname");
            }
        }

        /// <summary>
        /// Gets or sets the cvspropvalue.
        /// </summary>
        public string cvspropvalue {
            get {
                return this._cvspropvalue;
            }
            set {
                this.setFieldIfDifferent<string>(ref this._cvspropvalue, value, "cvspropvalue");
            }
        }

        /// <summary>
        /// Returns the table's name.
        /// </summary>
        public static string TableName {
            get {
                // The lazy set is open to races, but every thread computes the same
                // typeof(...).Name string, so a race only repeats the same assignment.
                if (_tableName == null) {
                    _tableName = typeof(cvsfavoritesprops).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the contained columns.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            // The mapper gets each field by ref, so loading a row writes straight into the backing
            // fields and bypasses setFieldIfDifferent. Loaded values are therefore not reported as
            // changes. Each field is paired with the Columns handle of the same name.
            builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref this._cvsfavoritenum, FenteLor.cvsfavoritesprops.Columns.CVSFAVORITENUM);
                        objectMapper.MapColumn(ref this._cvspropname, FenteLor.cvsfavoritesprops.Columns.CVSPROPNAME);
                        objectMapper.MapColumn(ref this._cvspropvalue, FenteLor.cvsfavoritesprops.Columns.CVSPROPVALUE);
                    });
        }

        /// <summary>
        /// Sets the primary key if it has not been set.
        /// </summary>
        /// <param name="dataSourceName">Name of data source.</param>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Gets a value indicating whether non-standard key generation is used.
        /// </summary>
        /// <value>
        /// <c>true</c> if non-standard key generation is used; otherwise, <c>false</c>.
        /// </value>
        public override bool UseNonStandardKeyGeneration {
            get {
                // This returns false, so key handling goes through SetMaxnumKey, and this class
                // defines that method with an empty body.
                return false;
            }
        }

        /// <summary>
        /// Creates the table definition for this object.
        /// </summary>
        /// <returns>The TableDefinition.</returns>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            // The array size must equal the number of columns filled in below, which is 3. A
            // larger size leaves null entries, and a smaller one throws IndexOutOfRangeException.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[3];
            columns[0] = new Meldanix.Data.ColumnDefinition("cvsfavoritenum", Meldanix.Data.DataType.INTEGER);
            // Property holds the exact name of the private backing field. Renaming _cvsfavoritenum
            // without also changing this string breaks the link between the column and the field.
            columns[0].Property = "_cvsfavoritenum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            // The CHAR length is 250, and so is cvspropvalue below. The size is fixed here and not
            // checked by the property setter.
            columns[1] = new Meldanix.Data.ColumnDefinition("cvspropname", Meldanix.Data.DataType.CHAR, ((long)(250)));
            columns[1].Property = "_cvspropname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new Meldanix.Data.ColumnDefinition("cvspropvalue", Meldanix.Data.DataType.CHAR, ((long)(250)));
            columns[2].Property = "_cvspropvalue";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
            // The index on cvsfavoritenum is not marked unique. Several property rows can share
            // one favourite number, one row for each cvspropname.
            indexes[0] = new Meldanix.Data.IndexDefinition("cvsfavoritesprops1", new Meldanix.Data.ColumnDefinition[] {
                    columns[0]}, Meldanix.Data.DbSpace.DATA);
            // The table name passed here matches typeof(cvsfavoritesprops).Name, which TableName
            // returns. Renaming the class or the table on only one side makes the two disagree.
            return new Meldanix.Data.TableDefinition("cvsfavoritesprops", columns, indexes, Meldanix.Data.DbSpace.DATA, typeof(FenteLor.cvsfavoritesprops), "dranerel");
        }
        
        /// <summary>
        /// Provides static access to this object's column properties.
        /// </summary>
        public static class Columns {
            
            /// <summary>
            /// Provides static access to this object's cvsfavoritenum column properties.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CVSFAVORITENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cvsfavoritenum", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's cvspropname column properties.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn CVSPROPNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("cvspropname", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's cvspropvalue column properties.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn CVSPROPVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("cvspropvalue", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's Columns names.  
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        CVSFAVORITENUM,
                        CVSPROPNAME,
                        CVSPROPVALUE});
        }
        
        /// <summary>
        /// Provides access to this object's column name property. Note: useful for portions of code where data object columns are accessed via a string.
        /// </summary>
        public static class ColumnNames {
            
            /// <summary>
            /// These constants must equal the column names passed to ColumnDefinition and to
            /// setFieldIfDifferent.
            /// </summary>
            public const string CVSFAVORITENUM = "cvsfavoritenum";
            
            public const string CVSPROPNAME = "cvspropname";
            
            public const string CVSPROPVALUE = "cvspropvalue";
        }
    }
    
    [System.Serializable()]
    public sealed class cvspolicy : Meldanix.Data.DataObject {

        /// <summary>
        /// 0 is the unset marker that SetMaxnumKey tests before it generates a key.
        /// </summary>
        private long _cvspolicynum;
        
        /// <summary>
        /// This starts at the shared default string. The numeric fields in this class start at 0.
        /// </summary>
        private string _policyname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _cvspolicydesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _priority;
        
        private long _flags;

        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        /// <summary>
        /// Create a new cvspolicy object.
        /// </summary>
        public cvspolicy() : 
                base() {
        }

        /// <summary>
        /// Gets the TableDefinition for the cvspolicy data object.
        /// </summary>
        /// <returns>The TableDefinition for this data object.</returns>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return cvspolicy._tableDef;
        }

        /// <summary>
        /// Gets or sets the cvspolicynum.
        /// </summary>
        public long cvspolicynum {
            get {
                return this._cvspolicynum;
            }
            set {
                // Assigning cvspolicynum here also covers the key written by SetMaxnumKey, so a
                // generated key is recorded through the same setter as a manual one.
                this.setFieldIfDifferent<long>(ref this._cvspolicynum, value, "cvspolicynum");
            }
        }

        /// <summary>
        /// Gets or sets the policyname.
        /// </summary>
        public string policyname {
            get {
                return this._policyname;
            }
            set {
                this.setFieldIfDifferent<string>(ref this._policyname, value, "policyname");
            }
        }

        /// <summary>
        /// Gets or sets the cvspolicydesc.
        /// </summary>
        public string cvspolicydesc {
            get {
                return this._cvspolicydesc;
            }
            set {
                this.setFieldIfDifferent<string>(ref this._cvspolicydesc, value, "cvspolicydesc");
            }
        }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        public long priority {
            get {
                return this._priority;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._priority, value, "priority");
            }
        }

        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        public long flags {
            get {
                return this._flags;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }

        /// <summary>
        /// Returns the table's name.
        /// </summary>
        public static string TableName {
            get {
                // This is filled on first read. Concurrent first reads all store the same
                // class-name string.
                if (_tableName == null) {
                    _tableName = typeof(cvspolicy).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the contained columns.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            // Fields are mapped by ref in the same order as the column array, from cvspolicynum to
            // flags. The loaded key is written into _cvspolicynum directly, so SetMaxnumKey then
            // sees a nonzero key and keeps it.
            builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref this._cvspolicynum, FenteLor.cvspolicy.Columns.CVSPOLICYNUM);
                        objectMapper.MapColumn(ref this._policyname, FenteLor.cvspolicy.Columns.POLICYNAME);
                        objectMapper.MapColumn(ref this._cvspolicydesc, FenteLor.cvspolicy.Columns.CVSPOLICYDESC);
                        objectMapper.MapColumn(ref this._priority, FenteLor.cvspolicy.Columns.PRIORITY);
                        objectMapper.MapColumn(ref this._flags, FenteLor.cvspolicy.Columns.FLAGS);
                    });
        }

        /// <summary>
        /// Sets the primary key if it has not been set.
        /// </summary>
        /// <param name="dataSourceName">Name of data source.</param>
        public override void SetMaxnumKey(string dataSourceName) {
            // Default of 0 means the cvspolicynum has not been set, so a new one must be created.
            if (this.cvspolicynum == 0) {
                // A new key is requested only while cvspolicynum is still 0, so a key that was set
                // by hand or loaded from the table is kept, and calling this method a second time
                // does not replace the key it already drew.
                this.cvspolicynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UserOptionPolicyNum);
            }
            return;
        }

        /// <summary>
        /// Gets a value indicating whether non-standard key generation is used.
        /// </summary>
        /// <value>
        /// <c>true</c> if non-standard key generation is used; otherwise, <c>false</c>.
        /// </value>
        public override bool UseNonStandardKeyGeneration {
            get {
                // This returns false, so the key comes from SetMaxnumKey using the legacy
                // generator.
                return false;
            }
        }

        /// <summary>
        /// Creates the table definition for this object.
        /// </summary>
        /// <returns>The TableDefinition.</returns>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            // The array size must equal the number of columns filled in below, which is 5. A
            // mismatch leaves a null entry or throws IndexOutOfRangeException.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[5];
            columns[0] = new Meldanix.Data.ColumnDefinition("cvspolicynum", Meldanix.Data.DataType.INTEGER);
            // Property must spell the private field name exactly. The same rule applies to every
            // Property string in this file.
            columns[0].Property = "_cvspolicynum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only this primary-key column carries a nonzero MaxNumKey. Every other column in
            // these tables leaves it at 0. Keep it paired with IsPrimary above and with the key
            // kind that SetMaxnumKey requests.
            columns[0].MaxNumKey = 898;
            // policyname is CHAR 255, while cvspolicydesc below is VARCHAR 64000, so long text
            // belongs in the description.
            columns[1] = new Meldanix.Data.ColumnDefinition("policyname", Meldanix.Data.DataType.CHAR, ((long)(255)));
            columns[1].Property = "_policyname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // The 64000 limit on VARCHAR is stated only here. The cvspolicydesc setter accepts any
            // string length.
            columns[2] = new Meldanix.Data.ColumnDefinition("cvspolicydesc", Meldanix.Data.DataType.VARCHAR, ((long)(64000)));
            columns[2].Property = "_cvspolicydesc";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new Meldanix.Data.ColumnDefinition("priority", Meldanix.Data.DataType.INTEGER);
            columns[3].Property = "_priority";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
            columns[4].Property = "_flags";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
            indexes[0] = new Meldanix.Data.IndexDefinition("cvspolicy1", new Meldanix.Data.ColumnDefinition[] {
                    columns[0]}, Meldanix.Data.DbSpace.DATA);
            // This is the only index in these tables marked unique. It backs the rule that
            // cvspolicynum is the primary key, so each policy number occurs at most once.
            indexes[0].IsUnique = true;
            // The table name string here and TableName, which comes from the class name, must stay
            // equal.
            return new Meldanix.Data.TableDefinition("cvspolicy", columns, indexes, Meldanix.Data.DbSpace.DATA, typeof(FenteLor.cvspolicy), "dranerel");
        }
        
        /// <summary>
        /// Provides static access to this object's column properties.
        /// </summary>
        public static class Columns {
            
            /// <summary>
            /// Provides static access to this object's cvspolicynum column properties.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CVSPOLICYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cvspolicynum", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's policyname column properties.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn POLICYNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("policyname", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's cvspolicydesc column properties.
            /// </summary>
            public static readonly Meldanix.Data.VarcharColumn CVSPOLICYDESC = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("cvspolicydesc", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's priority column properties.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn PRIORITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("priority", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's flags column properties.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's Columns names.  
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        CVSPOLICYNUM,
                        POLICYNAME,
                        CVSPOLICYDESC,
                        PRIORITY,
                        FLAGS});
        }
        
        /// <summary>
        /// Provides access to this object's column name property. Note: useful for portions of code where data object columns are accessed via a string.
        /// </summary>
        public static class ColumnNames {
            
            /// <summary>
            /// These constants must equal the column names given in initTableDef.
            /// </summary>
            public const string CVSPOLICYNUM = "cvspolicynum";
            
            public const string POLICYNAME = "policyname";
            
            public const string CVSPOLICYDESC = "cvspolicydesc";
            
            public const string PRIORITY = "priority";
            
            public const string FLAGS = "flags";
        }
    }
    
    [System.Serializable()]
    public sealed class cvspolicyoption : Meldanix.Data.DataObject {

        private long _cvspolicynum;
        
        private string _optionname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _datatype;
        
        private long _intoption;
        
        /// <summary>
        /// The date field starts at the shared default date, not at DateTime.MinValue.
        /// </summary>
        private System.DateTime _dateoption = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        
        private string _charoption = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _cvsdescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _flags;

        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;

        /// <summary>
        /// Create a new cvspolicyoption object.
        /// </summary>
        public cvspolicyoption() : 
                base() {
        }

        /// <summary>
        /// Gets the TableDefinition for the cvspolicyoption data object.
        /// </summary>
        /// <returns>The TableDefinition for this data object.</returns>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return cvspolicyoption._tableDef;
        }

        /// <summary>
        /// Gets or sets the cvspolicynum.
        /// </summary>
        public long cvspolicynum {
            get {
                return this._cvspolicynum;
            }
            set {
                // The name passed must match the column name cvspolicynum, as in the other setters
                // in this class.
                this.setFieldIfDifferent<long>(ref this._cvspolicynum, value, "cvspolicynum");
            }
        }

        /// <summary>
        /// Gets or sets the optionname.
        /// </summary>
        public string optionname {
            get {
                return this._optionname;
            }
            set {
                this.setFieldIfDifferent<string>(ref this._optionname, value, "optionname");
            }
        }

        /// <summary>
        /// Gets or sets the datatype.
        /// </summary>
        public long datatype {
            get {
                return this._datatype;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._datatype, value, "datatype");
            }
        }

        /// <summary>
        /// Gets or sets the intoption.
        /// </summary>
        public long intoption {
            get {
                return this._intoption;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._intoption, value, "intoption");
            }
        }

        /// <summary>
        /// Gets or sets the dateoption.
        /// </summary>
        public System.DateTime dateoption {
            get {
                return this._dateoption;
            }
            set {
                this.setFieldIfDifferent<System.DateTime>(ref this._dateoption, value, "dateoption");
            }
        }

        /// <summary>
        /// Gets or sets the charoption.
        /// </summary>
        public string charoption {
            get {
                return this._charoption;
            }
            set {
                this.setFieldIfDifferent<string>(ref this._charoption, value, "charoption");
            }
        }

        /// <summary>
        /// Gets or sets the cvsdescription.
        /// </summary>
        public string cvsdescription {
            get {
                return this._cvsdescription;
            }
            set {
                this.setFieldIfDifferent<string>(ref this._cvsdescription, value, "cvsdescription");
            }
        }

        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        public long flags {
            get {
                return this._flags;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }

        /// <summary>
        /// Returns the table's name.
        /// </summary>
        public static string TableName {
            get {
                // This is filled on first read. Concurrent first reads all store the same
                // class-name string.
                if (_tableName == null) {
                    _tableName = typeof(cvspolicyoption).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the contained columns.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            // All eight fields are mapped by ref, in the order used by initTableDef and
            // Columns.All. A field left out of this list keeps its initializer default after a
            // load.
            builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref this._cvspolicynum, FenteLor.cvspolicyoption.Columns.CVSPOLICYNUM);
                        objectMapper.MapColumn(ref this._optionname, FenteLor.cvspolicyoption.Columns.OPTIONNAME);
                        objectMapper.MapColumn(ref this._datatype, FenteLor.cvspolicyoption.Columns.DATATYPE);
                        objectMapper.MapColumn(ref this._intoption, FenteLor.cvspolicyoption.Columns.INTOPTION);
                        objectMapper.MapColumn(ref this._dateoption, FenteLor.cvspolicyoption.Columns.DATEOPTION);
                        objectMapper.MapColumn(ref this._charoption, FenteLor.cvspolicyoption.Columns.CHAROPTION);
                        objectMapper.MapColumn(ref this._cvsdescription, FenteLor.cvspolicyoption.Columns.CVSDESCRIPTION);
                        objectMapper.MapColumn(ref this._flags, FenteLor.cvspolicyoption.Columns.FLAGS);
                    });
        }

        /// <summary>
        /// Sets the primary key if it has not been set.
        /// </summary>
        /// <param name="dataSourceName">Name of data source.</param>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Gets a value indicating whether non-standard key generation is used.
        /// </summary>
        /// <value>
        /// <c>true</c> if non-standard key generation is used; otherwise, <c>false</c>.
        /// </value>
        public override bool UseNonStandardKeyGeneration {
            get {
                // This returns false, the same as for every table in this file.
                return false;
            }
        }

        /// <summary>
        /// Creates the table definition for this object.
        /// </summary>
        /// <returns>The TableDefinition.</returns>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            // The array size must equal the number of columns filled in below, which is 8. A
            // mismatch leaves a null entry or throws IndexOutOfRangeException.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[8];
            columns[0] = new Meldanix.Data.ColumnDefinition("cvspolicynum", Meldanix.Data.DataType.INTEGER);
            // Property must match the private field name. The column name and the field name
            // differ only by the leading underscore.
            columns[0].Property = "_cvspolicynum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            // optionname is CHAR 20. The same width is used for optionname in cvspolicyoptionprop,
            // so values that appear in both tables fit both.
            columns[1] = new Meldanix.Data.ColumnDefinition("optionname", Meldanix.Data.DataType.CHAR, ((long)(20)));
            columns[1].Property = "_optionname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new Meldanix.Data.ColumnDefinition("datatype", Meldanix.Data.DataType.INTEGER);
            columns[2].Property = "_datatype";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new Meldanix.Data.ColumnDefinition("intoption", Meldanix.Data.DataType.INTEGER);
            columns[3].Property = "_intoption";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            // This is the only DATETIME column in these tables. The field starts at
            // Common.Default.ONBASE_DEFAULT_DATETIME rather than default(DateTime).
            columns[4] = new Meldanix.Data.ColumnDefinition("dateoption", Meldanix.Data.DataType.DATETIME);
            columns[4].Property = "_dateoption";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            // charoption is CHAR 200, which is narrower than the 64000 VARCHAR used for
            // cvsdescription.
            columns[5] = new Meldanix.Data.ColumnDefinition("charoption", Meldanix.Data.DataType.CHAR, ((long)(200)));
            columns[5].Property = "_charoption";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new Meldanix.Data.ColumnDefinition("cvsdescription", Meldanix.Data.DataType.VARCHAR, ((long)(64000)));
            columns[6].Property = "_cvsdescription";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
            columns[7].Property = "_flags";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
            // The index on cvspolicynum is not marked unique. One policy can own many option rows,
            // told apart by optionname.
            indexes[0] = new Meldanix.Data.IndexDefinition("cvspolicyoption1", new Meldanix.Data.ColumnDefinition[] {
                    columns[0]}, Meldanix.Data.DbSpace.DATA);
            // The table name string here and TableName, which comes from the class name, must stay
            // equal.
            return new Meldanix.Data.TableDefinition("cvspolicyoption", columns, indexes, Meldanix.Data.DbSpace.DATA, typeof(FenteLor.cvspolicyoption), "dranerel");
        }
        
        /// <summary>
        /// Provides static access to this object's column properties.
        /// </summary>
        public static class Columns {
            
            /// <summary>
            /// Provides static access to this object's cvspolicynum column properties.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CVSPOLICYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cvspolicynum", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's optionname column properties.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn OPTIONNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("optionname", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's datatype column properties.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn DATATYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("datatype", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's intoption column properties.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn INTOPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("intoption", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's dateoption column properties.
            /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn DATEOPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("dateoption", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's charoption column properties.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn CHAROPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("charoption", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's cvsdescription column properties.
            /// </summary>
            public static readonly Meldanix.Data.VarcharColumn CVSDESCRIPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("cvsdescription", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's flags column properties.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's Columns names.  
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        CVSPOLICYNUM,
                        OPTIONNAME,
                        DATATYPE,
                        INTOPTION,
                        DATEOPTION,
                        CHAROPTION,
                        CVSDESCRIPTION,
                        FLAGS});
        }
        
        /// <summary>
        /// Provides access to this object's column name property. Note: useful for portions of code where data object columns are accessed via a string.
        /// </summary>
        public static class ColumnNames {
            
            /// <summary>
            /// These constants must equal the column names given in initTableDef, including
            /// optionname and flags, which also appear in other tables.
            /// </summary>
            public const string CVSPOLICYNUM = "cvspolicynum";
            
            public const string OPTIONNAME = "optionname";
            
            public const string DATATYPE = "datatype";
            
            public const string INTOPTION = "intoption";
            
            public const string DATEOPTION = "dateoption";
            
            public const string CHAROPTION = "charoption";
            
            public const string CVSDESCRIPTION = "cvsdescription";
            
            public const string FLAGS = "flags";
        }
    }
    
    [System.Serializable()]
    public sealed class cvspolicyoptionblob : Meldanix.Data.DataObject {

        private long _obblobnum;
        
        private long _seqnum;
        
        /// <summary>
        /// The blob text starts at the shared default string.
        /// </summary>
        private string _obblobdata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;

        /// <summary>
        /// Create a new cvspolicyoptionblob object.
        /// </summary>
        public cvspolicyoptionblob() : 
                base() {
        }

        /// <summary>
        /// Gets the TableDefinition for the cvspolicyoptionblob data object.
        /// </summary>
        /// <returns>The TableDefinition for this data object.</returns>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return cvspolicyoptionblob._tableDef;
        }

        /// <summary>
        /// Gets or sets the obblobnum.
        /// </summary>
        public long obblobnum {
            get {
                return this._obblobnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._obblobnum, value, "obblobnum");
            }
        }

        /// <summary>
        /// Gets or sets the seqnum.
        /// </summary>
        public long seqnum {
            get {
                return this._seqnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._seqnum, value, "seqnum");
            }
        }

        /// <summary>
        /// Gets or sets the obblobdata.
        /// </summary>
        public string obblobdata {
            get {
                return this._obblobdata;
            }
            set {
                this.setFieldIfDifferent<string>(ref this._obblobdata, value, "obblobdata");
            }
        }

        /// <summary>
        /// Returns the table's name.
        /// </summary>
        public static string TableName {
            get {
                // This is filled on first read. Concurrent first reads all store the same
                // class-name string.
                if (_tableName == null) {
                    _tableName = typeof(cvspolicyoptionblob).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the contained columns.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            // The three fields are mapped by ref. Loading bypasses the setters, so a freshly
            // loaded object shows no field changes.
            builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref this._obblobnum, FenteLor.cvspolicyoptionblob.Columns.OBBLOBNUM);
                        objectMapper.MapColumn(ref this._seqnum, FenteLor.cvspolicyoptionblob.Columns.SEQNUM);
                        objectMapper.MapColumn(ref this._obblobdata, FenteLor.cvspolicyoptionblob.Columns.OBBLOBDATA);
                    });
        }

        /// <summary>
        /// Sets the primary key if it has not been set.
        /// </summary>
        /// <param name="dataSourceName">Name of data source.</param>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Gets a value indicating whether non-standard key generation is used.
        /// </summary>
        /// <value>
        /// <c>true</c> if non-standard key generation is used; otherwise, <c>false</c>.
        /// </value>
        public override bool UseNonStandardKeyGeneration {
            get {
                // This returns false, the same as for every table in this file.
                return false;
            }
        }

        /// <summary>
        /// Creates the table definition for this object.
        /// </summary>
        /// <returns>The TableDefinition.</returns>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            // The array size must equal the number of columns filled in below, which is 3. A
            // mismatch leaves a null entry or throws IndexOutOfRangeException.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[3];
            columns[0] = new Meldanix.Data.ColumnDefinition("obblobnum", Meldanix.Data.DataType.INTEGER);
            // Property must match the private field name _obblobnum exactly.
            columns[0].Property = "_obblobnum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.INTEGER);
            columns[1].Property = "_seqnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // obblobdata is VARCHAR 64000. The setter does not check length.
            columns[2] = new Meldanix.Data.ColumnDefinition("obblobdata", Meldanix.Data.DataType.VARCHAR, ((long)(64000)));
            columns[2].Property = "_obblobdata";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
            // The index on obblobnum is not marked unique. Several rows can share one obblobnum
            // and differ in seqnum.
            indexes[0] = new Meldanix.Data.IndexDefinition("cvspolicyoptionblob1", new Meldanix.Data.ColumnDefinition[] {
                    columns[0]}, Meldanix.Data.DbSpace.DATA);
            // The table name string here and TableName, which comes from the class name, must stay
            // equal.
            return new Meldanix.Data.TableDefinition("cvspolicyoptionblob", columns, indexes, Meldanix.Data.DbSpace.DATA, typeof(FenteLor.cvspolicyoptionblob), "dranerel");
        }
        
        /// <summary>
        /// Provides static access to this object's column properties.
        /// </summary>
        public static class Columns {
            
            /// <summary>
            /// Provides static access to this object's obblobnum column properties.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn OBBLOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("obblobnum", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's seqnum column properties.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's obblobdata column properties.
            /// </summary>
            public static readonly Meldanix.Data.VarcharColumn OBBLOBDATA = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("obblobdata", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's Columns names.  
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        OBBLOBNUM,
                        SEQNUM,
                        OBBLOBDATA});
        }
        
        /// <summary>
        /// Provides access to this object's column name property. Note: useful for portions of code where data object columns are accessed via a string.
        /// </summary>
        public static class ColumnNames {
            
            /// <summary>
            /// These constants must equal the column names given in initTableDef.
            /// </summary>
            public const string OBBLOBNUM = "obblobnum";
            
            public const string SEQNUM = "seqnum";
            
            public const string OBBLOBDATA = "obblobdata";
        }
    }
    
    [System.Serializable()]
    public sealed class cvspolicyoptionprop : Meldanix.Data.DataObject {

        /// <summary>
        /// This matches cvspolicynum in cvspolicy by name and type. It is an INTEGER column here,
        /// not a primary key.
        /// </summary>
        private long _cvspolicynum;
        
        private string _optionname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _cvspolicypropname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _cvspolicypropvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// The name and type are the same as obblobnum in cvspolicyoptionblob.
        /// </summary>
        private long _obblobnum;

        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;

        /// <summary>
        /// Create a new cvspolicyoptionprop object.
        /// </summary>
        public cvspolicyoptionprop() : 
                base() {
        }

        /// <summary>
        /// Gets the TableDefinition for the cvspolicyoptionprop data object.
        /// </summary>
        /// <returns>The TableDefinition for this data object.</returns>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return cvspolicyoptionprop._tableDef;
        }

        /// <summary>
        /// Gets or sets the cvspolicynum.
        /// </summary>
        public long cvspolicynum {
            get {
                return this._cvspolicynum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._cvspolicynum, value, "cvspolicynum");
            }
        }

        /// <summary>
        /// Gets or sets the optionname.
        /// </summary>
        public string optionname {
            get {
                return this._optionname;
            }
            set {
                this.setFieldIfDifferent<string>(ref this._optionname, value, "optionname");
            }
        }

        /// <summary>
        /// Gets or sets the cvspolicypropname.
        /// </summary>
        public string cvspolicypropname {
            get {
                return this._cvspolicypropname;
            }
            set {
                this.setFieldIfDifferent<string>(ref this._cvspolicypropname, value, "cvspolicypropname");
            }
        }

        /// <summary>
        /// Gets or sets the cvspolicypropvalue.
        /// </summary>
        public string cvspolicypropvalue {
            get {
                return this._cvspolicypropvalue;
            }
            set {
                // The name passed must match ColumnNames.CVSPOLICYPROPVALUE.
                this.setFieldIfDifferent<string>(ref this._cvspolicypropvalue, value, "cvspolicypropvalue");
            }
        }

        /// <summary>
        /// Gets or sets the obblobnum.
        /// </summary>
        public long obblobnum {
            get {
                return this._obblobnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._obblobnum, value, "obblobnum");
            }
        }

        /// <summary>
        /// Returns the table's name.
        /// </summary>
        public static string TableName {
            get {
                // This is filled on first read. Concurrent first reads all store the same
                // class-name string.
                if (_tableName == null) {
                    _tableName = typeof(cvspolicyoptionprop).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the contained columns.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            // The five fields are mapped by ref in column order. The loaded values skip the change
            // tracking done by the property setters.
            builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref this._cvspolicynum, FenteLor.cvspolicyoptionprop.Columns.CVSPOLICYNUM);
                        objectMapper.MapColumn(ref this._optionname, FenteLor.cvspolicyoptionprop.Columns.OPTIONNAME);
                        objectMapper.MapColumn(ref this._cvspolicypropname, FenteLor.cvspolicyoptionprop.Columns.CVSPOLICYPROPNAME);
                        objectMapper.MapColumn(ref this._cvspolicypropvalue, FenteLor.cvspolicyoptionprop.Columns.CVSPOLICYPROPVALUE);
                        objectMapper.MapColumn(ref this._obblobnum, FenteLor.cvspolicyoptionprop.Columns.OBBLOBNUM);
                    });
        }

        /// <summary>
        /// Sets the primary key if it has not been set.
        /// </summary>
        /// <param name="dataSourceName">Name of data source.</param>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Gets a value indicating whether non-standard key generation is used.
        /// </summary>
        /// <value>
        /// <c>true</c> if non-standard key generation is used; otherwise, <c>false</c>.
        /// </value>
        public override bool UseNonStandardKeyGeneration {
            get {
                // This returns false, the same as for every table in this file.
                return false;
            }
        }

        /// <summary>
        /// Creates the table definition for this object.
        /// </summary>
        /// <returns>The TableDefinition.</returns>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            // The array size must equal the number of columns filled in below, which is 5. A
            // mismatch leaves a null entry or throws IndexOutOfRangeException.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[5];
            columns[0] = new Meldanix.Data.ColumnDefinition("cvspolicynum", Meldanix.Data.DataType.INTEGER);
            // Property must match the private field name _cvspolicynum exactly.
            columns[0].Property = "_cvspolicynum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new Meldanix.Data.ColumnDefinition("optionname", Meldanix.Data.DataType.CHAR, ((long)(20)));
            columns[1].Property = "_optionname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // cvspolicypropname is CHAR 20, the same width as optionname.
            columns[2] = new Meldanix.Data.ColumnDefinition("cvspolicypropname", Meldanix.Data.DataType.CHAR, ((long)(20)));
            columns[2].Property = "_cvspolicypropname";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // cvspolicypropvalue is CHAR 255, wider than the 250 used for cvspropvalue in
            // cvsfavoritesprops.
            columns[3] = new Meldanix.Data.ColumnDefinition("cvspolicypropvalue", Meldanix.Data.DataType.CHAR, ((long)(255)));
            columns[3].Property = "_cvspolicypropvalue";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new Meldanix.Data.ColumnDefinition("obblobnum", Meldanix.Data.DataType.INTEGER);
            columns[4].Property = "_obblobnum";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
            // The index on cvspolicynum is not marked unique. One policy can have many property
            // rows across its options and property names.
            indexes[0] = new Meldanix.Data.IndexDefinition("cvspolicyoptionprop1", new Meldanix.Data.ColumnDefinition[] {
                    columns[0]}, Meldanix.Data.DbSpace.DATA);
            // The table name string here and TableName, which comes from the class name, must stay
            // equal.
            return new Meldanix.Data.TableDefinition("cvspolicyoptionprop", columns, indexes, Meldanix.Data.DbSpace.DATA, typeof(FenteLor.cvspolicyoptionprop), "dranerel");
        }
        
        /// <summary>
        /// Provides static access to this object's column properties.
        /// </summary>
        public static class Columns {
            
            /// <summary>
            /// Provides static access to this object's cvspolicynum column properties.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CVSPOLICYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cvspolicynum", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's optionname column properties.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn OPTIONNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("optionname", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's cvspolicypropname column properties.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn CVSPOLICYPROPNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("cvspolicypropname", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's cvspolicypropvalue column properties.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn CVSPOLICYPROPVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("cvspolicypropvalue", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's obblobnum column properties.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn OBBLOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("obblobnum", _tableDef);
            
            /// <summary>
            /// Provides static access to this object's Columns names.  
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        CVSPOLICYNUM,
                        OPTIONNAME,
                        CVSPOLICYPROPNAME,
                        CVSPOLICYPROPVALUE,
                        OBBLOBNUM});
        }
        
        /// <summary>
        /// Provides access to this object's column name property. Note: useful for portions of code where data object columns are accessed via a string.
        /// </summary>
        public static class ColumnNames {
            
            /// <summary>
            /// These constants must equal the column names given in initTableDef.
            /// </summary>
            public const string CVSPOLICYNUM = "cvspolicynum";
            
            public const string OPTIONNAME = "optionname";
            
            public const string CVSPOLICYPROPNAME = "cvspolicypropname";
            
            public const string CVSPOLICYPROPVALUE = "cvspolicypropvalue";
            
            public const string OBBLOBNUM = "obblobnum";
        }
    }
}
