/*
 * Maps one row of the rcmeobcheck table onto a serializable Meldanix data object: each private
 * field holds one column value, and each public property reads that field and writes it back
 * through setFieldIfDifferent under the column's name. InitializeColumns registers a map action
 * that binds every field by reference to its matching entry in the nested Columns class. A single
 * static TableDefinition, built once by initTableDef when the type is initialized, describes the
 * 25 columns and 12 indexes and is handed to the framework by GetTableDefinition. SetMaxnumKey
 * fills the primary key from the legacy key generator when it is still zero.
 */
#pragma warning disable 1591

namespace FenteLor {
    
    
    /// <summary>
    /// Class representing Meldanix database table, rcmeobcheck
    /// </summary>
    [global::System.SerializableAttribute()]
    public sealed class rcmeobcheck : global::Meldanix.Data.DataObject {
        
        /// <summary>
        /// Primary key value. Zero is the "not yet assigned" state that SetMaxnumKey checks before
        /// generating a key, so a new record keeps zero here until that call or a load sets it.
        /// </summary>
        private long _rcmeobchecknum;

        /// <summary>
        /// Starts at zero. It is the leading column of the four-column index rcmeobcheck13, so
        /// lookups that begin with this value can use that index.
        /// </summary>
        private long _batchnum;

        /// <summary>
        /// Stored as an Integer column and indexed on its own as rcmeobcheck3. Zero is its value on
        /// a new record.
        /// </summary>
        private long _rcmchecktype;

        /// <summary>
        /// String and date fields start from the shared Meldanix defaults rather than null or the
        /// minimum date, so a new record holds those defaults until a value is set or loaded;
        /// numeric fields start at zero.
        /// </summary>
        private string _rcmchecknumber = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Indexed on its own as rcmeobcheck11, and it is also the last column of the composite
        /// index rcmeobcheck13.
        /// </summary>
        private global::System.DateTime _checkdate = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Starts at the shared default date, like the other date fields, and is indexed on its own
        /// as rcmeobcheck10.
        /// </summary>
        private global::System.DateTime _depositdate = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Amount fields are C# decimal and map to Currency columns in initTableDef. Each of them
        /// starts at zero.
        /// </summary>
        private decimal _paidamount;

        /// <summary>
        /// Currency column with no index. It starts at zero, like the other amounts.
        /// </summary>
        private decimal _checkamount;

        /// <summary>
        /// Currency column with no index. A new record holds zero until a value is set or loaded.
        /// </summary>
        private decimal _adjustmentamount;

        /// <summary>
        /// Integer column indexed on its own as rcmeobcheck4.
        /// </summary>
        private long _rcmpayornum;

        /// <summary>
        /// Integer column indexed on its own as rcmeobcheck5.
        /// </summary>
        private long _rcminsuranceconum;

        /// <summary>
        /// Integer column indexed on its own as rcmeobcheck6. The code here puts no constraint on
        /// which values it may hold.
        /// </summary>
        private long _matcheobchecknum;

        /// <summary>
        /// Held as a long and stored as an Integer column rather than a bool, so any integer value
        /// round-trips. New records start at zero.
        /// </summary>
        private long _spliteobflag;

        /// <summary>
        /// Char column limited to 255 in the table definition. Its initial value is the shared
        /// default string, not null.
        /// </summary>
        private string _rcmcomments = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Integer column indexed on its own as rcmeobcheck7.
        /// </summary>
        private long _rcmbypasscodenum;

        /// <summary>
        /// Integer column indexed on its own as rcmeobcheck8.
        /// </summary>
        private long _bypassusernum;

        /// <summary>
        /// Date column indexed on its own as rcmeobcheck12. It starts at the shared default date
        /// rather than DateTime.MinValue.
        /// </summary>
        private global::System.DateTime _bypassdate = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Char column declared with length 9, the shortest text column in this table. Its initial
        /// value is the shared default string.
        /// </summary>
        private string _remittanceid = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Integer column with no index of its own.
        /// </summary>
        private long _paymentmethod;

        /// <summary>
        /// Integer column with no index of its own.
        /// </summary>
        private long _batchitempagenum;

        /// <summary>
        /// Integer column indexed on its own as rcmeobcheck9.
        /// </summary>
        private long _editusernum;

        /// <summary>
        /// Date column with no index. It starts at the shared default date.
        /// </summary>
        private global::System.DateTime _edituserdate = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Held as a long and stored as an Integer column. Nothing in this class links it to the
        /// amount fields.
        /// </summary>
        private long _nullamounts;

        /// <summary>
        /// Integer column with no index of its own.
        /// </summary>
        private long _itemnum;

        /// <summary>
        /// Integer column with no index of its own. It is the last of the 25 columns in both the
        /// field order and the column array.
        /// </summary>
        private long _st835num;

        /// <summary>
        /// One definition is shared by every instance and built once during type initialization.
        /// The nested Columns class reads this field in its own static initializers, so
        /// initTableDef must not touch Columns: doing so would start Columns' initialization while
        /// this field is still null.
        /// </summary>
        [global::System.NonSerialized()]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Constructor for data object, rcmeobcheck
        /// </summary>
        public rcmeobcheck() {
        }
        
        /// <summary>
        /// Every instance returns the same static definition object, so per-instance changes to it
        /// would affect all rows of this type.
        /// </summary>
        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Each property's getter returns the backing field directly. Each setter passes the field
        /// by reference to setFieldIfDifferent with the column name, instead of assigning it. The
        /// name string must match the ColumnDefinition name in initTableDef and the ColumnNames
        /// constant.
        /// </summary>
        public long rcmeobchecknum {
            get {
                return _rcmeobchecknum;
            }
            set {
                // SetMaxnumKey writes the generated key through this setter, not the field, so
                // that assignment also goes through setFieldIfDifferent.
                setFieldIfDifferent(ref _rcmeobchecknum, value, "rcmeobchecknum");
            }
        }

        /// <summary>
        /// Same pattern as the key property. Only the string literal ties this setter to the
        /// batchnum column, so renaming the column needs the literal changed too.
        /// </summary>
        public long batchnum {
            get {
                return _batchnum;
            }
            set {
                setFieldIfDifferent(ref _batchnum, value, "batchnum");
            }
        }

        /// <summary>
        /// Same getter/setter pattern. The name passed to the setter matches column index 2 in
        /// initTableDef.
        /// </summary>
        public long rcmchecktype {
            get {
                return _rcmchecktype;
            }
            set {
                setFieldIfDifferent(ref _rcmchecktype, value, "rcmchecktype");
            }
        }

        /// <summary>
        /// The string setter passes whatever value it receives, null included, straight to
        /// setFieldIfDifferent. The property adds no length check against the 50-character column.
        /// </summary>
        public string rcmchecknumber {
            get {
                return _rcmchecknumber;
            }
            set {
                setFieldIfDifferent(ref _rcmchecknumber, value, "rcmchecknumber");
            }
        }

        /// <summary>
        /// Date values pass through unchanged. No conversion or range check is applied here.
        /// </summary>
        public global::System.DateTime checkdate {
            get {
                return _checkdate;
            }
            set {
                setFieldIfDifferent(ref _checkdate, value, "checkdate");
            }
        }

        /// <summary>
        /// Same pattern as checkdate, keyed by the name "depositdate".
        /// </summary>
        public global::System.DateTime depositdate {
            get {
                return _depositdate;
            }
            set {
                setFieldIfDifferent(ref _depositdate, value, "depositdate");
            }
        }

        /// <summary>
        /// Decimal setter. Precision or scale limits of the Currency column are not enforced by
        /// this property.
        /// </summary>
        public decimal paidamount {
            get {
                return _paidamount;
            }
            set {
                setFieldIfDifferent(ref _paidamount, value, "paidamount");
            }
        }

        /// <summary>
        /// Same decimal pattern, keyed by "checkamount".
        /// </summary>
        public decimal checkamount {
            get {
                return _checkamount;
            }
            set {
                setFieldIfDifferent(ref _checkamount, value, "checkamount");
            }
        }

        /// <summary>
        /// Same decimal pattern, keyed by "adjustmentamount". No relation to the other amounts is
        /// enforced here.
        /// </summary>
        public decimal adjustmentamount {
            get {
                return _adjustmentamount;
            }
            set {
                setFieldIfDifferent(ref _adjustmentamount, value, "adjustmentamount");
            }
        }

        /// <summary>
        /// Same long pattern, keyed by "rcmpayornum".
        /// </summary>
        public long rcmpayornum {
            get {
                return _rcmpayornum;
            }
            set {
                setFieldIfDifferent(ref _rcmpayornum, value, "rcmpayornum");
            }
        }

        /// <summary>
        /// Same long pattern, keyed by "rcminsuranceconum".
        /// </summary>
        public long rcminsuranceconum {
            get {
                return _rcminsuranceconum;
            }
            set {
                setFieldIfDifferent(ref _rcminsuranceconum, value, "rcminsuranceconum");
            }
        }

        /// <summary>
        /// Same long pattern, keyed by "matcheobchecknum".
        /// </summary>
        public long matcheobchecknum {
            get {
                return _matcheobchecknum;
            }
            set {
                setFieldIfDifferent(ref _matcheobchecknum, value, "matcheobchecknum");
            }
        }

        /// <summary>
        /// The setter accepts any long, not just 0 or 1.
        /// </summary>
        public long spliteobflag {
            get {
                return _spliteobflag;
            }
            set {
                setFieldIfDifferent(ref _spliteobflag, value, "spliteobflag");
            }
        }

        /// <summary>
        /// The string setter performs no trimming or length check against the 255-character column.
        /// </summary>
        public string rcmcomments {
            get {
                return _rcmcomments;
            }
            set {
                setFieldIfDifferent(ref _rcmcomments, value, "rcmcomments");
            }
        }

        /// <summary>
        /// Same long pattern, keyed by "rcmbypasscodenum".
        /// </summary>
        public long rcmbypasscodenum {
            get {
                return _rcmbypasscodenum;
            }
            set {
                setFieldIfDifferent(ref _rcmbypasscodenum, value, "rcmbypasscodenum");
            }
        }

        /// <summary>
        /// Same long pattern, keyed by "bypassusernum".
        /// </summary>
        public long bypassusernum {
            get {
                return _bypassusernum;
            }
            set {
                setFieldIfDifferent(ref _bypassusernum, value, "bypassusernum");
            }
        }

        /// <summary>
        /// Same date pattern, keyed by "bypassdate".
        /// </summary>
        public global::System.DateTime bypassdate {
            get {
                return _bypassdate;
            }
            set {
                setFieldIfDifferent(ref _bypassdate, value, "bypassdate");
            }
        }

        /// <summary>
        /// No length check against the 9-character column is made here. Longer values reach
        /// setFieldIfDifferent as given.
        /// </summary>
        public string remittanceid {
            get {
                return _remittanceid;
            }
            set {
                setFieldIfDifferent(ref _remittanceid, value, "remittanceid");
            }
        }

        /// <summary>
        /// Same long pattern, keyed by "paymentmethod".
        /// </summary>
        public long paymentmethod {
            get {
                return _paymentmethod;
            }
            set {
                setFieldIfDifferent(ref _paymentmethod, value, "paymentmethod");
            }
        }

        /// <summary>
        /// Same long pattern, keyed by "batchitempagenum".
        /// </summary>
        public long batchitempagenum {
            get {
                return _batchitempagenum;
            }
            set {
                setFieldIfDifferent(ref _batchitempagenum, value, "batchitempagenum");
            }
        }

        /// <summary>
        /// Same long pattern, keyed by "editusernum".
        /// </summary>
        public long editusernum {
            get {
                return _editusernum;
            }
            set {
                setFieldIfDifferent(ref _editusernum, value, "editusernum");
            }
        }

        /// <summary>
        /// Same date pattern, keyed by "edituserdate". Nothing in this class sets it automatically
        /// when other fields change.
        /// </summary>
        public global::System.DateTime edituserdate {
            get {
                return _edituserdate;
            }
            set {
                setFieldIfDifferent(ref _edituserdate, value, "edituserdate");
            }
        }

        /// <summary>
        /// Same long pattern, keyed by "nullamounts".
        /// </summary>
        public long nullamounts {
            get {
                return _nullamounts;
            }
            set {
                setFieldIfDifferent(ref _nullamounts, value, "nullamounts");
            }
        }

        /// <summary>
        /// Same long pattern, keyed by "itemnum".
        /// </summary>
        public long itemnum {
            get {
                return _itemnum;
            }
            set {
                setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }

        /// <summary>
        /// Final property. It follows the same pattern, keyed by "st835num".
        /// </summary>
        public long st835num {
            get {
                return _st835num;
            }
            set {
                setFieldIfDifferent(ref _st835num, value, "st835num");
            }
        }

        /// <summary>
        /// Cache for TableName. It stays null until the getter first runs.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Name of the data object in the database
        /// </summary>
        public static new string TableName {
            // The new modifier hides the base class's TableName, so callers that hold the object
            // as the base type do not reach this getter.
            get {
                if ((_tableName == null)) {
                    // The value comes from the class's own type name, "rcmeobcheck", which matches
                    // the table name given to TableDefinition. Renaming the class would change
                    // this result but not the definition's name.
                    _tableName = typeof(rcmeobcheck).Name;
                }
                // Two threads racing on first access both compute the same string, so either write
                // leaves the same cached value.
                return _tableName;
            }
        }
        
        /// <summary>
        /// Default methods for setting up database table
        /// </summary>
        protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder) {
            // The lambda captures this, which lets MapColumn take each instance field by
            // reference. The order follows the column order in initTableDef.
            builder.SetMapAction(objectMapper => {
                // The primary key field is paired with its typed column descriptor. Adding a
                // column means adding a field, a property, a ColumnDefinition, a Columns entry, a
                // ColumnNames constant and a MapColumn line like this one.
                objectMapper.MapColumn(ref this._rcmeobchecknum, Columns.RCMEOBCHECKNUM);
                objectMapper.MapColumn(ref this._batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref this._rcmchecktype, Columns.RCMCHECKTYPE);
                // String fields are mapped to CharColumn descriptors. Dates, amounts and integers
                // use DateTimeColumn, CurrencyColumn and IntegerColumn to match their declared C#
                // types.
                objectMapper.MapColumn(ref this._rcmchecknumber, Columns.RCMCHECKNUMBER);
                objectMapper.MapColumn(ref this._checkdate, Columns.CHECKDATE);
                objectMapper.MapColumn(ref this._depositdate, Columns.DEPOSITDATE);
                // Decimal fields are mapped to CurrencyColumn descriptors, matching the Currency
                // DataType in the definition.
                objectMapper.MapColumn(ref this._paidamount, Columns.PAIDAMOUNT);
                objectMapper.MapColumn(ref this._checkamount, Columns.CHECKAMOUNT);
                objectMapper.MapColumn(ref this._adjustmentamount, Columns.ADJUSTMENTAMOUNT);
                objectMapper.MapColumn(ref this._rcmpayornum, Columns.RCMPAYORNUM);
                objectMapper.MapColumn(ref this._rcminsuranceconum, Columns.RCMINSURANCECONUM);
                objectMapper.MapColumn(ref this._matcheobchecknum, Columns.MATCHEOBCHECKNUM);
                objectMapper.MapColumn(ref this._spliteobflag, Columns.SPLITEOBFLAG);
                objectMapper.MapColumn(ref this._rcmcomments, Columns.RCMCOMMENTS);
                objectMapper.MapColumn(ref this._rcmbypasscodenum, Columns.RCMBYPASSCODENUM);
                objectMapper.MapColumn(ref this._bypassusernum, Columns.BYPASSUSERNUM);
                objectMapper.MapColumn(ref this._bypassdate, Columns.BYPASSDATE);
                objectMapper.MapColumn(ref this._remittanceid, Columns.REMITTANCEID);
                objectMapper.MapColumn(ref this._paymentmethod, Columns.PAYMENTMETHOD);
                objectMapper.MapColumn(ref this._batchitempagenum, Columns.BATCHITEMPAGENUM);
                objectMapper.MapColumn(ref this._editusernum, Columns.EDITUSERNUM);
                objectMapper.MapColumn(ref this._edituserdate, Columns.EDITUSERDATE);
                objectMapper.MapColumn(ref this._nullamounts, Columns.NULLAMOUNTS);
                objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
                // The last pairing. The map covers all 25 fields, one MapColumn call each, with no
                // field mapped twice.
                objectMapper.MapColumn(ref this._st835num, Columns.ST835NUM);
            });
        }
        
        /// <summary>
        /// Assigns a key only while rcmeobchecknum is zero, so repeated calls are harmless. For
        /// example, a new object holding 0 receives the generated value, while an object already
        /// holding 42 keeps 42.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if ((this.rcmeobchecknum == 0)) {
                // The data source name and the LegacyKeys member select the key sequence. The same
                // member is stored as column 0's MaxNumKey in initTableDef, so the two stay in
                // step.
                this.rcmeobchecknum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementEOBCheckNum);
            }
        }
        
        /// <summary>
        /// Always false for this type. Key assignment goes through the standard path that
        /// SetMaxnumKey implements.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Builds the static definition in three steps: an array of 25 column definitions, then 12
        /// index definitions that refer to those array slots, then the TableDefinition that joins
        /// them. Column names must match the strings used by the property setters, Columns and
        /// ColumnNames.
        /// </summary>
        internal static global::Meldanix.Data.TableDefinition initTableDef() {
            global::Meldanix.Data.ColumnDefinition[] tempColumns = new global::Meldanix.Data.ColumnDefinition[25];
            // The first slot is the primary key. It is an Integer column and the only one with
            // IsPrimary set.
            tempColumns[0] = new global::Meldanix.Data.ColumnDefinition("rcmeobchecknum", Meldanix.Data.DataType.Integer);
            // Property names the private backing field, not the public property. Renaming a field
            // means updating this string.
            tempColumns[0].Property = "_rcmeobchecknum";
            tempColumns[0].IsPrimary = true;
            // IsIdentity is false here and for every other column, so the database does not assign
            // this key.
            tempColumns[0].IsIdentity = false;
            // The only nonzero MaxNumKey. It is the LegacyKeys value cast to long and links this
            // column to the legacy key sequence that SetMaxnumKey uses. All other columns set 0.
            tempColumns[0].MaxNumKey = (long)LegacyKeys.RevenueCycleManagementEOBCheckNum;
            tempColumns[1] = new global::Meldanix.Data.ColumnDefinition("batchnum", Meldanix.Data.DataType.Integer);
            tempColumns[1].Property = "_batchnum";
            tempColumns[1].IsPrimary = false;
            tempColumns[1].IsIdentity = false;
            tempColumns[1].MaxNumKey = 0;
            tempColumns[2] = new global::Meldanix.Data.ColumnDefinition("rcmchecktype", Meldanix.Data.DataType.Integer);
            tempColumns[2].Property = "_rcmchecktype";
            tempColumns[2].IsPrimary = false;
            tempColumns[2].IsIdentity = false;
            tempColumns[2].MaxNumKey = 0;
            // Char columns take a third length argument: 50 here, 255 for rcmcomments and 9 for
            // remittanceid.
            tempColumns[3] = new global::Meldanix.Data.ColumnDefinition("rcmchecknumber", Meldanix.Data.DataType.Char, ((long)(50)));
            tempColumns[3].Property = "_rcmchecknumber";
            tempColumns[3].IsPrimary = false;
            tempColumns[3].IsIdentity = false;
            tempColumns[3].MaxNumKey = 0;
            tempColumns[4] = new global::Meldanix.Data.ColumnDefinition("checkdate", Meldanix.Data.DataType.DateTime);
            tempColumns[4].Property = "_checkdate";
            tempColumns[4].IsPrimary = false;
            tempColumns[4].IsIdentity = false;
            tempColumns[4].MaxNumKey = 0;
            tempColumns[5] = new global::Meldanix.Data.ColumnDefinition("depositdate", Meldanix.Data.DataType.DateTime);
            tempColumns[5].Property = "_depositdate";
            tempColumns[5].IsPrimary = false;
            tempColumns[5].IsIdentity = false;
            tempColumns[5].MaxNumKey = 0;
            // The three amount columns use the Currency DataType, matching their decimal backing
            // fields.
            tempColumns[6] = new global::Meldanix.Data.ColumnDefinition("paidamount", Meldanix.Data.DataType.Currency);
            tempColumns[6].Property = "_paidamount";
            tempColumns[6].IsPrimary = false;
            tempColumns[6].IsIdentity = false;
            tempColumns[6].MaxNumKey = 0;
            tempColumns[7] = new global::Meldanix.Data.ColumnDefinition("checkamount", Meldanix.Data.DataType.Currency);
            tempColumns[7].Property = "_checkamount";
            tempColumns[7].IsPrimary = false;
            tempColumns[7].IsIdentity = false;
            tempColumns[7].MaxNumKey = 0;
            tempColumns[8] = new global::Meldanix.Data.ColumnDefinition("adjustmentamount", Meldanix.Data.DataType.Currency);
            tempColumns[8].Property = "_adjustmentamount";
            tempColumns[8].IsPrimary = false;
            tempColumns[8].IsIdentity = false;
            tempColumns[8].MaxNumKey = 0;
            tempColumns[9] = new global::Meldanix.Data.ColumnDefinition("rcmpayornum", Meldanix.Data.DataType.Integer);
            tempColumns[9].Property = "_rcmpayornum";
            tempColumns[9].IsPrimary = false;
            tempColumns[9].IsIdentity = false;
            tempColumns[9].MaxNumKey = 0;
            tempColumns[10] = new global::Meldanix.Data.ColumnDefinition("rcminsuranceconum", Meldanix.Data.DataType.Integer);
            tempColumns[10].Property = "_rcminsuranceconum";
            tempColumns[10].IsPrimary = false;
            tempColumns[10].IsIdentity = false;
            tempColumns[10].MaxNumKey = 0;
            tempColumns[11] = new global::Meldanix.Data.ColumnDefinition("matcheobchecknum", Meldanix.Data.DataType.Integer);
            tempColumns[11].Property = "_matcheobchecknum";
            tempColumns[11].IsPrimary = false;
            tempColumns[11].IsIdentity = false;
            tempColumns[11].MaxNumKey = 0;
            // This flag is declared as a plain Integer column, like the number columns around it.
            tempColumns[12] = new global::Meldanix.Data.ColumnDefinition("spliteobflag", Meldanix.Data.DataType.Integer);
            tempColumns[12].Property = "_spliteobflag";
            tempColumns[12].IsPrimary = false;
            tempColumns[12].IsIdentity = false;
            tempColumns[12].MaxNumKey = 0;
            tempColumns[13] = new global::Meldanix.Data.ColumnDefinition("rcmcomments", Meldanix.Data.DataType.Char, ((long)(255)));
            tempColumns[13].Property = "_rcmcomments";
            tempColumns[13].IsPrimary = false;
            tempColumns[13].IsIdentity = false;
            tempColumns[13].MaxNumKey = 0;
            tempColumns[14] = new global::Meldanix.Data.ColumnDefinition("rcmbypasscodenum", Meldanix.Data.DataType.Integer);
            tempColumns[14].Property = "_rcmbypasscodenum";
            tempColumns[14].IsPrimary = false;
            tempColumns[14].IsIdentity = false;
            tempColumns[14].MaxNumKey = 0;
            tempColumns[15] = new global::Meldanix.Data.ColumnDefinition("bypassusernum", Meldanix.Data.DataType.Integer);
            tempColumns[15].Property = "_bypassusernum";
            tempColumns[15].IsPrimary = false;
            tempColumns[15].IsIdentity = false;
            tempColumns[15].MaxNumKey = 0;
            tempColumns[16] = new global::Meldanix.Data.ColumnDefinition("bypassdate", Meldanix.Data.DataType.DateTime);
            tempColumns[16].Property = "_bypassdate";
            tempColumns[16].IsPrimary = false;
            tempColumns[16].IsIdentity = false;
            tempColumns[16].MaxNumKey = 0;
            tempColumns[17] = new global::Meldanix.Data.ColumnDefinition("remittanceid", Meldanix.Data.DataType.Char, ((long)(9)));
            tempColumns[17].Property = "_remittanceid";
            tempColumns[17].IsPrimary = false;
            tempColumns[17].IsIdentity = false;
            tempColumns[17].MaxNumKey = 0;
            tempColumns[18] = new global::Meldanix.Data.ColumnDefinition("paymentmethod", Meldanix.Data.DataType.Integer);
            tempColumns[18].Property = "_paymentmethod";
            tempColumns[18].IsPrimary = false;
            tempColumns[18].IsIdentity = false;
            tempColumns[18].MaxNumKey = 0;
            tempColumns[19] = new global::Meldanix.Data.ColumnDefinition("batchitempagenum", Meldanix.Data.DataType.Integer);
            tempColumns[19].Property = "_batchitempagenum";
            tempColumns[19].IsPrimary = false;
            tempColumns[19].IsIdentity = false;
            tempColumns[19].MaxNumKey = 0;
            tempColumns[20] = new global::Meldanix.Data.ColumnDefinition("editusernum", Meldanix.Data.DataType.Integer);
            tempColumns[20].Property = "_editusernum";
            tempColumns[20].IsPrimary = false;
            tempColumns[20].IsIdentity = false;
            tempColumns[20].MaxNumKey = 0;
            tempColumns[21] = new global::Meldanix.Data.ColumnDefinition("edituserdate", Meldanix.Data.DataType.DateTime);
            tempColumns[21].Property = "_edituserdate";
            tempColumns[21].IsPrimary = false;
            tempColumns[21].IsIdentity = false;
            tempColumns[21].MaxNumKey = 0;
            tempColumns[22] = new global::Meldanix.Data.ColumnDefinition("nullamounts", Meldanix.Data.DataType.Integer);
            tempColumns[22].Property = "_nullamounts";
            tempColumns[22].IsPrimary = false;
            tempColumns[22].IsIdentity = false;
            tempColumns[22].MaxNumKey = 0;
            tempColumns[23] = new global::Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Integer);
            tempColumns[23].Property = "_itemnum";
            tempColumns[23].IsPrimary = false;
            tempColumns[23].IsIdentity = false;
            tempColumns[23].MaxNumKey = 0;
            tempColumns[24] = new global::Meldanix.Data.ColumnDefinition("st835num", Meldanix.Data.DataType.Integer);
            tempColumns[24].Property = "_st835num";
            tempColumns[24].IsPrimary = false;
            tempColumns[24].IsIdentity = false;
            tempColumns[24].MaxNumKey = 0;
            // Twelve indexes. Each takes its column definitions straight from the tempColumns
            // array by slot number, so those slot numbers must stay aligned with the column layout
            // above.
            global::Meldanix.Data.IndexDefinition[] tempIndices = new global::Meldanix.Data.IndexDefinition[12];
            // A single-column index on the primary key in the Index space.
            tempIndices[0] = new global::Meldanix.Data.IndexDefinition("rcmeobcheck1", new global::Meldanix.Data.ColumnDefinition[] {
                        tempColumns[0]}, global::Meldanix.Data.DbSpace.Index);
            // Only this index is marked unique, so duplicate primary key values are refused at the
            // index level. The other eleven leave IsUnique unset.
            tempIndices[0].IsUnique = true;
            // Slot 2 is rcmchecktype.
            tempIndices[1] = new global::Meldanix.Data.IndexDefinition("rcmeobcheck3", new global::Meldanix.Data.ColumnDefinition[] {
                        tempColumns[2]}, global::Meldanix.Data.DbSpace.Index);
            // Slot 9 is rcmpayornum.
            tempIndices[2] = new global::Meldanix.Data.IndexDefinition("rcmeobcheck4", new global::Meldanix.Data.ColumnDefinition[] {
                        tempColumns[9]}, global::Meldanix.Data.DbSpace.Index);
            // Slot 10 is rcminsuranceconum.
            tempIndices[3] = new global::Meldanix.Data.IndexDefinition("rcmeobcheck5", new global::Meldanix.Data.ColumnDefinition[] {
                        tempColumns[10]}, global::Meldanix.Data.DbSpace.Index);
            // Slot 11 is matcheobchecknum.
            tempIndices[4] = new global::Meldanix.Data.IndexDefinition("rcmeobcheck6", new global::Meldanix.Data.ColumnDefinition[] {
                        tempColumns[11]}, global::Meldanix.Data.DbSpace.Index);
            // Slot 14 is rcmbypasscodenum.
            tempIndices[5] = new global::Meldanix.Data.IndexDefinition("rcmeobcheck7", new global::Meldanix.Data.ColumnDefinition[] {
                        tempColumns[14]}, global::Meldanix.Data.DbSpace.Index);
            // Slot 15 is bypassusernum.
            tempIndices[6] = new global::Meldanix.Data.IndexDefinition("rcmeobcheck8", new global::Meldanix.Data.ColumnDefinition[] {
                        tempColumns[15]}, global::Meldanix.Data.DbSpace.Index);
            // Slot 20 is editusernum.
            tempIndices[7] = new global::Meldanix.Data.IndexDefinition("rcmeobcheck9", new global::Meldanix.Data.ColumnDefinition[] {
                        tempColumns[20]}, global::Meldanix.Data.DbSpace.Index);
            // Slot 5 is depositdate. The index numbering does not follow column order:
            // rcmeobcheck10 covers slot 5 and rcmeobcheck11 covers slot 4.
            tempIndices[8] = new global::Meldanix.Data.IndexDefinition("rcmeobcheck10", new global::Meldanix.Data.ColumnDefinition[] {
                        tempColumns[5]}, global::Meldanix.Data.DbSpace.Index);
            // Slot 4 is checkdate, which also appears last in the composite index below.
            tempIndices[9] = new global::Meldanix.Data.IndexDefinition("rcmeobcheck11", new global::Meldanix.Data.ColumnDefinition[] {
                        tempColumns[4]}, global::Meldanix.Data.DbSpace.Index);
            // Slot 16 is bypassdate.
            tempIndices[10] = new global::Meldanix.Data.IndexDefinition("rcmeobcheck12", new global::Meldanix.Data.ColumnDefinition[] {
                        tempColumns[16]}, global::Meldanix.Data.DbSpace.Index);
            // A four-column composite index whose key order is batchnum, rcmeobchecknum,
            // rcmchecknumber, checkdate (slots 1, 0, 3, 4). Searches that filter on batchnum first
            // match its leading column. It is not marked unique.
            tempIndices[11] = new global::Meldanix.Data.IndexDefinition("rcmeobcheck13", new global::Meldanix.Data.ColumnDefinition[] {
                        tempColumns[1],
                        tempColumns[0],
                        tempColumns[3],
                        tempColumns[4]}, global::Meldanix.Data.DbSpace.Index);
            // The table definition ties the 25 columns and 12 indexes to this type under the "dranerel"
            // owner; reordering columns here changes the array positions that the index
            // definitions above refer to by number.
            return new global::Meldanix.Data.TableDefinition("rcmeobcheck", tempColumns, tempIndices, global::Meldanix.Data.DbSpace.Index, typeof(rcmeobcheck), "dranerel");
        }
        
        /// <summary>
        /// All columns information for the data object
        /// </summary>
        public static class Columns {
            
            /// <summary>
            /// Field for the rcmeobchecknum column
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn RCMEOBCHECKNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("rcmeobchecknum", _tableDef);

            /// <summary>
            /// Field for the batchnum column
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn BATCHNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("batchnum", _tableDef);

            /// <summary>
            /// Field for the rcmchecktype column
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn RCMCHECKTYPE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("rcmchecktype", _tableDef);

            /// <summary>
            /// Field for the rcmchecknumber column
            /// </summary>
            public static readonly global::Meldanix.Data.CharColumn RCMCHECKNUMBER = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("rcmchecknumber", _tableDef);

            /// <summary>
            /// Field for the checkdate column
            /// </summary>
            public static readonly global::Meldanix.Data.DateTimeColumn CHECKDATE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>("checkdate", _tableDef);

            /// <summary>
            /// Field for the depositdate column
            /// </summary>
            public static readonly global::Meldanix.Data.DateTimeColumn DEPOSITDATE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>("depositdate", _tableDef);

            /// <summary>
            /// Field for the paidamount column
            /// </summary>
            public static readonly global::Meldanix.Data.CurrencyColumn PAIDAMOUNT = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CurrencyColumn>("paidamount", _tableDef);

            /// <summary>
            /// Field for the checkamount column
            /// </summary>
            public static readonly global::Meldanix.Data.CurrencyColumn CHECKAMOUNT = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CurrencyColumn>("checkamount", _tableDef);

            /// <summary>
            /// Field for the adjustmentamount column
            /// </summary>
            public static readonly global::Meldanix.Data.CurrencyColumn ADJUSTMENTAMOUNT = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CurrencyColumn>("adjustmentamount", _tableDef);

            /// <summary>
            /// Field for the rcmpayornum column
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn RCMPAYORNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("rcmpayornum", _tableDef);

            /// <summary>
            /// Field for the rcminsuranceconum column
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn RCMINSURANCECONUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("rcminsuranceconum", _tableDef);

            /// <summary>
            /// Field for the matcheobchecknum column
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn MATCHEOBCHECKNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("matcheobchecknum", _tableDef);

            /// <summary>
            /// Field for the spliteobflag column
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn SPLITEOBFLAG = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("spliteobflag", _tableDef);

            /// <summary>
            /// Field for the rcmcomments column
            /// </summary>
            public static readonly global::Meldanix.Data.CharColumn RCMCOMMENTS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("rcmcomments", _tableDef);

            /// <summary>
            /// Field for the rcmbypasscodenum column
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn RCMBYPASSCODENUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("rcmbypasscodenum", _tableDef);

            /// <summary>
            /// Field for the bypassusernum column
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn BYPASSUSERNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("bypassusernum", _tableDef);

            /// <summary>
            /// Field for the bypassdate column
            /// </summary>
            public static readonly global::Meldanix.Data.DateTimeColumn BYPASSDATE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>("bypassdate", _tableDef);

            /// <summary>
            /// Field for the remittanceid column
            /// </summary>
            public static readonly global::Meldanix.Data.CharColumn REMITTANCEID = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("remittanceid", _tableDef);

            /// <summary>
            /// Field for the paymentmethod column
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn PAYMENTMETHOD = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("paymentmethod", _tableDef);

            /// <summary>
            /// Field for the batchitempagenum column
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn BATCHITEMPAGENUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("batchitempagenum", _tableDef);

            /// <summary>
            /// Field for the editusernum column
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn EDITUSERNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("editusernum", _tableDef);

            /// <summary>
            /// Field for the edituserdate column
            /// </summary>
            public static readonly global::Meldanix.Data.DateTimeColumn EDITUSERDATE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>("edituserdate", _tableDef);

            /// <summary>
            /// Field for the nullamounts column
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn NULLAMOUNTS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("nullamounts", _tableDef);

            /// <summary>
            /// Field for the itemnum column
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn ITEMNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("itemnum", _tableDef);

            /// <summary>
            /// Field for the st835num column
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn ST835NUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("st835num", _tableDef);

            /// <summary>
            /// All searchable columns
            /// </summary>
            public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[] {
                        RCMEOBCHECKNUM,
                        BATCHNUM,
                        RCMCHECKTYPE,
                        RCMCHECKNUMBER,
                        CHECKDATE,
                        DEPOSITDATE,
                        PAIDAMOUNT,
                        CHECKAMOUNT,
                        ADJUSTMENTAMOUNT,
                        RCMPAYORNUM,
                        RCMINSURANCECONUM,
                        MATCHEOBCHECKNUM,
                        SPLITEOBFLAG,
                        RCMCOMMENTS,
                        RCMBYPASSCODENUM,
                        BYPASSUSERNUM,
                        BYPASSDATE,
                        REMITTANCEID,
                        PAYMENTMETHOD,
                        BATCHITEMPAGENUM,
                        EDITUSERNUM,
                        EDITUSERDATE,
                        NULLAMOUNTS,
                        ITEMNUM,
                        ST835NUM});
            
        }
        
        /// <summary>
        /// Static class containing constant strings representing column names
        /// </summary>
        public static class ColumnNames {
            
            /// <summary>
            /// Name strings for the rcmeobchecknum column
            /// </summary>
            public const string RCMEOBCHECKNUM = "rcmeobchecknum";

            /// <summary>
            /// Name strings for the batchnum column
            /// </summary>
            public const string BATCHNUM = "batchnum";

            /// <summary>
            /// Name strings for the rcmchecktype column
            /// </summary>
            public const string RCMCHECKTYPE = "rcmchecktype";

            /// <summary>
            /// Name strings for the rcmchecknumber column
            /// </summary>
            public const string RCMCHECKNUMBER = "rcmchecknumber";

            /// <summary>
            /// Name strings for the checkdate column
            /// </summary>
            public const string CHECKDATE = "checkdate";

            /// <summary>
            /// Name strings for the depositdate column
            /// </summary>
            public const string DEPOSITDATE = "depositdate";

            /// <summary>
            /// Name strings for the paidamount column
            /// </summary>
            public const string PAIDAMOUNT = "paidamount";

            /// <summary>
            /// Name strings for the checkamount column
            /// </summary>
            public const string CHECKAMOUNT = "checkamount";

            /// <summary>
            /// Name strings for the adjustmentamount column
            /// </summary>
            public const string ADJUSTMENTAMOUNT = "adjustmentamount";

            /// <summary>
            /// Name strings for the rcmpayornum column
            /// </summary>
            public const string RCMPAYORNUM = "rcmpayornum";

            /// <summary>
            /// Name strings for the rcminsuranceconum column
            /// </summary>
            public const string RCMINSURANCECONUM = "rcminsuranceconum";

            /// <summary>
            /// Name strings for the matcheobchecknum column
            /// </summary>
            public const string MATCHEOBCHECKNUM = "matcheobchecknum";

            /// <summary>
            /// Name strings for the spliteobflag column
            /// </summary>
            public const string SPLITEOBFLAG = "spliteobflag";

            /// <summary>
            /// Name strings for the rcmcomments column
            /// </summary>
            public const string RCMCOMMENTS = "rcmcomments";

            /// <summary>
            /// Name strings for the rcmbypasscodenum column
            /// </summary>
            public const string RCMBYPASSCODENUM = "rcmbypasscodenum";

            /// <summary>
            /// Name strings for the bypassusernum column
            /// </summary>
            public const string BYPASSUSERNUM = "bypassusernum";

            /// <summary>
            /// Name strings for the bypassdate column
            /// </summary>
            public const string BYPASSDATE = "bypassdate";

            /// <summary>
            /// Name strings for the remittanceid column
            /// </summary>
            public const string REMITTANCEID = "remittanceid";

            /// <summary>
            /// Name strings for the paymentmethod column
            /// </summary>
            public const string PAYMENTMETHOD = "paymentmethod";

            /// <summary>
            /// Name strings for the batchitempagenum column
            /// </summary>
            public const string BATCHITEMPAGENUM = "batchitempagenum";

            /// <summary>
            /// Name strings for the editusernum column
            /// </summary>
            public const string EDITUSERNUM = "editusernum";

            /// <summary>
            /// Name strings for the edituserdate column
            /// </summary>
            public const string EDITUSERDATE = "edituserdate";

            /// <summary>
            /// Name strings for the nullamounts column
            /// </summary>
            public const string NULLAMOUNTS = "nullamounts";

            /// <summary>
            /// Name strings for the itemnum column
            /// </summary>
            public const string ITEMNUM = "itemnum";

            /// <summary>
            /// Name strings for the st835num column
            /// </summary>
            public const string ST835NUM = "st835num";

        }
    }
}
#pragma warning restore 1591
